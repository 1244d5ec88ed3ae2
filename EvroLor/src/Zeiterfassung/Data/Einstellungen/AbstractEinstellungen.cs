namespace Evrolor.Zeiterfassung.Data.Einstellungen
{
    /// <summary>
    /// Basis der Einstellungen von Mitarbeitern und Abteilungen
    /// </summary>
    public abstract class AbstractEinstellungen
    {
        /// <summary>
        /// Both constructors are protected, so only derived settings classes create instances.
        /// </summary>
        protected AbstractEinstellungen()
        {
        }

        protected AbstractEinstellungen(AbstractEinstellungen einstellungen)
        {
        }
    }
}
