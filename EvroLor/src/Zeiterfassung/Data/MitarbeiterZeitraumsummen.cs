/*
 * Extends Mitarbeiter with hour and day totals over a period, forming one row of a summary for an
 * employee or a department. A row is built from a User, copied from an existing Mitarbeiter or
 * created empty, then filled by AddSummen or by the individual setters. NurAbteilung and
 * AbteilungSummenzeile mark how the row is shown.
 */
using System;
using System.Collections.Generic;
using EvroLor.UserManagement;

namespace Evrolor.Zeiterfassung.Data
{
    public class MitarbeiterZeitraumsummen : Mitarbeiter
    {
        public MitarbeiterZeitraumsummen(User user)
            : base(user)
        {
        }

        /// <summary>
        /// Copies only the listed members; the Abteilungen list object is shared with the source,
        /// so changes to it appear in both.
        /// </summary>
        public MitarbeiterZeitraumsummen(Mitarbeiter ma)
        {
            ID = ma.ID;
            FirstName = ma.FirstName;
            SurName = ma.SurName;
            OrgUnit = ma.OrgUnit;
            PersonnelNumber = ma.PersonnelNumber;
            Einstellungen = ma.Einstellungen;
            Abteilungen = ma.Abteilungen;
        }

        public MitarbeiterZeitraumsummen()
        {
            // Only this constructor creates a fresh Abteilungen list here, so an empty row starts
            // with an empty list instead of null.
            Abteilungen = new List<Abteilung>();
        }

        /// <summary>
        /// Sets nine totals in one call; AZKontoStunden, KrankTage and RestUrlaubTage are not among
        /// them and keep their current values.
        /// </summary>
        public void AddSummen(TimeSpan SollStunden,
                              TimeSpan IstStunden,
                              TimeSpan DiffStunden,
                              TimeSpan AusbezahltStunden,
                              TimeSpan GenommenStunden,
                              TimeSpan UebertragStunden,
                              TimeSpan UeberstundenStand,
                              double UrlaubTage,
                              double FeierTage
            )
        {
            // The parameters share the property names, so "this." is needed to assign the property
            // instead of assigning the parameter to itself.
            this.SollStunden = SollStunden;
            this.IstStunden = IstStunden;
            this.DiffStunden = DiffStunden;
            this.AusbezahltStunden = AusbezahltStunden;
            this.GenommenStunden = GenommenStunden;
            this.UebertragStunden = UebertragStunden;
            this.UeberstundenStand = UeberstundenStand;
            this.UrlaubTage = UrlaubTage;
            this.FeierTage = FeierTage;
        }


        /// <summary>
        /// Bestimmt, ob die ID des Mitarbeiters oder der Abteilung angezeigt werden soll
        /// Wenn NurAbteilung = TRUE, wird die ID der Abteilung übergeben.
        /// </summary>
        public bool NurAbteilung { get; set; }

        /// <summary>
        /// Gibt an, ob in der betreffenden Zeile eine Abteilungs-Summenzeile ist
        /// </summary>
        public bool AbteilungSummenzeile { get; set; }

        public TimeSpan SollStunden { get; set; }

        public TimeSpan IstStunden { get; set; }

        /// <summary>
        /// Stored exactly as given; nothing in this class derives it from SollStunden and
        /// IstStunden.
        /// </summary>
        public TimeSpan DiffStunden { get; set; }

        public TimeSpan AusbezahltStunden { get; set; }

        public TimeSpan GenommenStunden { get; set; }

        /// <summary>
        /// Nur gefüllt für Spezial-Monatsauswertung
        /// </summary>
        public TimeSpan AZKontoStunden { get; set; }

        public TimeSpan UebertragStunden { get; set; }

        public TimeSpan UeberstundenStand { get; set; }

        public double UrlaubTage { get; set; }

        public double KrankTage { get; set; }

        public double FeierTage { get; set; }

        public double RestUrlaubTage { get; set; }
    }
}
