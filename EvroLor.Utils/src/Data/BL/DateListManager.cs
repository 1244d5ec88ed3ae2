/*
 * Keeps two lazily loaded static caches: every calendar date of all date lists, and the
 * user-to-date-list memberships, both read through stored procedures. GetDateList and
 * GetDateListUsers fill their cache on first use, then filter it in memory by date list id. The
 * Set, Delete, CacheUpdate and CacheClear methods do not patch entries. They drop a whole cache,
 * so the next read reloads it completely. A load that fails with SqlException leaves its cache
 * null, which readers log and treat as empty.
 */
using EvroLor.UserManagement;
using EvroLor.Utils.Data.BO;
using EvroLor.Utils.Data.DAL;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace EvroLor.Utils.Data.BL
{
    public static class DateListManager
    {
        /// <summary>
        /// Null means the dates are not loaded. Invalidation and a failed load both set it back to
        /// null.
        /// </summary>
        private static List<CalendarDate> _CacheList = null;
        /// <summary>
        /// Null means the memberships are not loaded. Readers check for null before and after
        /// filling.
        /// </summary>
        private static List<UserHasDateList> _CacheHasList = null;

        private static void FillHasCacheList()
        {
            DateTime start = DateTime.Now;
            try
            {
                _CacheHasList = new List<UserHasDateList>();

                DataTableReader reader = StoredProceduresManager.GetUserHasDateList().CreateDataReader();
                if (reader.HasRows)
                {
                    while (reader.Read())
                    {
                        ulong userid = ObjectExtensions.ToULongOrDefault(reader["userID"]);
                        // Rows whose userID converts to 0 are skipped and never enter the
                        // membership cache.
                        if (userid > 0)
                        {
                            UserHasDateList user = new UserHasDateList();
                            user.user.ID = userid;
                            user.user.FirstName = ObjectExtensions.ToStringOrDefault(reader["firstname"]);
                            user.user.SurName = ObjectExtensions.ToStringOrDefault(reader["surname"]);
                            user.isLeader = ObjectExtensions.ToBoolOrDefault(reader["isLeader"]);
                            user.dateListID = ObjectExtensions.ToIntOrDefault(reader["dateListID"]);
                            _CacheHasList.Add(user);
                        }
                    }
                }
            }
            catch (SqlException ex)
            {
                AppLogManager.Error(ex, LogAppModul.Null);
                // Nulling the list after a failure makes the next GetDateListUsers try the load
                // again, instead of using the rows read so far.
                _CacheHasList = null;
            }
            // The load time in milliseconds is written to the console.
            Console.WriteLine("*************************************************DateListManager, FillHasCacheList:" + (DateTime.Now - start).TotalMilliseconds);
        }

        private static void FillCacheList()
        {
            DateTime start = DateTime.Now;
            try
            {
                _CacheList = new List<CalendarDate>();

                DataTableReader reader = StoredProceduresManager.GetDateList().CreateDataReader();
                if (reader.HasRows)
                {
                    while (reader.Read())
                    {
                        CalendarDate calDate = new CalendarDate();
                        calDate.ID = ObjectExtensions.ToULongOrDefault(reader["calendarDateID"]);
                        calDate.DateListID = ObjectExtensions.ToIntOrDefault(reader["DateListID"]);
                        calDate.Name = ObjectExtensions.ToStringOrDefault(reader["calendarDateName"]);
                        calDate.DateValue = ObjectExtensions.ToDateTimeOrDefault(reader["calendarDate"]);
                        calDate.CalendarDateType = ObjectExtensions.ToStringOrDefault(reader["calendarDateTypeID"]);
                        calDate.OffsetDays = ObjectExtensions.ToIntOrDefault(reader["offsetDays"]);
                        calDate.SwitchWeekDay1 = (DayOfWeek)ObjectExtensions.ToIntOrDefault(reader["switchWeekDay1"]);
                        calDate.OffsetDaysSWD1 = ObjectExtensions.ToIntOrDefault(reader["offsetDaysSWD1"]);
                        calDate.SwitchWeekDay2 = (DayOfWeek)ObjectExtensions.ToIntOrDefault(reader["switchWeekDay2"]);
                        calDate.OffsetDaysSWD2 = ObjectExtensions.ToIntOrDefault(reader["offsetDaysSWD2"]);
                        calDate.CalendarWeekOffset = ObjectExtensions.ToIntOrDefault(reader["calendarWeekOffset"]);
                        calDate.ComplexMonth = ObjectExtensions.ToIntOrDefault(reader["complexMonth"]);
                        calDate.VacationSubtractionValue = ObjectExtensions.ToDecimalOrDefault(reader["vacationSubtractionValue"]);
                        // At this point only the related id is known. The placeholder object
                        // carries that id until the second pass below swaps in the full date.
                        calDate.RelatedCalendarDate = new CalendarDate();
                        calDate.RelatedCalendarDate.ID = ObjectExtensions.ToULongOrDefault(reader["relatedCalendarDateID"]);
                        _CacheList.Add(calDate);
                    }
                }

                // Second pass: each placeholder RelatedCalendarDate, which holds only an id, is
                // replaced by the cached object with that id, so linked dates share one instance.
                // Dates with relatedCalendarDateID 0 keep a placeholder whose ID is 0, not null.
                foreach (CalendarDate calendarDate in _CacheList)
                {
                    if (calendarDate.RelatedCalendarDate.ID != 0)
                    {
                        bool found = false;
                        // This is a linear search of the whole cache for each linked date, so n
                        // dates cost up to n×n comparisons.
                        foreach (CalendarDate rcalendarDate in _CacheList)
                        {
                            if (calendarDate.RelatedCalendarDate.ID == rcalendarDate.ID)
                            {
                                calendarDate.RelatedCalendarDate = rcalendarDate;
                                found = true;
                                break;
                            }
                        }
                        // A related date that is not among the loaded rows is fetched on its own.
                        // GetCalendarDateByID returns null when no row exists, which then leaves
                        // RelatedCalendarDate null.
                        if (!found) { calendarDate.RelatedCalendarDate = GetCalendarDateByID(calendarDate.RelatedCalendarDate.ID); }
                    }
                }
            }
            catch (SqlException ex)
            {
                AppLogManager.Error(ex, LogAppModul.Null);
                _CacheList = null;
            }

            Console.WriteLine("********************************DateListManager,FillCache:" + (DateTime.Now - start).TotalMilliseconds);
        }
        /// <summary>
        /// Reads one calendar date by id and follows its relatedCalendarDateID chain by recursion,
        /// with one stored procedure call per step. It returns null when no row exists, or on a
        /// SqlException, which is logged. If several rows come back, the last one read wins.
        /// </summary>
        private static CalendarDate GetCalendarDateByID(ulong calendarDateID)
        {
            CalendarDate result = null;
            try
            {
                DataTableReader reader = StoredProceduresManager.GetCalendarDateByID(calendarDateID).CreateDataReader();
                if (reader.HasRows)
                {
                    while (reader.Read())
                    {
                        result = new CalendarDate();
                        result.ID = ObjectExtensions.ToULongOrDefault(reader["calendarDateID"]);
                        result.DateListID = ObjectExtensions.ToIntOrDefault(reader["dateListID"]);
                        result.Name = ObjectExtensions.ToStringOrDefault(reader["calendarDateName"]);
                        result.DateValue = ObjectExtensions.ToDateTimeOrDefault(reader["calendarDate"]);
                        result.CalendarDateType = ObjectExtensions.ToStringOrDefault(reader["calendarDateTypeID"]);
                        result.OffsetDays = ObjectExtensions.ToIntOrDefault(reader["offsetDays"]);
                        result.SwitchWeekDay1 = (DayOfWeek)ObjectExtensions.ToIntOrDefault(reader["switchWeekDay1"]);
                        result.OffsetDaysSWD1 = ObjectExtensions.ToIntOrDefault(reader["offsetDaysSWD1"]);
                        result.SwitchWeekDay2 = (DayOfWeek)ObjectExtensions.ToIntOrDefault(reader["switchWeekDay2"]);
                        result.OffsetDaysSWD2 = ObjectExtensions.ToIntOrDefault(reader["offsetDaysSWD2"]);
                        result.CalendarWeekOffset = ObjectExtensions.ToIntOrDefault(reader["calendarWeekOffset"]);
                        result.ComplexMonth = ObjectExtensions.ToIntOrDefault(reader["complexMonth"]);
                        result.RelatedCalendarDate = new CalendarDate();
                        result.RelatedCalendarDate.ID = ObjectExtensions.ToULongOrDefault(reader["relatedCalendarDateID"]);
                        result.VacationSubtractionValue = ObjectExtensions.ToDecimalOrDefault(reader["vacationSubtractionValue"]);
                    }
                    // Here a missing relation becomes null, unlike cached dates, which keep an
                    // object with ID 0. Example: A relates to B and B relates to 0, so
                    // A.RelatedCalendarDate is B and B.RelatedCalendarDate is null.
                    if (result.RelatedCalendarDate.ID == 0)
                    {
                        result.RelatedCalendarDate = null;
                    }
                    else
                    {
                        result.RelatedCalendarDate = GetCalendarDateByID(result.RelatedCalendarDate.ID);
                    }
                }
            }
            catch (SqlException ex)
            {
                AppLogManager.Error(ex, LogAppModul.Null);
            }

            return result;
        }


        /// <summary>
        /// Returns a new list holding the cached dates whose DateListID matches. The CalendarDate
        /// objects themselves are shared with the cache, not copied.
        /// </summary>
        public static CalendarDateList GetDateList(int dateListId)
        {
            CalendarDateList result = new CalendarDateList();
            if (_CacheList is null) { FillCacheList(); }

            // The second null check catches a failed load. The caller then gets an empty list and
            // the error is logged.
            if (_CacheList is null) { AppLogManager.Error("ERROR, CalendarDate is leer", LogAppModul.Null); return result; }

            result.AddRange(_CacheList.FindAll(d => d.DateListID == dateListId));
            return result;
        }
        /// <summary>
        /// Returns every member of the given list, the leader included. As a side effect it sets
        /// datelist.Leader to the member flagged isLeader. Example: members U1 (leader) and U2 give
        /// the result [U1, U2] with Leader U1. With several leaders the last one wins; with none,
        /// Leader stays unchanged.
        /// </summary>
        public static List<User> GetDateListUsers(Datelist datelist)
        {
            List<User> result = new List<User>();
            if (_CacheHasList is null) { FillHasCacheList(); }

            if (_CacheHasList is null) { AppLogManager.Error("ERROR, CacheHasList is leer", LogAppModul.Null); return result; }

            List<UserHasDateList> hasList = _CacheHasList.FindAll(d => d.dateListID == datelist.DateListID);
            foreach (UserHasDateList has in hasList)
            {
                if (has.isLeader)
                {
                    datelist.Leader = has.user;
                }
            }

            result.AddRange(hasList.Select(c => c.user));
            return result;
        }
        /// <summary>
        /// Drops the membership cache so the next GetDateListUsers reloads it. The null check makes
        /// the call a no-op when nothing is loaded.
        /// </summary>
        public static void SetUserHolidayList(ulong userId, Datelist datelist)
        {
            if (_CacheHasList is null) { return; }

            _CacheHasList = null;
        }
        /// <summary>
        /// Drops only the date cache. Memberships stay loaded.
        /// </summary>
        public static void SetRegionDateList(Datelist datelist)
        {
            if (_CacheList is null) { return; }

            _CacheList = null;
        }
        /// <summary>
        /// Drops both caches, so dates and memberships are both reloaded on their next read.
        /// </summary>
        public static void SetDateList(Datelist datelist)
        {
            _CacheList = null;
            _CacheHasList = null;
        }
        /// <summary>
        /// Drops the whole date cache. The next GetDateList reloads every date list, not just the
        /// one given.
        /// </summary>
        public static void DeleteDatelistFromCache(int dateListID)
        {
            if (_CacheList is null) { return; }

            _CacheList = null;
        }
        /// <summary>
        /// Drops the whole date cache. The next read loads every date again.
        /// </summary>
        public static void DeleteCalendarDateyFromCache(ulong calendarDateID)
        {
            if (_CacheList is null) { return; }

            _CacheList = null;
        }
        /// <summary>
        /// Drops the whole date cache, so the next read picks up the updated date from the
        /// database.
        /// </summary>
        public static void CacheUpdate(CalendarDate calendarDate, int regionID)
        {
            if (_CacheList is null) { return; }

            _CacheList = null;
        }
        public static void CacheClear()
        {
            _CacheList = null;
            _CacheHasList = null;
        }
    }
    /// <summary>
    /// One membership row: a user, a date list id and a leader flag. The user is created up front,
    /// so FillHasCacheList can set its ID and names directly.
    /// </summary>
    internal class UserHasDateList
    {
        internal bool isLeader = false;
        internal int dateListID = 0;
        internal User user = new User();
    }
}
