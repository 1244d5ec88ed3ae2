/*
 * Numbers are compared with calculationWorks.status, so they must stay fixed.
 */
namespace EvroLor.Utils.Calculation
{
    public enum CalculationWorkStatus
    {
        OnHold = 0,
        InProgress = 1,
        Done = 2,
        Canceled = 3,
        DoneAndOpen = 4
    }
}
