using System.Collections.Generic;

namespace EvroLor.UserManagement
{
    /// <summary>
    /// Attribut eines Benutzers mit seinem Wert
    /// </summary>
    public class UserAttribute
    {
        /// <summary>
        /// PossibleValues is not set here and stays null until assigned.
        /// </summary>
        public UserAttribute(int id, string name, string attribute, string value)
        {
            ID = id;
            Name = name;
            Attribute = attribute;
            Value = value;
        }

        public int ID { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// übersetzte Bezeichnung des Attributs
        /// </summary>
        public string Attribute { get; set; }

        public string Value { get; set; }

        /// <summary>
        /// vorgegebene Werte, falls das Attribut welche hat
        /// </summary>
        public UserAttributePredefinedValueList PossibleValues { get; set; }
    }

    /// <summary>
    /// Vorgegebener Wert eines Benutzerattributs
    /// </summary>
    public struct UserAttributePredefinedValue
    {
        /// <summary>
        /// This is a struct, so elements taken from a UserAttributePredefinedValueList are copies.
        /// To change an element, replace the whole element in the list.
        /// </summary>
        public int ID { get; set; }

        public string Value { get; set; }

        public string TranslatedValue { get; set; }
    }

    /// <summary>
    /// Liste der vorgegebenen Werte eines Benutzerattributs
    /// </summary>
    public class UserAttributePredefinedValueList : List<UserAttributePredefinedValue>
    {
    }
}
