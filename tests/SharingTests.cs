/*
 * xUnit tests that drive the Sina and Renren sharing code, the ShareToSNS component, its CallSNS
 * buttons and the lottery draw against a ReplacementServer set up as the web proxy. Each test
 * instance builds a fresh scene and its own server, and Dispose stops that server. PhoneAnswers
 * sits on "ARCamera" to catch the replies the sharing code sends there, and Next advances one
 * frame and returns the newest reply. Tokens persist in the "sinaat" and "rrat" SerializedFiles,
 * which SaveTokens seeds and Saved reads back.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using LorsaTro;
using NetDimension.OpenPlatform;
using Stubs;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>Stands on "ARCamera" in ShareToSNS's place and keeps what the phone sends back.</summary>
    public class PhoneAnswers : MonoBehaviour
    {
        /// <summary>
        /// Holds both kinds of reply in arrival order; Next reads only the last entry, so a test
        /// calls Next once for each reply it expects.
        /// </summary>
        public List<string> got = new List<string>();
        public void OnWebViewResult(string query) { got.Add(query); }
        public void OnRequestResult(string message) { got.Add(message); }
    }

    /// <summary>Shows the URL that RenrenClient builds for a command.</summary>
    public class Commands : RenrenClient
    {
        /// <summary>
        /// Uses the same key, secret and redirect as the RenrenClient test below, so the URL it
        /// builds matches what that client uses.
        /// </summary>
        public Commands() : base("YOUR_RENREN_APP_KEY", "YOUR_RENREN_APP_SECRET", "http://graph.renren.com/oauth/login_success.html") { }
        public string Url(string command) { return GetCommandUrl(command); }
    }

    public class SharingTests : IDisposable
    {
        /// <summary>
        /// The two texts ShareToSNS leaves in snsResult after a post succeeds or fails; the tests
        /// compare snsResult against them.
        /// </summary>
        const string Done = "分享成功!", Failed = "分享失败,请稍后再试!";
        /// <summary>
        /// xUnit builds a new SharingTests for every Fact, so each test starts and later stops its
        /// own server.
        /// </summary>
        readonly ReplacementServer server = ReplacementServer.Start();

        public SharingTests()
        {
            Fresh.Scene();
            server.UseAsWebProxy();
            // netInfoMessage is static and would otherwise carry over between tests; the draw
            // tests expect it to start empty.
            NetInfoMessage.netInfoMessage = string.Empty;
        }

        public void Dispose()
        {
            server.Stop();
        }

        // The phone's next answer, without its "regid|", once a frame has delivered it.
        static string Next(PhoneAnswers phone)
        {
            // The frame step comes first because the reply only reaches got during a frame. With
            // got still empty, the index lookup throws.
            Engine.Step();
            string s = phone.got[phone.got.Count - 1];
            // Example: "7|code=abc" gives "code=abc". With no '|', IndexOf returns -1, so the
            // whole string comes back.
            return s.Substring(s.IndexOf('|') + 1);
        }

        static Dictionary<string, object> Json(string s)
        {
            // Throws InvalidCastException if the reply is valid JSON but not an object.
            return (Dictionary<string, object>)MiniJSON.Json.Deserialize(s);
        }

        static ShareToSNS Sharing()
        {
            // Goes on "ARCamera", the same object name PhoneAnswers uses, so the replies reach
            // this component.
            ShareToSNS sns = Fresh.Add<ShareToSNS>("ARCamera");
            sns.shareText = "斩鬼";
            sns.sharePicName = "3";
            sns.lotteryUrl = "http://lottery.game.example/lottery";
            return sns;
        }

        static void SaveTokens(string token)
        {
            // Seeds both token files, so later calls treat the user as already signed in.
            new SerializedFile<AccessToken>("sinaat").SaveObject(new AccessToken { AToken = token });
            new SerializedFile<AccessToken>("rrat").SaveObject(new AccessToken { AToken = token });
        }

        static string Saved(string file)
        {
            return ((AccessToken)new SerializedFile<AccessToken>(file).LoadObject()).AToken;
        }

        [Fact]
        public void SinaSignsInSavesTokenAndPostsTextAndPicture()
        {
            PhoneAnswers phone = Fresh.Add<PhoneAnswers>("ARCamera");
            Sina sina = new Sina();
            // No token is saved before the first sign-in.
            Assert.False(sina.accessTokenIsExist());
            sina.gotoAuthURL();
            string query = Next(phone);
            Assert.StartsWith("code=", query);
            sina.parseAcodeQuery(query);
            // The second reply, the token JSON, is parsed and saved; a second Sina instance then
            // finds it.
            Assert.True(sina.parsetTokenJson(Next(phone)));
            Assert.True(new Sina().accessTokenIsExist());

            sina.shareText("hello");
            Assert.Equal(1, sina.parseShareReturnJson(Next(phone)));
            sina.shareText("with picture", "3.png");
            Assert.Equal(1, sina.parseShareReturnJson(Next(phone)));
            // The server records posts in order: the text post first, then the picture post.
            Assert.StartsWith("hello于手机发表于", server.Posts[0]["status"]);
            Assert.Equal("3.png", server.Posts[1]["pic"]);

            // The same code is parsed again; the second token request fails, because a code gives
            // only one token.
            sina.parseAcodeQuery(query);    // a code gives one token only
            Assert.False(sina.parsetTokenJson(Next(phone)));
            Assert.Equal(0, sina.parseShareReturnJson("not json"));
            Assert.Equal(0, sina.parseShareReturnJson("{\"error_code\":21332}"));
            // By this point the saved token is gone, so a fresh instance no longer finds one.
            Assert.False(new Sina().accessTokenIsExist());
        }

        [Fact]
        public void RenrenSignsInSavesTokenAndPostsSignedFeeds()
        {
            PhoneAnswers phone = Fresh.Add<PhoneAnswers>("ARCamera");
            Renren rr = new Renren();
            rr.gotoAuthURL();
            rr.parseAcodeQuery(Next(phone));
            Assert.True(rr.parsetTokenJson(Next(phone)));
            Assert.True(new Renren().accessTokenIsExist());

            // Renren posts directly and returns 1. The picture name "3" turns into an image URL
            // ending in "/fmzy/3.png".
            Assert.Equal(1, rr.shareText("斩鬼", "3"));
            Assert.Equal(1, rr.shareText("no picture", ""));
            Assert.Equal("斩鬼", server.Posts[0]["description"]);
            Assert.EndsWith("/fmzy/3.png", server.Posts[0]["image"]);
            // With an empty picture name, the feed is posted without an image field.
            Assert.False(server.Posts[1].ContainsKey("image"));
            Assert.Equal(1, rr.parseShareReturnJson("{\"post_id\":2}"));
            Assert.Equal(0, rr.parseShareReturnJson("{\"error_code\":2000}"));
            Assert.False(new Renren().accessTokenIsExist());
        }

        [Fact]
        public void RenrenClientSignsLogsInAndGetsTokensByPasswordAndRefreshToken()
        {
            PhoneAnswers phone = Fresh.Add<PhoneAnswers>("ARCamera");
            RenrenClient rr = new RenrenClient("YOUR_RENREN_APP_KEY", "YOUR_RENREN_APP_SECRET", "http://graph.renren.com/oauth/login_success.html");
            // Expected signature: parameters sorted by name and joined as name=value with no
            // separator, then the secret appended. Here that gives "a=1b=2" plus the secret,
            // hashed with MD5 and written as lowercase hex. The parameters are passed as b then a
            // to check the sorting.
            string md5 = Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes("a=1b=2YOUR_RENREN_APP_SECRET")));
            Assert.Equal(md5, rr.CalSig(new List<RequestParameter> { new RequestParameter("b", "2"), new RequestParameter("a", "1") }));

            // Console output is captured during the login calls so the test can check that neither
            // the secret nor the token is written out.
            System.IO.TextWriter stdout = Console.Out;
            var log = new System.IO.StringWriter();
            Console.SetOut(log);
            Assert.True(rr.ClientLogin("player@example.com", "pass"));    // over https, through the grant page
            Assert.Equal(rr.AccessToken, Json(Next(phone))["access_token"]);
            string token = rr.GetAccessTokenByPassword("player@example.com", "pass");
            Assert.Equal(token, Json(Next(phone))["access_token"]);
            string refresh = rr.RefreshToken;
            token = rr.GetAccessTokenByRefreshToken(refresh);
            Assert.Equal(token, rr.AccessToken);
            // A refresh token works once; reusing it gives null.
            Assert.Null(rr.GetAccessTokenByRefreshToken(refresh));
            Console.SetOut(stdout);
            Assert.DoesNotContain("YOUR_RENREN_APP_SECRET", log.ToString());
            Assert.DoesNotContain(token, log.ToString());
            Assert.Equal("http://api.renren.com/restserver.do/feed.json", new Commands().Url("feed"));

            RequestParameter[] feed = { new RequestParameter("method", "feed.publishFeed"), new RequestParameter("access_token", token) };
            RenrenClient poster = new RenrenClient("YOUR_RENREN_APP_KEY", "YOUR_RENREN_APP_SECRET", token, refresh);
            // Signed with the right secret, the feed is accepted and a post_id comes back.
            Assert.Contains("post_id", poster.SendCommand(poster.BaseAPIUrl, RequestMethod.Post, feed));
            RenrenClient wrongSecret = new RenrenClient("YOUR_RENREN_APP_KEY", "other", token, refresh);
            Assert.Contains("error_code", wrongSecret.SendCommand(poster.BaseAPIUrl, RequestMethod.Post, feed));
            // The post signed with the wrong secret got an error_code and was not recorded, so
            // only one post exists.
            Assert.Single(server.Posts);
        }

        [Fact]
        public void FirstShareSignsInAndSavesTheTokenSecondPostsWithIt()
        {
            ShareToSNS sns = Sharing();
            sns.CallSina();
            // Runs long enough for the three replies named here to arrive.
            Engine.Run(0.1f);    // sign-in code, token, post result
            Assert.Equal(Done, sns.snsResult);
            sns.snsResult = string.Empty;
            sns.CallRenren();
            Engine.Run(0.1f);    // sign-in code, token; Renren posts directly
            Assert.Equal(Done, sns.snsResult);
            string[] tokens = { Saved("sinaat"), Saved("rrat") };
            Assert.DoesNotContain(string.Empty, tokens);

            string data = Application.persistentDataPath;
            // Engine.Reset clears persistentDataPath, so it is restored afterwards. This way the
            // token files from before the reset are found again, as after an app restart.
            Engine.Reset();
            Application.persistentDataPath = data;
            sns = Sharing();
            sns.CallRenren();
            // With a saved token, Renren finishes inside CallRenren, with no frame needed.
            Assert.Equal(Done, sns.snsResult);
            sns.snsResult = string.Empty;
            sns.CallSina();
            Engine.Run(0.1f);
            Assert.Equal(Done, sns.snsResult);
            // The tokens are unchanged, so no new sign-in happened; the four posts are two from
            // each run.
            Assert.Equal(tokens, new[] { Saved("sinaat"), Saved("rrat") });    // no new sign-in
            Assert.Equal(4, server.Posts.Count);
        }

        [Fact]
        public void RefusedTokenIsClearedAndTheSignInPageReopens()
        {
            SaveTokens("expired");
            ShareToSNS sns = Sharing();
            sns.CallRenren();
            // The refused token is cleared at once. snsResult stays empty until the reopened
            // sign-in completes and the post goes through.
            Assert.Equal(string.Empty, sns.snsResult);
            Assert.Equal(string.Empty, Saved("rrat"));
            Engine.Run(0.1f);
            Assert.Equal(Done, sns.snsResult);
            sns.snsResult = string.Empty;
            sns.CallSina();
            Engine.Run(0.1f);
            Assert.Equal(Done, sns.snsResult);
            Assert.DoesNotContain(Saved("sinaat"), new[] { "expired", string.Empty });
            Assert.DoesNotContain(Saved("rrat"), new[] { "expired", string.Empty });
            Assert.Equal(2, server.Posts.Count);
        }

        [Fact]
        public void WithoutServerPostsFailAndTheDrawGivesTheNetworkError()
        {
            SaveTokens("saved");
            // The proxy still points at the stopped server, so nothing answers.
            server.Stop();    // the proxy still points at it: nothing answers
            ShareToSNS sns = Sharing();
            sns.CallRenren();
            Assert.Equal(Failed, sns.snsResult);
            sns.snsResult = string.Empty;
            sns.CallSina();
            Engine.Step();
            Assert.Equal(Failed, sns.snsResult);
            // A failed post leaves the saved tokens in place; only a refused token clears them, as
            // in the previous test.
            Assert.Equal(new[] { "saved", "saved" }, new[] { Saved("sinaat"), Saved("rrat") });

            sns.CallSeltenor();
            Engine.Step();
            // With no server, the draw writes nothing and the regularization value stays 0.
            Assert.Equal(string.Empty, NetInfoMessage.netInfoMessage);
            Assert.Equal(0, NetMessageInfoController.Instance().NetMessageRegularization());
        }

        [Fact]
        public void DisabledNetworkOnlyLogs()
        {
            ShareToSNS sns = Sharing();
            // Sina sharing is switched off here, while Renren stays on.
            sns.EnableSinaButton = false;
            Fresh.Add<showSNSResult>("Panel sns");
            CallSNS sinaButton = Fresh.Add<CallSNS>("sina button");
            CallSNS rrButton = Fresh.Add<CallSNS>("renren button");
            // snsType 1 is the Sina button and 3 the Renren button. One frame runs before the
            // clicks.
            sinaButton.snsType = 1;
            rrButton.snsType = 3;
            Engine.Step();
            sinaButton.SendMessage("OnClick");
            Engine.Run(0.1f);
            // The disabled Sina click sends nothing to the server; the Renren click that follows
            // sends exactly one post.
            Assert.Empty(server.Posts);
            rrButton.SendMessage("OnClick");
            Engine.Run(0.1f);
            Assert.Single(server.Posts);
        }

        [Fact]
        public void DrawsLandInNetInfoMessageAndTheFourthOfADayGives8()
        {
            ShareToSNS sns = Sharing();
            HashSet<string> draws = new HashSet<string>();
            for (int i = 0; i < 3; i++)
            {
                sns.CallSeltenor();
                // The draw result only arrives after a frame, so netInfoMessage is still empty
                // right after the call.
                Assert.Equal(string.Empty, NetInfoMessage.netInfoMessage);
                Engine.Step();
                // Each draw is "0," then a digit from 1 to 5, then a 32-character lowercase hex
                // string.
                Assert.Matches("^0,[1-5],[0-9a-f]{32}$", NetInfoMessage.netInfoMessage);
                Assert.InRange(NetMessageInfoController.Instance().NetMessageLottery(), 1, 5);
                draws.Add(NetInfoMessage.netInfoMessage);
            }
            // All three draw strings differ.
            Assert.Equal(3, draws.Count);
            sns.CallSeltenor();
            Engine.Step();
            // The fourth draw is answered with "8,", and the regularization value reads 8.
            Assert.Equal("8,", NetInfoMessage.netInfoMessage);
            Assert.Equal(8, NetMessageInfoController.Instance().NetMessageRegularization());
        }
    }
}
