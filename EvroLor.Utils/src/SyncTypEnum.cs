/*
 * Kinds of synchronisation event, implicitly numbered from Null 0 to UDPServer 9.
 */
namespace EvroLor.Utils
{
    public enum SyncTypEnum
    {
        Null,
        CalendarEntry,
        AnnualLeave,
        HolidayDefinitionChanged,
        TimeTableBuchung,
        GlobalSettings,
        MitarbeiterSettings,
        KundenChanged,
        ZEProjektZuweisung,
        UDPServer
    }
}
