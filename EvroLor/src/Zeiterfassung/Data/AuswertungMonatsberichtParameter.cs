/*
 * Carries the inputs for a monthly report: the output location, the employee and the month, which
 * is always stored as the first day of a month and defaults to the current month.
 */
using System;

namespace Evrolor.Zeiterfassung.Data
{
    public class AuswertungMonatsberichtParameter : DTO
    {
        public AuswertungMonatsberichtParameter()
        {            
        }

        /// <summary>
        /// Zielort wo die erzeugte .pdf-Datei gespeichert werden soll.
        /// </summary>
        public string ApplicationPath { get; set; }
           
        public Mitarbeiter mitarbeiter { get; set; }

        /// <summary>
        /// This getter, along with the Personalnummer and Abteilung getters, reads through
        /// mitarbeiter and needs it set; only mitarbeiterId yields 0 when mitarbeiter is null.
        /// </summary>
        public string mitarbeiterName { get { return mitarbeiter.FullName; } }
        public UInt64 mitarbeiterId { get { return (mitarbeiter == null ? 0: mitarbeiter.ID); } }
        public string mitarbeiterPersonalnummer { get { return mitarbeiter.PersonnelNumber; } }
        public string mitarbeiterAbteilung { get { return mitarbeiter.OrgUnit.Name; } }

        private DateTime _monat = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
        public DateTime Monat
        {
            get { return _monat; }
            // Any day is stored as day 1 of its month at midnight, so the 17th becomes the 1st and
            // the time of day is dropped.
            set {  _monat = new DateTime(value.Year, value.Month, 1); }
        }
    }
}
