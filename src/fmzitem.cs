/*
 * A prize icon in the collection grid. Clicking it opens a pop-up under Panel Collect that shows a
 * message chosen by itemType, followed by the description. It also passes the key to the pop-up's
 * deleteItem so that prize can be removed.
 */
using System;
using UnityEngine;

public class fmzitem: MonoBehaviour {
	
	public string itemType;
	public string description;
	public string key;//用来表明唯一性数据，查找数据使用
	public GameObject panelPopWindow;
	
	void Awake(){
		
	}
	
	void Start () {
	
	}
    void OnClick() {
       Debug.Log(itemType);
		GameObject panelpopwindow = (GameObject)UnityEngine.Object.Instantiate(panelPopWindow);
		if (panelpopwindow != null)
		{
			panelpopwindow.name = "CollectPopWindow";
			panelpopwindow.transform.parent = GameObject.Find("Panel Collect").transform;
			panelpopwindow.transform.localPosition=new Vector3(0,0,0);
			panelpopwindow.transform.localScale=new Vector3(1,1,1);
			
			UILabel label=panelpopwindow.GetComponentInChildren<UILabel>();
			deleteItem delete=panelpopwindow.GetComponentInChildren<deleteItem>();

			
			String detail=String.Empty;
			
			// Types other than "1" to "5" add no message, leaving only the line break and the
			// description.
			switch(itemType)
			{
				case "1":
					detail+="恭喜您获得IPhone5一部！";
					break;
				case "2":
					detail+="恭喜您获得Q币10枚！";
					break;
				case "3":
					detail+="恭喜您获得春丽变身卡一张！";
					break;
				case "4":
					detail+="恭喜您获得黄渤特权礼包！";
					break;
				case "5":
					detail+="恭喜您获得新手礼包！";
					break;
			}
			detail+="\r\n";
			detail+=description;	
			label.text=detail;
			delete.key=key;
		}else {
		Debug.Log("Panel popwindow is null");	
		}
   }
}
