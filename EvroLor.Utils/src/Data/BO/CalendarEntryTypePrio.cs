/*
 * Describes a calendar entry type with its class and an integer priority, plus an optional list of
 * further priority values.
 */
using System.Collections.Generic;

namespace EvroLor.Utils.Data.BO
{
    public class CalendarEntryTypePrio
    {
        public int calendarEntryTypeID { get; set; }
        public string calendarEntryClassID { get; set; }
        public string calendarEntryType { get; set; }
        public int prioritaet { get; set; }
        public int id { get; set; }
        /// <summary>
        /// Null unless a caller sets it.
        /// </summary>
        public List<int> prioList { get; set; }

        public override string ToString()
        {
            return string.Format("Name: {0} Prio: {1}", calendarEntryType, prioritaet);
        }
    }
}
