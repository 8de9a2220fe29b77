// The engine's part, played by a host program: it builds the menu scene as a scene file would
// (objects, their inspector values), registers the track and HUD prefabs, and runs frames. What it
// prints is read from what the game's screens show.
using System;
using PolicePatrol.Core.Managers.GamePlay.GameType;
using PolicePatrol.Core.Managers.GameManagers;
using PolicePatrol.Core.Player;
using PolicePatrol.UI;
using PolicePatrol.Vehicles;
using UnityEngine;
using UnityEngine.UI;
using Game = DataBaseManager.GamesBDClass.PistTimeTrialClass.GameDBClass;

/// <summary>
/// Screen elements captured while Menu builds the scene, so Main can read what the game shows after
/// frames run.
/// </summary>
static class Program
{
    static Text popupText, coinText;
    static UIMiniGameStateController results;
    static GameObject resultsPage;

    static void Main()
    {
        Host.Reset(); // a fresh install
        // The keys end in Track1 and HUD, the same names Menu gives as the game's resourceName and
        // as nameInResourceHUD.
        Host.Assets["GameTypes/PistTimeTrial/Track1"] = Host.Asset(Track);
        Host.Assets["GameTypes/PistTimeTrial/HUD"] = Host.Asset(Hud);
        // The Menu builder becomes scene index 0, which the next line loads.
        Host.Scenes.Add(("Menu", Menu));
        Host.LoadScene(0);

        Console.WriteLine("== Menu: the daily reward asks the server for the time");
        // Menu makes the popup panel inactive, so this condition turns true only once something
        // opens the popup.
        Host.RunUntil(() => UIPopUpController.Instance.panel.activeSelf);
        Console.WriteLine("popup: " + popupText.text);
        Console.WriteLine("coins: " + coinText.text);
        Host.Click(UIPopUpController.Instance.okBtn);
        Host.Frame();

        Console.WriteLine("== Track time trial");
        // Index 0 is the only game entry Menu defines in Games.
        PistTimeTrialManager.Instance.SelectIndex(0);
        PistTimeTrialManager.Instance.Play();
        Console.WriteLine("game type: " + GameTypesManager.Instance.TypeNow);
        Host.Frame();
        PistTrialGameHUDController hud = PistTrialGameHUDController.Instance;
        string shown = null;
        // The vehicle is the VehicleController made in Menu; the loop ends once it is enabled
        // again, and it reads the private countdown image after every frame.
        while (!PlayerManager.Instance.vehicle.enabled)
        {
            Host.Frame();
            Image img = (Image)Host.Field(hud, "countDownImg");
            // A sprite name prints only when it differs from the last one printed, so a sprite
            // held for many frames prints once.
            string now = img.enabled && img.sprite ? img.sprite.name : null;
            if (now != null && now != shown) Console.WriteLine("countdown: " + (shown = now));
        }
        Console.WriteLine("best time on the HUD: " + ((Text)Host.Field(hud, "bestRecordTxt")).text + ", gold " + hud.RewardGold.valueTxt.text
                          + ", silver " + hud.RewardSilver.valueTxt.text + ", bronze " + hud.RewardBoronze.valueTxt.text);
        // While enabled, VehicleController moves its transform forward by speed times the frame
        // time in each Update.
        PlayerManager.Instance.vehicle.speed = 20;
        // 56 steps of 50 frames make 2800 frames; a line prints at steps 14, 28, 42 and 56, which
        // is every 700 frames.
        for (int s = 1; s <= 56; s++)
        {
            Host.Frames(50);
            if (s % 14 == 0) Console.WriteLine("lap time on the HUD: " + ((Text)Host.Field(hud, "recordNowTxt")).text);
        }
        PistTrialGameController.Instance.EndGame(); // the finish line
        // resultsPage is pages[0] and starts hidden; UIManager.ChangePage set to MiniGameState,
        // which is 0, is what activates it.
        Host.RunUntil(() => resultsPage.activeInHierarchy);
        Console.WriteLine("== Results page");
        Console.WriteLine("medal: " + results.stateTxt.text + ", time: " + results.recordTxt.text + ", best: " + results.bestRecordTxt.text
                          + ", coins won: " + results.coinTxt.text + (results.newRecordObj.activeSelf ? ", new record" : ""));
        // highScore is counted in hundredths of a second, while the medal values set in Menu are
        // whole seconds.
        Game game = PistTimeTrialManager.Instance.GetCurGame;
        Console.WriteLine("saved: best " + game.Statistic.highScore + " hundredths, played " + game.Statistic.playCount
                          + " times, coins " + DataBaseManager.Instance.CurrencyData.coin);
        Console.WriteLine("game type: " + GameTypesManager.Instance.TypeNow);
        PistTimeTrialManager.Instance.Exit();
        Host.Frame();
        // Unity's == null is also true for a destroyed object, so this prints true once the
        // track's controller is gone.
        Console.WriteLine("track left: " + (PistTrialGameController.Instance == null));
    }

    static void Menu()
    {
        Make<DataBaseManager>(d =>
        {
            // One category holding one level, so the degree loop in DataBaseManager.Sync has
            // exactly one entry to read.
            d.levelCategoryData = new[] { new DataBaseManager.LevelCategoryDataClass { name = "City", levels = new[] { new DataBaseManager.LevelDataClass() } } };
            d.GamesDB.PistTimeTrial = new DataBaseManager.GamesBDClass.PistTimeTrialClass
            {
                nameInResourceHUD = "HUD",
                Games = new[]
                {
                    new Game
                    {
                        // The medal values are seconds (60, 75, 90), and rewardCoin is what each
                        // medal's AddReward adds to the coin balance.
                        resourceName = "Track1", LeaderboardName = "Track1Board", Statistic = new Game.StatisticClass(),
                        GoldState = new Game.RewardDataClass { value = 60, rewardCoin = 300, rewardTimeOff = 3 },
                        SilverState = new Game.RewardDataClass { value = 75, rewardCoin = 200, rewardTimeOff = 2 },
                        BoronzeState = new Game.RewardDataClass { value = 90, rewardCoin = 100, rewardTimeOff = 1 },
                        percentGoldHacked = 20, pricePlay = 250, loseRewardPrecent = 20
                    }
                }
            };
        });
        Make<TimeManager>(null);
        Make<UIPopUpController>(p =>
        {
            p.panel = Child(p, "Panel");
            p.panel.SetActive(false);
            popupText = p.messageTxt = Make<Text>(null, p.panel.transform);
            p.okBtn = Make<Button>(null, p.panel.transform);
            p.cancelBtn = Make<Button>(null, p.panel.transform);
        });
        Make<UIBaseController>(u => coinText = u.coinTxt = Make<Text>(null, u.transform));
        Make<ServerTimeGetter>(null);
        Make<TapsellManager>(null);
        Make<TapsellForcePlayer>(t => t.tapsellPopupTxt = "Reward: ");
        Make<DailyRewardController>(null);
        Make<ScrLeaderboardManager>(null);
        // One music source, so the music loops in AudioMainManager have something to act on.
        Make<AudioMainManager>(a => a.musicSources = new[] { Make<AudioSource>(null, a.transform) });
        Make<CameraManager>(c =>
        {
            c.defaultCam = Make<Camera>(null, c.transform);
            // Four custom cameras, one for each localCustomCamEnum value, which ChangeCustomCam
            // picks by index.
            c.customCams = new[] { Make<Camera>(null, c.transform), Make<Camera>(null, c.transform), Make<Camera>(null, c.transform), Make<Camera>(null, c.transform) };
        });
        // The same component serves as both the driving vehicle and the visual vehicle.
        Make<PlayerManager>(p => p.vehicle = p.visualVehicle = Make<VehicleController>(null));
        Make<UIManager>(u =>
        {
            // The results controller stays active; its page is what UIManager shows.
            results = Make<UIMiniGameStateController>(r =>
            {
                resultsPage = Child(r, "ResultsPage");
                Transform p = resultsPage.transform;
                r.stateTxt = Make<Text>(null, p);
                r.recordTxt = Make<Text>(null, p);
                r.bestRecordTxt = Make<Text>(null, p);
                r.coinTxt = Make<Text>(null, p);
                r.timeOffTxt = Make<Text>(null, p);
                r.rewardRoot = Child(r, "Rewards");
                r.newRecordObj = Child(r, "NewRecord");
                r.replayBtn = Child(r, "Replay");
            }, u.transform);
            // Position 0 in pages matches PagesEnum.MiniGameState.
            u.pages = new[] { resultsPage };
            resultsPage.SetActive(false);
        });
        Make<PistTimeTrialManager>(m =>
        {
            // SetBase uses this value to enter the type in GameTypesManager, and Main prints it as
            // TypeNow.
            m.gameType = GameTypesManager.GameTypeEnum.PistTimeTrial;
            m.hudRoot = Child(m, "HUDRoot").transform;
        });
    }

    static GameObject Track()
    {
        PistTrialGameController c = Make<PistTrialGameController>(null);
        c.name = "Track1";
        // SFXSelector requires an AudioSource, which Unity's AddComponent adds next to it.
        c.counDownClip = c.gameObject.AddComponent<SFXSelector>();
        c.startPointPlayer = Child(c, "Start").transform;
        c.startPointPlayer.position = new Vector3(10, 0, 5);
        return c.gameObject;
    }

    static GameObject Hud()
    {
        PistTrialGameHUDController h = Make<PistTrialGameHUDController>(null);
        h.name = "HUD";
        // The HUD object is its own HUDRoot.
        h.HUDRoot = h.gameObject;
        // The private serialized fields are set by name through Host.Field, as values in the
        // inspector would be.
        Host.Field(h, "countDownImg", Make<Image>(null, h.transform));
        // The sprites are named in countdown order, and these names are what Main prints.
        Host.Field(h, "countDowns", Array.ConvertAll(new[] { "3", "2", "1", "GO" }, n => new Sprite { name = n }));
        Host.Field(h, "countDownClip", h.gameObject.AddComponent<SFXSelector>());
        Host.Field(h, "bestRecordTxt", Make<Text>(null, h.transform));
        Host.Field(h, "recordNowTxt", Make<Text>(null, h.transform));
        // This field takes a plain string, unlike the Text fields set around it.
        Host.Field(h, "notExistBestRecordTxt", "--");
        Host.Field(h, "disconnectInputUIImg", Make<Image>(null, h.transform));
        foreach (PistTrialGameHUDController.RewardDataClass r in new[] { h.RewardGold, h.RewardSilver, h.RewardBoronze })
        {
            r.valueTxt = Make<Text>(null, h.transform);
            r.deleteImg = Make<Image>(null, h.transform);
            // Each medal's deleteImg starts hidden.
            r.deleteImg.enabled = false;
        }
        return h.gameObject;
    }

    /// <summary>
    /// Shorthand for Host.Make that passes on the same setup callback and parent.
    /// </summary>
    static T Make<T>(Action<T> setup, Transform parent = null) where T : Component => Host.Make(setup, parent);

    /// <summary>
    /// A bare GameObject parented under the component's transform, used here for points, roots and
    /// pages.
    /// </summary>
    static GameObject Child(Component parent, string name)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        return go;
    }
}
