using UnityEngine;

namespace PolicePatrol.UI
{
    /// <summary>
    /// UI singleton base: the instance is kept while its page is hidden.
    /// </summary>
    public class UIMonoBehaviour<T> : MonoBehaviourSinglton<T> where T : Component
    {
        protected override void OnDisable()
        {
        }
    }
}
