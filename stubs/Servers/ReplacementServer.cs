// Stands in for the servers the game talks to: Sina Weibo's and Renren's open platforms (sign-in, tokens, posts)
// and the game's lottery server. One HTTP/1.1 server on loopback; the phone's requests and RenrenClient's direct
// requests reach it as their web proxy, so requests come with absolute-form targets and only the path counts. An
// https request comes as CONNECT, and the tunnel is served over TLS with a certificate made at start, which
// UseAsWebProxy has the process trust.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.Json;
using System.Threading;

namespace Stubs
{
	public class ReplacementServer
	{
		const string RenrenSecret = "YOUR_RENREN_APP_SECRET";
		readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		// forms: the form ids that Renren's grant pages hand out.
		readonly HashSet<string> codes = new HashSet<string>(), tokens = new HashSet<string>(), refreshTokens = new HashSet<string>(), forms = new HashSet<string>();
		static readonly X509Certificate2 certificate = Certificate();
		readonly Random random = new Random();

		/// <summary>The posts stored, with their parameters.</summary>
		public readonly List<Dictionary<string, string>> Posts = new List<Dictionary<string, string>>();
		public string Url { get; private set; }

		public static ReplacementServer Start()
		{
			var server = new ReplacementServer();
			server.listener.Start();
			server.Url = "http://127.0.0.1:" + ((IPEndPoint)server.listener.LocalEndpoint).Port + "/";
			new Thread(server.Accept) { IsBackground = true }.Start();
			return server;
		}

		public void UseAsWebProxy()
		{
			WebRequest.DefaultWebProxy = new WebProxy(Url);
			ServicePointManager.ServerCertificateValidationCallback = (sender, cert, chain, errors) =>
				cert != null && cert.GetCertHashString() == certificate.GetCertHashString();
		}

		static X509Certificate2 Certificate()
		{
			using (RSA key = RSA.Create(2048))
			{
				var request = new CertificateRequest("CN=replacement servers", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
				using (X509Certificate2 made = request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddDays(1)))
					return X509CertificateLoader.LoadPkcs12(made.Export(X509ContentType.Pfx), null);
			}
		}

		public void Stop()
		{
			listener.Stop();
		}

		void Accept()
		{
			while (true)
			{
				TcpClient client;
				try { client = listener.AcceptTcpClient(); }
				catch (Exception) { return; }    // stopped
				using (client)
				using (NetworkStream stream = client.GetStream())
				{
					try { Serve(stream, false); }
					catch (IOException) { }
				}
			}
		}

		void Serve(Stream stream, bool secure)
		{
			var head = new List<byte>();
			while (!(head.Count >= 4 && head[head.Count - 1] == '\n' && head[head.Count - 3] == '\n'))
			{
				int b = stream.ReadByte();
				if (b < 0) return;
				head.Add((byte)b);
			}
			string[] lines = Encoding.ASCII.GetString(head.ToArray()).Split("\r\n");
			string target = lines[0].Split(' ')[1];
			if (lines[0].StartsWith("CONNECT "))
			{
				stream.Write(Encoding.ASCII.GetBytes("HTTP/1.1 200 Connection established\r\n\r\n"));
				using (var tls = new SslStream(stream))
				{
					tls.AuthenticateAsServer(certificate);
					Serve(tls, true);
				}
				return;
			}
			var length = lines.Where(l => l.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase))
				.Select(l => int.Parse(l.Substring(15).Trim())).FirstOrDefault();
			var body = new byte[length];
			for (int read = 0; read < length; )
				read += stream.Read(body, read, length - read);

			Uri uri = new Uri(new Uri("http://localhost"), target);
			Dictionary<string, string> p = Form(uri.Query.TrimStart('?'));
			foreach (var pair in Form(Encoding.UTF8.GetString(body)))
				p[pair.Key] = pair.Value;
			int status = 200;
			string location = null;
			string answer = Answer(uri.AbsolutePath, secure, p, ref status, ref location);

			byte[] bytes = Encoding.UTF8.GetBytes(answer);
			string response = "HTTP/1.1 " + status + " " + (status == 200 ? "OK" : status == 302 ? "Found" : "Bad Request") + "\r\n"
				+ (location != null ? "Location: " + location + "\r\n" : "")
				+ "Content-Type: text/plain; charset=utf-8\r\nContent-Length: " + bytes.Length + "\r\nConnection: close\r\n\r\n";
			stream.Write(Encoding.ASCII.GetBytes(response));
			stream.Write(bytes);
		}

		string Answer(string path, bool secure, Dictionary<string, string> p, ref int status, ref string location)
		{
			lock (this)
			{
				switch (path)
				{
					case "/login":
						if (!secure)
						{
							// A password is taken over https only.
							status = 400;
							return Json("error", "https_required");
						}
						// Signed in: the grant page, whose form id the authorization post sends back.
						location = "/oauth/grant?form=" + Issue(forms);
						status = 302;
						return "";
					case "/oauth/grant":
						return "<form method=\"post\"><input type=\"hidden\" name=\"post_form_id\" value=\"" + Get(p, "form") + "\"></form>";
					case "/oauth/authorize":
						if (p.ContainsKey("post_form_id") && !forms.Remove(Get(p, "post_form_id")))
						{
							status = 400;
							return Json("error", "invalid_form");
						}
						goto case "/oauth2/authorize";
					case "/oauth2/authorize":
						// Signed in: back to redirect_uri with a fresh code.
						string redirect = Get(p, "redirect_uri");
						location = redirect + (redirect.Contains("?") ? "&" : "?") + "code=" + Issue(codes);
						status = 302;
						return "";
					case "/oauth2/access_token":
						if (codes.Remove(Get(p, "code")))
							return Json("access_token", Issue(tokens), "expires_in", 157679999);
						status = 400;
						return Json("error", "invalid_grant", "error_code", 21325);
					case "/oauth/token":
						string grant = Get(p, "grant_type");
						if (grant == "authorization_code" && codes.Remove(Get(p, "code"))
							|| grant == "password" && Get(p, "username") != "" && Get(p, "password") != ""
							|| grant == "refresh_token" && refreshTokens.Remove(Get(p, "refresh_token")))
							return Json("access_token", Issue(tokens), "refresh_token", Issue(refreshTokens), "expires_in", 2592000);
						status = 400;
						return Json("error", "invalid_grant", "error_code", 20000);
					case "/2/statuses/update.json":
					case "/2/statuses/upload.json":
						if (tokens.Contains(Get(p, "access_token")))
							return Json("id", Store(p), "text", Get(p, "status"));
						status = 400;
						return Json("error", "expired_token", "error_code", 21332, "request", path);
					case "/restserver.do":
						if (Get(p, "method") == "feed.publishFeed" && tokens.Contains(Get(p, "access_token")) && Get(p, "sig") == Sig(p))
							return Json("post_id", Store(p));
						// The REST server answers a refusal as a JSON error with status 200.
						return Json("error_code", 2000, "error_msg", "invalid access_token or sig");
					default:
						// The lottery: "0,<prize type 1 to 5>,<prize code>".
						return "0," + random.Next(1, 6) + "," + Guid.NewGuid().ToString("N");
				}
			}
		}

		// RenrenClient.CalSig: MD5 over the name=value pairs sorted by name, sig left out, then the app secret.
		static string Sig(Dictionary<string, string> p)
		{
			string text = string.Concat(p.Where(x => x.Key != "sig").OrderBy(x => x.Key, StringComparer.Ordinal)
				.Select(x => x.Key + "=" + x.Value)) + RenrenSecret;
			return Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(text)));
		}

		long Store(Dictionary<string, string> p)
		{
			Posts.Add(p);
			return Posts.Count;
		}

		static string Issue(HashSet<string> issued)
		{
			string value = Guid.NewGuid().ToString("N");
			issued.Add(value);
			return value;
		}

		static string Get(Dictionary<string, string> p, string name)
		{
			string value;
			return p.TryGetValue(name, out value) ? value : "";
		}

		static Dictionary<string, string> Form(string text)
		{
			var form = new Dictionary<string, string>();
			foreach (string pair in text.Split('&', StringSplitOptions.RemoveEmptyEntries))
			{
				int eq = pair.IndexOf('=');
				if (eq > 0)
					form[WebUtility.UrlDecode(pair.Substring(0, eq))] = WebUtility.UrlDecode(pair.Substring(eq + 1));
			}
			return form;
		}

		static string Json(params object[] pairs)
		{
			var answer = new Dictionary<string, object>();
			for (int i = 0; i < pairs.Length; i += 2)
				answer[(string)pairs[i]] = pairs[i + 1];
			return JsonSerializer.Serialize(answer);
		}
	}
}
