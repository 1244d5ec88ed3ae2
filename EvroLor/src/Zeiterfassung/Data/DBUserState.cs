/*
 * Mutable holder of one user's tracking state: the running project, a pause-interrupted flag with
 * its TimeTableType, and a customer id.
 */
namespace Evrolor.Zeiterfassung.Data
{
    public class DBUserState
    {
        public TimeTableProject RunningProject
        {
            get;
            set;
        }

        public bool IsPauseInterrupted
        {
            get;
            set;
        }

        public TimeTableType InterruptedType
        {
            get;
            set;
        }

        public long CurrentKundeID
        {
            get;
            set;
        }
    }
}
