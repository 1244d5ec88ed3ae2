using System;

namespace EvroLor.Utils
{
    /// <summary>
    /// Zwischenspeicher für den ganzen Prozess
    /// </summary>
    public class DBCache
    {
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
    }
}
