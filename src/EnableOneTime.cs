/*
 * Destroys its GameObject at Start if the PlayerPrefs key already exists; otherwise it saves the
 * key so later runs destroy it.
 */
using UnityEngine;

public class EnableOneTime : MonoBehaviour
{
	public string keyName;

	void Start ()
	{
		if( keyName != null )
		{
			if( PlayerPrefs.HasKey( keyName ) )
			{
				Destroy( gameObject );
			}
			else
			{
				PlayerPrefsHelper.SetBool( keyName , true );
			}
		}
	}
}
