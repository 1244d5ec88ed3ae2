using System;

namespace Evrolor.Zeiterfassung.Data.Interfaces
{
    /// <summary>
    /// Festes URL-Schema
    /// 
    /// Aktionen: 
    /// 11 Action Accept zum besonderen Annehmen einer Aktion wird normalerweise direkt ausgeführt
    /// 12 Action Reject zum besonderen Ablehnen einer Aktion wird normalerweise direkt ausgeführt ohne vorher eine Messagebox anzuzeigen
    /// Views: 
    /// aktuell keine
    ///  
    /// Example:
    /// 
    /// entering enters the Urlaub module and opens the action with ID 1000
    /// 10/1000/
    /// 
    /// zeiterfassung enters the Zeiterfassung module and opens the action with ID 1000
    /// 10/1000/
    /// 
    /// urlaub enters the Urlaub module and accepts the action with ID 1000
    /// 10/1000/11
    /// 
    /// reports enters the Reporting tool and rejects the action with ID 1000
    /// 30/1000/12
    /// 
    /// 
    /// </summary>
    public enum HyperlinkAction
    {
        /// <summary>
        /// show is 0, the default of a field that was never assigned. accept and reject carry the
        /// action numbers 11 and 12 used in the last URL segment of the scheme above.
        /// </summary>
        show = 0,
        accept = 11,
        reject = 12
    }

    public interface IHyperlinkObject
    {
        Uri GetBaseUri();
    }

}
