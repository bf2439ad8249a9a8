/*
 * Runs the standby screen of an AR scene. A tracker callback swaps the logo texture and sets
 * isFoundTracker, and while the target is found Update starts GoToNext once it comes near the
 * screen centre. GoToNext plays the intro, waits for TapTostart and then the fly animation to
 * finish, then disables this component and enables the NinjaPartController round. Its two buttons
 * open a help or a collect panel and disable this component.
 */
using UnityEngine;
using System.Collections;

public class WaittingPartController : MonoBehaviour,ITrackableEventHandler,SurfaceListener {
    public SurfaceItem leftButton;//左电子按钮
    public SurfaceItem rightButton;//右电子按钮
    public TrackableBehaviour tb;//标识位置跟踪
    public ResizeUI logo;//logo纹理
    public Texture2D logo01Found;//跟踪标识发现logo纹理
    public Texture2D logo02Lost;//跟踪标识丢失logo纹理
    public Camera arCamera;//ar摄像机
    public NinjaPartController npc;
    /// <summary>
    /// Set only by OnTrackableStateChanged, and Update reads tb.transform only while it is true.
    /// </summary>
    bool isFoundTracker = false;//是否捕捉到自定义标示位置
    /// <summary>
    /// 是否播放
    /// </summary>
    public bool playing = false;//是否播放

    public FlyToPointPlayer fly;//温度计脚本

    void OnEnable()
    {
        
        //放到远处不崩溃
        if(tb) tb.transform.Translate(1999, 1999, 1999);
        leftButton.enabled = true;
        rightButton.enabled = true;
        if(tb) tb.enabled = true;
        logo.enabled = true;
        // Entering standby shows only the logo mesh; the bomb object stays hidden.
        SetRenderer(logoMesh,true);
        SetRenderer(logoBomb,false);

    }
    void OnDisable()
    {        
        if(tb) tb.enabled = false;
        logo.enabled = false;
        SetRenderer(logoMesh,false);
        SetRenderer(logoBomb,false);
    }
    

    void SetRenderer(GameObject go,bool enable)
    {
        // Inactive children are skipped, so their renderers keep their current state.
        Renderer[] renderers = go.GetComponentsInChildren<Renderer>(false);
        foreach(Renderer r in renderers)
            r.enabled = enable;
    }
	void Start ()
    {
        if(tb)
        {
            tb.RegisterTrackableEventHandler(this);
        }
        //监听按钮事件
        leftButton.AddListener(this);
        rightButton.AddListener(this);
        logo.uitex = logo02Lost;
        // Start runs after the first OnEnable, so the round stays off until GoToNext turns it on.
        npc.enabled = false;
    }
    void OnDestroy()
    {
        
    }

    // Update is called once per frame
	void Update ()
    {
        if (isFoundTracker)
        {
           
            // The target is projected to screen pixels and compared with the screen centre; the
            // projected z is the distance from the camera, so it counts toward the 50 limit too.
            // The playing flag keeps the coroutine from starting again each frame.
            if ((Vector3.Distance(new Vector3(Screen.width / 2, Screen.height / 2, 0), arCamera.WorldToScreenPoint(tb.transform.position)) < 50)
                &&playing == false)
            {
                //进入游戏界面
                StartCoroutine("GoToNext");
                playing = true;
            }

            //播放是否有下一个世界
            if(!logoMesh.renderer.enabled 
                && !aaaaaaaa.isPlaying
                && !tts.beginShow)
            {
                // The bomb object is hidden again once the logo mesh is off, the animation has
                // stopped and the tap show has ended.
                SetRenderer(logoBomb, false);

            }
        }
	}
    public ResizeUI startUI;
    public Texture2D t3;
    public Texture2D t2;
    public Texture2D t1;
    public Texture2D tstart;
    public Texture2D ttimeout;
    public Animation aaaaaaaa;
    public TapTostart tts;
    public shuohua shuo;
    public GameObject logoMesh;
    public GameObject logoBomb;

    public GameObject panel;
    public GameObject anchor;

    public GameObject panelCollect;

    public GameObject mainplane;
    IEnumerator GoToNext()
    {
        
        
        leftButton.enabled = false;
        rightButton.enabled = false;

        
        logo.enabled = false;


        
        if(tts.beginShow == false)
        {
            
            tts.beginShow = true;
        }
        mainplane.renderer.enabled = true;
        TapTostart[] tstarts = logoBomb.GetComponentsInChildren<TapTostart>();
        foreach(TapTostart child in tstarts)
        {
            child.beginShow = true;
        }
        // Polls every 0.04 s until something clears tts.beginShow, then starts the fly animation.
        while(tts.beginShow)
        {
            yield return new WaitForSeconds(0.04f);
        }
        fly.PlayFly();

        
        while(fly.isEnd == false)
        {
            yield return new WaitForSeconds(0.5f);
        }
        mainplane.renderer.enabled = false;
        playing = false;
        // Both event handlers return early while this component is disabled, so the buttons and
        // tracker do nothing during the round.
        this.enabled = false;
        //进入下一个游戏场景
        npc.enabled = true;
        playing = false;


    }
    /// <summary>
    /// UI事件监听
    /// </summary>
    /// <param name="si"></param>
    public void OnSurfaceEvent(SurfaceItem si)
    {
        if (!this.enabled)
            return;
        // itemID 1 opens the help panel and 2 the collect panel; other IDs are ignored. Each panel
        // goes under anchor with zero local position and rotation and unit scale, and standby is
        // then disabled.
        if (si.itemID == 1)
        {
            //开启帮助面板
            UnityEngine.Debug.Log("openHelpPanel!");
            
            GameObject popWindow = (GameObject) Instantiate(panel);

            if(popWindow != null)
            {
                popWindow.name = "Panel help";
                popWindow.transform.parent = anchor.transform;

                popWindow.transform.localPosition = new Vector3(0, 0, 0);
                popWindow.transform.localEulerAngles = new Vector3(0, 0, 0);
                popWindow.transform.localScale = new Vector3(1, 1, 1);
            
            
            }
            else
            {
                Debug.Log("Panel help is null");
            }
            this.enabled = false;
        }
        else if (si.itemID == 2)
        {
            //开启图鉴面板
            UnityEngine.Debug.Log("openCollectPanel!");

            GameObject panelCollection = (GameObject)Instantiate(this.panelCollect);
            
            if(panelCollection != null)
            {
                panelCollection.name = "Panel Collect";
                panelCollection.transform.parent = anchor.transform;

                panelCollection.transform.localPosition = new Vector3(0, 0, 0);
                panelCollection.transform.localEulerAngles = new Vector3(0, 0, 0);
                panelCollection.transform.localScale = new Vector3(1, 1, 1);
            
            
            }
            else
            {
                Debug.Log("Panel Collect is null");
            }
            this.enabled = false;
        }
    }
    public void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus)
    {
        if (!this.enabled)
            return;
        //是否捕捉到自定义标示位置
        if (newStatus == TrackableBehaviour.Status.DETECTED || 
            newStatus == TrackableBehaviour.Status.TRACKED)
        {
            //捕捉到在与摄像机正确距离内的自定义标示位置
            logo.uitex = logo01Found;
            // DETECTED or TRACKED counts as found; every other status counts as lost.
            isFoundTracker = true;
        }
        else
        {
            //自定义的标示位置不是在可以捕捉到的最大范围内

            logo.uitex = logo02Lost;
            isFoundTracker = false;
        }
    }
}
