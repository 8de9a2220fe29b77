/*
 * A game type with no state of its own: Play and ExitGame only call SetBase with true and false.
 */
using UnityEngine;
using UnityEngine.UI;

namespace PolicePatrol.Core.Managers.GamePlay.GameType
{
    public class SiblGameManager : GameTypeBase<SiblGameManager>
    {
        public void Play()
        {
            SetBase(true);
        }

        public void ExitGame()
        {
            SetBase(false);
        }
    }
}
