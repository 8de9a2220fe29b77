/*
 * Runs the time-trial track, the game-type switch, scene loading and resetting, minimaps,
 * singletons and pausing through a frame loop in which each Host.Frame or Host.Frames call
 * advances time by the step it is given, mostly half a second. Track() registers factories for the
 * track and HUD assets, builds every manager a round touches and selects the first track, so a
 * later Play can load both assets. Lap and Round then step frames until the countdown releases the
 * vehicle and for the wanted lap time. Private HUD fields are read through Get, and frame counts
 * times the step give the seconds that the record texts and saved scores show.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using PolicePatrol.Core.Managers.GameManagers;
using PolicePatrol.Core.Managers.GamePlay.GameType;
using PolicePatrol.Core.Player;
using PolicePatrol.UI;
using PolicePatrol.Vehicles;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using G = PolicePatrol.Core.Managers.GameManagers.GameTypesManager.GameTypeEnum;

public class TrackAndScenesTests : TestScene
{
    /// <summary>
    /// Reaches private serialized fields as well as public ones, but only instance fields, so
    /// statics are never filled.
    /// </summary>
    const BindingFlags BF = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
    static void Set(object o, string n, object v) => Host.Field(o, n, v);
    /// <summary>
    /// The cast is unchecked until run time, so asking for the wrong type throws
    /// InvalidCastException instead of returning null.
    /// </summary>
    static T Get<T>(object o, string n) => (T)Host.Field(o, n);
    // every Text/Image/GameObject field (and those of the HUD's reward entries) gets a child object; images start hidden
    static void Fill(object o, Transform t)
    {
        foreach (var f in o.GetType().GetFields(BF))
        {
            var ft = f.FieldType;
            // The reward entry must already exist, because its runtime type is read for the
            // recursion; its fields get children under the same transform as the HUD's own, and
            // the loop then moves on since the entry type is none of the three handled ones.
            if (ft == typeof(PistTrialGameHUDController.RewardDataClass)) Fill(f.GetValue(o), t);
            if (ft != typeof(GameObject) && ft != typeof(Text) && ft != typeof(Image)) continue;
            var g = new GameObject(f.Name);
            g.transform.SetParent(t);
            // A GameObject field takes the new object itself, while a Text or Image field takes a
            // component of exactly that type added to it.
            f.SetValue(o, ft == typeof(GameObject) ? g : g.AddComponent(ft));
            if (g.GetComponent<Image>() is Image i) i.enabled = false;
        }
    }

    /// <summary>
    /// Countdown frames for the HUD; the round test checks that the first two are shown one second
    /// apart.
    /// </summary>
    readonly Sprite[] spr = { new Sprite(), new Sprite(), new Sprite(), new Sprite() };
    GameObject page;
    PlayerManager pm;
    CameraManager cm;
    AudioSource music;
    static PistTrialGameHUDController Hud => PistTrialGameHUDController.Instance;
    static UIMiniGameStateController St => UIMiniGameStateController.Instance;
    /// <summary>
    /// Statistics of track index 0, the one Track() selects, so their saved keys end in Track1.
    /// </summary>
    static DataBaseManager.GamesBDClass.PistTimeTrialClass.GameDBClass.StatisticClass Stat => DataBaseManager.Instance.GamesDB.PistTimeTrial.Games[0].Statistic;

    PistTimeTrialManager Track()
    {
        // Both factories must be registered before Play, which looks the assets up by these
        // resource paths.
        Host.Assets["GameTypes/PistTimeTrial/Track1"] = Host.Asset(() => Make<PistTrialGameController>(c => c.counDownClip = Make<SFXSelector>(null, c.transform)).gameObject);
        Host.Assets["GameTypes/PistTimeTrial/HUD"] = Host.Asset(() => Make<PistTrialGameHUDController>(h =>
        {
            Fill(h, h.transform);
            Set(h, "countDowns", spr);
            Set(h, "countDownClip", Make<SFXSelector>(null, h.transform));
            // The text the HUD is expected to show as the best record while none has been saved.
            Set(h, "notExistBestRecordTxt", "none");
        }).gameObject);
        Database();
        Make<TapsellManager>();
        Make<TapsellForcePlayer>();
        Make<ScrLeaderboardManager>();
        // Four custom cameras; the round test expects indices 0 and 1 during the countdown and
        // index 3 on the end screen.
        cm = Make<CameraManager>(c => { c.defaultCam = Make<Camera>(); c.customCams = Enumerable.Range(0, 4).Select(_ => Make<Camera>()).ToArray(); });
        var v = Make<VehicleController>();
        // Vehicle and visual vehicle are the same object, so the lap helpers can watch one enabled
        // flag.
        pm = Make<PlayerManager>(p => p.vehicle = p.visualVehicle = v);
        music = Make<AudioSource>();
        Make<AudioMainManager>(a => a.musicSources = new[] { music });
        page = new GameObject("page");
        Make<UIMiniGameStateController>(s => Fill(s, s.transform), page.transform);
        Make<UIManager>(u => u.pages = new[] { page });
        // The menu page starts hidden; the round test expects it shown again once the game type
        // returns to None.
        page.SetActive(false);
        var m = Make<PistTimeTrialManager>(x => { x.gameType = G.PistTimeTrial; x.hudRoot = new GameObject("hud").transform; });
        // Must run before Play so that the track, its leaderboard and its save keys are chosen.
        m.SelectIndex(0);
        return m;
    }

    // the countdown ends (vehicle on), then the lap runs t seconds
    void Lap(float t)
    {
        Host.Frame(.5f);
        // Waits up to 50 frames of half a second, that is 25 seconds, for the countdown to enable
        // the vehicle, and fails the test if that never happens.
        Assert.True(Host.RunUntil(() => pm.vehicle.enabled, 50, .5f));
        // Two frames per second of lap; the cast truncates, so 59.5 gives 119 frames, exactly 59.5
        // seconds.
        Host.Frames((int)(t * 2), .5f);
    }

    void Round(float t)
    {
        Lap(t);
        PistTrialGameController.Instance.EndGame();
        // Four half-second frames give the end screen two seconds to fill its texts.
        Host.Frames(4, .5f);
    }

    [Fact]
    public void TrackRoundCountsDownTimesAndScores()
    {
        var m = Track();
        m.Play();
        Assert.Equal(G.PistTimeTrial, GameTypesManager.Instance.TypeNow);
        Host.Frame(.5f);
        // One frame after Play the countdown is running: the vehicle is held, custom camera 0 is
        // live and the leaderboard and ad zone are already set.
        Assert.False(pm.vehicle.enabled);
        Assert.True(cm.customCams[0].enabled && !cm.defaultCam.enabled);
        Assert.Equal("board1", ScrLeaderboardManager.Instance.leaderboardNow);
        Assert.Equal(TapsellAsset.Instance.ZoneID[0].ID, TapsellManager.Instance.ZoneIDVideoCashed);
        Host.Frames(2, .5f);
        var img = Get<Image>(Hud, "countDownImg");
        Assert.True(img.enabled && img.sprite == spr[0] && Hud.DisconnectInputUI);
        Assert.Equal("none", Get<Text>(Hud, "bestRecordTxt").text);
        // The silver band limit is written as minutes and seconds.
        Assert.Equal("1 : 20", Hud.RewardSilver.valueTxt.text);
        Host.Frames(2, .5f);
        // One second later the countdown steps to the next sprite and the next custom camera
        // together.
        Assert.True(img.sprite == spr[1] && cm.customCams[1].enabled);
        Lap(59.5f);
        Assert.False(img.enabled || Hud.DisconnectInputUI || cm.customCams.Any(c => c.enabled));
        // After the countdown the music is expected to play at volume 0.3 on the default camera.
        Assert.True(cm.defaultCam.enabled && music.isPlaying && music.volume == .3f);
        Assert.False(Hud.RewardGold.deleteImg.enabled);
        // 42 more half-second frames add 21 seconds, so the lap reaches 59.5 + 21 = 80.5 seconds,
        // shown as 1 : 20 : 50; both gold and silver are past by then, so their delete images show
        // while bronze's stays hidden.
        Host.Frames(42, .5f);
        Assert.Equal("1 : 20 : 50", Get<Text>(Hud, "recordNowTxt").text);
        Assert.True(Hud.RewardGold.deleteImg.enabled && Hud.RewardSilver.deleteImg.enabled);
        Assert.False(Hud.RewardBoronze.deleteImg.enabled);
        // Ending without stepping a frame shows that the end-screen texts are filled within
        // EndGame itself.
        PistTrialGameController.Instance.EndGame();
        // The end screen drops the hundredths: 80.5 seconds shows as 1 : 20, earns Bronze and 100
        // coins, and with no earlier best counts as a new record.
        Assert.Equal(new[] { "Bronze", "1 : 20", "1 : 20", "100" }, new[] { St.stateTxt, St.recordTxt, St.bestRecordTxt, St.coinTxt }.Select(x => x.text));
        Assert.True(St.newRecordObj.activeSelf && cm.customCams[3].enabled);
        // The high score is kept in hundredths of a second, so 80.5 seconds is stored as 8050, and
        // the same numbers go to PlayerPrefs under keys carrying the track's resource name.
        Assert.Equal((100, 8050, 1), (DataBaseManager.Instance.CurrencyData.coin, Stat.highScore, Stat.playCount));
        Assert.Equal((100, 8050, 1), (PlayerPrefs.GetInt("Coin"), PlayerPrefs.GetInt("HighScore_Track1"), PlayerPrefs.GetInt("PlayCount_Track1")));
        // 1.5 seconds later the lap timer has stopped and the game type is still active.
        Host.Frames(3, .5f);
        Assert.Equal("1 : 20 : 50", Get<Text>(Hud, "recordNowTxt").text);
        Assert.False(page.activeSelf || pm.vehicle.enabled);
        Assert.Equal(G.PistTimeTrial, GameTypesManager.Instance.TypeNow);
        // Half a second more, two seconds after EndGame, the menu page returns and the game type
        // is cleared.
        Host.Frame(.5f);
        Assert.True(page.activeSelf);
        Assert.Equal(G.None, GameTypesManager.Instance.TypeNow);
    }

    [Theory]
    [InlineData(59.5f, "0 : 59", "Gold", 300)] // just under gold, within the allowance
    [InlineData(60f, "1 : 00", "Silver", 200)]
    [InlineData(100f, "1 : 40", "Failed", 50)] // 20% of pricePlay 250
    [InlineData(53.5f, "1 : 20", null, 0)] // faster than gold minus 10%: hacked, scored on silver's time (medal: see report)
    public void TrackMedalBands(float t, string rec, string medal, int coin)
    {
        Track().Play();
        Round(t);
        Assert.Equal(rec, St.recordTxt.text);
        // For the case without a medal only the record text is checked.
        if (medal == null) return;
        Assert.Equal(medal, St.stateTxt.text);
        Assert.Equal(coin, DataBaseManager.Instance.CurrencyData.coin);
        Assert.Equal(coin.ToString(), St.coinTxt.text);
    }

    [Fact]
    public void TrackManagerResetExitAndClear()
    {
        var m = Track();
        m.Play();
        Round(59.5f);
        var hud = Hud;
        // Resetting destroys the HUD, which Unity's overloaded bool then reports as false.
        m.ResetGame();
        Assert.False(hud);
        Round(61f);
        // The HUD's best-record text uses a compact form without spaces, unlike the end screen.
        Assert.Equal("0:59:50", Get<Text>(Hud, "bestRecordTxt").text);
        Assert.False(St.newRecordObj.activeSelf);
        Assert.Equal("0 : 59", St.bestRecordTxt.text);
        // The slower 61-second round leaves the 59.5-second best of 5950 in place but still adds
        // to the play count.
        Assert.Equal((5950, 2), (Stat.highScore, Stat.playCount));
        m.Exit();
        Assert.Null(PistTrialGameController.Instance);
        Assert.Null(PistTrialGameHUDController.Instance);
        m.ClearSaveData();
        // Clearing resets the statistics to -1 and 0 and deletes both PlayerPrefs keys.
        Assert.Equal((-1, 0), (Stat.highScore, Stat.playCount));
        Assert.False(PlayerPrefs.HasKey("HighScore_Track1") || PlayerPrefs.HasKey("PlayCount_Track1"));
    }

    [Fact]
    public void SiblEntersAndLeavesItsType()
    {
        var s = Make<SiblGameManager>(g => g.gameType = G.Sibl);
        s.Play();
        Assert.Equal(G.Sibl, GameTypesManager.Instance.TypeNow);
        // Exiting a manager of another game type leaves the active type unchanged.
        Make<PistTimeTrialManager>(x => x.gameType = G.PistTimeTrial).Exit();
        Assert.Equal(G.Sibl, GameTypesManager.Instance.TypeNow);
        s.ExitGame();
        Assert.Equal(G.None, GameTypesManager.Instance.TypeNow);
    }

    [Fact]
    public void ResetReloadsTheCurrentScene()
    {
        int a = 0, b = 0;
        ResetGame r = null;
        Host.Scenes.Add(("A", () => a++));
        Host.Scenes.Add(("B", () => { b++; r = Make<ResetGame>(); }));
        // Loading scene B runs its setup once, so b is 1 and r points to the first ResetGame.
        Host.LoadScene(1);
        var old = r;
        r.ResettheGame();
        Host.Frame();
        // The reset reloads B, not A, and creates a new ResetGame while the old one is destroyed.
        Assert.Equal((0, 2), (a, b));
        Assert.False(old);
        Assert.True(r);
    }

    [Theory]
    [InlineData(0)] // with dialog: cancel, then ok
    [InlineData(1)] // SkipScene: async by index
    [InlineData(2)] // without async
    public void SceneLoaderFillsTheBarThenLoads(int way)
    {
        var at = new List<(int, float)>();
        Slider sl = null;
        // Each scene records its index and the slider value at load time, or -1 while the slider
        // does not exist yet; k copies the loop variable so each closure keeps its own index.
        for (int i = 0; i < 3; i++) { int k = i; Host.Scenes.Add(("S" + k, () => at.Add((k, sl ? sl.value : -1)))); }
        Host.LoadScene(1);
        // Discards the record of the initial load so that only loads started by the loader are
        // counted.
        at.Clear();
        var p = Popup();
        Make<TimeManager>();
        var l = Make<SceneLoaderController>(c =>
        {
            c.slider = sl = Make<Slider>(null, c.transform);
            c.root = new GameObject("root");
            c.root.transform.SetParent(c.transform);
            c.root.SetActive(false);
        });
        // Keeps the loader alive across the load it starts, so its root can be checked afterwards.
        Object.DontDestroyOnLoad(l);
        Host.Frame(.5f);
        // Pauses first so the test can check that starting a load resets the time scale to 1.
        TimeManager.PauseGame();
        if (way == 0)
        {
            l.OpenSceneWithDialog("S2");
            Assert.Equal(l.ChangeSceneDialog, p.messageTxt.text);
            Host.Click(p.cancelBtn);
            // Twenty frames after the cancel nothing has loaded and both the dialog and the
            // loading screen are closed.
            Host.Frames(20, .5f);
            Assert.False(p.panel.activeSelf || l.root.activeSelf);
            Assert.Empty(at);
            l.OpenSceneWithDialog("S2");
            Host.Click(p.okBtn);
        }
        else if (way == 1) l.SkipScene();
        else l.OpenSceneWithoutAsync("S2");
        Assert.Equal(1, Time.timeScale);
        Assert.True(l.root.activeSelf);
        Host.Frame(.5f);
        // After half a second the bar is partway filled while the scene is not yet loaded.
        Assert.InRange(sl.value, .1f, .9f);
        Assert.Empty(at);
        Assert.True(Host.RunUntil(() => at.Count > 0, 20, .5f));
        // S2 loads only once the bar has reached exactly 1.
        Assert.Equal((2, 1f), at[0]);
        Assert.False(l.root.activeSelf);
    }

    [Fact]
    public void MinimapsFollowThePlayerAfterALoad()
    {
        Host.Scenes.Add(("L", () => Make<PlayerManager>(p => p.vehicle = Make<VehicleController>(null, p.transform))));
        var e = Make<ScrEssentialManager>(x => { x.miniMap = Make<bl_MiniMap>(null, x.transform); x.gps = Make<bl_MiniMap>(null, x.transform); });
        Object.DontDestroyOnLoad(e);
        Host.LoadScene(0);
        var v = PlayerManager.Instance.vehicle.gameObject;
        Assert.Same(v, e.miniMap.m_Target);
        // Reloading destroys the old vehicle, so both maps must pick up the new vehicle after the
        // load.
        Application.LoadLevel(0);
        Host.Frame();
        Assert.False(v);
        Assert.Same(PlayerManager.Instance.vehicle.gameObject, e.miniMap.m_Target);
        Assert.Same(e.miniMap.m_Target, e.gps.m_Target);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void PreloadedLevelWaitsForLoadLevel(bool async)
    {
        int n = 0;
        Host.Scenes.Add(("A", () => { }));
        Host.Scenes.Add(("B", () => n++));
        var s = Make<ScrLoadLevel>(x => { x.levelToLoad = "B"; x.Async = async; });
        // Five frames pass with the level prepared but not activated.
        Host.Frames(5);
        Assert.Equal(0, n);
        s.LoadLevel();
        Host.Frame();
        Assert.Equal(1, n);
        // Both paths load B one frame after LoadLevel.
        Assert.Equal(1, Application.loadedLevel);
    }

    class Per : SingltonPersistantMonoBehaviour<Per> { }

    [Fact]
    public void SingletonsFindCreateAndKeep()
    {
        Host.Scenes.Add(("S", () => { }));
        var s1 = Make<ScrSyncPositionController>();
        var s2 = Make<ScrSyncPositionController>();
        var p = Make<Per>();
        // With two live instances Instance returns the later one, and once that one is disabled it
        // falls back to s1.
        Assert.Same(s2, ScrSyncPositionController.Instance);
        s2.enabled = false;
        Assert.Same(s1, ScrSyncPositionController.Instance);
        Assert.Same(p, Per.Instance);
        Assert.Null(Object.FindObjectOfType<TimeManager>());
        // With no TimeManager in the scene, Instance creates one on an object named after the
        // type.
        var t = TimeManager.Instance;
        Assert.Equal("TimeManager", t.name);
        Assert.Same(t, Object.FindObjectOfType<TimeManager>());
        var a = AudioMainManager.Instance;
        // AudioMainManager creates its object under Unity's default name.
        Assert.Equal("New GameObject", a.name);
        Host.LoadScene(0);
        Assert.True(a);
        Assert.Same(a, AudioMainManager.Instance);
        // After the scene load only the audio manager survives; TimeManager, the Per instance and
        // s1 are destroyed, and asking TimeManager.Instance again creates a new one.
        Assert.False(t || p || s1);
        Assert.Null(Per.Instance);
        Assert.True(TimeManager.Instance);
    }

    [Fact]
    public void PauseStopsGameTimeNotUiTime()
    {
        AudioSource[] s = { Make<AudioSource>(), Make<AudioSource>(), Make<AudioSource>() };
        Make<AudioMainManager>(a => { a.musicSources = new[] { s[0] }; a.sfxSources = new[] { s[1] }; a.uiSources = new[] { s[2] }; });
        Make<TimeManager>();
        Host.Frame(.5f);
        TimeManager.PauseGame();
        float t = Time.time, u = TimeManager.timeUnscaleTime;
        Host.Frames(2, .5f);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(t, Time.time);
        // While paused the unscaled clock still moves half a second per frame, so two frames add 1
        // second.
        Assert.Equal(.5f, TimeManager.deltaTimeUnscaleTime);
        Assert.Equal(u + 1, TimeManager.timeUnscaleTime, 3);
        // Pausing mutes the music, sound-effect and UI sources alike.
        Assert.All(s, x => Assert.True(x.mute));
        TimeManager.ResumeGame();
        Host.Frame(.5f);
        // After resuming, game time moves again from where it stopped.
        Assert.Equal(t + .5f, Time.time);
        Assert.All(s, x => Assert.False(x.mute));
    }
}
