/*
 * Plain data carriers for a sync service, plus two classes with behaviour. SyncJobHasObjectList
 * collects typed object references, skipping exact duplicates. Its getters each pick out the
 * entries of one type as a new id list, in insertion order. SyncSetting stores a setting's value
 * as a string, and its converters return a caller-supplied default when that string is null or
 * does not parse.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace EvroLor.Utils
{
	namespace SyncService
	{
        /// <summary>
        /// Start and end are kept as raw strings; nothing here parses or validates them.
        /// </summary>
        public class FingerMsg
        {
            public string Text;
            public string EmployeeId;
            public string Start;
            public string end;
        }

        public class ReminderItem
        {
            public ulong userId;
            public int typ;
            public string recipient;
        }

        /// <summary>
        /// Which id field matters depends on ObjectTyp. The list getters read ObjectId for the
        /// user, unit, to-send, entry-type and skill types, and ObjectStringId for the entry-change
        /// and AnAbwesenheit types.
        /// </summary>
        public class SyncJobHasObject
        {
            public SyncJobHasObjectTyp ObjectTyp { get; set; }
            public ulong ObjectId { get; set; }
            public string ObjectStringId { get; set; }

        }

        public class SyncJobHasObjectList
        {
            /// <summary>
            /// Holds entries in insertion order; through Add, no two entries share the same type,
            /// numeric id and string id.
            /// </summary>
            private List<SyncJobHasObject> hasList = new List<SyncJobHasObject>();

            /// <summary>
            /// Linear duplicate scan over all three keys. For example, adding (UserInBerict, 5,
            /// null) twice keeps one entry, but (UserInBerict, 5, "a") is kept as a separate entry.
            /// </summary>
            public void Add(SyncJobHasObject newObject)
            {
                if (!hasList.Any(h => h.ObjectId == newObject.ObjectId && h.ObjectTyp == newObject.ObjectTyp && h.ObjectStringId == newObject.ObjectStringId))
                {
                    hasList.Add(newObject);
                }
            }

            /// <summary>
            /// Builds a fresh list on each call and returns an empty list when no entry has this
            /// type.
            /// </summary>
            public List<ulong> GetMitarbeiterIdList()
            {
                List<ulong> il = new List<ulong>();

                foreach (SyncJobHasObject d in hasList)
                {
                    if (d.ObjectTyp == SyncJobHasObjectTyp.UserInBerict)
                    {
                        il.Add(d.ObjectId);
                    }
                }

                return il;
            }

            /// <summary>
            /// The int cast is unchecked in the default context, so an ObjectId of 2147483648 comes
            /// out as -2147483648 instead of throwing.
            /// </summary>
            public List<int> GetUnitsIdList()
            {
                List<int> il = new List<int>();

                foreach (SyncJobHasObject d in hasList)
                {
                    if (d.ObjectTyp == SyncJobHasObjectTyp.UnitsInBerict)
                    {
                        il.Add((int)d.ObjectId);
                    }
                }
                return il;
            }

            /// <summary>
            /// Same filtering pattern, keeping the full ulong ids of the UserForBerichtSend
            /// entries.
            /// </summary>
            public List<ulong> GetToSentIdList()
            {
                List<ulong> il = new List<ulong>();

                foreach (SyncJobHasObject d in hasList)
                {
                    if (d.ObjectTyp == SyncJobHasObjectTyp.UserForBerichtSend)
                    {
                        il.Add(d.ObjectId);
                    }
                }
                return il;
            }

            /// <summary>
            /// Narrowed to int like the unit ids, with the same wrap-around for values above
            /// int.MaxValue.
            /// </summary>
            public List<int> GetCalendarEntryTypeIdList()
            {
                List<int> il = new List<int>();

                foreach (SyncJobHasObject d in hasList)
                {
                    if (d.ObjectTyp == SyncJobHasObjectTyp.EntryTypeInBericht)
                    {
                        il.Add((int)d.ObjectId);
                    }
                }
                return il;
            }

            /// <summary>
            /// Reads ObjectStringId, so entries of this type added without a string id contribute
            /// null items.
            /// </summary>
            public List<string> GetCalendarEntryStatusList()
            {
                List<string> il = new List<string>();

                foreach (SyncJobHasObject d in hasList)
                {
                    if (d.ObjectTyp == SyncJobHasObjectTyp.EntryChangeInBericht)
                    {
                        il.Add(d.ObjectStringId);
                    }
                }
                return il;
            }

            /// <summary>
            /// Also reads ObjectStringId; null string ids pass through as null items.
            /// </summary>
            public List<string> GetAnAbwesenheitList()
            {
                List<string> il = new List<string>();

                foreach (SyncJobHasObject d in hasList)
                {
                    if (d.ObjectTyp == SyncJobHasObjectTyp.AnAbwesenheitInBericht)
                    {
                        il.Add(d.ObjectStringId);
                    }
                }
                return il;
            }

            /// <summary>
            /// Narrowed to int, with the same unchecked cast as the unit ids.
            /// </summary>
            public List<int> GetSkillIdList()
            {
                List<int> il = new List<int>();

                foreach (SyncJobHasObject d in hasList)
                {
                    if (d.ObjectTyp == SyncJobHasObjectTyp.SkillVMInBericht)
                    {
                        il.Add((int)d.ObjectId);
                    }
                }
                return il;
            }

            /// <summary>
            /// Returns the internal list itself, so callers that add to it directly skip Add's
            /// duplicate check.
            /// </summary>
            public List<SyncJobHasObject> GetAllList()
            {
                return hasList;
            }
        }

        /// <summary>
        /// Identity is the combination of SettingsTyp, ContextId and Setting, while Value defaults
        /// to an empty string.
        /// </summary>
        public class SyncSetting
        {
            /// <summary>
            /// Typ of Setting
            /// </summary>
            public SyncSettingsTyp SettingsTyp { get; set; }
            /// <summary>
            /// Id of the context the setting belongs to
            /// </summary>
            public int ContextId { get; set; }
            /// <summary>
            /// Setting description
            /// </summary>
            public string Setting { get; set; }
            /// <summary>
            /// Setting set to value
            /// </summary>
            public string Value { get; set; } = "";
            /// <summary>
            /// New Setting
            /// </summary>
            /// <param name="settingTyp"></param>
            /// <param name="contextId"></param>
            /// <param name="setting"></param>
            /// <param name="value"></param>
            public SyncSetting(SyncSettingsTyp settingTyp, int contextId, string setting, string value)
            {
                // Value may be passed as null; every converter then returns its default, and
                // ToString() returns an empty string.
                SettingsTyp = settingTyp;
                ContextId = contextId;
                Setting = setting;
                Value = value;
            }
            /// <summary>
            /// New Setting
            /// </summary>
            /// <param name="settingTyp"></param>
            /// <param name="contextId"></param>
            /// <param name="setting"></param>
            public SyncSetting(SyncSettingsTyp settingTyp, int contextId, string setting)
            {
                // Value keeps its empty-string initializer, so ToBool returns its default and
                // ToInt returns its default.
                SettingsTyp = settingTyp;
                ContextId = contextId;
                Setting = setting;
            }
            /// <summary>
            /// Create new setting with only typ, contextId and setting
            /// </summary>
            /// <param name="setting"></param>
            public SyncSetting(SyncSetting setting)
            {
                // Only the identity is copied. Value stays an empty string, giving a blank setting
                // for the same key.
                SettingsTyp = setting.SettingsTyp;
                ContextId = setting.ContextId;
                Setting = setting.Setting;
            }
            /// <summary>
            /// return Value as  Bool (bool.TryParse())
            /// </summary>
            /// <param name="defaultValue">default value if TryParse fails</param>
            /// <returns></returns>
            public bool ToBool(bool defaultValue = false)
            {
                // bool.TryParse accepts "true" or "false" in any letter case, with surrounding
                // whitespace. "1" or "yes" fall back to defaultValue.
                if (Value == null)
                {
                    return defaultValue;
                }

                if (!bool.TryParse(Value, out bool result))
                {
                    result = defaultValue;
                }

                return result;
            }
            /// <summary>
            /// return Value as  Bool if parsed
            /// </summary>
            /// <param name="defaultValue">default value if TryParse fails</param>
            /// <returns></returns>
            public bool? ToBoolNull(bool? defaultValue = null)
            {
                // With the default argument null, the caller can tell a missing or unparseable
                // value (null) from an explicit false.
                if (Value == null)
                {
                    return defaultValue;
                }
                if (!bool.TryParse(Value, out bool result))
                {
                    return defaultValue;
                }

                return result;
            }
            /// <summary>
            /// return Value as  DateTime <para />yyyyMMdd<para />System.Globalization.CultureInfo.InvariantCulture <para/>used
            /// </summary>
            /// <param name="defaultValue">default value if parsing fails</param>
            /// <returns></returns>
            public DateTime? ToDateTime(DateTime? defaultValue = null)
            {
                // The format requires exactly four year, two month and two day digits with no
                // separators. A hyphenated or empty value throws inside ParseExact and yields
                // defaultValue; a valid one gives midnight with unspecified Kind.
                var format = "yyyyMMdd";
                if (Value == null)
                {
                    return defaultValue;
                }

                DateTime result;
                try
                {
                    result = DateTime.ParseExact(Value, format, System.Globalization.CultureInfo.InvariantCulture);
                }
                catch
                {
                    return defaultValue;
                }
                return result;
            }
            /// <summary>
            /// return Value as  Int
            /// </summary>
            /// <param name="defaultValue">default value if TryParse fails</param>
            /// <returns></returns>
            public int? ToInt(int? defaultValue = null)
            {
                if (Value == null)
                {
                    return defaultValue;
                }
                // Out-of-range input such as "3000000000" fails TryParse and returns defaultValue
                // instead of wrapping.
                if (!int.TryParse(Value, out int result))
                {
                    return defaultValue;
                }

                return result;
            }
            /// <summary>
            /// return Value as  String
            /// </summary>
            /// <param name="defaultValue">default value if Value is null</param>
            /// <returns></returns>
            public new string ToString(string defaultValue = null)
            {
                // A call with no argument resolves to the parameterless override below, which
                // returns an empty string for null. ToString(null) returns null instead.
                if (Value == null)
                {
                    return defaultValue;
                }

                return Value;
            }
            /// <summary>
            /// return Value
            /// </summary>
            /// <returns></returns>
            public override string ToString()
            {
                // Returning an empty string keeps string concatenation and interpolation from
                // printing anything for a missing value.
                if (Value == null)
                {
                    return "";
                }

                return Value;
            }
            /// <summary>
            /// return Value as Double
            /// </summary>
            /// <param name="defaultValue">default value if TryParse fails</param>
            /// <returns></returns>
            public double ToDouble(double defaultValue = 0)
            {
                if (Value == null)
                {
                    return defaultValue;
                }
                // TryParse uses the current culture's decimal and group separators, so the same
                // stored text can give different numbers under different cultures.
                if (!double.TryParse(Value, out double result))
                {
                    return defaultValue;
                }

                return result;
            }
        }
    }
}
