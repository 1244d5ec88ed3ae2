/*
 * Tests the sync manager against the database. It covers change stamps per user, sync type and sub
 * type, change detection for calendar entries, the cached SQL server time, and sync job rows. It
 * also covers managers used by the sync: time bookings, net-time settings and user attributes.
 * Writing a stamp again for the same user and sub type is expected to update the existing row's
 * time and changer instead of adding a row.
 */
using System;
using System.Linq;
using EvroLor.Utils;
using EvroLor.Utils.Data.BL;
using EvroLor.Utils.Data.BO;
using EvroLor.Utils.Data.DAL;
using EvroLor.Utils.SyncService;
using Xunit;

namespace EvroLor.Tests
{
    [Collection("Database")]
    public class SyncTests
    {
        [Fact]
        public void ChangeStampsAreWrittenAndReadBack()
        {
            // Three stamps are written for user 901, one each through the typed overload, the
            // project-assignment helper and the object overload. They must be read back in that
            // order.
            SyncManager.UpdateSyncObject(SyncTypEnum.CalendarEntry, 7, 901, 5);
            SyncManager.UpdateZEProjektZuweisung(901, 5);
            Assert.True(SyncManager.UpdateSyncObject(new SyncObject { SyncTyp = SyncTypEnum.TimeTableBuchung, UserId = 901 }, 5));

            var list = SyncManager.GetAllSyncObjects(0).Where(o => o.UserId == 901).Select(o => o.SyncTyp).ToArray();
            Assert.Equal(new[] { SyncTypEnum.CalendarEntry, SyncTypEnum.ZEProjektZuweisung, SyncTypEnum.TimeTableBuchung }, list);
            // A second call with the same argument is expected to return nothing at all.
            Assert.Empty(SyncManager.GetAllSyncObjects(0));
        }

        [Fact]
        public void CalendarEntryChangedAfterTheTimeIsFoundOnce()
        {
            // One entry for user 905, with a CREATE change at 10:00 and an APPROVAL change at
            // 11:00.
            Contect.OpenCommand("INSERT INTO CalendarEntry (userID, entryStart, entryEnd, calendarEntryTypeID) VALUES (905, '2024-04-02', '2024-04-03', 1)");
            long id = Convert.ToInt64(DatabaseFixture.Scalar("SELECT MAX(calendarEntryID) FROM CalendarEntry WHERE userID = 905"));
            Contect.OpenCommand("INSERT INTO CalendarEntryChange (calendarEntryID, changerUserID, changeDateTime, calendarEntryChangeTypeID) VALUES " +
                "(" + id + ", 905, '2024-04-01 10:00:00.000', 'CREATE'), (" + id + ", 905, '2024-04-01 11:00:00.000', 'APPROVAL')");

            // From 9:00 both changes qualify, yet the entry id is listed once. From 11:00 nothing
            // qualifies, so a change must be later than the given time, not equal to it.
            Assert.Equal(new[] { (ulong)id }, SyncManager.GetCalendarEntryId_AfterTime(905, new DateTime(2024, 4, 1, 9, 0, 0)).ToArray());
            Assert.Empty(SyncManager.GetCalendarEntryId_AfterTime(905, new DateTime(2024, 4, 1, 11, 0, 0)));
        }

        [Fact]
        public void ExistingStampIsUpdatedPerSubType()
        {
            // Sub types 1 and 2 get separate rows. The short sleep makes the later write of sub
            // type 1, with changer 8, measurably newer than the first.
            SyncManager.UpdateSyncObject(SyncTypEnum.GlobalSettings, 1, 902);
            SyncManager.UpdateSyncObject(SyncTypEnum.GlobalSettings, 2, 902);
            var first = (DateTime)DatabaseFixture.Scalar("SELECT MAX(timeStamp) FROM SyncTimeStamps WHERE userId = 902 AND subTyp = 1");
            System.Threading.Thread.Sleep(20);
            SyncManager.UpdateSyncObject(SyncTypEnum.GlobalSettings, 1, 902, 8);

            // Still two rows for the user: the second write to sub type 1 updated its row in
            // place.
            Assert.Equal(2L, Convert.ToInt64(DatabaseFixture.Scalar("SELECT COUNT(*) FROM SyncTimeStamps WHERE userId = 902")));
            var row = Contect.OpenCommand("SELECT timeStamp, geaendertUserID FROM SyncTimeStamps WHERE userId = 902 AND subTyp = 1").Rows[0];
            Assert.True((DateTime)row[0] > first);
            Assert.Equal(8L, Convert.ToInt64(row[1]));
        }

        [Fact]
        public void ServerTimeIsTakenFromTheCacheUntilAskedAgain()
        {
            // Passing true asks the server, which is expected to run within five seconds of local
            // time.
            Assert.InRange(SyncManager.GetSQLTime(true), DateTimeOffset.Now.AddSeconds(-5), DateTimeOffset.Now.AddSeconds(5));
            // A fake delta of one hour is put into the cache. The cached call then returns local
            // time minus that delta, about 60 minutes earlier, and asking again with true replaces
            // the delta with the real offset.
            DBCache.Instance.deltaTime = TimeSpan.FromHours(1);
            Assert.InRange(SyncManager.GetSQLTime(), DateTimeOffset.Now.AddMinutes(-61), DateTimeOffset.Now.AddMinutes(-59));
            Assert.InRange(SyncManager.GetSQLTime(true), DateTimeOffset.Now.AddSeconds(-5), DateTimeOffset.Now.AddSeconds(5));
        }

        [Fact]
        public void JobIsInsertedThenUpdatedAndItsRunRecorded()
        {
            var job = new SyncServiceJob { UserId = 3, Name = "Export", JobTyp = 2, Lang = "de", NextTermin = DateTimeOffset.Now };
            // A job without SyncJobId is inserted and its new id returned. Once the id is set,
            // AddUpdateJob updates that same row and returns the same id.
            int id = SyncManager.AddUpdateJob(job, 3);
            Assert.True(id > 0);

            job.SyncJobId = id;
            job.Name = "Export neu";
            Assert.Equal(id, SyncManager.AddUpdateJob(job, 4));
            job.LastTermin = new DateTimeOffset(2024, 5, 1, 6, 0, 0, TimeSpan.Zero);
            job.LastTerminIsOK = false;
            // UpdateJob writes the last run time and its outcome. The changer column is expected
            // to read 0 afterwards.
            SyncManager.UpdateJob(job);

            var row = Contect.OpenCommand("SELECT name, geaendertUserID, lastTermin, lastTerminIsOk FROM SyncJobs WHERE syncId = " + id).Rows[0];
            Assert.Equal("Export neu", row[0]);
            Assert.Equal(0L, Convert.ToInt64(row[1]));
            Assert.Equal(job.LastTermin, (DateTimeOffset)row[2]);
            Assert.False((bool)row[3]);
        }

        [Fact]
        public void LatestBookingFromTheTimeOnIsFound()
        {
            // User 903 has a start booking at 8:00, an end at 12:00 and a deleted start at 13:00.
            Contect.OpenCommand("INSERT INTO TimeTable (userID, timeTableTypeID, timeStamp, isStart, isDeleted) VALUES " +
                "(903, 1, '2024-03-01 08:00:00.0000000 +00:00', 1, 0), (903, 1, '2024-03-01 12:00:00.0000000 +00:00', 0, 0), " +
                "(903, 1, '2024-03-01 13:00:00.0000000 +00:00', 1, 1)");
            var from = new DateTimeOffset(2024, 3, 1, 7, 0, 0, TimeSpan.Zero);

            // Ein Pool mit nur einer Verbindung: jede Abfrage muss ihre Verbindung zurückgeben
            DatabaseFixture.WithConnectionString(Contect.ConnectionString + ";Max Pool Size=1;Connect Timeout=3", () =>
            {
                // From 7:00 the latest booking is the 12:00 end, five hours later, because the
                // deleted 13:00 start is skipped. From 13:00 on there is no booking left.
                var item = TimeTableManagerStatic.GetItemByTimeStamp(from, 903);
                Assert.Equal(from.AddHours(5), item.timeStamp);
                Assert.False(item.isStart);
                Assert.Null(TimeTableManagerStatic.GetItemByTimeStamp(from.AddHours(6), 903));
            });
        }

        [Fact]
        public void NettoZeitIsInsertedOnceThenUpdatedAndReadInEveryForm()
        {
            // Net time for context type 3 and id 904. The second call finds the existing row for
            // the same context and setting and updates it, so only one row holds 999.
            var setting = new TimeSetting { kontextTypID = 3, kontextID = 904, setting = "NettozeitVon", value = "480", gueltigVon = new DateTime(2024, 1, 1) };
            Assert.True(TimeSettingManagerStatic.AddOrUpdateNettoZeit(setting));
            setting.value = "999";
            Assert.True(TimeSettingManagerStatic.AddOrUpdateNettoZeit(setting));

            Assert.Equal("999", TimeSettingManagerStatic.GetList(904, 3).Single().value);
            Assert.Equal("999", TimeSettingManagerStatic.GetItemFromList(904, 3, "NettozeitVon").value);
            Assert.Equal("999", TimeSettingManagerStatic.GetItem(904, 3, "NettozeitVon").value);
            // A second context with id 906 checks that GetItemFromList selects by context id. A
            // setting name that was never saved gives null.
            Assert.True(TimeSettingManagerStatic.AddOrUpdateNettoZeit(new TimeSetting { kontextTypID = 3, kontextID = 906, setting = "NettozeitVon", value = "300", gueltigVon = new DateTime(2024, 1, 1) }));
            Assert.Equal("300", TimeSettingManagerStatic.GetItemFromList(906, 3, "NettozeitVon").value);
            Assert.Null(TimeSettingManagerStatic.GetItem(904, 3, "NettozeitBis"));
            // GetListOfSetting lists one setting across all contexts, and gueltigVon is read back
            // as written.
            var read = TimeSettingManagerStatic.GetListOfSetting(3, "NettozeitVon").Single(s => s.kontextID == 904);
            Assert.Equal(new DateTime(2024, 1, 1), read.gueltigVon);
        }

        [Fact]
        public void UserAttributeIsSavedByIdAndByNameAndReadBack()
        {
            // Sets up a user, an attribute with a German caption, and one predefined value with a
            // German translation. The language is set and both attribute caches are refreshed so
            // they pick up these rows.
            Contect.OpenCommand("INSERT INTO [User] (surname, firstname) VALUES ('Attribut', 'Test')");
            Contect.OpenCommand("INSERT INTO UserAttribute (userAttributeName, locked) VALUES ('SyncTestFarbe', 0)");
            ulong user = Convert.ToUInt64(DatabaseFixture.Scalar("SELECT MAX(userID) FROM [User] WHERE surname = 'Attribut'"));
            int attr = Convert.ToInt32(DatabaseFixture.Scalar("SELECT userAttributeID FROM UserAttribute WHERE userAttributeName = 'SyncTestFarbe'"));
            Contect.OpenCommand("INSERT INTO UserAttributeTranslation VALUES (" + attr + ", 'de', 'Farbe')");
            Contect.OpenCommand("INSERT INTO UserAttributePredefinedValue (userAttributeID, predefinedValue) VALUES (" + attr + ", 'red')");
            Contect.OpenCommand("INSERT INTO UserAttributePredefinedValueTranslation SELECT userAttributePredefinedValueID, 'de', 'rot' " +
                "FROM UserAttributePredefinedValue WHERE userAttributeID = " + attr);
            Contect.Language = "de";
            UserAttributeManagerStatic.Refresh();
            new UserAttributePredefinedManager().Refresh();

            Assert.True(UserAttributeManagerStatic.Save(user, attr, "blue"));
            Assert.Equal("blue", UserAttributeManagerStatic.GetSubList(user, false).Single(a => a.userAttributeID == attr).value);
            // Saving null stores the value so that it reads back as an empty string.
            Assert.True(UserAttributeManagerStatic.Save(user, attr, null));
            Assert.Equal("", UserAttributeManagerStatic.GetSubList(user, false).Single(a => a.userAttributeID == attr).value);
            // Saving by attribute name looks up the id; a name that does not exist returns false.
            Assert.True(UserAttributeManagerStatic.Save(user, "SyncTestFarbe", "red"));
            Assert.False(UserAttributeManagerStatic.Save(user, "GibtEsNicht", "x"));

            // The third argument adds translations. The item carries the German caption, the raw
            // value, its translation and the count of predefined values, here one.
            var item = UserAttributeManagerStatic.GetSubList(user, false, true).Single(a => a.userAttributeID == attr);
            Assert.Equal(new[] { "Farbe", "red", "rot", "1" }, new[] { item.userAttribute, item.value, item.translatedValue, item.predefinedCount.ToString() });
            var predefined = UserAttributePredefinedManagerStatic.GetSubList(attr).Single();
            Assert.Equal("rot", predefined.translatedValue);
            Assert.Equal("red", UserAttributePredefinedManagerStatic.GetItem(attr).predefinedValue);
        }
    }
}
