/*
 * Plays the game's jobs end to end by sending text commands (taps, clicks, drags, waits, marker
 * events) to a Host built over a SceneBuilder scene. After each command the tests check the
 * Host.Show text, which named objects are open, component flags and stored prizes. Launch, Intro,
 * Round and Draw follow the order the game needs: a fresh launch with the help panel closed, the
 * centred marker tapped to run the intro, a round played up to its result, then a lottery spin.
 * Each test instance owns a ReplacementServer that serves as the web proxy, and the static
 * NetInfoMessage is cleared per instance.
 */
using System;
using System.IO;
using Stubs;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>Each job of the game, played through the example host with a player's commands.</summary>
    public class GameJobsTests : IDisposable
    {
        /// <summary>
        /// Swipe crosses the screen horizontally at y 320. Won and Lost are the exact texts
        /// compared against the result pop-up's label.
        /// </summary>
        const string Swipe = "swipe 100 320 860 320", Won = "恭喜您获得一次抽奖机会!", Lost = "您没有杀够10只死灵,请继续努力!";
        /// <summary>
        /// Started as a field initializer, so it runs before the constructor. xUnit makes a new
        /// instance for each test method, so each test has its own server, stopped in Dispose.
        /// </summary>
        readonly ReplacementServer server = ReplacementServer.Start();
        /// <summary>
        /// Build replaces scene and host, so after a second Launch in one test they refer to the
        /// new scene.
        /// </summary>
        SceneBuilder scene;
        Host host;

        public GameJobsTests()
        {
            // The draw request and the share posts counted in server.Posts both go through this
            // proxy.
            server.UseAsWebProxy();
            // The field is static, so an earlier test's draw answer would otherwise stay visible
            // to the next test's Split and parse.
            NetInfoMessage.netInfoMessage = string.Empty;
        }

        public void Dispose()
        {
            server.Stop();
        }

        // A first launch with an empty data folder; the help panel it opens is tapped shut unless kept.
        void Launch(bool keepHelp = false)
        {
            // FirstLaunchOpensHelpOnce skips this step and instead restores persistentDataPath by
            // hand, so that a second Build sees the first launch's data.
            Fresh.Scene();
            Build();
            if (!keepHelp)
                Do("click Panel help");
        }

        void Build()
        {
            // Pointing the scene at server.Url plus "lottery" sends its draw requests to the
            // replacement server.
            scene = new SceneBuilder().Build(server.Url + "lottery");
            host = new Host(scene);
        }

        void Do(params string[] lines)
        {
            // Commands are passed one at a time in the given order.
            foreach (string line in lines)
                host.Execute(line);
        }

        /// <summary>
        /// Show is called again on every read, so a local copy, as in
        /// IntroRunsFromCentredMarkerToRound, checks a single moment.
        /// </summary>
        string Shown => host.Show();

        /// <summary>
        /// An object counts as open when GameObject.Find returns one by that name.
        /// </summary>
        static bool Open(string name) => GameObject.Find(name) != null;

        /// <summary>
        /// Takes the first UILabel in the window's children. If the window is not found, the member
        /// access on null throws.
        /// </summary>
        static string Label(string window) => GameObject.Find(window).GetComponentInChildren<UILabel>().text;

        // Waits in steps until the object is open, for at most the given time.
        void WaitFor(string name, float seconds)
        {
            // Waits in 0.1 s steps, so 25 seconds allows at most 250 waits, and stops early once
            // the object opens. A timeout returns silently, so callers assert afterwards.
            for (float t = 0; t < seconds && !Open(name); t += 0.1f)
                Do("wait 0.1");
        }

        // The marker centred, the tap, then the intro until the round takes over.
        void Intro()
        {
            // 480,320 is the centred position; LogoFollowsTheMarker shows that 100,100 does not
            // start the intro. The loop is capped at 150 × 0.1 s = 15 s of waiting for
            // npc.enabled.
            Do("track found 480 320", "tap 480 320");
            for (int i = 0; i < 150 && !scene.npc.enabled; i++)
                Do("wait 0.1");
        }

        // A round up to its result pop-up, swiping across the ghost paths or not.
        void Round(bool slash)
        {
            // Each pass is a swipe or 0.16 s of waiting, then 0.9 s, for at most 60 passes.
            // Without slashing that is a cap of about 60 × 1.06 = 63.6 s.
            for (int i = 0; i < 60 && !Open("a popWindowName"); i++)
                Do(slash ? Swipe : "wait 0.16", "wait 0.9");
        }

        // Opens a lottery panel, spins, and waits for the prize pop-up.
        void Draw()
        {
            Do("click Button lottery", "click Button start draw");
            WaitFor("LotteryPopWindow", 25);
        }

        [Fact]
        public void FirstLaunchOpensHelpOnce()
        {
            Launch(keepHelp: true);
            Assert.Contains("Help page 1", Shown);
            Assert.DoesNotContain("Logo: ", Shown);
            Assert.False(scene.wpc.enabled);

            // Engine.Reset is followed by restoring persistentDataPath, so the second Build finds
            // the first launch's data and does not open help again.
            string data = Application.persistentDataPath;
            Engine.Reset();
            Application.persistentDataPath = data;
            Build();
            Assert.False(Open("Panel help"));
            Assert.Contains("Logo: logo lost", Shown);
            Assert.True(scene.wpc.enabled);
        }

        [Fact]
        public void HelpPanelTurnsPagesAndClosesOnTap()
        {
            Launch(keepHelp: true);
            Globe globe = GameObject.Find("Panel help").GetComponent<Globe>();
            // Records the page dot's x on page 0. A drag of -100 moves to page 1 and shifts the
            // dot right; +100 returns, and the x is compared to 3 decimals.
            float dot = globe.point.transform.position.x;
            Do("drag Panel help -100");
            Assert.Equal(1, globe.list_currentIndex);
            Assert.True(globe.point.transform.position.x > dot);
            Do("drag Panel help 100");
            Assert.Equal(0, globe.list_currentIndex);
            Assert.Equal(dot, globe.point.transform.position.x, 3);

            Do("click Panel help");
            Assert.False(Open("Panel help"));
            Assert.True(scene.wpc.enabled);
            Do("click Button help");
            Assert.Contains("Help dot", Shown);
        }

        [Fact]
        public void WaitingButtonsOpenHelpAndCollection()
        {
            Launch();
            // In these tests, a tap at 120,120 reaches the help button and one at 840,120 the
            // collection button.
            Do("tap 120 120");
            Assert.True(Open("Panel help"));
            Assert.False(scene.wpc.enabled);
            Do("click Panel help", "tap 840 120");
            Assert.True(Open("Panel Collect"));
            Assert.Contains("Button close collect", Shown);
            Assert.False(scene.wpc.enabled);

            // A finger that lifts before the button's own leaves that touch to end the tap.
            Do("click Button close collect");
            // Finger 0 lies away from the button and finger 1 on it. Over four steps the fingers
            // go: both down, finger 0 ended while finger 1 stays, finger 1 ended, then no touches.
            // Help opens only if the tap is read from finger 1's own end.
            Touch other = new Touch { fingerId = 0, position = new Vector2(480, 500) };
            Touch help = new Touch { fingerId = 1, position = new Vector2(120, 120) };
            Input.SetTouches(other, help);
            Engine.Step();
            other.phase = TouchPhase.Ended;
            help.phase = TouchPhase.Stationary;
            Input.SetTouches(other, help);
            Engine.Step();
            help.phase = TouchPhase.Ended;
            Input.SetTouches(help);
            Engine.Step();
            Input.SetTouches();
            Engine.Step();
            Assert.True(Open("Panel help"));
        }

        [Fact]
        public void LogoFollowsTheMarker()
        {
            Launch();
            Assert.Contains("Logo: logo lost", Shown);
            // 100,100 is off centre, so the logo is shown as found but wpc.playing stays false.
            Do("track found 100 100", "wait 1");
            Assert.Contains("Logo: logo found", Shown);
            // Off the centre, the intro does not start.
            Assert.False(scene.wpc.playing);
            Do("track lost");
            Assert.Contains("Logo: logo lost", Shown);
        }

        [Fact]
        public void IntroRunsFromCentredMarkerToRound()
        {
            Launch();
            Do("track found 480 320", "wait 1");
            string s = Shown;
            Assert.Contains("Tap to start", s);
            Assert.Contains("Main plane", s);
            Assert.DoesNotContain("Waiting button", s);
            Assert.DoesNotContain("Logo: ", s);

            // Timed from the tap: the model head shows by 0.5 s and the speech by 2 s. By 8 s the
            // model is gone, wpc is off and npc is on.
            Do("tap 480 320", "wait 0.5");
            Assert.DoesNotContain("Tap to start", Shown);
            Assert.Contains("Model head", Shown);
            Do("wait 1.5");
            Assert.Contains("Speech: speech", Shown);
            Do("wait 6");
            Assert.DoesNotContain("Model", Shown);
            Assert.False(scene.wpc.enabled);
            Assert.True(scene.npc.enabled);
        }

        [Fact]
        public void RoundCountsDownSlashesAndShowsResult()
        {
            Launch();
            Intro();
            Do("wait 0.5");
            // The checks are one second apart. "Countdown\n" matches the bare countdown entry
            // shown before the first count.
            foreach (string c in new[] { "Countdown\n", "Countdown: count 3", "Countdown: count 2", "Countdown: count 1", "Countdown: start" })
            {
                Assert.Contains(c, Shown);
                Do("wait 1");
            }
            Assert.DoesNotContain("Countdown", Shown);
            // The tens digit of the timer reads 2 once the countdown is over.
            Assert.Contains("Time tens: 2", Shown);
            Assert.Contains(" body", Shown);

            // Left alone, the ghosts escape at their paths' end to the pool and come back, uncounted.
            bool pooled = false;
            // 250 waits of 0.02 s cover 5 s. At each step the loop records whether any ghost is
            // parented under idlePool.
            for (int i = 0; i < 250; i++)
            {
                Do("wait 0.02");
                pooled |= Array.Exists(scene.gp.ghosts, g => g.transform.parent == scene.gp.idlePool.transform);
            }
            Assert.True(pooled);
            Assert.Equal(0, scene.gp.killed);
            Assert.Contains(" body", Shown);

            // The blood effect exists right after the swipe, but kills are only read after a
            // further 1.5 s.
            Do(Swipe);
            Assert.NotEmpty(UnityEngine.Object.FindObjectsOfType(typeof(BloodToScreen)));
            Do("wait 1.5");
            Assert.True(scene.gp.killed > 0);
            // Only the ones digit is shown, for example 13 kills gives "Kills ones: 3".
            Assert.Contains("Kills ones: " + scene.gp.killed % 10, Shown);

            // Slashing until the pop-up opens must reach at least 10 kills and show Won. The
            // timer's ones digit then reads 0.
            Round(slash: true);
            Assert.True(scene.gp.killed >= 10);
            Assert.Equal(Won, Label("a popWindowName"));
            Assert.Contains("Time ones: 0", Shown);
        }

        [Fact]
        public void PitcherRestartedMidRoundQueuesEachGhostOnceAndKeepsItsPaths()
        {
            Launch();
            Intro();
            Do("wait 6", Swipe);
            GhostPitcher gp = scene.gp;
            // Fresh.Private reads the private field readyingGhosts by name. This list is checked
            // after every step.
            System.Collections.ArrayList queued = (System.Collections.ArrayList)Fresh.Private(gp, "readyingGhosts");
            for (int i = 0; i < 100; i++)
            {
                // Stopped and started again while ghosts die and wait in the queue.
                if (i < 2)
                {
                    // The component is toggled off and on during the first two steps only, while
                    // ghosts are dying and queued.
                    gp.enabled = false;
                    gp.enabled = true;
                }
                Engine.Step();
                // A set built from the queue having the queue's size means no ghost appears twice.
                Assert.Equal(queued.Count, new System.Collections.Generic.HashSet<object>(queued.ToArray()).Count);
                int flying = Array.FindAll(gp.ghosts, g => g.state == GhostTarget.State.Occupy).Length;
                // Paths in Occupy must never outnumber ghosts in Occupy, so the restart keeps no
                // path held by a ghost that is not flying.
                Assert.True(Array.FindAll(gp.paths, p => p.state == GhostPath.State.Occupy).Length <= flying);
            }
        }

        [Fact]
        public void ClosingAWonResultOpensTheLottery()
        {
            Launch();
            Intro();
            Round(slash: true);
            Do("click Button close result");
            Assert.False(Open("a popWindowName"));
            // Closing a won result opens the lottery without turning npc or wpc back on.
            Assert.True(Open("Panel lottery"));
            Assert.False(scene.npc.enabled);
            Assert.DoesNotContain("Kills", Shown);
            Assert.False(scene.wpc.enabled);
        }

        [Fact]
        public void DrawStopsOnThePrizeAndStoresIt()
        {
            Launch();
            Draw();
            // The server's answer is comma-separated: "0", a prize type from 1 to 5, then a code.
            // The type picks a name from the five-entry array at index type − 1.
            string[] answer = NetInfoMessage.netInfoMessage.Split(',');
            Assert.Equal("0", answer[0]);
            int type = int.Parse(answer[1]);
            string label = Label("LotteryPopWindow");
            Assert.Contains(new[] { "IPhone5", "Q币10枚", "春丽变身卡", "黄渤特权礼包", "新手礼包" }[type - 1], label);
            Assert.Contains(answer[2], label);
            // Exactly one prize is stored, holding the answer's type and code.
            var stored = AwardItemController.Instance().GetAwardItemsDate();
            Assert.Equal(answer[1], Assert.Single(stored).Value.ItemType);
            Assert.Equal(answer[2], stored[0].Value.Description);

            SpinRoundPanel wheel = GameObject.Find("Wheel").GetComponent<SpinRoundPanel>();
            Assert.Equal(0, wheel.rotationsPerSecond.z);
            // Sector formula: type 1 gives (0 − 30 + 360) % 360 = 330, type 3 gives 90. The wheel
            // must stop 0 to 55 degrees past it; for example, an angle of 10 with type 1 gives (10
            // − 330 + 360) % 360 = 40.
            float sector = ((type - 1) * 60 - 30 + 360) % 360;
            Assert.InRange((wheel.transform.localEulerAngles.z - sector + 360) % 360, 0, 55);

            // Three draws a day: the fourth is refused.
            for (int i = 0; i < 3; i++)
            {
                Do("click Button close lottery");
                Draw();
            }
            Assert.StartsWith("您今天已经抽奖三次了", Label("LotteryPopWindow"));
        }

        [Fact]
        public void ClosingTheDrawOpensSharingOrTheWaitingScreen()
        {
            Launch();
            Draw();
            Do("click Button close lottery pop");
            Assert.False(Open("Panel lottery"));
            Assert.False(Open("LotteryPopWindow"));
            Assert.Contains("Button sina", Shown);

            // Sharing off: the waiting screen, which the help panel had turned off, comes back.
            Launch(keepHelp: true);
            // With sharing switched off, closing the prize pop-up leaves Panel sns closed and
            // turns wpc back on.
            scene.sns.isEnableSNS = false;
            Draw();
            Do("click Button close lottery pop");
            Assert.False(Open("Panel sns"));
            Assert.True(scene.wpc.enabled);
            Do("click Button lottery", "click Button close lottery");
            Assert.False(Open("Panel lottery"));
        }

        [Fact]
        public void SharingPostsAndShowsTheResult()
        {
            // With the help panel open, the waiting screen is off until the share panel closes.
            Launch(keepHelp: true);
            Do("click Button sns", "click Button sina", "wait 0.2");
            Assert.Equal("分享成功!", Label("SnsPopWindow"));
            Do("click Button close sns pop", "click Button sina", "wait 0.2");
            Assert.Equal("分享成功!", Label("SnsPopWindow"));
            Do("click Button close sns pop", "click Button renren", "wait 0.2");
            Assert.Equal("分享成功!", Label("SnsPopWindow"));
            // Three successful shares, one post each.
            Assert.Equal(3, server.Posts.Count);
            Do("click Button close sns pop");
            Assert.False(Open("SnsPopWindow"));

            // Console output is captured only around the denied share and is restored before the
            // asserts.
            TextWriter console = Console.Out;
            var printed = new StringWriter();
            Console.SetOut(printed);
            // With this button switched off, the share is refused: no pop-up opens and the post
            // count stays at 3.
            scene.sns.EnableSinaButton = false;
            Do("click Button tencent", "click Button sina", "wait 0.2");
            Console.SetOut(console);
            Assert.Contains("QQ client received: " + scene.sns.shareText, printed.ToString());
            Assert.Contains("Deny share to sina", printed.ToString());
            Assert.False(Open("SnsPopWindow"));
            Assert.Equal(3, server.Posts.Count);

            Do("click Button close sns");
            Assert.False(Open("Panel sns"));
            Assert.True(scene.wpc.enabled);
        }

        [Fact]
        public void CollectionListsOpensAndDeletesPrizes()
        {
            Launch();
            // Stored directly as type and code. Types 1 and 5 are listed under the first and fifth
            // prize names.
            AwardItemController.Instance().AddDates("1", "CODE-ONE");
            AwardItemController.Instance().AddDates("5", "CODE-FIVE");
            Do("tap 840 120");
            Assert.Contains("item0: IPhone5", Shown);
            Assert.Contains("item1: 新手礼包", Shown);

            Do("click item0");
            // The prize text and the code are separated by \r\n.
            Assert.Equal("恭喜您获得IPhone5一部！\r\nCODE-ONE", Label("CollectPopWindow"));
            // Deleting the first item leaves CODE-FIVE as the only entry, and the list is
            // renumbered so it becomes item0.
            Do("click Button delete item");
            Assert.False(Open("CollectPopWindow"));
            Assert.Equal("CODE-FIVE", Assert.Single(AwardItemController.Instance().GetAwardItemsDate()).Value.Description);
            Assert.Contains("item0: 新手礼包", Shown);
            Assert.DoesNotContain("item1", Shown);

            Do("click item0", "click Button close collect pop");
            Assert.False(Open("CollectPopWindow"));
            Do("click Button close collect");
            Assert.False(Open("Panel Collect"));
            Assert.True(scene.wpc.enabled);
            Do("click Button collect");
            Assert.Contains("item0: 新手礼包", Shown);
        }

        [Fact]
        public void QuitDialogQuitsOrCloses()
        {
            Launch();
            Do("click Button quit");
            Assert.Contains("Quit label", Shown);
            Assert.False(scene.wpc.enabled);
            Do("click Button quit no");
            Assert.False(Open("QuitPopWindow"));
            Assert.True(scene.wpc.enabled);
            Do("click Button quit", "click Button quit yes");
            // Confirming the quit dialog sets Engine.quit.
            Assert.True(Engine.quit);
        }

        [Fact]
        public void ButtonsAreIgnoredWhileTheWaitingScreenIsOff()
        {
            Launch(keepHelp: true);
            // While help is open, both button taps are ignored: the collection does not open and
            // the count of Move objects stays at one.
            Do("tap 840 120", "tap 120 120");
            Assert.False(Open("Panel Collect"));
            Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(Move)));
        }

        [Fact]
        public void DragTurnsAPageWithinBoundsAndKeepsHelpOpen()
        {
            Launch(keepHelp: true);
            Globe globe = GameObject.Find("Panel help").GetComponent<Globe>();
            // Dragging back on the first page leaves the index at 0.
            Do("drag Panel help 100");
            Assert.Equal(0, globe.list_currentIndex);
            // Four forward drags bring the index to list_count, and help stays open with wpc off;
            // only a tap closes it.
            for (int i = 0; i < 4; i++)
                Do("drag Panel help -100");
            Assert.Equal(globe.list_count, globe.list_currentIndex);
            Assert.True(Open("Panel help"));
            Assert.False(scene.wpc.enabled);
            Do("click Panel help");
            Assert.False(Open("Panel help"));
            Assert.True(scene.wpc.enabled);
        }

        [Fact]
        public void FewerThanTenKillsGiveNoDraw()
        {
            Launch();
            Intro();
            // Without slashing no ghost is killed, so the Lost text shows and closing it returns
            // to wpc without a lottery.
            Round(slash: false);
            Assert.Equal(0, scene.gp.killed);
            Assert.Equal(Lost, Label("a popWindowName"));
            Do("click Button close result");
            Assert.False(Open("Panel lottery"));
            Assert.True(scene.wpc.enabled);
            Assert.False(scene.npc.enabled);
        }

        [Fact]
        public void OneButtonSpinsOnce()
        {
            Launch();
            // A second click during the spin must not restart it, and the button shows no pressed
            // sprite.
            Do("click Button lottery", "click Button start draw", "wait 1", "click Button start draw");
            UIImageButton button = GameObject.Find("Button start draw").GetComponent<UIImageButton>();
            Assert.Equal(button.normalSprite, button.pressedSprite);
            WaitFor("LotteryPopWindow", 25);
            // A click after the prize is shown leaves the wheel stopped, with one prize pop-up and
            // one stored prize.
            Do("click Button start draw", "wait 3");
            Assert.Equal(0, GameObject.Find("Wheel").GetComponent<SpinRoundPanel>().rotationsPerSecond.z);
            Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(closeLotteryPopWindow)));
            Assert.Single(AwardItemController.Instance().GetAwardItemsDate());
        }

        [Fact]
        public void QuitDialogOverAPanelLeavesTheWaitingScreenOff()
        {
            Launch();
            // Opening and refusing the quit dialog over the collection leaves that panel open and
            // wpc off.
            Do("click Button collect", "click Button quit", "click Button quit no");
            Assert.False(Open("QuitPopWindow"));
            Assert.True(Open("Panel Collect"));
            Assert.False(scene.wpc.enabled);
        }
    }
}
