/*
 * Central list of string constants for reports: template file names ending in .mrt, their
 * subdirectories, names of temporary PDF files, and the keys for report metadata and for the
 * columns of each report's data tables. The class holds only const fields and no logic, so code
 * that builds or fills a report takes its names from here. Several constants in different groups
 * share one value, such as Name, Personalnummer or Ausgezahlt v.V. Changing one of them therefore
 * leaves the others unchanged, and the values no longer match.
 */
using System;

namespace Evrolor.Common.Core.Zeiterfassung.Berichte
{
    /// <summary>
    /// Because these are const, each value is compiled into every assembly that reads it, so after
    /// a value changes, all such assemblies must be rebuilt before they see it. The @ prefix on the
    /// later values has no effect, since none of them contains a backslash or a quote.
    /// </summary>
    public class BerichtConst
    {
        #region Dateinamen

        /// <summary>
        /// Two subdirectory names, ZEReports and Berichte, kept apart from the template names,
        /// which carry no directory part.
        /// </summary>
        public const string ZEREPORTS_SUBDIR = "ZEReports";
        public const string SUITE_REPORT_SUBDIR = "Berichte";
        /// <summary>
        /// Report template file names. Each holds only a file name with the .mrt extension and no
        /// path, so it has to be combined with a directory before use.
        /// </summary>
        public const string STANDARD_MONATSBERICHT_FILENAME = "StandardMonatsbericht.mrt";
        public const string STANDARD_ABTEILUNGSBERICHT_FILENAME = "StandardAbteilungsbericht.mrt";
        public const string JAHRESVERLAUF_MITARBEITER_BERICHT_FILENAME = "JahresverlaufKontostaende.mrt";
        public const string JAHRESVERLAUF_ABTEILUNGEN_BERICHT_FILENAME = "JahresverlaufAbteilungenKontostaende.mrt";
        public const string ZAHLUNGSUEBERSICHT_BERICHT_FILENAME = "Zahlungsuebersicht.mrt";
        public const string MONATLICH_ANWESENHEIT_ABWESEHEIT_BERICHT_FILENAME = "MonatlichAnwesenheitAbwesenheit.mrt";
        public const string WOCHENTLICH_KLEINSTARBEITNEHMER_FILENAME = "WochentlichKleinstarbeitnehmer.mrt";
        public const string BERICHT_PROTOKOLLE_FILENAME = "Protokolle.mrt";
        public const string BERICHT_KAPAZITAETSPLANUNG_FILENAME = "Kapazitaetsplanung.mrt";
        /// <summary>
        /// This value, like the Mitarbeiterliste and Resturlaub template names, begins with report,
        /// while the rest do not. The constant names do not show this, so compare values when
        /// adding a new template.
        /// </summary>
        public const string BERICHT_ANTRAGSFORMULAR_FILENAME = "reportAntragsformular.mrt";
        public const string BERICHT_KRANKHEITSTAGE_FILENAME = "Krankheitstage.mrt";
        public const string BERICHT_GEBURTSTAG_FILENAME = "Geburtstagsliste.mrt";
        public const string BERICHT_JUBILAEUM_FILENAME = "Jubilaeumsliste.mrt";
        public const string BERICHT_STAMMDATEN_FILENAME = "Stammdaten.mrt";
        public const string BERICHT_MITARBEITERLISTE_FILENAME = "reportMitarbeiterliste.mrt";
        public const string BERICHT_RESTURLAUB_FILENAME = "reportResturlaub.mrt";
        public const string BERICHT_URLAUBSUEBERSICHT_FILENAME = "Urlaubsuebersicht.mrt";
        public const string BERICHT_SELEKTIONEINTRAGE_FILENAME = "SelektionEintraege.mrt";
        public const string BERICHT_SELEKTIONEINTRAGEPERSONAL_FILENAME = "SelektionEintraegePersonalNummer.mrt";
        public const string BERICHT_QUALIFIKATION_FILENAME = "Qualifikation.mrt";
        public const string BERICHT_QUALIFIKATION_ZWEI_WOCHEN_FILENAME = "QualifikationZweiWochen.mrt";
        public const string BERICHT_JAHRES_KALENDAR_FILENAME = "JahresKalendar.mrt";


        #endregion

        #region temporäre PDF-Dateinamen

        /// <summary>
        /// Fixed file names for temporary PDF files, without a path, so two exports of the same
        /// kind get the same file name.
        /// </summary>
        public const string TMP_PDF_NAME = "TmpMonatsbericht.pdf";
        public const string TMP_ZAHLUNGSUEBERSICHT_PDF_NAME = "TmpZahlungsuebersicht.pdf";
        public const string TMP_MONATLICH_ABW_ANW_PDF_NAME = "TmpMonatlichAbwAnw.pdf";
        /// <summary>
        /// Unlike the other temporary names, this one has no Tmp prefix. Its base name equals that
        /// of WOCHENTLICH_KLEINSTARBEITNEHMER_FILENAME, with .pdf instead of .mrt.
        /// </summary>
        public const string TMP_WOCHENTLICH_KLEINSTARBEITNEHMER_PDF_NAME = "WochentlichKleinstarbeitnehmer.pdf";
        public const string TMP_MONATS_KALENDAR_PDF_NAME = "TmpMonatsKalendar.pdf";

        #endregion

        #region Metadaten-Konstanten

        /// <summary>
        /// Keys for report metadata values. Casing varies: BerichtVon and Druckdatum start upper
        /// case, while kw, jahr and mitarbeiterId start lower case, so copy a key exactly rather
        /// than retyping it.
        /// </summary>
        public const string METADATEN_VON = @"BerichtVon";
        public const string METADATEN_BIS = @"BerichtBis";
        public const string METADATEN_DRUCKDATUM = @"Druckdatum";
        public const string METADATEN_ERSTELLER = @"Ersteller";
        public const string METADATEN_MITARBEITER = @"Mitarbeiter";
        public const string METADATEN_PRODUKT = @"Produkt";
        public const string METADATEN_FIRMA = @"Firma";
        public const string METADATEN_VERSION = @"Version";
        public const string METADATEN_SUMME = @"Summe";
        public const string METADATEN_KW = @"kw";
        public const string METADATEN_JAHR = @"jahr";
        public const string METADATEN_MAID = @"mitarbeiterId";
        /// <summary>
        /// METADATEN_NAME is name in lower case, a different string from the Name used by the
        /// Kapazitaetsplanung, Krankheitstage and Stammdaten columns.
        /// </summary>
        public const string METADATEN_NAME = @"name";
        public const string METADATEN_ERSTERTAG = @"ersterTag";

        #region Ressourcenurlaub

        /// <summary>
        /// Urlaub metadata come in four sets. First come two single values, UrlaubVJ and UrlaubJ,
        /// then eleven totals. Each of those eleven totals has a Mittelwert counterpart and a
        /// Prozent counterpart, listed in the same order, so a new total needs an entry in all
        /// three lists.
        /// </summary>
        public const string METADATEN_URLAUBVJ = @"UrlaubVJ";
        public const string METADATEN_URLAUBJ = @"UrlaubJ";
        public const string METADATEN_SUMMEURLAUBVJ = @"UrlaubssummeVorjahr";
        public const string METADATEN_SUMMEURLAUBAJ = @"UrlaubssummeJahr";
        public const string METADATEN_SUMMESONDERU = @"SUsumme";
        public const string METADATEN_SUMMEAUSGEZAHLTVV = @"AusgezahltVorjahr";
        public const string METADATEN_SUMMEAUSGEZAHLTNV = @"AusgezahltJahr";
        public const string METADATEN_SUMMEANSPRUCH = @"GesamturlaubAnspruch";
        public const string METADATEN_SUMMEKRANK = @"GesamtKrank";
        public const string METADATEN_SUMMEGENOMMEN = @"GesamturlaubGenommen";
        public const string METADATEN_SUMMEBEANTRAGT = @"GesamturlaubBeantragt";
        public const string METADATEN_SUMMEVERFALLEN = @"GesamtVerfallen";
        public const string METADATEN_SUMMERESTURLAUB = @"GesamtResturlaub";

        public const string METADATEN_MITTEL_SUMMEURLAUBVJ = @"MittelwerturlaubVorjahr";
        /// <summary>
        /// This value contains a space, as do the other aktuelles Jahr keys in the Mittelwert and
        /// Prozent lists; the space is part of the key.
        /// </summary>
        public const string METADATEN_MITTEL_SUMMEURLAUBAJ = @"Mittelwerturlaubaktuelles Jahr";
        public const string METADATEN_MITTEL_SUMMESONDERU = @"MittelwertSonderurlaub";
        public const string METADATEN_MITTEL_SUMMEAUSGEZAHLTVV = @"MittelwertAusgezahltVorjahr";
        public const string METADATEN_MITTEL_SUMMEAUSGEZAHLTNV = @"MittelwertAusgezahltaktuelles Jahr";
        public const string METADATEN_MITTEL_SUMMEANSPRUCH = @"MittelwertAnspruch";
        public const string METADATEN_MITTEL_SUMMEKRANK = @"MittelwertKrank";
        public const string METADATEN_MITTEL_SUMMEGENOMMEN = @"MittelwertGenommen";
        public const string METADATEN_MITTEL_SUMMEBEANTRAGT = @"MittelwertBeantragt";
        public const string METADATEN_MITTEL_SUMMEVERFALLEN = @"MittelwertVerfallen";
        public const string METADATEN_MITTEL_SUMMERESTURLAUB = @"Mittelwerturlaub";

        public const string METADATEN_PROZENT_SUMMEURLAUBVJ = @"ProzentUrlaubVorjahr";
        public const string METADATEN_PROZENT_SUMMEURLAUBAJ = @"ProzentUrlaubaktuelles Jahr";
        public const string METADATEN_PROZENT_SUMMESONDERU = @"ProzentSonderurlaub";
        public const string METADATEN_PROZENT_SUMMEAUSGEZAHLTVV = @"ProzentUrlaubAusgezahltVorjahr";
        public const string METADATEN_PROZENT_SUMMEAUSGEZAHLTNV = @"ProzentUrlaubAusgezahltaktuelles Jahr";
        public const string METADATEN_PROZENT_SUMMEANSPRUCH = @"ProzentUrlaubAnspruch";
        public const string METADATEN_PROZENT_SUMMEKRANK = @"ProzentKrank";
        public const string METADATEN_PROZENT_SUMMEGENOMMEN = @"ProzentUrlaubGenommen";
        public const string METADATEN_PROZENT_SUMMEBEANTRAGT = @"ProzentUrlaubBeantragt";
        public const string METADATEN_PROZENT_SUMMEVERFALLEN = @"ProzentUrlaubVerfallen";
        public const string METADATEN_PROZENT_SUMMERESTURLAUB = @"ProzentUrlaubResturlaub";

        #endregion

        #region Monatsbericht

        /// <summary>
        /// Monatsbericht metadata keys, all in lower camel case; abgeschlossen and abgeschlossenAm
        /// are separate keys.
        /// </summary>
        public const string METADATEN_PERSONALNUMMER = @"personalnummer";
        public const string METADATEN_ABTEILUNG = @"abteilung";
        public const string METADATEN_ISTAZ = @"istArbeitszeit";
        public const string METADATEN_SOLLAZ = @"sollArbeitszeit";
        public const string METADATEN_DIFFAZ = @"diffArbeitszeit";
        public const string METADATEN_FEIERTAGE = @"feiertage";
        /// <summary>
        /// automPausenabzuege here and automPausenabzugDauer among the mobile columns are distinct
        /// keys.
        /// </summary>
        public const string METADATEN_AUTOM_PAUSENABZUEGE=@"automPausenabzuege";
        public const string METADATEN_IST_ABGESCHLOSSEN = @"abgeschlossen";
        public const string METADATEN_ABGESCHLOSSEN_AM = @"abgeschlossenAm";

        #endregion

        #region Mobile Ansicht des Monatsberichtes

        /// <summary>
        /// Column names of the data table for the mobile view of the monthly report, all in lower
        /// camel case. Several come as pairs of a value column and a Detail or Text column, such as
        /// anwesenheit and anwesenheitDetail, or zeittyp and zeittypText.
        /// </summary>
        public const string MOB_SPALTE_TAG = @"tag";
        public const string MOB_SPALTE_TAGESSUMME = @"tagessumme";
        public const string MOB_SPALTE_TAGESSOLL = @"tagessoll";
        public const string MOB_SPALTE_TAGESDIFF = @"tagesdiff";
        public const string MOB_SPALTE_KEINE_AZ = @"keineArbeitszeitGeplant";
        public const string MOB_SPALTE_FEIERTAG = @"feiertag";
        public const string MOB_SPALTE_ANWESENHEIT = @"anwesenheit";
        public const string MOB_SPALTE_ANW_DETAIL = @"anwesenheitDetail";
        public const string MOB_SPALTE_ABWESENHEIT = @"abwesenheit";
        public const string MOB_SPALTE_ABW_DETAIL = @"abwesenheitDetail";
        public const string MOB_SPALTE_VON = @"von";
        public const string MOB_SPALTE_BIS = @"bis";
        public const string MOB_SPALTE_DAUER = @"dauer";
        public const string MOB_SPALTE_ZEITTYP = @"zeittyp";
        public const string MOB_SPALTE_ZEITTYP_TEXT = @"zeittypText";
        public const string MOB_SPALTE_KOMMENTAR = @"kommentar";
        public const string MOB_SPALTE_KORREKTUR=@"korrektur";
        public const string MOB_SPALTE_KOMMENTAR_KORREKTUR=@"kommentarKorrektur";
        public const string MOB_SPALTE_AUTOM_PAUSENABZUG_DAUER=@"automPausenabzugDauer";

        #endregion


        #region Protokolle

        /// <summary>
        /// Column names for the Protokolle report; these start upper case, unlike the mobile
        /// columns above.
        /// </summary>
        public const string PROTOKOLLE_TEXT = @"Text";
        public const string PROTOKOLLE_KATEGORIE = @"Kategorie";
        public const string PROTOKOLLE_TYP = @"Typ";
        public const string PROTOKOLLE_BENUTZER = @"Benutzer";
        public const string PROTOKOLLE_KONTEXT_ID = @"KontextId";
        public const string PROTOKOLLE_DATUM = @"Datum";

        #endregion

        #region Kapazitätsplanung

        /// <summary>
        /// Kapazitaetsplanung columns. The values Name and Personalnummer are shared: Name with the
        /// Krankheitstage and Stammdaten constants, and Personalnummer also with the Resturlaub and
        /// Urlaubsuebersicht ones.
        /// </summary>
        public const string KAPAZITAETSPLANUNG_NAME = @"Name";
        public const string KAPAZITAETSPLANUNG_PERSONALNUMMER = @"Personalnummer";
        public const string KAPAZITAETSPLANUNG_IST_ABTEILUNG = @"IstAbteilung";
        public const string KAPAZITAETSPLANUNG_KAPAZITAET=@"Kapazitaet";
        public const string KAPAZITAETSPLANUNG_RESTKAPAZITAET = @"RestKapazitaet";
        public const string KAPAZITAETSPLANUNG_ABW_SUMME=@"AbwSumme";

        #endregion 
        
        #region Krankheitstage
        
        /// <summary>
        /// KRANKHEITSTAGE_MITARBEITER holds Name, not Mitarbeiter, so this column uses the same key
        /// as the name columns of the Kapazitaetsplanung and Stammdaten groups.
        /// </summary>
        public const string KRANKHEITSTAGE_MITARBEITER = @"Name";
        public const string KRANKHEITSTAGE_PERSONALNUMMER = @"Personalnummer";
        public const string KRANKHEITSTAGE_KRANKTAGE = @"Kranktage";
        
        #endregion
        
        #region Geburtstagsliste

        /// <summary>
        /// Geburtstagsliste columns. Geburtstag here is the same string as STAMMDATEN_GEBURTSTAG
        /// and MITARBEITERLISTE_GEBURTSTAG, and Mitarbeiter and Abteilung recur in other groups
        /// too.
        /// </summary>
        public const string GEBURTSTAG_MITARBEITER = @"Mitarbeiter";
        public const string GEBURTSTAG_ABTEILUNG = @"Abteilung";
        public const string GEBURTSTAG_GEBURTSTAG = @"Geburtstag";
        public const string GEBURTSTAG_STERNZEICHEN = @"Sternzeichen";
        public const string GEBURTSTAG_WOCHENTAG = @"Wochentag";
        public const string GEBURTSTAG_ALTER = @"Alter";

        #endregion

        #region Jubiläum

        /// <summary>
        /// Jubilaeum columns; JUBILAEUM_DATUM holds Datum, the same value as PROTOKOLLE_DATUM.
        /// </summary>
        public const string JUBILAEUM_MITARBEITER = @"Mitarbeiter";
        public const string JUBILAEUM_EINTRITTSDATUM = @"Eintrittsdatum";
        public const string JUBILAEUM_JUBILAEUM = @"Jubilaeum";
        public const string JUBILAEUM_DATUM = @"Datum";

        #endregion

        #region Stammdaten

        /// <summary>
        /// Stammdaten columns, one per field, ending with seven weekday keys from ArbeitstagMontag
        /// to ArbeitstagSonntag in Monday-first order.
        /// </summary>
        public const string STAMMDATEN_NAME = @"Name";
        public const string STAMMDATEN_ABTEILUNG = @"Abteilung";
        public const string STAMMDATEN_REGION = @"Region";
        public const string STAMMDATEN_PASSWORT = @"Passwort";
        public const string STAMMDATEN_GEBURTSTAG = @"Geburtstag";
        public const string STAMMDATEN_EMAIL = @"EMail";
        public const string STAMMDATEN_POSITION = @"Position";
        public const string STAMMDATEN_PERSONALNUMMER = @"Personalnummer";
        public const string STAMMDATEN_RUFNUMMER = @"Rufnummer";
        public const string STAMMDATEN_KINDER = @"Kinder";
        public const string STAMMDATEN_FAMILIENSTAND = @"Familienstand";
        public const string STAMMDATEN_VOLLZEITMITARBEITER = @"Vollzeitmitarbeiter";
        public const string STAMMDATEN_EXTERNERMITARBEITER = @"ExternerMitarbeiter";
        public const string STAMMDATEN_EINTRITTSDATUM = @"Eintrittsdatum";
        public const string STAMMDATEN_AUSTRITTSDATUM = @"Austrittsdatum";
        public const string STAMMDATEN_VERFALLSDATUM = @"AbweichendesVerfallsdatum";
        public const string STAMMDATEN_STELLVERTRETER = @"Stellvertreter";
        public const string STAMMDATEN_JAHRESURLAUB = @"Jahresurlaub";
        public const string STAMMDATEN_ARBEITSZEITART = @"Arbeitszeitart";
        public const string STAMMDATEN_MONTAG = @"ArbeitstagMontag";
        public const string STAMMDATEN_DIENSTAG = @"ArbeitstagDienstag";
        public const string STAMMDATEN_MITTWOCH = @"ArbeitstagMittwoch";
        public const string STAMMDATEN_DONNERSTAG = @"ArbeitstagDonnerstag";
        public const string STAMMDATEN_FREITAG = @"ArbeitstagFreitag";
        public const string STAMMDATEN_SAMSTAG = @"ArbeitstagSamstag";
        public const string STAMMDATEN_SONNTAG = @"ArbeitstagSonntag";

        #endregion

        #region Mitarbeiterliste

        /// <summary>
        /// Mitarbeiterliste columns. MITARBEITERLISTE_EMAIL is E-Mail with a hyphen, a different
        /// key from STAMMDATEN_EMAIL, which is EMail.
        /// </summary>
        public const string MITARBEITERLISTE_ABTEILUNG = @"Abteilung";
        public const string MITARBEITERLISTE_VORNAME = @"Vorname";
        public const string MITARBEITERLISTE_NACHNAME = @"Nachname";
        public const string MITARBEITERLISTE_GEBURTSTAG = @"Geburtstag";
        public const string MITARBEITERLISTE_GESCHLECHT = @"Geschlecht";
        public const string MITARBEITERLISTE_EMAIL = @"E-Mail";

        #endregion

        #region Resturlaub

        /// <summary>
        /// Resturlaub columns. Some values contain spaces, dots or a percent sign, such as
        /// Ausgezahlt v.V. and Mittelwert%. Twelve values equal those of the Urlaubsuebersicht
        /// group. This group adds the two year columns UrlaubVorjahr and UralaubJahr, plus Gesamt,
        /// Mittelwert and Mittelwert%.
        /// </summary>
        public const string RESTURLAUB_PERSONALNUMMER = @"Personalnummer";
        public const string RESTURLAUB_MITARBEITER = @"Mitarbeiter";
        public const string RESTURLAUB_ABTEILUNG = @"Abteilung";
        public const string RESTURLAUB_URLAUBVJ = @"UrlaubVorjahr";
        public const string RESTURLAUB_URLAUBAJ = @"UralaubJahr";
        public const string RESTURLAUB_SONDERU = @"Sonderurlaub";
        public const string RESTURLAUB_AUSGEZAHLTVV = @"Ausgezahlt v.V.";
        public const string RESTURLAUB_AUSGEZAHLTNV = @"Ausgezahlt n.V.";
        public const string RESTURLAUB_ANSPRUCH = @"Anspruch";
        public const string RESTURLAUB_KRANK = @"Krank";
        public const string RESTURLAUB_GENOMMEN = @"Genommen";
        public const string RESTURLAUB_BEANTRAGT = @"Beantragt";
        public const string RESTURLAUB_VERFALLEN = @"Verfallen";
        public const string RESTURLAUB_RESTURLAUB = @"Resturlaub";
        public const string RESTURLAUB_GESAMT = @"Gesamt";
        public const string RESTURLAUB_MITTELWERT = @"Mittelwert";
        public const string RESTURLAUB_MITTELWERTPROZENT = @"Mittelwert%";

        #endregion

        #region Statistik Urlaubsübersicht

        /// <summary>
        /// Urlaubsuebersicht columns. Its two year columns use the values BeforeStartYear and
        /// StartYear, where the Resturlaub group uses its own year columns.
        /// </summary>
        public const string URLAUBSUEBERSICHT_PERSONALNUMMER = @"Personalnummer";
        public const string URLAUBSUEBERSICHT_MITARBEITER = @"Mitarbeiter";
        public const string URLAUBSUEBERSICHT_ABTEILUNG = @"Abteilung";
        public const string URLAUBSUEBERSICHT_BEFORESTARTYEAR = @"BeforeStartYear";
        public const string URLAUBSUEBERSICHT_STARTYEAR = @"StartYear";
        public const string URLAUBSUEBERSICHT_SONDERU = @"Sonderurlaub";
        public const string URLAUBSUEBERSICHT_AUSGEZAHLTVV = @"Ausgezahlt v.V.";
        public const string URLAUBSUEBERSICHT_AUSGEZAHLTNV = @"Ausgezahlt n.V.";
        public const string URLAUBSUEBERSICHT_ANSPRUCH = @"Anspruch";
        public const string URLAUBSUEBERSICHT_KRANK = @"Krank";
        public const string URLAUBSUEBERSICHT_GENOMMEN = @"Genommen";
        public const string URLAUBSUEBERSICHT_BEANTRAGT = @"Beantragt";
        public const string URLAUBSUEBERSICHT_VERFALLEN = @"Verfallen";
        public const string URLAUBSUEBERSICHT_RESTURLAUB = @"Resturlaub";

        #endregion

        #region Selektion

        /// <summary>
        /// Selektion columns. Two values contain a space, Zeitraum Start and Zeitraum End, and the
        /// two Summe keys are separate from the Arbeitstage and Wochentage keys.
        /// </summary>
        public const string SELEKTIONEINTRAEGE_NR = @"Nr";
        public const string SELEKTIONEINTRAEGE_ZEITRAUM_START = @"Zeitraum Start";
        public const string SELEKTIONEINTRAEGE_ZEITRAUM_END = @"Zeitraum End";
        public const string SELEKTIONEINTRAEGE_AN_ABWESENHEIT = @"An_abwesenheit";
        public const string SELEKTIONEINTRAEGE_STATUS = @"Status";
        public const string SELEKTIONEINTRAEGE_ARBEITSTAGE = @"Arbeitstage";
        public const string SELEKTIONEINTRAEGE_WOCHENTAGE = @"Wochentage";
        public const string SELEKTIONEINTRAEGE_ARBEITSTAGE_SUMME = @"ArbeitstageSumme";
        public const string SELEKTIONEINTRAEGE_WOCHENTAGE_SUMME = @"WochentageSumme";

        #endregion

        #region Qualifikationsbericht

        /// <summary>
        /// Single label for the Qualifikation report, the last group nested inside the metadata
        /// region.
        /// </summary>
        public const string QUALIFIKATION_LABEL = @"Qualifikation";

        #endregion

        #endregion
    }

}
