using System;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The local stand-in server on the port that App.config points LinkSubmitUrl and UpdateUrl at.
    /// </summary>
    public class LocalServerFixture : IDisposable
    {
        public const string Site = "www.example.com";
        public const string Token = "good-token";

        public LocalServerFixture()
        {
            Server.AddSite(Site, Token, 1000);
            Server.Start(18731);
        }

        public LocalServer.Server Server { get; } = new LocalServer.Server();

        public void Dispose()
        {
            Server.Dispose();
        }
    }

    [CollectionDefinition("local server")]
    public class LocalServerCollection : ICollectionFixture<LocalServerFixture>
    {
    }
}
