using System;
using System.Runtime.Serialization;

namespace Evrolor.Zeiterfassung.Data
{
    /// <summary>
    /// Customer view of a Firma record; all four properties are data contract members.
    /// </summary>
    [Serializable]
    [DataContract]
    public class Kunde
    {
        /// <summary>
        /// Entspricht Firma.ID
        /// </summary>
        [DataMember]
        public long ID { get; set; }
        
        /// <summary>
        /// Entspricht Firma.WaWiID
        /// </summary>
        [DataMember]
        public long WawiID { get; set; }

        /// <summary>
        /// Entspricht Firma.FirmaBezeichnung
        /// </summary>
        [DataMember]
        public string Bezeichnung { get; set; }

        /// <summary>
        /// Entspricht Firma.IsAktiv
        /// </summary>
        [DataMember]
        public bool Aktiv { get; set; }

        /// <summary>
        /// für komische Log-message in SQLSERVER-CE benötigt
        /// </summary>
        public override string ToString()
        {
            // Only ID and Bezeichnung appear; a null Bezeichnung prints as empty text.
            return string.Format("ID:{0} Bezeichnung:{1}", ID, Bezeichnung);
        }
    }
}
