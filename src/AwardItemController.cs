/*
 * Stores the prize list through SerializedFile under the name AwardItemList, reloading it on each
 * call instead of relying on the cached field. AddDates appends a prize keyed by the current time
 * and saves. GetAwardItemsDate returns the saved pairs. DelateAwardItemsKey removes one pair by
 * key and saves the list again. Instance hands out one shared object, created on first use.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

public class AwardItemController {
		
		//数据序列化及其反序列化
		private AwardItemList mAwardItemList;
		private AwardItem mAwardItem;
		private string awardName="AwardItemList";
		

		//单例模式
		private static AwardItemController mAwardItemController=null;
		
		public static AwardItemController Instance() {
			if(mAwardItemController==null) {
				mAwardItemController=new AwardItemController();
			}
			return mAwardItemController;
		}
		
		public AwardItemController() { }
		//---------------------------
		
		#region 数据
		public void AddDates(string itemType,string des) {
			
			//create a key with Datetime.now;
			string keyTimeNow=DateTime.Now.Year.ToString()+DateTime.Now.DayOfYear.ToString()+DateTime.Now.DayOfWeek.ToString()+DateTime.Now.TimeOfDay.ToString();
			UnityEngine.Debug.Log("key in :"+keyTimeNow);
			SerializedFile<AwardItemList>mAwardList=new SerializedFile<AwardItemList>(awardName);
            mAwardItemList=mAwardList.LoadObject() as AwardItemList;
			
			mAwardItem=new AwardItem(itemType, des,keyTimeNow);
			
			if(mAwardItemList==null) {
				mAwardItemList=new AwardItemList();
			}
			
			// The same time string keys the pair and sits in the item's Key, so
			// AwardItemList.Items writes out a matching key.
			KeyValuePair<string,AwardItem>PairOne=new KeyValuePair<string, AwardItem>(keyTimeNow,mAwardItem);
			mAwardItemList.AwardItemLists.Add(PairOne);
			mAwardList.SaveObject(mAwardItemList);
		}
		
		public List<KeyValuePair<string,AwardItem>>GetAwardItemsDate() {
			SerializedFile<AwardItemList>mAwardList=new SerializedFile<AwardItemList>(awardName);
            mAwardItemList=mAwardList.LoadObject() as AwardItemList;
			if(mAwardItemList!=null) {
				return mAwardItemList.AwardItemLists;
			}
			UnityEngine.Debug.Log("the award container is nothing");
			// Callers get null when nothing is saved yet; generateItemInGrid returns early in that
			// case.
			return null;
		}
		
		public void DelateAwardItemsKey(string key) {
			SerializedFile<AwardItemList>mAwardList=new SerializedFile<AwardItemList>(awardName);
            mAwardItemList=mAwardList.LoadObject() as AwardItemList;
			if(mAwardItemList!=null) {
				for(int i=0;i<mAwardItemList.AwardItemLists.Count;i++) {
					// Only the first pair with this key is removed.
					if(mAwardItemList.AwardItemLists[i].Key==key) {
						mAwardItemList.AwardItemLists.RemoveAt(i);
						break;
					}
				}
			}else {
				UnityEngine.Debug.LogError("the award does not exist or contain the key:"+key);
			}
			mAwardList.SaveObject(mAwardItemList);
		}
		#endregion
}
