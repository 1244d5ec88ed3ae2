/*
 * Writes ChangeLog objects as rows of the LogChange table. SaveChangeLog opens its own connection
 * and maps each property to a typed parameter. It turns OldValue and NewValue into JSON through
 * GetJsonString and closes the connection in finally. A failure is logged through AppLogManager
 * and not rethrown, so the caller cannot tell whether the row was written.
 */
using EvroLor.Utils.Data.BL;
using EvroLor.Utils.Data.DAL;
using Newtonsoft.Json;
using System;
using System.Data;
using System.Data.SqlClient;

namespace EvroLor.Utils.ChangeLog
{
    public static class ChangeLogManager
    {
        #region DATA
        private const string SQL_INSERT_CHANGE_LOG = @"INSERT INTO [LogChange] (app, typ, subTyp, contextId, property, parameters, oldValue, newValue, changedUserId, changedTime, changedAdress, comment) VALUES (@APP, @TYP, @SUB_TYP, @CONTEXT_ID, @PROPERTY, @PARAMETERS, @OLD_VALUE, @NEW_VALUE, @CHANGED_USER_ID, @CHANGED_TIME, @CHANGED_ADRESS, @COMMENT)"; 
        #endregion

        #region METHODS 
        public static void SaveChangeLog(ChangeLog log)
        {          
            // Declared outside try so that finally can still close it if building the command
            // throws.
            SqlConnection SqlCon = null;
            try
            {
                SqlCon = new SqlConnection(Contect.ConnectionString);
                SqlCommand cmd = new SqlCommand();
                cmd.CommandTimeout = 300;
                cmd.Connection = SqlCon;

                cmd.CommandText = SQL_INSERT_CHANGE_LOG;
                cmd.Parameters.Add("@APP", SqlDbType.Int).Value = (int)log.App;
                cmd.Parameters.Add("@TYP", SqlDbType.Int).Value = (int)log.Typ;

                // The Null sub-type is stored as a database NULL. Every other sub-type is stored
                // as its integer value, for example UrlaubsDaten as 1 and All as 999.
                if (log.SubTyp == ChangeLogSubTyp.Null)
                {
                    cmd.Parameters.Add("@SUB_TYP", SqlDbType.Int).Value = DBNull.Value;
                }
                else
                {
                    cmd.Parameters.Add("@SUB_TYP", SqlDbType.Int).Value = (int)log.SubTyp;
                }
                if (log.ContextId==null)
                {
                    cmd.Parameters.Add("@CONTEXT_ID", SqlDbType.BigInt).Value = DBNull.Value;
                }
                else
                {
                    // The ulong is cast to long because a BigInt parameter carries a signed 64-bit
                    // value.
                    cmd.Parameters.Add("@CONTEXT_ID", SqlDbType.BigInt).Value = (long)log.ContextId.Value;
                }
                cmd.Parameters.Add("@PROPERTY", SqlDbType.NVarChar).Value = log.Property;
                cmd.Parameters.Add("@PARAMETERS", SqlDbType.NVarChar).Value = log.Parameters;
                // A null OldValue is stored as a database NULL; any other value is serialised to
                // JSON.
                if (log.OldValue == null)
                {
                    cmd.Parameters.Add("@OLD_VALUE", SqlDbType.BigInt).Value = DBNull.Value;
                }
                else
                {
                    cmd.Parameters.Add("@OLD_VALUE", SqlDbType.NVarChar).Value = GetJsonString(log.OldValue);
                }
                // NewValue is always serialised, so a null NewValue is stored as the JSON text
                // null rather than a database NULL.
                cmd.Parameters.Add("@NEW_VALUE", SqlDbType.NVarChar).Value = GetJsonString(log.NewValue);
                cmd.Parameters.Add("@CHANGED_USER_ID", SqlDbType.BigInt).Value = (long)log.ChangedUserId;
                // Sent as DateTimeOffset, so the stored time keeps the offset in which it was
                // taken.
                cmd.Parameters.Add("@CHANGED_TIME", SqlDbType.DateTimeOffset).Value = log.ChangedTime;
                cmd.Parameters.Add("@CHANGED_ADRESS", SqlDbType.NVarChar).Value = log.ChangedAdress;
                cmd.Parameters.Add("@COMMENT", SqlDbType.NVarChar).Value = log.Comment;

                SqlCon.Open();
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                AppLogManager.Error(ex);
            }
            finally
            {
                if (SqlCon != null)
                {
                    SqlCon.Close();
                }
            }
        }
        #endregion

        #region PRIVATE METHODS

        /// <summary>
        /// Serialises obj with Json.NET and leaves out properties whose value is null. For example,
        /// an object with Name "x" and Code null becomes {"Name":"x"}. If serialisation throws, the
        /// exception is discarded and an empty string is returned.
        /// </summary>
        private static string GetJsonString( object obj)
        {
            try
            {
                 return JsonConvert.SerializeObject(obj, new JsonSerializerSettings
                {
                    NullValueHandling = NullValueHandling.Ignore,
                });
            }
            catch{ }
            return "";
        }
        #endregion
    }
}
