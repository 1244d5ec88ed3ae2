/*
 * Holds one attribute value for a user, with the attribute ID and name, a locked flag, the count
 * of predefined values, and the translated value.
 */
using System;

namespace EvroLor.Utils.Data.BO
{
    public class UserAttributeCache
    {
        public ulong userID { get; set; }
        public int userAttributeID { get; set; }
        public bool locked { get; set; }
        public string userAttributeName { get; set; }
        public string userAttribute { get; set; }
        /// <summary>
        /// The attribute's number of predefined values.
        /// </summary>
        public int predefinedCount { get; set; }
        public string value { get; set; }
        public string translatedValue { get; set; }

        public override String ToString()
        {
            // The translated value and name are left out of this text.
            return String.Format("userID: {0} AttributeID: {1} userAttribute: {2} value: {3}", userID, userAttributeID,
                userAttribute, value);
        }
    }
}
