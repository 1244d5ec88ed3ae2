/*
 * Describes one change entry that ChangeLogManager.SaveChangeLog writes to the LogChange table.
 * The full constructor stamps ChangedTime with the current local time and its offset, and it
 * leaves OldValue null. Its defaults give no sub-type (ChangeLogSubTyp.Null), no context id, app
 * Suite, empty parameters and an empty comment. The empty constructor leaves every property at its
 * type default.
 */
using System;

namespace EvroLor.Utils.ChangeLog
{
    public class ChangeLog
    {
        #region PROPERTIES
        public int logId { get; set; }
        public ChangeLogApp App { get; set; }
        public ChangeLogTyp Typ { get; set; }
        public ChangeLogSubTyp SubTyp { get; set; }
        public ulong? ContextId { get; set; }
        public ChangeLogProperty Property { get; set; }
        public string Parameters { get; set; }
        /// <summary>
        /// OldValue and NewValue can hold any object that Json.NET can serialise, because
        /// SaveChangeLog stores them as JSON text.
        /// </summary>
        public object OldValue { get; set; }
        public object NewValue { get; set; }
        public ulong ChangedUserId { get; set; }
        public DateTimeOffset ChangedTime { get; set; }
        public string ChangedAdress { get; set; }
        public string Comment { get; set; }
        #endregion

        #region CONSTRUCTOR
        public ChangeLog(ChangeLogTyp typ, ChangeLogProperty property, object newValue, ulong changedUserId, string changedAdress, string parameters = "", ChangeLogSubTyp subTyp = ChangeLogSubTyp.Null, ulong? contextId = null, ChangeLogApp app = ChangeLogApp.Suite, string comment = "")
        {
            App = app;
            Typ = typ;
            SubTyp = subTyp;
            ContextId = contextId;
            Property = property;
            Parameters = parameters;
            NewValue = newValue;
            ChangedUserId = changedUserId;
            ChangedTime = DateTimeOffset.Now;
            ChangedAdress = changedAdress;
            Comment = comment;
        }

        public ChangeLog()
        {
        }
        #endregion
    }
}
