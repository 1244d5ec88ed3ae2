/*
 * Extends the shared settings with a nullable NettoZeitVon and NettoZeitBis pair for each of the
 * suffixes MO to SO, plus start and end times kept as text.
 */
using System;

namespace Evrolor.Zeiterfassung.Data.Einstellungen
{
    public class AbteilungEinstellungen : GemeinsamenEinstellungen
    {

        public AbteilungEinstellungen()
        {
        }

        /// <summary>
        /// Hands the given shared settings to the base constructor; this class adds no copying of
        /// its own.
        /// </summary>
        public AbteilungEinstellungen(GemeinsamenEinstellungen gemeinsameEinstellungen) : base(gemeinsameEinstellungen)
        {
        }

        /// <summary>
        /// Each bound is a nullable double, so a day can leave either value unset as null.
        /// </summary>
        public Nullable<double> NettoZeitVon_MO { get; set; }

        public Nullable<double> NettoZeitBis_MO { get; set; }

        public Nullable<double> NettoZeitVon_DI { get; set; }

        public Nullable<double> NettoZeitBis_DI { get; set; }

        public Nullable<double> NettoZeitVon_MI { get; set; }

        public Nullable<double> NettoZeitBis_MI { get; set; }

        public Nullable<double> NettoZeitVon_DO { get; set; }

        public Nullable<double> NettoZeitBis_DO { get; set; }

        public Nullable<double> NettoZeitVon_FR { get; set; }

        public Nullable<double> NettoZeitBis_FR { get; set; }

        public Nullable<double> NettoZeitVon_SA { get; set; }

        public Nullable<double> NettoZeitBis_SA { get; set; }

        public Nullable<double> NettoZeitVon_SO { get; set; }

        public Nullable<double> NettoZeitBis_SO { get; set; }

        /// <summary>
        /// Stored as free text, separate from the numeric NettoZeit values, and nothing here checks
        /// its format.
        /// </summary>
        public string AnfangsZeitText { get; set; }

        public string EndeZeitText { get; set; }
    }
}
