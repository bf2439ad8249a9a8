/*
 * Closes the share result pop-up and re-arms the showSNSResult watcher, so the next share result
 * opens a new pop-up.
 */
using UnityEngine;

public class closeSnsPopWindow : MonoBehaviour 
{
    public string windowName = "SnsPopWindow";
    public showSNSResult ssnsr;

    void OnClick()
    {
        if (ssnsr != null)
        {
            Debug.Log("set ssnsr iswatching is true");
            ssnsr.isWatchingSNSResult = true;  
        }
        else
        {
            Debug.Log(" ssnsr is null");
        }
        
        
        Debug.Log("close LotteryPopWindow click");

        GameObject go = GameObject.Find(windowName);
        if (go != null)
        {
            Destroy(go);
        }
    }
}
