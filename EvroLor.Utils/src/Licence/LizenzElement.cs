namespace EvroLor.Utils.Licence
{
    /// <summary>
    /// Datenhaltung der Lizens.
    /// wird für Naufzellung an den Entwickler und Pléislüste benutzt.
    /// </summary>
    public class LizenzElement
    {
        public string Produkt { get; set; }
        public string Beschreibung { get; set; }
        /// <summary>
        /// Counts and dates are kept as strings, so whoever fills this element decides their
        /// format.
        /// </summary>
        public string AnzahlUser { get; set; } = string.Format("#.##", 0);
        public string AnzahlPasiveUser { get; set; } = string.Format("#.##", 0);
        public bool IsMasterProdukt { get; set; }

        public string GueltigBis { get; set; }

        public string ErstelltDatum { get; set; }
    }

}
