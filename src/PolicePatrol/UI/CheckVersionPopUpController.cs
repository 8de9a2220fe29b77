/*
 * On start, hides the button and downloads a version string from CheckVersionUrl. If the download
 * succeeds and the text differs from Application.version, it shows the button, which then opens
 * the store page for this app.
 */
using UnityEngine; 
using System.Collections;
using UnityEngine.UI;


namespace PolicePatrol.UI
{
    public class CheckVersionPopUpController : MonoBehaviour
    {
        public Button button;

        public string CheckVersionUrl = "http://version-server.example/AppCurrentVersion.txt";
        private const string StoreURL = "https://cafebazaar.ir/app/";
        // Use this for initialization
        IEnumerator Start()
        {
            button.gameObject.SetActive(false);
            WWW www = new WWW(CheckVersionUrl);
            while (!www.isDone)
            {
                yield return new WaitForEndOfFrame();
            }

            // A request error leaves the button hidden; otherwise any text not exactly equal to
            // the version shows it.
            if (string.IsNullOrEmpty(www.error))
            {
                if (Application.version != www.text)
                {
                    button.gameObject.SetActive(true);
                    // Clearing the listeners first keeps OpenStore from being registered more than
                    // once.
                    button.onClick.RemoveAllListeners();
                    button.onClick.AddListener(OpenStore);
                }

            }
        }



        private void OpenStore()
        {
            // The store page is addressed by appending this app's identifier to the base address.
            Application.OpenURL(StoreURL + Application.identifier);
        }
    }
}
