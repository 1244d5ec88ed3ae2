/*
 * Synchronisation object types; User, with value 1, is the only member.
 */
namespace EvroLor.Utils
{
    public enum SyncObjectTyp
    {
        User = 1
    }
}
