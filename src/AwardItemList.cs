/*
 * Holds the saved prize pairs. XML serialization sees only Items, which turns each pair into an
 * AwardItem whose Key is the pair's key, and rebuilds the pairs from those items on load.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

public class AwardItemList
{
	private List<KeyValuePair<string,AwardItem>>awardItemList=new List<KeyValuePair<string, AwardItem>>();

	[XmlIgnore]
	public List<KeyValuePair<string,AwardItem>> AwardItemLists {
		get {
			return awardItemList;
		}
		set {
			awardItemList = value;
		}
	}

	/// <summary>
	/// XmlSerializer writes a KeyValuePair as an empty element, so the prizes are saved as
	/// AwardItems whose Key rebuilds each pair.
	/// </summary>
	public AwardItem[] Items {
		get {
			return ToItems(awardItemList);
		}
		set {
			awardItemList = ToPairs(value);
		}
	}

	public static AwardItem[] ToItems(List<KeyValuePair<string,AwardItem>> pairs) {
		AwardItem[] items=new AwardItem[pairs.Count];
		for(int i=0;i<pairs.Count;i++) {
			// A new item is built so that the saved Key always comes from the pair, even if the
			// stored item's own Key differs.
			items[i]=new AwardItem(pairs[i].Value.ItemType,pairs[i].Value.Description,pairs[i].Key);
		}
		return items;
	}

	public static List<KeyValuePair<string,AwardItem>> ToPairs(AwardItem[] items) {
		List<KeyValuePair<string,AwardItem>> pairs=new List<KeyValuePair<string, AwardItem>>();
		foreach(AwardItem item in items) {
			// Each pair's key is read back from the item's Key, so a save and load keeps the keys.
			pairs.Add(new KeyValuePair<string, AwardItem>(item.Key,item));
		}
		return pairs;
	}
}
