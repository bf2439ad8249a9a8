/*
 * On click, re-enables the WaittingPartController on the object named main and destroys the object
 * named Panel Collect.
 */
using UnityEngine;

public class closeCollectPanel: MonoBehaviour {
	public string main;
	
    void OnClick() {
		
		Debug.Log("closeCollectPanel!");
		GameObject panel = GameObject.Find("Panel Collect");
		GameObject mainObject = GameObject.Find(main);
		
		mainObject.GetComponent<WaittingPartController>().enabled=true;
		
		Destroy(panel);
   }
}
