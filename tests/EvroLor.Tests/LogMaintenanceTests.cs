/*
 * Checks how AppLogManager counts and deletes LogData rows and records the time of the last
 * clean-up in the global parameter LOGS_DELETED. InsertLog writes a row dated a given number of
 * days back in UTC. The tests then delete rows by age, by the retention setting in
 * SyncServiceSettings, or all at once.
 */
using System;
using EvroLor.Utils.Data.BL;
using EvroLor.Utils.Data.DAL;
using EvroLor.Utils.SyncService;
using Xunit;

namespace EvroLor.Tests
{
    [Collection("Database")]
    public class LogMaintenanceTests
    {
        private static void InsertLog(int daysAgo)
        {
            Contect.OpenCommand("INSERT INTO LogData (appModul, errorTyp, kontextTyp, kontextSubTyp, loggedId, timeStamp, message, stackTrace, version) VALUES (2, 2, 0, 0, 0, '"
                + DateTime.UtcNow.AddDays(-daysAgo).ToString("yyyy-MM-dd HH:mm:ss") + "', 'alt', '', '')");
        }

        private static string LastDeleted()
        {
            return GlobalParameterManager.GetItem("LOGS_DELETED", true).value;
        }

        [Fact]
        public void OldLogsAreCountedAndDeleted()
        {
            InsertLog(60);
            InsertLog(60);
            InsertLog(5);
            // The check uses >= because other tests in the shared database may have left older
            // rows.
            Assert.True(AppLogManager.GetCountOlderThan(30) >= 2);

            Assert.True(AppLogManager.DeleteLogsOlderThan(30));

            Assert.Equal(0, AppLogManager.GetCountOlderThan(30));
            Assert.True(AppLogManager.GetCountOlderThan(4) >= 1);
            // A successful age-based delete is expected to store the current date in LOGS_DELETED.
            Assert.Equal(DateTime.Now.Date, DateTime.Parse(LastDeleted()).Date);
        }

        [Fact]
        public void DeleteWithSuiteUsesRetentionSettingOnlyWithoutServicesOncePerDay()
        {
            Contect.OpenCommand("DELETE FROM SyncServiceSettings");
            Contect.OpenCommand("INSERT INTO SyncServiceSettings (settingTyp, contextId, setting, value) VALUES (1, 0, 'Global_LogDeleteDays', '10')");
            Contect.OpenCommand("INSERT INTO SyncServices (hostName, ip, status, activity, isDeleted, geaendertUserID, geaendertAm) VALUES ('host', 'ip', 0, 0, 0, 0, SYSDATETIMEOFFSET())");
            // LOGS_DELETED is set two days back so the once-per-day check lets the next clean-up
            // run.
            GlobalParameterManager.Save("LOGS_DELETED", DateTime.Now.AddDays(-2).ToString("s"));
            InsertLog(20);

            // With one active sync service the call deletes nothing. Once the service is marked
            // deleted, rows older than the 10 retention days go. A new 20-day row then survives,
            // because LOGS_DELETED already holds today.
            Assert.Equal(1, AppLogManager.GetServicesCount());
            Assert.Equal(10, AppLogManager.GetSyncServiceSettings(SyncSettingsTyp.Maintenance).ToInt(SyncSettingsEnum.Global_LogDeleteDays, 30));
            AppLogManager.DeleteLogsWithSuite();
            Assert.True(AppLogManager.GetCountOlderThan(10) >= 1);

            Contect.OpenCommand("UPDATE SyncServices SET isDeleted = 1");
            AppLogManager.DeleteLogsWithSuite();
            Assert.Equal(0, AppLogManager.GetCountOlderThan(10));

            InsertLog(20);
            AppLogManager.DeleteLogsWithSuite();
            Assert.Equal(1, AppLogManager.GetCountOlderThan(10));
        }

        [Fact]
        public void FullDeleteAndShrinkMarkTheCleanUp()
        {
            InsertLog(1);
            GlobalParameterManager.Save("LOGS_DELETED", "");
            // The full delete empties LogData and ShringLogFile is expected to set LOGS_DELETED
            // again from empty.
            Assert.True(AppLogManager.DeleteLogsFull());
            Assert.Equal(0, AppLogManager.GetCountAllLogs());
            Assert.NotEqual("", LastDeleted());

            GlobalParameterManager.Save("LOGS_DELETED", "");
            AppLogManager.ShringLogFile();
            Assert.NotEqual("", LastDeleted());
        }
    }
}
