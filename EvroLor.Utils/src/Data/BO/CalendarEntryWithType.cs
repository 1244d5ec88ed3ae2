/*
 * Holds one calendar entry for a user together with its type, class, change type, start and end
 * times, and priority.
 */
namespace EvroLor.Utils.Data.BO
{
    public class CalendarEntryWithType
    {
        public ulong calendarEntryID { get; set; }
        public ulong userID { get; set; }
        public int calendarEntryTypeID { get; set; }
        public string calendarEntryType { get; set; }
        public string calendarEntryClassID { get; set; }
        public string calendarEntryChangeTypeID { get; set; }
        /// <summary>
        /// Plain DateTime, so any time zone has to be known from context.
        /// </summary>
        public System.DateTime entryStart { get; set; }
        public System.DateTime entryEnd { get; set; }
        /// <summary>
        /// Copied from the entry type, so entries can be ranked without a separate lookup.
        /// </summary>
        public int prioritaet { get; set; }

        public override string ToString()
        {
            return string.Format("ID:{0} UserId:{1} Name:{2}", calendarEntryID, userID, calendarEntryType);
        }
    }
}
