using System.Collections.Generic;

namespace EvroLor.Utils
{
    /// <summary>
    /// Geplante Arbeitszeiten je Wochentag eines Benutzers
    /// </summary>
    public class WorkDayList : List<WorkDay>
    {
    }
}
