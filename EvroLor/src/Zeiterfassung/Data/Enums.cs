namespace Evrolor.Zeiterfassung.Data

{
    /// <summary>
    /// Kategorien, in die man die Art der im Attribut EVENTTYPE der Tabelle TBEVENTS gespeicherten Einträge grob einteilen kann
    /// </summary>
    public enum EventClass
    {
        /// <summary>
        /// alles Ereignisse, die nicht als mit Sicherheit als Urlaub auszuwerten sind
        /// </summary>
        Other = 0,
        
        /// <summary>
        /// Ereignis ist als Urlaub auszuwerten
        /// </summary>
        BookedLeave = 111,
        
        /// <summary>
        /// Ereignis ist als Sonderurlaub auszuwerten
        /// </summary>
        Sickness = 121,

        /// <summary>
        /// Ereignis ist ein Korrekturtag
        /// </summary>
        Modifier = 211,
        
        /// <summary>
        /// Ereignis ist Überstundenverbrauch (Legacy-Überstundenarten aus Orginal-Outlook-Projekt)
        /// </summary>
        LegacyOvertime = 311,

        /// <summary>
        /// Ereignis ist Überstundenverbrauch
        /// </summary>
        Overtime = 312,

        /// <summary>
        /// Zeiterfassungsereignis, bestehend aus Von- und Bis-Zeitpunkt
        /// </summary>
        ZeTimeFromTo = 421,
        
        /// <summary>
        /// Zeiterfassungsereignis ganztägig
        /// </summary>
        ZeDays = 411
    }

    /// <summary>
    /// Ausprägungen für das Attribut WHOLEDAY der Tabelle TBEVENTS
    /// </summary>
    public enum EventTimeTypes
    {
        /// <summary>
        /// Ereignis schliesst den gesamten Tag ein.
        /// </summary>
        AllDay = 20,
                
        /// <summary>
        /// Ereignis findet ausschliesslich am Vormittag statt.
        /// </summary>
        MorningEntry = 21,

        /// <summary>
        /// Ereignis findet ausschliesslich am Nachmittag statt.
        /// </summary>
        AfternoonEntry = 22,

        /// <summary>
        /// Ereignis hat die Länge, die in den zugeordneten Resourcen gespeichert ist (ResourceType.HoursPerDay oder ResourceType.DaysPerWeek)
        /// </summary>
        LengthInTimeUnits = 31,

        /// <summary>
        /// Ereignis hat einen Von- und Bis-Zeitpunkt
        /// </summary>
        StartEnd = 11
    }

    /// <summary>
    /// Schweregrad eines festgestellten Problems.
    /// </summary>
    public enum IssueLevel
    {
        /// <summary>
        /// None is 0, so an IssueLevel field that was never assigned reads as None.
        /// </summary>
        None = 0,
        Information = 1,
        /// <summary>
        /// The business levels (2, 3) sit below the system levels (4, 5), so comparing by number
        /// ranks any system warning above a business error.
        /// </summary>
        BusinessWarning = 2,
        BusinessError = 3,
        SystemWarning = 4,
        SystemError = 5,
        /// <summary>
        /// Other has the highest number, so taking the maximum level by number returns Other even
        /// over SystemError.
        /// </summary>
        Other = 6
    }

    /// <summary>
    /// Art der Anmeldung.
    /// </summary>
    public enum LoginMethod
    {
        /// <summary>
        /// Admin is 0, so a LoginMethod field that was never assigned reads as Admin.
        /// </summary>
        Admin = 0,
        NamePasswort = 1,
        ActiveDirectory = 2
    }

    /// <summary>
    /// Arten von Meldungen im Meldungssystem
    /// </summary>
    public enum MessageType
    {
        /// <summary>
        /// undefinierter Meldungstyp
        /// </summary>
        None = 0,

        /// <summary>
        /// Test-Meldung (geplant für den Widget-Kalender?)
        /// </summary>
        Test = 1,

        /// <summary>
        /// informatorische Meldung.
        /// </summary>
        Information = 111,

        /// <summary>
        /// Meldung, dass es eine von einem anderen Administrator eingetragene Aktion gibt,
        /// die im Zusammenhang mit dieser Meldung auszuwerten ist.
        /// </summary>
        ActionDirect = 211,

        /// <summary>
        /// Meldung, dass es eine von einem (nicht administrativen) User eingetragene Aktion gibt,
        /// die im Zusammenhang mit dieser Meldung auszuwerten ist.
        /// </summary>
        ActionRequest = 212,

        /// <summary>
        /// Meldung, dass eine von einem (nicht administrativen) User eingetragene Aktion zwischenzeitlich genehmigt wurde.
        /// </summary>
        ActionApproval = 213,

        /// <summary>
        /// Meldung, dass eine von einem (nicht administrativen) User eingetragene Aktion abgelehnt wurde,
        /// dabei wird in den Nachrichtentext des abgelehnten Aktiondatensatzes geschrieben. 
        /// </summary>
        ActionRejection = 214,

        /// <summary>
        /// Meldung, dass ein von einem User eingetragener Zeitstempeldatensatz mit beanstandeten Informationen behaftet ist.
        /// Auch hier wird auf die Nachricht im verknüpften Meldungsdatensatz verwiesen. 
        /// </summary>
        IssueEntry = 311,

        /// <summary>
        /// Meldung, dass ein von einem User eingetragener Zeitstempeldatensatz mit beanstandeten Informationen behaftet ist.
        /// Auch hier wird auf die Nachricht im verknüpften Meldungsdatensatz verwiesen.
        /// Im Unterschied zu MessageType.IssueEntry handelt es sich hier um einen Vorgang, 
        /// der sich in den betroffenen Stunden-/Zeitsummen widerspiegelt. 
        /// </summary>
        IssueDay = 312
    }

    /// <summary>
    /// Ausprägungen für das Attribut NOTIFY der Tabelle TTMESSAGES
    /// </summary>
    public enum MessageUrgencyLevel
    {
        /// <summary>
        /// undefinierter Wert.
        /// </summary>
        None = 0,

        /// <summary>
        /// Test mit Low priority.
        /// </summary>
        TestLowPriority = 1,

        /// <summary>
        /// Test mit High priority.
        /// </summary>
        TestHighPriority = 2,

        /// <summary>
        /// Information mit Low priority.
        /// </summary>
        SilentInformation = 11,

        /// <summary>
        /// Information mit Normal priority.
        /// </summary>
        DeferredInformation = 12,

        /// <summary>
        /// Information mit High priority.
        /// </summary>
        ImmediateInformation = 13,

        /// <summary>
        /// Warnung mit Low priority.
        /// </summary>
        SilentWarning = 21,

        /// <summary>
        /// Warnung mit Normal priority.
        /// </summary>
        DeferredWarning = 22,

        /// <summary>
        /// Warnung mit High priority.
        /// </summary>
        ImmediateWarning = 23,

        /// <summary>
        /// Request-Meldung mit Normal priority.
        /// </summary>
        StandardRequest = 112,

        /// <summary>
        /// Request-Meldung mit High priority.
        /// </summary>
        PriorityRequest = 113,

        /// <summary>
        /// Critical-Meldung mit Normal priority.
        /// </summary>
        Critical = 211,

        /// <summary>
        /// Critical-Meldung mit Maximum priority.
        /// </summary>
        SystemCritical = 212
    }

    /// <summary>
    /// Definiert, an wen sich die Meldung richtet. 
    /// </summary>
    public enum MessagePartyType
    {
        /// <summary>
        /// System has no comment of its own. The numbers group the recipients: 1 and 2 are fixed
        /// groups, 11 is one person, 21 is one department, and 111 and 112 are the leaders of one
        /// person.
        /// </summary>
        System = 1,

        /// <summary>
        /// Die Nachricht ist für die Administratoren.
        /// </summary>
        Admins = 2,

        /// <summary>
        /// Die Nachricht ist für einen bestimmten Adressaten (KundenID im Fremdschlüssel).
        /// </summary>
        User = 11,

        /// <summary>
        /// Die Nachricht ist für die Mitglieder einer bestimmten Abteilung (KundenID im Fremdschlüssel).
        /// </summary>
        OrgUnit = 21,

        /// <summary>
        /// Die Nachricht ist für die Vorgesetzten einer bestimmten Person.
        /// </summary>
        AllLeadersForUser = 111,
        
        /// <summary>
        /// Die Nachricht ist für die Vorgesetzten einer bestimmten Person (aber nur den ersten Vorgesetzten =  Abteilungsleiter).
        /// </summary>
        FirstLeaderForUser = 112
    }

    /// <summary>
    /// Typ des Objektes, auf das die Nachricht verweist
    /// </summary>
    public enum MessageLinkedObjectType
    {
        /// <summary>
        /// Kein Objekt definiert.
        /// </summary>
        None = 0,

        /// <summary>
        /// Objekt ist eine Person.
        /// </summary>
        User = 11,

        /// <summary>
        /// Objekt ist ein Aktionsdatensatz.
        /// </summary>
        StampAction = 111,

        /// <summary>
        /// Objekt ist ein Zeitstempeldatensatz
        /// </summary>
        StampIssue = 121,
        
        /// <summary>
        /// Objekt ist ein Tagesstempel
        /// </summary>
        DayIssue = 122,

        /// <summary>
        /// Objekt ist ein Monatsabschlussdatensatz
        /// </summary>
        MonthEndEntry = 211,
        
        /// <summary>
        /// Objekt ist ein Zeitbericht im PDF-Format.
        /// </summary>
        MonthReport = 221
    }

    /// <summary>
    /// Werte und Beschriftungen des Monatsberichts.
    /// </summary>
    public enum MonatsberichtConst
    {
        /// <summary>
        /// Members 0 to 15 name figures of the report and 16 to 50 name its captions. Every number
        /// is set explicitly, so inserting a member moves no existing value, but reusing a number
        /// makes two members equal.
        /// </summary>
        Tage = 0,
        AnzahlFeiertage = 1,
        AnzahlAbwesenheitStunden = 2,
        AnzahlAbwesenheitTage = 3,
        UeberstundenUebertrag = 4,
        UeberstundenVerfall = 5,
        UeberstundenMax = 6,
        SollArbeitszeit = 7,
        Arbeitszeit = 8,
        DiffArbeitszeit = 9,
        Pausenzeit = 10,
        MinusDiffAnrechnen = 11,
        UeberstundenkontoMax = 12,
        UeberstundenAusbezahlt = 13,
        UeberstundenGenommen = 14,
        AutomPausenabzuege = 15,

        /// <summary>
        /// The captions start here at 16, followed by footer texts, the Von, Bis, Ersteller and
        /// Druckdatum captions, column and summary texts, and finally the table headings.
        /// </summary>
        LblBerichtDatumsformat = 16,
        LblBerichtTitleSelektionAnAbw = 17,
        LblBerichtTitleKleinstarbeitnehmer = 18,

        LblBerichtFooterEvrolorZeiterfassung = 19,
        LblBerichtFooterSeitenzahl = 20,
        LblBerichtFooterSeitenzahl1 = 21,
        LblBerichtFooterSeitenzahl2 = 22,
        LblBerichtFooterHinweiseMOB = 23,

        LblBerichtVonDP = 24,
        LblBerichtBisDP = 25,
        LblBerichtErstellerDP = 26,
        LblBerichtDruckdatumDP = 27,

        LblBerichtSpalteMonat = 28,
        LblBerichtSumme = 29,
        LblBerichtAbteilung = 30,
        LblBerichtPersonalnummer = 31,
        LblBerichtMitarbeitername = 32,
        LblBerichtKW = 33,
        LblBerichtKleinstarbeitnehmerAbgeschlossen = 34,

        LblBerichtSummeZeitstunden = 35,
        LblBerichtSummeIndustriestunden = 36,
        LblBerichtFeiertage = 37,
        LblBerichtAutomPausenabzuege = 38,

        LblBerichtUnterschrift = 39,
        LblBerichtDatum = 40,
        LblBerichtVon = 41,
        LblBerichtBis = 42,
        LblBerichtDauer = 43,
        LblBerichtSoll = 44,
        LblBerichtIst = 45,
        LblBerichtSaldo = 46,
        LblBerichtZeittyp = 47,
        LblBerichtHinweis = 48,
        LblBerichtKleinstarbeitnehmerAktWoche = 49,
        LblBerichtAutomPausenabzug = 50
    }

    /// <summary>
    /// Null is 0, the value of a field that was never assigned, and stands for no type set. Von and
    /// Bis are the only other values.
    /// </summary>
    public enum NettoZeitKorrekturTyp
    {
        /// <summary>
        /// Kein Typ festgelegt
        /// </summary>
        Null = 0,
        
        /// <summary>
        /// Von
        /// </summary>
        Von = 1,

        /// <summary>
        /// Bis
        /// </summary>
        Bis = 2
    }

    ///
    /// Art eines Aktionsdatensatzes.
    /// 
    /// Der Aktionsdatensatztyp wird zusammen mit dem Aktionsdatensatzzustand gemanaged.
    /// 
    public enum TimeTableActionTypes
    {
        /// <summary>
        /// Normaler Aktionsdatensatz (Sollzustand)
        /// </summary>
        NormalEntry = 1,
        
        /// <summary>
        /// Manueller Aktionsdatensatz (Istzustand)
        /// </summary>
        ManualEntry = 2,

        /// <summary>
        /// Aktionsdatensatz mit eingeschränktem Reporting-Umfang (Istzustand)
        /// </summary>
        RestrictedEntry = 3,

        /// <summary>
        /// Aktionsdatensatz mit Korrekturinformationen
        /// </summary>
        Correction = 11,

        /// <summary>
        /// Löschungs-Aktionsdatensatz
        /// </summary>
        Deletion = 21,
        
        /// <summary>
        /// Kommentar-Aktionsdatensatz (Sollzustand)
        /// </summary>
        Comment = 31
    }

    ///
    /// Zustand eines Aktionsdatensatzes.
    /// 
    /// Der Aktionsdatensatzzustand wird zusammen mit dem Aktionsdatensatztyp gemanaged.
    /// 
    public enum TimeTableActionStates
    {
        /// <summary>
        /// Ausgeführter Aktionsdatensatz
        /// </summary>
        Executed = 0,

        /// <summary>
        /// Abgelehnter Aktionsdatensatz
        /// </summary>
        Rejected = 1,

        /// <summary>
        /// TCK 2697: Antrag wurde vom Antragsteller zurückgezogen.
        /// </summary>
        CancelledByRequester = 2,

        /// <summary>
        /// Vom Anwender eingestellter Aktionsdatensatz, der aber noch nicht verifiziert wurde
        /// </summary>
        Pending = 11,

        /// <summary>
        /// Vom Abteilungsleiter genehmigter Aktionsdatensatz.
        /// </summary>
        ApprovedAL = 21,

        /// <summary>
        /// Von der Personalabteilung genehmigter Aktionsdatensatz.
        /// </summary>
        ApprovedHR = 22
    }

    /// <summary>
    /// Beanstandungen, die einen ganzen Arbeitstag betreffen.
    /// </summary>
    public enum TimeTableDayIssue
    {
        /// <summary>
        /// Codes are grouped by hundreds: 111 concerns stamping, 2xx the working-time rules, 3xx
        /// entries on work days or free days, and 4xx the check-out and core time.
        /// </summary>
        None = 0,
        MultipleChecksOnDay = 111,
        MaximumWorkTimeExceeded = 211,
        MinimumWorkdayDistanceNotSatisfied = 221,
        PlannedWorkTimeNotReached = 231,
        InsufficientPauseTime = 241,
        CoreTimeNotSatisfied = 252,
        NoEntriesOnWorkDay = 311,
        EntriesOnWorkFreeDay = 312,
        /// <summary>
        /// 411 is also the number of TimeTableIssue.MissingStart, so a bare number in the 4xx range
        /// does not show which of the two enums it belongs to.
        /// </summary>
        MissingCheckOut = 411,
        /// <summary>
        /// This has the same name and number, 451, as TimeTableIssue.OutsideCoreTime. The two enums
        /// agree on this value only while both keep 451.
        /// </summary>
        OutsideCoreTime = 451
    }

    /// <summary>
    /// Beanstandungen, die einen einzelnen Zeitstempeldatensatz betreffen.
    /// </summary>
    public enum TimeTableIssue
    {
        /// <summary>
        /// All entry-level codes lie in the 4xx range, which the day-level codes also use, so
        /// compare a value only against members of the same enum.
        /// </summary>
        None = 0,
        /// <summary>
        /// Start and end come in pairs one apart: 411 and 412 for missing, 421 and 422 for invalid.
        /// </summary>
        MissingStart = 411,
        MissingEnd = 412,
        InvalidStart = 421,
        InvalidEnd = 422,
        MismatchingProjectAssignments = 431,
        MismatchingCustomerAssignments = 432,
        OutsideOfWorkDay = 441,
        OutsideCoreTime = 451
    }
}
