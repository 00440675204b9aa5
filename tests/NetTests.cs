using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using Baidu.Core.LinkSubmit;
using X.CommLib.Net.AutoUpdate;
using X.CommLib.Net.WebRequestHelper;
using Xunit;

namespace Tests
{
    /// <summary>
    /// All tests in this collection share one local server, so each quota test registers a site of
    /// its own.
    /// </summary>
    [Collection("local server")]
    public class NetTests
    {
        private readonly LocalServerFixture fixture;

        public NetTests(LocalServerFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void SubmitSortsEachLinkAndReadsTheRemainingQuota()
        {
            // A quota of 10 leaves 9 once the one valid main-site link is accepted.
            fixture.Server.AddSite("www.quota.example", "t1", 10);
            var submiter = new LinkSubmiter { Site = "www.quota.example", Token = "t1" };

            // Only the first link counts against the quota; the other two are rejected before
            // submitting.
            var results = submiter.Submit(new[] { "http://www.quota.example/a", "http://other.example/b", "not a link" });

            Assert.True(results.Single(r => r.Url == "http://www.quota.example/a").Success);
            Assert.Equal("非主站链接", results.Single(r => r.Url == "http://other.example/b").Message);
            Assert.Equal("无效链接格式", results.Single(r => r.Url == "not a link").Message);
            Assert.Equal(9, submiter.Remain);
        }

        [Fact]
        public void AWrongTokenFailsEveryLinkWithTheTranslatedMessage()
        {
            // The fixture's default site with a token it does not accept, so every link fails.
            var submiter = new LinkSubmiter { Site = LocalServerFixture.Site, Token = "wrong" };

            var results = submiter.Submit(new[] { "http://www.example.com/a", "http://www.example.com/b" });

            Assert.All(results, r => Assert.False(r.Success));
            Assert.All(results, r => Assert.Contains("token错误", r.Message));
        }

        [Fact]
        public void AnExhaustedQuotaFailsTheLinksAndSetsRemainToZero()
        {
            fixture.Server.AddSite("www.spent.example", "t2", 1);
            var submiter = new LinkSubmiter { Site = "www.spent.example", Token = "t2" };
            // This first submit spends the only unit of quota, so the second one finds it
            // exhausted.
            submiter.Submit(new[] { "http://www.spent.example/1" });

            var results = submiter.Submit(new[] { "http://www.spent.example/2" });

            Assert.False(results[0].Success);
            Assert.Contains("超过每日配额", results[0].Message);
            Assert.Equal(0, submiter.Remain);
        }

        private List<string> SilentUpdate(Version localVersion)
        {
            var messages = new List<string>();
            var updater = new AutoUpdater { CheckType = CheckType.Auto };
            updater.OnLogginEvent += (sender, args) => messages.Add(args.Message);
            updater.SmartUpdate("http://unused.example/checkupdate.php", true, "TestApp", Path.GetTempPath(), localVersion);
            return messages;
        }

        [Fact]
        public void SilentUpdateWithTheSameVersionNeedsNoUpdate()
        {
            var infoPath = Path.GetTempFileName();
            File.WriteAllText(infoPath, new RemoteAppInfo { AppName = "TestApp", Version = new Version(1, 2, 3, 4), DownloadPath = "TestApp.exe" }.ToJson());
            // The path is cleared in finally, because the missing-info test expects the server to
            // have no update info.
            fixture.Server.UpdateInfoPath = infoPath;
            try
            {
                Assert.Contains("当前已是最新版本，无需更新", SilentUpdate(new Version(1, 2, 3, 4)));
            }
            finally
            {
                fixture.Server.UpdateInfoPath = null;
                File.Delete(infoPath);
            }
        }

        [Fact]
        public void AMissingUpdateInfoIsReportedAsNoUpdateInformation()
        {
            Assert.Contains("未在远程发现更新信息", SilentUpdate(new Version(1, 0)));
        }

        [Fact]
        public void EverySetCookieEntryOfAHeaderIsKept()
        {
            var header = new NameValueCollection { { "Set-Cookie", "a=1; Path=/" }, { "Set-Cookie", "b=2; Path=/" } };

            // Both Set-Cookie values survive, joined with ';', and the Path attributes are
            // dropped.
            Assert.Equal("a=1;b=2", CookiesHelper.FormatCookie(header));
        }

        [Fact]
        public void ARelativeFiddlerRequestKeepsTheHostPortAndTheQuery()
        {
            // Under Mono the query parser switches its domain's configuration to System.Web's, which would hide the
            // local server's address from the other tests: the request is read in a domain of its own.
            var domain = AppDomain.CreateDomain("fiddler", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                // DoCallBack takes a static method that returns nothing, so the result comes back
                // through the domain's data slot.
                domain.DoCallBack(ShowFiddlerRequest);
                var shown = (string)domain.GetData("shown");

                Assert.Contains("Path # /page", shown);
                Assert.Contains("id # 7", shown);
            }
            finally
            {
                // Unload even when an assertion fails, so the domain does not outlive the test.
                AppDomain.Unload(domain);
            }
        }

        private static void ShowFiddlerRequest()
        {
            var file = Path.GetTempFileName();
            // A relative request line, whose host and port come only from the Host header.
            File.WriteAllLines(file, new[] { "GET /page?id=7 HTTP/1.1", "Host: www.example.com:8080" });
            try
            {
                // This runs inside the child domain; SetData is the only way to hand the text
                // back.
                AppDomain.CurrentDomain.SetData("shown", CommLibTests.Traced(() => CookiesHelper.ShowFiddlerGetUrls(file, file)));
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
