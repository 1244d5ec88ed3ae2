/*
 * Exercises the Contect data-access helpers against the fixture's database. It covers how errors
 * surface, how the catalog checks for tables, columns, procedures, views and rows answer, and
 * whether ExecuteNonQuery leaves a caller's connection in the state the flag describes.
 */
using System.Data;
using System.Data.SqlClient;
using EvroLor.Utils.Data.DAL;
using Xunit;

namespace EvroLor.Tests
{
    [Collection("Database")]
    public class ContectTests
    {
        [Fact]
        public void DatabaseErrorsArriveAsSqlException()
        {
            // OpenCommand lets the SqlException through to the caller, with the missing table
            // named in its message.
            var ex = Assert.Throws<SqlException>(() => Contect.OpenCommand("SELECT * FROM GibtEsNicht"));
            Assert.Contains("GibtEsNicht", ex.Message);
            // ExcuteScript reports an unknown script file with false instead of throwing.
            Assert.False(Contect.ExcuteScript("GibtEsNicht.sql"));
        }

        [Fact]
        public void CatalogChecksSeeWhatScriptsCreated()
        {
            Assert.True(Contect.ExistTable("LogData"));
            Assert.True(Contect.ExistColumn("LogData", "kontextSubTyp"));
            Assert.False(Contect.ExistColumn("LogData", "gibtEsNicht"));
            Assert.True(Contect.ExistStoredProcedure("SetGlobalParameter"));
            // A stored procedure's name is not reported as a view, so ExistView checks the kind of
            // object and not just the name.
            Assert.False(Contect.ExistView("SetGlobalParameter"));

            Contect.OpenCommand("CREATE TABLE [dbo].[Wegwerf]([name] [nvarchar](50) NOT NULL)");
            Contect.OpenCommand("INSERT INTO Wegwerf (name) VALUES ('da')");
            Assert.True(Contect.ExistRow("Wegwerf", "name", "da"));
            Assert.False(Contect.ExistRow("Wegwerf", "name", "weg"));
            Assert.True(Contect.DropTable("Wegwerf"));
            Assert.False(Contect.ExistTable("Wegwerf"));
            // Dropping a table that no longer exists still returns true.
            Assert.True(Contect.DropTable("Wegwerf"));
        }

        [Fact]
        public void PreparedCommandRunsOnOpenOrClosedConnection()
        {
            using (var connection = new SqlConnection(Contect.ConnectionString))
            {
                var cmd = new SqlCommand("UPDATE calculationWorks SET status = @STATUS WHERE userID = -1", connection);
                cmd.Parameters.Add("@STATUS", SqlDbType.Int).Value = 1;

                // userID = -1 matches no row, so 0 rows are affected. With false the connection is
                // left Closed afterwards; with true, after the test has opened it, it is left
                // Open.
                Assert.Equal(0, Contect.ExecuteNonQuery(cmd, false));
                Assert.Equal(ConnectionState.Closed, connection.State);
                connection.Open();
                Contect.ExecuteNonQuery(cmd, true);
                Assert.Equal(ConnectionState.Open, connection.State);
            }
        }
    }
}
