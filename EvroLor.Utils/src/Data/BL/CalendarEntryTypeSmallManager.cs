/*
 * Reads calendar entry types (id and name) from the CalendarEntryType table into a static list
 * that all manager instances share. Unlike the department manager, refresh defaults to true here.
 * The static wrapper always passes true, so each call through it queries the database again and
 * replaces the shared list. NULL names are stored as empty strings. A SqlException is logged and
 * rethrown to the caller.
 */
using EvroLor.Utils.Data.BO;
using EvroLor.Utils.Data.DAL;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace EvroLor.Utils.Data.BL
{
    public class CalendarEntryTypeSmallManager
    {
        #region Private Properties

        static List<CalendarEntryTypeSmall> _cacheList = null;

        #endregion
        #region Public Methods
        /// <summary>
        /// The list is reused only when a caller passes refresh false and a list is already loaded.
        /// Any other call replaces the static list with a fresh read.
        /// </summary>
        public List<CalendarEntryTypeSmall> GetList(bool refresh = true)
        {
            if (_cacheList == null || refresh)
            {
                try
                {
                    string sqlStatement = "SELECT calendarEntryTypeID, calendarEntryType FROM CalendarEntryType";

                    _cacheList = new List<CalendarEntryTypeSmall>();

                    System.Data.DataTableReader reader = Contect.OpenCommand(sqlStatement).CreateDataReader();

                    if (reader.HasRows)
                    {
                        CalendarEntryTypeSmall calendarEntryType;

                        while (reader.Read())
                        {
                            calendarEntryType = new CalendarEntryTypeSmall();
                            calendarEntryType.calendarEntryTypeID = ObjectExtensions.ToIntOrDefault(reader["calendarEntryTypeID"]);

                            // A NULL column becomes an empty string, so consumers never find null
                            // in calendarEntryType.
                            if (reader["calendarEntryType"] != System.DBNull.Value)
                            {
                                calendarEntryType.calendarEntryType = reader["calendarEntryType"].ToString();
                            }
                            else
                            {
                                calendarEntryType.calendarEntryType = "";
                            }

                            _cacheList.Add(calendarEntryType);
                        }
                    }
                }
                catch (System.Data.SqlClient.SqlException ex)
                {
                    // Only SqlException is caught here. It is logged and then rethrown, so the
                    // caller still sees the failure. Other exception types pass through without
                    // logging.
                    AppLogManager.Error(ex, LogAppModul.Null);
                    Console.WriteLine("GlobalParameterManager.GetList", ex.Message);
                    throw;
                }
            }
            return _cacheList;
        }

        #endregion

    }
    /// <summary>
    /// Static Manager Object to make 
    /// easy executable.
    /// </summary>
    public static class  CalendarEntryTypeSmallManagerStatic
    {
        public static List<CalendarEntryTypeSmall> GetList()
        {
            CalendarEntryTypeSmallManager mngr = new CalendarEntryTypeSmallManager(); 
            return mngr.GetList(true);
        }
    }
}
