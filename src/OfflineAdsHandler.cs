/*
 * On Start, initializes the ad SDK once with an app id and two flags.
 */
using UnityEngine;
using System.Xml.Serialization;

public class OfflineAdsHandler : MonoBehaviour {

	void Start(){
		ir.myteam.plugin.adsdk.init("YOUR_ADSDK_APP_ID", false, true);
	}


}
