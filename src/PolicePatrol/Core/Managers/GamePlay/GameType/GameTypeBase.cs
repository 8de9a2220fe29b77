/*
 * Base for game-type singletons: SetBase(true) makes gameType GameTypesManager's current type, and
 * SetBase(false) clears it only while that type is still current.
 */
using PolicePatrol.Core.Managers.GameManagers;
using UnityEngine;

namespace PolicePatrol.Core.Managers.GamePlay.GameType
{
    public class GameTypeBase<T> : MonoBehaviourSinglton<T> where T : Component
    {
        public GameTypesManager.GameTypeEnum gameType;

        /// <summary>
        /// true enters this game type, false leaves it.
        /// </summary>
        protected void SetBase(bool state)
        {
            if (state)
                GameTypesManager.Instance.EnterType(gameType);
            else
                GameTypesManager.Instance.ExitTypeNow(gameType);
        }
    }
}
