/*
 * On click, removes the saved prize with this key and clears the Grid's items so
 * generateItemInGrid rebuilds them in LateUpdate. It then closes the pop-up.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;

public class deleteItem: MonoBehaviour {

	private string nameOfItemFile="awarditem";
	public string key;
	private List<KeyValuePair<string, AwardItem>>aic=new List<KeyValuePair<string, AwardItem>>();
	private generateItemInGrid giig;
	
	void Start(){
	
		// Needs an object named Grid that carries generateItemInGrid.
		giig=GameObject.Find("Grid").GetComponent<generateItemInGrid>();
	}
	
	void OnClick() {
		Debug.Log("delete item!");
		AwardItemController.Instance().DelateAwardItemsKey(key);
		
		giig.deleteAllChild();
		GameObject getpanel = GameObject.Find("CollectPopWindow");
		Destroy(getpanel);
   }
}
