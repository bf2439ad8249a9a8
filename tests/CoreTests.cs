using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine stand-in keeps one scene for the whole process, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>A fresh scene and an empty data folder for each test.</summary>
    public static class Fresh
    {
        /// <summary>
        /// Engine.Reset comes first so objects from the last test are gone before the screen and
        /// data folder are set. The 960 by 640 screen is the size the later layout and raycast
        /// numbers are worked from. A new GUID folder keeps saved files from passing between tests.
        /// </summary>
        public static void Scene()
        {
            Engine.Reset();
            Screen.width = 960;
            Screen.height = 640;
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"), "data");
        }

        /// <summary>
        /// A new GameObject is active, so AddComponent runs the component's Awake and OnEnable
        /// before this returns.
        /// </summary>
        public static T Add<T>(string name) where T : Component
        {
            return new GameObject(name).AddComponent<T>();
        }

        /// <summary>
        /// GetField with these flags finds only fields declared on the object's own runtime type,
        /// not private fields of its base classes. A wrong name gives null there, so GetValue then
        /// throws NullReferenceException.
        /// </summary>
        public static object Private(object o, string field)
        {
            return o.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }
    }

    public class PrizeStorageTests
    {
        [Fact]
        public void PrizesAreAddedListedAndDeletedByKeyAcrossLoads()
        {
            Fresh.Scene();
            // A fresh data folder holds no prize file, so the list is null rather than empty.
            Assert.Null(AwardItemController.Instance().GetAwardItemsDate());

            AwardItemController.Instance().AddDates("3", "code-a");
            AwardItemController.Instance().AddDates("5", "code-b");
            List<KeyValuePair<string, AwardItem>> items = AwardItemController.Instance().GetAwardItemsDate();
            // Order of adding is kept, and each pair's key equals the key stored in its item.
            Assert.Equal(new[] { "3", "5" }, items.ConvertAll(p => p.Value.ItemType).ToArray());
            Assert.Equal("code-a", items[0].Value.Description);
            Assert.Equal(items[0].Key, items[0].Value.Key);
            Assert.NotEqual(items[0].Key, items[1].Key);

            // An unknown key is ignored. Deleting the first key leaves only the second prize with
            // its own description.
            AwardItemController.Instance().DelateAwardItemsKey("no such key");
            Assert.Equal(2, AwardItemController.Instance().GetAwardItemsDate().Count);
            AwardItemController.Instance().DelateAwardItemsKey(items[0].Key);
            List<KeyValuePair<string, AwardItem>> left = AwardItemController.Instance().GetAwardItemsDate();
            Assert.Equal(items[1].Key, Assert.Single(left).Key);
            Assert.Equal("code-b", left[0].Value.Description);
        }

        [Fact]
        public void RandomPrizesFileReadsBackWithKeysAndPrizes()
        {
            Fresh.Scene();
            // No frame is stepped, so the file read next has to be written by the generator's
            // Awake or OnEnable, which AddComponent runs at once on an active object.
            Fresh.Add<generateRandomAwardItem>("generator");

            AwardItemContainer aic = new SerializedFile<AwardItemContainer>("awarditem").LoadObject() as AwardItemContainer;
            Assert.InRange(aic.AwardItemList.Count, 6, 9);
            foreach (KeyValuePair<string, AwardItem> pair in aic.AwardItemList)
            {
                Assert.True(Guid.TryParse(pair.Key, out _));
                Assert.Contains(pair.Value.ItemType, new[] { "1", "2", "3", "4" });
                // Every prize has a GUID key, a type from "1" to "4" and a numeric description
                // from 100 to 49999.
                Assert.InRange(int.Parse(pair.Value.Description), 100, 49999);
            }
            int count = aic.AwardItemList.Count;
            aic.delete(aic.AwardItemList[0].Key);
            Assert.Equal(count - 1, aic.AwardItemList.Count);
        }
    }

    public class PlayLimitTests
    {
        static void SavePlays(int count, DateTime day)
        {
            // Every slot gets the same day and year, so the saved record reads as count plays, all
            // on that day.
            int[] days = { day.DayOfYear, day.DayOfYear, day.DayOfYear };
            int[] years = { day.Year, day.Year, day.Year };
            new SerializedFile<PlayTimes>("playTimes").SaveObject(new PlayTimes(count, new float[3], days, years));
        }

        static int SavedCount()
        {
            return (new SerializedFile<PlayTimes>("playTimes").LoadObject() as PlayTimes).playCount;
        }

        [Fact]
        public void ThreePlaysADayCountedAcrossRestarts()
        {
            Fresh.Scene();
            // Three separate judges each read the saved count, so the limit holds across restarts.
            // After three plays the file holds 3, and a fourth call is refused on the same judge
            // and on a new one.
            Assert.True(new HoursBetweenJudge().CanPlayOrNotDay());
            Assert.True(new HoursBetweenJudge().CanPlayOrNotDay());
            HoursBetweenJudge judge = new HoursBetweenJudge();
            Assert.True(judge.CanPlayOrNotDay());
            Assert.Equal(3, SavedCount());
            Assert.False(judge.CanPlayOrNotDay());
            Assert.False(new HoursBetweenJudge().CanPlayOrNotDay());
        }

        [Theory]
        [InlineData(1)]
        [InlineData(2)]
        [InlineData(3)]
        public void PlaysOfAnEarlierDayStartANewDay(int count)
        {
            Fresh.Scene();
            // Plays dated yesterday do not count, whether one, two or three were used. The first
            // call starts the day over at 1, two more pass and the fourth fails. The year is saved
            // too, so on 1 January yesterday is still earlier, though its day of year, 365 or 366,
            // is larger.
            SavePlays(count, DateTime.Now.AddDays(-1));
            HoursBetweenJudge judge = new HoursBetweenJudge();
            Assert.True(judge.CanPlayOrNotDay());
            Assert.Equal(1, SavedCount());
            Assert.True(judge.CanPlayOrNotDay());
            Assert.True(judge.CanPlayOrNotDay());
            Assert.False(judge.CanPlayOrNotDay());
        }
    }

    public class NetMessageTests
    {
        /// <summary>
        /// Cases: "0,3,…" is kind 1 with prize 3; an out-of-range prize 9 gives 0; "6," and "7,"
        /// both give kind 6; "8," gives 8; empty or unreadable text gives 0. A prize of -1 means
        /// the prize is not checked.
        /// </summary>
        [Theory]
        [InlineData("0,3,A1B2", 1, 3)]
        [InlineData("0,9,A1B2", 1, 0)]
        [InlineData("6,", 6, -1)]
        [InlineData("7,", 6, -1)]
        [InlineData("8,", 8, -1)]
        [InlineData("", 0, 0)]
        [InlineData("x", 0, 0)]
        public void MessageKindAndPrize(string message, int kind, int prize)
        {
            // The message is a static field, so each case overwrites the one before, and no scene
            // is needed.
            NetInfoMessage.netInfoMessage = message;
            Assert.Equal(kind, NetMessageInfoController.Instance().NetMessageRegularization());
            if (prize >= 0)
                Assert.Equal(prize, NetMessageInfoController.Instance().NetMessageLottery());
        }
    }

    public class SerializedFileTests
    {
        [Fact]
        public void SavesAndLoadsThroughBothConstructorsAndTypedOverloads()
        {
            Fresh.Scene();
            SerializedFile<FirstGame> byName = new SerializedFile<FirstGame>("marker");
            // Loading a name that was never saved gives null rather than throwing.
            Assert.Null(byName.LoadObject());
            byName.SaveObject(new FirstGame { FirstfileName = "saved" });
            // The name-only constructor saves straight into Application.persistentDataPath.
            Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "marker")));
            Assert.Equal("saved", (new SerializedFile<FirstGame>("marker").LoadObject() as FirstGame).FirstfileName);

            // The test never creates this folder, so the load at the end can only succeed if
            // saving makes it.
            string folder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
            SerializedFile<PlayTimes> typed = new SerializedFile<PlayTimes>(folder, "typed");
            // Saving null and loading it back gives null, and an empty file name in the same
            // folder also loads null.
            typed.SaveObject(null, typeof(PlayTimes), null);
            Assert.Null(typed.LoadObject(typeof(PlayTimes), null));
            typed.SaveObject(new PlayTimes(2, new float[] { 1, 2, 3 }, new[] { 4, 5, 6 }, new[] { 7, 8, 9 }), typeof(PlayTimes), null);
            PlayTimes back = new SerializedFile<PlayTimes>(folder, string.Empty).LoadObject(typeof(PlayTimes), null) as PlayTimes;
            Assert.Null(back);
            back = new SerializedFile<PlayTimes>(folder, "typed").LoadObject(typeof(PlayTimes), null) as PlayTimes;
            Assert.Equal(2, back.playCount);
            Assert.Equal(new[] { 4, 5, 6 }, back.todayDay);
        }
    }

    public class CameraDeviceTests
    {
        [Fact]
        public void DrivesTheNativeCameraAndTracksFrameFormats()
        {
            // The device is a singleton and is not reset between tests. The default mode here is
            // 640 by 480 at 30 frames per second.
            CameraDevice camera = CameraDevice.Instance;
            Assert.True(camera.Init());
            Assert.True(camera.SelectVideoMode(CameraDevice.CameraDeviceMode.MODE_OPTIMIZE_SPEED));
            CameraDevice.VideoModeData mode = camera.GetVideoMode(CameraDevice.CameraDeviceMode.MODE_DEFAULT);
            Assert.Equal(640, mode.width);
            Assert.Equal(480, mode.height);
            Assert.Equal(30f, mode.frameRate);
            Assert.True(camera.Start());
            Assert.True(camera.SetFlashTorchMode(true));
            Assert.True(camera.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO));

            Assert.True(camera.SetFrameFormat(Image.PIXEL_FORMAT.RGB565, true));
            // Enabling the same format twice still leaves a single image entry.
            Assert.True(camera.SetFrameFormat(Image.PIXEL_FORMAT.RGB565, true));
            Assert.Equal(Image.PIXEL_FORMAT.RGB565, Assert.Single(camera.GetAllImages()).Value.PixelFormat);
            // Both lookups give null: the registered format's image never reports valid, and the
            // other format was never enabled.
            Assert.Null(camera.GetCameraImage(Image.PIXEL_FORMAT.RGB565));
            Assert.Null(camera.GetCameraImage(Image.PIXEL_FORMAT.GRAYSCALE));
            Assert.True(camera.SetFrameFormat(Image.PIXEL_FORMAT.RGB565, false));
            Assert.Empty(camera.GetAllImages());

            Assert.True(camera.Stop());
            Assert.True(camera.Deinit());
        }
    }

    public class MessageWindowTests
    {
        public class Receiver : MonoBehaviour
        {
            public int closed;
            /// <summary>
            /// Private and reached only by name, through the method name passed to show. It counts
            /// how often the window calls back.
            /// </summary>
            void Closed() { closed++; }
        }

        [Fact]
        public void ShowsScaledToTheScreenAndCallsBackOnClose()
        {
            Fresh.Scene();
            // The screen is twice the window's 960 by 640 reference size, so the inset (10, 20,
            // 300, 200) should scale to (20, 40, 600, 400).
            Screen.width = 1920;
            Screen.height = 1280;
            Receiver receiver = Fresh.Add<Receiver>("receiver");
            MessageWindow window = Fresh.Add<MessageWindow>("window");
            window.transform.localScale = Vector3.zero;
            window.pixelInset = new Rect(10, 20, 300, 200);
            window.defauteScreen = new Vector2(960, 640);
            window.window = window.xbutton = new Texture2D(32, 32);
            // The window starts disabled, so the test can see show turn it on after one frame.
            window.enabled = false;

            window.show(receiver, "Closed", "hello");
            Engine.Step();
            Assert.True(window.enabled);
            Assert.Equal("hello", window.massage);
            // OnGUI is called by message, and the label it draws is read back from GUI.lastLabel.
            window.SendMessage("OnGUI");
            Assert.Equal("hello", GUI.lastLabel);
            Rect r = (Rect)Fresh.Private(window, "_windowRect");
            Assert.Equal(new[] { 20f, 40f, 600f, 400f }, new[] { r.x, r.y, r.width, r.height });

            // A constrainView x of 0.5 makes the width 0.5 × 1920 = 960 once the next frame runs.
            window.constrainView = new Vector2(0.5f, 0);
            Engine.Step();
            r = (Rect)Fresh.Private(window, "_windowRect");
            Assert.Equal(960f, r.width);

            // Clicking turns the window off and calls the receiver's Closed exactly once.
            window.SendMessage("OnClick");
            Assert.False(window.enabled);
            Assert.Equal(1, receiver.closed);
        }
    }

    public class ScriptStreamTests
    {
        public class Step : ScriptNode
        {
            public List<string> log;
            /// <summary>
            /// Logs the node name with its step number on play, and the name with "reset" on reset.
            /// </summary>
            protected override void OnPlay() { log.Add(name + ":" + step); }
            protected override void OnNext() { }
            public override void Reset() { log.Add(name + ":reset"); }
        }

        [Fact]
        public void StreamEntersItsChildrenInOrderAndLeavesToItsNextNodes()
        {
            Fresh.Scene();
            List<string> log = new List<string>();
            GameObject root = new GameObject("root");
            // The nodes are created active, so their Awake runs before log is set. Parented under
            // the inactive root they go dormant until the logs and next nodes are wired.
            // Activating root then logs resets for a and b only, because after sits outside the
            // stream.
            root.SetActive(false);
            ScriptStream stream = root.AddComponent<ScriptStream>();
            Step a = new GameObject("a").AddComponent<Step>();
            Step b = new GameObject("b").AddComponent<Step>();
            Step after = new GameObject("after").AddComponent<Step>();
            a.transform.parent = root.transform;
            b.transform.parent = root.transform;
            a.log = b.log = after.log = log;
            a.nextNodes = new ScriptNode[] { b };
            b.nextNodes = new ScriptNode[] { stream };
            stream.nextNodes = new ScriptNode[] { after };
            root.SetActive(true);
            Engine.Step();
            Assert.Equal(new[] { "a:reset", "b:reset" }, log.ToArray());
            log.Clear();

            // Playing the stream enters a as step 1, a.Next moves to b as step 2, and b.Next(0)
            // returns to the stream, which leaves to after as step 4.
            stream.Play(0);
            a.Next();
            b.Next(0);
            Assert.Equal(new[] { "a:1", "b:2", "after:4" }, log.ToArray());
        }
    }

    public class SurfaceTests
    {
        public class Layout : SurfaceLayout
        {
            /// <summary>
            /// Sets the protected selection state that normally comes from a touch, so GetItemEnter
            /// can be tested alone.
            /// </summary>
            public void Arm(int id, string itemName) { isWaitingEnter = true; selectedID = id; selectedName = itemName; }
            public int entered;
            protected override SurfaceItem[] OnInitItems() { return new SurfaceItem[0]; }
            protected override SurfacePoint[] OnInitPoints() { return new SurfacePoint[0]; }
            protected override void OnShow() { }
            protected override void OnHide() { }
            protected override void OnEnter() { entered++; }
        }

        [Fact]
        public void AnArmedSelectionEntersOnce()
        {
            Fresh.Scene();
            GameObject go = new GameObject("layout");
            go.AddComponent<GUITexture>();
            Layout layout = go.AddComponent<Layout>();
            Assert.False(layout.GetItemEnter(3));
            layout.Arm(3, "three");
            // A wrong id returns false without clearing the armed selection. The right id then
            // returns true once, and a second call is false.
            Assert.False(layout.GetItemEnter(4));
            Assert.True(layout.GetItemEnter(3));
            Assert.False(layout.GetItemEnter(3));
            layout.Arm(3, "three");
            // The name overload behaves the same way, and OnEnter runs once per accepted enter, 2
            // in all.
            Assert.True(layout.GetItemEnter("three"));
            Assert.False(layout.GetItemEnter("three"));
            Assert.Equal(2, layout.entered);
        }

        [Fact]
        public void PointRecordsItsPoseAtAwakeUnlessSetUpByHand()
        {
            Fresh.Scene();
            GameObject parent = new GameObject("points");
            // The parent starts inactive so each point's Awake waits until 892, after the
            // positions, scale, colour and manual settings are in place.
            parent.SetActive(false);
            GameObject[] gos = { new GameObject("auto"), new GameObject("bare"), new GameObject("manual") };
            foreach (GameObject go in gos)
                go.transform.parent = parent.transform;
            gos[0].AddComponent<GUITexture>().color = Color.gray;
            gos[0].transform.localPosition = new Vector3(1, 2, 3);
            gos[0].transform.localScale = new Vector3(2, 2, 2);
            SurfacePoint auto = gos[0].AddComponent<SurfacePoint>();
            SurfacePoint bare = gos[1].AddComponent<SurfacePoint>();
            SurfacePoint manual = gos[2].AddComponent<SurfacePoint>();
            manual.isAutoSetup = false;
            manual.position = new Vector3(9, 9, 9);
            parent.SetActive(true);

            Assert.Equal(new Vector3(1, 2, 3), auto.position);
            Assert.Equal(new Vector3(2, 2, 2), auto.scale);
            Assert.Equal(Color.gray, auto.color);
            // A point with no GUITexture takes a colour with alpha 0.
            Assert.Equal(0f, bare.color.a);
            // With isAutoSetup off, the hand-set position survives Awake.
            Assert.Equal(new Vector3(9, 9, 9), manual.position);
        }
    }

    public class BackButtonTests
    {
        /// <summary>A waiting screen with the parts its OnEnable and Start touch.</summary>
        static WaittingPartController WaitingScreen(GameObject root)
        {
            WaittingPartController wpc = root.AddComponent<WaittingPartController>();
            // Turned off so that a back button can be seen turning it on.
            wpc.enabled = false;
            wpc.tb = new GameObject("tracker").AddComponent<TrackableBehaviour>();
            wpc.leftButton = Button("left", 1, root);
            wpc.rightButton = Button("right", 2, root);
            wpc.logo = root.AddComponent<ResizeUI>();
            wpc.logoMesh = new GameObject("logoMesh");
            wpc.logoBomb = new GameObject("logoBomb");
            wpc.npc = root.AddComponent<NinjaPartController>();
            wpc.npc.enabled = false;
            return wpc;
        }

        static SurfaceItem Button(string name, int id, GameObject root)
        {
            GameObject go = new GameObject(name);
            go.transform.parent = root.transform;
            // With the inset at x = 100 × id, the button with id 3 spans x 300 to 350 and y 100 to
            // 150, so a tap at (325, 125) falls on it. The button with id 4 spans x 400 to 450, so
            // a tap at (425, 125) falls on that one.
            go.AddComponent<GUITexture>().pixelInset = new Rect(100 * id, 100, 50, 50);
            SurfaceItem item = go.AddComponent<SurfaceItem>();
            item.itemID = id;
            return item;
        }

        static void Tap(float x, float y)
        {
            // Began and Ended come in separate frames, and a last frame with no touches clears the
            // input before the next tap.
            Input.SetTouches(new Touch { position = new Vector2(x, y), phase = TouchPhase.Began });
            Engine.Step();
            Input.SetTouches(new Touch { position = new Vector2(x, y), phase = TouchPhase.Ended });
            Engine.Step();
            Input.SetTouches();
            Engine.Step();
        }

        [Fact]
        public void BackTurnsTheWaitingScreenOnAndThemselvesOff()
        {
            Fresh.Scene();
            GameObject root = new GameObject("root");
            root.SetActive(false);
            WaittingPartController wpc = WaitingScreen(root);
            HelpViewPartController help = root.AddComponent<HelpViewPartController>();
            help.wpc = wpc;
            help.back = Button("help back", 3, root);
            help.help = root.AddComponent<GUITexture>();
            DisplayPartController display = root.AddComponent<DisplayPartController>();
            display.wpc = wpc;
            display.back = Button("display back", 4, root);
            display.dp = new GameObject("hint").AddComponent<GUITexture>();
            // Activation comes after all the wiring, so each controller's Awake and OnEnable see
            // their fields. One frame then runs before the first tap.
            root.SetActive(true);
            Engine.Step();

            // The help back button turns the waiting screen on and turns off the help controller,
            // its button and its picture, while the display part is left as it was.
            Tap(325, 125);
            Assert.True(wpc.enabled);
            Assert.False(help.enabled);
            Assert.False(help.back.enabled);
            Assert.False(help.help.enabled);
            Assert.True(display.enabled);

            // The waiting screen is switched off again so the second tap's effect can be seen.
            wpc.enabled = false;
            Tap(425, 125);
            Assert.True(wpc.enabled);
            Assert.False(display.enabled);
            Assert.False(display.dp.enabled);
        }
    }

    public class EffectTests
    {
        public class Listener : MonoBehaviour, IRaycastTargetListener
        {
            public List<RaycastTarget.State> events = new List<RaycastTarget.State>();
            public void OnRaycastTargetEvent(RaycastTarget rt, RaycastHit rh, RaycastTarget.State rs) { events.Add(rs); }
        }

        [Fact]
        public void FlashMashPingPongsBetweenItsColours()
        {
            Fresh.Scene();
            FLashMash fm = Fresh.Add<FLashMash>("flash mesh");
            fm.mtr = new Material();
            fm.a = Color.black;
            fm.b = Color.white;
            fm.dt = 0.25f;
            Engine.Step();
            // Red is 0.25 after one step, 1 (white) after four, 0 (black) after eight and 0.25
            // again after nine. The colour moves a quarter of the way per step and turns back at
            // each end.
            Assert.Equal(0.25f, fm.mtr.color.r, 3);
            for (int i = 0; i < 3; i++)
                Engine.Step();
            Assert.Equal(Color.white, fm.mtr.color);
            for (int i = 0; i < 4; i++)
                Engine.Step();
            Assert.Equal(Color.black, fm.mtr.color);
            Engine.Step();
            Assert.Equal(0.25f, fm.mtr.color.r, 3);
        }

        [Fact]
        public void ScreenFlashScalesItsRectAndFadesOut()
        {
            Fresh.Scene();
            ScreenFlash sf = Fresh.Add<ScreenFlash>("flash");
            sf.groupRect = new Rect(0.25f, 0.5f, 0.5f, 0.25f);
            Engine.Run(1.1f);
            // Fractions of the 960 by 640 screen: 0.25 × 960 = 240, 0.5 × 640 = 320, 0.5 × 960 =
            // 480 and 0.25 × 640 = 160.
            Assert.Equal(new[] { 240f, 320f, 480f, 160f }, new[] { sf.groupRect.x, sf.groupRect.y, sf.groupRect.width, sf.groupRect.height });
            sf.Flash();
            Assert.True((bool)Fresh.Private(sf, "draw"));
            Engine.Run(0.2f);
            // The flash is part-way through its fade after 0.2 seconds and stops drawing within
            // another 0.5.
            Assert.InRange((float)Fresh.Private(sf, "a"), 0.1f, 0.95f);
            Engine.Run(0.5f);
            Assert.False((bool)Fresh.Private(sf, "draw"));
        }

        [Fact]
        public void FixedPointRayHitsATaggedTargetBeginInEnd()
        {
            Fresh.Scene();
            Camera cam = Fresh.Add<Camera>("camera");
            cam.fieldOfView = 60;
            GameObject target = new GameObject("target");
            target.tag = "ghost";
            // The camera keeps its default pose at the origin, and the target sits 10 units ahead.
            // The test point (480, 320) is the centre of the 960 by 640 screen, so its ray meets
            // the collider of radius 1.
            target.transform.position = new Vector3(0, 0, 10);
            target.AddComponent<Collider>().radius = 1;
            RaycastTarget rt = target.AddComponent<RaycastTarget>();
            Listener listener = target.AddComponent<Listener>();
            rt.AddListener(listener);
            ScreenPointRayTester tester = Fresh.Add<ScreenPointRayTester>("tester");
            tester.testCamera = cam;
            tester.testTag = "ghost";
            tester.testPoint = new Vector2(480, 320);

            Engine.Step();
            Engine.Step();
            target.transform.position = new Vector3(5, 0, 10);
            Engine.Step();
            Engine.Step();
            // The first two frames give Begin and then In. Moving the target 5 units aside gives
            // End, and the fourth frame, with nothing hit, adds nothing.
            Assert.Equal(new[] { RaycastTarget.State.Begin, RaycastTarget.State.In, RaycastTarget.State.End }, listener.events.ToArray());

            target.tag = "Untagged";
            target.transform.position = new Vector3(0, 0, 10);
            Engine.Step();
            // Once its tag no longer matches the tester's tag, the target back on the ray raises
            // no event.
            Assert.Equal(3, listener.events.Count);
        }

        [Fact]
        public void GlobeEasesThePagesTowardTheCurrentPage()
        {
            Fresh.Scene();
            Globe globe = Fresh.Add<Globe>("globe");
            globe.ListPanel = new GameObject("pages");
            globe.list_offset = 100;
            globe.list_currentIndex = 2;
            Engine.Step();
            float first = globe.ListPanel.transform.localPosition.x;
            // The target is -(2 × 100) = -200. One frame moves only part of the way, and after 3
            // seconds the panel is within 1 of it.
            Assert.InRange(first, -200f, -1f);
            Engine.Run(3);
            Assert.InRange(globe.ListPanel.transform.localPosition.x, -200f, -199f);
        }

        [Theory]
        [InlineData(47, "7", "4")]
        [InlineData(100, "9", "9")]
        [InlineData(-5, "0", "0")]
        public void NumberChangerShowsDigitsOnesFirst(int number, string ones, string tens)
        {
            Fresh.Scene();
            GameObject go = new GameObject("number");
            // The object starts inactive so number and places are set before the changer's Awake
            // and OnEnable run.
            go.SetActive(false);
            GUINumberChanger changer = go.AddComponent<GUINumberChanger>();
            changer.places = new[] { new GameObject("ones").AddComponent<GUITexture>(), new GameObject("tens").AddComponent<GUITexture>() };
            changer.textures = new Texture2D[10];
            for (int i = 0; i < 10; i++)
                changer.textures[i] = new Texture2D(8, 8) { name = i.ToString() };
            changer.number = number;
            go.SetActive(true);
            Engine.Step();
            // Places run ones first: 47 shows 7 then 4. 100 shows 9 and 9, the two-place maximum,
            // and -5 shows 0 and 0.
            Assert.Equal(new[] { ones, tens }, new[] { changer.places[0].texture.name, changer.places[1].texture.name });

            changer.enabled = false;
            // Disabling the changer also disables its place textures.
            Assert.False(changer.places[1].enabled);
        }
    }

    public class WheelTests
    {
        [Fact]
        public void WheelStopsOnTheFirstPrizeWhateverTheJitter()
        {
            Fresh.Scene();
            // Per the message tests, this text names prize 1, so every wheel must stop near angle
            // 0.
            NetInfoMessage.netInfoMessage = "0,1,CODE";
            // The stop has random jitter, so forty wheels are spun to make a miss likely to show
            // up. Each is destroyed so finished wheels do not stay in the scene.
            for (int spin = 0; spin < 40; spin++)
            {
                SpinRoundPanel wheel = Fresh.Add<SpinRoundPanel>("wheel" + spin);
                wheel.rotationsPerSecond = new Vector3(0, 0, 0.5f);
                Engine.Step();
                wheel.stop();
                Engine.Run(2.5f);
                Assert.Equal(0f, wheel.rotationsPerSecond.z);
                float z = wheel.transform.localEulerAngles.z;
                // The allowed range crosses 0 because localEulerAngles wraps into 0 to 360. A stop
                // 10 degrees short of 0 reads as 350.
                Assert.True(z > 330 || z < 25, "stopped at " + z);
                Assert.Equal(1, wheel.lotteryType);
                GameObject.Destroy(wheel.gameObject);
            }
        }

        [Fact]
        public void ASecondSpinStopsOnItsOwnPrize()
        {
            Fresh.Scene();
            SpinRoundPanel wheel = Fresh.Add<SpinRoundPanel>("wheel");
            // The first spin stops on prize 4. The second must land near 0, so the stop has to use
            // the current message, not the one from the earlier spin.
            foreach (string message in new[] { "0,4,CODE", "0,1,CODE" })
            {
                NetInfoMessage.netInfoMessage = message;
                wheel.rotationsPerSecond = new Vector3(0, 0, 0.5f);
                Engine.Step();
                wheel.stop();
                Engine.Run(2.5f);
            }
            float z = wheel.transform.localEulerAngles.z;
            Assert.True(z > 330 || z < 25, "stopped at " + z);
        }
    }
}
