/*
 * Handles a click that closes the pop-up window object. If that window exists, a player with ten
 * or more kills gets a copy of snsPlane placed under the anchor; otherwise the waiting part is
 * re-enabled. Whether or not the window was found, the ninja part is disabled and the window is
 * destroyed.
 */
using UnityEngine;

public class CloseCatch : MonoBehaviour {

    public string anchorName;

    public GameObject snsPlane;
    
	private void OnClick(){
        NinjaPartController nc = GameObject.FindObjectOfType(typeof(NinjaPartController)) as NinjaPartController;
        WaittingPartController wpc = GameObject.FindObjectOfType(typeof(WaittingPartController)) as WaittingPartController;
        GameObject pw = GameObject.Find("a popWindowName");
        GameObject anchor = GameObject.Find(anchorName);
        if(pw != null) {
            if(nc.gp.killed > 9) {
                GameObject go = GameObject.Instantiate(snsPlane) as GameObject;
                go.name = "Panel lottery";
                go.transform.parent = anchor.transform;
                // Local position, rotation and scale are reset after parenting, so the panel lines
                // up exactly with the anchor.
                go.transform.localPosition = new Vector3(0, 0, 0);
                go.transform.localEulerAngles = new Vector3(0, 0, 0);
                go.transform.localScale = new Vector3(1, 1, 1);
            } else {
                wpc.enabled = true;
            }
            Debug.Log("close pop window!");
        }
        nc.enabled = false;
        GameObject.Destroy(pw);
    }
}
