/*
 * Extends the shared settings with per-employee flags, a LetzteLangfristigePruefung timestamp and
 * an optional ZuschlagAktivMA switch.
 */
using System;

namespace Evrolor.Zeiterfassung.Data.Einstellungen
{
    public class MitarbeiterEinstellungen : GemeinsamenEinstellungen
    {

        public MitarbeiterEinstellungen()
        {
        }

        /// <summary>
        /// Hands the shared settings to the base constructor and adds no copying of its own.
        /// </summary>
        public MitarbeiterEinstellungen(GemeinsamenEinstellungen gemeinsameEinstellungen) : base(gemeinsameEinstellungen)
        {
        }

        public bool Jugendlicher { get; set; }

        public bool Mutter { get; set; }

        public bool Sozialversicherungspflicht { get; set; }

        public bool Mindestlohnpflicht { get; set; }

        /// <summary>
        /// DateTimeOffset is a struct, so an unset value is DateTimeOffset.MinValue rather than
        /// null.
        /// </summary>
        public DateTimeOffset LetzteLangfristigePruefung { get; set; }

		public bool Kleinstarbeitnehmer { get; set; }

        public bool NettoZeitAktiv { get; set; }

        public bool KeineZeitBuchungen { get; set; }

        public bool KernArbeitszeit_MailSenden { get; set; }

        /// <summary>
        /// Unlike the other flags this one is nullable, so null is a third state beside true and
        /// false.
        /// </summary>
        public Boolean? ZuschlagAktivMA { get; set; }
	}
}
