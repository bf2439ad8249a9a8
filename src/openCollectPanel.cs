/*
 * On click, instantiates the panelCollect prefab as Panel Collect under anchorCollect, with zero
 * local position and rotation and unit scale. fmzitem and closeCollectPanel find it by that name.
 */
using System;
using UnityEngine;

public class openCollectPanel: MonoBehaviour {
	public GameObject panelCollect;
	public GameObject anchorCollect;
    
	void OnClick() {
		Debug.Log("openCollectPanel!");
		GameObject panelCollect=(GameObject)UnityEngine.Object.Instantiate(this.panelCollect);
		
		if(panelCollect!=null)
		{
			panelCollect.name="Panel Collect";
			panelCollect.transform.parent=anchorCollect.transform;
					
			panelCollect.transform.localPosition=new Vector3(0,0,0);
			panelCollect.transform.localEulerAngles=new Vector3(0,0,0);
			panelCollect.transform.localScale=new Vector3(1,1,1);
		}else 
			Debug.Log("Panel Collect is null");
	   }
}
