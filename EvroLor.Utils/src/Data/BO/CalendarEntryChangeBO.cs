/*
 * Records which user changed which calendar entry, when, with a change type and GUID as strings.
 */
using System;

namespace EvroLor.Utils.Data.BO
{
    public class CalendarEntryChangeBO
    {
        /// <summary>
        /// Signed 64-bit here, whereas CalendarEntryChangeWithEntryChangeType uses ulong for the
        /// same fields.
        /// </summary>
        public Int64 changerUserID { get; set; }
        public Int64 calendarEntryID { get; set; }
        public DateTime changeDateTime { get; set; }
        public string calendarEntryChangeTypeID { get; set; }
        public string changeGuid { get; set; }

        public override string ToString()
        {
            return string.Format("ID:{0} Name:{1}", changerUserID, calendarEntryID);
        }
    }
}
