/*
 * Runs one time-trial session from countdown to results. The Start coroutine sets cameras, places
 * and disables the player vehicle, steps the HUD through its countdown sprites, then enables the
 * vehicle and starts the timer. Update adds frame time to recordNow and shows it, striking a tier
 * on the HUD while its whole seconds equal that tier's limit. EndGame stops the timer, updates
 * play count and best time, grants a tier reward, fills the result page and saves, then
 * EndGameCoroutine hands the player back and exits the game type. All game data is read through
 * PistTimeTrialManager.GetCurGame.
 */
using PolicePatrol.Core;
using PolicePatrol.Core.Managers.GameManagers;
using PolicePatrol.Core.Managers.GamePlay.GameType.Rewards;
using PolicePatrol.Core.Player;
using PolicePatrol.CoreCameras;
using PolicePatrol.UI;
using PolicePatrol.Vehicles;
using System.Collections;
using UnityEngine;

namespace PolicePatrol.Core.Managers.GamePlay.GameType
{
    public class PistTrialGameController : MonoBehaviourSinglton<PistTrialGameController>
    {
        [Separator("Exclusive Setting")]
        public SFXSelector counDownClip;

        [Tooltip("if Cinematic or Comic Motion does not exist use this")]
        public Transform startPointPlayer;

        [Separator("HUD")]
        [SerializeField]
        private float countDownShowTimeEachSpr = 1;
        [SerializeField]
        private float delayPauseGameAfterTurnBack = 1.5f;

        private float recordNow;

        private bool startTimer;

        /// <summary>
        /// Unity runs an IEnumerator Start as a coroutine, so the waits below spread setup over
        /// later frames without blocking.
        /// </summary>
        private IEnumerator Start()
        {
            TapsellForcePlayer.Instance.Request();

            ScrLeaderboardManager.Instance.SetState(PistTimeTrialManager.Instance.GetCurGame.LeaderboardName);

            CameraManager.Instance.ChangeCustomCam((byte)localCustomCamEnum.Pist);

            if (startPointPlayer)
            {
                PlayerManager.Instance.visualVehicle.SetPoint(startPointPlayer);
            }

            PlayerManager.Instance.DisableVehicleKeepCamera();

            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();

            // The overlay blocks HUD input for the whole countdown and is lifted only once the
            // vehicle is enabled again.
            PistTrialGameHUDController.Instance.DisconnectInputUI = true;

            AudioMainManager.Instance.StopMusic();
            counDownClip.Play();

            int count = 0;

            var miniGame = PistTimeTrialManager.Instance.GetCurGame;

            // highScore is kept in hundredths of a second with -1 for no record, while the tier
            // limits are whole seconds.
            PistTrialGameHUDController.Instance.Init(miniGame.Statistic.highScore, 
                miniGame.GoldState.value, miniGame.SilverState.value, miniGame.BoronzeState.value);

            // Each pass shows sprite count for countDownShowTimeEachSpr seconds, then moves the
            // camera; with four sprites the camera goes to ReadyMenu after sprite 0, Start after
            // 1, default after 2, stays after 3, and the loop ends at count 4.
            while (PistTrialGameHUDController.Instance.CountDownSprCount != count)
            {
                PistTrialGameHUDController.Instance.SetCountDownState(count);
                yield return new WaitForSeconds(countDownShowTimeEachSpr);

                if (count == 0)
                    CameraManager.Instance.ChangeCustomCam((byte)localCustomCamEnum.ReadyMenu);
                else if (count == 1)
                    CameraManager.Instance.ChangeCustomCam((byte)localCustomCamEnum.Start);
                else if (count == 2)
                    CameraManager.Instance.DefaultCam();
                count++;
            }
            // count now equals the sprite count, which is out of range, so this call hides the
            // countdown image.
            PistTrialGameHUDController.Instance.SetCountDownState(count);

            PlayerManager.Instance.EnableVehicle();

            PistTrialGameHUDController.Instance.DisconnectInputUI = false;

            startTimer = true;
            AudioMainManager.Instance.PlayMusic();
            AudioMainManager.Instance.MusicVolume(false);
        }

        private void Update()
        {
            // Time.deltaTime follows Time.timeScale, so slowed or paused time slows or stops the
            // record too.
            if (startTimer)
                recordNow += Time.deltaTime;

            UpdateHUD();
        }

        private void UpdateHUD()
        {
            if (!PistTrialGameHUDController.Instance)
                return;

            PistTrialGameHUDController.Instance.SetRecordNow(recordNow);

            // Whole seconds are compared for equality, so with gold at 60 the gold tier is struck
            // on every frame from 60.00 to 60.99 s; the else-if order means a tier sharing its
            // limit with a higher one is not struck.
            if ((int)recordNow == PistTimeTrialManager.Instance.GetCurGame.GoldState.value)
            {
                PistTrialGameHUDController.Instance.RewardFailed(DataBaseManager.GamesBDClass.PistTimeTrialClass.GameDBClass.RewardDataClass.RewardTypeEnum.Gold);
            }
            else if ((int)recordNow == PistTimeTrialManager.Instance.GetCurGame.SilverState.value)
            {
                PistTrialGameHUDController.Instance.RewardFailed(DataBaseManager.GamesBDClass.PistTimeTrialClass.GameDBClass.RewardDataClass.RewardTypeEnum.Silver);
            }
            else if ((int)recordNow == PistTimeTrialManager.Instance.GetCurGame.BoronzeState.value)
            {
                PistTrialGameHUDController.Instance.RewardFailed(DataBaseManager.GamesBDClass.PistTimeTrialClass.GameDBClass.RewardDataClass.RewardTypeEnum.Boronze);
            }
        }

        public void EndGame()
        {
            startTimer = false;
            bool newRecord = false;
            // Converts seconds to hundredths by taking whole and fractional parts apart: 63.456 s
            // gives 6300 + 45 = 6345.
            int result = (int)recordNow * 100 + (int)((recordNow - (int)recordNow) * 100);
            int highRecord = PistTimeTrialManager.Instance.GetCurGame.Statistic.highScore;
            PistTimeTrialManager.Instance.GetCurGame.Statistic.playCount++;

            // Lower is better, and -1 means no best time yet, so the first finish always sets it.
            if (result < highRecord || highRecord == -1)
            {
                PistTimeTrialManager.Instance.GetCurGame.Statistic.highScore = result;
                highRecord = result;
                newRecord = true;
            }

            CameraManager.Instance.ChangeCustomCam((byte)localCustomCamEnum.Finish);
            
            PlayerManager.Instance.vehicle.ZeroSpeed();

            // From here highRecord is whole seconds for the result page: 6345 becomes 63.
            highRecord /= 100;

            // A time under gold by more than percentGoldHacked percent of the gold time counts as
            // hacked and gets the silver time, which the strict bands below score as bronze.
            if ((int)recordNow < PistTimeTrialManager.Instance.GetCurGame.GoldState.value - (PistTimeTrialManager.Instance.GetCurGame.percentGoldHacked * (PistTimeTrialManager.Instance.GetCurGame.GoldState.value / 100F)))
                recordNow = PistTimeTrialManager.Instance.GetCurGame.SilverState.value;

            // Tiers use strict less-than on whole seconds, checked from gold down. With gold 60
            // and percentGoldHacked 20 the cut above is 60 − 20 × 0.6 = 48, so a 47 s run is
            // replaced by the silver limit; with gold 60, silver 75 and bronze 90, 59.9 s earns
            // gold and 60.2 s silver.
            if ((int)recordNow < PistTimeTrialManager.Instance.GetCurGame.GoldState.value)
            {
                PistTimeTrialManager.Instance.GetCurGame.GoldState.AddReward();
                UIMonoBehaviour<UIMiniGameStateController>.Instance.SetState((int)PistGameStateEnum.Gold,
                    (int)recordNow, highRecord, PistTimeTrialManager.Instance.GetCurGame.GoldState.rewardCoin, PistTimeTrialManager.Instance.GetCurGame.GoldState.rewardTimeOff, 
                    true, newRecord, true);
            }
            else if ((int)recordNow < PistTimeTrialManager.Instance.GetCurGame.SilverState.value)
            {
                PistTimeTrialManager.Instance.GetCurGame.SilverState.AddReward();
                UIMonoBehaviour<UIMiniGameStateController>.Instance.SetState((int)PistGameStateEnum.Silver, 
                    (int)recordNow, highRecord, PistTimeTrialManager.Instance.GetCurGame.SilverState.rewardCoin, PistTimeTrialManager.Instance.GetCurGame.SilverState.rewardTimeOff,
                    true, newRecord, true);
            }
            else if ((int)recordNow < PistTimeTrialManager.Instance.GetCurGame.BoronzeState.value)
            {
                PistTimeTrialManager.Instance.GetCurGame.BoronzeState.AddReward();
                UIMonoBehaviour<UIMiniGameStateController>.Instance.SetState((int)PistGameStateEnum.Bronze, 
                    (int)recordNow, highRecord, PistTimeTrialManager.Instance.GetCurGame.BoronzeState.rewardCoin, PistTimeTrialManager.Instance.GetCurGame.BoronzeState.rewardTimeOff,
                    true, newRecord, true);
            }
            else
            {
                // A run at or above the bronze limit still pays loseRewardPrecent percent of
                // pricePlay, e.g. 25 percent of 200 gives 50 coins, through a fresh reward object
                // whose rewardTimeOff is left as constructed.
                var dataClass = new DataBaseManager.GamesBDClass.PistTimeTrialClass.GameDBClass.RewardDataClass();
                dataClass.rewardCoin = (int)(PistTimeTrialManager.Instance.GetCurGame.pricePlay / 100F * PistTimeTrialManager.Instance.GetCurGame.loseRewardPrecent);
                dataClass.AddReward();

                UIMonoBehaviour<UIMiniGameStateController>.Instance.SetState((int)PistGameStateEnum.Failed, 
                    (int)recordNow, highRecord, dataClass.rewardCoin, dataClass.rewardTimeOff,
                    true, newRecord, true);
            }

            DataBaseManager.Instance.Save(true);

            StartCoroutine(EndGameCoroutine());
        }

        private IEnumerator EndGameCoroutine()
        {
            // The vehicle is disabled only delayPauseGameAfterTurnBack seconds after
            // TurnBackActive, and the page switch and game type exit come 0.1 s after that.
            PlayerManager.Instance.TurnBackActive();
            
            yield return new WaitForSeconds(delayPauseGameAfterTurnBack);

            PlayerManager.Instance.DisableVehicleKeepCamera();

            yield return new WaitForSeconds(0.1f);

            UIManager.ChangePage = PagesEnum.MiniGameState;

            GameTypesManager.Instance.ExitTypeNow(GameTypesManager.GameTypeEnum.PistTimeTrial);
        }
    }
}
