/*
 * Plays a rewarded video when a button is tapped, or fetches one first if none is ready.
 * TapsellPlay plays only when the manager reports an ad available for this tester's zone.
 * Otherwise it starts a request through the manager, shows the wait text and disables the button.
 * Each request callback then writes its own message to the log text.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ScrTapsellTester : MonoBehaviour
{
    [Separator("Tapsell Video Ad")]
    public Button tapsellBtn;
    public TapsellZoneIDSelectorClass TapsellZoneType;
    public int tapsellReward;
    public Text tapsellLogTXT;
    public string tapsellLogDefault;
    public string tapsellLogWait;
    public string tapsellLogNotExistVideo;
    public string tapsellLogNoNetwork;
    public string tapsellLogReady;
    public string tapsellLogError;

    protected void Start()
    {
        // Reading Instance here makes the manager find itself in the scene and initialize on first
        // use, before any tap.
        TapsellManager.Instance.Load();
    }

    public void TapsellPlay()
    {
        // A ready ad counts only if it was requested for this tester's zone index; an ad loaded
        // for a different zone makes this tap request again.
        if(TapsellManager.Instance.available == true && TapsellManager.Instance.ZoneIDVideoCashed == TapsellAsset.Instance.ZoneID[TapsellZoneType.index].ID)
        {
            TapsellManager.Instance.PlayVideo(TapsellReward);
        }
        else
        {
            // The button stays disabled until the request answers; every callback turns it back
            // on, so a failed request can be tried again.
            TapsellManager.Instance.RequestVideo(TapsellZoneType.index, false, TapsellNotExistVideo, TapsellNoNetwork, delegate { TapsellReady(); }, TapsellError);
            tapsellLogTXT.text = tapsellLogWait;
            tapsellBtn.interactable = false;
        }
    }

    private void TapsellReward()
    {
        // Granting the reward here means only logging the configured amount.
        Debug.Log("Add Reward : " + tapsellReward);
    }

    private void TapsellNotExistVideo()
    {
        tapsellLogTXT.text = tapsellLogNotExistVideo;
        tapsellBtn.interactable = true;
    }
    private void TapsellNoNetwork()
    {
        tapsellLogTXT.text = tapsellLogNoNetwork;
        tapsellBtn.interactable = true;
    }
    private void TapsellReady()
    {
        tapsellLogTXT.text = tapsellLogReady;
        tapsellBtn.interactable = true;
    }
    private void TapsellError()
    {
        tapsellLogTXT.text = tapsellLogError;
        tapsellBtn.interactable = true;
    }
}
