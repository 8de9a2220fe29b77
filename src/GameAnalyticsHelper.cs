/*
 * Sends GameAnalytics design events for screens, levels, modes, cheat codes, purchases and
 * upgrades through a lazily created singleton. Start initializes the SDK and claims the instance,
 * so events sent through an Instance the getter has just created in the same frame are sent before
 * its Start has run. Each method builds one colon-separated event id. For example,
 * SendPlayingLevelEvent(2, 5) sends "PlayingLevels:Season 2:Level 5".
 */
using UnityEngine;

public class GameAnalyticsHelper : MonoBehaviour {

	private static GameAnalyticsHelper instance;
	/*init*/
	void Start () {
		// Whichever component runs Start last becomes the instance, replacing one that the getter
		// found or created.
		instance=this;
		GameAnalyticsSDK.GameAnalytics.Initialize();
	}

	/*getters*/
	public static GameAnalyticsHelper Instance{
		get{ 
			/*if not exists look for one then if not exists create new one*/
			if(!instance){
				instance = GameObject.FindObjectOfType<GameAnalyticsHelper>();
				if(!instance){
					GameObject g=new GameObject("GameAnalyticsHelper");
					instance = g.AddComponent<GameAnalyticsHelper>();
				}
			}
			return instance;
		}
			
		set{ instance=value; }
	}

	public void SendOpeningPageEvent(string pageName){
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent("OpeningPage:" + pageName);
	}

	public void SendPlayingLevelEvent(int seasonNum , int levelNum){
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent("PlayingLevels:Season " + seasonNum + ":Level " + levelNum);
	}

	public void SendPlayingGameModes(string modeName){
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent("PlayingModes:" + modeName);
	}

	public void SenUsingCheatCode(string cheatCode){
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent("UsingCheatCode:" + cheatCode);
	}

	public void SendSuccessPurchase(string packname){
		
		// Any platform other than these three sends no purchase event at all.
		if(InAppStore.Instance.platform == IAPPlatform.Ario){
			GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Ario SuccessPurchase(Anti-Cheat):" + packname);
		}else if(InAppStore.Instance.platform == IAPPlatform.Cafebazaar){
			GameAnalyticsSDK.GameAnalytics.NewDesignEvent("SuccessPurchase(Anti-Cheat):" + packname);
		}else if(InAppStore.Instance.platform == IAPPlatform.Myket){
			GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Myket SuccessPurchase(Anti-Cheat):" + packname);
		}

	}

	public void SendSuccessPurchaseByUser(string packName){
		// The id embeds the current local short date and the saved profile name. PlayerPrefs
		// returns an empty string for that name when the key is missing.
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent("SuccessPurchase(Anti-Cheat) ByUsername:" + System.DateTime.Now.ToShortDateString() + ":" + PlayerPrefs.GetString("UserNameProfile" ) + ":" + packName);
	}

	public void SendUpgradeMotor(string motorName){
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent("UpgradeMotor:" + motorName);
	}

	public void SendBuyMotor(string motorName){
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent("BuyMotor:" + motorName);
	}

	public void SendBuyGun(string gunName){
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent("BuyGun:" + gunName);
	}

	public void SendUpgradeGun(string gunName){
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent("UpgradeGun:" + gunName);
	}

	public void SendUseHud(string actionName){
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Using HUD:" + actionName);
	}
}
