using System.Collections.Generic;

namespace Evrolor.Common
{
    /// <summary>
    /// Zuordnung Schlüssel → Text (z.B. Sprachtexte eines Berichts)
    /// </summary>
    public class StringHashMap : Dictionary<string, string>
    {
    }
}
