/*
 * Sets the far clip plane of the Camera this component requires.
 */
using UnityEngine;

[RequireComponent( typeof( Camera ) )]
public class PlayerCameraController : MonoBehaviourSinglton<PlayerCameraController>
{
	public void SetClippingFar( float value )
	{
		GetComponent<Camera>().farClipPlane = value;
	}
}
