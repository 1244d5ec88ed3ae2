/*
 * One static class per table holds its name in TableName and, for all but
 * SchemaPropertyPredefinedValue, the names of columns as string constants, so SQL can refer to
 * these tables and columns through the constants.
 */
namespace EvroLor.Utils.Data.DAL
{
    /// <summary>
    /// Namen von Tabellen und Spalten, die die Datenbank-Updates ergänzen
    /// </summary>
    public static class SchemaMessage
    {
        public const string TableName = "Message";
        /// <summary>
        /// Same name as the UserMessage.firstEntryId property.
        /// </summary>
        public const string firstEntryId = "firstEntryId";
    }

    public static class SchemaTimeTable
    {
        public const string TableName = "TimeTable";
        public const string isMehrArtbeit = "isMehrArtbeit";
    }

    public static class SchemaFingerClient
    {
        public const string TableName = "FingerClient";
        public const string isOnline = "isOnline";
    }

    public static class SchemaUser
    {
        /// <summary>
        /// User is a reserved word in T-SQL, so SQL built from this name must put it in brackets.
        /// </summary>
        public const string TableName = "User";
        public const string isoCardId = "isoCardId";
    }

    public static class SchemaProperty
    {
        public const string TableName = "Property";
        /// <summary>
        /// Together with geaendertUserID, these record which user created and which user last
        /// changed a row.
        /// </summary>
        public const string erstelltUserID = "erstelltUserID";
        public const string geaendertUserID = "geaendertUserID";
    }

    public static class SchemaPropertyPredefinedValue
    {
        public const string TableName = "PropertyPredefinedValue";
    }
}
