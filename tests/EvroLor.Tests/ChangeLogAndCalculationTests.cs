/*
 * Checks two persistence paths against the database shared by the "Database" collection. A
 * change-log entry saved through ChangeLogManager must land in LogChange with its old and new
 * values stored as JSON. The calculationWorks queue must be listed, deleted by type and cleared
 * through CalculationManager. Both tests read the results back with raw SQL through Contect.
 */
using System;
using System.Linq;
using EvroLor.Utils.Calculation;
using EvroLor.Utils.ChangeLog;
using EvroLor.Utils.Data.DAL;
using Xunit;

namespace EvroLor.Tests
{
    /// <summary>
    /// Tests in this collection share one database fixture and run one after another, so rows
    /// written by other test classes stay visible here.
    /// </summary>
    [Collection("Database")]
    public class ChangeLogAndCalculationTests
    {
        [Fact]
        public void ChangeIsLoggedWithOldAndNewValueAsJson()
        {
            var log = new ChangeLog(ChangeLogTyp.UserSettings, ChangeLogProperty.EntryDate, new { Tage = 3, Name = "Neu" }, 5, "ws-12", "p=1", ChangeLogSubTyp.UrlaubsDaten, 99)
            {
                OldValue = new { Tage = 2, Name = (string)null }
            };

            ChangeLogManager.SaveChangeLog(log);

            // The row is found by the 99 passed last to the constructor, and Single fails the test
            // if more than one row carries it.
            var row = Contect.OpenCommand("SELECT * FROM LogChange WHERE contextId = 99").Rows.Cast<System.Data.DataRow>().Single();
            Assert.Equal("{\"Tage\":3,\"Name\":\"Neu\"}", row["newValue"]);
            // The null Name in OldValue is expected to be left out of the JSON, so only Tage
            // remains.
            Assert.Equal("{\"Tage\":2}", row["oldValue"]);
            Assert.Equal((int)ChangeLogTyp.UserSettings, row["typ"]);
            Assert.Equal((int)ChangeLogSubTyp.UrlaubsDaten, row["subTyp"]);
            Assert.Equal(5L, row["changedUserId"]);
            Assert.Equal("ws-12", row["changedAdress"]);
        }

        [Fact]
        public void CalculationQueueListsDeletesTypeOneAndClears()
        {
            CalculationManager.AllDelete();
            Contect.OpenCommand("INSERT INTO calculationWorks (userID, calculationTyp, status, start) VALUES (1, 1, 0, NULL)");
            Contect.OpenCommand("INSERT INTO calculationWorks (userID, calculationTyp, status, start) VALUES (2, 2, 0, '2026-12-01 08:30:00')");
            Contect.OpenCommand("INSERT INTO calculationWorks (userID, calculationTyp, status, start) VALUES (3, 3, 0, NULL)");
            Contect.OpenCommand("INSERT INTO calculationWorks (userID, calculationTyp, status, start) VALUES (4, 2, 1, NULL)");

            // Four rows were inserted. User 4 is excluded by its status 1, and user 1 (type 1) is
            // expected to be removed by this call itself, which the count of 3 afterwards
            // confirms.
            var works = CalculationManager.GetAllCalculationWorks(CalculationWorkStatus.OnHold);

            Assert.Equal(new ulong[] { 2, 3 }, works.Select(w => w.userid));
            Assert.Equal(new DateTime(2026, 12, 1, 8, 30, 0), works[0].start);
            Assert.Null(works[1].start);
            Assert.Equal(3, Count());

            // Only user 3 has type 3, so after this call user 2 is the one remaining OnHold row.
            Assert.True(CalculationManager.DeleteTyp(3));
            Assert.Equal(new ulong[] { 2 }, CalculationManager.GetAllCalculationWorks(CalculationWorkStatus.OnHold).Select(w => w.userid));

            Assert.True(CalculationManager.AllDelete());
            Assert.Equal(0, Count());
        }

        private static long Count()
        {
            return Contect.ExecuteScalarLong("SELECT COUNT(*) FROM calculationWorks");
        }
    }
}
