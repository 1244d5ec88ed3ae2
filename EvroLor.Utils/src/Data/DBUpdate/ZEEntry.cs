using System;
using Evrolor.Zeiterfassung.Data.Overtime;

namespace EvroLor.Utils.Data.DBUpdate
{
    /// <summary>
    /// Klasse für Überstundeneinträge
    /// </summary>
    internal class ZEEntry
    {
        /// <summary>
        /// Plain field container with no logic. Nothing here checks that IDs are nonzero, that
        /// dates are set, or that the hours value is positive.
        /// </summary>
        internal ulong id; // ID des Eintrags
        internal UeberstundenEintragStatus status; // Status des Eintrags
        internal UberstundenEintragArt art; // Art des Eintrags
        internal ulong calendarEntryId; // Eintrags ID des Bezogenen Kalenderbeitrags (z.b. Abwesenheit, Ausgleich, ...) - Überträgt die ID des Kalendereintrages.
        internal TimeSpan stunden; // Anzahl der Stunden des Eintrags
        internal ulong userID; //ID des Benutzers dem der Überstundeneintrag gehört.
        internal DateTime datum; // Datum des Eintrags 
        internal DateTime timeStamp;//Timestamp des letzten Eintragsstatus
    }
}
