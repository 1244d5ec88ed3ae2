/*
 * Static wrappers that create a new CalendarEntryTypeExtraManager on each call to read, save and
 * refresh extra records for calendar entry types. Two bulk routines write one record per calendar
 * entry type. Every save also rebuilds the priority cache in CalendarEntryTypePrioManagerStatic,
 * so priority lookups see the stored values.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using EvroLor.Utils;
using EvroLor.Utils.Data.BO;
using EvroLor.Utils.Data.DAL;

namespace EvroLor.Utils.Data.BL
{
	public static class CalendarEntryTypeExtraManagerStatic
	{
		private static bool isTypeChecked;

		public static CalendarEntryTypeExtra GetItem(int calendarEntryTypeID)
		{
			var service = new CalendarEntryTypeExtraManager();
			return service.GetItem(calendarEntryTypeID, true);

		}
		public static List<CalendarEntryTypeExtra> GetList(bool refresh = false)
		{
			var service = new CalendarEntryTypeExtraManager();
			return service.GetList(refresh);
		}

		public static bool CheckData(List<CalendarEntryWithType> listType, bool refresh = false)
		{
			// The loop runs only while isTypeChecked is false or the caller passes refresh;
			// otherwise the method just returns true.
			if (!isTypeChecked || refresh)
			{
				foreach (CalendarEntryWithType cEntryType in listType)
				{
					CalendarEntryTypeExtra extraRecord = GetItem(cEntryType.calendarEntryTypeID);
					// An id of 0 means no record is stored for this type, so one is created
					// carrying only the type ID.
					if (extraRecord.id == 0)
					{
						extraRecord.calendarEntryTypeID = cEntryType.calendarEntryTypeID;
						Save(extraRecord);
					}
				}
			}
			return true;

		}
		public static bool Save(CalendarEntryTypeExtra parameter)
		{
			var service = new CalendarEntryTypeExtraManager();
			bool ret = service.Save(parameter);
			// Rebuilds the priority cache after every write, so bulk callers cause one full reload
			// per item.
			CalendarEntryTypePrioManagerStatic.GetList(true);
			return ret;
		}

		public static bool Update()
		{
			// Saves a new record holding only the type ID for every listed type, without checking
			// whether one already exists.
			foreach (var item in CalendarEntryTypeSmallManagerStatic.GetList())
			{
				Save(new CalendarEntryTypeExtra
					 {
						 calendarEntryTypeID = item.calendarEntryTypeID
					 });
			}
			return true;
		}
		
		public static void Refresh()
		{
			var service = new CalendarEntryTypeExtraManager();
			service.Refresh();
		}




	}
}
