using System.Collections.Generic;

namespace EvroLor.Utils.SyncService
{
    /// <summary>
    /// Einstellungen einer Kategorie des SyncService
    /// </summary>
    public class SyncSettingsList : List<SyncSetting>
    {
        /// <summary>
        /// Wert der Einstellung als int; defaultValue, wenn sie fehlt oder keine Zahl ist
        /// </summary>
        public int ToInt(SyncSettingsEnum setting, int defaultValue)
        {
            // Matches the stored name against the enum member's name, and the first match wins.
            SyncSetting found = Find(s => s.Setting == setting.ToString());
            // ToInt gets a non-null default here, so .Value always has a value.
            return found == null ? defaultValue : found.ToInt(defaultValue).Value;
        }
    }
}
