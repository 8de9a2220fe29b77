/*
 * Keeps ad-zone settings in a Resources asset and wraps TapsellPlus calls behind a singleton
 * manager. TapsellAsset loads lazily by name, and TapsellManager.Instance finds the scene's
 * manager, whose Init copies settings from the asset and initializes TapsellPlus. RequestVideo
 * stores the caller's callbacks in fields and requests the chosen zone's id. The TapsellPlus
 * result handlers update available and adName and forward to those callbacks. PlayVideo then shows
 * the stored ad. Because callbacks live in fields, a new request replaces the previous caller's
 * callbacks.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Tapsell;

/// <summary>
/// A zone entry pairs the name used for lookups and editor lists with the id sent to TapsellPlus.
/// </summary>
[System.Serializable]
public class TapsellZoneDataClass
{
    public string name;
    public string ID;

    public TapsellZoneDataClass(string name,string ID)
    {
        this.name = name;
        this.ID = ID;
    }

    public TapsellZoneDataClass()
    {
    }
}
[System.Serializable]
public class TaplighZoneDataClass
{
    public string name;
    public string ID;

    public TaplighZoneDataClass(string name, string ID)
    {
        this.name = name;
        this.ID = ID;
    }

    public TaplighZoneDataClass()
    {
    }
}

public class TapsellAsset : ScriptableObject
{

    // an asset name; can be anything actually
    public const string assetName = "TapsellConfig";

    /// <summary>
    /// Set by the first Resources.Load that finds the asset; while it stays null, each Instance
    /// access loads again.
    /// </summary>
    private static TapsellAsset m_instance;


    public string KEY;
    public TapsellZoneDataClass[] ZoneID;
    public TaplighZoneDataClass[] TaplighZoneID;

    // the specific section of settings
    public bool debugMode = true;
    public bool autoHandlePermissions = true;
    public int MaxAllowedBandwidthUsagePercentage = 50;
    public bool log = true;


    public static TapsellAsset Instance
    {
        get
        {
            if (m_instance == null)
                m_instance = Resources.Load(assetName) as TapsellAsset;
            return m_instance;
        }
    }

    // simple accessor methods
    // (though they can be much more complex in real situations)
    public string[] GetZoneNames
    {
        get
        {
            if (ZoneID.Length == 0)
            {
                return new string[0];
            }

            // Names come out in array order, so position i here matches ZoneID[i] and the index a
            // selector stores.
            string[] list = new string[ZoneID.Length];
            for (int i = 0; i < list.Length; ++i)
            {
                list[i] = ZoneID[i].name;
            }

            return list;
        }
    }

    public string[] GetTaplighZoneNames
    {
        get
        {
            if (TaplighZoneID.Length == 0)
            {
                return new string[0];
            }

            string[] list = new string[TaplighZoneID.Length];
            for (int i = 0; i < list.Length; ++i)
            {
                list[i] = TaplighZoneID[i].name;
            }

            return list;
        }
    }
}

/// <summary>
/// index points into TapsellAsset.ZoneID; TapsellPlay and RequestVideo read only the index.
/// </summary>
[System.Serializable]
public class TapsellZoneIDSelectorClass
{
    public int index;
    public string name;
}
[System.Serializable]
public class TaplighZoneIDSelectorClass
{
    public int index;
    public string name;
}

public class TapsellManager : MonoBehaviour
{
    public Text txtDebugger;

    private TapsellZoneDataClass[] ZoneID;
    private TaplighZoneDataClass[] TaplighZoneIDs;
    /// <summary>
    /// Init overwrites this from the asset, but TapsellPlus.Initialize uses the two TapsellPlus
    /// keys instead.
    /// </summary>
    private string KEY = "YOUR_TAPSELL_KEY";

    private string KEY_Tapligh = "YOUR_TAPLIGH_KEY";

    private string KEY_TapsellPlus = "YOUR_TAPSELL_PLUS_KEY";
    private string KEY_Sign_TapsellPlus = "YOUR_TAPSELL_PLUS_SIGN_KEY";


    private bool autoHandlePermissions = true;
    private int MaxAllowedBandwidthUsagePercentage = 50;
    private bool log = true;
    /// <summary>
    /// While true, RequestNativeAd returns without requesting.
    /// </summary>
    public bool ShowingNativeAd = false;

    /// <summary>
    /// True only between OnAdAvailableEvent and the next requestAd, PlayVideo or OnExpiringEvent.
    /// </summary>
    public bool available { get; private set; }
    /// <summary>
    /// Set when the request starts, not when it succeeds, so callers must check available as well.
    /// </summary>
    public string ZoneIDVideoCashed { get; private set; }
    private static TapsellManager m_instance;
    private string adName;
    /// <summary>
    /// Per-request callbacks, replaced on every RequestVideo call, including by nulls.
    /// </summary>
    private UnityAction readyVideoEvent;
    private UnityAction notExistVideoEvent;
    private UnityAction noNetworkEvent;
    private UnityAction errorEvent;
    public static UnityAction rewardVideo { get; private set; }
    public static UnityAction skipAction { get; private set; }


    /// <summary>
    /// The first access relies on a TapsellManager being present in a loaded scene; Init then sets
    /// m_instance.
    /// </summary>
    public static TapsellManager Instance
    {
        get
        {
            if (m_instance == null) {
                FindObjectOfType<TapsellManager>().Init();
            }
               
            return m_instance;
        }
    }
    protected void Init()
    {
        if (m_instance != null)
        {
            // A second manager reaching Init destroys its own GameObject, keeping the first one.
            Destroy(gameObject);
            return;
        }

        m_instance = this;
        // Persisting across scene loads keeps the stored callbacks and ad state alive.
        DontDestroyOnLoad(gameObject);

        

        // log is read first so the settings logged below follow the asset's choice.
        log = TapsellAsset.Instance.log;

        KEY = TapsellAsset.Instance.KEY;
        if (log)
            Debug.Log("KEY : " + (string.IsNullOrEmpty(KEY) ? "missing" : "set"));

        ZoneID = TapsellAsset.Instance.ZoneID;
        if (log)
            Debug.Log("ZoneID Length : " + ZoneID.Length);

        autoHandlePermissions = TapsellAsset.Instance.autoHandlePermissions;
        if (log)
            Debug.Log("autoHandlePermissions : " + autoHandlePermissions);
        MaxAllowedBandwidthUsagePercentage = TapsellAsset.Instance.MaxAllowedBandwidthUsagePercentage;
        if (log)
            Debug.Log("MaxAllowedBandwidthUsagePercentage : " + MaxAllowedBandwidthUsagePercentage);

        TapsellPlus.Initialize(KEY_TapsellPlus, KEY_Sign_TapsellPlus);
    }
    private void requestAd(string zone, bool cached)
    {
        if (txtDebugger)
            txtDebugger.text = "Requesting Video from Zone " + zone;
        // Clearing available before requesting stops a stale ad from being played while the new
        // one loads.
        available = false;
        ZoneIDVideoCashed = zone;
        // Handlers are passed in the order: available, error, no ad, network.
        TapsellPlus.RequestAd(zone, OnAdAvailableEvent, OnErrorEvent, OnAdNoAvailableEvent, OnNetworkEvent);
    }

    public void Load()
    {
    }


    /// <summary>
    /// zoneID is an index into the asset's ZoneID array and must be in range; for example, index 0
    /// sends asset.ZoneID[0].ID to requestAd.
    /// </summary>
    public void RequestVideo(int zoneID, bool cached = false, UnityAction notExistVideoEvent = null, UnityAction noNetworkEvent = null, UnityAction readyVideoEvent = null, UnityAction errorEvent = null)
    {
        // Getting the zone id from ZoneID  Asset
        TapsellAsset asset = TapsellAsset.Instance;
        if (log)
            Debug.Log("Request Video => Zone ID : " + asset.ZoneID[zoneID].name + " | Zone ID Value : " + asset.ZoneID[zoneID].ID);

        // These replace any earlier caller's callbacks, so a pending earlier request would report
        // to the new ones.
        this.notExistVideoEvent = notExistVideoEvent;
        this.noNetworkEvent = noNetworkEvent;
        this.readyVideoEvent = readyVideoEvent;
        this.errorEvent = errorEvent;

        if (log)
            Debug.Log(" Events are set");

        requestAd(asset.ZoneID[zoneID].ID,cached);
    }

    public void RequestNativeAd(int zoneID, UnityAction<TapsellPlusNativeBannerAd> nativeAdRecieved, UnityAction notExistNativeAd = null, UnityAction noNetworkEvent = null, UnityAction<long> errorEvent = null)
    {
        if (ShowingNativeAd)//until closed 
            return;

        TapsellAsset asset = TapsellAsset.Instance;
        // Callbacks go straight into lambdas, not fields, so native requests leave video callbacks
        // untouched; only the optional ones are null-checked, so nativeAdRecieved must be
        // supplied.
        TapsellPlus.RequestNativeBannerAD(this, asset.ZoneID[zoneID].ID, delegate (TapsellPlusNativeBannerAd result) { nativeAdRecieved(result); }, delegate (long error) { if (errorEvent != null) errorEvent(error); }, delegate () { if (notExistNativeAd != null) notExistNativeAd(); }, delegate () { if (noNetworkEvent != null) noNetworkEvent(); });

    }

    public void PlayVideo(UnityAction rewardAction = null, bool canSkip = false, UnityAction skipDel = null)
    {
        if (txtDebugger)
            txtDebugger.text = "Showing Video ";
        if (log)
            Debug.Log("Play Video ");
        available = false;
        // Shows the ad id stored by OnAdAvailableEvent. The close handler calls rewardAction when
        // completed is true and skipDel otherwise, and the reward handler also calls rewardAction.
        TapsellPlus.ShowAd(adName, (code, error) => { Debug.Log(error); if (txtDebugger) txtDebugger.text = "Playing Error " + error; }, (completed) => { if (completed) { if (rewardAction != null) rewardAction(); } else if (skipDel != null) skipDel(); }, (id, rewarded) => { if (rewardAction != null) rewardAction(); });

    }

    /// <summary>
    /// Linear search that returns the first entry whose name matches, or string.Empty if none does;
    /// with names A and B, asking for B returns ZoneID[1].ID.
    /// </summary>
    private string GetZoneID(string name)
    {
        for (int i = 0; i < TapsellAsset.Instance.ZoneID.Length; i++)
        {
            if (TapsellAsset.Instance.ZoneID[i].name == name)
            {
                return TapsellAsset.Instance.ZoneID[i].ID;
            }
        }

        return string.Empty;
    }


    private void OnAdAvailableEvent(string adId)
    {
        if (txtDebugger)
            txtDebugger.text = "Video is Available";
        if (log)
            Debug.Log("Action: onAdAvailable");
        // adId is kept so PlayVideo can show exactly this loaded ad.
        this.available = true;
        this.adName = adId;

        if(readyVideoEvent != null)
            readyVideoEvent();
    }

    private void OnAdNoAvailableEvent()
    {
        if (log)
            Debug.Log("No Ad Available");
        if (txtDebugger)
            txtDebugger.text = "Request No Ad Available";
        if (notExistVideoEvent != null)
            notExistVideoEvent();
    }

    /// <summary>
    /// Its console log matches the no-ad case, so only txtDebugger and the callback tell a network
    /// failure apart.
    /// </summary>
    private void OnNetworkEvent()
    {
        if (log)
            Debug.Log("No Ad Available");
        if (txtDebugger)
            txtDebugger.text = "Request Network Error";
        if (noNetworkEvent != null)
            noNetworkEvent();
    }

    /// <summary>
    /// The code is ignored and errorEvent gets no arguments; only the message is logged and
    /// displayed.
    /// </summary>
    private void OnErrorEvent(long code, string message)
    {
        if (log)
            Debug.Log(message);
        if (txtDebugger)
            txtDebugger.text = "Request Error: " + message;
        if (errorEvent != null)
            errorEvent();
    }

    private void OnExpiringEvent()
    {
        if (log)
            Debug.Log("Expiring");
        // Clearing all three makes TapsellPlay's readiness check fail, so the next tap requests a
        // fresh ad.
        this.available = false;
        this.adName = string.Empty;
        ZoneIDVideoCashed = string.Empty;
    }
}
