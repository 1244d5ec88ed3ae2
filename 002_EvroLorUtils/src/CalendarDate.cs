using System;
using EvroLor.UserManagement;

namespace EvroLor.Utils
{
    /// <summary>
    /// Feiertag oder besonderer Tag einer Datumsliste
    /// </summary>
    [Serializable]
    public class CalendarDate
    {
        public ulong ID { get; set; }

        public int DateListID { get; set; }

        public string Name { get; set; }

        public string CalendarDateType { get; set; }

        public DateTime DateValue { get; set; }

        public int OffsetDays { get; set; }

        public DayOfWeek SwitchWeekDay1 { get; set; }

        public int OffsetDaysSWD1 { get; set; }

        public DayOfWeek SwitchWeekDay2 { get; set; }

        public int OffsetDaysSWD2 { get; set; }

        public int CalendarWeekOffset { get; set; }

        public int ComplexMonth { get; set; }

        /// <summary>
        /// Anteil eines Urlaubstags, der an diesem Tag abgezogen wird
        /// </summary>
        public decimal VacationSubtractionValue { get; set; }

        /// <summary>
        /// Tag, auf den sich dieser bezieht (z.B. Ostersonntag)
        /// </summary>
        public CalendarDate RelatedCalendarDate { get; set; }

        public string IsVacationLabel { get; set; }
    }

    /// <summary>
    /// Datumsliste (Feiertagskalender) mit ihrem Verantwortlichen
    /// </summary>
    public class Datelist
    {
        public int DateListID { get; set; }

        public User Leader { get; set; }
    }
}
