/*
 * Records one time tracking stamp: user, customer, project and type ids, time, whether it starts a
 * span, and correction metadata. A stamp counts as corrected whenever KorrigiertVon is non-zero.
 */
using Evrolor.Zeiterfassung.Data;
using System;

namespace Evrolor.Zeiterfassung.Data
{
    public class ZeiterfassungZeitstempel
    {

        public long Id
        {
            get;
            set;
        }

        public ulong UserId
        {
            get;
            set;
        }

        public ulong KundeId
        {
            get;
            set;
        }

        public int ProjektId
        {
            get;
            set;
        }

        public int TimeTableTypeId
        {
            get;
            set;
        }

        /// <summary>
        /// Projekt and ProjektId are set independently; nothing here keeps them in step.
        /// </summary>
        public TimeTableProject Projekt
        {
            get;
            set;
        }

        public DateTimeOffset TimeStamp
        {
            get;
            set;
        }

        public bool IstStart
        {
            get;
            set;
        }

        /// <summary>
        /// Derived, not stored: setting KorrigiertVon to 0 clears it, and KorrekturDatum and the
        /// other correction fields are not checked.
        /// </summary>
        public bool IstKorrigiert
        {
            get { return KorrigiertVon != 0; }
        }

        public ulong KorrigiertVon
        {
            get;
            set;
        }

        public DateTimeOffset KorrekturDatum
        {
            get;
            set;
        }

        public string Kommentar
        {
            get;
            set;
        }

        public string KorrekturKommentar
        {
            get;
            set;
        }

        public TimeTableActionStates? KorrekturStatus
        {
            get;
            set;
        }

        public string KorrekturMitarbeiter
        {
            get;
            set;
        }

        public bool AutoWorktime
        {
            get;
            set;
        }
    }
}
