/*
 * Tests the calendar entry type priority managers, date lists and vacation expiry dates against
 * the test database. Each test inserts its rows with raw SQL and reads them back through the
 * managers. A priority that has not been saved is derived from the collision type: WARNING gives
 * 4, CRITICAL gives 8 and OFF gives 0. A saved priority wins after a refresh, and Update on the
 * Extra manager resets priorities to that rule. Because several managers cache their lists, the
 * tests call Refresh or CacheClear before reading fresh rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EvroLor.Utils;
using EvroLor.Utils.Data.BL;
using EvroLor.Utils.Data.BO;
using EvroLor.Utils.Data.DAL;
using Xunit;

namespace EvroLor.Tests
{
    [Collection("Database")]
    public class PrioAndDateListTests
    {
        /// <summary>
        /// Runs an INSERT with an OUTPUT clause through the fixture and converts the returned key
        /// to int.
        /// </summary>
        private static int Id(string insertWithOutput)
        {
            return Convert.ToInt32(DatabaseFixture.Scalar(insertWithOutput));
        }

        /// <summary>
        /// Creates an ABSENCE-class entry type with the given collision type and returns its id. A
        /// null German name is written as SQL NULL, which lets the caption fallback be tested.
        /// </summary>
        private static int NewType(string name, string collision, string nameDe = null)
        {
            return Id("INSERT INTO CalendarEntryType (calendarEntryType, calendarEntryType_DE, calendarEntryClassID, calendarEntryCollisionTypeID) " +
                "OUTPUT INSERTED.calendarEntryTypeID VALUES ('" + name + "', " + (nameDe == null ? "NULL" : "'" + nameDe + "'") + ", 'ABSENCE', '" + collision + "')");
        }

        [Fact]
        public void TypesWithoutPriorityGetOneByCollisionTypeAndSavedPrioritiesAreKept()
        {
            // One type per collision type, so the derived default of each can be checked: WARNING
            // 4, CRITICAL 8, OFF 0.
            int warn = NewType("Prio-Warnung", "WARNING");
            int crit = NewType("Prio-Kritisch", "CRITICAL");
            int off = NewType("Prio-Aus", "OFF");

            var list = CalendarEntryTypePrioManagerStatic.GetList();
            Assert.Equal(4, list.Find(x => x.calendarEntryTypeID == warn).prioritaet);
            Assert.Equal(8, list.Find(x => x.calendarEntryTypeID == crit).prioritaet);
            Assert.Equal(0, list.Find(x => x.calendarEntryTypeID == off).prioritaet);

            // The OFF type's derived 0 is overwritten with 6 and saved as a one-element list.
            var item = CalendarEntryTypePrioManagerStatic.GetItem(off);
            item.prioritaet = 6;
            Assert.True(CalendarEntryTypePrioManagerStatic.SaveList(new List<CalendarEntryTypePrio> { item }));
            // Refresh makes the Prio manager read the saved 6 from the database. The Extra manager
            // returns 6 even before its own Refresh, and the Small list still carries the plain
            // type name.
            CalendarEntryTypePrioManagerStatic.Refresh();
            Assert.Equal(6, CalendarEntryTypePrioManagerStatic.GetItem(off).prioritaet);
            Assert.Equal(6, CalendarEntryTypeExtraManagerStatic.GetItem(off).prioritaet);
            CalendarEntryTypeExtraManagerStatic.Refresh();
            Assert.Contains(CalendarEntryTypeExtraManagerStatic.GetList(), x => x.calendarEntryTypeID == crit && x.prioritaet == 8);
            Assert.Contains(CalendarEntryTypeSmallManagerStatic.GetList(), x => x.calendarEntryTypeID == off && x.calendarEntryType == "Prio-Aus");
        }

        [Fact]
        public void CaptionFollowsTheLanguageAndFallsBackToTheDefaultName()
        {
            // Only the German name is set. German shows that name, while Russian and English fall
            // back to the default name.
            int id = NewType("Sprachtest", "OFF", "Sprachtest DE");
            try
            {
                Assert.Equal("Sprachtest DE", CalendarEntryTypePrioManagerStatic.GetList().Find(x => x.calendarEntryTypeID == id).calendarEntryType);
                Contect.Language = "ru";
                Assert.Equal("Sprachtest", CalendarEntryTypePrioManagerStatic.GetList().Find(x => x.calendarEntryTypeID == id).calendarEntryType);
                Contect.Language = "en";
                Assert.Equal("Sprachtest", CalendarEntryTypePrioManagerStatic.GetList().Find(x => x.calendarEntryTypeID == id).calendarEntryType);
            }
            finally
            {
                // Language is static state that other reads depend on, so it is set back to German
                // even when an assertion fails.
                Contect.Language = "de";
            }
        }

        [Fact]
        public void CheckDataAddsMissingRowsAndUpdateSetsPrioritiesBackToTheCollisionRule()
        {
            int off = NewType("Check-Aus", "OFF");
            int warn = NewType("Check-Warnung", "WARNING");

            // CheckData is expected to add the Extra row that is missing for the type of the
            // passed entry, so that row gets a non-zero id.
            CalendarEntryTypeExtraManagerStatic.CheckData(new List<CalendarEntryWithType> { new CalendarEntryWithType { calendarEntryTypeID = off } });
            Assert.NotEqual(0, CalendarEntryTypeExtraManagerStatic.GetItem(off).id);
            Assert.True(CalendarEntryTypeExtraManagerStatic.Save(new CalendarEntryTypeExtra { calendarEntryTypeID = off, prioritaet = 5 }));
            Assert.Equal(5, CalendarEntryTypeExtraManagerStatic.GetItem(off).prioritaet);

            // Update overwrites the saved 5 with the collision rule again: OFF returns to 0 and
            // WARNING gets 4.
            Assert.True(CalendarEntryTypeExtraManagerStatic.Update());
            Assert.Equal(0, CalendarEntryTypeExtraManagerStatic.GetItem(off).prioritaet);
            Assert.Equal(4, CalendarEntryTypeExtraManagerStatic.GetItem(warn).prioritaet);
        }

        [Fact]
        public void ExpiryDatesOfAUsersYearsAreSetAndLimitsDeleted()
        {
            // User 90901 has limit rows for three years. The row for year 1900 holds the user's
            // default expiry date and is left out of the year list.
            Contect.OpenCommand("INSERT INTO VacationLimit (userID, vacationYear) VALUES (90901, 1900), (90901, 2023), (90901, 2024)");

            Assert.True(StoredProceduresManager.SetVacationExpiryDate(90901, 1900, new DateTime(1900, 3, 31)));
            Assert.True(StoredProceduresManager.SetVacationExpiryDate(90901, 2024, new DateTime(2025, 3, 31)));
            Assert.Equal(new DateTime(1900, 3, 31), StoredProceduresManager.GetDefaultVacationExpiryDate(90901));
            Assert.Equal(new DateTime(2025, 3, 31), StoredProceduresManager.GetExpiryDate(90901, 2024));
            // Year 2023 was given no date, so its expiry stays null.
            Assert.Null(StoredProceduresManager.GetExpiryDate(90901, 2023));
            Assert.Equal(new[] { 2023, 2024 }, StoredProceduresManager.GetUserYearList(90901));

            // Deleting the limit row for 2023 removes that year from the user's year list.
            Assert.True(VacationLimitManager.DeleteVacationLimit(90901, 2023));
            Assert.Equal(new[] { 2024 }, StoredProceduresManager.GetUserYearList(90901));
        }

        [Fact]
        public void ExpiryDateIsNotSetForAYearWithoutRowAndNullClearsIt()
        {
            Contect.OpenCommand("INSERT INTO VacationLimit (userID, vacationYear) VALUES (90902, 2024)");
            Assert.True(StoredProceduresManager.SetVacationExpiryDate(90902, 2024, new DateTime(2025, 3, 31)));

            // A year with no VacationLimit row returns null rather than true or false, and no row
            // is created for it.
            Assert.Null(StoredProceduresManager.SetVacationExpiryDate(90902, 2025, new DateTime(2026, 3, 31)));
            Assert.Equal(new[] { 2024 }, StoredProceduresManager.GetUserYearList(90902));
            // Passing null clears the date that was stored for 2024.
            Assert.True(StoredProceduresManager.SetVacationExpiryDate(90902, 2024, null));
            Assert.Null(StoredProceduresManager.GetExpiryDate(90902, 2024));
        }

        [Fact]
        public void DateListResolvesRelatedDatesAndNamesItsLeader()
        {
            // Builds a chain of related dates. Ostersonntag is a standalone date outside the list.
            // Pfingstsonntag lies 49 days after it, and Pfingstmontag lies 1 day after
            // Pfingstsonntag. Only the last two belong to the list.
            int list = Id("INSERT INTO DateList (dateListName) OUTPUT INSERTED.dateListID VALUES ('Pfingsten')");
            int easter = Id("INSERT INTO CalendarDate (calendarDateName, calendarDateTypeID) OUTPUT INSERTED.calendarDateID VALUES ('Ostersonntag', 'EASTER')");
            int whitsun = Id("INSERT INTO CalendarDate (dateListID, calendarDateName, calendarDateTypeID, offsetDays, relatedCalendarDateID) " +
                "OUTPUT INSERTED.calendarDateID VALUES (" + list + ", 'Pfingstsonntag', 'RELATED', 49, " + easter + ")");
            Contect.OpenCommand("INSERT INTO CalendarDate (dateListID, calendarDateName, calendarDateTypeID, offsetDays, relatedCalendarDateID) " +
                "VALUES (" + list + ", 'Pfingstmontag', 'RELATED', 1, " + whitsun + ")");
            // Two users are attached to the list, and only the first has isLeader set.
            int leader = Id("INSERT INTO [User] (surname, firstname) OUTPUT INSERTED.userID VALUES ('Liste', 'Leiterin')");
            int member = Id("INSERT INTO [User] (surname, firstname) OUTPUT INSERTED.userID VALUES ('Liste', 'Mitglied')");
            Contect.OpenCommand("INSERT INTO User_has_DateList (userID, dateListID, isLeader) VALUES (" + leader + ", " + list + ", 1), (" + member + ", " + list + ", 0)");
            // The date list cache is cleared so the rows inserted above are read.
            DateListManager.CacheClear();

            CalendarDateList dates = DateListManager.GetDateList(list);
            // The list dates come back in insert order. The Monday's related date is the very same
            // object as list item 0. The Sunday's related date lies outside the list, is loaded
            // with its name, and has a null relation of its own.
            Assert.Equal(new[] { "Pfingstsonntag", "Pfingstmontag" }, dates.Select(d => d.Name));
            Assert.Same(dates[0], dates[1].RelatedCalendarDate);
            Assert.Equal("Ostersonntag", dates[0].RelatedCalendarDate.Name);
            Assert.Null(dates[0].RelatedCalendarDate.RelatedCalendarDate);

            var datelist = new Datelist { DateListID = list };
            // GetDateListUsers returns the users in insert order and is expected to set Leader on
            // the passed Datelist to the user flagged isLeader.
            Assert.Equal(new[] { "Leiterin", "Mitglied" }, DateListManager.GetDateListUsers(datelist).Select(u => u.FirstName));
            Assert.Equal((ulong)leader, datelist.Leader.ID);
        }

        [Fact]
        public void CachedDatesChangeAfterClearingAndFullNameShowsListAndPartDay()
        {
            // The first read loads one date and no users into the cache for this list.
            int list = Id("INSERT INTO DateList (dateListName) OUTPUT INSERTED.dateListID VALUES ('Cache')");
            Contect.OpenCommand("INSERT INTO CalendarDate (dateListID, calendarDateName, calendarDateTypeID, vacationSubtractionValue) VALUES (" + list + ", 'Heiligabend', 'FIXED', 0.5)");
            DateListManager.CacheClear();
            var datelist = new Datelist { DateListID = list };
            Assert.Single(DateListManager.GetDateList(list));
            Assert.Empty(DateListManager.GetDateListUsers(datelist));

            Contect.OpenCommand("INSERT INTO CalendarDate (dateListID, calendarDateName, calendarDateTypeID) VALUES (" + list + ", 'Silvester', 'FIXED')");
            int user = Id("INSERT INTO [User] (surname, firstname) OUTPUT INSERTED.userID VALUES ('Cache', 'Neu')");
            Contect.OpenCommand("INSERT INTO User_has_DateList (userID, dateListID) VALUES (" + user + ", " + list + ")");
            // Still one date, although a second one was inserted: GetDateList answers from the
            // cache.
            Assert.Single(DateListManager.GetDateList(list));
            // After DeleteCalendarDateyFromCache(0), the next read returns both dates. After
            // SetUserHolidayList, the list users contain the new user. That user was linked
            // without isLeader, so Leader stays null.
            DateListManager.DeleteCalendarDateyFromCache(0);
            DateListManager.SetUserHolidayList((ulong)user, datelist);
            CalendarDateList dates = DateListManager.GetDateList(list);
            Assert.Equal(2, dates.Count);
            Assert.Single(DateListManager.GetDateListUsers(datelist));
            Assert.Null(datelist.Leader);

            // GetFullName appends the list name and, for a subtraction value of 0.5, that value
            // with two decimals followed by the passed unit word. Concatenating 0.50m builds the
            // expected text with the current culture's decimal sign. A date with neither a list
            // name nor a subtraction value shows only its name.
            Assert.Equal("Heiligabend, Cache (" + 0.50m + " Tag)", new CalendarDateExtend(dates[0]) { DateListName = "Cache" }.GetFullName("Tag"));
            Assert.Equal("Silvester", new CalendarDateExtend(dates[1]).GetFullName("Tag"));
        }
    }
}
