namespace Evrolor.Zeiterfassung.Data
{
    /// <summary>
    /// Eine Zeitbuchung
    /// </summary>
    public class Zeitbuchung
    {
    }
}
