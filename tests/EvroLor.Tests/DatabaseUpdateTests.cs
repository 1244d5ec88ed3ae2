/*
 * Checks database update Version1300 on the updated schema. It covers the objects and seed rows
 * the updates leave, a repeated run that succeeds and changes nothing, how Update2161 turns
 * overtime payout entries into calendar entries, and how a failing step reports false and names
 * itself in updateErrors.
 */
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
            // Seed values written by the updates: the short name of the reduction type and the
            // default status of the standby type.
            Assert.Equal("Re", DatabaseFixture.Scalar("SELECT shortName FROM CalendarEntryType WHERE calendarEntryClassID = 'ZE_REDUZIERUNG'"));
            Assert.Equal("APPROVAL", DatabaseFixture.Scalar("SELECT defaultStatus FROM CalendarEntryType WHERE calendarEntryClassID = 'STAND_BY'"));

            // die Prozeduren der Kalendereintragsarten laufen auf den ergänzten Spalten; ein Limit von einem halben Tag bleibt 0,5
            Contect.OpenCommand("UPDATE CalendarEntryType SET limitValue = 0.5 WHERE calendarEntryClassID = 'STAND_BY'");
            // GetCalendarEntryTypesV4 takes a language code. The STAND_BY row must come back with
            // a NULL workdayRate, read as DBNull, beside the decimal limit.
            var types = Contect.OpenCommand("EXEC GetCalendarEntryTypesV4 'de'");
            Assert.Contains(types.Rows.Cast<DataRow>(), r => (string)r["calendarEntryClassID"] == "STAND_BY" && r["workdayRate"] is DBNull && (decimal)r["limitValue"] == 0.5m);
        }

        [Fact]
        public void SecondRunChangesNothingAndSucceeds()
        {
            // The snapshot counts all columns and routines in the schema plus the rows of four
            // tables, so any object or seed row added by a repeated update changes the compared
            // array.
            const string snapshot = "SELECT (SELECT COUNT(*) FROM INFORMATION_SCHEMA.COLUMNS), (SELECT COUNT(*) FROM INFORMATION_SCHEMA.ROUTINES), " +
                "(SELECT COUNT(*) FROM CalendarEntryType), (SELECT COUNT(*) FROM CalendarEntryClass), (SELECT COUNT(*) FROM CalendarEntry), (SELECT COUNT(*) FROM Authorisation)";
            var before = Contect.OpenCommand(snapshot).Rows[0].ItemArray;

            // An empty list means every update from 2142 to 2171 returned true on the second run
            // as well.
            Assert.Empty(DatabaseFixture.RunUpdates());
            Assert.Equal(before, Contect.OpenCommand(snapshot).Rows[0].ItemArray);
        }

        [Fact]
        public void Update2161MovesPayoutEntryIntoCalendarEntry()
        {
            // ein genehmigter (2), ein beantragter (1) und ein abgelehnter (3) Auszahlungseintrag; Caption setzt MigrationAuszahlung nicht
            Contect.OpenCommand("INSERT INTO TimeUeberstundenEintraege (userID, art, stunden, datum, status, geloescht) " +
                "VALUES (9161, 2, " + TimeSpan.FromMinutes(90).Ticks + ", '2024-03-15 10:00', 2, 0), " +
                "(9162, 2, " + TimeSpan.FromMinutes(30).Ticks + ", '2024-03-18 10:00', 1, 0), " +
                "(9163, 2, " + TimeSpan.FromMinutes(60).Ticks + ", '2024-03-19 10:00', 3, 0)");

            // stunden is stored in ticks. For example, 90 minutes is 54,000,000,000 ticks and is
            // expected back as overTimeMinutes 90 on the calendar entry.
            Assert.True(Version1300.Update2161());

            // der abgelehnte bekommt keinen Kalendereintrag und behält seinen Status
            Assert.Equal(3, Convert.ToInt32(DatabaseFixture.Scalar("SELECT status FROM TimeUeberstundenEintraege WHERE userID = 9163")));
            Assert.Equal(0, Convert.ToInt32(DatabaseFixture.Scalar("SELECT COUNT(*) FROM CalendarEntry WHERE userID = 9163")));

            // Each tuple pairs a user with its expected minutes, day of March 2024 and change
            // status: source status 2 becomes APPROVAL and source status 1 becomes APPLICATION.
            foreach (var (userID, minutes, day, status) in new[] { (9161L, 90, 15, "APPROVAL"), (9162L, 30, 18, "APPLICATION") })
            {
                var row = Contect.OpenCommand("SELECT calendarEntryId, status FROM TimeUeberstundenEintraege WHERE userID = " + userID).Rows[0];
                // Each migrated source row is expected to carry status 99 and the ID of its new
                // calendar entry.
                Assert.Equal(99, Convert.ToInt32(row["status"]));
                long id = Convert.ToInt64(row["calendarEntryId"]);
                var entry = Contect.OpenCommand("SELECT e.userID, e.overTimeMinutes, e.entryStart, t.calendarEntryClassID FROM CalendarEntry e " +
                    "INNER JOIN CalendarEntryType t ON t.calendarEntryTypeID = e.calendarEntryTypeID WHERE e.calendarEntryID = " + id).Rows[0];
                Assert.Equal(userID, Convert.ToInt64(entry["userID"]));
                Assert.Equal(minutes, Convert.ToInt32(entry["overTimeMinutes"]));
                // Only the day is expected in entryStart; the 10:00 time of the source date does
                // not carry over.
                Assert.Equal(new DateTime(2024, 3, day), entry["entryStart"]);
                Assert.Equal("ZE_MOD_AUSZAHLUNG", entry["calendarEntryClassID"]);
                var changes = Contect.OpenCommand("SELECT calendarEntryChangeTypeID FROM CalendarEntryChange WHERE calendarEntryID = " + id + " ORDER BY calendarEntryChangeID");
                // The history is read in ID order: first CREATE, then the status change matching
                // the source status.
                Assert.Equal(new[] { "CREATE", status }, changes.Rows.Cast<DataRow>().Select(r => (string)r[0]));
                // GetStatusOfCalendarEntry is expected to return the same status as the last
                // change row.
                Assert.Equal(status, Version1300.GetStatusOfCalendarEntry((ulong)id));
            }
        }

        [Fact]
        public void FailingStepReturnsFalseAndIsNamedInUpdateErrors()
        {
            // ohne gültige Art ZE_MOD_AUSZAHLUNG kann MigrationAuszahlung nichts buchen
            Contect.OpenCommand("UPDATE CalendarEntryType SET isDeleted = 1 WHERE calendarEntryClassID = 'ZE_MOD_AUSZAHLUNG'");
            // The finally block restores isDeleted, so later tests in the shared database still
            // find the payout type.
            try
            {
                // updateErrors is static and keeps earlier text, so it is cleared first. The
                // failing update is expected to append exactly its name followed by a semicolon.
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
