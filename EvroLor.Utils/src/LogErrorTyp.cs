/*
 * Levels of a log entry, numbered explicitly from Error 1 to Important 5.
 */
namespace EvroLor.Utils
{
    public enum LogErrorTyp
    {
        Error =1,
        Info = 2,
        Debug = 3,
        Extended = 4,
        Important = 5,
    }
}
