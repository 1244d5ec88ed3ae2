/*
 * Kinds of change to Mitarbeiter settings, implicitly numbered from Null at 0, so inserting a
 * member shifts every later value.
 */
namespace EvroLor.Utils
{
    public enum MitarbeiterSettingsChangeTyp
    {
        Null,
        DataForOffLine,
        IsKeineZeitBuchungenChanged,
        LeaderAssistentChanged,
        EntryDate,
        RetirementDate,
        ZEBerechnung,
        Ausblenden,
        DeaktivierteMitarbeiterAktiviert,
        BildChanged,
        KernArbeitsZeit,
        ShowBtnNewTimeTableEntry,
        InvoiceChanged
    }
}
