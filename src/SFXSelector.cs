using UnityEngine;

/// <summary>
/// Plays one of its clips, picked at random.
/// </summary>
[RequireComponent( typeof( AudioSource ) )]
public class SFXSelector : MonoBehaviour
{
	public AudioClip[] clips;

	public void Play()
	{
		AudioSource source = GetComponent<AudioSource>();
		if( clips.Length > 0 )
		{
			source.clip = clips [ Random.Range( 0 , clips.Length ) ];
		}
		source.Play();
	}
}
