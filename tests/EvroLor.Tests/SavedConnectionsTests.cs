/*
 * Tests the saved database connection files. A connection saved to an XML file keeps a
 * ConnectionString element, but the password does not appear in clear text, and reading the file
 * decrypts the value back to the original string. Saving to the default location follows
 * XDG_CONFIG_HOME and creates the folder. Files that are not XML, or whose value is not encrypted,
 * give null instead of a string.
 */
using System;
using System.IO;
using System.Linq;
using EvroLor.Common.Core;
using EvroLor.Common.CrossApplicationSettings;
using Xunit;

namespace EvroLor.Tests
{
    public class SavedConnectionsTests
    {
        /// <summary>
        /// The string contains a password so the test can check that it does not appear in the
        /// stored file.
        /// </summary>
        private const string CONN = "Data Source=sql01;Initial Catalog=EvroLor;User ID=zeit;Password=geheim";

        [Fact]
        public void SavedConnectionIsStoredEncryptedAndReadBackDecrypted()
        {
            // A random temp file name keeps runs from colliding, and finally deletes the file even
            // when an assertion fails.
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
        public void SavingInTheDefaultLocationCreatesItsFolder()
        {
            string config = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            // The old value is restored in finally because environment variables are process-wide,
            // and the temporary config folder is removed with its contents.
            string before = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", config);
            try
            {
                SavedConnections.SaveConnectionInDefaultLocation(new DBConnection { Name = "Neu", ConnectionString = CONN });

                // The default location must lie under the redirected config folder, and the saved
                // connection must be listed in Connections under its name.
                Assert.StartsWith(config, SavedConnections.ConnectionStringLocation.FullName);
                Assert.Equal(CONN, SavedConnections.Connections.Single(c => c.Name == "Neu").ConnectionString);
            }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", before);
                if (Directory.Exists(config))
                    Directory.Delete(config, true);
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

                // Valid XML holding an unencrypted value also gives null, so a value that fails to
                // decrypt is not passed on as text.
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
