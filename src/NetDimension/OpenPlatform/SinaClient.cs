/*
 * Weibo client for the OAuth2 code flow. GetAuthorizeUrl builds the sign-in page address, and
 * GetAccessTokenByAuthorizationCode exchanges the returned code for a token. Every request goes
 * through the Android activity's Request method, and the overload that bypasses the phone throws
 * NotSupportedException. A command becomes BaseAPIUrl followed by the command name and ".json".
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace NetDimension.OpenPlatform
{
	public class SinaClient : OpenPlatformClient
	{
		public SinaClient(string clientID, string clientSecret, string callbackUrl) : base(clientID, clientSecret, callbackUrl) { }

		#region API地址
		public override string BaseAPIUrl
		{
			get { return "https://api.weibo.com/2/"; }
		}

		protected override string AuthorizeUrl
		{
			get { return "https://api.weibo.com/oauth2/authorize"; }
		}

		protected override string AccessTokenUrl
		{
			get { return "https://api.weibo.com/oauth2/access_token"; }
		}
		#endregion

		#region 授权部分
		/// <summary>
		/// 获取授权URL
		/// </summary>
		public string GetAuthorizeUrl(ResponseType response)
		{
			var dict = new Dictionary<string, object>
			{
				{ "client_id", ClientID },
				{ "redirect_uri", CallbackUrl },
				{ "response_type", response.ToString().ToLower() }
			};
			// For client id abc, callback cb and ResponseType.Code, the query is
			// client_id=abc&redirect_uri=cb&response_type=code; response_type is the enum name in
			// lowercase.
			return new UriBuilder(AuthorizeUrl) { Query = Utility.BuildQueryString(dict) }.ToString();
		}

		/// <summary>
		/// 获取AccessToken,结果以"100|json"送回
		/// </summary>
		public string GetAccessTokenByAuthorizationCode(string code)
		{
			// The reply is tagged with regid 100, so the receiver can tell the token answer apart
			// from other replies.
			return Request(AccessTokenUrl, "100", RequestMethod.Post
				, new RequestParameter("client_id", ClientID)
				, new RequestParameter("client_secret", ClientSecret)
				, new RequestParameter("grant_type", "authorization_code")
				, new RequestParameter("code", code)
				, new RequestParameter("redirect_uri", CallbackUrl));
		}
		#endregion

		/// <summary>
		/// 经手机的Request发送(手机总是POST),带上access_token
		/// </summary>
		protected override string Request(string url, string regid, RequestMethod method, params RequestParameter[] parameters)
		{
			var paras = new List<RequestParameter>(parameters);
			// The token is appended only when one is set, so the token exchange sends none because
			// it runs before any token exists.
			if (!string.IsNullOrEmpty(AccessToken))
			{
				paras.Add(new RequestParameter("access_token", AccessToken));
			}
			string postquery = Utility.BuildQueryString(paras.ToArray());
			string responseStr = string.Empty;
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
			// The activity's Java Request gets the URL, the encoded body, an empty string and the
			// regid, and its string result becomes this method's result.
			return jo.Call<string>("Request", url, postquery, responseStr, regid);
		}

		/// <summary>
		/// 新浪的请求都经手机发送
		/// </summary>
		protected override string Request(string url, RequestMethod method, params RequestParameter[] parameters)
		{
			throw new NotSupportedException("Sina requests go through the phone");
		}

		protected override string GetCommandUrl(string command)
		{
			// For example, the command users/show gives BaseAPIUrl followed by users/show.json.
			return string.Format("{0}{1}.json", BaseAPIUrl, command);
		}
	}
}
