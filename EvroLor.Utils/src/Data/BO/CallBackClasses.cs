/*
 * Two enums, Response and ButtonLayout, both explicitly numbered from 1.
 */
namespace EvroLor.Utils.Data.BO
{
    public enum Response
    {
        OK = 1,
        CANCEL = 2,
        SKIP = 3

    }

    public enum ButtonLayout
    {

        OK = 1,
        YESNO = 2,
        SKIPABORT = 3,
        CONTINUESKIPABORT = 4
    }
}
