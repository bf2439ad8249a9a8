using System;
using UnityEngine;
using LorsaTro;

/// <summary>
/// Shares shareText to Sina Weibo, Tencent (QQ) and Renren and asks the lottery server for the draw; the phone's
/// answers come back through OnWebViewResult (the sign-in page's query) and OnRequestResult ("regid|body").
/// </summary>
public class ShareToSNS : MonoBehaviour {

    public bool isEnableSNS = true;
    public bool EnableSinaButton = true;
    public bool EnableTencentButton = true;
    public bool EnableRRButton = true;
    // Empty means no result yet; showSNSResult shows it and clears it.
    public string snsResult = string.Empty;
    public string shareText;
    public string sharePicName;
    public string lotteryUrl;

    private Sina sina;
    private Renren renren;
    // The network whose sign-in or post is under way: 1 Sina, 3 Renren, as CallSNS numbers them.
    private int snsUnderWay;

    void Awake()
    {
        sina = new Sina();
        renren = new Renren();
    }

    public void CallSina()
    {
        snsUnderWay = 1;
        if (sina.accessTokenIsExist())
        {
            // A saved token the server refuses reopens the sign-in page.
            sina.isWithoutWebform = true;
            sina.shareText(shareText);
        }
        else
        {
            sina.gotoAuthURL();
        }
    }

    public void CallRenren()
    {
        snsUnderWay = 3;
        if (renren.accessTokenIsExist())
        {
            renren.isWithoutWebform = true;
            ShareRenren();
        }
        else
        {
            renren.gotoAuthURL();
        }
    }

    public void CallTencent()
    {
        Activity().Call("ShareTencent", shareText);
    }

    public void CallSeltenor()
    {
        if (!HoursBetweenJudge.Instance().CanPlayOrNotDay())
        {
            Debug.Log("three draws today already");
            NetInfoMessage.netInfoMessage = NetInfoMessage.netInfoMessageRegulation_8;
            return;
        }
        NetInfoMessage.netInfoMessage = string.Empty;
        Activity().Call("Request", lotteryUrl, string.Empty, string.Empty, "300");
    }

    public void OnWebViewResult(string query)
    {
        Debug.Log("web view result");
        if (snsUnderWay == 1)
        {
            sina.parseAcodeQuery(query);
        }
        else if (snsUnderWay == 3)
        {
            renren.parseAcodeQuery(query);
        }
    }

    public void OnRequestResult(string message)
    {
        int bar = message.IndexOf('|');
        string regid = message.Substring(0, bar);
        Debug.Log("request result " + regid);
        string body = message.Substring(bar + 1);
        switch (regid)
        {
            case "100":
                if (snsUnderWay == 1 && sina.parsetTokenJson(body))
                {
                    sina.shareText(shareText);
                }
                else if (snsUnderWay == 3 && renren.parsetTokenJson(body))
                {
                    ShareRenren();
                }
                else
                {
                    ShowResult(0);
                }
                break;
            case "200":
                ShowResult(sina.parseShareReturnJson(body));
                break;
            case "300":
                NetInfoMessage.netInfoMessage = body;
                break;
        }
    }

    // RenrenClient posts directly and Renren reads its answer; a failed request comes back as the exception's message.
    void ShareRenren()
    {
        try
        {
            ShowResult(renren.shareText(shareText, sharePicName));
        }
        catch (Exception e)
        {
            Debug.Log("renren share failed: " + e.Message);
            ShowResult(renren.parseShareReturnJson(e.Message));
        }
    }

    // 1 success, 0 failure, 2 nothing: the sign-in page is open again.
    void ShowResult(int result)
    {
        if (result == 1)
        {
            snsResult = "分享成功!";
        }
        else if (result == 0)
        {
            snsResult = "分享失败,请稍后再试!";
        }
    }

    AndroidJavaObject Activity()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        return jc.GetStatic<AndroidJavaObject>("currentActivity");
    }
}
