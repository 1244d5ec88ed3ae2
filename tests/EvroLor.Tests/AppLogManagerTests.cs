/*
 * Runs AppLogManager against the shared test database. Each test tags its messages with a fresh
 * GUID so it can pick out its own rows among rows written by other tests, and counts are compared
 * before and after the calls. The tests cover the per-level write methods, AddLog with context
 * fields and a job id, the EXTENDED_LOG switch, repeat suppression for the SyncService module, the
 * text-file fallback when the database cannot be reached, and deletion of old log files. Some
 * tests change static members of AppLogManager or global parameters.
 */
using System;
using System.IO;
using System.Linq;
using EvroLor.Utils;
using EvroLor.Utils.Data.BL;
using EvroLor.Utils.Data.DAL;
using Xunit;

namespace EvroLor.Tests
{
    /// <summary>
    /// Tests in one xUnit collection never run in parallel with each other, which these tests need
    /// because they compare global log counts and switch shared parameters.
    /// </summary>
    [Collection("Database")]
    public class AppLogManagerTests
    {
        /// <summary>
        /// Computed once, one day back, so every row written during the run falls inside the window
        /// that GetLogs is asked for.
        /// </summary>
        private static readonly DateTimeOffset Since = DateTimeOffset.Now.AddDays(-1);

        /// <summary>
        /// The "N" format gives 32 hex digits without dashes, so a Contains check on it matches
        /// only the messages of the calling test.
        /// </summary>
        private static string Tag()
        {
            return Guid.NewGuid().ToString("N");
        }

        /// <summary>
        /// This is the folder where the tests expect AppLogManager to write its text log files.
        /// </summary>
        private static string LogFolder()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "EvroLor Solutions\\EvroLor Logfiles");
        }

        [Fact]
        public void EachLevelIsWrittenToLogData()
        {
            string tag = Tag();
            // The count is taken first, so the +4 check below still holds when earlier tests have
            // left rows behind.
            int before = AppLogManager.GetCountAllLogs();

            Assert.True(AppLogManager.Error("E" + tag));
            Assert.True(AppLogManager.Important("W" + tag));
            Assert.True(AppLogManager.Info("I" + tag));
            Assert.True(AppLogManager.Debug("D" + tag));

            // All four calls add a row, Debug included.
            Assert.Equal(before + 4, AppLogManager.GetCountAllLogs());
            // Only three rows come back although four were counted, so this query does not return
            // the Debug row. The rows come in the order Error, Important, Info.
            var logs = AppLogManager.GetLogs(Since, true, true, true).Where(l => l.Message.Contains(tag)).ToList();
            Assert.Equal("Error Important Info", string.Join(" ", logs.Select(l => l.ErrorTyp)));
            // The stored message is a space, the user name, "; " and then the text. Since no
            // module was set, the row gets UnknownApp.
            Assert.Equal(" " + AppLogManager.UserName + "; E" + tag, logs[0].Message);
            Assert.Equal(LogAppModul.UnknownApp, logs[0].AppModul);
            // With the first and third flags off, the Error row is not returned.
            Assert.Empty(AppLogManager.GetLogs(Since, false, true, false).Where(l => l.Message.Contains("E" + tag)));
        }

        [Fact]
        public void AddLogKeepsContextAndClampsJobId()
        {
            string tag = Tag();
            // The arguments are level, module, logged id 42, context type 3, message, stack trace
            // and job id. The exact-match checks below show that AddLog adds no user-name prefix.
            AppLogManager.AddLog(LogErrorTyp.Info, LogAppModul.Suite, 42, 3, "J" + tag, "stack", 77);
            AppLogManager.AddLog(LogErrorTyp.Info, LogAppModul.Suite, 42, 3, "K" + tag, "stack", 300);

            var log = Assert.Single(AppLogManager.GetLogsFromJob(77), l => l.Message == "J" + tag);
            Assert.Equal(42ul, log.LoggedId);
            Assert.Equal(3, log.KontextTyp);
            Assert.Equal("stack", log.StackTrace);
            // A job id of 300 is read back under job 0, while 77 is kept as it was.
            Assert.Single(AppLogManager.GetLogsFromJob(0), l => l.Message == "K" + tag);
        }

        [Fact]
        public void ExtendedIsWrittenOnlyWhenSwitchedOn()
        {
            string tag = Tag();
            // With the switch at "0", Extended returns false, and the single-row check below shows
            // that it writes nothing.
            GlobalParameterManager.Save("EXTENDED_LOG", "0");
            Assert.False(AppLogManager.Extended("X" + tag));

            GlobalParameterManager.Save("EXTENDED_LOG", "1");
            Assert.True(AppLogManager.Extended("Y" + tag));
            // Switched off again so the setting does not carry over into other tests of the
            // collection.
            GlobalParameterManager.Save("EXTENDED_LOG", "0");

            // Even with all three flags off, the Extended row is returned. EndsWith is used
            // because the user-name prefix comes before the text.
            var logs = AppLogManager.GetLogs(Since, false, false, false).Where(l => l.Message.Contains(tag)).ToList();
            Assert.Equal(LogErrorTyp.Extended, Assert.Single(logs).ErrorTyp);
            Assert.EndsWith("Y" + tag, logs[0].Message);
        }

        [Fact]
        public void SyncServiceSuppressesRepeatWithinTheHour()
        {
            string tag = Tag();
            int before = AppLogManager.GetCountSyncServiceLogs();
            // The finally block puts the lower-case member back to Null, so a failing call cannot
            // leave SyncService set for later tests.
            AppLogManager.AppModul = LogAppModul.SyncService;
            try
            {
                AppLogManager.Error("S" + tag);
                AppLogManager.Error("S" + tag);
                AppLogManager.Info("S" + tag);
            }
            finally
            {
                AppLogManager.appModul = LogAppModul.Null;
            }
            // Three calls with the same text within the hour give only two new SyncService rows.
            Assert.Equal(before + 2, AppLogManager.GetCountSyncServiceLogs());
        }

        [Fact]
        public void FailedInsertGoesToTextFile()
        {
            string tag = Tag();
            // The tag makes the file name unique, so old content cannot satisfy the check.
            AppLogManager.ExeName = "EvroLorTest" + tag;
            // The lambda runs with an unreachable connection string. Error still returns true,
            // because the message goes to the text file instead.
            DatabaseFixture.WithConnectionString(DatabaseFixture.UnreachableConnectionString(), () => Assert.True(AppLogManager.Error("F" + tag)));

            string file = Path.Combine(LogFolder(), AppLogManager.ExeName + "_" + DateTime.Now.ToString("yyyy-MM-dd") + "_Log.txt");
            Assert.Contains("F" + tag, File.ReadAllText(file));
            // The insert failed, so no database row carries the tag.
            Assert.Empty(AppLogManager.GetLogs(Since, true, true, true).Where(l => l.Message.Contains(tag)));
            File.Delete(file);
        }

        [Fact]
        public void DeleteRemovesOnlyOldLogFilesOfThisProgram()
        {
            string folder = LogFolder();
            Directory.CreateDirectory(folder);
            // A unique ExeName means only the files created here match this program.
            AppLogManager.ExeName = "EvroLorDel" + Tag();
            string old = Path.Combine(folder, AppLogManager.ExeName + "_2000-01-01_Log.txt");
            string today = Path.Combine(folder, AppLogManager.ExeName + "_" + DateTime.Now.ToString("yyyy-MM-dd") + "_Log.txt");
            // This name contains ExeName but does not start with it. It must survive, which shows
            // that Delete takes only files whose names begin with this program's name.
            string other = Path.Combine(folder, "Andere" + AppLogManager.ExeName + "_2000-01-01_Log.txt");
            foreach (string f in new[] { old, today, other })
                File.WriteAllText(f, "x");

            // All three files were written just now, so the 2000-01-01 file can only be picked by
            // the date in its name, which is older than 30 days. Today's file is kept.
            AppLogManager.Delete(30);

            Assert.False(File.Exists(old));
            Assert.True(File.Exists(today));
            Assert.True(File.Exists(other));
            File.Delete(today);
            File.Delete(other);
        }
    }
}
