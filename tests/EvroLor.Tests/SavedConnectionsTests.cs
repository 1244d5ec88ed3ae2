using System.IO;
using EvroLor.Common.Core;
using EvroLor.Common.CrossApplicationSettings;
using Xunit;

namespace EvroLor.Tests
{
    public class SavedConnectionsTests
    {
        private const string CONN = "Data Source=sql01;Initial Catalog=EvroLor;User ID=zeit;Password=geheim";

        [Fact]
        public void SavedConnectionIsStoredEncryptedAndReadBackDecrypted()
        {
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xml");
            try
            {
                SavedConnections.SaveConnection(new DBConnection { Name = "Test", ConnectionString = CONN }, path);

                string stored = File.ReadAllText(path);
                Assert.Contains("<ConnectionString>", stored);
                Assert.DoesNotContain("geheim", stored);
                Assert.Equal(CONN, SavedConnections.GetConnStringFromFile(new FileInfo(path)));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void UnreadableFileGivesNoConnectionString()
        {
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xml");
            try
            {
                File.WriteAllText(path, "kein xml");
                Assert.Null(SavedConnections.GetConnStringFromFile(new FileInfo(path)));

                File.WriteAllText(path, "<Database><ConnectionString>nicht verschluesselt</ConnectionString></Database>");
                Assert.Null(SavedConnections.GetConnStringFromFile(new FileInfo(path)));
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
