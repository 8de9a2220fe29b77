/*
 * Pauses by setting timeScale to 0 and muting sounds, and resumes by setting it back to 1. It also
 * tracks real time every frame so UI timing keeps running while the game is paused.
 */
using UnityEngine;

public class TimeManager : SingltonFullMonoBehaviour<TimeManager>
{
	public static void PauseGame()
	{
		Time.timeScale = 0;

		AudioMainManager.MuteAllSound( true , true , true );
	}
	public static void ResumeGame()
	{
		Time.timeScale = 1;

		AudioMainManager.UnMuteAllSound( true , true , true );
	}

	[SerializeField]
	static float _deltaTimeUI = 0;
	float _lastTimeUI;

	public static float timeUnscaleTime
	{
		get;
		private set;
	}
	public static float deltaTimeUnscaleTime
	{
		get
		{
			return _deltaTimeUI;
		}
	}

	void Update()
	{
		TimeUIUpdate();
	}

	void TimeUIUpdate()
	{
		float now = Time.realtimeSinceStartup;
		// realtimeSinceStartup ignores timeScale. _lastTimeUI starts at 0, so the first delta
		// spans all time since startup.
		_deltaTimeUI = now - _lastTimeUI;
		_lastTimeUI = now;
		timeUnscaleTime += _deltaTimeUI;
	}
}
