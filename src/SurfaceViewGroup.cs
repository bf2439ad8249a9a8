using UnityEngine;

/// <summary>
/// Holds a list of UI items and has no behaviour of its own.
/// </summary>
public class SurfaceViewGroup : MonoBehaviour
{

    /// <summary>
    /// 包含UI界面项
    /// </summary>
    public SurfaceItem[] viewItem;
	// Use this for initialization
	void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}
