/*
 * Tests the ad managers and ad buttons, analytics event IDs, quality presets, Android intent and
 * toast helpers and several small behaviours. Each test builds its components through Make and
 * then drives them with Host.Frame and Host.Click. Ad answers come from the static NextAnswer and
 * ViewerSkips settings, which the TestScene constructor resets, so a test sets them before the
 * request or play they should affect. A request's answer and a play's result arrive only on a
 * later frame, which is why most asserts follow a Host.Frame.
 */
using System;
using System.Linq;
using PolicePatrol.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using A = TapsellPlus.Answer;
using K = ir.myteam.plugin.adsdk;
using R = DataBaseManager.SettingDataStruct.ResolutionType;

/// <summary>
/// Each test starts with fresh prefs and a reset host, and fails at Dispose if a script threw
/// inside an engine message.
/// </summary>
public class AdsAndPlatformTests : TestScene
{
    /// <summary>
    /// Returns the popup message only while its panel is active and null otherwise, so
    /// Assert.Null(Pop) means no popup was shown; it needs a popup made with Popup().
    /// </summary>
    static string Pop => UIPopUpController.Instance.panel.activeSelf ? UIPopUpController.Instance.messageTxt.text : null;

    [Fact]
    public void AnalyticsBuildsEventIds()
    {
        // E is the recorded event list, emptied by the TestScene constructor, so it holds exactly
        // the IDs sent below, in send order.
        var h = GameAnalyticsHelper.Instance; var E = GameAnalyticsSDK.GameAnalytics.Events;
        // The purchase-by-user ID reads the user name from this prefs key, so "bob" appears in the
        // last expected ID.
        PlayerPrefs.SetString("UserNameProfile", "bob");
        h.SendOpeningPageEvent("Shop"); h.SendPlayingLevelEvent(2, 5); h.SendPlayingGameModes("Trial"); h.SenUsingCheatCode("c"); h.SendUpgradeMotor("m");
        h.SendBuyMotor("m"); h.SendBuyGun("g"); h.SendUpgradeGun("g"); h.SendUseHud("u"); h.SendSuccessPurchaseByUser("p");
        // IDs join a category and a value with colons; the level ID spells out "Season 2:Level 5",
        // the HUD category contains a space, and the user purchase packs today's short date, the
        // user name and the product.
        Assert.Equal(new[] { "OpeningPage:Shop", "PlayingLevels:Season 2:Level 5", "PlayingModes:Trial", "UsingCheatCode:c", "UpgradeMotor:m", "BuyMotor:m", "BuyGun:g",
            "UpgradeGun:g", "Using HUD:u", "SuccessPurchase(Anti-Cheat) ByUsername:" + DateTime.Now.ToShortDateString() + ":bob:p" }, E);
        E.Clear();
        // Four platforms give three IDs: the first sends the plain ID, the second and fourth
        // prefix their own name, and the undefined value 9 sends nothing.
        foreach (var p in new[] { IAPPlatform.Cafebazaar, IAPPlatform.Myket, (IAPPlatform)9, IAPPlatform.Ario }) { InAppStore.Instance.platform = p; h.SendSuccessPurchase("P"); }
        Assert.Equal(new[] { "SuccessPurchase(Anti-Cheat):P", "Myket SuccessPurchase(Anti-Cheat):P", "Ario SuccessPurchase(Anti-Cheat):P" }, E);
    }

    [Fact]
    public void QualityPresetsApply()
    {
        var d = Database(); var cam = Make<PlayerCameraController>().GetComponent<Camera>(); var f = Make<CameraFilterPack_TV_Vintage>();
        GameObject h = new GameObject(), m = new GameObject(), l = new GameObject();
        // Builds a preset whose fog and TV filter both follow on, with far clip distance far and
        // one object in OffObjs.
        QualityManager.QualityDataClass P(float far, bool on, GameObject o) => new() { clippingFar = far, fogState = on, TVVintage_CamEffect = on, OffObjs = new[] { o } };
        var q = Make<QualityManager>(x => { x.HighData = P(900, true, h); x.MediumData = P(500, false, m); x.LowData = P(200, false, l); });
        // Switches the setting, applies it and reports far clip, filter, fog and whether h, m and
        // l are active, in that order.
        string S(R r) { d.SettingData.resolutionType = r; q.ApplySetQuallity(); return $"{cam.farClipPlane} {f.enabled} {RenderSettings.fog} {h.activeSelf}{m.activeSelf}{l.activeSelf}"; }
        // Low turns off both m and l and leaves h on.
        Assert.Equal("200 False False TrueFalseFalse", S(R.Low));
        // High turns fog and the filter on, turns h off and brings m and l back.
        Assert.Equal("900 True True FalseTrueTrue", S(R.High));
        // Neither Low nor High turns h back on after this, so all three objects end off.
        Assert.Equal("200 False False FalseFalseFalse", S(R.Low));
        // Normal, which uses MediumData, turns m off, turns l back on and leaves h as it was.
        Assert.Equal("500 False False FalseFalseTrue", S(R.Normal));
        // An undefined resolution value gives the same result as Normal.
        Assert.Equal("500 False False FalseFalseTrue", S((R)5));
    }

    [Fact]
    public void ForcesLandscapeOnStart()
    {
        // The orientation changes on the first frame, not when the component is made.
        Make<ScrForceRotation>(); Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);
        Host.Frame(); Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
    }

    [Fact]
    public void CollectsGarbageEvery30thFrame()
    {
        // The generation-2 count is taken just before the thirtieth frame.
        Make<ScrGarbageMemory>(); Host.Frames(29); int c = GC.CollectionCount(2);
        Host.Frame(); Assert.True(GC.CollectionCount(2) > c);
    }

    [Fact]
    public void OpensLinkWhenSet()
    {
        // LoadURL passes URL to Application.OpenURL, which the host records as HostOpenedURL.
        var u = Make<ScrLoadURL>(x => x.URL = "https://example.com/g"); u.LoadURL(); Assert.Equal("https://example.com/g", Application.HostOpenedURL);
        // With URL null nothing is opened, so the recorded link stays the earlier one.
        u.URL = null; u.LoadURL(); Assert.Equal("https://example.com/g", Application.HostOpenedURL);
    }

    /// <summary>
    /// Single-letter log strings let each assert tell which message is showing; the button's click
    /// calls TapsellPlay, as in the scene.
    /// </summary>
    static ScrTapsellTester Tester()
    {
        Make<TapsellManager>(m => m.txtDebugger = Make<Text>());
        var s = Make<ScrTapsellTester>(x => { x.tapsellBtn = Make<Button>(); x.tapsellLogTXT = Make<Text>(); x.tapsellLogWait = "W"; x.tapsellLogReady = "R"; x.tapsellLogNotExistVideo = "N";
            x.tapsellLogNoNetwork = "X"; x.tapsellLogError = "E"; x.tapsellBtn.onClick.AddListener(x.TapsellPlay); });
        Host.Frame(); return s;
    }

    [Fact]
    public void TesterRequestsThenPlays()
    {
        var s = Tester(); var b = s.tapsellBtn; var m = TapsellManager.Instance;
        // The first click requests an ad and shows W; the button is then not interactable, so a
        // second click does not go through.
        Host.Click(b); Assert.Equal("W", s.tapsellLogTXT.text); Assert.False(Host.Click(b));
        // The answer arrives one frame later: the log shows R and the manager marks an ad
        // available.
        Host.Frame(); Assert.Equal("R", s.tapsellLogTXT.text); Assert.True(m.available);
        // With an ad ready a click plays it: available drops at once and the tester's log keeps R.
        Host.Click(b); Assert.Equal("Showing Video ", m.txtDebugger.text); Assert.False(m.available); Assert.Equal("R", s.tapsellLogTXT.text);
        // With no ad left, the next click starts a new request.
        Host.Click(b); Assert.Equal("W", s.tapsellLogTXT.text);
    }

    [Theory, InlineData(A.NoAd, "N"), InlineData(A.NoNetwork, "X"), InlineData(A.Error, "E")]
    public void TesterShowsFailedRequest(A a, string text)
    {
        var s = Tester(); TapsellPlus.NextAnswer = a;
        Host.Click(s.tapsellBtn); Host.Frame();
        // After a failed request the button is interactable again for a retry.
        Assert.Equal(text, s.tapsellLogTXT.text); Assert.True(s.tapsellBtn.interactable);
    }

    /// <summary>
    /// Renders an AndroidJavaObject as its short class name, its constructor arguments and each
    /// recorded call, recursing into arguments; the device activity prints as act, so a toast reads
    /// Toast(act,a,0).show().
    /// </summary>
    static string S(object o) => o is AndroidJavaObject j ? (j == AndroidDevice.Activity ? "act" : j.ClassName.Split('.').Last() + "(" + string.Join(",", j.Args.Select(S)) + ")"
        + string.Concat(j.Calls.Select(c => "." + c.method + "(" + string.Join(",", c.args.Select(S)) + ")"))) : o + "";

    [Fact]
    public void SylevoStartsIntentsAndToasts()
    {
        Sylevo.Intent.Action_Send("/p", "image", "T"); Sylevo.Intent.Action_Send("/p", "video", "com.ig", "T"); Sylevo.Intent.Action_Send_Text("hi", "com.tg");
        Sylevo.Intent.Action_View("/p", "image"); Sylevo.Intent.Action_Application_Settings("com.me");
        string send = "Intent().setAction(android.intent.action.SEND).setType(", st = "putExtra(android.intent.extra.STREAM,Uri(File(/p)))";
        Assert.Equal(new[] { "Intent(" + send + "image/*).putExtra(android.intent.extra.TITLE,T)." + st + ",Share Via)", send + "video/*).putExtra(android.intent.extra.TITLE,T)." + st + ".setPackage(com.ig)",
            send + "text/plain).putExtra(android.intent.extra.TEXT,hi).setPackage(com.tg)", "Intent().setAction(android.intent.action.VIEW).setDataAndType(Uri(File(/p)),image/*)",
            "Intent(android.settings.APPLICATION_DETAILS_SETTINGS).setData(Uri(package:com.me))" }, AndroidDevice.StartedIntents.Select(S));
        AndroidDevice.InstalledPackages.Add("com.tg");
        Assert.True(Sylevo.Intent.IsAppInstalled("com.tg")); Assert.False(Sylevo.Intent.IsAppInstalled("com.x"));
        Sylevo.MakeToast("a", 0); Sylevo.MakeToast("b", 3);
        // Duration 0 is passed on and 3 becomes 1.
        Assert.Equal("Toast(act,a,0).show()|Toast(act,b,1).show()", string.Join("|", AndroidDevice.Toasts.Select(S)));
    }

    /// <summary>
    /// A hidden popup, a database with 0 coins and a forced player paying 50 with popup prefix "Got
    /// "; the frame runs Start.
    /// </summary>
    static TapsellForcePlayer Force(out DataBaseManager d)
    {
        Popup(); d = Database(); Make<TapsellManager>();
        var f = Make<TapsellForcePlayer>(x => { x.tapsellReward = 50; x.tapsellPopupTxt = "Got "; x.tapsellSkipMessage = "Skipped"; });
        Host.Frame(); return f;
    }

    [Fact]
    public void ForcedAdPaysReward()
    {
        var f = Force(out var d); var m = TapsellManager.Instance;
        f.Request(); Host.Frame(); Assert.True(m.available);
        f.Request(); Assert.True(m.available); // a ready ad is kept
        // Coins go from 0 to 50 and the popup shows the prefix followed by the amount, "Got 50".
        f.Play(); Host.Frame(); Assert.Equal(50, d.CurrencyData.coin); Assert.Equal("Got 50", Pop);
    }

    [Fact]
    public void ForcedAdFreeOrSkipped()
    {
        var f = Force(out var d); var m = TapsellManager.Instance;
        // While AddFree is set, Request loads nothing.
        d.AddFree = true; f.Request(); Host.Frame(); Assert.False(m.available);
        d.AddFree = false; f.Request(); Host.Frame();
        // While AddFree is set, Play leaves the loaded ad unused and shows no popup.
        d.AddFree = true; f.Play(); Host.Frame(); Assert.True(m.available); Assert.Null(Pop);
        // A skipped ad shows the skip message and pays nothing.
        d.AddFree = false; TapsellPlus.ViewerSkips = true; f.Play(); Host.Frame(); Assert.Equal("Skipped", Pop); Assert.Equal(0, d.CurrencyData.coin);
    }

    /// <summary>
    /// Lowercase letters come from the video request, uppercase from the native request, and the
    /// native error passes code 500.
    /// </summary>
    [Theory, InlineData(A.Ad, "rR", "Video is Available"), InlineData(A.NoAd, "nN", "Request No Ad Available"), InlineData(A.NoNetwork, "xX", "Request Network Error"),
     InlineData(A.Error, "eE500", "Request Error: request failed for zone video-zone")]
    public void AdRequestAnswers(A a, string calls, string debug)
    {
        Make<TapsellManager>(x => x.txtDebugger = Make<Text>()); var m = TapsellManager.Instance; string s = ""; TapsellPlus.NextAnswer = a;
        // Callbacks in order: no ad, no network, ready, error.
        m.RequestVideo(0, false, () => s += "n", () => s += "x", () => s += "r", () => s += "e");
        // The debug text changes as soon as a video is requested, before any frame.
        Assert.Equal("Requesting Video from Zone video-zone", m.txtDebugger.text);
        m.RequestNativeAd(0, n => s += "R", () => s += "N", () => s += "X", c => s += "E" + c);
        // Both answers arrive on one frame, video before native; only an Ad answer leaves an ad
        // available.
        Host.Frame(); Assert.Equal(calls, s); Assert.Equal(debug, m.txtDebugger.text); Assert.Equal(a == A.Ad, m.available);
    }

    [Fact]
    public void AdPlaysRewardOrSkip()
    {
        Make<TapsellManager>(x => x.txtDebugger = Make<Text>()); var m = TapsellManager.Instance; string s = "";
        // available is cleared at play time, a frame before the result.
        void Play() { m.RequestVideo(0); Host.Frame(); m.PlayVideo(() => s += "reward", true, () => s += "skip"); Assert.False(m.available); Host.Frame(); }
        Play(); Assert.Equal("reward", s);
        // A skip runs only the skip callback, so no second reward.
        TapsellPlus.ViewerSkips = true; Play(); Assert.Equal("rewardskip", s);
        m.PlayVideo(() => s += "!"); Host.Frame(); Assert.Equal("Playing Error no ad loaded", m.txtDebugger.text);
        // While a native ad is showing, a new native request fires nothing; s is still
        // "rewardskip", which also shows the "!" play above ran no callback.
        m.ShowingNativeAd = true; m.RequestNativeAd(0, n => s += "N"); Host.Frame(); Assert.Equal("rewardskip", s);
    }

    [Fact]
    public void RewardButtonRequestsPlaysAndPays()
    {
        Popup(); var d = Database(10); Make<TapsellManager>(); int old = 0;
        // old counts this listener, added before the player wakes; the test expects it never to
        // run.
        var p = Make<TapsellPlayer>(x => { x.tapsellBtn = Make<Button>(); x.tapsellBtn.onClick.AddListener(() => old++); x.tapsellLogTXT = Make<Text>();
            x.tapsellLogDefault = "D"; x.tapsellLogWait = "W"; x.tapsellReward = 30; x.tapsellPopupTxt = "Thanks"; });
        Host.Frame(); Assert.Equal("D", p.tapsellLogTXT.text);
        TapsellManager.Instance.RequestVideo(0); Host.Frame(); // an ad already loaded: one tap still pays once
        Host.Click(p.tapsellBtn); Assert.Equal("W", p.tapsellLogTXT.text);
        // Two frames after the click the reward is paid once, 10 + 30 = 40, and the popup shows
        // the plain text.
        Host.Frames(2); Assert.Equal(40, d.CurrencyData.coin); Assert.Equal("Thanks", Pop); Assert.Equal(0, old);
        // Re-enabling the object puts the default text back.
        p.gameObject.SetActive(false); p.gameObject.SetActive(true); Assert.Equal("D", p.tapsellLogTXT.text);
        // A request failing for lack of network pays nothing over three frames.
        TapsellPlus.NextAnswer = A.NoNetwork; Host.Click(p.tapsellBtn); Host.Frames(3); Assert.Equal(40, d.CurrencyData.coin);
    }

    [Fact]
    public void DeemaVideoRewardAndBanner()
    {
        var m = DeemaManager.Instance; string s = "";
        void Play() { m.PlayVideo(e => s += "f", () => s += "r"); Host.Frame(); }
        // One request, then two plays: the first is rewarded and the second fails, so a loaded ad
        // serves one play.
        m.RequestVideo("z", () => s += "a", e => s += "e"); Host.Frame(); Play(); Play();
        m.RequestNativeBanner(n => s += n.placementId, e => s += e); Host.Frame();
        // a from the request, r and f from the two plays, then the banner's placement ID 1290.
        Assert.Equal("arf1290", s);
    }

    [Fact]
    public void DeemaFailuresAndSkip()
    {
        Deema.DeemaSDK.NextAnswer = Deema.DeemaSDK.Answer.Error; var m = DeemaManager.Instance; string s = "";
        // The video error callback adds e only; the banner's adds its message.
        m.RequestVideo("z", () => s += "a", e => s += "e"); m.RequestNativeBanner(n => s += "n", e => s += e); Host.Frame();
        Assert.Equal("erequest failed for placement 1290", s);
        Deema.DeemaSDK.NextAnswer = Deema.DeemaSDK.Answer.Ad; Deema.DeemaSDK.ViewerSkips = true; s = "";
        // The error callback may be null here; a skipped play fires neither failure nor reward,
        // leaving only a.
        m.RequestVideo("z", () => s += "a", null); Host.Frame(); m.PlayVideo(e => s += "f", () => s += "r"); Host.Frame();
        Assert.Equal("a", s);
    }

    [Fact]
    public void OfflineAdsInitOnStart()
    {
        // Making the handler does not init, so the empty app ID set first remains.
        K.init("", true, false); Make<OfflineAdsHandler>(); Assert.Equal("", K.AppId);
        // Start inits with the placeholder ID, test mode off and logging on.
        Host.Frame(); Assert.Equal(("YOUR_ADSDK_APP_ID", false, true), (K.AppId, K.TestMode, K.EnableLog));
    }

    [Fact]
    public void EventCallerFiresInspectorEvents()
    {
        int n = 0; var e = Make<EventCaller>(x => { x.events.AddListener(() => n++); x.events.AddListener(() => n += 10); });
        // 1 + 10 = 11 shows each listener ran exactly once.
        var b = Make<Button>(); b.onClick.AddListener(e.Call); Host.Click(b); Assert.Equal(11, n);
    }

    [Fact]
    public void FpsDisplayShowsSmoothedFrameTime()
    {
        var t = Make<Text>(); t.gameObject.AddComponent<FPSDisplay>();
        // One frame shows 2.0 ms and 1000 / 2 = 500 fps; after 100 more frames it reads 20.0 ms
        // and 50 fps, so the reading moves toward the frame time over many frames.
        Host.Frame(); Assert.Equal("2.0 ms (500 fps)", t.text);
        Host.Frames(100); Assert.Equal("20.0 ms (50 fps)", t.text);
    }

    [Fact]
    public void LastAwokenInformationManagerIsInstance()
    {
        var a = Make<InformationManager>(); Assert.Same(a, InformationManager.Instance);
        // c's object is inactive, so c does not wake yet.
        var b = Make<InformationManager>(); var go = new GameObject(); go.SetActive(false); var c = go.AddComponent<InformationManager>();
        Assert.Same(b, InformationManager.Instance);
        // Activating the object wakes c, which takes over as the instance.
        go.SetActive(true); Assert.Same(c, InformationManager.Instance);
    }
}
