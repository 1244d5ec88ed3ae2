/*
 * Loads a user's calendar entries in a period together with their type and change history, keeping
 * one row per entry. Entries whose chosen change is a cancelation, disapproval, deputy disapproval
 * or deletion are dropped. The result is stored in a static cache shared by all instances.
 * GetListFromCache returns that last result, or null before any load.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using EvroLor.Utils.Data.BO;
using EvroLor.Utils.Data.DAL;
using EvroLor.UserManagement;
using EvroLor.Utils;

namespace EvroLor.Utils.Data.BL
{
	public class CalendarEntryWithTypeManager
	{
		/// <summary>
		/// Static, so a load through any instance replaces what every instance's GetListFromCache
		/// returns.
		/// </summary>
		private static List<CalendarEntryWithType> _cacheList;

		public List<CalendarEntryWithType> GetListActive(ulong userId, DateTime start, DateTime ende)
		{
			string calendarEntryIdIn = "";
			var calendarEntryWithTypes = new List<CalendarEntryWithType>();
			// The ORDER BY groups each entry's rows together with the newest change first; the
			// later Find relies on this to pick the latest change.
			var query = DAL.Contect.QueryCalendarEntryWithTypeAndChange(userId, start, ende, " and ce.visible <>0 order by ce.calendarEntryID, changeDateTime desc" );
			List<CalendarEntryWithType> list = GetItemList(query);
			if (list.Count > 0)
			{
				foreach (var cEwT in list)
				{
					// Builds a comma-separated list of distinct IDs; the leading comma keeps ID 12
					// from matching inside 112. Rows 5, 5, 7 give "5,7,", which is trimmed below
					// to "5,7".
					if (("," + calendarEntryIdIn).IndexOf("," + cEwT.calendarEntryID.ToString() + ",") == -1) calendarEntryIdIn += cEwT.calendarEntryID.ToString() + ",";
				} 
				calendarEntryIdIn = calendarEntryIdIn.Substring(0, calendarEntryIdIn.Length - 1);

				foreach (
					var calendarEntryId in
						calendarEntryIdIn.Split(',').Select(ulong.Parse).ToList())
				{
					// Find returns the first row for the ID, which is its newest change given the
					// query order.
					var found = list.Find(x => x.calendarEntryID == calendarEntryId);
					if (found.calendarEntryChangeTypeID != "CANCELATION" &&
						found.calendarEntryChangeTypeID != "DISAPPROVAL" &&
						found.calendarEntryChangeTypeID != "DEPUTYDISAPPROVAL" &&
						found.calendarEntryChangeTypeID != "DELETION")
						if (calendarEntryWithTypes.FindIndex(y => y.calendarEntryID == found.calendarEntryID) == -1 )
						{
						calendarEntryWithTypes.Add(found);

						}
				}

			}
			_cacheList = calendarEntryWithTypes;
			return calendarEntryWithTypes;
		}

		public List<CalendarEntryWithType> GetListFromCache()
		{
			return _cacheList;
		}


		private List<CalendarEntryWithType> GetItemList(string query)
		{
			var list = new List<CalendarEntryWithType>();

			try
			{
				DataTableReader reader = DAL.Contect.OpenCommand(query).CreateDataReader();
				if (reader.HasRows)
				{
					while (reader.Read())
					{
						var item = new CalendarEntryWithType();

						item.calendarEntryID = reader["calendarEntryID"].ToULongOrDefault();
						item.userID = reader["userID"].ToULongOrDefault();
						item.calendarEntryTypeID = reader["calendarEntryTypeID"].ToIntOrDefault();
						// A DB null type name becomes an empty string.
						if (reader["calendarEntryType"] != DBNull.Value)
						{
							item.calendarEntryType = reader["calendarEntryType"].ToStringOrDefault();
						}
						else
						{
							item.calendarEntryType = "";

						}

						item.calendarEntryClassID = reader["calendarEntryClassID"].ToStringOrDefault();
						item.calendarEntryChangeTypeID = reader["calendarEntryChangeTypeID"].ToStringOrDefault();
						item.entryStart = reader["entryStart"].ToDateTimeOrDefault();
						item.entryEnd = reader["entryEnd"].ToDateTimeOrDefault();
						item.prioritaet = reader["prioritaet"].ToIntOrDefault();
						list.Add(item);
					}
				}
			}
			catch (SqlException ex)
			{
				// SQL errors are logged and swallowed, so the caller gets the rows read so far,
				// possibly none.
				AppLogManager.Save(ex.ErrorCode, ex.Message, ex.StackTrace, ex.InnerException);
				Console.WriteLine("CalendarEntryWithTypeManager.GetList", ex.Message);
			}

			return list;
		}

	}
}
