using System.Collections.Generic;

namespace Evrolor.Zeiterfassung.Data
{
    /// <summary>
    /// Search permissions. abteilungen may be null, since nothing here creates the list. aktiv and
    /// passiv are independent, so both may be false.
    /// </summary>
    public class MitarbeiterSuche
    {
        /// <summary>
        /// Enthält die Liste der Abteilungen, in denen nach Mitarbeiter gesucht werden darf
        /// </summary>
        public List<ulong> abteilungen { get; set; }

        /// <summary>
        /// Gibt an ob, rekursiv in Abteilungsunterabteilungen gesucht werden darf
        /// </summary>
        public bool darfAbteilungRekursivSuchen { get; set; }

        /// <summary>
        /// Gibt an, ob eine Suche nach aktiven Mitarbeitern erlaubt ist
        /// </summary>
        public bool aktiv { get; set; }
        /// <summary>
        /// Gibt an, ob eine Suche nach passiven Mitarbeitern erlaubt ist
        /// </summary>
        public bool passiv { get; set; }

    }
}
