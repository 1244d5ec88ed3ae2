/*
 * A precomputed workday takes its id, date and minutes, and optionally its shift, only through the
 * constructors. Those setters are private; only userId can be changed later. IsWorkDay is derived
 * from WorkTime.
 */
using System;

namespace EvroLor.Utils
{
    /// <summary>
    /// Vorberechneter Arbeitstag eines Mitarbeiters (Zeile aus WorkDaysShadowNew).
    /// </summary>
    public class WorkDayShadow
    {
        public WorkDayShadow(ulong id, DateTime datum, int workTime)
        {
            Id = id;
            Date = datum;
            WorkTime = workTime;
        }

        /// <summary>
        /// This constructor chains to the three-argument constructor, so Id, Date and WorkTime are
        /// set before the shift fields.
        /// </summary>
        public WorkDayShadow(ulong id, DateTime datum, int workTime, ulong schichtId, string schichtName, int schichtColor)
            : this(id, datum, workTime)
        {
            SchichtId = schichtId;
            SchichtName = schichtName;
            SchichtColor = schichtColor;
        }

        public ulong Id { get; private set; }

        public ulong userId { get; set; }

        public DateTime Date { get; private set; }

        /// <summary>
        /// Arbeitszeit in Minuten
        /// </summary>
        public int WorkTime { get; private set; }

        /// <summary>
        /// With the three-argument constructor, SchichtId and SchichtName stay null and
        /// SchichtColor stays 0.
        /// </summary>
        public ulong? SchichtId { get; private set; }

        public string SchichtName { get; private set; }

        public int SchichtColor { get; private set; }

        /// <summary>
        /// Ein Tag mit Arbeitszeit ist ein Arbeitstag.
        /// </summary>
        public bool IsWorkDay
        {
            // WorkTime 480 gives true. Both 0 and any negative value give false.
            get { return WorkTime > 0; }
        }
    }
}
