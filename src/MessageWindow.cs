/*
 * Draws a textured message box with IMGUI and a close button that calls back a chosen method.
 * show() enables the component and stores the target, method name and text. Each Update recomputes
 * the window rectangle from the transform and pixelInset, then the inner message rectangle from
 * it. OnGUI draws the window and the message group inside it, and pressing the button disables the
 * window and sends the stored message to the target.
 */
using UnityEngine;

public class MessageWindow : MonoBehaviour {

	
    public Texture2D window;
    public string massage;
    
    Component target;
    string method;
    bool init;
	
	public void show (Component a , string m ,string msg) {
        this.enabled = true;
        this.init = true;
        target = a;
        method = m;
        massage = msg;
	}
    void OnClick()
    {
        this.enabled = false;
        // SendMessage calls the named method on the target's GameObject, so m must name a method
        // found there.
        target.SendMessage(method);
    }
    Rect _windowRect = new Rect();
    Rect _messageRect = new Rect();

    public Rect pixelInset;
    public Vector2 constrainView;
    public Vector2 defauteScreen;
    public bool constrainResize = true;
    void Start()
    {
        LogicRect();
    }
    /// <summary>
    /// 计算窗口的显示矩型
    /// </summary>
    private void LogicRect()
    {
        //b==pixelInset.width 表示缩放系数 y扭曲视野时候拉伸窗口需要的计算公式
        //c==pixelInset.height 表示缩放系数
        float b = 1;
        float c = 1;

        // With constrainResize off both factors stay 1 and pixelInset is used at its own size.
        if (constrainResize)
        {
            if (defauteScreen.x > 0)
            {
                //screen.width/defauate.x = a
                //得出缩放系数 使窗口在不同宽度的屏幕上大小一致
                b = Screen.width / defauteScreen.x;

            }
            if (defauteScreen.y > 0)
            {
                //得出缩放系数 使窗口在不同高度的屏幕上大小一致
                c = Screen.height / defauteScreen.y;

            }
            // Keeping the smaller factor for both axes preserves the window's shape: designed for
            // 1024x768 and shown on 2048x768, b=2 and c=1, so both become 1.
            if (b > c)
            {
                b = c;
            }
            else
            {
                c = b;
            }
            // When both constrainView fractions are set they replace the screen-based factors, and
            // the smaller of the two fitting factors is kept, so the window reaches one requested
            // size without passing the other.
            if (constrainView.x != 0 && constrainView.y != 0)
            {
                //constrainView.x * Screen.width 此对话框需要的宽度
                //pixelInset.width 原本大小的尺寸
                //求出同时满足宽高需求的缩放系数
                b = constrainView.x * Screen.width / pixelInset.width;
                c = constrainView.y * Screen.height / pixelInset.height;
                if (pixelInset.width * c > constrainView.x * Screen.width)
                {

                    c = b;
                }
                else
                {
                    b = c;
                }

            }
            else
            {
                // With only one fraction set, that axis alone decides the scale for both.
                if (constrainView.x != 0)
                {
                    b = constrainView.x * Screen.width / pixelInset.width;
                    c = b;
                }
                if (constrainView.y != 0)
                {
                    c = constrainView.y * Screen.height / pixelInset.height;
                    b = c;
                }

            }
        }
        //Screen.width * transform.lossyScale.x
        //缩放后宽度+Screen.width*transform.lossyScale.x*0.5f
        //缩放后高度+Screen.height*transform.lossyScale.x*0.5f
        _windowRect.x = Screen.width * transform.position.x + pixelInset.x * b
            - Screen.width * transform.lossyScale.x * 0.5f;
        _windowRect.y = Screen.height * transform.position.y + pixelInset.y * c
            - Screen.height * transform.lossyScale.y * 0.5f;
        // Position and lossyScale act as fractions of the screen: the width is screen width times
        // scale.x plus the scaled pixelInset width, and x is shifted left by half the scaled
        // screen part.
        _windowRect.width = Screen.width * transform.lossyScale.x + pixelInset.width * b;
        _windowRect.height = Screen.height * transform.lossyScale.y + pixelInset.height * c;
        // The integer part of local z becomes GUI.depth, where lower values draw on top.
        _depth = (int)transform.localPosition.z;
        OnLogicRect(_windowRect.width, _windowRect.height);
    }
    private void ResizeRect()
    {

    }
	// Update is called once per frame
	void Update () {
        LogicRect();
	}
    public Rect insideViewRect = new Rect(0, 0, 0, 0);
    int _depth;
    void OnGUI()
    {
        GUI.depth = this._depth;
        GUI.DrawTexture(_windowRect,window);
        // Inside the group, coordinates are relative to the window's top-left corner.
        GUI.BeginGroup(_windowRect);
        MessageGUI();
        GUI.EndGroup();
    }
    /// <summary>
    /// 内容显示区域的计算
    /// </summary>
    /// <param name="w"></param>
    /// <param name="h"></param>
    private void OnLogicRect(float w ,float h)
    {
        
        // The message area is given as fractions of the window size: insideViewRect (0.1, 0.1,
        // 0.8, 0.8) on a 400x300 window yields (40, 30, 320, 240).
        _messageRect.x = w * insideViewRect.x;
        _messageRect.y = h * insideViewRect.y;
        _messageRect.width = w * insideViewRect.width;
        _messageRect.height = h * insideViewRect.height;
    }
    private void OnResizeRect(float w, float h)
    {
        
    }
    public Texture2D xbutton;
    void MessageGUI()
    {

        GUI.BeginGroup(_messageRect);
        GUI.Label(new Rect(0,100,100,100),massage);
        // The close button sits in the bottom-right corner of the message area at the texture's
        // own pixel size.
        if(GUI.Button(new Rect(_messageRect.width-xbutton.width ,_messageRect.height-xbutton.height, xbutton.width ,xbutton.height)
            ,xbutton))
        {
            OnClick();
        }
        GUI.EndGroup();
    }
}
