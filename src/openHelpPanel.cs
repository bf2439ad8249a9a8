/*
 * On click, instantiates the help prefab under anchor as Panel help. Move uses that name to find
 * and destroy it when the help is closed.
 */
using System;
using UnityEngine;

public class openHelpPanel: MonoBehaviour {
	public GameObject panel;
	public GameObject anchor;
	
	void OnClick() {
		
		Debug.Log("openHelpPanel!");
		GameObject panel=(GameObject)UnityEngine.Object.Instantiate(this.panel);
		
		if(panel!=null)
		{
			panel.name="Panel help";
			panel.transform.parent=anchor.transform;
					
			panel.transform.localPosition=new Vector3(0,0,0);
			panel.transform.localEulerAngles=new Vector3(0,0,0);
			panel.transform.localScale=new Vector3(1,1,1);
		}else 
			Debug.Log("Panel help is null");
	   }
}
