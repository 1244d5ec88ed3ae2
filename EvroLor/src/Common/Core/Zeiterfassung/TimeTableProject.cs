/*
 * Serializable data record for a time-table project: an ID, a name, several flags and optional
 * colours, each a DataMember backed by a private field. Nullable flags keep a missing value
 * distinct from false. IsEmptyProject is derived from the ID, and ToString from the name.
 */
using System;
using System.Runtime.Serialization;
using Evrolor.Zeiterfassung.Data;

namespace Evrolor.Common.Core.Zeiterfassung
{
    [Serializable]
    [DataContract]
    public class TimeTableProject
    {
        [DataMember]
        public int ID { get { return _id; } set { this._id = value; } }

        [DataMember]
        public string Name { get { return _name; } set { this._name = value; } }

        /// <summary>
        /// IsAbsence, IsOutOfOffice and IsCustom are nullable here but plain bool in TimeTableType.
        /// </summary>
        [DataMember]
        public Nullable<bool> IsAbsence { get { return _isAbscence; } set { this._isAbscence = value; } }

        [DataMember]
        public Nullable<bool> IsOutOfOffice { get { return _isOutOfOffice; } set { this._isOutOfOffice = value; } }

        /// <summary>
        /// The backing field defaults to false, so a new project is disabled and, like IsVisible,
        /// stays that way until set.
        /// </summary>
        [DataMember]
        public bool IsEnabled
        {
            get { return _isEnabled; }
            set { this._isEnabled = value; }
        }

        [DataMember]
        public bool IsVisible
        {
            get { return _isVisible; }
            set { this._isVisible = value; }
        }

        [DataMember]
        public Nullable<bool> IsCustom { get { return _isCustom; } set { this._isCustom = value; } }

        [DataMember]
        public Nullable<bool> SyncExchange { get { return _syncExchange; } set { this._syncExchange = value; } }

        [DataMember]
        public Nullable<bool> SendMail { get { return _sendMail; } set { this._sendMail = value; } }

        [DataMember]
        public Nullable<int> ForeColor { get { return _foreColor; } set { this._foreColor = value; } }

        [DataMember]
        public Nullable<int> BackColor { get { return _backColor; } set { this._backColor = value; } }

        /// <summary>
        /// ID 0, the int default, marks an empty project, so a new instance is empty until ID is
        /// set. This property is not a DataMember, so it is recomputed from ID rather than
        /// serialized.
        /// </summary>
        public bool IsEmptyProject { get { return ID == 0; } }

        #region private fields

        private int _id;
        private string _name;
        private Nullable<bool> _isAbscence;
        private Nullable<bool> _isOutOfOffice;
        private bool _isEnabled;
        private bool _isVisible;
        private Nullable<bool> _isCustom;
        private Nullable<bool> _syncExchange;
        private Nullable<bool> _sendMail;
        private Nullable<int> _foreColor;
        private Nullable<int> _backColor;

        #endregion

        #region Methods

        /// <summary>
        /// Returns the name, or null when Name was never set.
        /// </summary>
        public override string ToString()
        {
            return _name;
        }

        #endregion
    }
}
