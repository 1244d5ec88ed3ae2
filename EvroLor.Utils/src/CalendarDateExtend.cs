/*
 * Wraps a CalendarDate and adds the name of the date list it belongs to, so that one display
 * string can name both. The constructor copies the listed properties one by one from an existing
 * instance, and DateListName starts empty until a caller sets it. GetFullName then builds its text
 * from Name, DateListName and VacationSubtractionValue.
 */
namespace EvroLor.Utils
{
    public class CalendarDateExtend : CalendarDate
    {
        public string DateListName { get; set; } = string.Empty;
        /// <summary>
        /// A null cal throws a NullReferenceException at the first property read.
        /// </summary>
        public CalendarDateExtend(CalendarDate cal)
        {
            ID = cal.ID;
            DateListID = cal.DateListID;
            Name = cal.Name;
            CalendarDateType = cal.CalendarDateType;
            DateValue = cal.DateValue;
            OffsetDays = cal.OffsetDays;
            SwitchWeekDay1 = cal.SwitchWeekDay1;
            OffsetDaysSWD1 = cal.OffsetDaysSWD1;
            SwitchWeekDay2 = cal.SwitchWeekDay2;
            OffsetDaysSWD2 = cal.OffsetDaysSWD2;
            VacationSubtractionValue = cal.VacationSubtractionValue;
            RelatedCalendarDate = cal.RelatedCalendarDate;
            CalendarWeekOffset = cal.CalendarWeekOffset;
            ComplexMonth = cal.ComplexMonth;
        }

        /// <summary>
        /// Returns empty when Name is empty, Name alone when DateListName is empty, and otherwise
        /// "Name, DateListName" with an optional suffix.
        /// </summary>
        public string GetFullName(string dayLabel)
        {
            if (string.IsNullOrEmpty(Name))
            {
                return string.Empty;
            }
            else if (!string.IsNullOrEmpty(Name) && string.IsNullOrEmpty(DateListName))
            {
                return Name;
            }
            else if (!string.IsNullOrEmpty(Name) && !string.IsNullOrEmpty(DateListName))
            {
                string fullName;
                fullName = Name + ", " + DateListName;
                // Only values strictly between 0 and 1 add the suffix: 0.5 with dayLabel "days"
                // gives "Holiday, Team (0.5 days)", while 0 or 1 adds nothing.
                if (VacationSubtractionValue > 0.0M && VacationSubtractionValue < 1.0M)
                {
                    // Decimal ToString follows the current culture, so the separator may print as
                    // "0,5".
                    fullName += " (" + VacationSubtractionValue.ToString() + " " + dayLabel + ")";
                }
                return fullName;
            }
            return string.Empty;
        }
    }
}
