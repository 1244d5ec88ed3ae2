using System;
using System.Collections.Generic;
using Evrolor.Zeiterfassung.Data;
using Evrolor.Zeiterfassung.Data.Overtime;

namespace Evrolor.Zeiterfassung.Data.Interfaces
{
    /// <summary>
    /// Die Anforderungen an ein Geschäftsfassade-Implementierung.
    /// Als Komposition/Aggregation von Funktionalität für den Reportingbereich,
    /// Überstundenbereich und Zeiterfassungsbereich.
    /// </summary>
    public interface IBusinessFacade
    {
        /// <summary>
        /// führt eine Nutzeranmeldung durch.
        /// </summary>
        LoginInfo LoginWithNTSID(string ntsid);

        /// <summary>
        /// The login variants differ only in the kind of credentials. Each returns a LoginInfo,
        /// which the other members take as their session.
        /// </summary>
        LoginInfo LoginManual(ManualLoginCredentials namePassword);

        LoginInfo LoginDirect(DirectLoginCredentials idPassword);

        /// <summary>
        /// This takes only a password, with no user name, ID or NTSID.
        /// </summary>
        LoginInfo LoginAdmin(string password);

        /// <summary>
        /// Startet einen neuen Zeiterfassungseintrag für ein Kundenprojekt oder ausserplanmäßige Tätigkeit.
        /// </summary>
        /// <param name="session">Definiert die Sitzung, die diese Änderung an den Server übergibt.</param>
        /// <param name="timeStampType">Definiert das Zeitstempelprojekt (Sonderzeit, Sonstige oder Arbeitszeit).</param>
        void StartProjectTimeStamp(LoginInfo session, TimeTableType timeStampType, TimeTableProject project, long kundeID);

        /// <summary>
        /// Führt einen Wechsel im ZEiterfassungsstatus so durch, das die letzte Aktivität terminiert wird und eine neue begonnen wird.
        /// </summary>
        /// <param name="session">Definiert die relevante Sitzung.</param>
        /// <param name="newTimeStampType">Definiert den neuen Zeitstempelstatus.</param>
        /// <param name="timeStamp">Definiert den Zeitpunkt des Stempelwechsels.</param>
        void SwitchProjectTimeStamp(LoginInfo session, TimeTableType newTimeStampType, DateTimeOffset timeStamp);

        /// <summary>
        /// Beendet das aktuelle Projekt bzw. die aktuelle Nicht-Arbeitszeit.
        /// </summary>
        /// <param name="session">Definiert die relevante Sitzung.</param>
        void EndProjectTimeStamp(LoginInfo session);

        /// <summary>
        /// Unlike StartWorkDay and EndWorkDay, the pause calls take only the session and no time
        /// stamp.
        /// </summary>
        void StartPause(LoginInfo session);

        void EndPause(LoginInfo session);

        /// <summary>
        /// Schaltet die Server-Zeiterfassung aktiv, falls noch nicht geschehen.
        /// </summary>
        /// <param name="session">Definiert die relevante Sitzung.</param>
        void StartWorkDay(LoginInfo session);

        /// <summary>
        /// Schaltet die Server-Zeiterfassung passiv, falls noch nicht geschehen.
        /// </summary>
        /// <param name="session">Definiert die relevante Sitzung.</param>
        void EndWorkDay(LoginInfo session);

        /// <summary>
        /// Ermittle ein Projekt über dessen ID
        /// </summary>
        /// <param name="typeID">ID des Projekts</param>
        /// <returns>TimeTableType des Projekts</returns>
        TimeTableType GetTimeTypeByID(int typeID);

        /// <summary>
        /// Ermittle alle aktiven Projekte.
        /// </summary>
        IEnumerable<TimeTableType> GetTimeTypes();

        /// <summary>
        /// kundeId is ulong here but long in StartProjectTimeStamp, so passing a value from one to
        /// the other needs a cast.
        /// </summary>
        IEnumerable<TimeTableType> GetTimeTypesActUser(ulong kundeId);

        /// <summary>
        /// Liste Projektzeiten unabhängig von der Gültigkeitsdauer.
        /// </summary>
        IEnumerable<TimeTableProject> GetTimeProjects();

        /// <summary>
        /// A call with no arguments binds to this overload. A ulong first argument selects the
        /// other one, which defaults kunde to null as well.
        /// </summary>
        IEnumerable<TimeTableProject> GetTimeProjectsUser(Kunde kunde = null);

        IEnumerable<TimeTableProject> GetTimeProjectsUser(ulong mitarbeiterId, Kunde kunde = null);

        IEnumerable<TimeTableEntry> GetTimeStampsInDayRange(LoginInfo session, DateTimeOffset startDate, DateTimeOffset endDate);

        /// <summary>
        /// Erfrage den gegenwärtigen Zeiterfassungsstatus einer Person.
        /// </summary>
        /// <param name="session">Der Sessiondatensatz, der für die Zeiterfassung verwendet wird.</param>
        UserStatus GetCurrentStatus(LoginInfo session);

        /// <summary>
        /// Ermittele alle Abteilungen mit ihren Mitarbeitern vom WebService
        /// </summary>
        List<Abteilung> ErmittleAbteilungen();
    }
}
