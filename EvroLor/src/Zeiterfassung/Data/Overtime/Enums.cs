using System.ComponentModel;

namespace Evrolor.Zeiterfassung.Data.Overtime
{
    /// <summary>
    /// Enumerationstyp zur Typisierung von Überstundenetrags.
    /// </summary>
    public enum UeberstundenEintragStatus
    {
        /// <summary>
        /// Art der Erfassung ist nicht festgelegt (nicht-typisiert).
        /// </summary>
        Sonstiges = 0,

        /// <summary>
        /// Es liegt ein Abfeier-Antrag vor
        /// </summary>
        Beantragt = 1,
        
        /// <summary>
        /// Der Abfeierantrag wurde genehmigt und wirksam eingetragen
        /// </summary>
        Genehmigt = 2,
        
        /// <summary>
        /// Der Abfeierantrag wurde abgelehnt.
        /// </summary>
        Abgelehnt = 3
    }

    /// <summary>
    /// Each Description is the type name plus the member name, for example
    /// "UberstundenEintragArt.Abfeiern". Renaming the type or a member leaves these strings
    /// unchanged.
    /// </summary>
    public enum UberstundenEintragArt
    {
        /// <summary>
        /// Alle is 0, so a field that was never assigned means all kinds.
        /// </summary>
        [Description("UberstundenEintragArt.Alle")]
        Alle = 0,
        [Description("UberstundenEintragArt.Abfeiern")]
        Abfeiern = 1,
        [Description("UberstundenEintragArt.Auszahlen")]
        Auszahlen = 2
    }

    /// <summary>
    /// Alle möglichen Ergebnisse der Überstundenübertragung
    /// </summary>
    public enum UebertragSpeicherbarStatusFehler
    {
        /// <summary>
        /// Es liegt kein Fehler vor.
        /// </summary>
        Keine = 0,

        /// <summary>
        /// Es liegt ein Zeiterfassungsfehler vor
        /// </summary>
        ZeiterfassungNichtAktiv = 1,

        /// <summary>
        /// Es liegt ein Datumsfehler vor
        /// </summary>
        EintrittsdatumNachZeiterfassungAktivierung = 2,

        /// <summary>
        /// Es liegt ein Urlaubsabschluss vor
        /// </summary>
        EsBestehenBereitsAbschluesse = 3,

        /// <summary>
        /// Es liegt ein Berechtigungsproblem vor
        /// </summary>
        Berechtigungsproblem = 4,

        /// <summary>
        /// Es liegt ein sonstiger Fehler vor
        /// </summary>
        SonstigeFehler = 5
    }


    /// <summary>
    /// Standard is 0, so an account type that was never assigned reads as Standard.
    /// </summary>
    public enum UeberstundenkontoTyp
    {
        /// <summary>
        /// Standard Urlaubsanspruch (Vom System berechnet) 
        /// </summary>
        Standard = 0,

        /// <summary>
        /// Sonderanspruch (Ranglistenmäßig jünger, Behinderteneigenschaft, etc.)
        /// </summary>
        Sonderkonto = 1,

        /// <summary>
        /// Arbeitszeitkonto (Ausgleich für Überstunden)
        /// </summary>
        Arbeitszeit = 2,

        /// <summary>
        /// Urlaubskonto nach Ende der Urlaubsperiode (Urlaub, der verfallen würde, wird so verwaltet)
        /// </summary>
        Urlaub = 3
    }


}
