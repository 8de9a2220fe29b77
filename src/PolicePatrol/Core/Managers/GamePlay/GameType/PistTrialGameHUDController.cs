/*
 * Shows the time-trial HUD: countdown sprites, the running and best times, the three tier limits
 * with strike images, and an overlay image that blocks input. PistTrialGameController calls Init
 * once, SetCountDownState for each countdown step, and SetRecordNow and RewardFailed every frame.
 */
using PolicePatrol.Core.Managers.GamePlay.GameType.Rewards;
using PolicePatrol.UI;
using UnityEngine;
using UnityEngine.UI;

namespace PolicePatrol.Core.Managers.GamePlay.GameType
{
    public class PistTrialGameHUDController : MonoBehaviourSinglton<PistTrialGameHUDController>
    {
        public GameObject HUDRoot;

        [System.Serializable]
        public class RewardDataClass
        {
            public Text valueTxt;

            public Image deleteImg;
        }

        [Space(2)]
        [SerializeField]
        private Image countDownImg;
        [SerializeField]
        private Sprite[] countDowns;
        [SerializeField]
        private SFXSelector countDownClip;

        [Space(2)]
        [SerializeField]
        private Text bestRecordTxt;
        [SerializeField]
        private Text recordNowTxt;
        [SerializeField]
        private string notExistBestRecordTxt;

        [Space(2)]
        [SerializeField]
        private Image disconnectInputUIImg;

        [Separator("Rewards")]
        public RewardDataClass RewardGold;
        public RewardDataClass RewardSilver;
        public RewardDataClass RewardBoronze;

        private float recordNow;

        public int CountDownSprCount
        {
            get
            {
                // The number of countdown steps; the controller counts up to this value and then
                // hides the image.
                return countDowns.Length;
            }
        }

        public bool DisconnectInputUI
        {
            get
            {
                // Input counts as disconnected exactly when the overlay image is enabled.
                return disconnectInputUIImg.enabled;
            }
            set
            {
                disconnectInputUIImg.enabled = value;
            }
        }

        public void Init(float bestRecord, int recordGold, int recordSilver, int recordBoronze)
        {
            // The best time arrives in hundredths of a second with -1 for none, so 6345 shows as
            // 63.45 s.
            if (bestRecord != -1)
            {
                bestRecordTxt.text = TimeHelper.GetTimeStyleWithoutZeroMinutesF(bestRecord / 100F, true);
            }
            else
            {
                bestRecordTxt.text = notExistBestRecordTxt;
            }

            // Tier limits are whole seconds and go through the int formatter.
            RewardGold.valueTxt.text = TimeHelper.GetTimeStyleWithoutZeroMinutes(recordGold);
            RewardSilver.valueTxt.text = TimeHelper.GetTimeStyleWithoutZeroMinutes(recordSilver);
            RewardBoronze.valueTxt.text = TimeHelper.GetTimeStyleWithoutZeroMinutes(recordBoronze);

            // This countdown sound plays in addition to the controller's own clip, which it starts
            // just before calling Init.
            countDownClip.Play();
        }

        public void SetRecordNow(float value)
        {
            recordNow = value;
            recordNowTxt.text = TimeHelper.GetTimeStyleWithoutZeroMinutesF(value, false);
        }

        public void SetCountDownState(int index)
        {
            // Any index outside the sprite array, including the array length the controller sends
            // last, hides the image and keeps the previous sprite.
            if (index >= 0 && index < CountDownSprCount)
                countDownImg.enabled = true;
            else
            {
                countDownImg.enabled = false;
                return;
            }

            countDownImg.sprite = countDowns[index];
        }

        /// <summary>
        /// Only enables strike images; nothing in this class disables them again, and types other
        /// than the three tiers are ignored.
        /// </summary>
        public void RewardFailed(DataBaseManager.GamesBDClass.PistTimeTrialClass.GameDBClass.RewardDataClass.RewardTypeEnum type)
        {
            switch (type)
            {
                case DataBaseManager.GamesBDClass.PistTimeTrialClass.GameDBClass.RewardDataClass.RewardTypeEnum.Gold:
                    RewardGold.deleteImg.enabled = true;
                    break;
                case DataBaseManager.GamesBDClass.PistTimeTrialClass.GameDBClass.RewardDataClass.RewardTypeEnum.Silver:
                    RewardSilver.deleteImg.enabled = true;
                    break;
                case DataBaseManager.GamesBDClass.PistTimeTrialClass.GameDBClass.RewardDataClass.RewardTypeEnum.Boronze:
                    RewardBoronze.deleteImg.enabled = true;
                    break;
                default:
                    break;
            }
        }

        public void ShowLeaderboard()
        {
        }
    }
}
