/*
 * Pairs a start and an end CalendarDate, and neither one is required or checked.
 */
namespace EvroLor.Utils
{
    public class CalendarDateRange
    {
        public CalendarDate StartDate { get; set; }
        public CalendarDate EndDate { get; set; }
    }
}
