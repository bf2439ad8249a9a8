// Builds the scene that the game's Unity scene file would hold, from the scripts of src/ and the stand-ins. The
// inspector's values are set in code under an inactive root, which is then activated, as a scene load wakes it;
// prefabs are templates under the inactive "Prefabs". Missing art is a blank texture with a name.
using UnityEngine;

/// <summary>
/// Its public fields are what Host drives: root for Show, input to queue clicks, and tb with
/// arCamera to place the marker and report its status.
/// </summary>
public class SceneBuilder
{
    /// <summary>Where the three ghost paths stand on the screen (they do not move here).</summary>
    public static readonly Vector2[] GhostPoints = { new Vector2(240, 320), new Vector2(480, 320), new Vector2(720, 320) };
    /// <summary>The centres of the waiting screen's help (itemID 1) and collection (itemID 2) buttons.</summary>
    public static readonly Vector2 HelpButton = new Vector2(120, 120), CollectButton = new Vector2(840, 120);
    /// <summary>How far in front of the camera the marker and the ghost paths stand.</summary>
    public const float Depth = 10;

    /// <summary>
    /// Parent of every scene object; it stays inactive until the end of Build, so no script wakes
    /// before all its fields are set.
    /// </summary>
    public GameObject root;
    public Camera arCamera;
    public ShareToSNS sns;
    public TrackableBehaviour tb;
    public WaittingPartController wpc;
    public NinjaPartController npc;
    public GhostPitcher gp;
    /// <summary>
    /// The HostInput on UI Root; Host.Frame queues actions here, and they run in its Update.
    /// </summary>
    public HostInput input;

    /// <summary>
    /// Kept inactive and outside root, so the templates under it never wake; the opener scripts get
    /// them as their panel fields.
    /// </summary>
    GameObject prefabs;
    /// <summary>
    /// Main must match the waiting part's object name, because openQuitPopWindow finds that object
    /// with GameObject.Find(main); Anchor is passed by name to the close scripts and matches the
    /// anchor object built below.
    /// </summary>
    const string Main = "1_WaittingPart", Anchor = "Anchor Collect";

    /// <summary>Builds and wakes the scene, then runs its first frame.</summary>
    public SceneBuilder Build(string lotteryUrl)
    {
        // Root is made inactive before anything is added to it, so components do not wake one by
        // one as they are added.
        root = new GameObject("Scene");
        root.SetActive(false);
        prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);

        GameObject cam = Obj("ARCamera", root);
        // The camera is tagged MainCamera so that any lookup of the main camera finds this one.
        cam.tag = "MainCamera";
        arCamera = cam.AddComponent<Camera>();
        sns = cam.AddComponent<ShareToSNS>();
        sns.shareText = "我斩杀了好多死灵,快来一起玩吧!";
        sns.sharePicName = "share";
        sns.lotteryUrl = lotteryUrl;
        var tester = cam.AddComponent<ScreenFingerRayTester>();
        tester.testCamera = arCamera;
        // This tag matches the ghost tag that Ghost gives each ghost object.
        tester.testTag = "ghost";
        // The trail is a child of the camera; it is handed to the TouchTrail built below.
        GameObject trail = Obj("Trail", cam);

        GameObject ui = Obj("UI Root", root);
        GameObject anchor = Obj(Anchor, ui);
        input = ui.AddComponent<HostInput>();

        // Prefabs, each built by what it opens.
        GameObject help = HelpPanel();
        // The share panel is built before the lottery panel because the lottery pop's close button
        // needs it as snsPlane.
        GameObject sharePanel = SnsPanel();
        GameObject lottery = LotteryPanel(sharePanel);
        GameObject collect = CollectPanel();
        GameObject quit = QuitDialog();
        // This template becomes NinjaPartController's panel below; its close button gets the
        // lottery panel as snsPlane.
        GameObject result = Obj("Result pop window", prefabs);
        Label("Result label", result, "");
        var closeResult = Button<CloseCatch>("Button close result", result, "确定");
        closeResult.anchorName = Anchor;
        closeResult.snsPlane = lottery;

        // Each opener button sits directly on UI Root and is given its template and the anchor.
        var openHelp = Button<openHelpPanel>("Button help", ui, "帮助");
        openHelp.panel = help;
        openHelp.anchor = anchor;
        var openCollect = Button<openCollectPanel>("Button collect", ui, "图鉴");
        openCollect.panelCollect = collect;
        openCollect.anchorCollect = anchor;
        var openLottery = Button<openLotteryPanel>("Button lottery", ui, "抽奖");
        openLottery.panel = lottery;
        openLottery.anchor = anchor;
        var openSns = Button<openSnsPanel>("Button sns", ui, "分享");
        openSns.panel = sharePanel;
        openSns.anchor = anchor;
        var openQuit = Button<openQuitPopWindow>("Button quit", ui, "退出");
        openQuit.panel = quit;
        openQuit.anchor = anchor;

        // 1_WaittingPart: the start screen and its intro.
        GameObject waiting = Obj(Main, root);
        wpc = waiting.AddComponent<WaittingPartController>();
        var first = waiting.AddComponent<FirstStartController>();
        first.panel = help;
        first.anchor = anchor;
        first.main = Main;
        // The help button's inset is centred on HelpButton, giving (40, 40, 160, 160), so a tap at
        // (120, 120) lands on it.
        wpc.leftButton = SurfaceButton("Waiting button help", "help button", waiting, 1, HelpButton);
        wpc.rightButton = SurfaceButton("Waiting button collect", "collect button", waiting, 2, CollectButton);
        // The same TrackableBehaviour is also kept in tb, so Host's track command can move it and
        // report its status.
        tb = wpc.tb = Obj("Marker", waiting).AddComponent<TrackableBehaviour>();
        wpc.logo = Obj("Logo", waiting).AddComponent<ResizeUI>();
        // On a 960 by 640 screen, ResizeUI draws this logo at x 288, y 32, with size 384 by 128.
        wpc.logo.groupRect = new Rect(0.3f, 0.05f, 0.4f, 0.2f);
        wpc.logo01Found = Tex("logo found");
        wpc.logo02Lost = Tex("logo lost");
        wpc.arCamera = arCamera;
        wpc.panel = help;
        wpc.anchor = anchor;
        wpc.panelCollect = collect;

        GameObject flyer = Obj("Fly player", waiting);
        var fly = wpc.fly = flyer.AddComponent<FlyToPointPlayer>();
        fly.start = Obj("Fly start", flyer, new Vector3(4, -3, 8)).transform;
        fly.perspeekpoint = Obj("Fly peek", flyer, new Vector3(0, 0, 6)).transform;
        fly.speekpoint = Obj("Fly speak", flyer, new Vector3(0, -1, 5)).transform;
        fly.target = Art("Model", flyer, false);
        fly.head = Art("Model head", fly.target, false).transform;
        fly.anime = Anime(fly.target, ("fly", 1f), ("turn", 0.5f), ("idle", 1f));
        // These three names must match clip names that Anime added to the model just above.
        fly.aname = "fly";
        fly.ganame = "turn";
        fly.gfname = "idle";
        GameObject speech = Obj("Speech", waiting);
        // Both fly and wpc hold this one shuohua.
        var shuo = fly.shuo = wpc.shuo = speech.AddComponent<shuohua>();
        shuo.ui = speech.AddComponent<ResizeUI>();
        // It starts off, so it is neither drawn nor listed by Host.Show until it is enabled.
        shuo.ui.enabled = false;
        shuo.ui.groupRect = new Rect(0.1f, 0.6f, 0.8f, 0.3f);
        shuo.textures = new[] { Tex("speech 1"), Tex("speech 2"), Tex("speech 3") };
        var flash = fly.sf = Obj("Flash", waiting).AddComponent<ScreenFlash>();
        flash.ttt = Tex("flash");
        flash.groupRect = new Rect(0, 0, 1, 1);
        wpc.logoMesh = Art("Logo mesh", waiting, true);
        wpc.logoBomb = Art("Logo bomb", waiting, false);
        // wpc.aaaaaaaa gets the one-second bomb clip on logoBomb.
        wpc.aaaaaaaa = Anime(wpc.logoBomb, ("bomb", 1f));
        wpc.tts = Art("Tap to start", wpc.logoBomb, false).AddComponent<TapTostart>();
        wpc.mainplane = Art("Main plane", waiting, false);

        // 2_NinjaPart: the ghost round, off until the intro ends.
        GameObject ninja = Obj("2_NinjaPart", root);
        npc = ninja.AddComponent<NinjaPartController>();
        npc.enabled = false;
        npc.w = wpc;
        npc.panel = result;
        npc.anchor = anchor;
        // The two parts reference each other: npc.w points to wpc and wpc.npc points to npc.
        wpc.npc = npc;
        npc.killUI = Counter("Kills", ninja, 0.9f);
        npc.timeUI = Counter("Time", ninja, 0.8f);
        // The countdown ResizeUI and the five textures below are shared objects, so both
        // controllers see the same ones.
        npc.startUI = wpc.startUI = Obj("Countdown", ninja).AddComponent<ResizeUI>();
        npc.startUI.enabled = false;
        npc.startUI.groupRect = new Rect(0.35f, 0.35f, 0.3f, 0.3f);
        npc.t3 = wpc.t3 = Tex("count 3");
        npc.t2 = wpc.t2 = Tex("count 2");
        npc.t1 = wpc.t1 = Tex("count 1");
        npc.tstart = wpc.tstart = Tex("start");
        npc.ttimeout = wpc.ttimeout = Tex("timeout");
        npc.tt = ninja.AddComponent<TouchTrail>();
        npc.tt.enabled = false;
        npc.tt.trail = trail;
        npc.tt.c = arCamera;
        GameObject pitcher = Obj("Ghost pitcher", ninja);
        gp = npc.gp = pitcher.AddComponent<GhostPitcher>();
        gp.enabled = false;
        // The pool sits at local z -100 under the pitcher; each ghost starts as a child of it and
        // also gets it back as idlePool.
        gp.idlePool = Obj("Ghost pool", pitcher, new Vector3(0, 0, -100));
        GameObject blood = Obj("Blood", prefabs);
        var splat = blood.AddComponent<BloodToScreen>();
        // The blood textures are 128 pixels rather than the default 64.
        splat.blood = new[] { Tex("blood 1", 128), Tex("blood 2", 128) };
        splat.scale = 1;
        gp.ghosts = new GhostTarget[3];
        gp.paths = new GhostPath[3];
        // Index i ties ghost i, path i and GhostPoints[i] together; this loop builds three of
        // each.
        for (int i = 0; i < 3; i++)
        {
            gp.ghosts[i] = Ghost("Ghost " + (i + 1), gp.idlePool, blood);
            // Pitcher, ninja and root all sit at the origin, so this local position is also the
            // world position: path 1 ends up where screen point (240, 320) lies, 10 units from the
            // camera.
            GameObject path = Obj("Ghost path " + (i + 1), pitcher,
                arCamera.ScreenToWorldPoint(new Vector3(GhostPoints[i].x, GhostPoints[i].y, Depth)));
            gp.paths[i] = path.AddComponent<GhostPath>();
            gp.paths[i].anime = Anime(path, ("path", 4f));
            gp.paths[i].animename = "path";
        }

        // Activating root wakes every script at once, as a scene load does, and the Step runs the
        // first frame before Build returns.
        root.SetActive(true);
        Engine.Step();
        return this;
    }

    /// <summary>
    /// Builds one ghost under the pool: it gets the ghost tag, a collider, a RaycastTarget, hidden
    /// body and bomb art, and clip names that match the clips Anime adds.
    /// </summary>
    GhostTarget Ghost(string name, GameObject pool, GameObject blood)
    {
        GameObject g = Obj(name, pool);
        g.tag = "ghost";
        g.AddComponent<Collider>().radius = 0.8f;
        var ghost = g.AddComponent<GhostTarget>();
        ghost.raycastTarget = g.AddComponent<RaycastTarget>();
        ghost.idlePool = pool;
        ghost.blood = blood;
        ghost.ghostBody = Art(name + " body", g, false);
        ghost.ghostAnime = Anime(ghost.ghostBody, ("fly", 1f), ("tobomb", 0.3f));
        ghost.flyName = "fly";
        ghost.tobombName = "tobomb";
        ghost.bombBody = Art(name + " bomb", g, false);
        ghost.bombAnime = Anime(ghost.bombBody, ("bomb", 0.5f));
        ghost.bombname = "bomb";
        GameObject particles = Obj(name + " particles", g);
        ghost.ps1 = particles.AddComponent<ParticleSystem>();
        ghost.ps2 = particles.AddComponent<ParticleSystem>();
        ghost.ps3 = particles.AddComponent<ParticleSystem>();
        return ghost;
    }

    /// <summary>
    /// The pages are spaced 960 apart, at x 0, 960 and 1920; list_count is 2, one less than the
    /// page count, and list_offset matches that spacing.
    /// </summary>
    GameObject HelpPanel()
    {
        GameObject panel = Obj("Help panel", prefabs);
        var globe = panel.AddComponent<Globe>();
        var move = panel.AddComponent<Move>();
        move.globe = globe;
        move.isClickToCloseHelp = true;
        move.main = Main;
        globe.ListPanel = Obj("Help pages", panel);
        for (int i = 0; i < 3; i++)
            Art("Help page " + (i + 1), globe.ListPanel, true).transform.localPosition = new Vector3(i * 960, 0, 0);
        globe.point = Art("Help dot", panel, true);
        globe.list_count = 2;
        globe.list_offset = 960;
        return panel;
    }

    GameObject CollectPanel()
    {
        // The pop window is built first so that each cell can be given it.
        GameObject pop = Obj("Collect pop window", prefabs);
        Label("Collect pop label", pop, "");
        Button<deleteItem>("Button delete item", pop, "删除");
        Button<closeCollectPopWindow>("Button close collect pop", pop, "关闭");

        GameObject panel = Obj("Collect panel", prefabs);
        GameObject grid = Obj("Grid", panel);
        var items = grid.AddComponent<generateItemInGrid>();
        items.grid = grid.AddComponent<UIGrid>();
        items.iphone5 = Cell("Cell iphone5", "IPhone5", pop);
        items.qbi10 = Cell("Cell qbi10", "Q币10枚", pop);
        items.jianxian = Cell("Cell jianxian", "春丽变身卡", pop);
        items.neicejihuoma = Cell("Cell neicejihuoma", "黄渤特权礼包", pop);
        items.xinshoulibao = Cell("Cell xinshoulibao", "新手礼包", pop);
        Button<closeCollectPanel>("Button close collect", panel, "关闭").main = Main;
        return panel;
    }

    /// <summary>
    /// Cells are templates placed under prefabs, not under the grid.
    /// </summary>
    GameObject Cell(string name, string text, GameObject pop)
    {
        var cell = Button<fmzitem>(name, prefabs, text);
        cell.panelPopWindow = pop;
        return cell.gameObject;
    }

    GameObject LotteryPanel(GameObject sharePanel)
    {
        GameObject pop = Obj("Lottery pop window", prefabs);
        Label("Lottery pop label", pop, "");
        var close = Button<closeLotteryPopWindow>("Button close lottery pop", pop, "确定");
        close.anchorName = Anchor;
        close.snsPlane = sharePanel;
        close.windowName = "LotteryPopWindow";
        close.closePanelName = "Panel lottery";

        GameObject panel = Obj("Lottery panel", prefabs);
        GameObject wheel = Art("Wheel", panel, true);
        wheel.AddComponent<SpinRoundPanel>();
        Obj("Lottery pop opener", wheel).AddComponent<openLotteryPopWindow>().panelPopWindow = pop;
        var draw = Button<getLottoryCode>("Button start draw", panel, "开始抽奖");
        draw.roundPanel = wheel;
        // The draw button gets a UIImageButton whose normal sprite is startButtonGray.
        draw.gameObject.AddComponent<UIImageButton>().normalSprite = "startButtonGray";
        Button<closeLotteryPanel>("Button close lottery", panel, "关闭");
        return panel;
    }

    // The result pop-up is kept inside the panel, so its close button's showSNSResult is the open panel's own.
    GameObject SnsPanel()
    {
        GameObject panel = Obj("Sns panel", prefabs);
        var watch = panel.AddComponent<showSNSResult>();
        var opener = panel.AddComponent<openSnsPopWindow>();
        string[] names = { "Button sina", "Button tencent", "Button renren" }, texts = { "新浪微博", "腾讯QQ", "人人网" };
        for (int i = 0; i < 3; i++)
            Button<CallSNS>(names[i], panel, texts[i]).snsType = i + 1;
        Button<closeSnsPanel>("Button close sns", panel, "关闭").mainpart = Main;
        GameObject templates = Obj("Sns templates", panel);
        // Templates is inactive, so the pop inside it does not wake when a copy of the panel
        // opens.
        templates.SetActive(false);
        GameObject pop = opener.panelPopWindow = Obj("Sns pop window", templates);
        Label("Sns pop label", pop, "");
        Button<closeSnsPopWindow>("Button close sns pop", pop, "确定").ssnsr = watch;
        return panel;
    }

    GameObject QuitDialog()
    {
        GameObject dialog = Obj("Quit pop window", prefabs);
        Label("Quit label", dialog, "确定要退出游戏吗?");
        Button<QuitGame>("Button quit yes", dialog, "退出");
        Button<closeQuitPopWindow>("Button quit no", dialog, "取消");
        return dialog;
    }

    SurfaceItem SurfaceButton(string name, string texture, GameObject parent, int id, Vector2 centre)
    {
        var item = Obj(name, parent).AddComponent<SurfaceItem>();
        item.itemID = id;
        item.guiTexture.texture = Tex(texture);
        // The inset is a 160-pixel square centred on centre, running from centre minus 80 to
        // centre plus 80 on each axis.
        item.guiTexture.pixelInset = new Rect(centre.x - 80, centre.y - 80, 160, 160);
        return item;
    }

    // A GUINumberChanger with its own texture and two digit places (places[0] is the ones digit), all off.
    GUINumberChanger Counter(string name, GameObject parent, float y)
    {
        GameObject go = Obj(name, parent, new Vector3(0.05f, y, 0));
        var counter = go.AddComponent<GUINumberChanger>();
        counter.enabled = false;
        var own = go.AddComponent<GUITexture>();
        own.texture = Tex(name.ToLower());
        own.enabled = false;
        // Tens is drawn left of ones (x 64 against 96, each 32 wide), but places lists ones first.
        GUITexture tens = Digit(name + " tens", go, 64), ones = Digit(name + " ones", go, 96);
        counter.places = new[] { ones, tens };
        counter.textures = new Texture2D[10];
        // Texture i is named after the digit i, so a place showing digit d gets the texture named
        // d.
        for (int i = 0; i < 10; i++)
            counter.textures[i] = Tex(i.ToString());
        return counter;
    }

    GUITexture Digit(string name, GameObject parent, float x)
    {
        var digit = Obj(name, parent).AddComponent<GUITexture>();
        digit.pixelInset = new Rect(x, 0, 32, 48);
        digit.enabled = false;
        return digit;
    }

    static GameObject Obj(string name, GameObject parent, Vector3 position = default)
    {
        var go = new GameObject(name);
        go.transform.parent = parent.transform;
        // With the default position, a new object sits at its parent's origin.
        go.transform.localPosition = position;
        return go;
    }

    static GameObject Art(string name, GameObject parent, bool shown)
    {
        GameObject go = Obj(name, parent);
        // The Renderer's enabled flag decides whether Host.Show lists art that has no label or
        // texture.
        go.AddComponent<Renderer>().enabled = shown;
        return go;
    }

    static void Label(string name, GameObject parent, string text)
    {
        Obj(name, parent).AddComponent<UILabel>().text = text;
    }

    // An NGUI button: its label and the script that takes its OnClick.
    static T Button<T>(string name, GameObject parent, string text) where T : MonoBehaviour
    {
        GameObject go = Obj(name, parent);
        go.AddComponent<UILabel>().text = text;
        return go.AddComponent<T>();
    }

    // An Animation with its clips by name and length; a ghost path's clip ends with the AnimeEnd event.
    static Animation Anime(GameObject go, params (string name, float length)[] clips)
    {
        var anime = go.AddComponent<Animation>();
        foreach (var c in clips)
        {
            // A path clip's AnimeEnd event is timed at the clip's length, so it fires as the
            // 4-second clip ends.
            var clip = new AnimationClip { name = c.name, length = c.length };
            if (c.name == "path")
                clip.AddEvent(new AnimationEvent { functionName = "AnimeEnd", time = c.length });
            anime.AddClip(clip, c.name);
        }
        return anime;
    }

    static Texture2D Tex(string name, int size = 64)
    {
        // The texture is blank, and its name is what Host.Show prints for a GUITexture or
        // ResizeUI.
        return new Texture2D(size, size) { name = name };
    }
}
