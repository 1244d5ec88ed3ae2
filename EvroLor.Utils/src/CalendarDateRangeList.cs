/*
 * List of CalendarDateRange items that adds no members beyond List's own.
 */
using System.Collections.Generic;

namespace EvroLor.Utils
{
    public class CalendarDateRangeList : List<CalendarDateRange>
    {
    }
}
