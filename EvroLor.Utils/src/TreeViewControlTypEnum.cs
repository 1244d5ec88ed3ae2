/*
 * Tree view control kinds, implicitly numbered from Null 0 to MonatsAbschliss 5.
 */
namespace EvroLor.Utils
{
    public enum TreeViewControlTypEnum
    {
        Null,
        TabAbteilungenRessourcen,
        MasterTabUM,
        WndSelectUnitUsers,
        WndTerminLeisten,
        MonatsAbschliss
    }
}
