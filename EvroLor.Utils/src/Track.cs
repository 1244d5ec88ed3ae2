/*
 * Track records call points as "Name(arguments)" strings in insertion order. GetTrackWithSQL joins
 * them with ';' and trims whole entries beyond 3990 characters, while ToString joins them with ";
 * ". The same namespace holds the CalendarEntryTypeExtra data object and two managers that load
 * rows through Data.DAL.Contect into static lists. Because those lists are static, every manager
 * instance and the static CalendarEntryChangeWithEntryChangeTypeManagerStatic façade share one
 * cache, and Refresh or Remove on any instance affects all of them.
 * CalendarEntryTypeExtraManager.Save chooses INSERT or UPDATE depending on whether a cached row
 * with an id exists.
 */
using System;
using System.Collections.Generic;

namespace EvroLor.Utils
{
    /// <summary>
    /// Ablaufverfolgung
    /// <para>Fügt Methoden in eine Liste ein, von welchen zuvor die Instanz aufgerufen wurden ist</para>
    /// </summary>
    public class Track
    {
        /// <summary>
        /// Entries are only ever appended; every constructor adds one, so a Track is never empty.
        /// </summary>
        private List<string> stack = new List<string>();

        /// <summary>
        /// Erzeugt einen Track mit dem ersten Eintrag auf Stacks
        /// </summary>
        public Track(TrackEnum firstPoint)
        {
            // The first entry is the enum member's name followed by empty parentheses, for example
            // "X()".
            stack.Add(firstPoint.ToString() + "()");
        }

        /// <summary>
        /// Erzeugt einen Track mit dem ersten Eintrag auf Stacks
        /// </summary>
        public Track(TrackEnum firstPoint, int CallNo)
        {
            // For example, CallNo 3 gives "X(3)".
            stack.Add(firstPoint.ToString() + "(" + CallNo.ToString() + ")");
        }

        /// <summary>
        /// Erzeugt einen Track mit dem ersten Eintrag auf Stacks inkl. der übergebenen Parameter
        /// </summary>
        public Track(TrackEnum firstPoint, string parameter)
        {
            // Without a call number, the literal text "Null" fills the first slot, so the entry
            // keeps the "(number, parameter)" shape: the parameter "abc" gives "X(Null, abc)".
            stack.Add(firstPoint.ToString() + "(Null, " + parameter + ")");
        }

        /// <summary>
        /// Erzeugt einen Track mit dem ersten Eintrag auf Stacks inkl. der übergebenen Parameter
        /// </summary>
        public Track(TrackEnum firstPoint, int CallNo, string parameter)
        {
            // For example, CallNo 3 and the parameter "abc" give "X(3, abc)".
            stack.Add(firstPoint.ToString() + "(" + CallNo.ToString() + ", " + parameter + ")");
        }

        /// <summary>
        /// Fügt point nach dem letzten Eintrag im Stack an.
        /// </summary>
        public void Add(TrackEnum point)
        {
            stack.Add(point.ToString() + "()");
        }

        /// <summary>
        /// Fügt point nach dem letzten Eintrag im Stack an.
        /// </summary>
        public void Add(TrackEnum point, int CallNo)
        {
            stack.Add(point.ToString() + "(" + CallNo.ToString() + ")");
        }

        /// <summary>
        /// Fügt point nach dem letzten Eintrag im Stack an inkl. der übergebenen Parameter.
        /// </summary>
        public void Add(TrackEnum point, string parameter)
        {
            // Same format as the string-only constructor: "X(Null, parameter)".
            stack.Add(point.ToString() + "(Null, " + parameter + ")");
        }

        /// <summary>
        /// Fügt point nach dem letzten Eintrag im Stack an inkl. der übergebenen Parameter.
        /// </summary>
        public void Add(TrackEnum point, int CallNo, string parameter)
        {
            // Same format as the four-argument constructor: "X(3, abc)" for CallNo 3 and the
            // parameter "abc".
            stack.Add(point.ToString() + "(" + CallNo.ToString() + ", " + parameter + ")");
        }

        /// <summary>
        /// Liefert den Track als String anwendbar für die hbMonit.usp_UserErrorLogInsert Procedure
        /// </summary>
        public string GetTrackWithSQL()
        {
            String result = string.Empty;
            bool cuts = false;
            foreach (string p in stack)
            {
                // Each entry is followed by ';'; the trailing separator is removed below, so
                // ["A()", "B(2)"] becomes "A();B(2)".
                result = result + p + ";";
            }
            if (stack.Count > 0)
            {
                result = result.Substring(0, result.Length - 1);
            }

            // Each pass removes characters back to the last ';' and then that ';' as well, so one
            // whole trailing entry goes per pass until the text fits in 3990 characters.
            while (result.Length > 3990)
            {//Track stack zu gross - kürzen
                // If the remaining text has no ';' (a single oversized entry), this loop empties
                // the string entirely.
                while (result.Length > 0 && result.Substring(result.Length - 1, 1) != ";")
                {
                    result = result.Substring(0, result.Length - 1);
                }
                // Math.Max keeps the length at 0 or more when the inner loop has already emptied
                // the string.
                result = result.Substring(0, Math.Max(result.Length - 1, 0));
                cuts = true;
            }
            // "..." is only appended after a cut, so the returned text can be up to 3993
            // characters long, or just "..." when one entry alone was too long.
            if (cuts) result += "...";

            return result;
        }

        public override string ToString()
        {
            String result = string.Empty;
            foreach (string p in stack)
            {
                // Every entry, including the last, is followed by "; ", so ["A()", "B(2)"] gives
                // "A(); B(2); ".
                result += p + "; ";
            }
            return result;
        }
    }

    namespace Data.BO
    {
        public class CalendarEntryTypeExtra
        {
            public int calendarEntryTypeID { get; set; }
            public string calendarEntryType { get; set; }
            public int prioritaet { get; set; }
            public int id { get; set;}
            public string calendarEntryClassID { get; set; }

            public override string ToString()
            {
                // Shows calendarEntryTypeID and not id: type 5 with priority 2 gives "ID:5
                // Prio:2".
                return string.Format("ID:{0} Prio:{1}", calendarEntryTypeID, prioritaet);
            }
        }
    }

    namespace Data.BL
    {
        public class CalendarEntryChangeWithEntryChangeTypeManager
        {

            /// <summary>
            /// All three fields are static and so shared by every manager instance. _start and _end
            /// hold the last loaded range, and _yearList holds the years for which GetSubList has
            /// already widened the range.
            /// </summary>
            static private List<Data.BO.CalendarEntryChangeWithEntryChangeType> _cacheList = null;
            static private DateTime _start, _end;
            static private List<string> _yearList = new List<string>();

            public List<Data.BO.CalendarEntryChangeWithEntryChangeType> GetDbList(DateTime start, DateTime end, bool refresh = true)
            {
                // A different range or refresh set to true forces a reload and stores the new
                // range. The | operator evaluates both sides, with the same result as ||.
                if ((_start != start || _end != end) | refresh)
                {
                    _start = start;
                    _end = end;
                    refresh = true;
                }

                // A reload is skipped only when refresh is false, the range is unchanged and a
                // list already exists; since refresh defaults to true, a plain call always queries
                // the database.
                if (_cacheList == null | refresh)
                {
                    try
                    {
                        string select = Data.DAL.Contect.QueryCalendarEntryChangeCalendarEntryChangeType(start, end);

                        // The cache is replaced with an empty list before the query, so if a
                        // SqlException occurs later, callers see an empty or partly filled list
                        // instead of the previous contents.
                        _cacheList = new List<Data.BO.CalendarEntryChangeWithEntryChangeType>();                        
                        System.Data.DataTableReader dr = Data.DAL.Contect.OpenCommand(select, false).CreateDataReader();
                        if (dr.HasRows)
                        {
                            while (dr.Read())
                            {
                                // Every row is converted by ItemFromDataReader and appended in
                                // reader order.
                                Data.BO.CalendarEntryChangeWithEntryChangeType item = ItemFromDataReader(dr);
                                _cacheList.Add(item);
                            }
                        }
                    }
                    catch (System.Data.SqlClient.SqlException err)
                    {
                        AppLogManager.Save(err.ErrorCode, err.Message, err.StackTrace, err.InnerException);
                        // Display error message
                        Console.WriteLine("GlobalParameterManager.GetList", err.Message);
                        // Execution stops in the debugger only when one is attached; otherwise the
                        // error is logged and the (possibly empty) list is returned.
                        if (System.Diagnostics.Debugger.IsAttached) System.Diagnostics.Debugger.Break();
                    }
                }
                return _cacheList;
            }

            public List<Data.BO.CalendarEntryChangeWithEntryChangeType> GetSubList(UInt64 calendarEntryID, DateTime start, DateTime end, bool refresh = true)
            {
                string year = start.Year.ToString();
                // DB hold only current and futre data (not complete)
                if (_yearList.Find(x => x == year) != year)
                {
                    refresh = true;
                    _yearList.Add(year);
                    end = new DateTime(year.ToIntOrDefault(), 12, 31);
                }
                // With the default refresh of true, this always reloads; the cache is reused only
                // when false is passed, the year was already seen and the cache holds data.
                if ((_cacheList == null || _cacheList.Count == 0) | refresh)
	            {
                    GetDbList(start, end, true);
	            }

                // The shared cache is filtered by calendarEntryID, and FindAll returns a new list,
                // which is empty when nothing matches.
                return _cacheList.FindAll(x => x.calendarEntryID == calendarEntryID);
            }

            public Data.BO.CalendarEntryChangeWithEntryChangeType ChangeListItemFromDb(UInt64 calenderEntryID)
            {
                Data.BO.CalendarEntryChangeWithEntryChangeType result = new Data.BO.CalendarEntryChangeWithEntryChangeType();

                try
                {
                    // This queries the rows of one calendar entry and merges them into the shared
                    // cache, but only when a cache list already exists.
                    System.Data.DataTableReader dr = Data.DAL.Contect.OpenCommand(Data.DAL.Contect.QueryCalendarEntryChangeCalendarEntryChangeType(calenderEntryID), false).CreateDataReader();
                    if (dr.HasRows)
                    {
                        while (dr.Read())
                        {
                            result = ItemFromDataReader(dr);
                            if (result != null && _cacheList != null)
                            {
                                // Only the first cached item with that calendarEntryID is
                                // replaced. When several rows come back, each row overwrites that
                                // same position, and the method returns the last row read.
                                int index = _cacheList.FindIndex(x => x.calendarEntryID == calenderEntryID);
                                if (index != -1)
                                {
                                    _cacheList[index] = result; // Update
                                }
                                else
                                {
                                    _cacheList.Add(result); // New Add
                                }
                            }
                        }
                    }
                }
                catch (System.Data.SqlClient.SqlException err)
                {
                    AppLogManager.Save(err.ErrorCode, err.Message, err.StackTrace, err.InnerException);
                    // Display error message
                    Console.WriteLine("GlobalParameterManager.GetList", err.Message);
                    if (System.Diagnostics.Debugger.IsAttached) System.Diagnostics.Debugger.Break();
                    result = null;
                }

                // The result is an empty default object when no rows were found, and null after a
                // SqlException.
                return result;
            }

            private Data.BO.CalendarEntryChangeWithEntryChangeType ItemFromDataReader(System.Data.DataTableReader dr)
            {
                // changeDateTime is cast directly, so that column must hold a DateTime value; the
                // other columns go through conversion helpers or ToString.
                return new Data.BO.CalendarEntryChangeWithEntryChangeType() { calendarEntryID = dr["calendarEntryID"].ToULongOrDefault(), changerUserID = dr["changerUserID"].ToULongOrDefault(), changeDateTime = (DateTime)dr["changeDateTime"], 
                    calendarEntryChangeTypeID = dr["calendarEntryChangeTypeID"].ToString(), changeGuid = dr["changeGuid"].ToString()
                };
            }

            public void Remove(UInt64 calenderEntryID)
            {
                // Only the first matching item is removed; nothing happens when the cache is null
                // or holds no match.
                int index = _cacheList != null ? _cacheList.FindIndex(x => x.calendarEntryID == calenderEntryID) : -1;
                if (index != -1)
                {
                    _cacheList.RemoveAt(index);
                }
            }

            public void Refresh()
            {
                // Only the list is cleared: _start, _end and _yearList stay, so a later GetSubList
                // for a year it has seen reloads with the end it was given, without widening it.
                _cacheList = null;
            }
        }

        static public class CalendarEntryChangeWithEntryChangeTypeManagerStatic
        {
            /// <summary>
            /// Each method creates a throwaway manager, which still works on the shared static
            /// cache.
            /// </summary>
            static public Data.BO.CalendarEntryChangeWithEntryChangeType GetFirstItem(UInt64 calendarEntryID, DateTime start, DateTime end)
            {
                Data.BO.CalendarEntryChangeWithEntryChangeType result = null;  // Return null by Module for overjump CalendarEntry Managment --> den directiv DB-Zugriff
                Data.BL.CalendarEntryChangeWithEntryChangeTypeManager manager = new CalendarEntryChangeWithEntryChangeTypeManager();
                // refresh is true, so every call reads the database again; the first matching item
                // is returned, or null when there is none.
                List<Data.BO.CalendarEntryChangeWithEntryChangeType> items = manager.GetSubList(calendarEntryID, start, end, true);
                if (items != null && items.Count > 0)
                {
                    result = items[0];
                }

                return result;
            }

            static public bool UpdateList(UInt64 calendarEntryID, string calEntryChange)
            {
                Data.BL.CalendarEntryChangeWithEntryChangeTypeManager manager = new CalendarEntryChangeWithEntryChangeTypeManager();
                // A cancellation only removes the entry from the cache, while any other change
                // (including null) reloads it from the database; the method returns true in every
                // case.
                if (calEntryChange != null && calEntryChange == CalendarEntryStatus.CANCELATION)
                {
                    manager.Remove(calendarEntryID);
                }
                else
                {
                    manager.ChangeListItemFromDb(calendarEntryID);
                }
                return true;
            }

            static public void Refresh()
            {
                Data.BL.CalendarEntryChangeWithEntryChangeTypeManager manager = new CalendarEntryChangeWithEntryChangeTypeManager();
                manager.Refresh();
            }
        }

        public class CalendarEntryTypeExtraManager
        {

            /// <summary>
            /// Static, so it is shared by all instances; GetItem and Save depend on it being filled
            /// by GetList.
            /// </summary>
            static private List<Data.BO.CalendarEntryTypeExtra> _cacheList = null;

            public List<Data.BO.CalendarEntryTypeExtra> GetList(bool refresh = true)
            {
                // refresh defaults to true, so a call without arguments always reloads the cache.
                if (_cacheList == null | refresh)
                {
                    try
                    {
                        string select = String.Format(Data.DAL.Contect.CalendarEntryTypeExtra());

                        _cacheList = new List<Data.BO.CalendarEntryTypeExtra>();
                        System.Data.DataTableReader dr = Data.DAL.Contect.OpenCommand(select, false).CreateDataReader();
                        if (dr.HasRows)
                        {
                            while (dr.Read())
                            {
                                Data.BO.CalendarEntryTypeExtra itemExtra = new Data.BO.CalendarEntryTypeExtra();

                                itemExtra.calendarEntryTypeID = dr["calendarEntryTypeID"].ToIntOrDefault();
                                // A DBNull calendarEntryType becomes an empty string; the other
                                // columns rely on the conversion helpers for missing values.
                                if (dr["calendarEntryType"] != DBNull.Value)
                                {
                                    itemExtra.calendarEntryType = dr["calendarEntryType"].ToStringOrDefault();
                                }
                                else
                                {
                                    itemExtra.calendarEntryType = "";
                                }
                                itemExtra.prioritaet = dr["prioritaet"].ToIntOrDefault();
                                itemExtra.id = dr["id"].ToIntOrDefault();
                                itemExtra.calendarEntryClassID = dr["calendarEntryClassID"].ToStringOrDefault();

                                _cacheList.Add(itemExtra);
                            }
                        }
                    }
                    catch (System.Data.SqlClient.SqlException err)
                    {
                        AppLogManager.Save(err.ErrorCode, err.Message, err.StackTrace, err.InnerException);
                        // Display error message
                        Console.WriteLine("GlobalParameterManager.GetList", err.Message);
                    }
                }
                return _cacheList;
            }

            public Data.BO.CalendarEntryTypeExtra GetItem(int calendarEntryTypeID, bool refresh = true)
            {
                // GetList is called with its default refresh of true, so every GetItem call
                // reloads the whole list even when refresh is false and the cache is filled.
                if ((_cacheList == null || _cacheList.Count == 0) | refresh)
                {
                    GetList();
                }

                Data.BO.CalendarEntryTypeExtra result = _cacheList.Find(x => x.calendarEntryTypeID == calendarEntryTypeID);

                // An unknown type id yields a new default object whose id is 0, never null; Save
                // relies on this.
                if (result == null)
                {
                    result = new Data.BO.CalendarEntryTypeExtra();
                }

                return result;
            }

            /// <summary>
            /// Immer insert einer neuen zeile
            /// Wobei der Änderungszeitpunkt speziell erfasst wird.
            /// </summary>
            public Boolean Save(Data.BO.CalendarEntryTypeExtra itemToSave)
            {
                try
                {
                    Data.BO.CalendarEntryTypeExtra item = GetItem(itemToSave.calendarEntryTypeID);

                    string cmdText = string.Empty;
                    // An id of 0 means no row was found, so a new row is inserted; otherwise the
                    // existing row is updated by its id.
                    if (item.id == 0)
                    {
                        cmdText = String.Format(@"INSERT INTO CalendarEntryTypeExtra (calendarEntryTypeID,prioritaet) values({0},{1})", itemToSave.calendarEntryTypeID, itemToSave.prioritaet);
                    }
                    else
                    {
                        cmdText = String.Format(@"UPDATE CalendarEntryTypeExtra SET calendarEntryTypeID = {0}, prioritaet= {1} WHERE ID={2}", itemToSave.calendarEntryTypeID, itemToSave.prioritaet, item.id);
                    }
                    Data.DAL.Contect.OpenCommand(cmdText, false);

                    // After an INSERT, the list is reloaded so the new row is cached with its
                    // database id. After an UPDATE, the cached object returned by Find is patched
                    // in place.
                    if (item.id == 0)
                    {
                        GetList(true);
                    }
                    else
                    {
                        item.prioritaet = itemToSave.prioritaet;
                    }

                    return true;
                }
                catch (System.Data.SqlClient.SqlException err)
                {
                    AppLogManager.Save(err.ErrorCode, err.Message, err.StackTrace, err.InnerException);
                    // Display error message
                    Console.WriteLine("GlobalParameterManager.GetList", err.Message);
                    // False is returned only for a SqlException; other exceptions propagate to the
                    // caller.
                    return false;
                }
            }

            public void Refresh()
            {
                // A null cache makes the next GetItem call reload, whatever refresh value it is
                // given.
                _cacheList = null;
            }
        }
    }
}
