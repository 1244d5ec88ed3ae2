namespace EvroLor.Utils.Licence
{
    /// <summary>
    /// Klass datenhaltung in der Lizenzdetail
    /// </summary>
    public class LizenzDetailElement
    {
        public string Bezeichnung { get; set; }
        public int Anzahl { get; set; }
        public int InBenutzung { get; set; }
        /// <summary>
        /// Rest is set by the caller and is not derived here from the other two counts.
        /// </summary>
        public int Rest { get; set; }
    }
}
