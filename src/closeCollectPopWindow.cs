/*
 * On click, destroys the object named by windowName if one is found.
 */
using UnityEngine;

public class closeCollectPopWindow: MonoBehaviour {

	public string windowName="CollectPopWindow";
    void OnClick() {
		 Debug.Log("close clooectPopWindow click");
		GameObject getpanel = GameObject.Find(windowName);
		if(getpanel!=null){
		Destroy(getpanel);}
   }
}
