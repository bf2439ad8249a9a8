/*
 * Implements OpenPlatformClient for the Renren API. It builds authorization addresses, exchanges
 * codes, passwords or refresh tokens for access tokens, and signs and sends API requests. Every
 * request is signed first: CalSig sorts the parameters, joins them as name=value pairs, appends
 * the client secret and hashes the result, and the digest is added as a sig parameter. The
 * four-argument Request overload routes through RequestAndroid, which hands the address and form
 * body to a Java Request method on the Unity activity. The three-argument overload sends the
 * request itself with HttpWebRequest. ClientLogin posts the login and authorization forms
 * directly, then exchanges the code it finds.
 */
using System;
using System.IO;
using System.Text;
using System.Net;
using System.Security.Cryptography;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

namespace NetDimension.OpenPlatform
{
	public class RenrenClient : OpenPlatformClient
	{
		
		
		/// <summary>
		/// Login form address, used only by ClientLogin: as the target of the first post and as the
		/// referer of the second.
		/// </summary>
		private string SubmitURI = "https://graph.renren.com/login";
		
		
		
		/// <summary>
		/// The callback URL given here is sent as redirect_uri by every authorization address and
		/// by the code exchange.
		/// </summary>
		public RenrenClient(string clientID, string clientSecret, string callbackUrl) : base(clientID, clientSecret, callbackUrl) { }
        
        public RenrenClient(string clientID, string clientSecret,string accessToken,string refreshToken) : base(clientID, clientSecret, accessToken,refreshToken) { }
        
        
        
        #region API地址
        
        /// <summary>
        /// 基础请求地址
        /// </summary>
        public override string BaseAPIUrl
        {
            get { return "http://api.renren.com/restserver.do"; }
        }
        
        
        
        /// <summary>
        /// 授权URL
        /// </summary>
        protected override string AuthorizeUrl
        {
            get { return "http://graph.renren.com/oauth/authorize"; }
        }
        
        /// <summary>
        /// 获取AccessToken的URL
        /// </summary>
        protected override string AccessTokenUrl
        {
            get { return "https://graph.renren.com/oauth/token"; }
        }
        #endregion
        
        #region 授权部分
        /// <summary>
        /// 获取授权URL
        /// </summary>
        /// <param name="response">授权方式 Code|Token</param>
        /// <returns>完整的授权URL</returns>
        public string GetAuthorizeUrl(ResponseType response)
        {
            // The lower-cased response type fills both response_type and scope, so Code gives
            // response_type=code and scope=code. The overload below takes the scope separately.
            var dict = new Dictionary<string, object>
            {
                { "client_id", ClientID },
                { "redirect_uri", CallbackUrl },
                { "response_type", response.ToString().ToLower() },
                { "scope",response.ToString().ToLower()}
            };
            // UriBuilder attaches the query string from Utility.BuildQueryString to the
            // authorization address.
            return new UriBuilder(AuthorizeUrl) { Query = Utility.BuildQueryString(dict) }.ToString();
        }
        public string GetAuthorizeUrl(string scope,ResponseType response)
        {
            var dict = new Dictionary<string, object>
            {
                { "client_id", ClientID },
                { "redirect_uri", CallbackUrl },
                { "response_type", response.ToString().ToLower() },
                { "scope", scope }
            };
            // The Renren class and ClientLogin call this overload with the scope "publish_feed".
            return new UriBuilder(AuthorizeUrl) { Query = Utility.BuildQueryString(dict) }.ToString();
        }
        
        /// <summary>
        /// 获取AccessToken
        /// </summary>
        /// <param name="code">授权Code</param>
        /// <returns></returns>
        public string GetAccessTokenByAuthorizationCode(string code)
        {
            // Under OAuth 2.0, redirect_uri must match the value sent with the authorization
            // request, which is why both take CallbackUrl.
            var parameters = new Dictionary<string, string>();
            parameters.Add("code", code);
            parameters.Add("redirect_uri", CallbackUrl);
            return GetAccessToken(GrantType.AuthorizationCode, parameters);
        }

        /// <summary>
        /// 获取AccessToken
        /// </summary>
        /// <param name="passport">用户邮箱</param>
        /// <param name="password">用户密码</param>
        /// <returns></returns>
        public string GetAccessTokenByPassword(string passport, string password)
        {
            // Password grant: the user's address and password are sent directly, with no browser
            // step.
            var parameters = new Dictionary<string, string>();
            parameters.Add("username", passport);
            parameters.Add("password", password);
            return GetAccessToken(GrantType.Password, parameters);
        }

        /// <summary>
        /// 刷新AccessToken
        /// </summary>
        /// <param name="refreshToken">refresh_token</param>
        /// <returns></returns>
        public string GetAccessTokenByRefreshToken(string refreshToken)
        {
            var parameters = new Dictionary<string, string>();
            parameters.Add("refresh_token", refreshToken);
            return GetAccessToken(GrantType.RefreshToken, parameters);
        }

        /// <summary>
        /// Starts from the client id and secret, then adds the fields for the chosen grant, each
        /// read from parameters by a fixed key. A missing key throws KeyNotFoundException.
        /// </summary>
        internal string GetAccessToken(GrantType type, Dictionary<string, string> parameters)
        {
            var paras = new List<RequestParameter> 
                { 
                    new RequestParameter{ Name="client_id",Value=this.ClientID },
                    new RequestParameter{ Name="client_secret",Value=this.ClientSecret }
                };
			
            switch (type)
            {
                case GrantType.AuthorizationCode:
                    {
                        paras.Add(new RequestParameter { Name = "grant_type", Value = "authorization_code" });
                        paras.Add(new RequestParameter { Name = "code", Value = parameters["code"] });
                        paras.Add(new RequestParameter { Name = "redirect_uri", Value = parameters["redirect_uri"] });
                        break;
                    }
                case GrantType.Password:
                    {
                        paras.Add(new RequestParameter { Name = "grant_type", Value = "password" });
                        paras.Add(new RequestParameter { Name = "username", Value = parameters["username"] });
                        paras.Add(new RequestParameter { Name = "password", Value = parameters["password"] });
                        break;
                    }
                case GrantType.RefreshToken:
                    {
                        paras.Add(new RequestParameter { Name = "grant_type", Value = "refresh_token" });
                        paras.Add(new RequestParameter { Name = "refresh_token", Value = parameters["refresh_token"] });
                        break;
                    }
            }

                // Request resolves to the four-argument override, so token exchanges also go
                // through RequestAndroid and the Java bridge, with "100" passed on as its last
                // argument and a sig parameter added.
                string response = Request(AccessTokenUrl, "100", RequestMethod.Post, paras.ToArray());
			Console.WriteLine("response length "+response.Length);
			
            // Only an answer that parses to an object with access_token changes the stored tokens.
            // refresh_token is replaced only when present, otherwise the previous value stays. Any
            // other answer returns null.
            if (!string.IsNullOrEmpty(response))
            {
               // The new tokens are read from the JSON answer; an error answer holds none.
               Dictionary<string, object> tokens = MiniJSON.Json.Deserialize(response) as Dictionary<string, object>;
               if (tokens != null && tokens.ContainsKey("access_token"))
               {
                   AccessToken = (string)tokens["access_token"];
                   if (tokens.ContainsKey("refresh_token"))
                       RefreshToken = (string)tokens["refresh_token"];
                   return AccessToken;
               }
            }
            
            return null;

        }

        #endregion
        
        #region 其他API封装
          
        /// <summary>
        /// Every four-argument request, token exchanges included, is handed to the Java side.
        /// </summary>
        protected override string Request(string url,string regid, RequestMethod method, params RequestParameter[] parameters)
        {
         
            return RequestAndroid(url,regid,method,parameters);
        }
        
        private string RequestAndroid(string url,string regid, RequestMethod method, params RequestParameter[] parameters)
        {
            

            var builder = new UriBuilder(url);
            
            // Copies the parameters into an array one slot longer and into a list. CalSig sorts
            // only the list, so the sent parameters keep the caller's order, and the signature
            // fills the last slot.
            RequestParameter[] paras2 = new RequestParameter[parameters.Length+1];
            
            List<RequestParameter> paraList = new List<RequestParameter>();
            for (int i = 0; i < parameters.Length; i++)
            {
            	paras2[i] = parameters[i];
            	paraList.Add(parameters[i]);
            }
            
            paras2[parameters.Length] = new RequestParameter( "sig", CalSig(paraList));
            parameters = paras2;
            
            string postquery = string.Empty;
            
            switch (method)
            {
                case RequestMethod.Get:
                    // For GET the parameters go unencoded into the query. source=client id is
                    // appended when there is no token. TrimStart drops the '?' that the
                    // UriBuilder.Query getter includes, so the setter does not double it.
                    builder.Query = Utility.BuildQueryStringNoEncode(parameters);
                    if (string.IsNullOrEmpty(AccessToken))
                    {
                        if (builder.Query.Length == 0)
                        {
                            builder.Query = "source=" + this.ClientID;
                        }
                        else
                        {
                            builder.Query = builder.Query.TrimStart('?') + "&source=" + this.ClientID;
                        }
                    }
                    break;

                case RequestMethod.Post:
                    // For POST the unencoded parameters become the body string, and the address
                    // keeps only whatever query it already had. No source parameter is added on
                    // this path.
                    postquery = Utility.BuildQueryStringNoEncode(parameters);
                    break;
            }
            Debug.Log("request to "+url);
            // An empty string is passed as the third argument; the result comes from the Java
            // method's return value.
            string responseStr =string.Empty;
		
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");  
			// The Java Request method receives the absolute address, the body, the empty string
			// and regid. Its string return is this method's result.
			return jo.Call<string>("Request",builder.Uri.AbsoluteUri,postquery,responseStr,regid);
        }
        
        
        
        /// <summary>
        /// 发送请求
        /// </summary>
        /// <param name="url">请求URL</param>
        /// <param name="method">请求方法 get|post</param>
        /// <param name="parameters">请求参数</param>
        /// <returns>返回请求后的JSON结果</returns>
        protected override string Request(string url, RequestMethod method, params RequestParameter[] parameters)
        {
            // Sends the request directly over HTTP. It signs the parameters the same way
            // RequestAndroid does, then encodes them.
            var builder = new UriBuilder(url);
            var response = string.Empty;
            var binaryData = false;
            
            RequestParameter[] paras2 = new RequestParameter[parameters.Length+1];
            
            List<RequestParameter> paraList = new List<RequestParameter>();
            for (int i = 0; i < parameters.Length; i++)
            {
            	paras2[i] = parameters[i];
            	paraList.Add(parameters[i]);
            }
            paras2[parameters.Length] = new RequestParameter( "sig", CalSig(paraList));
            parameters = paras2;
            
            // Any binary parameter switches a POST to a multipart body. A non-binary POST puts the
            // encoded parameters both in the query and in the form body.
            binaryData = parameters.Count(p => p.IsBinaryData) > 0;
            switch (method)
            {
                case RequestMethod.Get:
                    builder.Query = Utility.BuildQueryString(parameters);
                    break;

                case RequestMethod.Post:
                    if (!binaryData)
                    {
                        builder.Query = Utility.BuildQueryString(parameters);
                    }
                    break;
            }

            // Without a token, source=client id is appended to any query, for GET and POST alike.
            if (string.IsNullOrEmpty(AccessToken))
            {
                if (builder.Query.Length == 0)
                {
                    builder.Query = "source=" + this.ClientID;
                }
                else
                {
                    builder.Query = builder.Query.TrimStart('?') + "&source=" + this.ClientID;
                }
            }
            
			HttpWebRequest request = WebRequest.Create(builder.Uri) as HttpWebRequest;
			//在UNITY-mono-2.6.*中 servicePoint.Expect100Continue 应该为false 否则报错
            request.ServicePoint.Expect100Continue = false;
            // A token, when present, is sent as an "OAuth2" Authorization header. For POST the
            // body is written before the response is read.
            request.UserAgent = "Mozilla/4.0 (compatible; MSIE 8.0; Windows NT 6.0)";
            if (!string.IsNullOrEmpty(AccessToken))//如果有accesstoken
            {
                request.Headers["Authorization"] = string.Format("OAuth2 {0}", AccessToken);
            }
            switch (method)
            {
                case RequestMethod.Get:
                    {
                        request.Method = "GET";
                        break;
                    }
                case RequestMethod.Post:
                    {
                        request.Method = "POST";
                        if (binaryData)
                        {
                            // The boundary from Utility.GetBoundary goes into the content type,
                            // and BuildPostData uses it to separate the parts.
                            var boundary = Utility.GetBoundary();
                            request.ContentType = string.Format("multipart/form-data; boundary={0}", boundary);
                            request.AllowWriteStreamBuffering = true;
                            using (var writer = request.GetRequestStream())
                            {
                                var data = Utility.BuildPostData(boundary, parameters);
                                writer.Write(data, 0, data.Length);
                                writer.Close();
                            }
                        }
                        else
                        {
                            request.ContentType = "application/x-www-form-urlencoded";
                            using (var writer = new StreamWriter(request.GetRequestStream()))
                            {
                                writer.Write(Utility.BuildQueryString(parameters));
                                writer.Close();
                            }
                        }
                        break;
                    }
            }
            // A WebException that carries a response is rethrown as OpenPlatformException holding
            // that response's body text. Without a response, the exception message is used
            // instead.
            try
            {
    			using(var webresponse = request.GetResponse())
   			    {
        			using (var reader = new StreamReader(webresponse.GetResponseStream()))
        			{
            			try
            			{
                			// Get the response stream
                			response = reader.ReadToEnd();
            			}
            			catch (WebException)
            			{
                			throw;
            			}
            			finally
            			{
                			reader.Close();
            			}
        			}
        			webresponse.Close();
   			    }
            }
            catch (WebException ex)
            {
                if (ex.Response != null)
                {
                    using (var reader = new StreamReader(ex.Response.GetResponseStream()))
                    {
                        var errorResult = reader.ReadToEnd();
                        reader.Close();
                        throw new OpenPlatformException(errorResult);
                    }
                }
                else
                {
                    throw new OpenPlatformException(ex.Message);
                }
            }
            catch
            {
                throw;
            }
            return response;
            
            
        }
        
        /// <summary>
        /// 计算签名
        /// </summary>
        /// <param name="paras"></param>
        /// <returns></returns>
        public string CalSig(List<RequestParameter> paras)
        {
            // Sorts the caller's list in place with RequestParameterComparer. It then joins the
            // name=value pairs with no separator, appends the client secret and hashes the text
            // with HttpUtil.MD5Encrpt. With pairs a=1 and b=2 in that sorted order and secret s,
            // the hashed text is "a=1b=2s".
            paras.Sort(new RequestParameterComparer());
            StringBuilder sb = new StringBuilder();
            foreach (var para in paras)
            {
                sb.AppendFormat("{0}={1}", para.Name, para.Value);
            }
            sb.Append(ClientSecret);
            return HttpUtil.MD5Encrpt(sb.ToString());
        }
        #endregion

        /// <summary>
        /// 获取命令请求的URL
        /// </summary>
        /// <param name="command">API命令</param>
        /// <returns>完整的请求URL</returns>
        protected override string GetCommandUrl(string command)
        {
            string url = string.Empty;
            // Absolute addresses pass through unchanged, so BaseAPIUrl itself can serve as a
            // command. Any other command becomes BaseAPIUrl + "/" + command + ".json"; for
            // example, feed.get gives BaseAPIUrl + "/feed.get.json".
            if (command.StartsWith("http://") || command.StartsWith("https://"))
            {
                url = command;
            }
            else
            {
                url = string.Format("{0}/{1}.json", BaseAPIUrl, command);
            }
            return url;
        }

		#region 客户端模拟授权
        /// <summary>
        /// Signs in with the user's address and password by posting the login form, keeping cookies
        /// in one container across both posts. If the final address after redirects contains code=,
        /// the code is taken from it. If it contains grant instead, the permission page is read for
        /// its form id and the authorization form is posted to obtain the code. The code is then
        /// exchanged, and the method returns true when a token results.
        /// </summary>
        public bool ClientLogin (string passport, string password)
        {
            bool flag = false;
            CookieContainer cookie = new CookieContainer();

            HttpWebRequest submit = (HttpWebRequest)WebRequest.Create(SubmitURI);
            submit.Referer = GetAuthorizeUrl("publish_feed",ResponseType.Code);
            submit.Method = "POST";
            submit.ContentType = "application/x-www-form-urlencoded";
            submit.AllowAutoRedirect = true;
            submit.KeepAlive = true;
            submit.CookieContainer = cookie;
            // The address and password are percent-escaped before going into the fixed form body.
            // The redirect_uri field inside it is already escaped, with %26 standing for each
            // inner '&'.
            string formdata = string.Format("redirect_uri=http://graph.renren.com/oauth/authorize?client_id=YOUR_RENREN_APP_KEY%26redirect_uri=http%3A%2F%2Fgraph.renren.com%2Foauth%2Flogin_success.html%26response_type=code%26scope=publish_feed%26display=iframe%26pp=1%26origin=00000&origin=80004&appId=YOUR_RENREN_APP_ID&display=iframe&porigin=80204&email={0}&username={0}&password={1}&isNeedIcode=&icode=", Uri.EscapeDataString(passport), Uri.EscapeDataString(password));
            // ContentLength is set from this byte count, so it matches the body written below.
            byte[] form = Encoding.Default.GetBytes(formdata);
            submit.ContentLength = form.Length;
            using (Stream s = submit.GetRequestStream())
            {
                try
                {
                    s.Write(form, 0, form.Length);
                }
                catch
                {
                    throw;
                }
                finally
                {
                    s.Close();
                }
            }
            
            string code = string.Empty;
            try
            {
                using (HttpWebResponse submitResponse = (HttpWebResponse)submit.GetResponse())
                {
                    if (submitResponse != null)
                    {
                        cookie.Add(submitResponse.Cookies);
						Console.WriteLine("header uri");
						Console.WriteLine(submitResponse.ResponseUri.ToString());
                        string formid=string.Empty;
                        
                        string responseUrl=submitResponse.ResponseUri.ToString();
						
						// The code is all text after the first code=, with nothing cut off at a
						// later '&'.
						if(responseUrl.ToLower().IndexOf("code=")>0)//直接成功
						{
                            code = responseUrl.Substring(responseUrl.IndexOf("code=")+"code=".Length);
                            Console.WriteLine(code);
						}
						else if(responseUrl.ToLower().IndexOf("grant")>0)//存在写入formid的情况
						{
							using (StreamReader reader = new StreamReader(submitResponse.GetResponseStream()))
							{
								try
								{
									string postBack = reader.ReadToEnd();
									Console.WriteLine(postBack);
									Console.WriteLine();
									// The grant page's form holds the post_form_id that the authorization post sends back.
									formid = Regex.Match(postBack, "name=\"post_form_id\"\\s+value=\"([^\"]*)\"").Groups[1].Value;
								}
								catch
								{
								}
								finally
								{
									reader.Close();
								}
							}
							// The second post goes to the authorization address with the login
							// page as referer and the same cookie container, so the login session
							// carries over.
							HttpWebRequest req = (HttpWebRequest)WebRequest.Create(AuthorizeUrl);
							req.Referer = SubmitURI;
							req.Method = "POST";
							req.ContentType = "application/x-www-form-urlencoded";
							req.AllowAutoRedirect = true;
							req.KeepAlive = true;
							req.CookieContainer = cookie;
							// Sends the form id found on the grant page. If the pattern did not
							// match, Groups[1].Value is empty and an empty post_form_id is sent.
							string formdata2 = string.Format("porigin=80104&redirect_uri={0}&client_id={1}&response_type=code&scope=publish_feed&state=&display=iframe&post_form_id={2}&authorizeOrigin=00000", Uri.EscapeDataString(CallbackUrl), Uri.EscapeDataString(ClientID), Uri.EscapeDataString(formid));
							Console.WriteLine(formdata2);
							byte[] form2 = Encoding.Default.GetBytes(formdata2);
							req.ContentLength = form2.Length;
							using (Stream s = req.GetRequestStream())
							{
								try
								{
									s.Write(form2, 0, form2.Length);
								}
								catch
								{
									throw;
								}
								finally
								{
									s.Close();
								}
							}
							try{
                            using (HttpWebResponse authorizeResponse = (HttpWebResponse)req.GetResponse())
                            {
							if (authorizeResponse != null)
                        {
						Console.WriteLine("header uri");
						Console.WriteLine(authorizeResponse.ResponseUri.ToString());
						string postedUrl = authorizeResponse.ResponseUri.ToString();
						// The code is read from the final address after redirects, the same way as
						// for the first response.
						if(postedUrl.IndexOf("code=")>0)
						{
						code = postedUrl.Substring(postedUrl.IndexOf("code=")+"code=".Length);
                        Console.WriteLine(code);
						}
                            using (StreamReader codeReader = new StreamReader(authorizeResponse.GetResponseStream()))
                            {
                                try
                                {
                                    var posted = codeReader.ReadToEnd();
                                    Console.WriteLine(posted);
                                }
                                catch
                                {
                                }
                                finally
                                {
                                    codeReader.Close();
                                }
                            }
							

                        }
					authorizeResponse.Close();
					}
					}catch(WebException){
					throw;
					}
						}
			// Runs in both branches, and also when no code was found. The return value overwrites
			// AccessToken, so a failed exchange leaves it null and flag false.
			AccessToken=GetAccessTokenByAuthorizationCode(code);
			flag=!string.IsNullOrEmpty(AccessToken);

                    }
					submitResponse.Close();
                }
            }
            catch(WebException)
            {
                throw;
            }
         
            // false unless the exchange above produced a non-empty token.
            return flag;
        }
		#endregion
    }
}
