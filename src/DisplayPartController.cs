using UnityEngine;

/// <summary>
/// Back-button screen; pressing back re-enables the waiting screen and turns itself off.
/// </summary>
public class DisplayPartController : MonoBehaviour,SurfaceListener
{
    public WaittingPartController wpc;
    public SurfaceItem back;//返回按键
    public GUITexture dp;//图片纹理提示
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
    /// The button and hint texture follow this component's enabled state.
    /// </summary>
    void OnEnable()
    {
        back.enabled = true;
        dp.enabled = true;
    }
    void OnDisable()
    {
        back.enabled = false;
        dp.enabled = false;
    }
    public void OnSurfaceEvent(SurfaceItem si)
    {
        //开启待机界面
        wpc.enabled = true;
        //关闭本界面
        this.enabled = false;
    }
}
