/*
 * Exercises the daily reward, the server-time getter, the level menus, the message and version
 * fetches, shop items and save loading, each against objects built fresh with Make. WebServer()
 * returns the folder whose files the served requests read, so a test writes or deletes a file
 * there before the request; the WEB_BASE_URL environment variable holds the base address, and
 * tests that redirect it put it back afterwards. Popup() gives the shared dialog whose panel,
 * message and buttons the asserts read, and Database(n) seeds the coin count. PlayerPrefs carries
 * saved state between a writer and a fresh reader, so several tests seed keys before creating the
 * object under test.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using PolicePatrol.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The parts that reach the web server stand-in or the saved data: daily reward, server time, menus, shop.</summary>
public class WebAndDataTests : TestScene
{
    /// <summary>
    /// PlayerPrefs keys for the number of days claimed so far and the date of the last claim.
    /// </summary>
    const string CountKey = "KEY_DAILYREWARDCOUNT", DateKey = "KEY_LASTDAILYREWARDDATE";

    /// <summary>
    /// Builds a UI controller and returns its coin text, so a test can see whether the coin display
    /// was refreshed.
    /// </summary>
    static Text CoinText() => Make<UIBaseController>(u => u.coinTxt = Make<Text>(null, u.transform)).coinTxt;

    [Theory]
    [InlineData(0, 0.0, 200, 1, 1)] // first claim
    [InlineData(5, 3.0, 200, 1, 1)] // gap over two days: day 1 again
    [InlineData(3, 1.5, 260, 4, 4)] // gap over one day: base + add x count
    [InlineData(3, 0.5, 0, 3, 0)]   // a day or less: nothing
    public void DailyRewardPaysByGap(int count, double daysAgo, int paid, int newCount, int day)
    {
        WebServer();
        // With count 0 nothing is seeded, which is how the first-claim case is built.
        if (count > 0)
        {
            PlayerPrefs.SetInt(CountKey, count);
            // The date is written with the current culture's DateTime format and read back below
            // with Convert.ToDateTime in the same culture.
            PlayerPrefs.SetString(DateKey, DateTime.Now.AddDays(-daysAgo).ToString());
        }
        var db = Database(50);
        var pop = Popup();
        var coins = CoinText();
        Make<DailyRewardController>();
        // Ten frames give the time request and the reward popup time to finish.
        Host.Frames(10);
        Assert.Equal(50 + paid, db.CurrencyData.coin);
        // When nothing is paid the coin display is left untouched and stays empty.
        Assert.Equal(paid > 0 ? (50 + paid).ToString() : "", coins.text);
        Assert.Equal(paid > 0, pop.panel.activeSelf);
        Assert.Equal(paid > 0 ? $"You Receievd {paid} Coin for Your {day} day of Playing" : "", pop.messageTxt.text);
        Assert.Equal(newCount, PlayerPrefs.GetInt(CountKey));
        double age = (DateTime.Now - Convert.ToDateTime(PlayerPrefs.GetString(DateKey))).TotalDays;
        // A payment rewrites the stored date to now, within 0.001 days, about 86 seconds; with no
        // payment the stored date keeps its original age.
        Assert.InRange(age, paid > 0 ? -0.001 : daysAgo - 0.001, paid > 0 ? 0.001 : daysAgo + 0.001);
    }

    [Fact]
    public void DailyRewardFailedTimeRequestShowsError()
    {
        WebServer();
        Application.internetReachability = NetworkReachability.NotReachable;
        var db = Database(50);
        var pop = Popup();
        var coins = CoinText();
        Make<DailyRewardController>();
        Host.Frames(10);
        Assert.True(pop.panel.activeSelf);
        Assert.Equal("Cannot Check Reward - Connection Problem", pop.messageTxt.text);
        // The error dialog offers only OK.
        Assert.False(pop.cancelBtn.gameObject.activeSelf);
        Assert.True(Host.Click(pop.okBtn));
        Assert.False(pop.panel.activeSelf);
        Assert.Equal(50, db.CurrencyData.coin);
        Assert.Equal("", coins.text);
        // A failed check saves no claim count.
        Assert.False(PlayerPrefs.HasKey(CountKey));
    }

    [Theory]
    [InlineData(ERequestResult.Successful)]
    [InlineData(ERequestResult.RequestFailed)] // server down
    [InlineData(ERequestResult.RequestFailed, "soon")] // an answer that is no date
    [InlineData(ERequestResult.NoNetwork)]
    public void ServerTimeAnswersByState(ERequestResult expected, string body = null)
    {
        string folder = WebServer(), url = Environment.GetEnvironmentVariable("WEB_BASE_URL");
        if (body != null)
        {
            // The getter is expected to request opt/getTime.php below the base URL, so this file
            // answers with a body that is not a date.
            Directory.CreateDirectory(Path.Combine(folder, "odd", "opt"));
            File.WriteAllText(Path.Combine(folder, "odd", "opt", "getTime.php"), body);
            Environment.SetEnvironmentVariable("WEB_BASE_URL", url + "/odd");
        }
        else if (expected == ERequestResult.RequestFailed)
        {
            // Binding port 0 picks a free port; stopping the listener at once leaves that port
            // with nothing listening, so the request fails to connect.
            var closed = new TcpListener(IPAddress.Loopback, 0);
            closed.Start();
            int port = ((IPEndPoint)closed.LocalEndpoint).Port;
            closed.Stop();
            Environment.SetEnvironmentVariable("WEB_BASE_URL", "http://127.0.0.1:" + port);
        }
        if (expected == ERequestResult.NoNetwork) Application.internetReachability = NetworkReachability.NotReachable;
        try
        {
            GetServerTimeCallback? got = null;
            int first = 0; // a request still waiting keeps its own caller
            // Two requests are made back to back, and both callbacks must run, each with its own
            // result.
            ServerTimeGetter.Instance.GetServerDateTime(c => first++);
            ServerTimeGetter.Instance.GetServerDateTime(c => got = c);
            // Waits at most 20 frames for both callbacks.
            Assert.True(Host.RunUntil(() => got != null && first == 1, 20));
            Assert.Equal(expected, got.Value.reqResult);
            Assert.Equal(expected == ERequestResult.Successful, got.Value.isSuccessful);
            // A successful answer must be the current time, at most 30 seconds earlier than
            // DateTime.Now.
            if (got.Value.isSuccessful) Assert.InRange((DateTime.Now - got.Value.serverDateTime).TotalSeconds, 0, 30);
        }
        finally { Environment.SetEnvironmentVariable("WEB_BASE_URL", url); }
    }

    ButtonPlayLevel LevelButton(out UIPopUpController pop, out GameObject menu)
    {
        pop = Popup();
        var row = new GameObject("row");
        // The level name comes from a Text sibling of the button under the same row.
        Make<Text>(t => t.text = "Harbour", row.transform);
        var m = menu = new GameObject("menu");
        // The popup opens as soon as the button is created, asking textForLevel followed by a
        // newline and the row's name.
        return Make<ButtonPlayLevel>(b => { b.textForLevel = "Play?"; b.toDisable = new[] { m }; }, row.transform);
    }

    [Fact]
    public void LevelButtonOkDisablesItsTargets()
    {
        var button = LevelButton(out var pop, out var menu);
        Assert.True(pop.panel.activeSelf);
        Assert.Equal("Play?\nHarbour", pop.messageTxt.text);
        Assert.True(Host.Click(pop.okBtn));
        Assert.False(menu.activeSelf);
        Assert.False(pop.panel.activeSelf);
        Assert.True(button.gameObject.activeSelf);
    }

    [Fact]
    public void LevelButtonCancelHidesPopupAndButton()
    {
        var button = LevelButton(out var pop, out var menu);
        Assert.True(Host.Click(pop.cancelBtn));
        Assert.False(pop.panel.activeSelf);
        // Cancel hides the button itself as well as the popup, and leaves the menu shown.
        Assert.False(button.gameObject.activeSelf);
        Assert.True(menu.activeSelf);
        button.gameObject.SetActive(true); // asks again, the name added once
        Assert.Equal("Play?\nHarbour", pop.messageTxt.text);
    }

    [Fact]
    public void LevelListShowsUnlockedCategoriesWithMedalsAndLimitsScroll()
    {
        var db = Database();
        // With lvlNow at 2 only the first two categories unlock, so the third row's buttons stay
        // hidden even though its levels have degrees.
        db.CurrencyData.lvlNow = 2;
        int[][] degrees = { new[] { 1, 2 }, new[] { 3, 0 }, new[] { 1, 1 } };
        db.levelCategoryData = degrees.Select(d => new DataBaseManager.LevelCategoryDataClass
        { levels = d.Select(g => new DataBaseManager.LevelDataClass { degree = g }).ToArray() }).ToArray();
        Sprite gold = new Sprite(), silver = new Sprite(), bronze = new Sprite(), none = new Sprite(), inactive = new Sprite();
        float[] rowY = { 100, 200, 800 };
        var cats = rowY.Select((y, x) =>
        {
            var row = new GameObject("row" + x);
            row.AddComponent<RectTransform>();
            row.transform.localPosition = new Vector3(0, y, 0);
            var holder = new GameObject("holder");
            holder.transform.SetParent(row.transform);
            return new MissionControlBase.CategoryButtons
            {
                levels = new[] { 0, 1 }.Select(i => new MissionControlBase.ButtonLevelPair
                {
                    LevelButton = Make<Button>(b => b.gameObject.AddComponent<Image>(), holder.transform),
                    LevelMedal = Make<Image>(), LevelTxt = Make<Text>(), LevelName = "L" + x + i
                }).ToArray()
            };
        }).ToArray();
        var scroll = Make<ScrollRect>(s => s.verticalNormalizedPosition = 0.9f);
        Make<MissionControlBase>(m =>
        {
            m.ContentMargine = scroll; m.categoryButtons = cats;
            m.GoldMedal = gold; m.SilverMedal = silver; m.BronzeMedal = bronze; m.unidentfiedMedal = none;
            m.selectedInacvtiveButtonImage = inactive;
        });
        var levels = cats.SelectMany(c => c.levels).ToArray();
        Assert.Equal(new[] { true, true, true, true, false, false }, levels.Select(l => l.LevelButton.gameObject.activeSelf));
        // Degree 1, 2 and 3 map to gold, silver and bronze, degree 0 to the unidentified medal,
        // and locked levels show the unidentified medal too.
        Assert.Equal(new[] { gold, silver, bronze, none, none, none }, levels.Select(l => l.LevelMedal.sprite));
        // An unlocked level with degree 0 and every locked level get the inactive button sprite;
        // the others keep none.
        Assert.Equal(new[] { null, null, null, inactive, inactive, inactive }, levels.Select(l => l.LevelButton.image.sprite));
        Assert.Equal(new[] { "L00", "L01", "L10", "L11", "", "" }, levels.Select(l => l.LevelTxt.text));
        Assert.Equal(0.9f, scroll.verticalNormalizedPosition); // put back after measuring
        Host.Frame();
        // The frame then caps the scroll position at that 0.25.
        Assert.Equal(0.25f, scroll.verticalNormalizedPosition, 4); // row 2 at 200 over last row at 800
        scroll.verticalNormalizedPosition = 0.1f;
        Host.Frame();
        // A position already under the cap is kept.
        Assert.Equal(0.1f, scroll.verticalNormalizedPosition);
    }

    [Theory]
    [InlineData("Ride safe today", "Ride safe today")]
    [InlineData(null, "No Internet Connection Or our server has exploded!!!")]
    public void MessageOfTheDayShowsServerTextOrDefault(string served, string shown)
    {
        string file = Path.Combine(WebServer(), "GashtePoliceMessage.txt");
        // With no file to serve, the fetch fails and the default text is shown instead.
        if (served == null) File.Delete(file);
        else File.WriteAllText(file, served);
        var text = Make<Text>();
        Make<FetchInternetText>(f => f.txtUI = text);
        // The text starts empty, so a non-empty value means the fetch has finished.
        Assert.True(Host.RunUntil(() => text.text != "", 20));
        Assert.Equal(shown, text.text);
    }

    [Theory]
    [InlineData("1.0", false)]
    [InlineData("1.1", true)]
    [InlineData(null, false)] // no answer: stays hidden
    public void VersionCheckOffersStoreOnDifferentVersion(string served, bool offered)
    {
        string file = Path.Combine(WebServer(), "AppCurrentVersion.txt");
        if (served == null) File.Delete(file);
        else File.WriteAllText(file, served);
        Application.identifier = "com.test.police";
        var button = Make<Button>();
        Make<CheckVersionPopUpController>(c => c.button = button);
        Host.Frames(10);
        // Only a served version different from the app's, here 1.1, shows the button, and a
        // missing file keeps it hidden.
        Assert.Equal(offered, button.gameObject.activeSelf);
        Assert.Equal(offered, Host.Click(button));
        // The store link is built from Application.identifier and is opened only by a click on the
        // shown button.
        Assert.Equal(offered ? "https://cafebazaar.ir/app/com.test.police" : null, Application.HostOpenedURL);
    }

    [Fact]
    public void BuyItemCounterSpendsOneCountPerEnable()
    {
        int counted = 0, done = 0;
        var price = Make<Text>();
        ScrBuyItemController Item() => Make<ScrBuyItemController>(b =>
        {
            b.counter = 2; b.price = 150; b.ItemSaveKEY = "Nitro"; b.priceText = price;
            b.counterEvents.AddListener(() => counted++);
            b.counterDoneEvents.AddListener(() => done++);
        });
        var item = Item();
        // Creating the item spends one count at once: counted is 1, the saved count 2 − 1 = 1 and
        // the price text reads 150.
        Assert.Equal((1, 0, 1, "150"), (counted, done, PlayerPrefs.GetInt("Nitro"), price.text));
        item.gameObject.SetActive(false);
        item.gameObject.SetActive(true);
        // Re-enabling spends the last count, so both the field and the saved value reach 0.
        Assert.Equal((2, 0, 0, 0), (counted, done, item.counter, PlayerPrefs.GetInt("Nitro")));
        Object.Destroy(item.gameObject);
        Item(); // a new one reads the saved count, not its own 2
        // The new item reads the saved 0, so it fires the done event instead of counting again.
        Assert.Equal((2, 1, 0), (counted, done, PlayerPrefs.GetInt("Nitro")));
    }

    [Theory]
    [InlineData(500, true, 350)]
    [InlineData(100, true, 100)] // coins do not cover it
    [InlineData(500, false, 500)] // declined
    public void BuyItemAsksThenPaysIfCoinsCover(int coin, bool ok, int left)
    {
        var db = Database(coin);
        var pop = Popup();
        int bought = 0;
        var item = Make<ScrBuyItemController>(b => { b.price = 150; b.descriptionPopUp = "Buy nitro?"; b.eventBought.AddListener(() => bought++); });
        item.Buy();
        // Buying asks first and charges nothing before an answer.
        Assert.True(pop.panel.activeSelf);
        Assert.Equal("Buy nitro?", pop.messageTxt.text);
        Assert.True(pop.cancelBtn.gameObject.activeSelf);
        Assert.Equal(coin, db.CurrencyData.coin);
        Assert.True(Host.Click(ok ? pop.okBtn : pop.cancelBtn));
        // 500 coins cover the price of 150 and leave 350; 100 coins do not, so OK leaves them at
        // 100 and fires no bought event.
        Assert.Equal(left, db.CurrencyData.coin);
        Assert.Equal(left < coin ? 1 : 0, bought);
        Assert.False(pop.panel.activeSelf);
    }

    [Theory]
    [InlineData("Police", true)]
    [InlineData("Cross", false)]
    public void OwnedMotorHidesItsOffer(string motor, bool hidden)
    {
        Database();
        var offer = Make<ScrIfMotorBought>(m => m.MotorcycleName = motor);
        Host.Frame();
        // The Police motor, bought in the seeded database, gets its offer destroyed within one
        // frame; Cross keeps its offer.
        Assert.Equal(hidden, !offer.gameObject);
    }

    [Fact]
    public void PersistentStartSpawnsPrefabsAndLoadsSave()
    {
        PlayerPrefs.SetInt("Coin", 777);
        PlayerPrefs.SetInt("Motor_Cross", 1);
        PlayerPrefs.SetInt("HighScore_Track1", 4200);
        var prefab = Host.Asset(() => Database(10).gameObject);
        // The menu scene spawns the database from a prefab, so its name ends in (Clone).
        Host.Scenes.Add(("Menu", () => Make<ScrInitPersistantController>(s => s.objs = new[] { prefab })));
        Host.Scenes.Add(("Track", () => { }));
        Host.LoadScene(0);
        var db = DataBaseManager.Instance;
        Assert.Equal("DataBaseManager(Clone)", db.name);
        Host.LoadScene(1);
        // The spawned database survives the next scene load.
        Assert.Same(db, DataBaseManager.Instance);
        // The saved 777 coins replace the prefab's 10, Motor_Cross marks motor index 1 as bought
        // and HighScore_Track1 fills the first track's statistics.
        Assert.Equal((777, true, 4200, "Track1"), (db.CurrencyData.coin, db.Player.Motors[1].bought, db.GamesDB.PistTimeTrial.Games[0].Statistic.highScore, db.GamesDB.PistTimeTrial.Games[0].resourceName));
    }

    [Fact]
    public void EnableOneTimeKeepsOnlyTheFirstRun()
    {
        var first = Make<EnableOneTime>(e => e.keyName = "Intro");
        Host.Frame();
        Assert.True(first);
        // The first run saves 1 under its key and survives the frame.
        Assert.Equal(1, PlayerPrefs.GetInt("Intro"));
        var second = Make<EnableOneTime>(e => e.keyName = "Intro");
        Host.Frame();
        // A later object with the same key finds the 1 and is destroyed within a frame, while the
        // first one stays.
        Assert.False(second);
        Assert.True(first);
    }

    [Fact]
    public void SavedPlayIsReadBackByAFreshDatabase()
    {
        var db = Database(100);
        // 100 seeded coins plus 250 gives the 350 expected after reloading.
        db.CurrencyData.Add(250, CurrencyTypes.Coin);
        db.CurrencyData.lvlNow = 2;
        db.levelCategoryData[0].levels[1].degree = 2;
        db.Player.Motors[1].bought = true;
        db.SettingData.resolutionType = DataBaseManager.SettingDataStruct.ResolutionType.Low;
        db.AddFree = true;
        var stat = db.GamesDB.PistTimeTrial.Games[0].Statistic;
        stat.highScore = 5432;
        stat.playCount = 3;
        db.Save(true);
        Object.Destroy(db.gameObject);

        // The old instance is destroyed, so the fresh one becomes DataBaseManager.Instance.
        var fresh = Database();
        Assert.Same(fresh, DataBaseManager.Instance);
        Assert.Equal(0, fresh.CurrencyData.coin); // the scene's value until loaded
        fresh.Load(false); // all but the track statistics
        var s = fresh.GamesDB.PistTimeTrial.Games[0].Statistic;
        Assert.Equal((350, 2, 2, true, true), (fresh.CurrencyData.coin, fresh.CurrencyData.lvlNow, fresh.levelCategoryData[0].levels[1].degree, fresh.Player.Motors[1].bought, fresh.AddFree));
        Assert.Equal(DataBaseManager.SettingDataStruct.ResolutionType.Low, fresh.SettingData.resolutionType);
        Assert.Equal((-1, 0), (s.highScore, s.playCount));
        fresh.Load(true);
        // s was taken before this load, so the load updates the existing statistics object instead
        // of replacing it.
        Assert.Equal((5432, 3), (s.highScore, s.playCount));
    }

    [Fact]
    public void LoadKeepsSceneValuesWhereNothingIsSaved()
    {
        PlayerPrefs.SetInt("Coin", 90);
        var db = Database(40);
        db.Load(true);
        var s = db.GamesDB.PistTimeTrial.Games[0].Statistic;
        // Only the coin count was saved, so 90 replaces the seeded 40 while the level, the motors
        // and the high score keep their scene values.
        Assert.Equal((90, 1, true, false, -1), (db.CurrencyData.coin, db.CurrencyData.lvlNow, db.Player.Motors[0].bought, db.Player.Motors[1].bought, s.highScore));
    }
}
