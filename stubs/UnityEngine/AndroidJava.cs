// Stands in for Unity's Android bridge (AndroidJavaClass, AndroidJavaObject) and for the game's Android activity
// behind it: the sign-in web view, the HTTP requests the activity makes for the game, and the QQ client.
// Answers reach the game on the next frame, as UnitySendMessage's do.
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
	public class AndroidJavaClass
	{
		public AndroidJavaClass(string className) { }

		/// <summary>
		/// The game only reads com.unity3d.player.UnityPlayer.currentActivity: the activity.
		/// </summary>
		public T GetStatic<T>(string fieldName)
		{
			return (T)(object)new AndroidJavaObject();
		}
	}

	public class AndroidJavaObject
	{
		public void Call(string methodName, params object[] args)
		{
			switch (methodName)
			{
				case "StartWebView":
					StartWebView((string)args[0]);
					break;
				case "Request":
					Request((string)args[0], (string)args[1], (string)args[3]);
					break;
				case "ShareTencent":
					Console.WriteLine("QQ client received: " + args[0]);
					break;
			}
		}

		/// <summary>
		/// The game calls only the activity's Request this way; it answers with the body as well.
		/// </summary>
		public T Call<T>(string methodName, params object[] args)
		{
			return (T)(object)Request((string)args[0], (string)args[1], (string)args[3]);
		}

		/// <summary>
		/// Loads the page like a web view, following redirects; an address holding "code=" ends the sign-in and its
		/// query goes to ARCamera's OnWebViewResult.
		/// </summary>
		void StartWebView(string url)
		{
			try
			{
				while (true)
				{
					using (HttpClient client = Client())
					using (HttpResponseMessage response = client.Send(new HttpRequestMessage(HttpMethod.Get, Plain(url))))
					{
						if ((int)response.StatusCode / 100 != 3)
							return;
						url = new Uri(new Uri(url), response.Headers.Location).AbsoluteUri;
					}
					if (url.Contains("code="))
					{
						string query = new Uri(url).Query.TrimStart('?');
						Send("OnWebViewResult", query);
						return;
					}
				}
			}
			catch (HttpRequestException e)
			{
				Debug.Log("web view could not load the page: " + e.Message);
			}
		}

		/// <summary>
		/// POSTs postquery to url and returns the body; "regid|body" goes to ARCamera's OnRequestResult, "regid|" when
		/// it fails.
		/// </summary>
		string Request(string url, string postquery, string regid)
		{
			string body = string.Empty;
			try
			{
				var request = new HttpRequestMessage(HttpMethod.Post, Plain(url));
				request.Content = new StringContent(postquery, Encoding.UTF8, "application/x-www-form-urlencoded");
				using (HttpClient client = Client())
				using (HttpResponseMessage response = client.Send(request))
				using (var reader = new StreamReader(response.Content.ReadAsStream()))
					body = reader.ReadToEnd();
			}
			catch (HttpRequestException e)
			{
				Debug.Log("request failed: " + e.Message);
			}
			Send("OnRequestResult", regid + "|" + body);
			return body;
		}

		static void Send(string method, string value)
		{
			Engine.NextFrame(() => GameObject.Find("ARCamera").SendMessage(method, value));
		}

		// Through WebRequest.DefaultWebProxy, which the host points at the replacement servers.
		static HttpClient Client()
		{
			return new HttpClient(new HttpClientHandler { Proxy = WebRequest.DefaultWebProxy, AllowAutoRedirect = false });
		}

		// The replacement servers speak plain HTTP, so https addresses are sent to the proxy as http.
		static string Plain(string url)
		{
			return url.StartsWith("https://") ? "http://" + url.Substring("https://".Length) : url;
		}
	}
}
