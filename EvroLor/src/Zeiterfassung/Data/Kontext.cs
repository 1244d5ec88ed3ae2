namespace Evrolor.Zeiterfassung.Data
{
    /// <summary>
    /// Ein Kontext, der einer Gruppe zugeordnet werden kann (Mitarbeiter oder Zeitprofil).
    /// </summary>
    public interface IKontext
    {
        KontextTyp KtxTyp { get; }

        /// <summary>
        /// Mitarbeiter maps this to its ID, while Zeitprofil keeps it as a separate value next to
        /// ZeitprofilId.
        /// </summary>
        ulong KtxId { get; set; }
    }

    /// <summary>
    /// Art eines Kontextes; <see cref="id"/> ist der Wert der Spalte Gruppe_Kontext.kontextTypId.
    /// </summary>
    public class KontextTyp
    {
        public static readonly KontextTyp Mitarbeiter = new KontextTyp(1);

        public static readonly KontextTyp Zeitprofil = new KontextTyp(2);

        /// <summary>
        /// The constructor is private, so Mitarbeiter (1) and Zeitprofil (2) are the only
        /// instances, and the checks below compare by id.
        /// </summary>
        private KontextTyp(int id)
        {
            this.id = id;
        }

        public int id { get; private set; }

        public bool IsMitarbeiter()
        {
            return id == Mitarbeiter.id;
        }

        public bool IsZeitprofil()
        {
            return id == Zeitprofil.id;
        }
    }

    /// <summary>
    /// Zuordnung eines Kontextes zu einer Gruppe (Zeile aus Gruppe_Kontext).
    /// </summary>
    public interface IGruppenKontext
    {
        ulong Id { get; set; }

        ulong GruppeId { get; set; }

        System.DateTimeOffset GueltigVon { get; set; }

        System.DateTimeOffset? GueltigBis { get; set; }

        bool Aktiv { get; set; }

        int vFarbe { get; set; }

        int hFarbe { get; set; }
    }
}
