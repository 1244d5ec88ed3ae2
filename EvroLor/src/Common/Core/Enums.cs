/*
 * Declares enums and two interfaces across several namespaces, with no runtime logic of its own.
 * Members with explicit values keep fixed integers, so those integers stay the same when members
 * are reordered. Members without values are numbered from 0 in declaration order. Many members
 * carry a Description attribute whose string is a separate key and need not match the member name.
 * IZahlungAbfeiern refers to types in Evrolor.Zeiterfassung.Data by their fully qualified names.
 */
using System;
using System.ComponentModel;

namespace Evrolor.Common.Core
{
	/// <summary>
	/// Values start at 10 and 14 has no member, so each report type keeps a fixed stored integer.
	/// Casting an int without a matching member, such as 14, still succeeds and yields an unnamed
	/// value.
	/// </summary>
	public enum BerichtTyp
	{
		[Description("BerichtTyp.MonatlichAnwesenheitAbwesenheit")]
		MonatlichAnwesenheitAbwesenheit = 10,
        [Description("BerichtTyp.WochentlichKleinstarbeitnehmer")]
	    WochentlichKleinstarbeitnehmer = 11,
		[Description("BerichtTyp.Kapazitaetsplanung")]
		Kapazitaetsplanung = 12,
		[Description("BerichtTyp.Stammdaten")]
		Stammdaten = 13,
		[Description("BerichtTyp.Jubilaeum")]
		Jubilaeum = 15,
		[Description("BerichtTyp.Geburtstag")]
		Geburtstag = 16,
		/// <summary>
		/// The description key says Antragsformular without the Blanko prefix, so any lookup by
		/// description must use that exact string, not the member name.
		/// </summary>
		[Description("BerichtTyp.Antragsformular")]
		BlankoAntragsformular = 17,
        [Description("BerichtTyp.Mitarbeiterliste")]
	    Mitarbeiterliste = 18,
        [Description("BerichtTyp.Krankheitstage")]
	    Krankheitstage = 19,
        [Description("BerichtTyp.Urlaubsuebersicht")]
        Urlaubsuebersicht = 20,
        [Description("BerichtTyp.Detailbericht")]
        Detailbericht = 21,
        /// <summary>
        /// Here the description key (Selektion_Eintraege) also differs from the member name
        /// Eintraege.
        /// </summary>
        [Description("BerichtTyp.Selektion_Eintraege")]
        Eintraege = 22,
        [Description("BerichtTyp.MonatsKalendar")]
        MonatsKalendar = 23,
        [Description("BerichtTyp.JahresKalendar")]
        JahresKalendar = 24,

        //Quali
        [Description("BerichtTyp.Qualifikation")]
        Qualifikation = 25
	}

    /// <summary>
    /// The only member is pinned to 10, so its stored int stays 10 even if members are added later.
    /// </summary>
    public enum BerichtLang // Einfache Enums werden als int in der DB gespeichert
    {
        TxtNurAnwesendAbwesendSichtbar = 10
    }

    public enum UM4ModulLizenzen
    {
        /// <summary>
        /// Each description wraps a module name in equals signs. Members run from 1 to 8, so
        /// default(UM4ModulLizenzen), which is 0, matches no module.
        /// </summary>
        [Description("=UrlaubsManager4=")]
        UrlaubsManager4Lizenz = 1,

        [Description("=Personnel=")]
        UM4PersonnelLizenz = 2,

        [Description("=WebModule=")]
        UM4WebModuleLizenz = 3,

        [Description("=Reminder=")]
        UM4ReminderLizenz = 4,

        [Description("=Qualifications=")]
        UM4QualificationsLizenz = 5,

        [Description("=Zeiterf=")]
        UM4ZeiterfLizenz = 6,

        [Description("=ZeitProjects=")]
        UM4ZeitProjectsLizenz = 7,

        [Description("=ZeitTypes=")]
        UM4ZeitTypesLizenz = 8
    }

    /// <summary>
    /// Only NettoZeitCalculationAbgeschlossen has value 0, so default(NettoZeitCalculationStatus)
    /// and any unassigned field of this type read as a finished calculation. Members 1 to 7 each
    /// name a reason the calculation did not complete.
    /// </summary>
    public enum NettoZeitCalculationStatus
    {
        /// <summary>
        /// Die Berechnung wurde durchgeführt (DEFAULT)
        /// </summary>
        NettoZeitCalculationAbgeschlossen = 0,

        /// <summary>
        /// Die NettoZeit Funktionalität ist deactiviert
        /// </summary>
        NettoZeitCalculationBraucheEsNicht = 1,

        /// <summary>
        /// Die Zeiterfassung ist deactiviert
        /// </summary>
        IsNotZEAktiv = 2,

        /// <summary>
        /// Die NettoZeit ist deactiviert
        /// </summary>
        IsNotNettoZeitAktiv = 3,

        /// <summary>
        /// Es wurde bislang keine Zeitbuchung erzeugt
        /// </summary>
        EsHatKeinEincheck = 4,

        /// <summary>
        /// Es gibt eine nicht vollstädige (aktive) Buchung
        /// </summary>
        IsNotCompletedBuchnung = 5,

        /// <summary>
        /// Boolean, Wahr wenn für den Benutzer 
        /// kein NettoZeitDatum definiert wurde.
        /// </summary>
        NettoZeitDatumIsNotSet = 6,
        
        /// <summary>
        /// Sonstige Fehler (DEFAULT)
        /// </summary>
        SonstigeFehler = 7
    }

    /// <summary>
    /// Undefiniert is 0, so an unassigned SchichtStatus reads as undefined rather than as active or
    /// inactive.
    /// </summary>
    public enum SchichtStatus
    {
        [Description("SchichtUndefiniert")]
        Undefiniert = 0,
        
        [Description("SchichtAktiv")]
        Aktiv = 1,
        
        [Description("SchichtInaktiv")]
        Inaktiv = 2
    }
    
    /// <summary>
    /// Same layout as SchichtStatus: 0 undefined, 1 active, 2 inactive, with description keys
    /// prefixed Zeitprofil.
    /// </summary>
    public enum ZeitprofilStatus
    {
        [Description("ZeitprofilUndefiniert")]
        Undefiniert = 0,
        
        [Description("ZeitprofilAktiv")]
        Aktiv = 1,
        
        [Description("ZeitprofilInaktiv")]
        Inaktiv = 2
    }
    
    /// <summary>
    /// Collection of UrlaubsManager 4 Rights.
    /// Currently relates to user access rights on webmodule.
    /// If Rights are added to Urlaubsmanager 
    /// they must be added here as well
    /// </summary>
    public enum UM4Right
    {
        /// <summary>
        /// Values run 1 to 26 with no gaps. Several member names are German labels while their
        /// descriptions are upper-case right names, so a right name and its member name need not
        /// match.
        /// </summary>
        [Description("UM_USR_SHOW_DEACTIVATED")]
        SehenGeloeschteBenutzer = 1,

        [Description("UM_ADM_USERS")]
        AdministrierenBenutzer = 2,

        [Description("UM_ADM_LICENSES")]
        UM_ADM_LICENSES = 3,

        [Description("UM_ADM_GLOBALSETTINGS")]
        AdministrierenGlobaleEinstellungen = 4,

        [Description("UM_ADM_CALENDAR_ENTRY_TYPES")]
        AdministrierenAnAbwesenheitstypen = 5,

        [Description("UM_ADM_PROJECTS")]
        AdministrierenProjekte = 6,

        [Description("UM_ADM_DATELISTS")]
        AdministrierenDatumListen = 7,

        [Description("UM_REPORTS")]
        AdministrierenBerichte = 8,

        [Description("UM_USR_ALLOW_PRINT")]
        AdministrierenPrintErlaubenBenutzer = 9,

        [Description("UM_USR_RESTRICTED_TIMELINE")]
        AdministrierenBenutzerEingeschraenktZeitliste = 10,
        
        [Description("UM_ADM_OVERTIME")]
        AdministrierenUeberstunden = 11,

        [Description("UM_EMPLOYEE_SHOW_ABSENCE_PRESSENCE_ONLY")]
        UM_EMPLOYEE_SHOW_ABSENCE_PRESSENCE_ONLY = 12,

        [Description("UM_ENTRY_CHANGE_ALL")]
        UM_ENTRY_CHANGE_ALL = 13,

        [Description("UM_USR_RESTRICTED_TIMELINE")]
        UM_USR_RESTRICTED_TIMELINE = 14,

        [Description("UM_OWN_ORGUNIT_VISIBLE")]
        UM_OWN_ORGUNIT_VISIBLE = 15,

        [Description("UM_ORG_VIEWING_TO_ROOT_FOLDER_ALLOWED")]
        UM_ORG_VIEWING_TO_ROOT_FOLDER_ALLOWED = 16,

        [Description("UM_ORG_SHOW_ALL_ORG_ON")]
        UM_ORG_SHOW_ALL_ORG_ON = 17,

        [Description("UM_USR_CAN_CHANGE_APPLICANT")]
        UM_USR_CAN_CHANGE_APPLICANT = 18,

        [Description("UM_ENTRY_HALF_DAYS_ALLOWED")]
        UM_ENTRY_HALF_DAYS_ALLOWED = 19,

        [Description("UM_DATEBARS_ADMINISTRATION")]
        UM_DATEBARS_ADMINISTRATION = 20,

        [Description("UM_ENTRY_USR_CAN_VIEW_SICKNESS")]
        UM_ENTRY_USR_CAN_VIEW_SICKNESS = 21,
        
        [Description("UM_ENTRY_CHANGE_DEACTIVATED")]
        UM_ENTRY_CHANGE_DEACTIVATED = 22,

        [Description("UM_TA_CAN_ALLOWED_ALL")]
        UM_TA_CAN_ALLOWED_ALL = 23,

        [Description("UM_ENTRY_EDIT_OTHER_UNIT_ENTRIES")]
        UM_ENTRY_EDIT_OTHER_UNIT_ENTRIES = 24,

        [Description("UM_ENTRY_EDIT_OWN_OVERTIME")]
        UM_ENTRY_EDIT_OWN_OVERTIME = 25,

        [Description("UM_ENTRY_EDIT_UNIT_OVERTIME")]
        UM_ENTRY_EDIT_UNIT_OVERTIME = 26
    }

}
namespace Evrolor.Common.Core.Serie
{
	/// <summary>
	/// enum definition für wöchenliche/täglichen/monatliche serie?
	/// </summary>
	public enum SerienMusterEnum
	{
		/// <summary>
		/// No explicit values: EveryDay is 0, Weekly 1, Monthly 2. Inserting a member shifts the
		/// integers of every member after it.
		/// </summary>
		EveryDay,
		Weekly,
		Monthly
	}

	public enum EveryDayEnum
	{
		/// <summary>
		/// Every is 0 and therefore the default; EveryWorkDay is 1.
		/// </summary>
		Every,
        EveryWorkDay
	}

    /// <summary>
    /// EndsAfter is 0 and the default, the case ending after a number of occurrences; EndsOn is 1,
    /// ending on a date.
    /// </summary>
    public enum EndDateTypCalculateEnum
    {
        //Serientermin endet nach (x Terminen)
        EndsAfter,

        //Serientermin endet am
        EndsOn,
    }

	/// <summary>
	/// DayOfMonth is 0 and thus the default; WeekdayInMonth is 1.
	/// </summary>
	public enum OnMonthlyByEnum
	{
		//Am
		DayOfMonth,

		//Am
		WeekdayInMonth
	}
}

namespace Evrolor.Common.Core.Zeiterfassung
{
    public enum PausenabzugArt
    {
        /// <summary>
        /// STANDARD is 0, so an unset deduction kind reads as STANDARD.
        /// </summary>
        STANDARD,
        JUGENDLICHEN
    }
    
    public enum ZahlungOderFreizeitType
    {
        /// <summary>
        /// Implicit numbering gives Zahlung 0 and Freizeitsausgleich 1.
        /// </summary>
        Zahlung,

        Freizeitsausgleich
    }

    public enum AbschlussVerhinderungsgrund
    {
        /// <summary>
        /// Keiner comes first with value 0, so default(AbschlussVerhinderungsgrund) means nothing
        /// blocks the closing. The following reasons take 1 to 9 in declaration order, so new
        /// reasons added at the end keep existing integers stable.
        /// </summary>
        [Description("AbschlussVerhinderungsgrund.Keiner")]
        Keiner,

        [Description("AbschlussVerhinderungsgrund.KritischerFehler")]
        KritischerFehler,

        [Description("AbschlussVerhinderungsgrund.ZeiterfassungNichtAktiv")]
        ZeiterfassungNichtAktiv,

        [Description("AbschlussVerhinderungsgrund.BenutzerNichtBerechtigt")]
        AktuellerBenutzerNichtBerechtigt,

        [Description("AbschlussVerhinderungsgrund.MonatBereitsAbgeschlossen")]
        MonatBereitsAbgeschlossen,

        [Description("AbschlussVerhinderungsgrund.EinFolgemonatAbgeschlossen")]
        EinFolgemonatAbgeschlossen,

        [Description("AbschlussVerhinderungsgrund.AbzuschliessenderMonatLiegtVorAktivierungDerZeiterfassung")]
        AbzuschliessenderMonatLiegtVorAktivierungDerZeiterfassung,

        [Description("AbschlussVerhinderungsgrund.VormonatNichtAbgeschlossen")]
        VormonatNichtAbgeschlossen,

        [Description("AbschlussVerhinderungsgrund.ZeitpunktDerAktivierungFalsch")]
        ZeitpunktDerAktivierungFalsch,

        [Description("AbschlussVerhinderungsgrund.KeinMonatDesEintrittsDesMitarbeiters")]
        KeinMonatDesEintrittsDesMitarbeiters,
    }

}

namespace Evrolor.Common.Core.Zeiterfassung.Interfaces
{
    public enum HyperlinkAction
    {
        /// <summary>
        /// show is 0, while accept and reject use 11 and 12, leaving 1 to 10 without a member.
        /// </summary>
        show = 0,
        accept = 11,
        reject = 12
    }

    public interface IHyperlinkObject
    {
        Uri GetBaseUri();
    }

    public interface IZahlungAbfeiern
    {
        #region Properties

        /// <summary>
        /// Id and CalEntryId are unsigned 64-bit, so neither can hold a negative value.
        /// </summary>
        ulong Id { get; set; }
        ulong CalEntryId { get; set; }
        string Genehmiger { get; set; }
        DateTime GenehmigtAm { get; set; }
        string GenehmigungKommentar { get; set; }
        /// <summary>
        /// Mitarbeiter, Kontotyp and ZeitTyp use fully qualified type names because this file
        /// imports only System and System.ComponentModel.
        /// </summary>
        Evrolor.Zeiterfassung.Data.Mitarbeiter Mitarbeiter { get; set; }
        string MitarbeiterFullName { get; set; }
        DateTime Tag { get; set; }
        /// <summary>
        /// Stunden is a TimeSpan, so 30 hours is stored with Days 1 and Hours 6; TotalHours returns
        /// 30.
        /// </summary>
        TimeSpan Stunden { get; set; }
        Evrolor.Zeiterfassung.Data.Overtime.UeberstundenkontoTyp Kontotyp { get; set; }
        Evrolor.Zeiterfassung.Data.EventTimeTypes ZeitTyp { get; set; }
        bool Genehmigt { get; set; }
        /// <summary>
        /// These four flags have only getters in the interface, so callers working through it
        /// cannot set them and the implementing type determines their values.
        /// </summary>
        bool IsZahlung { get; } // Readonly
        bool IsFreizeitausgleich { get; } // Readonly
        bool IsKontoStandard { get; } // Readonly
        bool IsKontoSonderkonto { get; } // Readonly
        bool MonatAbgeschlossen { get; set; }
        TimeSpan TempKontostand { get; set; }
        #endregion //Properties
    }
}
