using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using PolicePatrol.UI;

/// <summary>
/// Counts down a saved counter each time the item is enabled and sells the item for coins after a
/// confirmation popup. Buy shows the popup, and confirming checks the coin balance, subtracts the
/// price and fires eventBought.
/// </summary>
public class ScrBuyItemController : MonoBehaviourSinglton<ScrBuyItemController>
{
	[Separator( "Values" )]
	public int price;
	public int counter;

	[Separator( "Events" )]
	public UnityEvent eventBought;
	public UnityEvent counterDoneEvents;
	public UnityEvent counterEvents;

	[Separator( "Ref" )]
	public Text priceText;

	public string descriptionPopUp = "Are You Sure";

	public string ItemSaveKEY = "Item";

	protected override void OnEnable()
	{
		base.OnEnable();

		if( PlayerPrefs.HasKey( ItemSaveKEY ) )
		{
			PlayerPrefsHelper.GetInt( ItemSaveKEY , ref counter );
		}

		// With 3 saved, this enable fires counterEvents and saves 2. Once the counter reaches 0,
		// later enables fire counterDoneEvents and keep saving 0.
		if( counter == 0 )
		{
			counterDoneEvents.Invoke();
		}
		else
		{
			counter--;
			counterEvents.Invoke();
		}
		PlayerPrefs.SetInt( ItemSaveKEY , counter );
		PlayerPrefs.Save();

		if( priceText )
		{
			priceText.text = price.ToString();
		}
	}

	/// <summary>
	/// Left empty without calling base, so disabling keeps the shared Instance set.
	/// </summary>
	protected override void OnDisable()
	{
	}

	public void Buy()
	{
		UIPopUpController.Show( descriptionPopUp , ApplyBuy , null );
	}

	void ApplyBuy()
	{
		if( DataBaseManager.Instance.CurrencyData.CheckExist( price , CurrencyTypes.Coin ) )
		{
			// The price is taken off by adding its negative.
			DataBaseManager.Instance.CurrencyData.Add( -price , CurrencyTypes.Coin );

			eventBought.Invoke();
		}
	}

	[ExposeMethodInEditor]
	void DeleteSave()
	{
		PlayerPrefs.DeleteKey( ItemSaveKEY );
	}

	public void InitData( int price )
	{
		this.price = price;
		priceText.text = price.ToString();
	}
}
