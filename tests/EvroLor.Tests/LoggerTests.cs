/*
 * Checks the file and console output of the Logger singleton, which is configured through
 * AddSetting with LogSetting keys and string values. Each test gets its own temporary folder.
 * Activate points file output into it with the given rolling style and size rule, a time-only
 * format and all levels. Because Logger.Instance is shared, a test's settings stay in effect until
 * the next test overwrites them.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EvroLor.Utils;
using Xunit;

namespace EvroLor.Tests
{
    public class LoggerTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "evrolor-log-" + Guid.NewGuid().ToString("N"));

        public LoggerTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            // The logger is switched off before the folder is deleted, so later writes do not
            // target the removed path.
            Logger.Instance.AddSetting((int)LogSetting.Active, bool.FalseString);
            Directory.Delete(folder, true);
        }

        private static void Set(LogSetting setting, string value)
        {
            Logger.Instance.AddSetting((int)setting, value);
        }

        private void Activate(RollingStyle rolling, string maxSize = "0")
        {
            Set(LogSetting.Active, bool.TrueString);
            Set(LogSetting.LogType, LogType.File.ToString());
            Set(LogSetting.FileName, Path.Combine(folder, "app.log"));
            Set(LogSetting.RollingStyle, rolling.ToString());
            // RollingRuleValue carries the size limit used by Size and Composite rolling; the
            // tests pass it as text.
            Set(LogSetting.RollingRuleValue, maxSize);
            Set(LogSetting.LogDateTimeFormat, "HH:mm:ss");
            Set(LogSetting.LogLevel, LogLevel.All.ToString());
        }

        [Fact]
        public void LinesNameLevelAndCaller()
        {
            Activate(RollingStyle.None);
            // Level Debug still lets Info, Warn and Fatal through, giving one line each.
            Set(LogSetting.LogLevel, LogLevel.Debug.ToString());

            Logger.Instance.Info("erste");
            Logger.Instance.Warn("zweite");
            Logger.Instance.Fatal("dritte");

            string[] lines = File.ReadAllLines(Path.Combine(folder, "app.log"));
            Assert.Equal(3, lines.Length);
            // The expected line holds the time as HH:mm:ss, elapsed milliseconds in brackets, the
            // level, the caller's class.method:line, and then the message.
            Assert.Matches(@"^\d\d:\d\d:\d\d \(\d+ ms\) INFO LoggerTests\.LinesNameLevelAndCaller:\d+ - erste$", lines[0]);
            Assert.Contains(" WARN LoggerTests.LinesNameLevelAndCaller", lines[1]);
            Assert.Matches(@" FATAL LoggerTests\.LinesNameLevelAndCaller:\d+ - dritte$", lines[2]);
        }

        [Fact]
        public void InactiveLoggerWritesNothing()
        {
            Activate(RollingStyle.None);
            // Three ways of being silent are tried in turn: inactive, active with level Off, and
            // level Error with a Warn message. None of them may create a file.
            Set(LogSetting.Active, bool.FalseString);

            Logger.Instance.Error("nichts");
            Set(LogSetting.Active, bool.TrueString);
            Set(LogSetting.LogLevel, LogLevel.Off.ToString());
            Logger.Instance.Fatal("nichts");
            Set(LogSetting.LogLevel, LogLevel.Error.ToString());
            Logger.Instance.Warn("nichts");

            Assert.Empty(Directory.GetFiles(folder));
        }

        [Fact]
        public void SizeRollingStartsNextFileWhenFull()
        {
            // With a 300-byte limit, six Debug lines fill more than one file. The files are
            // numbered from "app 1.log", and none may exceed 300 bytes.
            Activate(RollingStyle.Size, "300");

            for (int i = 0; i < 6; i++)
                Logger.Instance.Debug("Zeile " + i);

            var files = Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(f => f).ToArray();
            Assert.True(files.Length > 1);
            Assert.Equal("app 1.log", files[0]);
            Assert.All(files, f => Assert.True(new FileInfo(Path.Combine(folder, f)).Length <= 300));

            // The write runs in a task with a 10-second wait, so a hang fails the test instead of
            // blocking it. The 200-character message is expected in the file numbered one past the
            // existing ones.
            string lang = new string('x', 200);
            Assert.True(Task.Run(() => Logger.Instance.Info(lang)).Wait(10000));
            Assert.Contains(lang, File.ReadAllText(Path.Combine(folder, "app " + (files.Length + 1) + ".log")));
        }

        [Fact]
        public void DateAndCompositeRollingNameTheDay()
        {
            string day = DateTime.Now.ToString("yyyyMMdd");

            Activate(RollingStyle.Once);
            Logger.Instance.Info("start");
            // The sleep puts the second line in a later second. Once rolling is still expected to
            // keep a single file named with the day.
            Thread.Sleep(1100);
            Logger.Instance.Info("später");
            string once = Assert.Single(Directory.GetFiles(folder));
            Assert.StartsWith("app " + day, Path.GetFileName(once));
            Assert.Contains("später", File.ReadAllText(once));

            Activate(RollingStyle.Date);
            Logger.Instance.Info("tag");
            Activate(RollingStyle.Composite, "2048000");
            Logger.Instance.Info("kombi");

            // Date rolling writes to "app yyyyMMdd.log", and Composite with a size limit writes to
            // "app yyyyMMdd_1.log".
            Assert.Contains("tag", File.ReadAllText(Path.Combine(folder, "app " + day + ".log")));
            Assert.Contains("kombi", File.ReadAllText(Path.Combine(folder, "app " + day + "_1.log")));
        }

        [Fact]
        public void ConsoleTypeWritesToTheConsole()
        {
            Activate(RollingStyle.None);
            Set(LogSetting.LogType, LogType.Console.ToString());
            // Console.Out is swapped for a StringWriter and restored in the finally block, so
            // console output in later tests is unaffected.
            TextWriter console = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            try
            {
                Logger.Instance.Warn("auf die Konsole");
            }
            finally
            {
                Console.SetOut(console);
            }

            Assert.Contains(" WARN LoggerTests.ConsoleTypeWritesToTheConsole", output.ToString());
            // The console type creates no file in the folder.
            Assert.Empty(Directory.GetFiles(folder));
        }
    }
}
