/*
 * Identifies the application module that writes a log. The numbers are explicit and have gaps,
 * jumping from 7 to 10, 24 and 31.
 */
namespace EvroLor.Utils
{
    public enum LogAppModul
    {
        Null = 0,
        SyncService = 1,
        Suite = 2,
        ZEWeb = 3,
        Terminal = 4,
        ZEClient = 5,
        ZESyncService = 6,
        UMWeb = 7,
        UnknownApp = 10,
        ZEEvroLorWeb = 24,
        ZEClientV2 = 25,
        ZEAndroid = 26,
        ZEiOS = 27,
        InfoBoard = 31,
    }
}
