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

        /// <summary>
        /// Datum des Tages im angegebenen Jahr: Tag und Monat von DateValue bzw. das Datum des bezogenen Tages (ID > 0; der Zwischenspeicher legt ohne Bezug einen Tag mit ID 0 an), jeweils um OffsetDays verschoben.
        /// </summary>
        public DateTime GetHolidayValue(int year)
        {
            // The chain of related days must not loop back to this day, or the recursion never
            // ends.
            DateTime basis = RelatedCalendarDate != null && RelatedCalendarDate.ID > 0
                ? RelatedCalendarDate.GetHolidayValue(year)
                : new DateTime(year, DateValue.Month, Math.Min(DateValue.Day, DateTime.DaysInMonth(year, DateValue.Month)));

            // Negative offsets move earlier. A day related to Easter Sunday with OffsetDays -2
            // falls on the Friday before.
            return basis.AddDays(OffsetDays);
        }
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
