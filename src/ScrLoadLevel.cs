/*
 * With Async set, Start loads the scene in the background but holds activation until LoadLevel
 * releases it. Otherwise LoadLevel loads the scene directly. In async mode, Start must run before
 * LoadLevel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScrLoadLevel : MonoBehaviour
{
	public string
			levelToLoad;
	public bool Async;
	AsyncOperation
	AsyncLevel;
	IEnumerator Start()
	{
		if( Async && levelToLoad != null )
		{
			AsyncLevel = Application.LoadLevelAsync( levelToLoad );
			AsyncLevel.allowSceneActivation = false;
			yield return AsyncLevel;
		}
	}
	public void LoadLevel()
	{
		if( Async )
		{
			if( levelToLoad != null )
			{
				AsyncLevel.allowSceneActivation = true;
			}
		}
		else
		{
			if( levelToLoad != null )
			{
				Application.LoadLevel( levelToLoad );
			}
		}
	}
}
