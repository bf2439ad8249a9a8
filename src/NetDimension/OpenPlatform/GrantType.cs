/*
 * Names three OAuth grant kinds: authorization code, password and refresh token.
 */
namespace NetDimension.OpenPlatform
{
	public enum GrantType
	{
		AuthorizationCode,
		Password,
		RefreshToken
	}
}
