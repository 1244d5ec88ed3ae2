/*
 * Reads and deletes rows of the calculationWorks table through the Contect data-access helper.
 * GetAllCalculationWorks turns the rows with one status into CalculationWork objects but leaves
 * out every row of type NichtAbgeschlMonate. If it saw any such row, it then calls DeleteTyp to
 * remove that whole type from the table. DeleteTyp and AllDelete build delete commands with a
 * 300-second timeout. All three methods log a failure through AppLogManager and the console and
 * then rethrow it.
 */
using EvroLor.Utils.Data.BL;
using EvroLor.Utils.Data.DAL;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace EvroLor.Utils.Calculation
{
    public static class CalculationManager
    {
        #region DATA
        /// <summary>
        /// {0} is filled by string.Format with the integer value of a CalculationWorkStatus, so
        /// InProgress gives "WHERE status = 1".
        /// </summary>
        private static string SQL_SELECT_CALCULATIONWORKS_ALL = "SELECT workId, userID, calculationTyp, status, start FROM calculationWorks WHERE status = {0}";
        private static string SQL_DELETE_TYP = "DELETE FROM calculationWorks WHERE calculationTyp = @TYP";
        private static string SQL_DELETE_ALL = "DELETE FROM calculationWorks";

        #endregion

        #region GET 

        public static List<CalculationWork> GetAllCalculationWorks(CalculationWorkStatus status)
        {
            List<CalculationWork> workList = new List<CalculationWork>();
            try
            {
                var reader = Contect.OpenCommand(string.Format(SQL_SELECT_CALCULATIONWORKS_ALL, (int)status)).CreateDataReader();
                bool deleteZeBerechnung = false;

                if (reader.HasRows)
                {
                    while (reader.Read())
                    {
                        // Rows of this type are never returned. One such row is enough to trigger
                        // the delete after the loop, so the table changes only once reading has
                        // finished.
                        if ((int)reader["calculationTyp"] == (int)CalculationTyp.NichtAbgeschlMonate)
                        {
                            deleteZeBerechnung = true;
                        }
                        else
                        {
                            CalculationWork work = new CalculationWork();
                            // The value is unboxed as long first and then cast, because a boxed
                            // long cannot be unboxed straight to ulong.
                            work.workId = (ulong)(long)reader["workId"];
                            work.typ = (int)reader["calculationTyp"];
                            // A database NULL in start becomes null instead of failing the
                            // DateTime cast.
                            if (reader["start"] != DBNull.Value)
                            {
                                work.start = (DateTime)reader["start"];
                            }
                            else
                            {
                                work.start = null;
                            }
                            work.userid = (ulong)(long)reader["userID"];
                            // Taken from the argument rather than the row; the WHERE filter makes
                            // the two equal.
                            work.status = status;
                            workList.Add(work);
                        }
                    }
                }
                if (deleteZeBerechnung)
                {
                    // Removes every NichtAbgeschlMonate row whatever its status, not only rows
                    // with the requested status.
                    DeleteTyp((int)CalculationTyp.NichtAbgeschlMonate);
                }
            }

            catch (Exception ex)
            {
                AppLogManager.Error(ex);
                Console.WriteLine("CalculationManager.GetAllCalculationWorks: {0}", ex.Message);
                // throw; keeps the original stack trace, so the caller gets the same exception
                // after it has been logged.
                throw;
            }
            return workList;
        }

        /// <summary>
        /// Deletes all calculationWorks rows whose calculationTyp equals typ, passing typ as an Int
        /// parameter. It returns true whenever it returns at all, because every failure is
        /// rethrown.
        /// </summary>
        public static bool DeleteTyp(int typ)
        {
            bool result = true;

            try
            {
                SqlCommand cmdDelete = new SqlCommand();

                // 300 seconds replaces the 30-second default timeout of SqlCommand, so a large
                // delete has time to finish.
                cmdDelete.CommandTimeout = 300;
                cmdDelete.Connection = new SqlConnection(Contect.ConnectionString);
                cmdDelete.CommandText = SQL_DELETE_TYP;
                cmdDelete.Parameters.Add("@TYP", SqlDbType.Int).Value = typ;

                Contect.ExecuteNonQuery(cmdDelete, true);

            }
            catch (Exception ex)
            {
                AppLogManager.Error(ex);
                Console.WriteLine("CalculationManager.DeleteTyp: {0}", ex.Message);
                throw;
            }
            return result;
        }

        /// <summary>
        /// Empties the whole calculationWorks table with no filter. Like DeleteTyp, it either
        /// returns true or throws.
        /// </summary>
        public static bool AllDelete()
        {
            bool result = true;

            try
            {
                SqlCommand cmdDelete = new SqlCommand();

                cmdDelete.CommandTimeout = 300;
                cmdDelete.Connection = new SqlConnection(Contect.ConnectionString);
                cmdDelete.CommandText = SQL_DELETE_ALL;

                Contect.ExecuteNonQuery(cmdDelete, true);

            }
            catch (Exception ex)
            {
                AppLogManager.Error(ex);
                Console.WriteLine("CalculationManager.DeleteTyp: {0}", ex.Message);
                throw;
            }
            return result;
        }
        #endregion
    }
}
