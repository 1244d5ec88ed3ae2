/*
 * Sorts the employees of one month into three lists: completed, not completed, and not completed
 * with errors. Each list starts empty, so callers can add to it right away.
 */
using System;
using System.Collections.Generic;

namespace Evrolor.Zeiterfassung.Data.Abschluss
{
    public class SammelMonatsabschlussInfo
    {
        public DateTime monat { get; set; }

        public List<Mitarbeiter> mitarbeiterAbgeschlossen = new List<Mitarbeiter>();
        public List<Mitarbeiter> mitarbeiterNichtAbgeschlossen = new List<Mitarbeiter>();
        public List<Mitarbeiter> mitarbeiterNichtAbgeschlossenFehler = new List<Mitarbeiter>();
    }
}
