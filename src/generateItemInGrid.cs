/*
 * Fills the collection grid with one prefab per saved prize, chosen by the prize type "1" to "5".
 * Each copy's fmzitem gets the prize's type, description and key. After deleteAllChild destroys
 * the children, LateUpdate rebuilds the whole grid from storage.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class generateItemInGrid: MonoBehaviour {


	public GameObject iphone5;
	public GameObject qbi10;
	public GameObject jianxian;
	public GameObject neicejihuoma;
	public GameObject xinshoulibao;
	public UIGrid grid;
	
	private bool isDelete;
	
	private List<KeyValuePair<string, AwardItem>>aic=new List<KeyValuePair<string, AwardItem>>();
	
	void Awake(){
		aic=AwardItemController.Instance().GetAwardItemsDate();
	}

    void Start() {
		 grid = GetComponent<UIGrid>();
		
		//init
		//generate a complete grid with items
		generateNow();
    }
	
	void LateUpdate()
	{
		if(isDelete==true) {
			Debug.Log("reposition");
			generateNow();
			isDelete=false;
		}
	}
	public void deleteAllChild() {
			
			foreach (Transform child in transform)
			{
				Destroy(child.gameObject);
			}
			isDelete=true;
	}
	public void generateNow(){
	
		int i=0;
		aic=AwardItemController.Instance().GetAwardItemsDate();
		// With no saved list, nothing is added and the grid is not repositioned.
		if(aic==null) {
			return;
		}
		foreach(KeyValuePair<string,AwardItem>pair in aic) {
			Debug.Log("aic"+aic.Count);
			GameObject tempgm=null;
				switch(pair.Value.ItemType){
					case "1":
						tempgm=(GameObject)UnityEngine.Object.Instantiate(iphone5);
						break;
						
					case "2":
						tempgm=(GameObject)UnityEngine.Object.Instantiate(qbi10);
						break;
						
					case "3":
						tempgm=(GameObject)UnityEngine.Object.Instantiate(jianxian);
						break;
						
					case "4":
						tempgm=(GameObject)UnityEngine.Object.Instantiate(neicejihuoma);
						break;
					case "5":
						tempgm=(GameObject)UnityEngine.Object.Instantiate(xinshoulibao);
						break;
				}
				
				if(tempgm!=null) {
					// Names run item0, item1 and so on in list order, counting only prizes whose
					// type produced a prefab.
					tempgm.name = "item"+i;
					i++;
					tempgm.transform.parent = transform;
					tempgm.transform.localPosition = new Vector3(0, 0, -0.1f);
					tempgm.transform.localScale = new Vector3(1, 1, 1);
				
					// Each prefab must carry fmzitem, or this line throws.
					fmzitem fi=tempgm.GetComponent<fmzitem>();
					fi.itemType=pair.Value.ItemType;
					fi.description=pair.Value.Description;
					fi.key=pair.Key;
				}else {
					Debug.Log("awardItemList has a null KeyValuePair");
				}
					
			
		}
		// Asks the UIGrid to lay out the new children on its next update.
		grid.repositionNow=true;
	}
}
