/*
 * Tests the scroller, back-button stack, array, string and time helpers, manual invokers, point
 * glider, garage and map cameras, pinch zoom, axis sync, filter switcher and UV scroller. Input is
 * fed through the host's touch, pointer, key and axis hooks and time moves by Host.Frame, so each
 * asserted position follows from the default frame time or the one passed in. Private inspector
 * fields are set through F before a component wakes, as a scene file would set them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FennoLix.UI.Utility;
using FennoLix.Utility.Helper;
using PolicePatrol.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using G = PolicePatrol.UI.CameraGarageController;
using S = FennoLix.UI.ScrSimpleScrollerController;

public class MotionAndHelpersTests : TestScene
{
  /// <summary>
  /// Empty subclasses used to create the no-argument and one-argument invokers below.
  /// </summary>
  class Inv : InvokerManual { }
  class Inv1 : InvokerManual<int> { }
  /// <summary>
  /// Sets a field by name, private ones included.
  /// </summary>
  static void F(object o, string n, object v) => Host.Field(o, n, v);
  /// <summary>
  /// Presses a key and runs one frame so Update sees it.
  /// </summary>
  static void Key(KeyCode k) { Input.HostKeyDown(k); Host.Frame(); }
  /// <summary>
  /// Presses at (a, a), moves to (b, b) and releases, with frames between so each phase is seen;
  /// both axes move by b - a.
  /// </summary>
  static void Drag(float a, float b) { Input.HostPress(V(a, a)); Host.Frame(); Input.HostMove(V(b, b)); Host.Frames(2); Input.HostRelease(); Host.Frame(); }
  /// <summary>
  /// Each item gets a Button and an Animator, used by Focus mode when its options are on.
  /// </summary>
  static void Child(Transform p) { var g = new GameObject(); g.transform.SetParent(p); g.AddComponent<Button>(); g.AddComponent<Animator>(); }
  /// <summary>
  /// set runs first, so scrollType and moveSpeed always end as given here; items are added before
  /// the scroller wakes.
  /// </summary>
  static S Scroller(int n, S.ScrollType t = 0, Action<S> set = null) => Make<S>(s =>
  {
    set?.Invoke(s); F(s, "scrollType", t); F(s, "moveSpeed", 50f);
    for (int i = 0; i < n; i++) Child(s.transform);
  });
  static Vector3 L(Component c) => c.transform.localPosition;
  static Vector3 W(Component c) => c.transform.position;
  static Vector3 V(float x, float y, float z = 0) => new Vector3(x, y, z);
  [Fact] public void ScrollerDragStopsAtItemLimits()
  {
    var s = Scroller(10);
    // A 300-pixel drag left moves the content 300 left.
    Drag(0, -300);
    Assert.Equal(V(-300, 0), L(s));
    // Ten items 100 apart stop the content at -900, nine gaps.
    Drag(0, -5000);
    Assert.Equal(V(-900, 0), L(s));
    Drag(0, 5000);
    Assert.Equal(V(0, 0), L(s));
    // Items are laid out 100 apart, so item 3 sits at 300.
    Assert.Equal(V(300, 0), L(s.transform.GetChild(3)));
  }
  [Fact] public void ScrollerLimitsFollowItemCount()
  {
    var s = Scroller(3);
    Drag(0, -300);
    // With three items the content moves in neither direction.
    Assert.Equal(V(0, 0), L(s));
    Drag(0, 300);
    Assert.Equal(V(0, 0), L(s));
    for (int i = 0; i < 7; i++) Child(s.transform);
    // UpdateItems rereads the children; ten items give the -900 limit again.
    s.UpdateItems(); Drag(0, -5000);
    Assert.Equal(V(-900, 0), L(s));
    Child(s.transform); s.UpdateItems(); Host.Frame();
    // An eleventh item and UpdateItems send the content back to 0 on the next frame, and the new
    // item is laid out at 10 × 100.
    Assert.Equal(V(0, 0), L(s));
    Assert.Equal(V(1000, 0), L(s.transform.GetChild(10)));
    Drag(0, -5000); s.Reset(); Host.Frame();
    Assert.Equal(V(0, 0), L(s));
    // Reset with 4 leaves the scroller disabled.
    s.Reset(4);
    Assert.False(s.enabled);
  }
  [Fact] public void ScrollerFocusStepsCentresAndSelects()
  {
    var s = Scroller(5, S.ScrollType.Focus, c =>
    {
      // Vertical, starting at local (50, 0), with items treated as buttons with animators.
      F(c, "orientationType", S.Orientation.Vertical); c.transform.localPosition = V(50, 0);
      c.FocusSettingData.itemsIsBtn = c.FocusSettingData.itemsHaveAnimator = true;
    });
    var got = new List<int>();
    s.FocusSettingData.SelectedItemEvent.AddListener(got.Add);
    Animator A(int i) => s.items[i].GetComponent<Animator>();
    Button B(int i) => s.items[i].GetComponent<Button>();
    // The first frame keeps the start position and centres item 0.
    Host.Frame();
    Assert.Equal(V(50, 0), L(s));
    Assert.Equal(new[] { "Center" }, A(0).triggers);
    Key(KeyCode.RightArrow);
    // The right arrow steps one item, 100 down on y, and item 0 gets UnCenter.
    Assert.Equal(V(50, -100), L(s));
    Assert.Equal(new[] { "UnCenter" }, A(0).triggers);
    // Only the centred item's button takes clicks; clicking item 1 reports 1 and fires Select.
    Assert.False(Host.Click(B(0)));
    Assert.True(Host.Click(B(1)));
    Assert.Contains("Select", A(1).triggers);
    // A 50 drag toward the next item moves one more item, to -200, where Space reports 2.
    Drag(100, 50); Key(KeyCode.Space);
    Assert.Equal(V(50, -200), L(s));
    s.items[3].gameObject.SetActive(false);
    // With item 3 hidden, the arrow, a drag of +50 and Space end on item 1, which is reported
    // again.
    Key(KeyCode.RightArrow); Drag(50, 100); Key(KeyCode.Space);
    Assert.Equal(new[] { 1, 2, 1 }, got);
    Assert.True(B(1).interactable && !B(2).interactable);
    // After UpdateItems a click on item 0 goes through and reports 0.
    s.UpdateItems(); Host.Click(B(0));
    Assert.Equal(new[] { 1, 2, 1, 0 }, got);
    s.Reset(); Host.Frame();
    // Reset returns to the start position (50, 0), not to zero.
    Assert.Equal(V(50, 0), L(s));
  }
  [Fact] public void EscapeRunsAndDropsNewestBackAction()
  {
    var log = "";
    var b = BackEventManager.Instance;
    b.AddAction(() => log += "a"); b.AddAction(() => log += "b");
    // Each Escape runs the newest action and drops it; the third finds none and does nothing.
    Key(KeyCode.Escape); Key(KeyCode.Escape); Key(KeyCode.Escape);
    Assert.Equal("ba", log);
    // This action adds another while it runs; the second Escape runs the added one, so c is kept.
    b.AddAction(() => b.AddAction(() => log += "c"));
    Key(KeyCode.Escape); Key(KeyCode.Escape);
    b.AddAction(() => log += "x"); b.AddAction(() => log += "y");
    // RemoveLastAction drops y, so Escape runs x.
    b.RemoveLastAction(); Key(KeyCode.Escape);
    // After RemoveAllActions, Escape runs nothing.
    b.AddAction(() => log += "z"); b.RemoveAllActions(); Key(KeyCode.Escape);
    Assert.Equal("bacx", log);
  }
  [Fact] public void ArrayHelperShufflesResizesAddsRemoves()
  {
    int[] a = Enumerable.Range(1, 10).ToArray(), s = ArrayHelper.GetUnSortArray(a);
    // The shuffle is expected to differ from the sorted input while keeping the same items.
    Assert.NotEqual(a, s);
    Assert.Equal(a, s.OrderBy(x => x));
    Assert.Equal(new[] { 1, 2 }, a.GetChangeSizeArray(2));
    // Growing pads with default values; shrinking keeps the first items.
    Assert.Equal(new[] { 1, 2, 0 }, new[] { 1, 2 }.GetChangeSizeArray(3));
    // A null array counts as empty.
    Assert.Equal(new[] { 0, 0 }, ((int[])null).GetChangeSizeArray(2));
    Assert.Equal(new[] { 1, 2, 3 }, new[] { 1, 2 }.AddItem(3));
    Assert.Equal(new[] { 5 }, ((int[])null).AddItem(5));
    // RemoveItem drops every match and returns null for null.
    Assert.Equal(new[] { "y" }, new[] { "x", "y", "x" }.RemoveItem("x"));
    Assert.Null(((string[])null).RemoveItem("x"));
  }
  [Fact] public void InvokersFireDueCallsTogether()
  {
    var log = new List<string>();
    var a = new Inv(); var b = new Inv1(); var c = new InvokerManual<int, string>();
    void Up(float t) { a.Update(t); b.Update(t); c.Update(t); }
    void Add(int i, float d) { a.Add(() => log.Add("a"), d); b.Add(v => log.Add("b" + v), i, d); c.Add((v, w) => log.Add(w + v), i, "c", d); }
    // Calls added after Up(2) with delay 1 do not fire at Up(3).
    Up(2); Add(0, 1); Add(1, 1); Up(3);
    Assert.Empty(log);
    Up(3.1f);
    // Up(3.1) fires both calls of each invoker in the order added, grouped a, b, c as Up updates
    // them.
    Assert.Equal(new[] { "a", "a", "b0", "b1", "c0", "c1" }, log);
    // Stop drops the call just added with delay 0, so nothing fires at 9.
    Add(0, 0); a.Stop(); b.Stop(); c.Stop(); Up(9);
    Assert.Equal(6, log.Count);
  }
  static PointsManager Points(PointsManager.PointDataClass d) => Make<PointsManager>(m => m.PointsData = new[] { d });
  [Fact] public void PointGlidesAndStopsWithinAwareness()
  {
    var t = new GameObject().transform;
    // Glides toward x 10 at speed 5 and turns to yaw 90, stopping once within 0.1.
    var p = Points(new() { tr = t, moving = true, transitionSpeedPos = 5, targetAwareness = .1f, point = V(10, 0), euler = V(0, 90) });
    Host.Frame();
    // One frame covers a tenth of the 10-unit gap.
    Assert.Equal(1, t.position.x, 3);
    Assert.True(Host.RunUntil(() => !p.PointsData[0].moving));
    Assert.InRange(t.position.x, 9.9f, 10);
    Assert.Equal(90, t.eulerAngles.y, 3);
  }
  [Fact] public void LocalPointUsesUnscaledTimeAndResets()
  {
    Make<TimeManager>();
    var t = new GameObject().transform;
    t.localPosition = V(1, 0);
    // Linear movement at speed 50; readDefaultValue takes the start x 1 as the point to return to.
    var p = Points(new() { tr = t, local = true, lerp = false, readDefaultValue = true, transitionSpeedPos = 50, targetAwareness = .01f });
    // A zero time scale does not stop the movement, which runs on unscaled time.
    Time.timeScale = 0;
    t.localPosition = V(5, 0);
    p.ResetPoint(0); Host.Frame();
    // Linear steps of 1 per frame: 5 → 4.
    Assert.Equal(4, t.localPosition.x, 3);
    Assert.True(Host.RunUntil(() => !p.PointsData[0].moving, 10));
    Assert.Equal(1, t.localPosition.x, 3);
    p.PointsData[0].point = V(7, 0);
    // ResetPoint with true places the object on the point, now 7, at once and leaves it still;
    // index 1 does not exist and changes nothing.
    p.ResetPoint(0, true); p.ResetPoint(1);
    Assert.Equal(7, t.localPosition.x);
    Assert.False(p.PointsData[0].moving);
  }
  /// <summary>
  /// A FlareLayer for the camera to switch, one speed for moving and turning, and Init called
  /// during setup.
  /// </summary>
  static G Garage(float speed, params G.StateDataClass[] st) => Make<G>(g =>
  {
    g.gameObject.AddComponent<FlareLayer>();
    g.transitionMoveSpeed = g.transitionAngularSpeed = speed;
    g.States = st; g.Init();
  });
  /// <summary>
  /// A camera point at z facing yaw, with orbit distance 5 when orbit mode is on.
  /// </summary>
  static G.StateDataClass State(float z, float yaw, bool orbit = false)
  {
    var t = new GameObject().transform;
    t.position = V(0, 0, z); t.eulerAngles = V(0, yaw);
    return new() { camPoint = t, orbitMode = orbit, OrbitData = new() { defaultValues = new() { distance = 5 } } };
  }
  static float Dist(Component a, G.StateDataClass s) => Vector3.Distance(W(a), s.camPoint.position);
  [Fact] public void GarageGlidesToStatesFlareByYaw()
  {
    Make<TimeManager>();
    var st = new[] { State(10, 200), State(-10, 0), State(0, 0) };
    var c = Garage(5, st);
    var fl = c.GetComponent<FlareLayer>();
    Host.Frame();
    // One frame covers a tenth of the way from 0 to 10.
    Assert.Equal(1, W(c).z, 3);
    Assert.True(Host.RunUntil(() => Dist(c, st[0]) < .2f));
    // Facing yaw 200 the flare layer is on; facing yaw 0 it is off.
    Assert.True(fl.enabled);
    c.NextState();
    Assert.True(Host.RunUntil(() => Dist(c, st[1]) < .2f));
    Assert.False(fl.enabled);
    c.NextState(); c.NextState();
    // From index 1, two steps wrap past 2 back to 0.
    Assert.Equal(0, c.IndexNow);
    // Stepping back from 0 wraps to 2; indexes 3 and -1 are ignored.
    c.PreviusState(); c.SelectIndex(3); c.SelectIndex(-1);
    Assert.Equal(2, c.IndexNow);
  }
  [Fact] public void GarageOrbitsAndZoomsInLimits()
  {
    Make<TimeManager>();
    var st = State(0, 0, true); st.OrbitData.ySpeed = 10;
    var c = Garage(50, st);
    var fl = c.GetComponent<FlareLayer>();
    Host.Frames(3, .2f);
    Assert.False(fl.enabled);
    var m = new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(9, 3) };
    // A two-finger frame, then two frames of one moving finger; the pitch note below counts only
    // the one-finger frames as swipes.
    Input.HostTouches(m, m); Host.Frame(.2f);
    for (int i = 0; i < 2; i++) { Input.HostTouches(m); Host.Frame(.2f); }
    Host.Frames(40, .2f);
    Assert.Equal(176, c.transform.eulerAngles.y, 1);
    Assert.Equal(3, c.transform.eulerAngles.x, 1); // pitch 18 less two clamped swipes of 7.5
    Assert.True(fl.enabled);
    Assert.Equal(5, Dist(c, st), 2);
    // Scrolling +0.5 brings the camera to 1; -10 only reaches 15, the far end of the range.
    Input.HostAxis("Mouse ScrollWheel", .5f); Host.Frames(40, .2f);
    Assert.Equal(1, Dist(c, st), 2);
    Input.HostAxis("Mouse ScrollWheel", -10); Host.Frames(40, .2f);
    Assert.Equal(15, Dist(c, st), 2);
    // Lowers speeds, turns the camera to yaw 350 and sends it back to state 0.
    c.transitionMoveSpeed = c.transitionAngularSpeed = 5; c.transform.eulerAngles = V(0, -10); c.IndexNow = 0;
    Assert.True(Host.RunUntil(() => (bool)Host.Field(c, "camArriveTarget"), 60)); // arrives at yaw 0 from 350
  }
  static ScrCameraController MapCam(float lim, Transform parent = null) => Make<ScrCameraController>(s =>
  {
    // Pan speed 50 and square limits of ±lim on x and z, at height 10.
    F(s, "speedMove", 50f); F(s, "XLimit", new Vector2(-lim, lim)); F(s, "ZLimit", new Vector2(-lim, lim));
    s.transform.localPosition = V(0, 10);
  }, parent);
  [Fact] public void MapCameraDragPansWithinLimits()
  {
    Make<TimeManager>();
    var c = MapCam(20);
    Input.HostPress(V(0, 0)); Host.Frame();
    Input.HostMove(V(-10, -5)); Host.Frame();
    // The camera pans opposite to the finger, screen y onto world z, one unit per pixel here:
    // (-10, -5) puts it at x 10, z 5.
    Assert.Equal(V(10, 10, 5), W(c));
    Input.HostMove(V(-100, 100)); Host.Frame();
    // (-100, 100) would reach x 100, z -100, but the limits hold it at 20 and -20.
    Assert.Equal(V(20, 10, -20), W(c));
    F(c, "speedMove", 5f); Input.HostMove(V(-80, 90)); Host.Frame(); Input.HostRelease(); Host.Frames(200);
    // At speed 5 the last move and 200 frames after release leave it at x 0, z -10.
    Assert.Equal(V(0, 10, -10), W(c));
  }
  [Fact] public void MapCameraGoesToEnemyPlayerAndResets()
  {
    Make<TimeManager>();
    var pl = new GameObject().transform; pl.position = V(-30, 0);
    var en = new GameObject().transform; en.position = V(100, 3, 50);
    // GoToEnemy takes its target from this HUD's arrow.
    var h = Make<UIHUDController>();
    var c = MapCam(500, pl);
    // With no enemy target it goes to the player, keeping its height of 10.
    c.GoToEnemy(); Host.Frames(3);
    Assert.Equal(V(-30, 10), W(c));
    h.ArrowManager.target = en;
    c.GoToEnemy();
    // It glides toward the enemy's x and z at its own height of 10, not the enemy's 3.
    Assert.True(Host.RunUntil(() => Vector3.Distance(W(c), V(100, 10, 50)) <= 10));
    var at = W(c); Host.Frames(3);
    // Within 10 of the target it stops.
    Assert.Equal(at, W(c));
    Assert.Equal(10, at.y);
    c.GoToPlayer();
    Assert.True(Host.RunUntil(() => Vector3.Distance(W(c), V(-30, 10)) <= 10));
    c.Reset();
    // Reset puts the camera on its parent, height included.
    Assert.Equal(pl.position, W(c));
  }
  [Fact] public void ScrControllerHelpers()
  {
    Assert.Equal(new Vector2(1, 2), ScrController.ConvertV3toV2(V(1, 2, 3)));
    Assert.Equal(new Vector2(1, 3), ScrController.ConvertV3toV2_Z(V(1, 2, 3)));
    Assert.Equal(new[] { 1, 2, 3 }, ScrController.MergeTwoArray(new[] { 1 }, new[] { 2, 3 }));
    var r = new GameObject("r").transform; var a = new GameObject("a").transform; var d = new GameObject("d").transform;
    new GameObject("b").transform.SetParent(r); a.SetParent(r); d.SetParent(a);
    // FindChild searches nested children, so d under a is found from r.
    Assert.Same(d, ScrController.FindChild(r, "d"));
    Assert.Null(ScrController.FindChild(r, "z"));
  }
  [Fact] public void StringHelperFindsNames()
  {
    var o = new MonoBehaviour[] { Make<TimeManager>(), Make<UIHUDController>() };
    o[1].name = "h";
    // A made object is named after its component type.
    Assert.Equal(new[] { "TimeManager", "h" }, StringHelper.GetStringNames(o));
    Assert.Equal(1, StringHelper.CheckExistName("h", new[] { "a", "h" }));
    // Matching is case-sensitive; no match gives -1.
    Assert.Equal(-1, StringHelper.CheckExistName("H", new[] { "h" }));
    Assert.Equal(1, StringHelper.CheckExistName("h", o));
    Assert.Equal(-1, StringHelper.CheckExistName("x", o));
    // The generic form returns the matching component, or null.
    Assert.Same(o[1], StringHelper.CheckExistName<UIHUDController>("h", o));
    Assert.Null(StringHelper.CheckExistName<UIHUDController>("x", o));
  }
  [Fact] public void TimeHelperFormats()
  {
    // 129 s is 2 min 9 s, both padded to two digits.
    Assert.Equal("02 : 09", TimeHelper.GetTimeStyle(129));
    // Here minutes are not padded; true drops the spaces.
    Assert.Equal("2 : 05", TimeHelper.GetTimeStyleWithoutZeroMinutes(125));
    Assert.Equal("2:05", TimeHelper.GetTimeStyleWithoutZeroMinutes(125, true));
    // 75.256 s gives 1 min, 15 s and 25 from the fraction.
    Assert.Equal("1 : 15 : 25", TimeHelper.GetTimeStyleWithoutZeroMinutesF(75.256f));
    Assert.Equal("1:15:25", TimeHelper.GetTimeStyleWithoutZeroMinutesF(75.256f, true));
    // Values of two or more digits are not padded.
    Assert.Equal("123", TimeHelper.GetZeroValue(123));
  }

  // Two fingers on the x axis whose gap goes from `from` to `to`.
  static void Pinch(float from, float to, TouchPhase ph = TouchPhase.Moved)
  {
    // Fingers sit at ±to/2 and moved by ±(to - from)/2 this frame, so the gap before the frame was
    // from.
    Touch T(float k) => new Touch { position = new Vector2(k * to / 2, 0), deltaPosition = new Vector2(k * (to - from) / 2, 0), phase = ph };
    Input.HostTouches(T(-1), T(1)); Host.Frame();
  }
  /// <summary>
  /// Field of view is held in 20–80 and orthographic size in 1–10, each zooming 0.1 per pixel of
  /// gap change; set gets the camera before the controller wakes.
  /// </summary>
  static Camera PinchCam(Action<Camera, ScrPinchZoomController> set) => Make<ScrPinchZoomController>(p =>
  {
    p.camStatePrespective = new() { limit = new Vector2(20, 80), zoomSpeed = .1f };
    p.camStateOrtho = new() { limit = new Vector2(1, 10), zoomSpeed = .1f };
    set(p.gameObject.AddComponent<Camera>(), p);
  }).GetComponent<Camera>();
  [Fact] public void PinchZoomsPerspectiveWithinLimits()
  {
    var c = PinchCam((_, _) => { });
    Pinch(220, 200);
    // A gap 20 narrower raises the default 60 by 20 × 0.1 to 62.
    Assert.Equal(62, c.fieldOfView, 3);
    Pinch(200, 1000);
    // Widening by 800 would go far below 20, so it stops at 20; closing to 0 stops at 80.
    Assert.Equal(20, c.fieldOfView);
    Pinch(1000, 0);
    Assert.Equal(80, c.fieldOfView);
  }
  [Fact] public void PinchOrthographicOrEvents()
  {
    var o = PinchCam((c, _) => c.orthographic = true);
    Pinch(220, 200);
    // Orthographic size goes from the default 5 by 20 × 0.1 to 7.
    Assert.Equal(7, o.orthographicSize, 3);
    Pinch(200, 1000);
    Assert.Equal(1, o.orthographicSize);
    var log = "";
    var e = PinchCam((_, p) =>
    {
      // In event mode a large enough gap change fires plus or minus instead of zooming.
      p.CallEvent.active = true; p.CallEvent.disNeededCall = 5;
      p.CallEvent.plus.AddListener(() => log += "+"); p.CallEvent.mines.AddListener(() => log += "-");
    });
    // A Began touch sets the reference gap.
    Pinch(100, 100, TouchPhase.Began);
    // Of the changes 100 → 80, 80 → 86 and 86 → 120 only two fire, the narrowing first as plus,
    // then minus.
    Pinch(100, 80); Pinch(80, 86); Pinch(86, 120);
    // A new finger down restarts the reference at the 600 gap.
    Input.HostTouches(new Touch { position = V(-300, 0), phase = TouchPhase.Stationary }, new Touch { position = V(300, 0), phase = TouchPhase.Began }); Host.Frame();
    // A 4-pixel change stays under 5 and fires nothing.
    Pinch(600, 604);
    Assert.Equal("+-", log);
    // In event mode the field of view stays at 60.
    Assert.Equal(60, e.fieldOfView);
  }
  [Fact] public void SyncCopiesOnlyChosenAxes()
  {
    var t = new GameObject().transform; t.position = V(1, 2, 3);
    // Only X and Z are copied; y keeps its own 9, and the copy repeats every frame.
    var s = Make<ScrSyncPositionController>(c => { c.target = t; c.X = c.Z = true; c.transform.position = V(0, 9); });
    Host.Frame();
    Assert.Equal(V(1, 9, 3), W(s));
    t.position = V(4, 5, 6); Host.Frame();
    Assert.Equal(V(4, 9, 6), W(s));
  }
  [Fact] public void FilterScreenWrapsAndEnablesOnlyChosen()
  {
    var f = new[] { 0, 1, 2 }.Select(_ => Make<TimeManager>(t => t.enabled = false)).ToArray();
    var c = Make<ScrTestCamFilterController>(s =>
    {
      s.nameFilter = Make<Text>(null, s.transform);
      s.filters = f.Select((x, i) => new ScrTestCamFilterController.FilterStruct { name = "f" + i, filter = x }).ToArray();
    });
    bool[] On() => f.Select(x => x.enabled).ToArray();
    // On waking, only the first filter is on.
    Assert.Equal(new[] { true, false, false }, On());
    // Stepping back from 0 wraps to 2 and shows its name.
    c.ChangeFilter(false);
    Assert.Equal(new[] { false, false, true }, On());
    Assert.Equal("f2", c.nameFilter.text);
    // Two steps forward go 2 → 0 → 1.
    c.ChangeFilter(true); c.ChangeFilter(true);
    Assert.Equal(new[] { false, true, false }, On());
    c.ChangeState();
    // ChangeState turns the current filter off.
    Assert.False(f[1].enabled);
  }
  [Fact] public void UVImageScrollsAndSnapsBack()
  {
    var r = Make<UVImageRawMoveController>(u => { u.Speed = 2; u.gameObject.AddComponent<RawImage>(); }).GetComponent<RawImage>();
    Host.Frame(.25f);
    // Speed 2 over a 0.25 s frame moves x by 0.5, to -0.5.
    Assert.Equal(-.5f, r.uvRect.x, 3);
    Host.Frames(3, .25f);
    Assert.Equal(1, r.uvRect.x, 3);
    Host.Frame(.25f);
    // One frame after reading 1 it jumps to exactly -1.
    Assert.Equal(-1, r.uvRect.x);
  }
}
