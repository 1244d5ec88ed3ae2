using System;

namespace Evrolor.Zeiterfassung.Data.ServiceErrors
{
    /// <summary>
    /// Codes are grouped by hundreds: 1xx covers server, database and license, 2xx login and
    /// session, 3xx time stamps, and 4xx the request format. Success is 0, the default of a field
    /// that was never assigned.
    /// </summary>
    public enum ErrorCodes
    {
        Success = 0,

        ServerUnreachable = 101,
        ServerConfigError = 102,
        ServerError = 103,

        DatabaseUnreachable = 111,
        DatabaseError = 112,

        LicenseNeeded = 121,
        LicenseExpired = 122,

        UnknownUser = 201,
        WrongPassword = 202,
        UnknownNtsid = 203,

        LoginRequired = 211,
        InsufficientRights = 212,

        SessionExpired = 221,

        InvalidTimeStampAction = 301,
        TimeStampNotFound = 302, 

        InvalidRequestFormat = 401
    }

    /// <summary>
    /// Ergebnis der Bewertung, ob die vom Web-Client bekanntgegebene Webservice-Version 
    /// kompatibel zur lokalen Version ist.
    /// </summary>
    public enum VersionCheckResult
    {
        /// <summary>
        /// Die Kompatibilitätsbedingung ist erfüllt.
        /// </summary>
        OK = 0,

        /// <summary>
        /// Die mitgesendeten Bezeichnungen waren nicht wohldefiniert.
        /// </summary>
        InvalidVersion = 31,
        
        /// <summary>
        /// Die vom Client mitgeteilte Version war zu alt
        /// </summary>
        ClientTooOld = 11,

        /// <summary>
        /// Die Serverversion war zu alt
        /// </summary>
        ServerTooOld = 21
    }
}
