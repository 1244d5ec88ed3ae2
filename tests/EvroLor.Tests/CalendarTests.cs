/*
 * Checks the calendar stored-procedure wrappers, the entry and change-history managers, mail
 * messages and the Track string. All entries lie on one day, and each test uses its own block of
 * user ids (8101, 8201, ...), so results can be checked exactly. Entries are booked through
 * SetCalendarEntry with a change type, and every booking adds a change row. The tests judge an
 * entry's state by these rows.
 */
using System;
using System.Data;
using System.Linq;
using System.Threading;
using EvroLor.Utils;
using EvroLor.Utils.Data.BL;
using EvroLor.Utils.Data.DAL;
using Xunit;

namespace EvroLor.Tests
{
    [Collection("Database")]
    public class CalendarTests
    {
        /// <summary>
        /// All entries start on this day. The queries use it as both the start and end of the
        /// range.
        /// </summary>
        private static readonly DateTime Tag = new DateTime(2031, 3, 10);

        /// <summary>
        /// Inserts an entry type of the given class with the German label "name DE" and returns the
        /// highest type id. Because tests in the collection run one at a time, that id is the new
        /// row.
        /// </summary>
        private static int NeueArt(string klasse, string name)
        {
            Contect.OpenCommand("INSERT INTO CalendarEntryType (calendarEntryType, calendarEntryType_DE, calendarEntryClassID) VALUES ('" + name + "', '" + name + " DE', '" + klasse + "')");
            return (int)Contect.ExecuteScalarLong("SELECT MAX(calendarEntryTypeID) FROM CalendarEntryType");
        }

        /// <summary>bucht einen Eintrag (neu oder Änderung) mit dem Status; danach kurze Pause, damit die nächste Änderung später ist</summary>
        private static CalendarEntry Buchen(CalendarEntry e, string status)
        {
            // The id is written back, so a second Buchen on the same entry changes it instead of
            // creating a new one.
            e.ID = StoredProceduresManager.SetCalendarEntry(e.UserID, e, status, null);
            Thread.Sleep(5);
            return e;
        }

        /// <summary>
        /// An all-day entry running from Tag to the next day.
        /// </summary>
        private static CalendarEntry Eintrag(ulong userId, int art)
        {
            return new CalendarEntry
            {
                User = new AbsenceUser(userId, "", ""), EntryStart = Tag, EntryEnd = Tag.AddDays(1), Caption = "Test", Type = new CalendarEntryType { ID = art },
                EntryDayTime = new CalendarEntryDayTime(RequestModeTime.ALL_DAY, RequestModeTime.ALL_DAY)
            };
        }

        private static ulong[] Ids(DataTable t)
        {
            // Convert.ToUInt64 turns the stored key into the ulong that entries use.
            return t.Rows.Cast<DataRow>().Select(r => Convert.ToUInt64(r["calendarEntryID"])).ToArray();
        }

        [Fact]
        public void EntryIsBookedChangedAndCancelled()
        {
            var e = Buchen(Eintrag(8101, NeueArt("VACATION", "Urlaub 8101")), "CREATE");
            ulong id = e.ID;
            e.Caption = "geändert";
            // The same id comes back, so this booking is a change and not a new entry.
            Assert.Equal(id, Buchen(e, "APPROVAL").ID);

            var changes = StoredProceduresManager.GetCalendarEntryByID("de", id);
            Assert.Equal(new[] { "CREATE", "APPROVAL" }, changes.Rows.Cast<DataRow>().Select(r => (string)r["calendarEntryChangeTypeID"]));
            // Row 0 is the CREATE change, yet it shows the new caption.
            Assert.Equal("geändert", changes.Rows[0]["caption"]);
            Assert.Equal("Urlaub 8101 DE", changes.Rows[0]["calendarEntryType"]);
            // The users are passed as a comma-separated string. 8100 has no entries.
            Assert.Equal(new[] { id }, Ids(StoredProceduresManager.GetCalendarEntriesOfUsers("en", "8100,8101", Tag, Tag, false)));

            // User 8100 cancels the entry, and after that it no longer appears for the day.
            Assert.True(StoredProceduresManager.CancelCalendarEntry(8100, id));
            Assert.Empty(Ids(StoredProceduresManager.GetCalendarEntriesOfUsers("en", "8100,8101", Tag, Tag, false)));
        }

        [Fact]
        public void ViewsListEntriesOfDeputiesAndLeaveOutHiddenTypes()
        {
            int urlaub = NeueArt("VACATION", "Urlaub 8601"), krank = NeueArt("SICKNESS", "Krank 8601");
            var e = Buchen(Eintrag(8601, urlaub), "CREATE");
            var k = Buchen(Eintrag(8601, krank), "CREATE");
            e.Deputy2 = new AbsenceUser(8699, "", "");
            // This saves 8699 as a second deputy. The deputy query then finds e but not k.
            CalendarEntryManager.SaveOtherDeputys(e);
            // User 8600 hides the sickness type, so 8600's view lists only e, while 8602 sees both
            // entries.
            Contect.OpenCommand("INSERT INTO CalendarEntryTypeHidden (userID, calendarEntryTypeID) VALUES (8600, " + krank + ")");

            Assert.Equal(new[] { e.ID }, Ids(StoredProceduresManager.GetCalendarEntriesOfDeputies("de", "8698,8699", Tag, Tag)));
            Assert.Equal(new[] { e.ID }, Ids(StoredProceduresManager.GetEntriesForCurrentView("de", "8601", Tag, Tag, 8600, false)));
            Assert.Equal(new[] { e.ID, k.ID }, Ids(StoredProceduresManager.GetEntriesForCurrentView("de", "8601", Tag, Tag, 8602, false)));
            // The all-users view must contain at least these two entries.
            Assert.Subset(Ids(StoredProceduresManager.GetEntriesForCurrentViewForAllUsers("de", Tag, Tag, false)).ToHashSet(), new[] { e.ID, k.ID }.ToHashSet());
            Assert.Contains(StoredProceduresManager.GetCalendarEntryTypes("de").Rows.Cast<DataRow>(), r => (string)r["calendarEntryType"] == "Krank 8601 DE");
        }

        [Fact]
        public void ManualOvertimeEntryIsSavedChangedAndListed()
        {
            NeueArt("OVERTIME_MADE", "Mehrarbeit");
            NeueArt("OVERTIME_TAKEN", "Freizeit");
            var e = new CalendarEntry { User = new AbsenceUser(8201, "", ""), EntryStart = Tag, EntryEnd = Tag, OverTime = 90, Comment = "Inventur" };
            // 8200 is the changing user. With true the 90 minutes are booked as OVERTIME_MADE.
            e.ID = StoredProceduresManager.SetManualOverTimeEntry(8200, e, true, "CREATE");

            var row = StoredProceduresManager.GetOvertimeEntriesOfUser("de", 8201, Tag, Tag).Rows.Cast<DataRow>().Single();
            Assert.Equal("OVERTIME_MADE", row["calendarEntryClassID"]);
            Assert.Equal(90, row["overTimeMinutes"]);

            e.OverTime = 30;
            // The same id comes back. With false the entry switches to OVERTIME_TAKEN with 30
            // minutes.
            Assert.Equal(e.ID, StoredProceduresManager.SetManualOverTimeEntry(8200, e, false, "APPROVAL"));
            row = StoredProceduresManager.GetOvertimeEntriesOfUsers("de", "8201,8202", Tag, Tag).Rows.Cast<DataRow>().Single();
            Assert.Equal("OVERTIME_TAKEN", row["calendarEntryClassID"]);
            Assert.Equal(30, row["overTimeMinutes"]);
        }

        [Fact]
        public void ActiveEntriesLeaveOutCancelledDisapprovedAndDeleted()
        {
            int art = NeueArt("VACATION", "Urlaub 8301");
            // The priority 7 from CalendarEntryTypeExtra shows up on the active row.
            Contect.OpenCommand("INSERT INTO CalendarEntryTypeExtra (calendarEntryTypeID, prioritaet) VALUES (" + art + ", 7)");
            var aktiv = Buchen(Eintrag(8301, art), "CREATE");
            StoredProceduresManager.CancelCalendarEntry(8301, Buchen(Eintrag(8301, art), "CREATE").ID);
            foreach (string status in new[] { "DISAPPROVAL", "DEPUTYDISAPPROVAL", "DELETION" })
                Buchen(Buchen(Eintrag(8301, art), "CREATE"), status);
            // ein Eintrag ohne Änderungszeilen zählt nicht als aktiv
            Contect.OpenCommand("DELETE FROM CalendarEntryChange WHERE calendarEntryID = " + Buchen(Eintrag(8301, art), "CREATE").ID);

            var active = new CalendarEntryWithTypeManager().GetListActive(8301, Tag, Tag);
            Assert.Equal(new[] { aktiv.ID }, active.Select(x => x.calendarEntryID));
            Assert.Equal(7, active[0].prioritaet);
            Assert.Equal("CREATE", active[0].calendarEntryChangeTypeID);
            // A new manager returns the very same list object, so the cache is shared across
            // instances.
            Assert.Same(active, new CalendarEntryWithTypeManager().GetListFromCache());

            // That makes 1 active, 1 cancelled, 3 with the three statuses and 1 without changes,
            // six in all. This call returns every one of them.
            Assert.Equal(6, CalendarEntryWithTypeManagerStatic.GetCalEntryList(8301, Tag.AddDays(1), Tag.AddDays(1)).Count);
            var list = CalendarEntryWithTypeManagerStatic.GetList(8301, Tag, Tag);
            Assert.Equal(new[] { aktiv.ID }, list.Select(x => x.ID));
            Assert.Equal("CREATE", list[0].ChangeEntries.Single().ChangeID);
        }

        [Fact]
        public void ChangeHistoryForPeriodYearAndEntry()
        {
            var e = Buchen(Buchen(Eintrag(8401, NeueArt("VACATION", "Urlaub 8401")), "CREATE"), "APPLICATION");
            var manager = new CalendarEntryChangeWithEntryChangeTypeManager();
            // The window is one day on each side of Tag. The changer is 8401, because Buchen
            // passes the entry's own user.
            var item = manager.GetDbList(Tag.AddDays(-1), Tag.AddDays(1)).Single(x => x.calendarEntryID == e.ID);
            Assert.Equal("APPLICATION", item.calendarEntryChangeTypeID);
            Assert.Equal(8401UL, item.changerUserID);
            Assert.Equal("APPLICATION", CalendarEntryChangeWithEntryChangeTypeManagerStatic.GetFirstItem(e.ID, Tag, Tag).calendarEntryChangeTypeID);

            Buchen(e, "APPROVAL");
            // UpdateList records the new type APPROVAL for the entry in the cached list.
            Assert.True(CalendarEntryChangeWithEntryChangeTypeManagerStatic.UpdateList(e.ID, "APPROVAL"));
            Assert.Equal("APPROVAL", manager.GetSubList(e.ID, Tag, Tag, false).Single().calendarEntryChangeTypeID);
            // nach einer Änderung nur in der Datenbank liest das statische Refresh den Typ neu
            Buchen(e, "DISAPPROVAL");
            CalendarEntryChangeWithEntryChangeTypeManagerStatic.Refresh();
            Assert.Equal("DISAPPROVAL", manager.GetSubList(e.ID, Tag, Tag, false).Single().calendarEntryChangeTypeID);
            CalendarEntryChangeWithEntryChangeTypeManagerStatic.UpdateList(e.ID, "CANCELATION");
            // After CANCELATION the entry is gone from the sub-list.
            Assert.Empty(manager.GetSubList(e.ID, Tag, Tag, false));
            // nach Refresh ist der Cache leer: Stornieren und ein Lesefehler brechen nicht ab
            CalendarEntryChangeWithEntryChangeTypeManagerStatic.Refresh();
            Assert.True(CalendarEntryChangeWithEntryChangeTypeManagerStatic.UpdateList(e.ID, "CANCELATION"));
            DatabaseFixture.WithConnectionString(DatabaseFixture.UnreachableConnectionString(), () => Assert.Null(manager.ChangeListItemFromDb(e.ID)));
        }

        [Fact]
        public void MailMessageIsStoredWithIdAndDate()
        {
            var msg = new UserMessage
            {
                FromUser = new AbsenceUser(8501, "", ""), ToUser = new AbsenceUser(8502, "", ""), Subject = "Urlaub", Body = "Bitte O'Briens Urlaub genehmigen",
                CalEntry = new CalendarEntry { ID = 77 }, ShowActionLinks = true
            };
            // Passed by ref, so the call fills ID and MsgDate on msg.
            StoredProceduresManager.SetUserMailMessage(ref msg);

            Assert.NotEqual(0UL, msg.ID);
            Assert.Equal(DateTime.Today, msg.MsgDate.Date);
            var row = Contect.OpenCommand("SELECT * FROM [Message] WHERE messageID = " + msg.ID).Rows[0];
            Assert.Equal(8502L, row["toUserID"]);
            // The single quote in the body is stored unchanged.
            Assert.Equal("Bitte O'Briens Urlaub genehmigen", row["msgBody"]);
            Assert.Equal(77L, row["calendarEntryID"]);
            Assert.True((bool)row["showActionLinks"]);
        }

        [Fact]
        public void TrackListsThePointsForTheProcedure()
        {
            var track = new Track(TrackEnum.SaveCalendarEntry, 3);
            track.Add(TrackEnum.ChangeCalendarEntry, "id=7");
            // Each point appears as Name(arguments), and the points are joined by semicolons.
            Assert.Equal("SaveCalendarEntry(3);ChangeCalendarEntry(Null, id=7)", track.GetTrackWithSQL());
        }

        [Fact]
        public void LongTrackIsCutAfterTheLastWholePointWithin3990Characters()
        {
            var track = new Track(TrackEnum.SaveCalendarEntry);
            string full = "SaveCalendarEntry()";
            for (int i = 0; i < 300; i++)
            {
                // 300 points make the full string far longer than 3990 characters.
                track.Add(TrackEnum.ChangeCalendarEntry, i);
                full += ";ChangeCalendarEntry(" + i + ")";
            }
            // LastIndexOf(';', 3990) searches backwards from index 3990, so the cut falls after
            // the last whole point and "..." is appended.
            Assert.Equal(full.Substring(0, full.LastIndexOf(';', 3990)) + "...", track.GetTrackWithSQL());
        }
    }
}
