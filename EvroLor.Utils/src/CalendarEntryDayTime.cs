namespace EvroLor.Utils
{
    /// <summary>
    /// Tageszeit, zu der ein Eintrag beginnt bzw. endet
    /// </summary>
    public enum RequestModeTime
    {
        /// <summary>
        /// This is the only named value, so "ALL_DAY" is the only ID that can come from a defined
        /// value.
        /// </summary>
        ALL_DAY = 0
    }

    /// <summary>
    /// Tageszeit eines Kalendereintrags (Beginn und Ende)
    /// </summary>
    public class CalendarEntryDayTime
    {
        public RequestModeTime Start { get; set; }

        public RequestModeTime End { get; set; }

        /// <summary>
        /// Schlüssel für die Spalte calendarEntryDayTimeID, z.B. "ALL_DAY"
        /// </summary>
        public string ID
        {
            // The key depends only on Start, so End never changes it. A value that the enum does
            // not define turns into its number as text, e.g. "3".
            get { return Start.ToString(); }
        }

        public CalendarEntryDayTime(RequestModeTime start, RequestModeTime end)
        {
            Start = start;
            End = end;
        }
    }
}
