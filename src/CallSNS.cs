/*
 * Click handler for a share button. It first arms the result watcher on "Panel sns", then asks the
 * ShareToSNS component on ARCamera to share to the network chosen by snsType, but only if that
 * network's enable flag is set. Both components are looked up by object name once in Start, so
 * those objects must exist when this script starts.
 */
using UnityEngine;

public class CallSNS : MonoBehaviour {

    public int snsType;

    private ShareToSNS stss;

    private showSNSResult ssnsr;
	// Use this for initialization

	void Start () 
    {
        stss = GameObject.Find("ARCamera").GetComponent<ShareToSNS>();
        ssnsr = GameObject.Find("Panel sns").GetComponent<showSNSResult>();
	}  
	// Update is called once per frame
	void Update () 
    {
	
	}

    void OnClick()
    {
        if (ssnsr != null)
        {
            Debug.Log("ssnsr iswatching is " + ssnsr.isWatchingSNSResult.ToString());
            // Arming the watcher before the share call lets showSNSResult's Update pop up whatever
            // result the call leaves in snsResult.
            ssnsr.isWatchingSNSResult = true;   
        }
        else
        {
            Debug.Log("CallSNS ssnsr is null");
        }

        if (stss != null)
        {
            // 1 calls CallSina, 2 calls CallTencent and 3 calls CallRenren; any other value,
            // including the default 0, shares nothing.
            switch (snsType)
            {
                case 1:
                    if (stss.EnableSinaButton == true)
                    {
                        stss.CallSina();
                    }
                    else
                    {
                        Debug.Log("Deny share to sina");
                    }
                    break;
                case 2:
                    if (stss.EnableTencentButton == true)
                    {
                        stss.CallTencent();
                    }
                    else
                    {
                        Debug.Log("Deny share to qq");
                    }
                    break;
                case 3:
                    if (stss.EnableRRButton == true)
                    {
                        stss.CallRenren();
                    }
                    else
                    {
                        Debug.Log("Deny share to rr");
                    }
                    break;
                default:  
                    break;
            }
        }
    }
}
