/*
 * When enabled, shows a popup with the configured text plus the level name read from a Text under
 * the parent. Confirming deactivates every object in toDisable. Cancelling hides the popup and
 * deactivates this object.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using PolicePatrol.UI;

public class ButtonPlayLevel : MonoBehaviour
{
	public string levelName;
	public string textForLevel;
	public GameObject[] toDisable;

	private string tempTextForLevel;

	void Awake()
	{
		tempTextForLevel = textForLevel;
	}
	void OnEnable()
	{
		PlayThisLevel();
	}

	void PlayThisLevel()
	{
		string levelNameText = transform.parent.GetComponentInChildren<Text>().text;

		// Starting again from the copy taken in Awake stops the level name from piling up on each
		// enable.
		textForLevel = tempTextForLevel;
		textForLevel += "\n" + levelNameText; 

		UIPopUpController.Show( textForLevel ,
		                        OKplay ,
		                        NOcancel );
	}
	void OKplay()
	{
		for( int i = 0 ; i < toDisable.Length ; i++ )
		{
			toDisable [ i ].SetActive( false );
		}
	}

	void NOcancel()
	{
		UIPopUpController.Hide();
		gameObject.SetActive( false );
	}
}
