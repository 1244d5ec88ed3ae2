/*
 * Data shapes for overtime and leave accounts: a request to book hours against an account, pairs
 * of booking kind or account kind with a label, a stored monthly balance, and the result of a
 * transfer check. There is no logic, and every property is settable.
 */
using System;

namespace Evrolor.Zeiterfassung.Data.Overtime
{

    /// <summary>
    /// Ids here are ulong, but UeberstundenStandDesMitarbeiters uses long, so moving an id between
    /// them needs a cast.
    /// </summary>
    public class UeberstundenAntrag
    {
        public ulong MitarbeiterId { get; set; }
        public ulong MitarbeiterAngemeldetId { get; set; }

        public DateTime Datum { get; set; }

        /// <summary>
        /// Ueberstunden- oder Resturlaubskonto
        /// </summary>
        public UeberstundenkontoTyp KontoTyp { get; set; }

        public TimeSpan TempKontostand { get; set; }

        /// <summary>
        /// Ueberstunden ausgleichen? Urlaub nehmen?
        /// </summary>
        public UberstundenEintragArt EntnahmeArt { get; set; }

        public TimeSpan Stunden { get; set; }
        public string Kommentar { get; set; }
        public EventTimeTypes Tageszeit { get; set; }
        /// <summary>
        /// Nullable: null means no calendar entry id is set for this request.
        /// </summary>
        public ulong? CalendarEntryId { get; set; }
    }

    /// <summary>
    /// Pairs a booking kind with its label. Both stay settable after construction.
    /// </summary>
    public class UeberstundenArtEintrag
    {
        public UeberstundenArtEintrag(UberstundenEintragArt art, string bezeichnung)
        {
            Art = art;
            Bezeichnung = bezeichnung;
        }
        public UberstundenEintragArt Art { get; set; }
        public string Bezeichnung { get; set; }
    }

    public class UeberstundenkontoTypEintrag
    {
        public UeberstundenkontoTypEintrag(UeberstundenkontoTyp typ, string bezeichnung)
        {
            Typ = typ;
            Bezeichnung = bezeichnung;
        }
        public UeberstundenkontoTyp Typ { get; set; }
        public string Bezeichnung { get; set; }
    }

    /// <summary>
    /// Erfasste Ueberstunden
    /// </summary>
    public class UeberstundenStandDesMitarbeiters
    {
        public long MitarbeiterId { get; set; }
        public DateTime Monat { get; set; }

        /// <summary>
        /// Balance held as decimal, while a request holds its hours as TimeSpan, so the two need a
        /// conversion.
        /// </summary>
        public decimal UeberstundenStand { get; set; }

        /// <summary>
        /// Ueberstunden- oder Resturlaubskonto
        /// </summary>
        public UeberstundenkontoTyp KontoTyp { get; set; }

        public int BerechnungsverfahrenAutopausen { get; set; }

        /// <summary>
        /// z.B. "Ueberstundenstand wurde manuell eingetragen"
        /// </summary>
        public string Kommentar { get; set; }
    }

    /// <summary>
    /// Until set, Erfolgreich is false and Fehler holds the enum's zero value.
    /// </summary>
    public class UebertragSpeicherbarStatus
    {
        public bool Erfolgreich { get; set; }
        public UebertragSpeicherbarStatusFehler Fehler { get; set; }
    }
}
