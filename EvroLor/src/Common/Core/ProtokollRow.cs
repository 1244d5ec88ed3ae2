/*
 * Extends a Protokoll entry with four string properties for display, filling the base values
 * either through the base constructor or by copying them from an existing Protokoll.
 */
using System;
using EvroLor.Utils;

namespace EvroLor.Common.Core
{
    public class ProtokollRow : Protokoll
    {
           
        public string KategorieString { get; set; }

        
        public string KontextTypString { get; set; }

        
        public string BenutzerString { get; set; }
        
        public string DatumString { get; set; }

        public ProtokollRow()
        {
        }

        public ProtokollRow(string text, LogKategorie kategorie, LogKontextTyp kontextTyp, ulong kontextId, ulong benutzer, DateTime datum) : base(text, kategorie, kontextTyp, kontextId, benutzer, datum)
        { 
        }

        /// <summary>
        /// Copies the six base values one by one; the four string properties are left null here and
        /// are filled separately.
        /// </summary>
        public ProtokollRow(Protokoll p)
        {
            Benutzer = p.Benutzer;
            Datum = p.Datum;
            Kategorie = p.Kategorie;
            KontextId = p.KontextId;
            KontextTyp = p.KontextTyp;
            Text = p.Text;
        }
    }
}
