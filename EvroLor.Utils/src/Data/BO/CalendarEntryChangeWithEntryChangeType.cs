/*
 * Holds one calendar entry change, with unsigned IDs, the change time, a change type ID and a GUID
 * kept as strings.
 */
namespace EvroLor.Utils.Data.BO
{
    public class CalendarEntryChangeWithEntryChangeType
    {
        public ulong calendarEntryID { get; set; }
        public ulong changerUserID { get; set; }
        public System.DateTime changeDateTime { get; set; }
        public string calendarEntryChangeTypeID { get; set; }
        public string changeGuid { get; set; }

        public override string ToString()
        {
            // The text labelled Name shows the change type ID.
            return string.Format("ChangerUserID: {0} Name: {1}", changerUserID, calendarEntryChangeTypeID);
        }
    }
}
