/*
 * Pairs a display name with a connection string for a database.
 */
namespace EvroLor.Common.Core
{
    public class DBConnection
    {
        public string Name { get; set; }
        public string ConnectionString { get; set; }
    }
}
