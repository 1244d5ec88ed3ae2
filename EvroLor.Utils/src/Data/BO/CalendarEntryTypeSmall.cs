/*
 * Holds only the ID and display name of a calendar entry type.
 */
namespace EvroLor.Utils.Data.BO
{
    public class CalendarEntryTypeSmall
    {
        public int calendarEntryTypeID { get; set; }
        public string calendarEntryType { get; set; }

        public override string ToString()
        {
            return string.Format("ID: {0} Name: {1}", calendarEntryTypeID, calendarEntryType);
        }
    }
}
