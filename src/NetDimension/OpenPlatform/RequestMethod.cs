/*
 * Names the two HTTP methods a request can use: GET or POST.
 */
namespace NetDimension.OpenPlatform
{
	public enum RequestMethod
	{
		Get,
		Post
	}
}
