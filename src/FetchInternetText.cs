/*
 * Downloads a text file once at startup and shows it in txtUI, or shows txtDefault if the request
 * reports an error. The request is disposed once the result has been handled.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class FetchInternetText : MonoBehaviour
{
	public Text
		txtUI;
	public string
		txtDefault = "No Internet Connection Or our server has exploded!!!";
	WWW
		www;
	[SerializePrivateVariables]
	string
		txtURL = "http://messages.example/GashtePoliceMessage.txt";
	IEnumerator Start()
	{
		www = new WWW( txtURL );
		yield return www;
		if( txtUI )
		{
			if( www.error == null )
			{
				txtUI.text = www.text;
			}
			else
			{
				txtUI.text = txtDefault;
			}
		}
		www.Dispose();
	}
}
