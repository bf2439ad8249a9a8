/*
 * A named request value; Utility sends a byte[] value as an uploaded file part and any other value
 * as text.
 */
namespace NetDimension.OpenPlatform
{
	public class RequestParameter
	{
		public string Name { get; set; }
		public object Value { get; set; }

		/// <summary>
		/// 值为byte[]时按文件上传
		/// </summary>
		public bool IsBinaryData
		{
			get { return Value is byte[]; }
		}

		public RequestParameter() { }

		public RequestParameter(string name, object value)
		{
			Name = name;
			Value = value;
		}
	}
}
