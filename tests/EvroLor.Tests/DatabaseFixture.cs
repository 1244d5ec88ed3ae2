using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using EvroLor.Utils.Data.DAL;
using EvroLor.Utils.Data.DBUpdate;
using Xunit;

namespace EvroLor.Tests
{
    /// <summary>
    /// Startet den SQL-Server-Stand-in (stubs/SqlServerStandIn) auf einem freien Port mit einer frischen
    /// Datenbankdatei, richtet Contect.ConnectionString darauf, spielt das Grundschema ein und bringt es mit
    /// Version1300.Update2142 … Update2171 auf den aktuellen Stand.
    /// </summary>
    public sealed class DatabaseFixture : IDisposable
    {
        private readonly Process standIn;
        /// <summary>
        /// A new file per run, so runs in parallel never share a database.
        /// </summary>
        private readonly string databaseFile = Path.Combine(Path.GetTempPath(), "evrolor-test-" + Guid.NewGuid().ToString("N") + ".db");

        public string ConnectionString { get; }

        public DatabaseFixture()
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up from the output folder until the folder holding EvroLor.sln.
            while (!File.Exists(Path.Combine(root, "EvroLor.sln")))
                root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar));
            // Takes the newest build by write time when several configurations exist.
            string dll = Directory.GetFiles(Path.Combine(root, "stubs", "SqlServerStandIn", "bin"), "SqlServerStandIn.dll", SearchOption.AllDirectories)
                .OrderByDescending(File.GetLastWriteTimeUtc).First();

            // Port 0 lets the process choose a free port. Standard input is redirected so that
            // closing it in Dispose asks the process to stop.
            standIn = Process.Start(new ProcessStartInfo("dotnet", "\"" + dll + "\" 0 \"" + databaseFile + "\"")
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true
            });
            // The first output line ends with ":" and the port.
            string line = standIn.StandardOutput.ReadLine() ?? throw new InvalidOperationException("stand-in did not start");
            string port = line.Substring(line.LastIndexOf(':') + 1);

            ConnectionString = "Data Source=127.0.0.1," + port + ";Initial Catalog=EvroLor;User ID=evrolor;Password=evrolor";
            Contect.ConnectionString = ConnectionString;
            if (!Contect.ExcuteScript("BaseSchema.sql"))
                throw new InvalidOperationException("BaseSchema.sql failed");
            Version1300.dbPauseParameter = 0;
            var failed = RunUpdates();
            if (failed.Count > 0)
                throw new InvalidOperationException(string.Join(", ", failed) + " failed: " + Version1300.updateErrors);
        }

        /// <summary>
        /// Ruft Update2142 … Update2171 der Reihe nach auf; liefert die Namen derer, die false zurückgaben.
        /// </summary>
        public static List<string> RunUpdates()
        {
            var failed = new List<string>();
            // 2142 to 2171 inclusive is 30 updates. They are found by name through reflection, so
            // each must be a public static method without parameters that returns bool.
            for (int nr = 2142; nr <= 2171; nr++)
                if (!(bool)typeof(Version1300).GetMethod("Update" + nr).Invoke(null, null))
                    failed.Add("Update" + nr);
            return failed;
        }

        /// <summary>
        /// Erster Wert der ersten Zeile einer Abfrage
        /// </summary>
        public static object Scalar(string sql)
        {
            // Throws if the query returns no row.
            return Contect.OpenCommand(sql).Rows[0][0];
        }

        /// <summary>
        /// Verbindung zu einem Port, an dem niemand lauscht: jeder Zugriff scheitert mit einer SqlException
        /// </summary>
        public static string UnreachableConnectionString()
        {
            // Port 0 lets the system pick a free port. The listener stops right away, so nothing
            // answers there. Connect Timeout=3 keeps the failure short.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return "Data Source=127.0.0.1," + port + ";User ID=x;Password=x;Connect Timeout=3";
        }

        /// <summary>
        /// Führt action mit einem anderen Contect.ConnectionString aus und stellt danach den bisherigen wieder her
        /// </summary>
        public static void WithConnectionString(string connectionString, Action action)
        {
            string before = Contect.ConnectionString;
            Contect.ConnectionString = connectionString;
            try
            {
                action();
            }
            finally
            {
                Contect.ConnectionString = before;
            }
        }

        public void Dispose()
        {
            // The file is deleted only after the process has exited or been killed, after a wait
            // of 10 s.
            standIn.StandardInput.Close();
            if (!standIn.WaitForExit(10000))
                standIn.Kill();
            File.Delete(databaseFile);
        }
    }

    /// <summary>
    /// One DatabaseFixture is built for the whole collection and disposed after its last test.
    /// </summary>
    [CollectionDefinition("Database")]
    public class DatabaseCollection : ICollectionFixture<DatabaseFixture>
    {
    }
}
