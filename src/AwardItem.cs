/// <summary>
/// Holds one prize: a type code, a description and a lookup key. Only the three-argument
/// constructor sets the key; the other constructors leave it null until Key is assigned.
/// </summary>
public class AwardItem
{
	private string itemType;
	private string description;
	private string key;//奖品唯一性ID，实际是时间ID

	public AwardItem()
	{
	}

	public AwardItem(string itemtype,string des)
	{
		itemType=itemtype;
		description=des;
	}
	
		public AwardItem(string itemtype,string des,string keyTimeNow)
	{
		itemType=itemtype;
		description=des;
		key=keyTimeNow;
	}
	
	public string Description {
		get {
			return description;
		}
		set {
			description = value;
		}
	}

	public string ItemType {
		get {
			return itemType;
		}
		set {
			itemType = value;
		}
	}

	public string Key {
		get {
			return key;
		}
		set {
			key = value;
		}
	}
}
