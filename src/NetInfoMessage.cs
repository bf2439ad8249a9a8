/// <summary>
/// Holds the shared message string and the marker strings whose first characters classify it.
/// </summary>
public class NetInfoMessage
{
	public static string netInfoMessage=string.Empty;
	public static string netInfoMessageRegulation="0,1,2,3,4,5";
	public static string netInfoMessageRegulation_6="6,";
	public static string netInfoMessageRegulation_7="7,";
	public static string netInfoMessageRegulation_8="8,";
}
