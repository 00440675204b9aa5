// Stand-in for the search engine's link-submit API and the update server (not the real services):
// command-line start of LocalServer.Server, for local runs. See Server.cs.
using System;
using System.Threading;

namespace LocalServer
{
    public static class Program
    {
        private const string Usage =
            "usage: LocalServer.exe [--port N] [--site HOST --token TOKEN [--quota N]]... [--update-info FILE.json]\n" +
            "  --port         port on 127.0.0.1 (default 18080)\n" +
            "  --site         a site of the link-submit API; --token and --quota (default 100 a day) belong to the last --site\n" +
            "  --update-info  RemoteAppInfo JSON answered on " + Server.UpdatePath + " (without it: 404)";

        public static int Main(string[] args)
        {
            var port = 18080;
            string updateInfo = null;
            var siteList = new System.Collections.Generic.List<string[]>(); // site, token, quota
            try
            {
                for (var i = 0; i < args.Length; i++)
                {
                    var name = args[i];
                    if (name == "--help" || name == "-h") { Console.WriteLine(Usage); return 0; }
                    if (i + 1 >= args.Length) throw new ArgumentException("missing value after " + name);
                    var value = args[++i];
                    switch (name)
                    {
                        case "--port": port = int.Parse(value); break;
                        case "--update-info": updateInfo = value; break;
                        case "--site": siteList.Add(new[] { value, null, "100" }); break;
                        case "--token":
                        case "--quota":
                            if (siteList.Count == 0) throw new ArgumentException(name + " before --site");
                            siteList[siteList.Count - 1][name == "--token" ? 1 : 2] = value;
                            break;
                        default: throw new ArgumentException("unknown option " + name);
                    }
                }
                foreach (var site in siteList)
                {
                    if (string.IsNullOrEmpty(site[1])) throw new ArgumentException("no --token for site " + site[0]);
                    int.Parse(site[2]);
                }
            }
            catch (Exception ex) when (ex is ArgumentException || ex is FormatException || ex is OverflowException)
            {
                Console.Error.WriteLine(ex.Message);
                Console.Error.WriteLine(Usage);
                return 2;
            }

            using (var server = new Server { UpdateInfoPath = updateInfo, Log = Console.Out })
            {
                foreach (var site in siteList) server.AddSite(site[0], site[1], int.Parse(site[2]));
                server.Start(port);
                Console.WriteLine("listening on " + server.BaseAddress + " : POST " + Server.SubmitPath + "?site=..&token=.. , GET/POST " + Server.UpdatePath);
                foreach (var site in siteList) Console.WriteLine("site " + site[0] + ", quota " + site[2] + " a day");
                Console.WriteLine(updateInfo == null ? "no update info: update check answers 404" : "update info: " + updateInfo);

                var stopped = new ManualResetEvent(false);
                Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stopped.Set(); };
                stopped.WaitOne();
            }
            return 0;
        }
    }
}
