/*
 * Lists a user's calendar entries in a period, then runs one extra query per entry to fetch its
 * last change. Only entries that have a change are kept, and only if that change is not a
 * cancelation, disapproval, deputy disapproval or deletion. Kept entries carry that change in
 * ChangeEntries. Read errors are logged and treated as no data.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using EvroLor.UserManagement;
using EvroLor.Utils.Data.DAL;

namespace EvroLor.Utils.Data.BL
{
	public static class CalendarEntryWithTypeManagerStatic
	{
		private static CalendarEntryChange GetCalendarEntryChangeItem(string query)
		{
			CalendarEntryChange newCalendarEntryChange = null;

			try
			{
				DataTableReader reader = DAL.Contect.OpenCommand(query).CreateDataReader();
				if (reader.HasRows)
				{
					// Every row overwrites the result, so with several rows the last one read
					// wins; no rows or an SQL error return null.
					while (reader.Read())
					{
						// A missing changeDateTime falls back to default(DateTime).
						newCalendarEntryChange = new CalendarEntryChange(reader["calendarEntryChangeTypeID"].ToStringOrDefault(), string.Empty, reader["changeDateTime"].ToDateTimeOrDefault(default(DateTime)), null);
					}
				}
			}
			catch (SqlException ex)
			{
				AppLogManager.Save(ex.ErrorCode, ex.Message, ex.StackTrace, ex.InnerException);
				Console.WriteLine("CalendarEntryWithTypeManager.GetCalendarEntryChangeItem", ex.Message);
			}
			return newCalendarEntryChange;
		}


		private static CalendarEntryChange GetLastEntryChange(ulong calendarEntryID)
		{
			return GetCalendarEntryChangeItem(DAL.Contect.QueryGetLastEntryChange(calendarEntryID));
		}

		public static List<CalendarEntry> GetCalEntryList(ulong userId, DateTime start, DateTime ende)
		{
			return GetCalendarEntryItemList(DAL.Contect.QueryCalendarEntryInPeriod(userId, start, ende));
		}

		private static List<CalendarEntry> GetCalendarEntryItemList(string query)
		{
			var list = new List<CalendarEntry>();

			try
			{
				DataTableReader reader = DAL.Contect.OpenCommand(query).CreateDataReader();
				if (reader.HasRows)
				{
					while (reader.Read())
					{
						var item = new CalendarEntry();

						item.ID = reader["calendarEntryID"].ToULongOrDefault();
						item.UserID = reader["userID"].ToULongOrDefault();
						item.EntryStart = reader["entryStart"].ToDateTimeOrDefault();
						item.EntryEnd = reader["entryEnd"].ToDateTimeOrDefault();

						list.Add(item);
					}
				}

			}
			catch (SqlException ex)
			{
				AppLogManager.Save(ex.ErrorCode, ex.Message, ex.StackTrace, ex.InnerException);
				Console.WriteLine("CalendarEntryWithTypeManager.GetCalendarEntryItemList", ex.Message);
			}
			// After an SQL error the list holds the rows read before it, possibly none.
			return list;
		}

		public static List<CalendarEntry> GetList(ulong userId, DateTime start, DateTime ende)
		{
			List<CalendarEntry> list = GetCalEntryList(userId, start, ende);

			List<CalendarEntry> retList = new List<CalendarEntry>();
			foreach (var calendarEntry in list)
			{
				// Entries with no recorded change return null here and are left out.
				var entryChange = GetLastEntryChange(calendarEntry.ID);
				if (entryChange != null && entryChange.ChangeID != "CANCELATION" &&
					entryChange.ChangeID != "DISAPPROVAL" &&
					entryChange.ChangeID != "DEPUTYDISAPPROVAL" &&
					entryChange.ChangeID != "DELETION")
				{
					calendarEntry.ChangeEntries.Add(entryChange);
					retList.Add(calendarEntry);
				}
			}

			return retList;
		}
	}
}
