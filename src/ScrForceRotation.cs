/*
 * Forces the screen into left landscape orientation when the object starts.
 */
using UnityEngine;

public class ScrForceRotation : MonoBehaviour
{
	public string levelName;
	private bool flag = false;
	private bool flang = false;
	// Use this for initialization
	void Start()
	{
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		
	}
}
