/*
 * Holds one predefined value for a user attribute, with its ID, the attribute ID, and a translated
 * text.
 */
namespace EvroLor.Utils.Data.BO
{
    public class UserAttributePredefinedCache
    {
        /// <summary>
        /// The spelling of this property name is part of its public name.
        /// </summary>
        public int userAttributePredefindedValueId { get; set; }
        public string predefinedValue { get; set; }
        public int userAttributeId { get; set; }
        public string translatedValue { get; set; }

        public override string ToString()
        {
            return string.Format("ID: {0} Name: {1}", userAttributePredefindedValueId, predefinedValue);
        }
    }
}
