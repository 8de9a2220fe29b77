/*
 * Reloads the current scene by its index when ResettheGame is called.
 */
using UnityEngine;

public class ResetGame : MonoBehaviour
{
	public void ResettheGame()
	{
		Application.LoadLevel( Application.loadedLevel );
	}
}
