using System;
using System.IO;
using PolicePatrol.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty engine and a fresh install, builds its objects as a scene file
/// would (fields set before the object wakes), and fails if a script threw inside an engine message.
/// </summary>
public abstract class TestScene : IDisposable
{
    protected TestScene()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json"));
        Host.Reset();
        TapsellPlus.NextAnswer = TapsellPlus.Answer.Ad;
        TapsellPlus.ViewerSkips = false;
        Deema.DeemaSDK.NextAnswer = Deema.DeemaSDK.Answer.Ad;
        Deema.DeemaSDK.ViewerSkips = false;
        GameAnalyticsSDK.GameAnalytics.Events.Clear();
    }

    public virtual void Dispose() => Assert.Empty(Host.Exceptions);

    /// <summary>A new object with the component, set up as the inspector would, then woken.</summary>
    protected static T Make<T>(Action<T> setup = null, Transform parent = null) where T : Component => Host.Make(setup, parent);

    /// <summary>The scene's popup, hidden: a panel with a message text and ok/cancel buttons.</summary>
    protected static UIPopUpController Popup() => Make<UIPopUpController>(p =>
    {
        p.panel = new GameObject("panel");
        p.panel.transform.SetParent(p.transform);
        p.panel.SetActive(false);
        p.messageTxt = Make<Text>(null, p.panel.transform);
        p.okBtn = Make<Button>(null, p.panel.transform);
        p.cancelBtn = Make<Button>(null, p.panel.transform);
    });

    /// <summary>The saved-data object with the scene's content: one category of two levels, one track, two motors.</summary>
    protected static DataBaseManager Database(int coin = 0) => Make<DataBaseManager>(d =>
    {
        d.CurrencyData.coin = coin;
        d.levelCategoryData = new[] { new DataBaseManager.LevelCategoryDataClass { levels = new[] { new DataBaseManager.LevelDataClass(), new DataBaseManager.LevelDataClass() } } };
        d.GamesDB.PistTimeTrial = new DataBaseManager.GamesBDClass.PistTimeTrialClass
        {
            nameInResourceHUD = "HUD",
            Games = new[]
            {
                new DataBaseManager.GamesBDClass.PistTimeTrialClass.GameDBClass
                {
                    resourceName = "Track1", LeaderboardName = "board1",
                    Statistic = new DataBaseManager.GamesBDClass.PistTimeTrialClass.GameDBClass.StatisticClass(),
                    GoldState = Reward(60, 300), SilverState = Reward(80, 200), BoronzeState = Reward(100, 100),
                    percentGoldHacked = 10, pricePlay = 250, loseRewardPrecent = 20
                }
            }
        };
        d.Player.Motors = new[] { new DataBaseManager.MotorDataClass { name = "Police", bought = true }, new DataBaseManager.MotorDataClass { name = "Cross" } };
    });

    static DataBaseManager.GamesBDClass.PistTimeTrialClass.GameDBClass.RewardDataClass Reward(int seconds, int coin) =>
        new DataBaseManager.GamesBDClass.PistTimeTrialClass.GameDBClass.RewardDataClass { value = seconds, rewardCoin = coin, rewardTimeOff = coin / 100 };

    static string webFolder;

    /// <summary>Starts the web server stand-in once on a free loopback port and points the web setting at it; returns its folder.</summary>
    protected static string WebServer()
    {
        if (webFolder == null)
        {
            webFolder = Directory.CreateTempSubdirectory("www").FullName;
            int port = WebServerStandIn.Start(webFolder);
            Environment.SetEnvironmentVariable("WEB_BASE_URL", "http://127.0.0.1:" + port);
        }
        return webFolder;
    }
}
