/*
 * Keeps prizes as a list of key and item pairs. add makes each key a new GUID string, and delete
 * removes the first pair whose key matches. The pair list is XmlIgnore, so saving goes through
 * Items, which rebuilds AwardItems that carry their keys.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

public class AwardItemContainer
{
	private List<KeyValuePair<string, AwardItem>> awardItemList;

	public AwardItemContainer()
	{
		awardItemList=new List< KeyValuePair<string, AwardItem>>();
	}
	
	[XmlIgnore]
	public List<KeyValuePair<string, AwardItem>> AwardItemList {
		get {
			return awardItemList;
		}
	}

	/// <summary>
	/// The prizes as saved, each AwardItem's Key holding its pair's key.
	/// </summary>
	public AwardItem[] Items {
		get {
			return global::AwardItemList.ToItems(awardItemList);
		}
		set {
			awardItemList=global::AwardItemList.ToPairs(value);
		}
	}
	
	public void add(AwardItem ai) {
		Guid newGuid=Guid.NewGuid();
		KeyValuePair<string, AwardItem>mKeyValuePair=new KeyValuePair<string, AwardItem>(newGuid.ToString(),ai);
		awardItemList.Add(mKeyValuePair);
	}
	
	public void delete(string key) {
		UnityEngine.Debug.Log("key is "+key);
		for(int i=0;i<awardItemList.Count;i++) {
			// Only the first match is removed; a key that is not found leaves the list unchanged.
			if(awardItemList[i].Key.Equals(key)==true){
			UnityEngine.Debug.Log("find key!");
				awardItemList.RemoveAt(i);
				break;
			}
		}
	}
}
