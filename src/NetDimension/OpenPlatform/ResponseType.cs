namespace NetDimension.OpenPlatform
{
	/// <summary>
	/// 授权方式 Code|Token
	/// </summary>
	public enum ResponseType
	{
		Code,
		Token
	}
}
