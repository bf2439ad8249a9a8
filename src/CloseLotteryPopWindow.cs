/*
 * Closes the lottery result pop-up and decides what comes next. If ShareToSNS reports isEnableSNS,
 * a copy of the snsPlane prefab is placed under the anchor as "Panel sns"; otherwise the
 * WaittingPartController on the mainpart object is re-enabled. The named panel and the pop-up are
 * destroyed in both cases.
 */
using UnityEngine;

public class closeLotteryPopWindow : MonoBehaviour {

    public string anchorName;
    public GameObject snsPlane;
    public string windowName = string.Empty;
    public string closePanelName;

    public string ssnsName = "ARCamera";
    private ShareToSNS ssns;

    public string mainpart = "1_WaittingPart";

	// Use this for initialization
	void Start () 
    {
        ssns = GameObject.Find(ssnsName).GetComponent<ShareToSNS>();
	}

   void OnClick()
    {
       Debug.Log("close pop window!");
       
       GameObject popwindow = GameObject.Find(windowName);
       GameObject panel = GameObject.Find(closePanelName);
       
       if (ssns != null)
       {
           Debug.Log("ssns isenable is " + ssns.isEnableSNS.ToString());
           if (ssns.isEnableSNS)
           {
			   GameObject anchor = GameObject.Find(anchorName);
               GameObject snsplane = (GameObject)GameObject.Instantiate(snsPlane);
			   
			   if (anchor != null && snsplane != null)
			   {
			        // "Panel sns" is the name that CallSNS, closeSnsPanel and openSnsPopWindow
			        // look up, so it must stay as written.
			        snsplane.name = "Panel sns";
			        snsplane.transform.parent = anchor.transform;
			        // Zero local position and rotation with unit scale seat the panel exactly on
			        // the anchor.
			        snsplane.transform.localPosition = new Vector3(0, 0, 0);
			        snsplane.transform.localEulerAngles = new Vector3(0, 0, 0);
			        snsplane.transform.localScale = new Vector3(1, 1, 1);
			   }
			   else
			   {
				   Debug.Log("Panel sns is null");
			   }
           }
           else
           {
               GameObject waittingpart = GameObject.Find(mainpart);
               waittingpart.GetComponent<WaittingPartController>().enabled = true;
           }
       }
       else
       {
           Debug.Log("can not find sharetosns");
       }
       
       
       Destroy(panel);
       Destroy(popwindow);
        
    }
}
