/*
 * Keeps the index of the chosen time-trial entry and manages one spawned course prefab plus one
 * HUD prefab for it. SelectIndex has to come before Play or ResetGame, since spawning reads
 * Games[curIndex] without checks. Play calls SetBase(true) and then swaps in fresh instances,
 * ResetGame only swaps them, and Exit calls SetBase(false) and destroys them.
 */
using UnityEngine;

namespace PolicePatrol.Core.Managers.GamePlay.GameType
{
    public class PistTimeTrialManager : GameTypeBase<PistTimeTrialManager>
    {
        public enum PrevieusStateEnum
        {
            Menu,
            FreeRide
        }

        public int curIndex { get; private set; }

        public DataBaseManager.GamesBDClass.PistTimeTrialClass.GameDBClass GetCurGame
        {
            get
            {
                // -1 stands for no selection; any other out-of-range index is not checked here.
                if (curIndex == -1)
                    return null;

                return DataBaseManager.Instance.GamesDB.PistTimeTrial.Games[curIndex];
            }
        }

        public void SelectIndex(int index)
        {
            curIndex = index;
        }

        public Transform hudRoot;

        private GameObject curGameObj;
        private GameObject gameObjHUD;

        public void Play()
        {
            SetBase(true);

            // Destroying before spawning keeps a repeated Play from leaving the previous course
            // and HUD in the scene.
            DestroyGame();
            SpawnGame();
        }

        public void ResetGame()
        {
            DestroyGame();
            SpawnGame();
        }

        public void Exit()
        {
            SetBase(false);

            DestroyGame();
        }

        private void SpawnGame()
        {
            // Loads from a Resources folder at GameTypes/PistTimeTrial/ plus the entry's
            // resourceName; the HUD prefab name is one value for all entries.
            curGameObj = Instantiate(Resources.Load<GameObject>("GameTypes/PistTimeTrial/" + DataBaseManager.Instance.GamesDB.PistTimeTrial.Games[curIndex].resourceName));
            curGameObj.SetActive(true);
            gameObjHUD = Instantiate(Resources.Load<GameObject>("GameTypes/PistTimeTrial/" + DataBaseManager.Instance.GamesDB.PistTimeTrial.nameInResourceHUD));

            gameObjHUD.transform.SetParent(hudRoot);
            gameObjHUD.transform.localPosition = Vector3.zero;
            gameObjHUD.transform.localScale = Vector3.one;

            gameObjHUD.SetActive(true);
        }

        private void DestroyGame()
        {
            // Unity's object check skips objects that were never spawned or are already destroyed.
            if (curGameObj)
                DestroyObject(curGameObj);

            if (gameObjHUD)
                DestroyObject(gameObjHUD);
        }

        [ContextMenu(" Clear Data")]
        public void ClearSaveData()
        {
            DataBaseManager.Instance.GamesDB.PistTimeTrial.DeleteData();

            PlayerPrefs.Save();

            Debug.Log("Clear MiniGame In GameData");
        }
    }
}
