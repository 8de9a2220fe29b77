/*
 * HUD singleton whose only data is ArrowManager, a serializable holder of one target Transform.
 */
using System;
using UnityEngine;

namespace PolicePatrol.UI
{
    public class UIHUDController : UIMonoBehaviour<UIHUDController>
    {
        [Serializable]
        public class ArrowDataClass
        {
            public Transform target;
        }

        public ArrowDataClass ArrowManager;
    }
}
