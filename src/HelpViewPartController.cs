using UnityEngine;

/// <summary>
/// Help screen; pressing back re-enables the waiting screen and turns itself off.
/// </summary>
public class HelpViewPartController : MonoBehaviour,SurfaceListener
{
    public WaittingPartController wpc;
    public SurfaceItem back;//返回按键
    public GUITexture help;//帮助指导
	// Use this for initialization
	void Start ()
    {
        back.AddListener(this);	
	}
	
	// Update is called once per frame
	void Update ()
    {
	}
    /// <summary>
    /// The button and help texture follow this component's enabled state.
    /// </summary>
    void OnEnable()
    {
        back.enabled = true;
        help.enabled = true;
    }
    void OnDisable()
    {
        back.enabled = false;
        help.enabled = false;
    }
    public void OnSurfaceEvent(SurfaceItem si)
    {
        //开启待机界面
        wpc.enabled = true;
        //关闭本界面
        this.enabled = false;
    }
}
