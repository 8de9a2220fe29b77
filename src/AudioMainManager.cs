/*
 * Groups the game's audio sources into music, sound effect and UI arrays. The static mute calls
 * pick groups by flags and reach them through the persistent Instance. The instance methods start,
 * stop and set the volume of the music group only.
 */
using UnityEngine;

/// <summary>
/// The game's audio sources in three groups: music, sound effects and UI.
/// </summary>
public class AudioMainManager : SingltonPersistantFullMonoBehaviour<AudioMainManager>
{
	public AudioSource[] musicSources;
	public AudioSource[] sfxSources;
	public AudioSource[] uiSources;
	public float lowMusicVolume = 0.3f;

	public static void MuteAllSound( bool music , bool sfx , bool ui )
	{
		SetMute( true , music , sfx , ui );
	}

	public static void UnMuteAllSound( bool music , bool sfx , bool ui )
	{
		SetMute( false , music , sfx , ui );
	}

	/// <summary>
	/// Each true flag sets mute on every source in its group, and a false flag leaves that group as
	/// it was, so unmuting music alone keeps muted effects muted.
	/// </summary>
	static void SetMute( bool mute , bool music , bool sfx , bool ui )
	{
		if( music ) SetMute( Instance.musicSources , mute );
		if( sfx ) SetMute( Instance.sfxSources , mute );
		if( ui ) SetMute( Instance.uiSources , mute );
	}

	static void SetMute( AudioSource[] sources , bool mute )
	{
		for( int i = 0 ; i < sources.Length ; i++ )
		{
			sources [ i ].mute = mute;
		}
	}

	public void StopMusic()
	{
		for( int i = 0 ; i < musicSources.Length ; i++ )
		{
			musicSources [ i ].Stop();
		}
	}

	public void PlayMusic()
	{
		for( int i = 0 ; i < musicSources.Length ; i++ )
		{
			musicSources [ i ].Play();
		}
	}

	/// <summary>
	/// Full volume or lowMusicVolume.
	/// </summary>
	public void MusicVolume( bool full )
	{
		for( int i = 0 ; i < musicSources.Length ; i++ )
		{
			musicSources [ i ].volume = full ? 1 : lowMusicVolume;
		}
	}
}
