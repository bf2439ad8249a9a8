/*
 * Polls ShareToSNS each frame while isWatchingSNSResult is set. The first non-empty snsResult is
 * shown in a pop-up and then cleared, and watching stops until CallSNS or closeSnsPopWindow sets
 * the flag again.
 */
using UnityEngine;

public class showSNSResult : MonoBehaviour 
{
    private GameObject snsPopWindow;

    private ShareToSNS stsns;

    public bool isWatchingSNSResult = true;
	
	void Start () 
    {
        stsns = GameObject.Find("ARCamera").GetComponent<ShareToSNS>();
	}
	
	// Update is called once per frame
	void Update () 
    {
        if (isWatchingSNSResult)
        {
            if (stsns != null)
            {
                if (stsns.snsResult.Length > 0)
                {
                    openSnsPopWindow os = this.GetComponent<openSnsPopWindow>();
                    if (os != null)
                    {
                        os.Show(stsns.snsResult);
                    }

                    // Clearing both snsResult and the flag makes each result show exactly once.
                    stsns.snsResult = string.Empty;
                    isWatchingSNSResult = false;
                }
            }
        }
	}
}
