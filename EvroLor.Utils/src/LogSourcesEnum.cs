/*
 * Log source identifiers, numbered explicitly starting from 1.
 */
namespace EvroLor.Utils
{
    public enum LogSourcesEnum
    {
        SuiteApp = 1,
        SuiteSyncService = 2
    }
}
