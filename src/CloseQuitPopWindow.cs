/*
 * Closes the quit confirmation window. The main waiting part is re-enabled only when no other
 * panel is open under the anchor object.
 */
using UnityEngine;

public class closeQuitPopWindow : MonoBehaviour {

    public string windowName = "QuitPopWindow";

    public string main = "1_WaittingPart";
    public string anchor = "Anchor Collect";

	void OnClick () 
    {
        GameObject popwindow = GameObject.Find(windowName);
        if (popwindow != null)
        {
            bool show = true;
            GameObject go = GameObject.Find(anchor);
            if (go != null)
            {
                // Only direct children of the anchor are checked. Any one of the four panel names
                // keeps the main UI hidden; for example, an open "Panel help" sets show to false.
                foreach (Transform tran in go.transform)
                {

                    if (tran.name == "Panel sns" || tran.name == "Panel Collect" || tran.name == "Panel help" || tran.name == "Panel lottery") 
                    {
                        show = false;
                        break;
                    }
                }
            }
            if (show)
            {
                GameObject waittingpart = GameObject.Find(main);
                waittingpart.GetComponent<WaittingPartController>().enabled = true;
                Debug.Log("show main ui");
            }
            else
            {
                Debug.Log("do not show main ui");
            }
            Destroy(popwindow);
        }
	}
}
