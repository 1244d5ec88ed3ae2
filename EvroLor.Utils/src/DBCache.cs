using System;
using System.Collections.Generic;

namespace EvroLor.Utils
{
    /// <summary>
    /// Zwischenspeicher für den ganzen Prozess
    /// </summary>
    public class DBCache
    {
        /// <summary>
        /// There is one instance per process. AZDefinitionenDerTage is a plain Dictionary, so code
        /// that uses it from several threads must hold AZDefinition_lock.
        /// </summary>
        public static DBCache Instance { get; } = new DBCache();

        private DBCache()
        {
        }

        /// <summary>
        /// Abstand der lokalen Uhr zur Uhr des SQL Servers
        /// </summary>
        public TimeSpan deltaTime { get; set; }

        /// <summary>
        /// bis wann deltaTime gilt
        /// </summary>
        public DateTime deltaTimeReset { get; set; }

        /// <summary>
        /// Sperre für <see cref="AZDefinitionenDerTage"/>
        /// </summary>
        public readonly object AZDefinition_lock = new object();

        /// <summary>
        /// Historische Arbeitszeitdefinitionen je "Mitarbeiter-ID_Datum"
        /// </summary>
        public Dictionary<string, List<ArbeitszeitDefinition>> AZDefinitionenDerTage { get; } = new Dictionary<string, List<ArbeitszeitDefinition>>();
    }

    /// <summary>
    /// Hilfen für Datum und Uhrzeit
    /// </summary>
    public static class DateTimeUtil
    {
        /// <summary>
        /// aktuelle lokale Zeit
        /// </summary>
        public static DateTimeOffset GetCurrentTime()
        {
            return DateTimeOffset.Now;
        }

        /// <summary>
        /// 00:00 desselben Tages mit demselben Offset
        /// </summary>
        public static DateTimeOffset GetStartOfDateWithOffset(DateTimeOffset value)
        {
            // The date comes from the clock time in the value's own offset, not from UTC. For
            // example, 23:30 +02:00 becomes 00:00 +02:00 of that same day.
            return new DateTimeOffset(value.Date, value.Offset);
        }

        /// <summary>
        /// Letzter Zeitpunkt (23:59:59.9999999) desselben Tages mit demselben Offset
        /// </summary>
        public static DateTimeOffset GetEndOfDateWithOffset(DateTimeOffset value)
        {
            // One tick before the next midnight, which is the last value that still belongs to the
            // same date.
            return new DateTimeOffset(value.Date.AddDays(1).AddTicks(-1), value.Offset);
        }

        /// <summary>
        /// Schneidet alles unter einer Millisekunde ab
        /// </summary>
        public static DateTimeOffset TruncateToMilliseconds(DateTimeOffset value)
        {
            // One millisecond is 10,000 ticks. For example, 12:00:00.1234567 becomes
            // 12:00:00.1230000; the offset is kept.
            return value.AddTicks(-(value.Ticks % TimeSpan.TicksPerMillisecond));
        }

        public static bool IsYearMonthDaySame(DateTime a, DateTime b)
        {
            // Only the dates are compared; Kind and time of day are ignored.
            return a.Date == b.Date;
        }
    }
}
