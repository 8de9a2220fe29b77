/*
 * After each scene load, points both minimap components at the player's vehicle, which must
 * already exist at that point.
 */
using UnityEngine;

public class ScrEssentialManager : MonoBehaviourSinglton<ScrEssentialManager>
{
  public bl_MiniMap miniMap;
  public bl_MiniMap gps;
  public CameraManager camManager;

  protected void Start ()
  {

  }

  protected void OnLevelWasLoaded( int lvlIndex )
  {
    miniMap.m_Target = PolicePatrol.Core.Player.PlayerManager.Instance.vehicle.gameObject;
    gps.m_Target = PolicePatrol.Core.Player.PlayerManager.Instance.vehicle.gameObject;    
  }
}
