using UnityEngine;

namespace PolicePatrol.UI
{
    /// <summary>
    /// Shows one page at a time; pages are indexed by PagesEnum.
    /// </summary>
    public class UIManager : UIMonoBehaviour<UIManager>
    {
        public GameObject[] pages;

        private PagesEnum curPage;

        public static PagesEnum ChangePage
        {
            get
            {
                return Instance.curPage;
            }
            set
            {
                Instance.curPage = value;
                for (int i = 0; i < Instance.pages.Length; i++)
                {
                    Instance.pages[i].SetActive(i == (int)value);
                }
            }
        }
    }
}
