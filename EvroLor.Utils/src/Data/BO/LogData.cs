/*
 * Holds log records as plain data: LogData mirrors one stored log row, including stack trace and
 * version, while LogDataHistory keeps only the module, error type, context type, message and time
 * of the last written message.
 */
using System;

namespace EvroLor.Utils.Data.BO
{
    /// <summary>
    /// Eine Zeile der Tabelle LogData
    /// </summary>
    public class LogData
    {
        public ulong LogdId { get; set; }
        public LogAppModul AppModul { get; set; }
        public LogErrorTyp ErrorTyp { get; set; }
        public int KontextTyp { get; set; }
        public int KontextSubTyp { get; set; }
        public ulong LoggedId { get; set; }
        public string Message { get; set; }
        public string StackTrace { get; set; }
        public string Version { get; set; }
        public DateTime TimeStamp { get; set; }
    }

    /// <summary>
    /// Zuletzt geschriebene Meldung, mit der der SyncService Wiederholungen unterdrückt
    /// </summary>
    public class LogDataHistory
    {
        public LogAppModul AppModul { get; set; }
        public LogErrorTyp ErrorTyp { get; set; }
        public int KontextTyp { get; set; }
        public string Message { get; set; }
        public DateTime TimeStamp { get; set; }
    }
}
