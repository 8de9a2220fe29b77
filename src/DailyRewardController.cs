using PolicePatrol.UI;
using System;
using UnityEngine;

/// <summary>
/// Grants a coin bonus at most once per app start, using the remote time so the device clock cannot
/// be moved to claim extra days.
/// </summary>
public class DailyRewardController : MonoBehaviour
{
    private DateTime lastDailyRewardDate;
    private int dailyRewardCount;
    public int baseReward = 200;
    public int dailyAddReward = 20;
    [Multiline]
    public string cannotGetRewardErrorMsg = "Cannot Check Reward - Connection Problem";
    private const int dailyRewardDayBase = 1;
    [Multiline]
    public string dailyRewardMsg = "You Receievd {0} Coin for Your {1} day of Playing";
    private const string Key_LastRewardDate = "KEY_LASTDAILYREWARDDATE";
    private const string Key_DailyRewardCount = "KEY_DAILYREWARDCOUNT";

    private void CannotCheckError()
    {
        UIPopUpController.Show(cannotGetRewardErrorMsg);
    }

    /// <summary>
    /// Streak rules: first claim or a gap over two days restarts at day one; a gap over one day
    /// extends it; one day or less grants nothing.
    /// </summary>
    private void CheckForDailyReward(DateTime timeNow)
    {
        TimeSpan span = timeNow - lastDailyRewardDate;
        // A count of zero means no reward yet recorded, so the stored date is ignored.
        if ((dailyRewardCount == 0) || (span.TotalDays > 2.0))
        {
            UIPopUpController.Show(string.Format(dailyRewardMsg, baseReward, dailyRewardDayBase));
            DataBaseManager.Instance.CurrencyData.Add(baseReward, CurrencyTypes.Coin);
            UIBaseController.Instance.UpdateData();
            dailyRewardCount = dailyRewardDayBase;
            PlayerPrefs.SetInt(Key_DailyRewardCount, dailyRewardCount);
            PlayerPrefs.SetString(Key_LastRewardDate, timeNow.ToString());
        }
        else if (span.TotalDays > 1.0)
        {
            // Example with defaults: count 3 gives 200 + 20*3 = 260 coins, shown as day 4.
            int reward = baseReward + (dailyAddReward * dailyRewardCount);
            UIPopUpController.Show(string.Format(dailyRewardMsg, reward, dailyRewardCount + 1));
            DataBaseManager.Instance.CurrencyData.Add(reward, CurrencyTypes.Coin);
            UIBaseController.Instance.UpdateData();
            dailyRewardCount++;
            PlayerPrefs.SetInt(Key_DailyRewardCount, dailyRewardCount);
            // Saved with the culture-dependent DateTime.ToString format, which Start reads back
            // with DateTime.TryParse.
            PlayerPrefs.SetString(Key_LastRewardDate, timeNow.ToString());
        }
    }

    private void GettingTimeCallback(GetServerTimeCallback callback)
    {
        if (callback.reqResult == ERequestResult.Successful)
        {
            CheckForDailyReward(callback.serverDateTime);
        }
        else
        {
            CannotCheckError();
        }
    }

    private void Start()
    {
        // The default is DateTime.MinValue as text, so a first run parses a very old date; the
        // zero count still routes it to the restart branch. Text saved under another culture
        // that does not parse also leaves MinValue, so the streak restarts.
        DateTime.TryParse(PlayerPrefs.GetString(Key_LastRewardDate, new DateTime().ToString()), out lastDailyRewardDate);
        dailyRewardCount = PlayerPrefs.GetInt(Key_DailyRewardCount, 0);
        // The reward check runs only when the time reply arrives, after Start has loaded the saved
        // state.
        ServerTimeGetter.Instance.GetServerDateTime(GettingTimeCallback);
    }
}
