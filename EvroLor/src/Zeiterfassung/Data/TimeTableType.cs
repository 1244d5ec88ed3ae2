/*
 * Serializable time entry type with the same display and option fields as TimeTableProject, but
 * with non-nullable absence and custom flags. Two reserved IDs mark the check-in/check-out type
 * and the pause type. Equality compares IDs only.
 */
using System;
using System.Runtime.Serialization;

namespace Evrolor.Zeiterfassung.Data
{
    [Serializable]
    [DataContract]
    public class TimeTableType : IEquatable<TimeTableType>
    {
        /// <summary>
        /// Reserved IDs: 0 is check-in/check-out and 1 is pause. A default-constructed type has ID
        /// 0 and therefore counts as check-in/check-out.
        /// </summary>
        public const int CHECKIN_CHECKOUT_TYPE_VALUE = 0;
        public const int PAUSE_TYPE_VALUE = 1;
        [DataMember]
        public int ID
        {
            get { return _id; }
            set { _id = value; }
        }

        [DataMember]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        [DataMember]
        public bool IsAbsence
        {
            get { return _isAbscence; }
            set { _isAbscence = value; }
        }

        [DataMember]
        public bool IsOutOfOffice
        {
            get { return _isOutOfOffice; }
            set { _isOutOfOffice = value; }
        }
        /// <summary>
        /// Ist der Eintrag aktuell gültig? Wenn nicht, kann er nicht ausgewählt werden.
        /// </summary>
        [DataMember]
        public bool IsEnabled
        {
            get { return _isEnabled; }
            set { _isEnabled = value; }
        }

        [DataMember]
        public bool IsVisible
        {
            get { return _isVisible; }
            set { _isVisible = value; }
        }
        [DataMember]
        public bool IsCustom
        {
            get { return _isCustom; }
            set { _isCustom = value; }
        }
        [DataMember]
        public bool? SyncExchange
        {
            get { return _syncExchange; }
            set { _syncExchange = value; }
        }

        [DataMember]
        public bool? SendMail
        {
            get { return _sendMail; }
            set { _sendMail = value; }
        }

        [DataMember]
        public int? ForeColor
        {
            get { return _foreColor; }
            set { _foreColor = value; }
        }

        [DataMember]
        public int? BackColor
        {
            get { return _backColor; }
            set { _backColor = value; }
        }

        private int _id;
        private string _name;
        /// <summary>
        /// Defaults: not an absence, not out of office, enabled, visible and custom, so a new
        /// instance is selectable until changed.
        /// </summary>
        private bool _isAbscence = false;
        private bool _isOutOfOffice = false;
        private bool _isEnabled = true;
        private bool _isVisible = true;
        private bool _isCustom = true;
        private bool? _syncExchange;
        private bool? _sendMail;
        private int? _foreColor;
        private int? _backColor;

        public bool IsCheckInOut
        {
            get { return ID == CHECKIN_CHECKOUT_TYPE_VALUE; }
        }

        /// <summary>
        /// True only for ID 1; compare IsCheckInOut, which is true for ID 0.
        /// </summary>
        public bool IsPause
        {
            get { return ID == PAUSE_TYPE_VALUE; }
        }

        public override string ToString()
        {
            return _name;
        }

        /// <summary>
        /// Matches on ID alone, so two instances with ID 1 and different names are equal.
        /// Object.Equals, GetHashCode and == are not overridden: == compares references, and
        /// hash-based collections hash by reference.
        /// </summary>
        public bool Equals(TimeTableType other)
        {
            return other != null && ID == other.ID;
        }
    }
}
