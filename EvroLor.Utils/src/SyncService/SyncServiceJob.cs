/*
 * These classes hold a SyncService job. SyncServiceJob carries its status, types, schedule, mail
 * template and language as settable properties, and IntervalDaten holds its repeat interval.
 */
using System;

namespace EvroLor.Utils.SyncService
{
    /// <summary>
    /// Auftrag des SyncService (Tabelle SyncJobs)
    /// </summary>
    public class SyncServiceJob
    {
        public int SyncJobId { get; set; }

        public UInt64 UserId { get; set; }

        public string Name { get; set; }

        public int Status { get; set; }

        public int JobTyp { get; set; }

        public int ContextTyp { get; set; }

        /// <summary>
        /// Every new job starts with its own IntervalDaten, so Interval can be set at once without
        /// a null check. The setter can still replace it with null.
        /// </summary>
        public IntervalDaten IntervalDaten { get; set; } = new IntervalDaten();

        public int FileTyp { get; set; }

        public bool IstNurEinaml { get; set; }

        /// <summary>
        /// This is null when the job is not linked to another job.
        /// </summary>
        public int? LinkToJobId { get; set; }

        public int EmailTemplateId { get; set; }

        public string Lang { get; set; }

        public DateTimeOffset? NextTermin { get; set; }

        public DateTimeOffset? LastTermin { get; set; }

        public bool LastTerminIsOK { get; set; }
    }

    /// <summary>
    /// Wiederholung eines Auftrags
    /// </summary>
    public class IntervalDaten
    {
        public int Interval { get; set; }
    }
}
