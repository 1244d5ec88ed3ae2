/*
 * Declares two enums with explicit values starting at 0, so their defaults are Sonstiges and
 * Keine.
 */
namespace Evrolor.Zeiterfassung.Data
{
    public enum AutoPauseBV
    {
        Sonstiges = 0,

        Anteilig = 1,

        Vollstaendig = 2,

        AnteiligProgressiv = 3
    }

    public enum AutoWorktimeStatusFehler
    {
        Keine = 0,

        BuchungBereitsExistiert = 1,

        KeineDefinitionFuerTag = 2,

        SonstigeFehler = 3
    }
}
