// Stand-in for the search engine's link-submit API (http://data.zz.baidu.com/urls) and for the update server
// (http://software.vendor.example/checkupdate.php), for local runs and tests: not the real services.
// It listens on 127.0.0.1, checks each site's token, counts each site's daily quota, sorts the posted links
// into success / not_same_site / not_valid, and answers the update check from a RemoteAppInfo JSON file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Newtonsoft.Json.Linq;

namespace LocalServer
{
    /// <summary>
    /// Local HTTP server: link-submit API on <see cref="SubmitPath"/>, update check on <see cref="UpdatePath"/>.
    /// </summary>
    public class Server : IDisposable
    {
        /// <summary>Path of the link-submit API (query: site, token; body: one link a line).</summary>
        public const string SubmitPath = "/urls";

        /// <summary>Path of the update check that AutoUpdater posts to.</summary>
        public const string UpdatePath = "/checkupdate.php";

        /// <summary>Most links one post may carry ("only 2000 urls are allowed once").</summary>
        public const int MaxUrlsPerPost = 2000;

        private class SiteAccount
        {
            public string Token;
            public int Quota;
            public int Remain;
            public DateTime Day;
        }

        private readonly Dictionary<string, SiteAccount> sites = new Dictionary<string, SiteAccount>(StringComparer.OrdinalIgnoreCase);
        private readonly object locker = new object();
        private HttpListener listener;

        /// <summary>RemoteAppInfo JSON file answered on <see cref="UpdatePath"/>; null: 404.</summary>
        public string UpdateInfoPath { get; set; }

        /// <summary>Where each request is logged (one line); null: no log.</summary>
        public TextWriter Log { get; set; }

        /// <summary>The port listened on (after <see cref="Start"/>).</summary>
        public int Port { get; private set; }

        /// <summary>Scheme and host of the server, e.g. http://127.0.0.1:18080</summary>
        public string BaseAddress => "http://127.0.0.1:" + Port;

        /// <summary>
        /// Adds a site with its token and daily quota.
        /// </summary>
        public void AddSite(string site, string token, int quota)
        {
            lock (locker)
            {
                sites[NormalizeSite(site)] = new SiteAccount { Token = token, Quota = quota, Remain = quota, Day = DateTime.Today };
            }
        }

        /// <summary>
        /// Starts listening on 127.0.0.1:port (port 0: a free port, read it from <see cref="Port"/>).
        /// </summary>
        public void Start(int port)
        {
            if (listener != null) throw new InvalidOperationException("already started");
            if (port == 0) port = FindFreePort();
            var l = new HttpListener();
            l.Prefixes.Add("http://127.0.0.1:" + port + "/");
            l.Start();
            Port = port;
            listener = l;
            l.BeginGetContext(OnContext, l);
        }

        /// <summary>
        /// Stops listening.
        /// </summary>
        public void Stop()
        {
            var l = listener;
            listener = null;
            if (l == null) return;
            l.Close();
        }

        public void Dispose()
        {
            Stop();
        }

        private static int FindFreePort()
        {
            var tcp = new TcpListener(IPAddress.Loopback, 0);
            tcp.Start();
            var port = ((IPEndPoint)tcp.LocalEndpoint).Port;
            tcp.Stop();
            return port;
        }

        // no thread is left blocked in GetContext: under Mono such a thread does not wake on Close
        private void OnContext(IAsyncResult result)
        {
            var l = (HttpListener)result.AsyncState;
            HttpListenerContext context;
            try
            {
                context = l.EndGetContext(result);
            }
            catch (Exception)
            {
                return; // stopped
            }
            try
            {
                l.BeginGetContext(OnContext, l);
            }
            catch (Exception)
            {
                // stopped meanwhile: still answer this request
            }
            Handle(context);
        }

        private void Handle(HttpListenerContext context)
        {
            var request = context.Request;
            var path = request.Url.AbsolutePath;
            int status;
            string body;
            try
            {
                if (string.Equals(path, SubmitPath, StringComparison.OrdinalIgnoreCase))
                {
                    if (request.HttpMethod != "POST")
                    {
                        status = 405;
                        body = Error(405, "method not allowed");
                    }
                    else
                    {
                        string content;
                        using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                        {
                            content = reader.ReadToEnd();
                        }
                        body = SubmitLinks(request.QueryString["site"], request.QueryString["token"], content, out status);
                    }
                }
                else if (string.Equals(path, UpdatePath, StringComparison.OrdinalIgnoreCase))
                {
                    body = CheckUpdate(out status);
                }
                else
                {
                    status = 404;
                    body = Error(404, "not found");
                }
            }
            catch (Exception ex)
            {
                status = 500;
                body = Error(500, "internal error, please try later");
                Log?.WriteLine("error: " + ex.Message);
            }

            try
            {
                var bytes = Encoding.UTF8.GetBytes(body);
                var response = context.Response;
                response.StatusCode = status;
                response.ContentType = "application/json; charset=utf-8";
                response.ContentLength64 = bytes.Length;
                response.OutputStream.Write(bytes, 0, bytes.Length);
                response.Close();
            }
            catch (Exception ex)
            {
                Log?.WriteLine("error: " + ex.Message);
            }
            Log?.WriteLine(string.Format("{0:HH:mm:ss} {1} {2} -> {3} {4}", DateTime.Now, request.HttpMethod, request.Url.PathAndQuery, status, body));
        }

        /// <summary>
        /// Link-submit API: checks site, token, body and quota, then sorts the links.
        /// </summary>
        private string SubmitLinks(string site, string token, string content, out int status)
        {
            var links = new List<string>();
            foreach (var line in (content ?? string.Empty).Split('\n'))
            {
                var link = line.Trim();
                if (link.Length > 0) links.Add(link);
            }

            lock (locker)
            {
                SiteAccount account;
                var siteHost = NormalizeSite(site);
                if (siteHost.Length == 0 || !sites.TryGetValue(siteHost, out account))
                {
                    status = 400;
                    return Error(400, "site error");
                }
                if (string.IsNullOrEmpty(token) || token != account.Token)
                {
                    status = 401;
                    return Error(401, "token is not valid");
                }
                if (links.Count == 0)
                {
                    status = 400;
                    return Error(400, "empty content");
                }
                if (links.Count > MaxUrlsPerPost)
                {
                    status = 400;
                    return Error(400, "only 2000 urls are allowed once");
                }

                if (account.Day != DateTime.Today)
                {
                    account.Day = DateTime.Today;
                    account.Remain = account.Quota;
                }

                var notSameSite = new JArray();
                var notValid = new JArray();
                var success = 0;
                foreach (var link in links)
                {
                    Uri uri;
                    if (!Uri.TryCreate(link, UriKind.Absolute, out uri) || (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps) || uri.Host.Length == 0)
                        notValid.Add(link);
                    else if (!string.Equals(uri.Host, siteHost, StringComparison.OrdinalIgnoreCase))
                        notSameSite.Add(link);
                    else
                        success++;
                }

                // a post whose valid links exceed what is left of today's quota is refused whole
                if (account.Remain == 0 || success > account.Remain)
                {
                    status = 400;
                    return Error(400, "over quota");
                }

                account.Remain -= success;
                status = 200;
                return new JObject
                {
                    { "remain", account.Remain },
                    { "success", success },
                    { "not_same_site", notSameSite },
                    { "not_valid", notValid },
                }.ToString(Newtonsoft.Json.Formatting.None);
            }
        }

        /// <summary>
        /// Update check: the RemoteAppInfo JSON file, or 404 when none is given.
        /// </summary>
        private string CheckUpdate(out int status)
        {
            var infoPath = UpdateInfoPath;
            if (string.IsNullOrWhiteSpace(infoPath) || !File.Exists(infoPath))
            {
                status = 404;
                return Error(404, "not found");
            }
            var json = File.ReadAllText(infoPath, Encoding.UTF8);
            JToken.Parse(json); // a broken file answers 500
            status = 200;
            return json;
        }

        private static string Error(int error, string message)
        {
            return new JObject { { "error", error }, { "message", message } }.ToString(Newtonsoft.Json.Formatting.None);
        }

        /// <summary>
        /// Site as its lower-case host name: "https://www.example.com/" and "www.example.com" are the same site.
        /// </summary>
        private static string NormalizeSite(string site)
        {
            site = (site ?? string.Empty).Trim();
            Uri uri;
            if (site.Contains("://") && Uri.TryCreate(site, UriKind.Absolute, out uri)) return uri.Host.ToLowerInvariant();
            return site.TrimEnd('/').ToLowerInvariant();
        }
    }
}
