namespace Evrolor.Zeiterfassung.Data
{
    /// <summary>
    /// Basis der Datenübertragungsobjekte
    /// </summary>
    public class DTO
    {
    }
}
