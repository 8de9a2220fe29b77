// Stand-in for the TapsellPlus ad SDK: video requests and shows and native banner requests, answered
// on a later frame from static settings (NextAnswer, ViewerSkips) instead of an ad network.
using System;
using System.Collections.Generic;
using Tapsell;
using UnityEngine;

public static class TapsellPlus
{
    public enum Answer { Ad, NoAd, NoNetwork, Error }

    /// <summary>How every later request is answered; stays set until changed.</summary>
    public static Answer NextAnswer = Answer.Ad;
    /// <summary>When true, a shown ad is closed before its end (onClosed(false)).</summary>
    public static bool ViewerSkips;

    public const long ErrorCode = 500;
    public const long NoAdLoadedCode = 404;

    private static string key, sign;
    private static int counter;

    public static void Initialize(string key, string sign)
    {
        TapsellPlus.key = key;
        TapsellPlus.sign = sign;
    }

    public static void RequestAd(string zoneId, Action<string> onAvailable, Action<long, string> onError,
        Action onNoAdAvailable, Action onNoNetwork)
    {
        Answer answer = NextAnswer;
        Host.NextFrame(() =>
        {
            switch (answer)
            {
                case Answer.Ad:
                    string adId = zoneId + "#" + (++counter);
                    ShowAdManager.Loaded.Add(adId);
                    onAvailable?.Invoke(adId);
                    break;
                case Answer.NoAd: onNoAdAvailable?.Invoke(); break;
                case Answer.NoNetwork: onNoNetwork?.Invoke(); break;
                default: onError?.Invoke(ErrorCode, "request failed for zone " + zoneId); break;
            }
        });
    }

    public static void ShowAd(string adId, Action<long, string> onError, Action<bool> onClosed, Action<string, string> onReward)
    {
        ShowAdManager.Show(adId ?? "", new ShowAdCallbackData(onError, onClosed, onReward));
    }

    public static void RequestNativeBannerAD(MonoBehaviour caller, string zoneId, Action<TapsellPlusNativeBannerAd> onAvailable,
        Action<long> onError, Action onNoAd, Action onNoNetwork)
    {
        Answer answer = NextAnswer;
        Host.NextFrame(() =>
        {
            switch (answer)
            {
                case Answer.Ad:
                    onAvailable?.Invoke(new TapsellPlusNativeBannerAd
                    {
                        adId = zoneId + "#" + (++counter), zoneId = zoneId,
                        title = "Native ad", description = "A native banner ad of zone " + zoneId
                    });
                    break;
                case Answer.NoAd: onNoAd?.Invoke(); break;
                case Answer.NoNetwork: onNoNetwork?.Invoke(); break;
                default: onError?.Invoke(ErrorCode); break;
            }
        });
    }
}

public class TapsellPlusNativeBannerAd
{
    public string adId;
    public string zoneId;
    public string title;
    public string description;
}

namespace Tapsell
{
    /// <summary>Keeps the callbacks of each show and answers from them on the next frame.</summary>
    internal static class ShowAdManager
    {
        /// <summary>Ids answered as available and not shown yet.</summary>
        internal static readonly HashSet<string> Loaded = new HashSet<string>();
        /// <summary>Callbacks of the ads being shown, by ad id.</summary>
        private static readonly Dictionary<string, ShowAdCallbackData> showing = new Dictionary<string, ShowAdCallbackData>();

        internal static void Show(string adId, ShowAdCallbackData data)
        {
            if (!Loaded.Remove(adId)) // unknown or already shown: an ad shows once
            {
                Host.NextFrame(() => data.ErrorAction?.Invoke(TapsellPlus.NoAdLoadedCode, "no ad loaded"));
                return;
            }
            showing[adId] = data;
            bool skipped = TapsellPlus.ViewerSkips;
            Host.NextFrame(() =>
            {
                ShowAdCallbackData d = showing[adId];
                showing.Remove(adId);
                d.AdClosedAction?.Invoke(!skipped);
            });
        }
    }
}
