/*
 * Orders request parameters by name using ordinal comparison, so uppercase names sort before
 * lowercase ones.
 */
using System.Collections.Generic;

namespace NetDimension.OpenPlatform
{
	/// <summary>
	/// 按参数名排序(计算签名用)
	/// </summary>
	public class RequestParameterComparer : IComparer<RequestParameter>
	{
		public int Compare(RequestParameter x, RequestParameter y)
		{
			return string.CompareOrdinal(x.Name, y.Name);
		}
	}
}
