/*
 * Reads the shared network message. NetMessageRegularization classifies it by its first character,
 * and NetMessageLottery takes the prize number from its second comma-separated field.
 */
using System;


public class NetMessageInfoController
{

	public NetMessageInfoController() { }
	
	//---------------------------
	private static NetMessageInfoController mNetMessageInfoController=null;
	public static NetMessageInfoController Instance() {
		if(mNetMessageInfoController==null) {
			mNetMessageInfoController=new NetMessageInfoController();
		}
		return mNetMessageInfoController;
	}
	
	public int NetMessageRegularization() {
		char[]message=NetInfoMessage.netInfoMessage.ToCharArray();
		if(message.Length>0)
		{
			// Only the first character of each rule is compared: '0' gives 1, '6' or '7' gives 6,
			// and '8' gives 8. Anything else, or an empty message, gives 0.
			if(message[0]==NetInfoMessage.netInfoMessageRegulation[0])
			{
				return 1;
			}else if(message[0]==NetInfoMessage.netInfoMessageRegulation_6[0] || message[0]==NetInfoMessage.netInfoMessageRegulation_7[0])
			{
				return 6;
			}else if(message[0]==NetInfoMessage.netInfoMessageRegulation_8[0])
			{
				return 8;
			}
		}
		return 0;
	}
	
	public int NetMessageLottery() {
		string[]fields=NetInfoMessage.netInfoMessage.Split(',');
		// Field one is read only when the message has a comma; it still throws if the field isn't numeric.
		if(fields.Length>1)
		{
			// For example, "0,3" returns 3 and "0,6" returns 0.
			if(System.Convert.ToInt16(fields[1])>0 && System.Convert.ToInt16(fields[1])<6) 
			{
				return int.Parse(fields[1]);
			}
		}
		return 0;
	}
}
