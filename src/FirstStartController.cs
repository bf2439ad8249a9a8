/*
 * At start, if no first-run record exists, opens the help panel under anchor. It also disables the
 * WaittingPartController on the object named by main until the help is closed.
 */
using System;
using UnityEngine;

public class FirstStartController: MonoBehaviour {
	
	public GameObject panel;
	public GameObject anchor;
	
	public string main;
	
	void Start() {
		Debug.Log("path :   "+Application.persistentDataPath);
			if(JudgeFirstTime.Instance().JudgeFirstTimeRightNow()==true) {
			Debug.Log("this is the first time");
			
			GameObject panel=(GameObject)UnityEngine.Object.Instantiate(this.panel);
		
			if(panel!=null)
			{
				panel.name="Panel help";
				panel.transform.parent=anchor.transform;
					
				panel.transform.localPosition=new Vector3(0,0,0);
				panel.transform.localScale=new Vector3(1,1,1);
				
				GameObject mainObject = GameObject.Find(main);
				// main must name an object in the scene that carries this component.
				mainObject.GetComponent<WaittingPartController>().enabled=false;
			}else 
				Debug.Log("Panel help is null");
			}
	}
}
