namespace EvroLor.Utils.Data.Tools
{
    /// <summary>
    /// Stellt Programmteilübergreifende Daten bereit für die Bearbeitung von Salden
    /// </summary>
    public static class SharedDataZE
    {
        /// <summary>
        /// Ergibt den aktuellen Wert
        /// </summary>
        public static string NettoZeitKorrektur { get; set; } = string.Empty;

        /// <summary>
        /// Ergbit den Zeitbuchungstyp
        /// </summary>
        public static long TimeTableTypeID { get; set; } = 0;

    }
}
