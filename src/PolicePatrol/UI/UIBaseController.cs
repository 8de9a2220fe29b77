/*
 * Shows the saved coin balance, which is copied into coinTxt each time UpdateData runs.
 */
using UnityEngine.UI;

namespace PolicePatrol.UI
{
    public class UIBaseController : UIMonoBehaviour<UIBaseController>
    {
        public Text coinTxt;

        public void UpdateData()
        {
            coinTxt.text = DataBaseManager.Instance.CurrencyData.coin.ToString();
        }
    }
}
