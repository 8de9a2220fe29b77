/*
 * Drives a level-select screen. On enable it shows or hides each level button based on the
 * database's progress value, applies optional font and sprite overrides, and picks a medal sprite
 * from each level's stored degree. It then works out a normalised upper scroll limit, which Update
 * enforces on the scroll view every frame. Database category x matches categoryButtons[x], and its
 * level y matches levels[y].
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;

public class MissionControlBase : MonoBehaviour
{
	/// <summary>
	/// Groups one level's button, medal image, label and display name.
	/// </summary>
	[Serializable]
	public struct ButtonLevelPair
	{
		public Button LevelButton;
		public Image LevelMedal;
		public Text LevelTxt;
		public string LevelName;
	}
	/// <summary>
	/// A named set of level buttons matching one database category.
	/// </summary>
	[Serializable]
	public struct CategoryButtons
	{
		public string name;
		public ButtonLevelPair[] levels;
	}

	[Separator( "Public Parameters" )]
	public Font selectedFont;
	public bool forceSelectedFont;
	public Sprite selectedButtonImage;
	public bool forceSelectedButtonImage;
	public Sprite selectedInacvtiveButtonImage;
	public bool forceSelectedInactiveButtonImage;
	public ScrollRect ContentMargine;
	public Image[] inactiveButtonImages;

	[Separator( "Medals" )]
	public Sprite GoldMedal;
	public Sprite SilverMedal;
	public Sprite BronzeMedal;
	public Sprite unidentfiedMedal;

	[Separator( "Categories & Levels" )]
	public CategoryButtons[] categoryButtons;

	// Max Scroll Hight
	private float MaxScrollHight;

	void OnEnable()
	{
		if( forceSelectedInactiveButtonImage )
		{
			for( int i = 0 ; i < inactiveButtonImages.Length ; i++ )
			{
				inactiveButtonImages [ i ].sprite = selectedInacvtiveButtonImage;
			}
		}

		// The loop bounds come from the database, so categoryButtons needs at least that many
		// categories, each with at least as many levels.
		for( int x = 0 ; x < DataBaseManager.Instance.levelCategoryData.Length ; x++ )
		{
			for( int y = 0 ; y < DataBaseManager.Instance.levelCategoryData [ x ].levels.Length ; y++ )
			{
				// Whole categories unlock together: lvlNow 2 shows categories 0 and 1 and hides
				// all later ones.
				if( x < DataBaseManager.Instance.CurrencyData.lvlNow )
				{
					categoryButtons [ x ].levels [ y ].LevelButton.gameObject.SetActive( true );
					categoryButtons [ x ].levels [ y ].LevelTxt.text = categoryButtons [ x ].levels [ y ].LevelName;

					if( forceSelectedFont )
					{
						categoryButtons [ x ].levels [ y ].LevelTxt.font = selectedFont;
					}
					if( forceSelectedButtonImage )
					{
						categoryButtons [ x ].levels [ y ].LevelButton.GetComponent<Image>().sprite = selectedButtonImage;
					}

					// Degree 0 gives the unidentified medal and the inactive button sprite.
					// Degrees 1 to 3 give gold, silver and bronze. Any other value leaves the
					// sprites unchanged.
					switch( DataBaseManager.Instance.levelCategoryData [ x ].levels [ y ].degree )
					{
						case 0:
							categoryButtons [ x ].levels [ y ].LevelMedal.sprite = unidentfiedMedal;
							categoryButtons [ x ].levels [ y ].LevelButton.image.sprite = selectedInacvtiveButtonImage;
							break;
						case 1:
							categoryButtons [ x ].levels [ y ].LevelMedal.sprite = GoldMedal;
							break;
						case 2:
							categoryButtons [ x ].levels [ y ].LevelMedal.sprite = SilverMedal;
							break;
						case 3:
							categoryButtons [ x ].levels [ y ].LevelMedal.sprite = BronzeMedal;
							break;
						default:
							break;
					}
				}
				else
				{
					// Locked levels are reset to the unidentified medal and inactive sprite before
					// being hidden.
					categoryButtons [ x ].levels [ y ].LevelMedal.sprite = unidentfiedMedal;
					categoryButtons [ x ].levels [ y ].LevelButton.image.sprite = selectedInacvtiveButtonImage;
					categoryButtons [ x ].levels [ y ].LevelButton.gameObject.SetActive( false );
				}
			}
		}

		// Initialize MaxScrollHight parameter
		ComputeRect();
	}

	void Update()
	{
		// Only the upper end is clamped; positions below the limit are left alone.
		if( ContentMargine.verticalNormalizedPosition > MaxScrollHight )
		{
			ContentMargine.verticalNormalizedPosition = MaxScrollHight;
		}
	}

	private void ComputeRect()
	{
		float tempVal = 0;
		tempVal = ContentMargine.verticalNormalizedPosition; // save value in temp
		// The scroll is set to 0 while positions are read and then restored, so the limit is
		// always measured from the same scroll state.
		ContentMargine.verticalNormalizedPosition = 0; // reset the value to minimum

		int xNow = DataBaseManager.Instance.CurrencyData.lvlNow;

		// Reads the first button of category lvlNow - 1, the last unlocked one, so lvlNow must be
		// at least 1.
		float topY = categoryButtons [ xNow - 1 ].levels [ 0 ].LevelButton.transform.parent.parent.GetComponent<RectTransform>().position.y;
		float lastY = categoryButtons [ categoryButtons.Length - 1 ].levels [ 0 ].LevelButton.transform.parent.parent.GetComponent<RectTransform>().position.y;

		// Ratio of the two heights: topY 300 and lastY 1200 give 0.25, so scrolling stops at a
		// quarter of the range.
		MaxScrollHight = topY / lastY;

		// back to default temp val
		ContentMargine.verticalNormalizedPosition = tempVal;
	}
}
