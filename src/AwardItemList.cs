using System.Collections.Generic;

public class AwardItemList
{
	/// <summary>
	/// Stored as a list of pairs, so duplicate keys are possible and lookups are linear.
	/// </summary>
	private List<KeyValuePair<string,AwardItem>>awardItemList=new List<KeyValuePair<string, AwardItem>>();

	public List<KeyValuePair<string,AwardItem>> AwardItemLists {
		get {
			return awardItemList;
		}
		set {
			awardItemList = value;
		}
	}
}
