/*
 * Tests the update check by comparing the version in an update XML file with the version of the
 * running program. RunCheck writes a temporary update file and runs this assembly's Main in a
 * fresh AppDomain. The exit code carries the result: 1 means an update was found, 0 means none,
 * and 2 means no answer came within 30 seconds.
 */
using System;
using System.IO;
using System.Threading;
using EvroLor.Common;
using Xunit;

namespace EvroLor.Tests
{
    public class UpdateCheckerTests
    {
        /// <summary>
        /// Der Update-Check vergleicht mit der Version der aufrufenden Anwendung; die Tests führen
        /// dieses Assembly darum als Programm in einer eigenen AppDomain aus.
        /// </summary>
        public static int Main(string[] args)
        {
            // Main waits on the event for up to 30 seconds, so update is read only after OnUpdate
            // has set it.
            bool update = false;
            var done = new ManualResetEvent(false);
            var checker = new UpdateChecker(args[0]);
            checker.OnUpdate += u => { update = u; done.Set(); };
            checker.RunUpdateCheck();
            if (!done.WaitOne(TimeSpan.FromSeconds(30)))
                return 2;
            Console.WriteLine(checker.g_sUpdateVersion + " " + checker.g_sUpdateLink);
            return update ? 1 : 0;
        }

        private static int RunCheck(string updateVersion)
        {
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xml");
            // The file holds one Update element, whose version is compared with the version of
            // this test assembly.
            File.WriteAllText(path, "<?xml version=\"1.0\"?><Updates><Update updateversion=\"" + updateVersion
                + "\" updatelink=\"https://www.evrolor.example/setup.exe\" updateinfo_de=\"Neu\" updateinfo_en=\"New\" /></Updates>");
            string exe = typeof(UpdateCheckerTests).Assembly.Location;
            // ApplicationBase points at the test output folder, so the new domain resolves this
            // assembly and its references there.
            var domain = AppDomain.CreateDomain("UpdateCheck", null, new AppDomainSetup { ApplicationBase = Path.GetDirectoryName(exe) });
            try
            {
                // The file path is passed as a file URI and arrives in Main as args[0]. In finally
                // the domain is unloaded before the file is deleted.
                return domain.ExecuteAssembly(exe, new[] { new Uri(path).AbsoluteUri });
            }
            finally
            {
                AppDomain.Unload(domain);
                File.Delete(path);
            }
        }

        [Fact]
        public void NewerVersionThanCallingProgramReportsUpdate()
        {
            Assert.Equal(1, RunCheck("999.0.0.0"));
        }

        [Fact]
        public void OlderVersionThanCallingProgramReportsNoUpdate()
        {
            Assert.Equal(0, RunCheck("0.0.0.1"));
        }
    }
}
