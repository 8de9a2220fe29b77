using UnityEngine;

/// <summary>
/// Switches between the default camera and the custom ones, indexed by localCustomCamEnum.
/// </summary>
public class CameraManager : MonoBehaviourSinglton<CameraManager>
{
	public Camera defaultCam;
	public Camera[] customCams;

	public void ChangeCustomCam( byte index )
	{
		defaultCam.enabled = false;
		for( int i = 0 ; i < customCams.Length ; i++ )
		{
			customCams [ i ].enabled = i == index;
		}
	}

	public void DefaultCam()
	{
		defaultCam.enabled = true;
		for( int i = 0 ; i < customCams.Length ; i++ )
		{
			customCams [ i ].enabled = false;
		}
	}
}
