/*
 * Fills the results page in one call. It shows the medal name from the state index, formats both
 * times through TimeHelper, and writes the coin and time-off numbers as text. It then shows or
 * hides the reward, new-record and replay objects.
 */
using PolicePatrol.Core.Managers.GamePlay.GameType.Rewards;
using UnityEngine;
using UnityEngine.UI;

namespace PolicePatrol.UI
{
    /// <summary>
    /// The result page after a track run; times are whole seconds.
    /// </summary>
    public class UIMiniGameStateController : UIMonoBehaviour<UIMiniGameStateController>
    {
        public Text stateTxt;
        public Text recordTxt;
        public Text bestRecordTxt;
        public Text coinTxt;
        public Text timeOffTxt;

        public GameObject rewardRoot;
        public GameObject newRecordObj;
        public GameObject replayBtn;

        public void SetState(int state, int record, int bestRecord, int coin, int timeOff, bool showReward, bool newRecord, bool showReplay)
        {
            // The int is cast to PistGameStateEnum, so 0 shows Gold and 3 shows Failed; a number
            // outside 0–3 prints as the number itself.
            stateTxt.text = ((PistGameStateEnum)state).ToString();
            recordTxt.text = TimeHelper.GetTimeStyleWithoutZeroMinutes(record);
            bestRecordTxt.text = TimeHelper.GetTimeStyleWithoutZeroMinutes(bestRecord);
            coinTxt.text = coin.ToString();
            timeOffTxt.text = timeOff.ToString();

            rewardRoot.SetActive(showReward);
            newRecordObj.SetActive(newRecord);
            replayBtn.SetActive(showReplay);
        }
    }
}
