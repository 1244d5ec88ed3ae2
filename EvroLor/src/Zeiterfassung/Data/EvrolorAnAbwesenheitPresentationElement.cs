namespace Evrolor.Zeiterfassung.Data
{
    /// <summary>
    /// An- oder Abwesenheit, die ein Bericht zeigt
    /// </summary>
    public class EvrolorAnAbwesenheitPresentationElement
    {
    }
}
