using System;

namespace EvroLor.Utils
{
    /// <summary>
    /// Arbeitszeit eines Wochentags eines Mitarbeiters ab einem Datum (Zeile aus UserWorkDay).
    /// </summary>
    public class ArbeitszeitDefinition
    {
        public ulong Id { get; set; }

        public ulong userID { get; set; }

        /// <summary>
        /// Arbeitszeit in Stunden (in der Datenbank in Minuten)
        /// </summary>
        public double WorkTime { get; set; }

        public DateTime? ValidFrom { get; set; }

        public double Prozentual { get; set; }

        public int AbzugProzent { get; set; }

        public WorkWeekDay WeekDay { get; set; }

        /// <summary>
        /// true: historische Arbeitszeitdefinition (mit Gültigkeit ab ValidFrom)
        /// </summary>
        public bool HistArbeitszeitDef { get; set; }

        public int WorkTimeInMinuten()
        {
            // Example: 7.5 h gives 450 minutes. Math.Round rounds midpoints to even, e.g. 2.5
            // gives 2.
            return (int)Math.Round(WorkTime * 60);
        }

        /// <summary>
        /// Die für den Tag angerechnete Arbeitszeit in Minuten.
        /// </summary>
        public int BerechnetTimeInMinuten()
        {
            return WorkTimeInMinuten();
        }

        /// <summary>
        /// Sonntag (0) … Samstag (6) auf WorkWeekDay (SUNDAY = 1 … SATURDAY = 7)
        /// </summary>
        public static WorkWeekDay TransformToWorkWeekDay(DayOfWeek dayOfWeek)
        {
            // Example: DayOfWeek.Monday (1) gives WorkWeekDay 2.
            return (WorkWeekDay)((int)dayOfWeek + 1);
        }
    }
}
