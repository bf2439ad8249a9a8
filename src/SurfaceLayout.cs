/*
 * Abstract surface element holding child items and points, built by Init from the subclass hooks.
 * Show and Hide set isShowing before calling their hooks. A subclass marks a pending selection
 * with isWaitingEnter plus selectedID or selectedName, and GetItemEnter consumes it.
 */
using UnityEngine;

public abstract class SurfaceLayout : SurfaceItem {
    protected SurfaceItem[] items;
    protected SurfacePoint[] points;
    protected bool isWaitingEnter = false;
    protected string selectedName = string.Empty;
    protected int selectedID = -65535;

    protected abstract SurfaceItem[] OnInitItems();
    protected abstract SurfacePoint[] OnInitPoints();

    public void Init()
    {
        //初始化项目。
        items = OnInitItems();
        //初始化方块。
        points = OnInitPoints();
    }

    bool _isShowing = false;
    public bool isShowing { get { return _isShowing; } protected set { _isShowing = value; } }
    public void Show()
    {
        isShowing = true;
        OnShow();
    }
    public void Hide()
    {
        isShowing = false;
        OnHide();
    }
    protected abstract void OnShow();
    protected abstract void OnHide();
    
    /// <summary>
    /// Returns true once per pending selection: the flag is cleared before OnEnter, so a repeat
    /// call with the same id returns false.
    /// </summary>
    public bool GetItemEnter(int id)
    {
        if (isWaitingEnter && selectedID == id)
        {
            isWaitingEnter = false;
            OnEnter();
            return true;
        }
        return false;
    }
    public bool GetItemEnter(string name)
    {
        if (isWaitingEnter && selectedName.Equals(name))
        {
            isWaitingEnter = false;
            OnEnter();
            return true;
        }
        return false;
    }
    protected abstract void OnEnter();
}
