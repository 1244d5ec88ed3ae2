namespace Evrolor.Common.Core.Serie
{
    /// <summary>
    /// Basis eines Serieneintrags im Kalender
    /// </summary>
    public class CalendarEntrySerial
    {
    }
}
