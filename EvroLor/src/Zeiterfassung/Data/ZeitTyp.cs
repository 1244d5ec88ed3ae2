namespace Evrolor.Zeiterfassung.Data
{
    /// <summary>
    /// Nothing here enforces the 50-character limit on Bezeichnung; callers must keep to it.
    /// </summary>
    public class ZeitTyp
    {
        ///<summary>
        /// Die Id in der Datenbank
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Ist dies eine Abwesenheit
        /// </summary>
        public bool Abwesenheit { get; set; }

        /// <summary>
        /// Ist diese Arbeit ausserhalb des Büros?
        /// </summary>
        public bool Ausserhalb { get; set; }

        /// <summary>
        /// Bezeichnung des Typs mit max. 50 Zeichen
        /// </summary>
        public string Bezeichnung { get; set; }

        /// <summary>
        /// Angelegt von diesem Benutzer.
        /// </summary>
        public ulong WawiId { get; set; }
    }
}
