namespace Evrolor.Zeiterfassung.Data
{
    /// <summary>
    /// Erfolgreich decides whether Zeitbuchung or Fehler is meaningful; nothing here keeps the
    /// other one unset.
    /// </summary>
    public class AutoWorktimeStatus
    {
        /// <summary>
        /// Gibt an, ob die Aktion KEINEN Fehler ergab
        /// </summary>
        public bool Erfolgreich { get; set; }

        /// <summary>
        /// Wenn die Aktion Erfolgreich ist, dann wird die Zeitbuchung eingehängt
        /// </summary>
        public Zeitbuchung Zeitbuchung { get; set; }

        /// <summary>
        /// Wenn aktion NICHT Erfolgreich ist, wird der Fehlercode eingehängt
        /// </summary>
        public AutoWorktimeStatusFehler Fehler { get; set; }
    }
}
