using System;
using Tapsell.Base;

namespace Tapsell
{
    /// <summary>
    /// This class is used in ShowAdManager to give the callbacks to ShowAd callbacks.
    /// </summary>
#if UNITY_EDITOR
    /// <exclude />
#endif
    public class ShowAdCallbackData : ICallbackData
    {
        public readonly Action<long, string> ErrorAction;
        public readonly Action<bool> AdClosedAction;
        public readonly Action<string, string> RewardAction;
        
        public ShowAdCallbackData(Action<long, string> errorAction, Action<bool> adClosedAction, Action<string, string> rewardAction)
        {
            ErrorAction = errorAction;
            AdClosedAction = adClosedAction;
            RewardAction = rewardAction;
        }
    }
}
