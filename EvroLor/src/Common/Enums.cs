using System;
using System.ComponentModel;

namespace Evrolor.Common
{
    /// <summary>
    /// Einstellungen die der Benutzer selbst erfasst
    /// >>>➥ Neue Enum muss ergänzt werden in DBTableColumnNameEnumeration und in UserSettingsRecord-Konstruktor
    /// </summary>
	public enum UserSettingsEnum
	{
        // UM4
        UM4_ClientVersion = 0,
		/// <summary>
		/// Values from here on are implicit and consecutive: UM4_LastLogIn is 1, UM4_HostName 3,
		/// Suite_ClientVersion 4. Inserting, removing or reordering a member renumbers everything
		/// after it, so any value kept or compared by number would then name a different setting.
		/// </summary>
		UM4_LastLogIn,
		UM4_IPAddress,
		UM4_HostName,
        // Suite
        Suite_ClientVersion,
        Suite_LastLogIn,
        Suite_IPAddress,
        Suite_HostName,
        // WebModul
        ZE_ClientVersion,
		// erweiterte Tagesdefinitionen
	    UM4_FILTER_ERW_TAGESDEFINITIONEN_VON,
	    UM4_FILTER_ERW_TAGESDEFINITIONEN_BIS,
        UM4_SortBySurname,    // GUI
        UM4_SortByName,       // GUI
        UM4_SortByPersNr,     // GUI
        UM4_SortByPosition,   // GUI
        UM4_ShowFullOrgUnitPath,
        /// <summary>
        /// Zeilen-Farbe in der FlexGrid-Liste auf "Word-Art"-Seiten
        /// </summary>
        UM4_ColorLine,
        /// <summary>
        /// Spalten-Farbe der Ruhetage in der FlexGrid-Liste auf "Word-Art"-Seiten
        /// </summary>
        UM4_ColorFreeDays,
        /// <summary>
        /// Spalten-Farbe der Arbeitstage in der FlexGrid-Liste auf "Word-Art"-Seiten
        /// </summary>
        UM4_ColorWorkDays,
        /// <summary>
        /// Zeilen-Farbe der gesamte ausgewählte Zeile in der FlexGrid-Liste auf "Word-Art"-Seiten
        /// </summary>
        UM4_ColorSelectionLine,
        /// <summary>
        /// ContentBackground des FlexGrids.Panels auf "Word-Art"-Seiten (nach dem Programmstart)
        /// </summary>
        ColorFlexGridPanels_Default,
        /// <summary>
        /// The colour variants are numbered directly after ColorFlexGridPanels_Default. A member
        /// inserted between them breaks the run of consecutive values.
        /// </summary>
        ColorFlexGridPanels_Green,
        ColorFlexGridPanels_Pink,
        ColorFlexGridPanels_Orange,
        ColorFlexGridPanels_Blue,

        /// <summary>
        /// All members in this block are implicit. Their numbers depend on every member declared
        /// above them, including the colour entries.
        /// </summary>
        UM4_PCE_Current_ShowTimeLineOnly, // GUI
        UM4_PCE_Current_ShowCurrentYearOnly,
        UM4_ShowCommentMarkers, // GUI

        UM4_ShowRejectedEntries, // GUI


        SUITE_ShowCanceledEntries, // GUI
        UM4_ShowSubstitutions, // GUI
        UM4_ShowProjects, // GUI
        UM4_ShowEntryEscapeDate, // GUI
        UM4_ShowPersonalNumber, // GUI
        UM4_ShowEntryLabels, // GUI

        UM4_StartByBusinessYear, // GUI
        UM4_StartByCurrentMonth, // GUI
        UM4_StartByJanuary, // GUI

        UM4_ManningLevel, // GUI
        UM4_ManningLevel_CountApplications, // GUI
        UM4_ManningLevel_CountHalfDays, // GUI

        UM4_ShowDeactivatedUsers, // GUI

        /// <summary>
        /// Letzte aktive Abwesenheitsrecord
        /// </summary>
        LAST_CREATED_ENTRY_TYPE,

        // UM_ERW_ZEITDEF_AKTIV
        UM_ERW_ZEITDEF_AKTIV,

        // Suite
        SUITE_ABT_AUSWAHL_HIERARCHISCH,

        // Suite
        /// <summary>
        /// Erste den Programmstart, speicher als Boolean "erste Mal"
        /// </summary>
        ERSTE_DIALOG,
        /// <summary>
        /// Das ist GUI Datei haupsächlich TabRessourcenizat.xaml.cs
        /// </summary>
        GUI_TABRESSOURCEN_SPLITTER_W,
        /// <summary>
        /// Like the other GUI_ entries, each splitter size is a separate setting with its own
        /// number. Width and height are stored independently.
        /// </summary>
        GUI_FLEXGRID_SPLITTER_ABT_W,
        GUI_FLEXGRID_SPLITTER_ABT_H,
        GUI_FLEXGRID_SPLITTER_UNTEN_W,
        GUI_FLEXGRID_SPLITTER_UNTEN_H,
        GUI_FLEXGRID_SplitterAllStateLeft,
        GUI_FLEXGRID_SplitterAllStateBottom,
        GUI_FLEXGRID_MitarbeiterInformationenenPanel,

        /// <summary>
        /// Einstellungen für die Anzahl an Monaten die in 
        /// der Suite angezeigt werden. Weitere oder ältere 
        /// Monate müssen einzeln ausgewählt werden.
        /// </summary>
        SUITE_NUMBER_OFF_MONATS_FOR_DISPLAY,

        /// <summary>
        /// Einstellung setzt die Art der Berechnung der 
        /// Daten für die Zeitmaschine in der Suite
        /// 1, 2, 3 modus 1 ist Standard
        /// </summary>
        SUITE_NUMBER_OFF_MONATS_CALCULATION_TYP,

        // Suite Themas
        GUI_THEME_ORDINAL_NUMBER,

        // Kultrukalender Suite Kalenderdruk
        UM4_Month_SelectedDateList,
        UM4_Month_Checkedboxes,
        UM4_Month_LineHeight,
        UM4_PrintCalendars_FreeDaysColor,
        UM4_PrintCalendars_WorkDaysColor,
        UM4_Month_chkDisplayOrgUnits, // pr_MonthCalendarDocument
        UM4_Month_chkDisplayPersonalNumber, // pr_MonthCalendarDocument
        UM4_Month_chkIgnoreApplicationEntries, // pr_MonthCalendarDocument
        UM4_Month_chkLeaveColumn, // pr_MonthCalendarDocument
        UM4_Month_chkPlain, // pr_MonthCalendarDocument
        UM4_Month_chkPrintDatebars, // pr_MonthCalendarDocument
        UM4_Month_chkPrintLegend, // pr_MonthCalendarDocument
        UM4_Month_chkPrintProjects, // pr_MonthCalendarDocument
        UM4_Month_chkPrintSickness, // pr_MonthCalendarDocument
        UM4_Month_chkPrintSubstitutes, // pr_MonthCalendarDocument
        UM4_Month_chkShowHolidays, // pr_MonthCalendarDocument
        UM4_Month_chkRemLeaveColumn, // pr_MonthCalendarDocument
        UM4_Month_chkSkipUserWithoutData, // pr_MonthCalendarDocument

        //--------------------------------------

        wndKundenProjekte_Height,
        wndKundenProjekte_Width,
        wndMitarbeiterTypen_Height,
        wndMitarbeiterTypen_Width,
        wndProjektMitarbeiter_Height,
        wndProjektMitarbeiter_Width,

        //--------------------------------------

        WndMitarbeiter_WindowState,
        WndMitarbeiter_Height,
        WndMitarbeiter_Width,
        Suite_SynchronizeEntries, // p_Synchronisierung_Zeiterfassung
        Suite_SynchronizingEntriesInterval, // p_Synchronisierung_Zeiterfassung
        SelectDialog_isExpanded, // SelectDialog
        /// <summary>
        /// These three are per-user settings. The similarly named ANNUAL_LEAVE members of
        /// UM4GlobaleEinstellung belong to another enum and are numbered independently, so values
        /// must never be mixed between the two types.
        /// </summary>
        Annual_Leave,
        Annual_Leave_Anzahl_Tage,
        Annual_Leave_Anzahl_Stunden,
        /// <summary>
        /// Last member. A setting appended here leaves every existing value unchanged. One inserted
        /// anywhere above shifts all later members up by one.
        /// </summary>
        Genehmigte_Urlaube_anzeigen
	}


    /// <summary>
    /// Globale Einstellungen die der Administrator einträgt.
    /// Werden in Tabelle GLOBAL_SETTINGS gespeichert.
    /// >>>➥ Neue Enum muss ergänzt werden in DBTableColumnNameEnumeration
    /// </summary>
    public enum UM4GlobaleEinstellung
    {
        /// <summary>
        /// The Description text is separate from the member name. Renaming a member leaves its
        /// Description unchanged, and code that reads the Description sees only this text. Members
        /// take implicit values from 0 in declaration order, so the same reordering rule as in
        /// UserSettingsEnum applies.
        /// </summary>
        [Description("CALCULATE_APPLICATIONS")]
        CALCULATE_APPLICATIONS,     //0
        [Description("ROUND_LEAVE")]
        ROUND_LEAVE,
        [Description("OVERTIME_MODULE")]
        OVERTIME_MODULE,
        [Description("SHIFT_MODULE")]
        SHIFT_MODULE,
        [Description("LEADER_MAY_EDIT_OWN_PROPS")]
        LEADER_MAY_EDIT_OWN_PROPS,
        [Description("LEADER_MAY_APPROVE_OWN_ENTRIES")]
        LEADER_MAY_APPROVE_OWN_ENTRIES,
        [Description("LEADER_MAY_CHANGE_UNIT_PROPS")]
        LEADER_MAY_CHANGE_UNIT_PROPS,
        [Description("LEADER_MAY_EDIT_EMP_PROPS")]
        LEADER_MAY_EDIT_EMP_PROPS,
        [Description("DEPUTY_PERMISSION_INHERITANCE")]
        DEPUTY_PERMISSION_INHERITANCE,
        [Description("TA_CAN_EDIT_EMPS")]
        TA_CAN_EDIT_EMPS,
        [Description("PERMISSION_INHERITANCE")]
        PERMISSION_INHERITANCE,
        [Description("PERMISSION_INHERITANCE_MAIL")]
        PERMISSION_INHERITANCE_MAIL,
        [Description("DEPUTY_MUST_APPROVE")]
        DEPUTY_MUST_APPROVE,
        [Description("REMAINING_LEAVE_OVERRUN")]
        REMAINING_LEAVE_OVERRUN,
        [Description("SHOW_BIRTHDAYS")]
        SHOW_BIRTHDAYS,
        [Description("SHOW_JUBILEES")]
        SHOW_JUBILEES,
        /// <summary>
        /// The Description text differs from the member name here. Reading the Description gives
        /// "SHOW_ADD_MONTH_WEBMODUL", while ToString gives "SHOW_ADD_MONTH_WEB".
        /// </summary>
        [Description("SHOW_ADD_MONTH_WEBMODUL")]
        SHOW_ADD_MONTH_WEB,
        [Description("ALLOW_HALF_DAY_ENTRIES")]
        ALLOW_HALF_DAY_ENTRIES,
        [Description("DISABLE_AUTOMATIC_UPDATES")]
        DISABLE_AUTOMATIC_UPDATES,
        [Description("GLOBAL_SYNCHRONIZATION")]
        GLOBAL_SYNCHRONIZATION,

        // ab hier ADMIN_NAMING_SYSTEM
        [Description("NOTIFY_ALL_ALS")]
        NOTIFY_ALL_ALS,
        [Description("REMAINING_LEAVE_EXCEEDING_ACTION")]
        REMAINING_LEAVE_EXCEEDING_ACTION,
        [Description("DEPUTY_ENTRY_COLLISION_ACTION")]
        DEPUTY_ENTRY_COLLISION_ACTION,
        [Description("ABSENCE_EXCLUSION_ACTION")]
        ABSENCE_EXCLUSION_ACTION,
        [Description("OUTSIDE_OF_EMPLOYMENT_DATES_ACTION")]
        OUTSIDE_OF_EMPLOYMENT_DATES_ACTION,
        [Description("OVERTIME_EXCEEDING_ACTION")]
        OVERTIME_EXCEEDING_ACTION,
        [Description("OVERTIME_OVERCHARGE_LIMIT")]
        OVERTIME_OVERCHARGE_LIMIT,
        [Description("SEND_ENTRY_CONFIRMATION")]
        SEND_ENTRY_CONFIRMATION,
        [Description("REQUIRE_APPROVAL_BY_ABSENT")]
        REQUIRE_APPROVAL_BY_ABSENT,

        // ab hier Allgemeine_Einstellungen
        [Description("PICTURE_DO_NOT_SHOW")]
        PICTURE_DO_NOT_SHOW,
        [Description("PICTURE_SHOW_USER_DEFINED")]
        PICTURE_SHOW_USER_DEFINED,
        [Description("PICTURE_SHOW_COMMON")]
        PICTURE_SHOW_COMMON,
        [Description("PICTURE_LENGTH")]
        PICTURE_LENGTH,

        // ab hier Allgemeine_Updates
        [Description("UM_NETWORK_UPDATE")]
        UM_NETWORK_UPDATE,
        [Description("UM_NETWORK_UPDATE_PATH")]
        UM_NETWORK_UPDATE_PATH,
        [Description("UM_NETWORK_UPDATE_PARAMETER")]
        UM_NETWORK_UPDATE_PARAMETER,
        [Description("UM_NETWORK_UPDATE_VERSION")]
        UM_NETWORK_UPDATE_VERSION,
        // EWS Server Parameters
        [Description("EWS_SERVER")]
        EWS_SERVER,
        [Description("EWS_EXT_SERVER")]
        EWS_EXT_SERVER,
        [Description("EWS_SERVER_VERSION")]
        EWS_SERVER_VERSION,
        [Description("DOMAIN_SERVER")]
        DOMAIN_SERVER,
        [Description("EWS_USERNAME")]
        EWS_USERNAME,
        [Description("EWS_PASSWORD")]
        EWS_PASSWORD,
        [Description("EWS_DOMAIN")]
        EWS_DOMAIN,
        [Description("EWS_PRIMARY_DC")]
        EWS_PRIMARY_DC,

        // Jahresurlaub
        [Description("JAHRESURLAUB_STAND")]
        JAHRESURLAUB_STAND,
        [Description("ANNUAL_LEAVE")]
        ANNUAL_LEAVE,
        [Description("ANNUAL_LEAVE_BEI_TAGE")]
        ANNUAL_LEAVE_BEI_TAGE,
        [Description("ANNUAL_LEAVE_BEI_STUNDEN")]
        ANNUAL_LEAVE_BEI_STUNDEN,
        [Description("ANNUAL_LEAVE_ANZAHL_TAGE")]
        ANNUAL_LEAVE_ANZAHL_TAGE,
        [Description("ANNUAL_LEAVE_ANZAHL_STUNDEN")]
        ANNUAL_LEAVE_ANZAHL_STUNDEN,
        [Description("ERWEITERTE_JAHRESURLAUB")]
        ERWEITERTE_JAHRESURLAUB,

        /// <summary>
        /// This member is declared outside any commented group, but only its position affects its
        /// number.
        /// </summary>
        [Description("DEFAULT_EMPLOYEE_REGION")]
        DEFAULT_EMPLOYEE_REGION,

        [Description("ANNUAL_LEAVE_EXPIRATION")]
        ANNUAL_LEAVE_EXPIRATION,

        [Description("PICTURE_COMMON_PATH")]
        PICTURE_COMMON_PATH,

        [Description("ERW_TAGESDEFINITIONEN_AKTIV")]
        ERW_TAGESDEFINITIONEN_AKTIV,
        /// <summary>
        /// Paired with the BIS member below. They are declared next to each other, so their numbers
        /// are adjacent.
        /// </summary>
        [Description("STANDARD_FILTER_ERW_TAGESDEFINITIONEN_VON")]
        STANDARD_FILTER_ERW_TAGESDEFINITIONEN_VON,
        [Description("STANDARD_FILTER_ERW_TAGESDEFINITIONEN_BIS")]
        STANDARD_FILTER_ERW_TAGESDEFINITIONEN_BIS,
        [Description("SCHICHT_FEIERTAGE_BACKGROUND_COLOR")]
        SCHICHT_FEIERTAGE_BACKGROUND_COLOR,
        [Description("SCHICHT_FEIERTAGE_KURZBEZEICHNUNG")]
        SCHICHT_FEIERTAGE_KURZBEZEICHNUNG,
        [Description("SCHICHT_FEIERTAGE_TAGESZEIT_VON")]
        SCHICHT_FEIERTAGE_TAGESZEIT_VON,
        [Description("SCHICHT_FEIERTAGE_TAGESZEIT_BIS")]
        SCHICHT_FEIERTAGE_TAGESZEIT_BIS,
        [Description("SCHICHT_EINTRAG_ALLDAY_TAGESZEIT_VON")]
        SCHICHT_EINTRAG_ALLDAY_TAGESZEIT_VON,
        [Description("SCHICHT_EINTRAG_ALLDAY_TAGESZEIT_BIS")]
        SCHICHT_EINTRAG_ALLDAY_TAGESZEIT_BIS,
        [Description("SCHICHT_EINTRAG_MORNING_TAGESZEIT_VON")]
        SCHICHT_EINTRAG_MORNING_TAGESZEIT_VON,
        [Description("SCHICHT_EINTRAG_MORNING_TAGESZEIT_BIS")]
        SCHICHT_EINTRAG_MORNING_TAGESZEIT_BIS,
        [Description("SCHICHT_EINTRAG_AFTERNOON_TAGESZEIT_VON")]
        SCHICHT_EINTRAG_AFTERNOON_TAGESZEIT_VON,
        [Description("SCHICHT_EINTRAG_AFTERNOON_TAGESZEIT_BIS")]
        SCHICHT_EINTRAG_AFTERNOON_TAGESZEIT_BIS,

        // ZE Parameters
        [Description("ZE_STARTZEIT_MA_INITIALISIERT")]
        ZE_STARTZEIT_MA_INITIALISIERT,
        /// <summary>
        /// Declared under the ZE group comment. The group comments only organise the source and do
        /// not change values.
        /// </summary>
        [Description("START_OF_BUSINESS_YEAR")]
        START_OF_BUSINESS_YEAR,
        [Description("PERSONAL_STRENGTH_CALCAPP")]
        PERSONAL_STRENGTH_CALCAPP,
        [Description("PERSONAL_STRENGTH_HALFDAYS")]
        PERSONAL_STRENGTH_HALFDAYS,
        [Description("WORKDAYSHADOW_ISAKTIVIERT")]
        WORKDAYSHADOW_ISAKTIVIERT,
        [Description("WORKDAYSHADOW_ANZAHL_MONATE")]
        WORKDAYSHADOW_ANZAHL_MONATE,
        [Description("WORKDAYSHADOW_GEFUELLTE_ERSTESDATUM")]
        WORKDAYSHADOW_GEFUELLTE_ERSTESDATUM,
        [Description("WORKDAYSHADOW_GEFUELLTE_LETZTESDATUM")]
        WORKDAYSHADOW_GEFUELLTE_LETZTESDATUM,
        [Description("VORRANG_FEIERTAFE_VOR_SCHICHTEN")]
        VORRANG_FEIERTAFE_VOR_SCHICHTEN,
        [Description("VORRANG_SONNTAG_VOR_SCHICHTEN")]
        VORRANG_SONNTAG_VOR_SCHICHTEN,

        // Kundenlogo fÜr Ausdrucke und Berichte
        [Description("KUNDENLOGO_LARGEDATA_ID")]
        KUNDENLOGO_LARGEDATA_ID,
        [Description("KUNDENLOGO_STRETCH")]
        KUNDENLOGO_STRETCH,
        [Description("KUNDENLOGO_BACKGROUND")]
        KUNDENLOGO_BACKGROUND,

        // ab ShadowTabelle einbauen zum Shadow-Tabellen auschalten
        [Description("SHADOWTABELLE_IS_ON")]
        SHADOWTABELLE_IS_OFF,

        // Enum True if System-Initialisierung is abgeschlossen
        [Description("SUITE_INIT_PARAM")]
        SUITE_INIT_PARAM,

        // Enum True if a system initialisation was interrupted
        [Description("SUITE_INIT_PARAM")]
        SUITE_INCOMPLETELY_PARAM,

        // Enum of default reportPath
        [Description("SUITE_BERICHTS_PFAD")]
        SUITE_BERICHTS_PFAD,

        // Mail Vorlage Fulltext
        [Description("SUITE_MAILVORLAGE_VOLL")]
        SUITE_MAILVORLAGE_VOLL,

        // Historische Abwesenheiten bis Eintrittsdatum versteckt anzeigen
        [Description("SUITE_HISTORISCHE_AZ_ALT")]
        SUITE_HISTORISCHE_AZ_ALT,

        // Minimumwert für das Startdatum für globale Suche
        [Description("SUITE_GLOBAL_START_DATUM")]
        SUITE_GLOBAL_START_DATUM,

        // Die Zeiträume vor den minmal Dateum werden
        // nur angezeigt wenn diese Einstellung TRUE set      
        [Description("SUITE_FRUEHER_PERIOD_ANZEIGEN")]
        SUITE_FRUEHER_PERIOD_ANZEIGEN,

        // Messages are displayed in a new version
        [Description("SUITE_VERSION_NEW_MESSAGE")]
        SUITE_VERSION_NEW_MESSAGE,

        // Versions number of the current version
        [Description("SUITE_VERSION_NEW")]
        SUITE_VERSION_NEW,

        // Versions number of the minimal required version
        [Description("SUITE_VERSION_MIN")]
        SUITE_VERSION_MIN,

        // false, wenn Rollback den Jahresurlaub zurücksetzen soll
        // wenn jede Erfassung einer Anwesenheit (urlaub, kranktag, ...)
        // einen neuen Gang im Jahresurlaubsrollback erzeugt.
        [Description("SUITE_JAHRESURLAUB_ERWEITERTE_AKTIVIERT")]
        SUITE_JAHRESURLAUB_ERWEITERTE_AKTIVIERT,
    }

    // predifined user attribute id
    public enum PredefinedUserAttribute
    {
        /// <summary>
        /// Unlike UM4GlobaleEinstellung, these Description texts are labels with spaces, not copies
        /// of the member names. Values are implicit: 0, 1 and 2 in declaration order.
        /// </summary>
        [Description("Email")]
        EmailAttribute,

        [Description("Personal number")]
        PersonalNumberAttribute,

        [Description("Gender")]
        GenderAttribute
    }

    /// <summary>
    /// None is 0, so a field of this type that was never assigned reads as None. Future, FromDate
    /// and All follow as 1, 2 and 3.
    /// </summary>
    public enum RewriteSelection
	{
        None,
        Future,
        FromDate,
        All
    }

	//ID's for predefined user attributes
	public enum Predifined
	{
		/// <summary>
		/// NoPredifined is 0 and is therefore the value of an unassigned field of this type.
		/// </summary>
		NoPredifined,
		YesPredifined
	} ;

}
