/*
 * Ties a UI button to a rewarded video. Each click requests a video for the selected zone and
 * shows the wait text. The request's callbacks then either play the video with TapsellReward as
 * its reward callback or fall back to PlayTaplighVideo. OnEnable makes the button interactable
 * again and restores the default text.
 */
using UnityEngine;
using UnityEngine.UI;

public class TapsellPlayer : MonoBehaviour {

	[Separator("Property")]
	public TapsellZoneIDSelectorClass TapsellZoneType;
	public TaplighZoneIDSelectorClass TaplighZoneType;

	public int tapsellReward;
	public bool cash;

	[Separator("Ref")]
	public Button tapsellBtn;
	public Text tapsellLogTXT;

	[Space(5F)]
	[Separator(" Log ")]
	public string tapsellLogDefault;
	public string tapsellLogWait;
	public string tapsellLogNotExistVideo;
	public string tapsellLogNoNetwork;
	public string tapsellLogReady;
	public string tapsellLogError;
	public string tapsellPopupTxt;

	//aparat var
	string taplighToken;

	private void Awake () {
		if(tapsellBtn){
			// Clearing first leaves TapsellPlay as the only click handler, including over
			// listeners set in the inspector.
			tapsellBtn.onClick.RemoveAllListeners();
			tapsellBtn.onClick.AddListener( TapsellPlay );
		}
	}


	protected void OnEnable () {
		if(tapsellBtn)
			tapsellBtn.interactable = true;
		tapsellLogTXT.text = tapsellLogDefault;
	}

	protected void Start () {
		TapsellManager.Instance.Load();
	}

	public void TapsellPlay () {

		// Plays only from the request's callbacks: ready calls PlayVideo, while not-exist,
		// no-network and error go to PlayTaplighVideo.
		TapsellManager.Instance.RequestVideo(TapsellZoneType.index , cash , TapsellNotExistVideo , TapsellNoNetwork , TapsellReady , TapsellError);

		tapsellLogTXT.text = tapsellLogWait;
	}

	void TapsellReward () {
		// Adds the reward without checking its sign, and shows the popup text without the amount.
		DataBaseManager.Instance.CurrencyData.Add(tapsellReward , CurrencyTypes.Coin);
		PolicePatrol.UI.UIPopUpController.Show(tapsellPopupTxt);
	}

	void TapsellNotExistVideo () {
		PlayTaplighVideo();
	}

	void TapsellNoNetwork () {
		PlayTaplighVideo();
	}

	void TapsellReady () {
		// Passes false and no skip callback, whereas TapsellForcePlayer passes true and a skip
		// message.
		TapsellManager.Instance.PlayVideo(TapsellReward , false , null);
	}

	void TapsellError () {
		PlayTaplighVideo();
	}

	//=======APARAT
	void PlayTaplighVideo () {
	}

}
