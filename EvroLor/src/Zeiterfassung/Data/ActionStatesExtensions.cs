/*
 * Sorts TimeTableActionStates into three counting groups: only Executed counts as executed;
 * Pending, ApprovedAL and ApprovedHR count as pending; Rejected and CancelledByRequester count as
 * deleted. Any other state is false for all three.
 */
namespace Evrolor.Zeiterfassung.Data
{
    public static class ActionStatesExtensions
    {
        public static bool IsCountedAsExecuted(this TimeTableActionStates state)
        {
            return state == TimeTableActionStates.Executed;
        }

        public static bool IsCountedAsPending(this TimeTableActionStates state)
        {
            return state == TimeTableActionStates.Pending ||
                   state == TimeTableActionStates.ApprovedAL ||
                   state == TimeTableActionStates.ApprovedHR;
        }

        public static bool IsCountedAsDeleted(this TimeTableActionStates state)
        {
            return state == TimeTableActionStates.Rejected ||
                   state == TimeTableActionStates.CancelledByRequester;
        }
    }
}
