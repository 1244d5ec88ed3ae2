/*
 * Serializable description of a project that time can be booked on: id, name, absence and
 * out-of-office flags, availability, Exchange sync and mail options, and colors. The nullable
 * flags separate never-set from false. An ID of 0 marks the empty project.
 */
using System;
using System.Runtime.Serialization;

namespace Evrolor.Zeiterfassung.Data
{
    /// <summary>
    /// With DataContract, the serializer writes only DataMember properties, so IsEmptyProject is
    /// not sent. Binary serialization through Serializable writes the private fields instead.
    /// </summary>
    [Serializable]
    [DataContract]
    public class TimeTableProject
    {
        [DataMember]
        public int ID
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// Anzeigename des Projekts
        /// </summary>
        [DataMember]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Ist Abwesend? NULL wenn noch nie gesetzt wurde
        /// </summary>
        [DataMember]
        public bool? IsAbsence
        {
            get { return _isAbscence; }
            set { _isAbscence = value; }
        }

        /// <summary>
        /// Ist ausserhalb des Buereau? NULL wenn noch nie gesetzt wurde
        /// </summary>
        [DataMember]
        public bool? IsOutOfOffice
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
        public bool? IsCustom
        {
            get { return _isCustom; }
            set { _isCustom = value; }
        }

        /// <summary>
        /// Nullable like the other option flags; null means never set rather than off.
        /// </summary>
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
        private bool? _isAbscence = null;
        private bool? _isOutOfOffice = null;
        /// <summary>
        /// These have no initializer, so a new project starts disabled and hidden until set.
        /// TimeTableType starts both as true.
        /// </summary>
        private bool _isEnabled;
        private bool _isVisible;
        private bool? _isCustom;
        private bool? _syncExchange;
        private bool? _sendMail;
        private int? _foreColor;
        private int? _backColor;

        /// <summary>
        /// True for a default-constructed instance, since ID starts at 0.
        /// </summary>
        public bool IsEmptyProject
        {
            get { return ID == 0; }
        }

        /// <summary>
        /// Returns the raw name, or null if Name was never assigned.
        /// </summary>
        public override string ToString()
        {
            return _name;
        }
    }
}
