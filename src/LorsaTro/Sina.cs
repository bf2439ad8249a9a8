/*
 * Connects the game to the Sina microblog service on Android with the same token cycle as the
 * Renren class. accessTokenIsExist restores a token stored in the serialized file named by
 * asfilename. A new token comes from the authorization page, then the code in its redirect, then
 * parsetTokenJson, which saves it. The two shareText overloads post a status with or without a
 * picture, appending a fixed note and the current time. parseShareReturnJson decides success from
 * error_code; on a nonzero code it blanks the stored token and may reopen authorization.
 */
using UnityEngine;
using System;
using NetDimension.OpenPlatform;
using System.Security.Cryptography;
using System.Collections.Generic;

namespace LorsaTro
{
	public class Sina
	{
		/// <summary>
		/// Both share methods check this client's AccessToken before sending anything.
		/// </summary>
		SinaClient sina;
		string key="YOUR_SINA_APP_KEY";
		string secret="YOUR_SINA_APP_SECRET";
		string callback="https://api.weibo.com/oauth2/default.html";
		string asfilename = "sinaat";
		string mainActivity = "currentActivity";
		string webViewFunctionName="StartWebView";
		/// <summary>
		/// One-shot flag read by parseShareReturnJson: a failed share reopens authorization only
		/// while this is true, and the flag is cleared as it does so.
		/// </summary>
		public bool isWithoutWebform=false;
		public Sina ()
		{
			sina = new SinaClient(key,secret,callback);
		}
		
		/**检查是否存储了accesstoken*/
		public bool accessTokenIsExist()
		{
			AccessToken aToken=null;
			SerializedFile<AccessToken> sfile=new SerializedFile<AccessToken>(asfilename);
			aToken=sfile.LoadObject() as AccessToken;
			if(aToken==null)
			{
				Debug.Log("access token is not exist!");
			}
			else
			{
				if(aToken.AToken.Length>0)
				{
					Debug.Log("access token is loaded");
					sina.AccessToken = aToken.AToken;
					return true;
				}
			}
			return false;
		}
		
		/**跳转到授权页面*/
		public void gotoAuthURL()
		{
			// Unlike the Renren class, no scope is passed when building the authorization address.
			String url = sina.GetAuthorizeUrl(ResponseType.Code);
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>(mainActivity);
			jo.Call(webViewFunctionName,url);
		}
		
		/**抓取Webview中的code参数*/
		public void parseAcodeQuery(string acodequery)
		{
			// Uses the same extraction as the Renren class: the text after "code=" up to the next
			// '&', or empty when absent.
			int at = acodequery.IndexOf("code=");
			string acode = at<0 ? string.Empty : acodequery.Substring(at+5).Split('&')[0];
			Debug.Log("sina acode length:"+acode.Length);
			if(acode.Length>0)
			{
				getATokenWithCode(acode);
			}
		}
		
		/**获取AccessToken*/
		public void getATokenWithCode(string code)
		{
			sina.GetAccessTokenByAuthorizationCode (code);
		}
		
		/**分析Atocken的JSON*/
		public bool parsetTokenJson(string tjson)
		{
			
			Dictionary<string,object> dict=null;
				// A deserializer exception is only logged. dict then stays null and the method
				// returns false.
				try
				{
				dict = MiniJSON.Json.Deserialize (tjson) as Dictionary<string,object>;
				}catch(Exception e)
				{
					Debug.Log(e.Message);
				}
				
			if(dict==null)
			{
				return false;
			}
			
			if(dict.Count >0 )
			{
				if(dict.ContainsKey("access_token"))
				{
					// The token is kept both in the client and in the file, so later sessions can
					// restore it through accessTokenIsExist.
					sina.AccessToken = (string)dict["access_token"];
					
					/**写出ACD*/
					AccessToken aToken=new AccessToken();
					aToken.AToken=sina.AccessToken;
					SerializedFile<AccessToken> sfile=new SerializedFile<AccessToken>(asfilename);
					sfile.SaveObject(aToken);
					return true;
				}
				else
				{
					return false;
				}
			}
			else
			{
				Debug.Log("dict.count is 0");
				return false;
			}
		}
		/**发送文本更新状态微博*/
		public void shareText(string s)
		{
			// Without a token nothing is sent, and the caller is not told, because this overload
			// returns void.
			if(sina.AccessToken.Length>0)
			{
				Debug.Log("share text="+s);
				// The posted status is the given text followed by a fixed note and the current
				// local time as formatted by DateTime.ToString.
				s+="于手机发表于"+System.DateTime.Now.ToString();
				sina.SendCommand("statuses/update", "200", RequestMethod.Post
			                                   , new RequestParameter("status", s));
			}
			else
			{
				Debug.Log("accessToken is empty,can't share text");
			}
			
			
			
		}
		/**发送带图片更新状态微博*/
		public void shareText(string s,string fileName)
		{
			if(sina.AccessToken.Length>0)
			{
				Debug.Log("share text="+s);
				s+="于手机端发表于"+System.DateTime.Now.ToString();
				// The picture is sent as a pic parameter holding fileName. The appended note
				// differs slightly from the text-only overload.
				sina.SendCommand("statuses/upload", "200", RequestMethod.Post
			                                   , new RequestParameter("status", s),new NetDimension.OpenPlatform.RequestParameter("pic", fileName));
			}
			else
			{
				Debug.Log("accessToken is empty,can't share text");
			}
			
			
			
		}
		
		/**解析分享返回的JSON 检查是否成功*/
		public int parseShareReturnJson(string returnJson)
		{
			// Unlike the Renren check, an answer without error_code counts as success, and so does
			// error_code 0. Only a nonzero code clears the token.
			Dictionary<string,object> dict = MiniJSON.Json.Deserialize (returnJson) as Dictionary<string,object>;
			if(dict==null)
			{
				Debug.Log("sina dict is null");
				return 0;
			}
			Debug.Log("sina Deserialize is success!");
			if(dict.Count >0 )
			{
				Debug.Log("sina dict count >0!");
				if(dict.ContainsKey("error_code"))
				{
					Debug.Log("sina dict ontainsKey(error_code)");
					// Convert.ToInt32 accepts the numeric types MiniJSON produces, such as long,
					// as well as numeric strings.
					int errorCode = Convert.ToInt32(dict["error_code"]);
					if(errorCode==0)
					{
						Debug.Log("sina error code is 0");
						return 1;
					}
					else
					{
						/**写出空的ACD 进入空白刷新*/
						AccessToken aToken=new AccessToken();
						aToken.AToken=string.Empty;
						SerializedFile<AccessToken> sfile=new SerializedFile<AccessToken>(asfilename);
						sfile.SaveObject(aToken);
						// Returns 2 only while isWithoutWebform is set; it is cleared before the
						// page opens.
						if(isWithoutWebform==true)
						{//如果是empty isWithout==false
							isWithoutWebform=false;
							gotoAuthURL();
							return 2;
						}
						return 0;
					}
					
				}
				else
				{
					Debug.Log("sina dict do not contain error_code");
					return 1;
				}
			}
			else
			{
				Debug.Log("sina dict.count is 0");
				return 0;
			}
		}
	}
}
