using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using EvroLor.Utils.Data.DAL;
using Xunit;

namespace EvroLor.Tests
{
    /// <summary>
    /// Startet den SQL-Server-Stand-in (stubs/SqlServerStandIn) auf einem freien Port mit einer frischen
    /// Datenbankdatei, richtet Contect.ConnectionString darauf und spielt das Grundschema ein.
    /// </summary>
    public sealed class DatabaseFixture : IDisposable
    {
        private readonly Process standIn;
        private readonly string databaseFile = Path.Combine(Path.GetTempPath(), "evrolor-test-" + Guid.NewGuid().ToString("N") + ".db");

        public string ConnectionString { get; }

        public DatabaseFixture()
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "EvroLor.sln")))
                root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar));
            string dll = Directory.GetFiles(Path.Combine(root, "stubs", "SqlServerStandIn", "bin"), "SqlServerStandIn.dll", SearchOption.AllDirectories)
                .OrderByDescending(File.GetLastWriteTimeUtc).First();

            standIn = Process.Start(new ProcessStartInfo("dotnet", "\"" + dll + "\" 0 \"" + databaseFile + "\"")
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true
            });
            string line = standIn.StandardOutput.ReadLine() ?? throw new InvalidOperationException("stand-in did not start");
            string port = line.Substring(line.LastIndexOf(':') + 1);

            ConnectionString = "Data Source=127.0.0.1," + port + ";Initial Catalog=EvroLor;User ID=evrolor;Password=evrolor";
            Contect.ConnectionString = ConnectionString;
            if (!Contect.ExcuteScript("BaseSchema.sql"))
                throw new InvalidOperationException("BaseSchema.sql failed");
        }

        public void Dispose()
        {
            standIn.StandardInput.Close();
            if (!standIn.WaitForExit(10000))
                standIn.Kill();
            File.Delete(databaseFile);
        }
    }

    [CollectionDefinition("Database")]
    public class DatabaseCollection : ICollectionFixture<DatabaseFixture>
    {
    }
}
