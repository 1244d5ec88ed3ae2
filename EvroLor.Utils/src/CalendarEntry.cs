using System;
using System.Collections.Generic;

namespace EvroLor.Utils
{
    /// <summary>
    /// Kalendereintrag (Abwesenheit, Überstunden) eines Benutzers
    /// </summary>
    public class CalendarEntry
    {
        /// <summary>
        /// Database key of the entry; it is separate from UserID, which belongs to User.
        /// </summary>
        public ulong ID { get; set; }

        /// <summary>
        /// Benutzer des Eintrags
        /// </summary>
        public AbsenceUser User { get; set; } = new AbsenceUser();

        /// <summary>
        /// ID des Benutzers; liest und schreibt User.ID
        /// </summary>
        public ulong UserID
        {
            // Reads and writes go through the User object. Assigning null to User makes both
            // accessors throw, and replacing User also changes UserID.
            get { return User.ID; }
            set { User.ID = value; }
        }

        public DateTime EntryStart { get; set; }

        public DateTime EntryEnd { get; set; }

        /// <summary>
        /// Titel; ohne Titel "" (die Aufrufer im DB-Update setzen ihn nicht, SetCalendarEntry bindet ihn)
        /// </summary>
        public string Caption { get; set; } = "";

        public string Comment { get; set; }

        public CalendarEntryType Type { get; set; }

        public CalendarEntryDayTime EntryDayTime { get; set; }

        /// <summary>
        /// Stellvertreter; ohne Stellvertreter ein Benutzer mit ID 0
        /// </summary>
        public AbsenceUser Deputy { get; set; } = new AbsenceUser();

        /// <summary>
        /// Unlike Deputy, Deputy2 to Deputy5 start as null, so callers must check them before
        /// reading ID.
        /// </summary>
        public AbsenceUser Deputy2 { get; set; }

        public AbsenceUser Deputy3 { get; set; }

        public AbsenceUser Deputy4 { get; set; }

        public AbsenceUser Deputy5 { get; set; }

        /// <summary>
        /// Überstunden in Minuten
        /// </summary>
        public int OverTime { get; set; }

        public bool IstOverTimeCustom { get; set; }

        public int ApproveCount { get; set; }

        public bool StartNachmittag { get; set; }

        public bool EndVormittag { get; set; }

        public int GroupId { get; set; }

        /// <summary>
        /// Angerechneter Wert des Eintrags in Tagen nach den geltenden Regeln (vom Aufrufer gesetzt)
        /// </summary>
        public decimal TotalChargeValueInDaysWithCurrentRules { get; set; }

        /// <summary>
        /// Tageszeit, die der Eintrag am angegebenen Tag belegt: "MORNING" am letzten Tag bei EndVormittag,
        /// "AFTERNOON" am ersten Tag bei StartNachmittag, sonst "ALL_DAY".
        /// </summary>
        public string GetEntryDayTime(DateTime tag)
        {
            // Only the calendar dates are compared, so the time of day in tag, EntryStart and
            // EntryEnd has no effect.
            bool ersterTag = tag.Date == EntryStart.Date;
            bool letzterTag = tag.Date == EntryEnd.Date;

            // An entry that starts and ends on the same day with both StartNachmittag and
            // EndVormittag set matches neither half-day case and falls through to "ALL_DAY".
            if (letzterTag && EndVormittag && !(ersterTag && StartNachmittag))
            {
                return "MORNING";
            }

            // On the middle days of a multi-day entry neither flag applies, so those days are
            // always "ALL_DAY".
            if (ersterTag && StartNachmittag && !(letzterTag && EndVormittag))
            {
                return "AFTERNOON";
            }

            return "ALL_DAY";
        }

        /// <summary>
        /// Statusänderungen des Eintrags
        /// </summary>
        public List<CalendarEntryChange> ChangeEntries { get; } = new List<CalendarEntryChange>();

        /// <summary>
        /// Überstunden in Minuten, wie sie gespeichert werden
        /// </summary>
        public int GetOverTimeRichtigWerte()
        {
            // Returns OverTime unchanged, in minutes; no conversion happens here.
            return OverTime;
        }
    }

    /// <summary>
    /// Art eines Kalendereintrags (Tabelle CalendarEntryType)
    /// </summary>
    public class CalendarEntryType
    {
        public int ID { get; set; }

        /// <summary>
        /// Klasse der Art (calendarEntryClassID)
        /// </summary>
        public string CalClass { get; set; }

        /// <summary>
        /// Null means no target time is defined for this type.
        /// </summary>
        public TimeSpan? SollZeit { get; set; }

        /// <summary>
        /// Bezeichnung der Art (calendarEntryType)
        /// </summary>
        public string AbsName { get; set; }

        public string ShortName { get; set; }

        public int prioritaet { get; set; }

        public bool IsAbsence { get; set; }

        public bool IsStellvertreterAktiviert { get; set; }

        public bool istVerfuegbar { get; set; }

        public DeputyTypesOfActivation DeputyActivation { get; set; }

        /// <summary>
        /// Schrift- und Hintergrundfarbe als ARGB-Wert
        /// </summary>
        public int ForeColor { get; set; }

        public int BackColor { get; set; }

        /// <summary>
        /// Tagesart (calendarEntryDayTypeID)
        /// </summary>
        public string DayTypeX { get; set; }

        public decimal DayValue { get; set; }

        public decimal HourValue { get; set; }

        public bool SendEmail { get; set; }

        public bool RequestMode { get; set; }

        public bool ApprovalRequired { get; set; }

        public bool IgnoreVisibleALTA { get; set; }

        public int SortingNumber { get; set; }

        /// <summary>
        /// Status, den ein neuer Eintrag dieser Art bekommt (defaultStatus)
        /// </summary>
        public CalendarEntryChange DefaultStatus { get; set; }
    }

    /// <summary>
    /// Statusänderung eines Kalendereintrags (Tabelle CalendarEntryChange)
    /// </summary>
    public class CalendarEntryChange
    {
        /// <summary>
        /// Comment and Changer stay null and ChangeDateTime stays default(DateTime) until they are
        /// set.
        /// </summary>
        public CalendarEntryChange(string changeID)
        {
            ChangeID = changeID;
        }

        public CalendarEntryChange(string changeID, string comment, DateTime changeDateTime, AbsenceUser changer = null)
        {
            ChangeID = changeID;
            Comment = comment;
            ChangeDateTime = changeDateTime;
            Changer = changer;
        }

        /// <summary>
        /// Status (calendarEntryChangeTypeID), z.B. APPLICATION, APPROVAL, CANCELATION
        /// </summary>
        public string ChangeID { get; set; }

        public string Comment { get; set; }

        public DateTime ChangeDateTime { get; set; }

        public AbsenceUser Changer { get; set; }
    }
}
