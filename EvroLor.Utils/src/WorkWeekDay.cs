/*
 * Days numbered Sunday 1 to Saturday 7, one above System.DayOfWeek.
 */
namespace EvroLor.Utils
{
    public enum WorkWeekDay
    {
        SUNDAY = 1,
        MONDAY = 2,
        TUESDAY = 3,
        WEDNESDAY = 4,
        THURSDAY = 5,
        FRIDAY = 6,
        SATURDAY = 7,
    }
}
