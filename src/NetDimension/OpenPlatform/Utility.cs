/*
 * Builds request text in two forms: URL query strings, with values percent-escaped or left raw,
 * and multipart/form-data bodies. Parameters keep the order they are given in, and each value is
 * turned into text with ToString.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace NetDimension.OpenPlatform
{
	public static class Utility
	{
		public static string BuildQueryString(Dictionary<string, object> parameters)
		{
			return string.Join("&", parameters.Select(p => p.Key + "=" + Uri.EscapeDataString(p.Value.ToString())));
		}

		public static string BuildQueryString(params RequestParameter[] parameters)
		{
			return string.Join("&", parameters.Select(p => p.Name + "=" + Uri.EscapeDataString(p.Value.ToString())));
		}

		public static string BuildQueryStringNoEncode(params RequestParameter[] parameters)
		{
			return string.Join("&", parameters.Select(p => p.Name + "=" + p.Value));
		}

		public static string GetBoundary()
		{
			// The boundary is four dashes followed by the current tick count in lowercase hex, so
			// two calls within the same tick return the same boundary.
			return "----" + DateTime.Now.Ticks.ToString("x");
		}

		/// <summary>
		/// multipart/form-data 的请求体
		/// </summary>
		public static byte[] BuildPostData(string boundary, params RequestParameter[] parameters)
		{
			var data = new MemoryStream();
			foreach (var p in parameters)
			{
				string head = string.Format("--{0}\r\nContent-Disposition: form-data; name=\"{1}\"", boundary, p.Name);
				// A byte[] value becomes a file part named after the parameter and is followed by
				// its raw bytes; any other value is written as UTF-8 text.
				if (p.IsBinaryData)
				{
					head += string.Format("; filename=\"{0}\"\r\nContent-Type: application/octet-stream", p.Name);
				}
				Write(data, head + "\r\n\r\n");
				if (p.IsBinaryData)
				{
					byte[] bytes = (byte[])p.Value;
					data.Write(bytes, 0, bytes.Length);
				}
				else
				{
					Write(data, p.Value.ToString());
				}
				Write(data, "\r\n");
			}
			// The closing delimiter is the boundary with two dashes on each side, ending the body
			// after the last part.
			Write(data, "--" + boundary + "--\r\n");
			return data.ToArray();
		}

		static void Write(MemoryStream data, string s)
		{
			byte[] bytes = Encoding.UTF8.GetBytes(s);
			data.Write(bytes, 0, bytes.Length);
		}
	}
}
