namespace EvroLor.Utils
{
    /// <summary>
    /// Geschlecht eines Benutzers (Spalte genderValue: 'male'/'female')
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// UNDEFINED is the first member, so it is the value of default(Gender).
        /// </summary>
        UNDEFINED,
        MALE,
        FEMALE,
    }
}
