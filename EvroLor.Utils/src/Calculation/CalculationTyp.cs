/*
 * Names six calculation kinds with fixed values 1 to 6, so the default value 0 matches none of
 * them.
 */
namespace EvroLor.Utils.Calculation
{
    public enum CalculationTyp
    {
        NichtAbgeschlMonate = 1,
        WorkDaysShadowTable = 2,
        RecalculateCalendarEntry = 3,
        Berichte = 4,
        FehlerBuchnungen = 5,
        NeuesJahrErstellen = 6,
    }
}
