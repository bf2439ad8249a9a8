/*
 * Base for an open-platform API client that holds the app's id, secret and callback address along
 * with the current access and refresh tokens. It leaves the API addresses and the two ways of
 * sending a request to a subclass. SendCommand turns a command name into a URL through
 * GetCommandUrl and passes it to the matching Request overload. The overload that takes a regid
 * sends through the phone and tags the reply with that regid. The callback constructor starts
 * AccessToken as an empty string, while the token constructor leaves CallbackUrl null.
 */
using System;

namespace NetDimension.OpenPlatform
{
	public abstract class OpenPlatformClient
	{
		public string ClientID { get; private set; }
		public string ClientSecret { get; private set; }
		public string CallbackUrl { get; private set; }
		public string AccessToken { get; set; }
		public string RefreshToken { get; set; }

		public OpenPlatformClient(string clientID, string clientSecret, string callbackUrl)
		{
			ClientID = clientID;
			ClientSecret = clientSecret;
			CallbackUrl = callbackUrl;
			AccessToken = string.Empty;
		}

		public OpenPlatformClient(string clientID, string clientSecret, string accessToken, string refreshToken)
		{
			ClientID = clientID;
			ClientSecret = clientSecret;
			AccessToken = accessToken;
			RefreshToken = refreshToken;
		}

		#region API地址
		/// <summary>
		/// 基础请求地址
		/// </summary>
		public abstract string BaseAPIUrl { get; }

		/// <summary>
		/// 授权URL
		/// </summary>
		protected abstract string AuthorizeUrl { get; }

		/// <summary>
		/// 获取AccessToken的URL
		/// </summary>
		protected abstract string AccessTokenUrl { get; }
		#endregion

		/// <summary>
		/// 直接发送请求,返回结果
		/// </summary>
		protected abstract string Request(string url, RequestMethod method, params RequestParameter[] parameters);

		/// <summary>
		/// 经手机发送请求,结果以"regid|结果"送回ARCamera的OnRequestResult
		/// </summary>
		protected abstract string Request(string url, string regid, RequestMethod method, params RequestParameter[] parameters);

		/// <summary>
		/// 获取命令请求的URL
		/// </summary>
		protected abstract string GetCommandUrl(string command);

		/// <summary>
		/// 发送API命令
		/// </summary>
		public string SendCommand(string command, RequestMethod method, params RequestParameter[] parameters)
		{
			return Request(GetCommandUrl(command), method, parameters);
		}

		/// <summary>
		/// The regid is passed on unchanged, so it comes back with the reply and identifies which
		/// request the reply answers.
		/// </summary>
		public string SendCommand(string command, string regid, RequestMethod method, params RequestParameter[] parameters)
		{
			return Request(GetCommandUrl(command), regid, method, parameters);
		}
	}
}
