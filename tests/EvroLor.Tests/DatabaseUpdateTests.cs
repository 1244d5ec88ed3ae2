using System;
using System.Data;
using System.Linq;
using EvroLor.Utils.Data.DAL;
using EvroLor.Utils.Data.DBUpdate;
using Xunit;

namespace EvroLor.Tests
{
    /// <summary>
    /// Datenbank-Update Version1300: die Fixture hat Update2142 … Update2171 auf dem Grundschema schon ausgeführt.
    /// </summary>
    [Collection("Database")]
    public class DatabaseUpdateTests
    {
        [Fact]
        public void UpdatesLeaveTheirTablesColumnsRowsAndProcedures()
        {
            foreach (string table in new[] { "TimeUeberstundenProTag", "TimeUeberstundenZuschlage", "TimeUeberstundenMeta", "ZuschlagsSaldo" })
                Assert.True(Contect.ExistTable(table), table);
            Assert.True(Contect.ExistColumn("CalendarEntryType", "sollZeit"));
            Assert.True(Contect.ExistColumn("CalendarEntryType", "noWorkdayRate"));
            Assert.True(Contect.ExistColumn("CalendarEntryClass", "limitPossible"));
            Assert.True(Contect.ExistColumn("CalendarEntry", "isOverTimeCustom"));
            Assert.True(Contect.ExistColumn("TimeShadowUeberstunden", "needRecalculation"));
            Assert.True(Contect.ExistColumn("TimeTable", "isUnabgerechnetAm"));
            Assert.True(Contect.ExistColumn("LogData", "version"));
            Assert.True(Contect.ExistColumn("Property", "mailTemplateID"));
            Assert.True(Contect.ExistColumn("ZuschlagSettings", "overTimeTaxFree"));
            Assert.True(Contect.ExistColumn("TimeUeberstundenProTag", "isVacationDay"));
            Assert.True(Contect.ExistColumn("TimeUeberstundenMeta", "ueberstundenAuszahlen"));
            Assert.True(Contect.ExistStoredProcedure("SetCalendarEntryType"));
            Assert.True(Contect.ExistStoredProcedure("GetCalendarEntryTypesV4"));
            Assert.True(Contect.ExistRow("CalendarEntryClass", "calendarEntryClassID", "ZUSCHLAGE_FREE_CONV"));
            Assert.True(Contect.ExistRow("Authorisation", "authorisationID", "ZE_BILL_ACTIVITIES"));
            Assert.Equal("Re", DatabaseFixture.Scalar("SELECT shortName FROM CalendarEntryType WHERE calendarEntryClassID = 'ZE_REDUZIERUNG'"));
            Assert.Equal("APPROVAL", DatabaseFixture.Scalar("SELECT defaultStatus FROM CalendarEntryType WHERE calendarEntryClassID = 'STAND_BY'"));

            // die Prozeduren der Kalendereintragsarten laufen auf den ergänzten Spalten
            var types = Contect.OpenCommand("EXEC GetCalendarEntryTypesV4 'de'");
            Assert.Contains(types.Rows.Cast<DataRow>(), r => (string)r["calendarEntryClassID"] == "STAND_BY" && r["workdayRate"] is DBNull);
        }

        [Fact]
        public void SecondRunChangesNothingAndSucceeds()
        {
            const string snapshot = "SELECT (SELECT COUNT(*) FROM INFORMATION_SCHEMA.COLUMNS), (SELECT COUNT(*) FROM INFORMATION_SCHEMA.ROUTINES), " +
                "(SELECT COUNT(*) FROM CalendarEntryType), (SELECT COUNT(*) FROM CalendarEntryClass), (SELECT COUNT(*) FROM CalendarEntry), (SELECT COUNT(*) FROM Authorisation)";
            var before = Contect.OpenCommand(snapshot).Rows[0].ItemArray;

            Assert.Empty(DatabaseFixture.RunUpdates());
            Assert.Equal(before, Contect.OpenCommand(snapshot).Rows[0].ItemArray);
        }

        [Fact]
        public void Update2161MovesPayoutEntryIntoCalendarEntry()
        {
            Contect.OpenCommand("INSERT INTO TimeUeberstundenEintraege (userID, art, stunden, datum, status, geloescht) " +
                "VALUES (9161, 2, " + TimeSpan.FromMinutes(90).Ticks + ", '2024-03-15 10:00', 2, 0)");

            Assert.True(Version1300.Update2161());

            var row = Contect.OpenCommand("SELECT calendarEntryId, status FROM TimeUeberstundenEintraege WHERE userID = 9161").Rows[0];
            Assert.Equal(99, Convert.ToInt32(row["status"]));
            long id = Convert.ToInt64(row["calendarEntryId"]);
            var entry = Contect.OpenCommand("SELECT e.userID, e.overTimeMinutes, e.entryStart, t.calendarEntryClassID FROM CalendarEntry e " +
                "INNER JOIN CalendarEntryType t ON t.calendarEntryTypeID = e.calendarEntryTypeID WHERE e.calendarEntryID = " + id).Rows[0];
            Assert.Equal(9161L, Convert.ToInt64(entry["userID"]));
            Assert.Equal(90, Convert.ToInt32(entry["overTimeMinutes"]));
            Assert.Equal(new DateTime(2024, 3, 15), entry["entryStart"]);
            Assert.Equal("ZE_MOD_AUSZAHLUNG", entry["calendarEntryClassID"]);
            Assert.Equal("APPROVAL", Version1300.GetStatusOfCalendarEntry((ulong)id));
        }

        [Fact]
        public void FailingStepReturnsFalseAndIsNamedInUpdateErrors()
        {
            // ohne gültige Art ZE_MOD_AUSZAHLUNG kann MigrationAuszahlung nichts buchen
            Contect.OpenCommand("UPDATE CalendarEntryType SET isDeleted = 1 WHERE calendarEntryClassID = 'ZE_MOD_AUSZAHLUNG'");
            try
            {
                Version1300.updateErrors = string.Empty;
                Assert.False(Version1300.Update2161());
                Assert.Equal("Update2161;", Version1300.updateErrors);
            }
            finally
            {
                Contect.OpenCommand("UPDATE CalendarEntryType SET isDeleted = 0 WHERE calendarEntryClassID = 'ZE_MOD_AUSZAHLUNG'");
            }
        }
    }
}
