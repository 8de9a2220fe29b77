using UnityEngine;
using PolicePatrol.UI;

/// <summary>
/// Plays a rewarded video without a button. Request fetches a video for the selected zone when none
/// is cached for it. Play shows that cached video, or otherwise calls PlayTaplighVideo. Both return
/// immediately when DataBaseManager reports AddFree.
/// </summary>
public class TapsellForcePlayer : MonoBehaviourSinglton<TapsellForcePlayer> {

	[Separator("Property")]
	public TapsellZoneIDSelectorClass TapsellZoneType;
	public TaplighZoneIDSelectorClass TaplighZoneType;

	public int tapsellReward;
	public bool cash;

	[Space(5F)]
	[Separator(" Log ")]
	public string tapsellPopupTxt;
	public string tapsellSkipMessage;

	//aparat var
	string taplighToken;


	protected void Start () {
		TapsellManager.Instance.Load();
	}

	public void Play () {
		
		if(DataBaseManager.Instance.AddFree)
			return;
		
		// Plays only when the cached video's zone id matches this component's selected zone.
		if(TapsellManager.Instance.available  && TapsellManager.Instance.ZoneIDVideoCashed == TapsellAsset.Instance.ZoneID[TapsellZoneType.index].ID){
			TapsellManager.Instance.PlayVideo( Reward , true , SkipAction );
		}else{
			PlayTaplighVideo();
		}
	}
	public void Request () {
		if(DataBaseManager.Instance.AddFree)
			return;
		
		// Skips the request when a video for this zone is already cached. No callbacks are passed.
		if ( ! TapsellManager.Instance.available || TapsellManager.Instance.ZoneIDVideoCashed != TapsellAsset.Instance.ZoneID[TapsellZoneType.index].ID ) 
		{
			TapsellManager.Instance.RequestVideo(TapsellZoneType.index , cash , null , null , null , null);
		}
		
	}

	void Reward () {
		// A reward of 0 or less adds nothing and shows no popup. Otherwise the popup text is
		// followed by the amount.
		if(tapsellReward > 0){
			DataBaseManager.Instance.CurrencyData.Add(tapsellReward , CurrencyTypes.Coin);
			UIPopUpController.Show(tapsellPopupTxt + tapsellReward);
		}
	}

	void SkipAction(){
		UIPopUpController.Show(tapsellSkipMessage);
	}

	//=======APARAT
	void PlayTaplighVideo () {
	}

}
