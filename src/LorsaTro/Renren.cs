/*
 * Connects the game to the Renren social service on Android: it restores or obtains an OAuth
 * access token and posts feed entries with it. The token is kept in the serialized file named by
 * asfilename; accessTokenIsExist loads it into the client, and parsetTokenJson saves a new one.
 * When no token is usable, gotoAuthURL opens the authorization page in a native web view,
 * parseAcodeQuery pulls the code from the page's redirect, and getATokenWithCode exchanges it.
 * shareText posts a feed item, and parseShareReturnJson maps the answer to 1, 0 or 2, blanking the
 * stored token when the post fails.
 */
using UnityEngine;
using System;
using NetDimension.OpenPlatform;
using System.Security.Cryptography;
using System.Collections.Generic;

namespace LorsaTro
{
	public class Renren
	{
		/// <summary>
		/// Every method here reads or sets this client's AccessToken, so sharing only works after
		/// one of the token paths has filled it.
		/// </summary>
		RenrenClient rr;
		string key="YOUR_RENREN_APP_KEY";
		string secret="YOUR_RENREN_APP_SECRET";
		string callback="http://graph.renren.com/oauth/login_success.html";
		string asfilename = "rrat";
		string mainActivity = "currentActivity";
		string webViewFunctionName="StartWebView";
		/// <summary>
		/// While true, a failed share reopens the authorization page once. parseShareReturnJson
		/// sets it back to false before doing so, so a second failure in a row returns 0 unless the
		/// caller sets it again.
		/// </summary>
		public bool isWithoutWebform=false;
		/// <summary>
		/// Prefix for feed images: shareText appends the file name and ".png", so fName "a1"
		/// becomes this prefix followed by "a1.png".
		/// </summary>
		string imgBaseUrl = "http://static.game.example/web/fm/2012/10/07/fmzy/";
		public Renren ()
		{
			rr = new RenrenClient(key,secret,callback);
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
				// A stored but empty token counts as absent. parseShareReturnJson writes exactly
				// such an empty token to force a new authorization.
				if(aToken.AToken.Length>0)
				{
					Debug.Log("access token is loaded");
					rr.AccessToken = aToken.AToken;
					return true;
				}
			}
			return false;
		}
		
		/**跳转到授权页面*/
		public void gotoAuthURL()
		{
			string url = rr.GetAuthorizeUrl("publish_feed",ResponseType.Code);
			Debug.Log(url);
			// The web view is opened by calling the StartWebView method on the current Unity
			// activity through the Java bridge. This needs an Android build whose activity
			// provides that method.
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>(mainActivity);
			jo.Call(webViewFunctionName,url);
		}
		
		/**抓取Webview中的code参数*/
		public void parseAcodeQuery(string acodequery)
		{
			// Takes the text after the first "code=" up to the next '&'. For "x?code=ab12&state=1"
			// the result is "ab12"; when there is no "code=" the result is empty and no exchange
			// is started.
			int at = acodequery.IndexOf("code=");
			string acode = at<0 ? string.Empty : acodequery.Substring(at+5).Split('&')[0];
			Debug.Log("rr acode length:"+acode.Length);
			if(acode.Length>0)
			{
				getATokenWithCode(acode);
			}
		}
		
		/**获取AccessToken*/
		public void getATokenWithCode(string code)
		{
			// The returned token is ignored here. The client sets its own AccessToken during the
			// exchange, but nothing is written to the file on this path.
			rr.GetAccessTokenByAuthorizationCode (code);
		}
		
		/**分析Atocken的JSON*/
		public bool parsetTokenJson(string tjson)
		{
			
			// The answer must parse to a JSON object; anything else gives null and false. A
			// present access_token value is cast straight to string.
			Dictionary<string,object> dict = MiniJSON.Json.Deserialize (tjson) as Dictionary<string,object>;
			if(dict==null)
			{
				return false;
			}
			if(dict.Count >0 )
			{
				if(dict.ContainsKey("access_token"))
				{
					rr.AccessToken = (string)dict["access_token"];
					
					/**写出ACD*/
					AccessToken aToken=new AccessToken();
					aToken.AToken=rr.AccessToken;
					// The token is saved so that a later accessTokenIsExist call can restore it
					// without a new authorization.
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
		
		/**发送带链接的文本内容并且带图片*/
		public int shareText(string name,string description,string fName)
		{
			// Without a token no request is made, and the method returns 0, the same value as a
			// failed share.
			if(rr.AccessToken.Length>0)
			{
				string returnJson;
				/**调用接口显示转发窗口*/
				if(fName.Length>0)
				{
					// With an image name the request carries an extra image parameter built from
					// imgBaseUrl; otherwise the same feed request is sent without it.
					fName = imgBaseUrl+fName+".png";
					returnJson = rr.SendCommand(rr.BaseAPIUrl,RequestMethod.Post
				                                   ,new RequestParameter("method","feed.publishFeed")
			                        			   ,new RequestParameter("name",name)
													,new RequestParameter("description",description)
													,new RequestParameter("url","http://item2.game.example/fm/pan/")
													,new RequestParameter("format","JSON")
													,new RequestParameter("call_id",System.DateTime.Now.Millisecond.ToString())
													,new RequestParameter("access_token",rr.AccessToken)
													,new RequestParameter("image",fName)
													,new RequestParameter("v","1.0"));
				}
				else
				{
					returnJson = rr.SendCommand(rr.BaseAPIUrl,RequestMethod.Post
				                                   ,new RequestParameter("method","feed.publishFeed")
			                        			   ,new RequestParameter("name",name)
													,new RequestParameter("description",description)
													,new RequestParameter("url","http://item2.game.example/fm/pan/")
													,new RequestParameter("format","JSON")
													,new RequestParameter("call_id",System.DateTime.Now.Millisecond.ToString())
													,new RequestParameter("access_token",rr.AccessToken)
													,new RequestParameter("v","1.0"));
				}
				Debug.Log("share text="+description);
				Debug.Log("renren img name="+fName);
				/**解析返回的JSON 1成功 0失败 2重新授权*/
				return parseShareReturnJson(returnJson);
			}
			else
			{
				Debug.Log("accessToken is empty,can't share text");
			}
			return 0;
			
			
			
		}
		/**发送带链接的文本内容并且带图片*/
		public int shareText(string description,string fName)
		{
			// Forwards to the three-argument overload with a fixed feed title.
			return shareText("伏魔之眼",description,fName);
		}
		/**解析分享返回的JSON 检查是否成功*/
		public int parseShareReturnJson(string returnJson)
		{
			// Success is judged only by a post_id key in the answer. Any other non-empty object is
			// treated as a token failure.
			Dictionary<string,object> dict = MiniJSON.Json.Deserialize (returnJson) as Dictionary<string,object>;
			if(dict==null)
			{
				Debug.Log("rr dict is null");
				return 0;
			}
			if(dict.Count >0 )
			{
				if(!dict.ContainsKey("post_id"))//如果不存在post_id则为出错
				{
					/**写出空的ACD 进入空白刷新*/
					AccessToken aToken=new AccessToken();
					aToken.AToken=string.Empty;
					SerializedFile<AccessToken> sfile=new SerializedFile<AccessToken>(asfilename);
					sfile.SaveObject(aToken);
					if(isWithoutWebform==true)
					{//如果是empty isWithout==false
						isWithoutWebform=false;
						gotoAuthURL();
						return 2;
					}
					return 0;
				}
				else
				{
					Debug.Log("rr dict contain post_id");
					return 1;
				}
			}
			else
			{
				Debug.Log("rr dict.count is 0");
				return 0;
			}
		}
		
		
		
		
	}
}
