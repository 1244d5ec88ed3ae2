/*
 * Writes the second to fifth deputies of a calendar entry back to its CalendarEntry row, leaving
 * the entry's other columns untouched.
 */
using EvroLor.Utils.Data.DAL;
using System;
using System.Data;
using System.Data.SqlClient;

namespace EvroLor.Utils.Data.BL
{
    public static class CalendarEntryManager
    {
        public static void SaveOtherDeputys(CalendarEntry calEntry)
        {
            string sqlCommand = "UPDATE CalendarEntry SET deputy2Id = @DEPUTY_2_ID, deputy3Id = @DEPUTY_3_ID, deputy4Id = @DEPUTY_4_ID, deputy5Id = @DEPUTY_5_ID WHERE calendarEntryID = @ENTRY_ID";

            SqlCommand commandUpdate = new SqlCommand();
            commandUpdate.CommandTimeout = 300;
            SqlConnection connection = new SqlConnection(Contect.ConnectionString);
            try
            {
                commandUpdate.Connection = connection;
                commandUpdate.CommandText = sqlCommand;
                // The row is found by calEntry.ID; if no row matches, the UPDATE changes nothing
                // and no error is raised.
                commandUpdate.Parameters.Add("@ENTRY_ID", SqlDbType.BigInt).Value = calEntry.ID;

                // A missing deputy is stored as NULL, which clears any id previously saved in that
                // column.
                if (calEntry.Deputy2 != null)
                    commandUpdate.Parameters.Add("@DEPUTY_2_ID", SqlDbType.BigInt).Value = calEntry.Deputy2.ID;
                else
                    commandUpdate.Parameters.Add("@DEPUTY_2_ID", SqlDbType.BigInt).Value = System.DBNull.Value;

                if (calEntry.Deputy3 != null)
                    commandUpdate.Parameters.Add("@DEPUTY_3_ID", SqlDbType.BigInt).Value = calEntry.Deputy3.ID;
                else
                    commandUpdate.Parameters.Add("@DEPUTY_3_ID", SqlDbType.BigInt).Value = System.DBNull.Value;

                if (calEntry.Deputy4 != null)
                    commandUpdate.Parameters.Add("@DEPUTY_4_ID", SqlDbType.BigInt).Value = calEntry.Deputy4.ID;
                else
                    commandUpdate.Parameters.Add("@DEPUTY_4_ID", SqlDbType.BigInt).Value = System.DBNull.Value;

                if (calEntry.Deputy5 != null)
                    commandUpdate.Parameters.Add("@DEPUTY_5_ID", SqlDbType.BigInt).Value = calEntry.Deputy5.ID;
                else
                    commandUpdate.Parameters.Add("@DEPUTY_5_ID", SqlDbType.BigInt).Value = System.DBNull.Value;

                connection.Open();
                commandUpdate.ExecuteNonQuery();

            }
            catch (Exception ex1)
            {
                // Failures are logged through AppLogManager and then rethrown, so callers still
                // see the exception; the connection is closed in finally either way.
                AppLogManager.Error(ex1);
                throw ex1;
            }
            finally
            {
                connection.Close();
            }

        }

    }
}
