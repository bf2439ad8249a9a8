/*
 * Holds one access token string in a settable property.
 */
namespace LorsaTro
{
	/**保存到文件的accesstoken*/
	public class AccessToken
	{
		public string AToken { get; set; }
	}
}
