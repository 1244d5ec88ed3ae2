using System;
using System.Net;

namespace Evrolor.Zeiterfassung.Data
{
    ///
    /// Im Zeiterfassungssystem kommen sehr viele Elemente vor, die einander
    /// sehr ähnlich sind. Das Interface wird verwendet, um Gemeinsamkeiten dieser
    /// Elemente zu unterstützen.
    /// 
    interface IAction
    {
        long ID { get; set; }

        long ActionInitiatedUserID { get; set; }

        DateTimeOffset ActionInitiatedTimeStamp { get; set; }
        
        /// <summary>
        /// SourceIPAddress has no setter in the interface, so callers can write the source address
        /// only through this property.
        /// </summary>
        long SourceIPData { get; set; }

        IPAddress SourceIPAddress { get;}

        String SourceApplicationInfo { get; set; }

        String Comment { get; set; }
    }
}
