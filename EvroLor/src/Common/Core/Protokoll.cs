/*
 * This class holds one log entry. The empty constructor leaves every field at its default for the
 * setters to fill; the other constructor sets all six fields.
 */
using System;
using EvroLor.Utils;

namespace EvroLor.Common.Core
{
    /// <summary>
    /// Ein Eintrag des Protokolls
    /// </summary>
    public class Protokoll
    {
        public ulong Benutzer { get; set; }

        public DateTime Datum { get; set; }

        public LogKategorie Kategorie { get; set; }

        public ulong KontextId { get; set; }

        public LogKontextTyp KontextTyp { get; set; }

        public string Text { get; set; }

        public Protokoll()
        {
        }

        /// <summary>
        /// The parameter order differs from the property order: text comes first and datum comes
        /// last.
        /// </summary>
        public Protokoll(string text, LogKategorie kategorie, LogKontextTyp kontextTyp, ulong kontextId, ulong benutzer, DateTime datum)
        {
            Text = text;
            Kategorie = kategorie;
            KontextTyp = kontextTyp;
            KontextId = kontextId;
            Benutzer = benutzer;
            Datum = datum;
        }
    }
}
