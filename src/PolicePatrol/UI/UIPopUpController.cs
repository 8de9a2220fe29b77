using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace PolicePatrol.UI
{
    /// <summary>
    /// The scene's one message/confirm popup. The component sits on an always-active object; only
    /// panel is shown and hidden.
    /// </summary>
    public class UIPopUpController : UIMonoBehaviour<UIPopUpController>
    {
        public GameObject panel;
        public Text messageTxt;
        public Button okBtn;
        public Button cancelBtn;

        /// <summary>
        /// A message with only the ok button, which closes the popup.
        /// </summary>
        public static void Show(string message)
        {
            Open(message, false);
            Instance.okBtn.onClick.AddListener(Hide);
        }

        /// <summary>
        /// Both buttons close the popup, then call their action; either action may be null.
        /// </summary>
        public static void Show(string message, UnityAction ok, UnityAction cancel)
        {
            Open(message, true);
            Instance.okBtn.onClick.AddListener(() => { Hide(); if (ok != null) ok.Invoke(); });
            Instance.cancelBtn.onClick.AddListener(() => { Hide(); if (cancel != null) cancel.Invoke(); });
        }

        public static void Hide()
        {
            Instance.panel.SetActive(false);
        }

        private static void Open(string message, bool showCancel)
        {
            UIPopUpController popUp = Instance;
            popUp.panel.SetActive(true);
            popUp.messageTxt.text = message;

            popUp.okBtn.gameObject.SetActive(true);
            popUp.cancelBtn.gameObject.SetActive(showCancel);
            popUp.okBtn.onClick.RemoveAllListeners();
            popUp.cancelBtn.onClick.RemoveAllListeners();
        }
    }
}
