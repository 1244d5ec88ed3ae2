/*
 * Bundles a CalendarEntryWithType and a CalendarEntry in one object. Either one may be null.
 */
namespace EvroLor.Utils.Data.BO
{
    public class CalenderItemAndCalenderEntry
    {
        public CalendarEntryWithType calendarEntryWithType { get; set; }
        public CalendarEntry calendarEntry { get; set; }
    }
}
