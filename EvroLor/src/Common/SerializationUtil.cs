using System;
using System.Globalization;

namespace Evrolor.Common
{
    public static class SerializationUtil
    {
        /// <summary>
        /// Stellt eine ID so dar, dass sie als Teil eines URL-Pfads verwendet werden kann.
        /// </summary>
        public static string SerializeForUrl(long id)
        {
            // InvariantCulture keeps the output independent of the current culture; for example
            // -42 gives "-42", which escaping leaves unchanged.
            return Uri.EscapeDataString(id.ToString(CultureInfo.InvariantCulture));
        }
    }
}
