namespace Evrolor.Zeiterfassung.Data
{
    /// <summary>
    /// Ein Zeitstempel der Zeiterfassung
    /// </summary>
    public class TimeTableEntry
    {
    }
}
