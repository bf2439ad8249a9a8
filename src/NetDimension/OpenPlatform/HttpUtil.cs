/*
 * Hashes a string's UTF-8 bytes with MD5 and returns 32 lowercase hexadecimal characters.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace NetDimension.OpenPlatform
{
	public static class HttpUtil
	{
		/// <summary>
		/// UTF-8文本的MD5,小写十六进制
		/// </summary>
		public static string MD5Encrpt(string s)
		{
			return Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(s)));
		}
	}
}
