/*
 * Kinds of global-setting change, implicitly numbered from Null at 0.
 */
namespace EvroLor.Utils
{
    public enum GlobalSettingsChangeTyp
    {
        Null,
        KundenLogo,
        Licens,
        IsDisableSkipSelection,
        MaxArbeitsZeit,
        IsInfoBoardAktiv,
    }
}
