using System;
using System.IO;
using X.CommLib.DbTools;
using Xunit;

namespace Tests
{
    public class SettingStoreTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so each test gets its own folder and
        /// database.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "xtests-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            if (Directory.Exists(folder)) Directory.Delete(folder, true);
        }

        [Fact]
        public void LoadCreatesTheDatabaseInAMissingFolder()
        {
            // Both folders a and b are missing, so Load has to create the whole chain.
            var path = Path.Combine(folder, "a", "b", "settings.db");
            new SqliteSettingManager().Load(path);
            Assert.True(File.Exists(path));
        }

        [Fact]
        public void StoredValuesReadBackAfterReopening()
        {
            var path = Path.Combine(folder, "settings.db");
            var store = new SqliteSettingManager();
            store.Load(path);
            store.SetValue("token", "abc");
            store.SetValue("keep", false);
            store.SetValue("count", 7);
            // The second write replaces the first, so 8 reads back, not 7.
            store.SetValue("count", 8);

            // A second instance reads the file, so the values must have been persisted, not just
            // held in memory.
            var reopened = new SqliteSettingManager();
            reopened.Load(path, null);
            Assert.Equal("abc", reopened.GetValue("token", string.Empty));
            Assert.False(reopened.GetValue("keep", true));
            Assert.Equal(8, reopened.GetValue("count", 0));
            // A missing key returns the supplied default, for an int and for a bool alike.
            Assert.Equal(5, reopened.GetValue("missing", 5));
            Assert.True(reopened.GetValue("missing", true));
        }
    }
}
