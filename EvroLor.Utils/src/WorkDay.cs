namespace EvroLor.Utils
{
    /// <summary>
    /// Geplante Arbeitszeit an einem Wochentag
    /// </summary>
    public class WorkDay
    {
        /// <summary>
        /// AbzugProzent is not a constructor argument and stays 0 until set.
        /// </summary>
        public WorkDay(WorkWeekDay weekDay, int workTime)
        {
            WeekDay = weekDay;
            WorkTime = workTime;
        }

        public WorkWeekDay WeekDay { get; set; }

        /// <summary>
        /// Arbeitszeit in Minuten
        /// </summary>
        public int WorkTime { get; set; }

        public int AbzugProzent { get; set; }
    }
}
