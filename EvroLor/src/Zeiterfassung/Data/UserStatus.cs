namespace Evrolor.Zeiterfassung.Data
{
    /// <summary>
    /// Gegenwärtiger Zeiterfassungsstatus einer Person
    /// </summary>
    public class UserStatus
    {
    }
}
