using UnityEngine;

public static class PlayerPrefsHelper
{
	public static void SetBool( string key , bool value )
	{
		PlayerPrefs.SetInt( key , value ? 1 : 0 );
	}

	/// <summary>
	/// Keeps the passed value when the key is missing.
	/// </summary>
	public static void GetInt( string key , ref int value )
	{
		value = PlayerPrefs.GetInt( key , value );
	}
}
