/*
 * Builds and caches the calendar entry types with their priorities. Each type's caption is read in
 * the current language, and every item gets the same 0–10 priority choices. After each load, types
 * whose priority is still 0 get a default taken from their collision type, written back through
 * CalendarEntryTypeExtraManagerStatic.Save. That save calls GetList(true) again, so the cache is
 * rebuilt from inside the collision pass. GetItem and SaveList can force reloads, and Refresh only
 * drops the cache so the next read reloads it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using EvroLor.Utils.Data.BO;

namespace EvroLor.Utils.Data.BL
{
	public static class CalendarEntryTypePrioManagerStatic
	{
		private static List<CalendarEntryTypePrio> _cacheList = null;
		private static List<int> prioList = new List<int>();

		/// <summary>
		/// The default refresh of true rebuilds on every call; pass false to reuse the cache once
		/// it is loaded.
		/// </summary>
		public static List<CalendarEntryTypePrio> GetList(bool refresh = true)
		{
			if (_cacheList == null || refresh)
			{
				prioList = new List<int>();
				// Yields 11 values in descending order, 10 down to 0; the same list instance is
				// attached to every item.
				for (int i = 10; i >= 0; i--)
				{
					prioList.Add(i);    
				}
				try
				{
					string caption = string.Empty;
					var query = DAL.Contect.CalendarEntryTypePrio();

					// The cache is replaced before the query runs, so if the query throws, the
					// cache is left empty rather than null.
					_cacheList =  new List<CalendarEntryTypePrio>();

					DataTableReader reader = DAL.Contect.OpenCommand(query).CreateDataReader();
					if (reader.HasRows)
					{
						while (reader.Read())
						{
							var item = new CalendarEntryTypePrio();
							item.calendarEntryTypeID = reader["calendarEntryTypeID"].ToIntOrDefault();

							// DE, GR and RU use their localized column; any other language uses
							// the base column, or an empty string when that column is DB null.
							switch (DAL.Contect.Language.ToLower())
							{
								case "de":
									caption = reader["calendarEntryType_DE"].ToStringOrDefault();
									break;
								case "gr":
									caption = reader["calendarEntryType_GR"].ToStringOrDefault();
									break;
								case "ru":
									caption = reader["calendarEntryType_RU"].ToStringOrDefault();
									break;
								default:
									if (reader["calendarEntryType"] != DBNull.Value)
									{
										caption = reader["calendarEntryType"].ToStringOrDefault();
									}
									else
									{
										caption = "";
									}									
									break;
							}
							// Falls back to the base column when the chosen caption is empty. For
							// example, language de with an empty calendarEntryType_DE shows
							// calendarEntryType.
							item.calendarEntryType = caption.Length == 0 ? reader["calendarEntryType"].ToStringOrDefault() : caption;

							item.calendarEntryClassID = reader["calendarEntryClassID"].ToStringOrDefault();
							item.prioritaet = reader["prioritaet"].ToIntOrDefault();
							item.id = reader["id"].ToIntOrDefault();
							item.prioList = prioList;
							_cacheList.Add(item);

						}
					}
					ComparePrioListMitKollision();
				}
				catch (SqlException ex)
				{
					AppLogManager.Save(ex.ErrorCode, ex.Message, ex.StackTrace, ex.InnerException);
					Console.WriteLine("GlobalParameterManager.GetList", ex.Message);
					// SQL errors are logged and then rethrown to the caller.
					throw;
				}
			}
			return _cacheList;
		}


		public static CalendarEntryTypePrio GetItem(int calendarEntryTypeId)
		{
			if (_cacheList == null || _cacheList.Count == 0)
			{
				GetList(true);
			}
			var item = _cacheList.Find(x => x.calendarEntryTypeID == calendarEntryTypeId);
			// A missing ID triggers one rebuild and a second search; the result is null if the
			// type is still absent.
			if (item == null)
			{
				GetList(true);
				item = _cacheList.Find(x => x.calendarEntryTypeID == calendarEntryTypeId);
			}
			return item;
		}

		public static bool SaveList(List<CalendarEntryTypePrio> list)
		{
			foreach (var item in list)
			{
				// Only the type ID, priority and id are written. Each save also reloads the cache,
				// and one more reload follows the loop.
				CalendarEntryTypeExtraManagerStatic.Save(new CalendarEntryTypeExtra
					                                         {
						                                         calendarEntryTypeID	= item.calendarEntryTypeID,
						                                         prioritaet				= item.prioritaet,
						                                         id						= item.id
					                                         });
			}
			GetList(true);
			return true;
		}

		public static void Refresh()
		{
			// Only drops the cache; the next GetList or GetItem call reloads it.
			_cacheList = null;
		}


		private static void ComparePrioListMitKollision()
		{
			string query = "select calendarEntryTypeID, calendarEntryCollisionTypeID from CalendarEntryType";

			try
			{
				DataTableReader reader = DAL.Contect.OpenCommand(query).CreateDataReader();
				if (reader.HasRows)
				{
					while (reader.Read())
					{
						int calendarEntryTypeId = reader["calendarEntryTypeID"].ToIntOrDefault();
						string calendarEntryCollisionTypeId = reader["calendarEntryCollisionTypeID"].ToStringOrDefault();


						var item = _cacheList.Find(x => x.calendarEntryTypeID == calendarEntryTypeId);
						if (item == null)
						{
							// A type missing from the cache gets a temporary object that is not
							// added to _cacheList.
							item = new CalendarEntryTypePrio();
							item.calendarEntryTypeID = calendarEntryTypeId;
						}
						// Only types without a priority get a default: WARNING becomes 4 and
						// CRITICAL 8. Any other collision type leaves 0, so nothing is saved.
						if (item.prioritaet == 0)
						{

							switch (calendarEntryCollisionTypeId)
							{
								case "WARNING":
									item.prioritaet = 4;
									break;
								case "CRITICAL":
									item.prioritaet = 8;
									break;
							}

							if (item.prioritaet > 0)
							{
								CalendarEntryTypeExtraManagerStatic.Save(new CalendarEntryTypeExtra
									                                         {
										                                         calendarEntryTypeID	= item.calendarEntryTypeID,
										                                         prioritaet				= item.prioritaet,
										                                         id						= item.id
									                                         });
							}
						}
					}

				}
			}
			catch (Exception ex)
			{
				// Any exception here is logged and swallowed, so GetList still returns the list it
				// read.
				AppLogManager.Save(0, ex.Message, ex.StackTrace, ex.InnerException);

			}
		}


	}
}
