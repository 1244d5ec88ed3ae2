/*
 * Wraps the application's queries on users, work days, vacation limits, calendar entries, overtime
 * and messages in static methods. Each method opens its own SqlConnection from
 * Contect.ConnectionString, runs one command and closes the connection in a finally block. Most
 * methods read their SQL text from a .sql file through GetMetaQuery, while the vacation-limit
 * methods and the cancellation insert use inline SQL. Query methods mostly return a DataTable
 * filled through Load, and write methods return the scalar ID the script yields or return nothing.
 * No state is shared between calls; most methods log SqlException through AppLogManager and
 * swallow it, but GetExpiryDate and GetUserYearList log and rethrow.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using EvroLor.Utils.Data.DAL;

namespace EvroLor.Utils.Data.BL
{
    /// <summary>
    /// Klasse zum Laden der Daten für den Meta-Designer
    /// </summary>
    public class StoredProceduresManager
    {
        /// <summary>
        /// lädt die abzufragende Query (falls vorhanden) aus eiem SQL-Skript
        /// </summary>
        /// <returns>die abzufragende Query</returns>
        private static string GetMetaQuery(string sqlName, string ordner = "SqlScripts")
        {
            // Stays empty unless a script file is found and read, so every failure path below
            // hands the empty string back to the calling method.
            string query = "";

            string path = AppDomain.CurrentDomain.BaseDirectory;
            try
            {
				// für Tast suche den Scripts-Ordner auf der Server bereiche (wichtig vor allem für Master Tool)
		        if (System.Diagnostics.Debugger.IsAttached)
                {
                    // With a debugger attached, the base directory is cut down to its first two
                    // backslash-separated segments plus EvroLor. Example: C:\work\bin\Debug\
                    // splits into C:, work, bin, Debug and an empty tail, which gives
                    // C:\work\EvroLor\. A base path with fewer than two segments makes
                    // splittedPath[1] throw IndexOutOfRangeException; the general catch below logs
                    // it and the query stays empty.
                    var splittedPath = path.Split('\\');
                    path = splittedPath[0] + "\\" + splittedPath[1] + "\\EvroLor\\";
                }

				// an dieser Stelle muss AppDomain verwendet werden
				// da beim Aufrufen der Methode aus der Metadaten-Umgebung
				// der aktuelle Pfad anders ist 
				path = Path.Combine(path, ordner, sqlName);
				// The file text is trimmed, so leading or trailing whitespace and blank lines in
				// the script never reach SqlCommand.
				if (File.Exists(path))
					query = File.ReadAllText(path).Trim();
				else
				{
					// The second attempt rebuilds the path from the unmodified base directory.
					// Under the debugger, a script missing from the rewritten folder is therefore
					// still found in the output folder. Without a debugger, this repeats the same
					// path as the first attempt.
					path = AppDomain.CurrentDomain.BaseDirectory;
					path = Path.Combine(path, ordner, sqlName);
					// The missing path is logged only when both attempts fail. The method still
					// returns normally, with an empty query.
					if (File.Exists(path))
						query = File.ReadAllText(path).Trim();
					else
						AppLogManager.Error("'" + path + "'...nicht gefunden!");
				}
			}
            catch (SqlException sqlEx)
            {
                var msg = "GetMetaQuery(), error.a, path=" + path;
                AppLogManager.Error(sqlEx, msg);
            }
            catch (Exception ex)
            {
                // Catches I/O and access errors from ReadAllText and the index error from the
                // debugger rewrite. The logged path is whichever candidate was current when the
                // failure happened.
                string msg = "GetMetaQuery(), error.b, path =" + path;
                AppLogManager.Error(ex, msg);
            }
            // Callers pass this text straight to SqlCommand, so the script's parameter names must
            // match the names each method binds.
            return query;
        }

        /// <summary>
        /// Alle Informationen zu den Arbeitstagen eines Benutzers laden
        /// </summary>
        public static DataTable GetUserWorkDays(ulong userId)
        {
            // Created before the try, so the SqlException branch returns a table with no rows and
            // no columns rather than null.
            DataTable result = new DataTable();
            // Each method builds its own connection. The finally block closes it on every exit,
            // including the return statements inside try and catch.
            SqlConnection conn = new SqlConnection(Contect.ConnectionString);
            try
            {
                var query = GetMetaQuery("GetUserWorkDays.sql");

                // CommandTimeout is measured in seconds. The script may run up to five minutes
                // before the command gives up with a SqlException.
                var cmd = new SqlCommand(query, conn) { CommandTimeout = 300 };
                cmd.Parameters.Add("@userID", SqlDbType.BigInt).Value = userId;

                conn.Open();
                var sqlReader = cmd.ExecuteReader();

                // The result columns come from whatever the script selects; nothing here checks
                // the column names or types.
                result.Load(sqlReader);
                return result;
            }
            catch (SqlException sqlEx)
            {
                AppLogManager.Error(sqlEx);
                return result;
            }
            finally
            {
                conn.Close();
            }
        }

        /// <summary>
        /// Neue Planzeit erstellen oder vorhandener Eintrag ändern
        /// </summary>
        public static void SetUserWorkDay(ulong userId, WorkDay workDay)
        {
            SqlConnection conn = new SqlConnection(Contect.ConnectionString);
            try
            {
                var query = GetMetaQuery("SetUserWorkDay.sql");

                // The insert-or-update decision is made inside SetUserWorkDay.sql; this method
                // only binds the four values.
                var cmd = new SqlCommand(query, conn) { CommandTimeout = 300 };
                cmd.Parameters.Add("@userID", SqlDbType.BigInt).Value = userId;
                // WeekDay is bound as TinyInt, and WorkTime and AbzugProzent as Int. No range
                // check happens here, so WorkDay's values are sent as they are.
                cmd.Parameters.Add("@weekDay", SqlDbType.TinyInt).Value = workDay.WeekDay;
                cmd.Parameters.Add("@workTime", SqlDbType.Int).Value = workDay.WorkTime;
                cmd.Parameters.Add("@abzugProzent", SqlDbType.Int).Value = workDay.AbzugProzent;


                conn.Open();
                // No result is read, and a SqlException is only logged, so the method returns
                // normally in both cases.
                cmd.ExecuteNonQuery();
            }
            catch (SqlException sqlEx)
            {
                AppLogManager.Error(sqlEx);
            }
            finally
            {
                conn.Close();
            }
        }

        /// <summary>
        /// Zugewiesene Planzeiten löschen
        /// </summary>
        public static void DeleteUserWorkDays(ulong userId)
        {
            SqlConnection conn = new SqlConnection(Contect.ConnectionString);
            try
            {
                // Removes the work days through DeleteUserWorkDays.sql, keyed only by the user ID.
                var query = GetMetaQuery("DeleteUserWorkDays.sql");
                var cmd = new SqlCommand(query, conn) { CommandTimeout = 300 };
                cmd.Parameters.Add("@userID", SqlDbType.BigInt).Value = userId;


                conn.Open();
                // As with SetUserWorkDay, the number of affected rows is not examined.
                cmd.ExecuteNonQuery();
            }
            catch (SqlException sqlEx)
            {
                AppLogManager.Error(sqlEx);
            }
            finally
            {
                conn.Close();
            }
        }


        /// <summary>
        /// Neuen Benutzer erstellen oder vorhandenen Benutzer aktualisieren
        /// </summary>
        public static ulong SetUser(AbsenceUser usr, string ePassword, bool appVisible, ulong depID, bool userDefinedApproval, bool substitutionRequired, bool istUrlaubsTeilAbtug)
        {
            // start feeds the elapsed times that are logged at the beginning and the end of the
            // method.
            var start = DateTime.Now;
            // errorTrace gains one letter after each step: b before loading the script, c after
            // it, d once the command exists, e after the parameters, f after Open, g after
            // ExecuteScalar, h when an ID is converted, and i at the end. The trace logged on
            // SqlException therefore shows how far execution got. Example: a failing Open leaves
            // it at abcde.
            string errorTrace = "a";
            string msg = "StoredProceduresManager.SetUser() Start";
            // The first figure is the milliseconds since start, about zero at this point. The
            // second is the time since AppLogManager.timeSTamp.
            msg += string.Format(", dauert {0} / {1}", Math.Round((DateTime.Now - start).TotalMilliseconds), Math.Round((DateTime.Now - AppLogManager.timeSTamp).TotalMilliseconds));
            AppLogManager.Extended(msg);
            // Only the password length is logged, not its value. ePassword and usr are
            // dereferenced here, outside the try, so a null for either throws
            // NullReferenceException straight to the caller.
            msg = string.Format("{0}, id={1}, ePassword.Length={2}, appVisible={3}, depID={4}, userDefinedApproval={5}, substitutionRequired={6}",
                                usr.UserFullName, usr.ID, ePassword.Length, appVisible, depID, userDefinedApproval, substitutionRequired);
            AppLogManager.Extended(msg);
            // Likewise, only the length of the connection string is written to the log.
            msg = string.Format(" istUrlaubsTeilAbtug={0}, ConnectionString.Length={1}", istUrlaubsTeilAbtug, Contect.ConnectionString.Length);
            AppLogManager.Extended(msg);
            ulong newUserID = 0;
            SqlConnection conn = new SqlConnection(Contect.ConnectionString);
            try
            {
                
                errorTrace += "b";
                var query = GetMetaQuery("SetUser.sql");

                errorTrace += "c";

                // The full script text is logged at the extended level on every call.
                msg = "query=" + query;
                AppLogManager.Extended(msg);



                var cmd = new SqlCommand(query, conn) { CommandTimeout = 300 };
                errorTrace += "d";

                // usr.ID tells SetUser.sql which user to update; the script decides how an ID that
                // does not exist yet is treated.
                cmd.Parameters.Add("@userID", SqlDbType.BigInt).Value = usr.ID;
                cmd.Parameters.Add("@surname", SqlDbType.NVarChar).Value = usr.SurName;
                cmd.Parameters.Add("@firstname", SqlDbType.NVarChar).Value = usr.FirstName;
                cmd.Parameters.Add("@middlename", SqlDbType.NVarChar).Value = usr.MiddleName;
                cmd.Parameters.Add("@birthday", SqlDbType.DateTime).Value = usr.Birthday;
                cmd.Parameters.Add("@loginName", SqlDbType.NVarChar).Value = usr.LoginName;
                cmd.Parameters.Add("@loginPassword", SqlDbType.NVarChar).Value = ePassword;
                cmd.Parameters.Add("@entryDate", SqlDbType.DateTime).Value = usr.EntryDate;
                cmd.Parameters.Add("@retirementDate", SqlDbType.DateTime).Value = usr.RetirementDate;
                cmd.Parameters.Add("@appVisible", SqlDbType.Bit).Value = appVisible;
                cmd.Parameters.Add("@defaultDeputyID", SqlDbType.BigInt).Value = depID;
                cmd.Parameters.Add("@userDefinedApproval", SqlDbType.Bit).Value = userDefinedApproval;
                cmd.Parameters.Add("@entryApprovalCount", SqlDbType.Int).Value = usr.EntryApprovalCount;
                // @exclusionUserID is always sent as 0 from this method.
                cmd.Parameters.Add("@exclusionUserID", SqlDbType.BigInt).Value = 0;
                cmd.Parameters.Add("@SubstitutionRequired", SqlDbType.Bit).Value = substitutionRequired;
                cmd.Parameters.Add("@TeilAbzug", SqlDbType.Bit).Value = istUrlaubsTeilAbtug;
                cmd.Parameters.Add("@memo", SqlDbType.NVarChar).Value = usr.Memo;

                errorTrace += "e";

                conn.Open();

                errorTrace += "f";

                // ExecuteScalar returns the first column of the first row the script produces, or
                // null when it produces no rows.
                object res = cmd.ExecuteScalar();

                errorTrace += "g";

                // A null result passes this check, and Convert.ToInt64(null) returns 0. A script
                // that returns no rows therefore also ends with newUserID 0, the same as DBNull or
                // a caught SqlException.
                if (res != DBNull.Value)
                {
                    errorTrace += "h";
                    // Convert.ToInt64 accepts an int, bigint or decimal scalar alike, so the
                    // script may return the identity in any of these types.
                    newUserID = (ulong)Convert.ToInt64(res);
                }

                errorTrace += "i";
            }
            catch (SqlException sqlEx)
            {
                // Only SqlException is caught here. Any other exception type propagates to the
                // caller after the finally block has closed the connection.
                msg = "error trace=" + errorTrace;
                AppLogManager.Error(sqlEx, msg);

            }
            finally
            {
                errorTrace += "j";

                conn.Close();
            }

            // The end log repeats both elapsed times, which now cover the whole method including
            // the database round trip.
            msg = "StoredProceduresManager.SetUser() End";
            msg += string.Format(", dauert {0} / {1}", Math.Round((DateTime.Now - start).TotalMilliseconds), Math.Round((DateTime.Now - AppLogManager.timeSTamp).TotalMilliseconds));
            AppLogManager.Extended(msg);

            // 0 means no ID came back. usr.ID itself is not updated by this method.
            return newUserID;
        }

        /// <summary>
        /// Einen Benutzer laden
        /// </summary>
        /// <param name="userId">ID des Benutzers</param>
        /// <param name="language">Sprache die geladen wird</param>
        /// <param name="unitUserTypeID">Benutzer Level</param>
        public static DataTable GetUser(ulong userId, string language, string unitUserTypeID = "NORMAL")
        {
            // Empty on SqlException, as in the other DataTable methods.
            DataTable result = new DataTable();
            SqlConnection conn = new SqlConnection(Contect.ConnectionString);
            try
            {
                var query = GetMetaQuery("GetUser.sql");
                var cmd = new SqlCommand(query, conn) { CommandTimeout = 300 };
                cmd.Parameters.Add("@userID", SqlDbType.BigInt).Value = userId;
                cmd.Parameters.Add("@lang", SqlDbType.NVarChar).Value = language;
                // unitUserTypeID defaults to NORMAL and is bound as VarChar, while the language is
                // NVarChar.
                cmd.Parameters.Add("@unitUserTypeID", SqlDbType.VarChar).Value = unitUserTypeID;

                conn.Open();
                var sqlReader = cmd.ExecuteReader();

                result.Load(sqlReader);

                return result;
            }
            catch (SqlException sqlEx)
            {
                AppLogManager.Error(sqlEx);
                return result;
            }
            finally
            {
                conn.Close();
            }
        }

        /// <summary>
        /// Alle Benutzer laden
        /// </summary>
        /// <param name="language">Sprache die geladen wird</param>
        /// <param name="orgUnitId">falls >= 0 wird die Liste auf eine Abteilung begrenzt</param>
        /// <param name="unitUserLevelID">Benutzer Level</param>
        public static DataTable GetUserList(string language, int orgUnitId, int unitUserLevelID, string unitUserTypeID = "NORMAL", int appVisible = 1)
        {
            DataTable result = new DataTable();
            SqlConnection conn = new SqlConnection(Contect.ConnectionString);
            try
            {
                var query = GetMetaQuery("GetUserList.sql");
                var cmd = new SqlCommand(query, conn) { CommandTimeout = 300 };
                cmd.Parameters.Add("@lang", SqlDbType.NVarChar).Value = language;
                // orgUnitId is an int but is bound as BigInt. Negative values go through
                // unchanged, and any filtering by department happens in the script.
                cmd.Parameters.Add("@organisationalUnitID", SqlDbType.BigInt).Value = orgUnitId;
                cmd.Parameters.Add("@unitUserLevelID", SqlDbType.Int).Value = unitUserLevelID;
                cmd.Parameters.Add("@unitUserTypeID", SqlDbType.VarChar).Value = unitUserTypeID;
                // appVisible defaults to 1 and is passed as an Int, not a Bit, so the script
                // receives the number exactly as given.
                cmd.Parameters.Add("@appVisible", SqlDbType.Int).Value = appVisible;

                conn.Open();
                var sqlReader = cmd.ExecuteReader();

                result.Load(sqlReader);
                return result;
            }
            catch (SqlException sqlEx)
            {
                AppLogManager.Error(sqlEx);
                return result;
            }
            finally
            {
                conn.Close();
            }
        }

        /// <summary>
        /// Alle Benutzer laden, die dem Suchbegriff "searchTerm" am nächsten liegen.
        /// </summary>
        /// <param name="language">Sprache</param>
        /// <param name="orgUnitId">falls >= 0 wird die Liste auf eine Abteilung begrenzt</param>
        /// <param name="unitUserLevelID">Benutzer Level</param>
        /// <param name="searchTerm">Teil eines Benutzernamens</param>
        public static DataTable GetUserListByName(string language, int orgUnitId, int unitUserLevelID, string searchTerm, string unitUserTypeID, int appVisible)
        {
            DataTable result = new DataTable();
            SqlConnection conn = new SqlConnection(Contect.ConnectionString);
            try
            {
                var query = GetMetaQuery("GetUserListByName.sql");
                var cmd = new SqlCommand(query, conn) { CommandTimeout = 300 };
                cmd.Parameters.Add("@lang", SqlDbType.NVarChar).Value = language;
                cmd.Parameters.Add("@organisationalUnitID", SqlDbType.BigInt).Value = orgUnitId;
                cmd.Parameters.Add("@unitUserLevelID", SqlDbType.Int).Value = unitUserLevelID;
                // searchTerm is sent unchanged. Any wildcard or closeness matching is done by
                // GetUserListByName.sql, not in C#.
                cmd.Parameters.Add("@searchTerm", SqlDbType.VarChar).Value = searchTerm;
                cmd.Parameters.Add("@unitUserTypeID", SqlDbType.VarChar).Value = unitUserTypeID;
                cmd.Parameters.Add("@appVisible", SqlDbType.Int).Value = appVisible;

                conn.Open();
                var sqlReader = cmd.ExecuteReader();

                result.Load(sqlReader);
                return result;
            }
            catch (SqlException sqlEx)
            {
                AppLogManager.Error(sqlEx);
                return result;
            }
            finally
            {
                conn.Close();
            }
        }

        /// <summary>
        /// Setzt die Urlaubsverfallsdaten für einen User für ein Jahr, falls nicht vorhanden an diesem Jahr, wird in der Tabelle vacationLimit eingetragen
        /// </summary>
        /// <param name="userId">Systemschlüssel des Benutzers</param>
        /// <param name="year">gewünschtes Jahr</param>
        /// <param name="vacationExpiryDate">eintragendes Verfallsdatum</param>
        /// <returns>null: falls Fehler aufgetreten ist, true oder false, je nachdem ob bearbeitet werden konnte. false nur falls Fehler aufgetreten ist.</returns>
        public static bool? SetVacationExpiryDate(ulong userId, int year, DateTime? vacationExpiryDate)
        {
            // The outcome of the first step decides whether the second step writes anything.
            bool exists = false;
            SqlConnection conn = new SqlConnection(Contect.ConnectionString);
            try
            {
                // Only HasRows is used from this existence check; the selected columns are
                // ignored.
                var query = "SELECT * FROM VacationLimit WHERE userID = @userID AND vacationYear = @year";
                var cmd = new SqlCommand(query, conn) { CommandTimeout = 300 };
                cmd.Parameters.Add("@userID", SqlDbType.BigInt).Value = userId;
                cmd.Parameters.Add("@year", SqlDbType.Int).Value = year;
                conn.Open();
                if (cmd.ExecuteReader().HasRows)
                {
                    exists = true;
                }
            }
            catch (Exception ex)
            {
                // Any exception during the check, not only SqlException, yields null.
                AppLogManager.Error(ex);
                return null;
            }
            finally
            {
                conn.Close();
            }
            // The second connection is created only after the first has been closed, so the two
            // steps never hold connections at the same time and run as separate commands.
            SqlConnection conn2 = new SqlConnection(Contect.ConnectionString);
            try
            {
                // Only the existing-row case writes, using SetVacationExpiryDate.sql.
                if (exists)
                {
                    var query = GetMetaQuery("SetVacationExpiryDate.sql");

                    var cmd = new SqlCommand(query, conn2) { CommandTimeout = 300 };
                    cmd.Parameters.Add("@userID", SqlDbType.BigInt).Value = userId;
                    cmd.Parameters.Add("@year", SqlDbType.Int).Value = year;
                    conn2.Open();
                    // Parameters may be added after Open, because they are only read at
                    // ExecuteNonQuery. A null date becomes DBNull, so the script receives SQL
                    // NULL.
                    if (vacationExpiryDate.HasValue)
                    {
                        cmd.Parameters.Add("@expiryDate", SqlDbType.DateTime).Value = vacationExpiryDate.Value;
                    }
                    else
                    {
                        cmd.Parameters.Add("@expiryDate", SqlDbType.DateTime).Value = DBNull.Value;
                    }
                    cmd.ExecuteNonQuery();
                }
                else
                {
                    // With no row for this user and year, nothing is written and null is returned.
                    // This is the same value as a failed check.
                    return null;
                }
            }
            catch (SqlException sqlEx)
            {
                // A failure in the write step returns false, which is distinct from the null of
                // the check step.
                AppLogManager.Error(sqlEx);
                return false;
            }
            finally
            {
                conn2.Close();
            }
            // Returns true only after ExecuteNonQuery ran without SqlException. The number of rows
            // affected is not examined.
            return true;
        }

        /// <summary>
        /// Sucht das Standard Urlaubsverfallsdatum jenes Users welcher UserId entspricht.
        /// In der Datenbank, ist das Standard Urlaubsverfallsdatum das Tupel in der Tabelle per Nutzer pro Jahr (Jahr = 1900). 
        /// </summary>
        /// <param name="userId">Der Datenbank ID des Nutzers</param>
        /// <returns>falls kein Standard Urlaubsverfallsdatum vorhanden ist, null</returns>
        public static DateTime? GetDefaultVacationExpiryDate(ulong userId)
        {
            // Year 1900 marks the per-user default row. GetUserYearList leaves it out through its
            // 1901–2199 range.
            return GetExpiryDate(userId, 1900);
        }

        /// <summary>
        /// Sucht und gibt die Urlaubsverfallsdatum jenes Nutzers mit der eingegebenen Id, wärend des eingegebenen Jahres
        /// </summary>
        /// <param name="userId">Der Datenbank ID des Nutzers</param>
        /// <param name="year">Gewünschtes Jahr</param>
        /// <returns>falls kein Standard Urlaubsverfallsdatum für das gewünschte Jahr vorhanden, null</returns>
        public static DateTime? GetExpiryDate(ulong userId, int year)
        {
            // Stays null when no row matches the user and year.
            DateTime? result = null;
            SqlConnection conn = new SqlConnection(Contect.ConnectionString);
            try
            {
                var query = "SELECT vacationExpiryDate FROM vacationLimit WHERE userID = @userID AND vacationYear = @year";
                var cmd = new SqlCommand(query, conn) { CommandTimeout = 300 };
                cmd.Parameters.Add("@userID", SqlDbType.BigInt).Value = userId;
                cmd.Parameters.Add("@year", SqlDbType.Int).Value = year;
                conn.Open();
                var sqlReader = cmd.ExecuteReader();
                // Only the first row is read, because the break ends the loop after one
                // assignment. If duplicate user/year rows exist, the first one the server returns
                // is used, and the query gives no ordering.
                if (sqlReader.HasRows)
                {
                    while (sqlReader.Read())
                    {
                        // The column value is converted through the ToDateTimeOrNull extension
                        // before it is returned.
                        result = sqlReader["vacationExpiryDate"].ToDateTimeOrNull();
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Unlike most methods here, the error is logged and then rethrown. Callers,
                // including GetDefaultVacationExpiryDate, therefore see the exception.
                AppLogManager.Error(ex);
                throw;
            }
            finally
            {
                conn.Close();
            }
            return result;
        }


        /// <summary>
        /// Gibt alle Jahre zurück, für die ein Urlaubslimit des Benutzers vorhanden ist
        /// </summary>
        /// <param name="userId">Systemschlüssel des Benutzers</param>
        public static List<int> GetUserYearList(ulong userId)
        {
            // BETWEEN includes both ends, so years 1901 and 2199 are kept and the 1900 default row
            // is excluded. DISTINCT and ORDER BY make the list unique and ascending. Example: rows
            // for 1900, 1950, 1950 and 2100 give [1950, 2100].
            var query = "SELECT DISTINCT vacationYear FROM VacationLimit WHERE vacationYear BETWEEN 1901 AND 2199 AND userID = @userID ORDER BY vacationYear ASC";
            List<int> result = new List<int>();
            SqlConnection conn = new SqlConnection(Contect.ConnectionString);
            try
            {
                var cmd = new SqlCommand(query, conn) { CommandTimeout = 300 };
                cmd.Parameters.Add("@userID", SqlDbType.BigInt).Value = userId;
                conn.Open();
                var sqlReader = cmd.ExecuteReader();
                if (sqlReader.HasRows)
                {
                    while (sqlReader.Read())
                    {
                        // The unboxing cast requires the column to arrive as a SQL int. Any other
                        // numeric type throws InvalidCastException, which is logged and rethrown
                        // below.
                        result.Add((int)sqlReader["vacationYear"]);
                    }
                }
                return result;
            }
            catch (Exception ex)
            {
                // The exception is rethrown, so an empty list only means there were no rows, not
                // that an error occurred.
                AppLogManager.Error(ex);
                throw;
            }
            finally
            {
                conn.Close();
            }
        }

        /// <summary>
        /// Alle Kalendereintragstypen laden
        /// </summary>
        /// <param name="language">Sprache in der die Beschreibungen geliefert werden sollen</param>
        public static DataTable GetCalendarEntryTypes(string language = "de")
        {
            // language defaults to de when the caller gives none.
            DataTable result = new DataTable();
            SqlConnection conn = new SqlConnection(Contect.ConnectionString);
            try
            {
                var query = GetMetaQuery("GetCalendarEntryTypes.sql");
                var cmd = new SqlCommand(query, conn);
                cmd.Parameters.Add("@lang", SqlDbType.NVarChar).Value = language;
                // The timeout is set after construction but before execution, with the same effect
                // as the initializer form used elsewhere.
                cmd.CommandTimeout = 300;

                conn.Open();
                var sqlReader = cmd.ExecuteReader();

                result.Load(sqlReader);
                return result;
            }
            catch (SqlException sqlEx)
            {
                AppLogManager.Error(sqlEx);
                return result;
            }
            finally
            {
                conn.Close();
            }
        }

        /// <summary>
        /// Stellt einen Kalendereintrag als storniert dar
        /// </summary>
        public static bool CancelCalendarEntry(ulong loggedUserId, ulong calEntryId)
        {
            bool result = false;
            // A cancellation is recorded by inserting a change row for the entry. The
            // CalendarEntry row itself is not altered or deleted.
            var query = "INSERT INTO CalendarEntryChange (changerUserID, calendarEntryID, changeDateTime, " +
                        "calendarEntryChangeTypeID) " +
                        "VALUES (@LOGGED_USER, @ENTRY_ID, @TIME_STAMP, @CHANGE_TYPE_ID)";
            SqlConnection conn = new SqlConnection(Contect.ConnectionString);
            try
            {
                var cmd = new SqlCommand(query, conn) { CommandTimeout = 300 };

                cmd.Parameters.Add("@LOGGED_USER", SqlDbType.BigInt).Value = loggedUserId;
                cmd.Parameters.Add("@ENTRY_ID", SqlDbType.BigInt).Value = calEntryId;
                // The timestamp is the application's local time from DateTime.Now, not a clock on
                // the database side.
                cmd.Parameters.Add("@TIME_STAMP", SqlDbType.DateTime).Value = DateTime.Now;
                // The change type is the fixed key CANCELATION, bound as VarChar.
                cmd.Parameters.Add("@CHANGE_TYPE_ID", SqlDbType.VarChar).Value = "CANCELATION";


                conn.Open();
                cmd.ExecuteNonQuery();
                // Set only after the insert has run, so false means the SqlException branch was
                // taken.
                result = true;
            }
            catch (SqlException sqlEx)
            {
                AppLogManager.Error(sqlEx);
            }
            finally
            {
                conn.Close();
            }
            return result;
        }

        /// <summary>
        /// Neuen Eintrag erstellen oder vorhandenen ändern (Update)
        /// </summary>
        public static ulong SetCalendarEntry(ulong loggedUserId, CalendarEntry calEntry, string calEntryChange, string comment)
        {
            ulong newId = 0;
            SqlConnection conn = new SqlConnection(Contect.ConnectionString);
            try
            {
                // visible is always true, so every entry saved through this method is stored as
                // visible.
                bool visible = true;

                var query = GetMetaQuery("SetCalendarEntry.sql");

                var cmd = new SqlCommand(query, conn);
                cmd.CommandTimeout = 300;

                // calEntry.ID tells the script which entry to update; SetCalendarEntry.sql decides
                // what a given ID value means.
                cmd.Parameters.Add("@calendarEntryID", SqlDbType.BigInt).Value = calEntry.ID;
                // calEntry.User, Type, Deputy and EntryDayTime are dereferenced without null
                // checks. A null one throws NullReferenceException, which is not a SqlException
                // and so reaches the caller after the connection is closed.
                cmd.Parameters.Add("@userID", SqlDbType.BigInt).Value = calEntry.User.ID;
                cmd.Parameters.Add("@entryStart", SqlDbType.DateTime).Value = calEntry.EntryStart;
                cmd.Parameters.Add("@entryEnd", SqlDbType.DateTime).Value = calEntry.EntryEnd;
                cmd.Parameters.Add("@caption", SqlDbType.NVarChar).Value = calEntry.Caption;
                cmd.Parameters.Add("@calendarEntryTypeID", SqlDbType.Int).Value = calEntry.Type.ID;
                cmd.Parameters.Add("@visible", SqlDbType.Bit).Value = visible;
                cmd.Parameters.Add("@changerUserID", SqlDbType.BigInt).Value = loggedUserId;
                cmd.Parameters.Add("@calendarEntryChangeTypeID", SqlDbType.VarChar).Value = calEntryChange;
                cmd.Parameters.Add("@deputyID", SqlDbType.Int).Value = calEntry.Deputy.ID;
                cmd.Parameters.Add("@calendarEntryDayTimeID", SqlDbType.VarChar).Value = calEntry.EntryDayTime.ID;
                // The overtime value comes from calEntry.GetOverTimeRichtigWerte and is bound as
                // an Int.
                cmd.Parameters.Add("@overTimeMinutes", SqlDbType.Int).Value = calEntry.GetOverTimeRichtigWerte();
                // A null comment is sent as DBNull. A parameter whose Value is null would count as
                // not supplied, whereas DBNull gives the script SQL NULL.
                if (comment != null)
                {
                    cmd.Parameters.Add("@comment", SqlDbType.NVarChar).Value = comment;
                }
                else
                {
                    cmd.Parameters.Add("@comment", SqlDbType.NVarChar).Value = DBNull.Value;
                }

                cmd.Parameters.Add("@approveCount", SqlDbType.Int).Value = calEntry.ApproveCount;
                // The two half-day flags are sent as 1 or 0 in Int parameters rather than as Bit.
                cmd.Parameters.Add("@StartNachmittag", SqlDbType.Int).Value = calEntry.StartNachmittag ? 1 : 0;
                cmd.Parameters.Add("@EndVormittag", SqlDbType.Int).Value = calEntry.EndVormittag ? 1 : 0;
                cmd.Parameters.Add("@groupId", SqlDbType.Int).Value = calEntry.GroupId;
                // IstOverTimeCustom, by contrast, is bound as Bit directly from the bool.
                cmd.Parameters.Add("@isOverTimeCustom", SqlDbType.Bit).Value = calEntry.IstOverTimeCustom;

                conn.Open();
                object res = cmd.ExecuteScalar();
                // The conversion works as in SetUser: DBNull leaves newId at 0, a null result from
                // a script with no rows converts to 0, and any other scalar becomes the entry ID.
                if (res != DBNull.Value)
                {
                    newId = (ulong)Convert.ToInt64(res);
                }
            }
            catch (SqlException sqlEx)
            {
                AppLogManager.Error(sqlEx);

            }
            finally
            {
                conn.Close();
            }
            // 0 signals that no ID came back, including after a logged SqlException.
            return newId;
        }

        /// <summary>
        /// Lädt die Daten eines Kalendereintrags
        /// </summary>
        /// <param name="language">Sprache in der die Beschreibungen geliefert werden sollen</param>
        /// <param name="calEntryID">Systemschlüssel des Eintrags</param>
        public static DataTable GetCalendarEntryByID(string language, ulong calEntryID)
        {
            DataTable result = new DataTable();
            SqlConnection conn = new SqlConnection(Contect.ConnectionString);
            try
            {
                var query = GetMetaQuery("GetCalendarEntryByID.sql");

                var cmd = new SqlCommand(query, conn) { CommandTimeout = 300 };
                cmd.Parameters.Add("@lang", SqlDbType.NVarChar).Value = language;
                // The entry ID is bound as BigInt and the language as NVarChar, for
                // GetCalendarEntryByID.sql to look up the single entry.
                cmd.Parameters.Add("@calendarEntryID", SqlDbType.BigInt).Value = calEntryID;

                conn.Open();
                var sqlReader = cmd.ExecuteReader();

                result.Load(sqlReader);
                return result;
            }
            catch (SqlException sqlEx)
            {
                AppLogManager.Error(sqlEx);
                return result;
            }
            finally
            {
                conn.Close();
            }
        }

        /// <summary>
        /// Alle Kalendereintrage dedr mit @userIDs angegebenen Benutzer innerhalb des angegebenen Zeitraums laden
        /// </summary>
        /// <param name="language">Sprache in der die Beschreibungen geliefert werden sollen</param>
        /// <param name="userIDs">Systemschlüsselliste d. Benutzers</param>
        /// <param name="startDate">Anfangsdatum d. Zeitintervals</param>
        /// <param name="endDate">Endedatum d. Zeitintervals</param>
        /// <param name="loadInvisibles">true wenn auch Unsichtbare zurückgegeben werden sollen</param>
        public static DataTable GetCalendarEntriesOfUsers(string language, string userIDs, DateTime startDate, DateTime endDate, bool loadInvisibles)
        {
            DataTable result = new DataTable();
            SqlConnection conn = new SqlConnection(Contect.ConnectionString);
            try
            {
                var query = GetMetaQuery("GetCalendarEntriesOfUsers.sql");
                var cmd = new SqlCommand(query, conn) { CommandTimeout = 300 };
                cmd.Parameters.Add("@lang", SqlDbType.NVarChar).Value = language;
                // userIDs is a single NVarChar string that holds several IDs. Splitting it is left
                // to the script, so its format must match what GetCalendarEntriesOfUsers.sql
                // expects.
                cmd.Parameters.Add("@userIDs", SqlDbType.NVarChar).Value = userIDs;
                cmd.Parameters.Add("@startDate", SqlDbType.DateTime).Value = startDate;
                cmd.Parameters.Add("@endDate", SqlDbType.DateTime).Value = endDate;
                // The script decides from @getInvisible whether hidden entries are included; no
                // filtering happens in C#.
                cmd.Parameters.Add("@getInvisible", SqlDbType.Bit).Value = loadInvisibles;


                conn.Open();
                var sqlReader = cmd.ExecuteReader();

                result.Load(sqlReader);
                return result;
            }
            catch (SqlException sqlEx)
            {
                AppLogManager.Error(sqlEx);
                return result;
            }
            finally
            {
                conn.Close();
            }
        }

        /// <summary>
        /// Alle Kalendereintrage der mit @deputyIDs angegebenen Vertreter, innerhalb des angegebenen Zeitraums laden
        /// </summary>
        /// <param name="language">Sprache in der die Beschreibungen geliefert werden sollen</param>
        /// <param name="deputyIDs">Systemschlüsselliste d. Vertreter</param>
        /// <param name="startDate">Anfangsdatum d. Zeitintervals</param>
        /// <param name="endDate">Endedatum d. Zeitintervals</param>
        /// <param name="loadInvisibles">true wenn auch Unsichtbare zurückgegeben werden sollen</param>
        public static DataTable GetCalendarEntriesOfDeputies(string language, string deputyIDs, DateTime startDate, DateTime endDate, bool loadInvisibles = true)
        {
            DataTable result = new DataTable();
            SqlConnection conn = new SqlConnection(Contect.ConnectionString);
            try
            {
                var query = GetMetaQuery("GetCalendarEntriesOfDeputies.sql");
                var cmd = new SqlCommand(query, conn) { CommandTimeout = 300 };
                cmd.Parameters.Add("@lang", SqlDbType.NVarChar).Value = language;
                // deputyIDs is likewise one string list, interpreted by
                // GetCalendarEntriesOfDeputies.sql. loadInvisibles defaults to true here.
                cmd.Parameters.Add("@deputyIDs", SqlDbType.NVarChar).Value = deputyIDs;
                cmd.Parameters.Add("@startDate", SqlDbType.DateTime).Value = startDate;
                cmd.Parameters.Add("@endDate", SqlDbType.DateTime).Value = endDate;
                cmd.Parameters.Add("@getInvisible", SqlDbType.Bit).Value = loadInvisibles;

                conn.Open();
                var sqlReader = cmd.ExecuteReader();

                result.Load(sqlReader);
                return result;
            }
            catch (SqlException sqlEx)
            {
                AppLogManager.Error(sqlEx);
                return result;
            }
            finally
            {
                conn.Close();
            }
        }

        /// <summary>
        /// Alle Überstundeneinträge jenes Benutzers mit der übergebenen Id innerhalb des angegebenen Zeitraums und der Sprache laden
        /// </summary>
        /// <param name="language">Sprache in die übersetzt werden sollen</param>
        /// <param name="userId">Systemschlüssel des Benutzers</param>
        /// <param name="startDate">Anfangsdatum d. Zeitintervals</param>
        /// <param name="endDate">Endedatum d. Zeitintervals</param>
        /// <returns>eine DataTable</returns>
        public static DataTable GetOvertimeEntriesOfUser(string language, ulong userId, DateTime startDate, DateTime endDate)
        {
            DataTable result = new DataTable();
            SqlConnection conn = new SqlConnection(Contect.ConnectionString);
            try
            {
                var query = GetMetaQuery("GetOvertimeEntriesOfUser.sql");
                var cmd = new SqlCommand(query, conn) { CommandTimeout = 300 };
                cmd.Parameters.Add("@lang", SqlDbType.NVarChar).Value = language;
                cmd.Parameters.Add("@userID", SqlDbType.BigInt).Value = userId;
                // This script takes its range as @start and @end, so the names bound here must
                // stay in step with GetOvertimeEntriesOfUser.sql.
                cmd.Parameters.Add("@start", SqlDbType.DateTime).Value = startDate;
                cmd.Parameters.Add("@end", SqlDbType.DateTime).Value = endDate;

                conn.Open();
                var sqlReader = cmd.ExecuteReader();

                result.Load(sqlReader);
                return result;
            }
            catch (SqlException sqlEx)
            {
                AppLogManager.Error(sqlEx);
                return result;
            }
            finally
            {
                conn.Close();
            }
        }

        /// <summary>
        /// Alle Überstundeneinträge jenes angegebenen Benutzers innerhalb des angegebenen Zeitraums und der Sprache laden
        /// </summary>
        /// <param name="language">Sprache in die übersetzt werden sollen</param>
        /// <param name="userIDs">Systemschlüssel der Benutzers</param>
        /// <param name="startDate">Anfangsdatum d. Zeitintervals</param>
        /// <param name="endDate">Endedatum d. Zeitintervals</param>
        /// <returns>eine DataTable</returns>
        public static DataTable GetOvertimeEntriesOfUsers(string language, string userIDs, DateTime startDate, DateTime endDate)
        {
            DataTable result = new DataTable();
            SqlConnection conn = new SqlConnection(Contect.ConnectionString);
            try
            {
                var query = GetMetaQuery("GetOvertimeEntriesOfUsers.sql");
                var cmd = new SqlCommand(query, conn) { CommandTimeout = 300 };
                cmd.Parameters.Add("@lang", SqlDbType.NVarChar).Value = language;
                // Same parameters as GetOvertimeEntriesOfUser, except that several users are
                // passed as one NVarChar string instead of a single BigInt.
                cmd.Parameters.Add("@userIDs", SqlDbType.NVarChar).Value = userIDs;
                cmd.Parameters.Add("@start", SqlDbType.DateTime).Value = startDate;
                cmd.Parameters.Add("@end", SqlDbType.DateTime).Value = endDate;

                conn.Open();
                var sqlReader = cmd.ExecuteReader();

                result.Load(sqlReader);
                return result;
            }
            catch (SqlException sqlEx)
            {
                AppLogManager.Error(sqlEx);
                return result;
            }
            finally
            {
                conn.Close();
            }
        }

        /// <summary>
        /// Alle Kalendereinträge der angegebenen Benutzer innerhalb des angegebenen Zeitraums laden, jedoch alle rechtlos angezeigte Einträge eines jeden Urlaubtyps des Angemeldeten Benutzers (vom Datenbank geholte) ausschließen
        /// </summary>
        /// <param name="language">Sprache in der die Beschreibungen geliefert werden sollen</param>
        /// <param name="userIDs">Systemschlüsselliste d. Benutzer</param>
        /// <param name="startDate">Anfangsdatum d. Zeitintervals</param>
        /// <param name="endDate">Endedatum d. Zeitintervals</param>
        /// <param name="loggedUserId">Systemschlüssel d. am System angemeldeten Benutzers</param>
        /// <param name="loadInvisibles">true wenn auch Unsichtbare zurückgegeben werden sollen</param>
        /// <returns>eine DataTable</returns>
        public static DataTable GetEntriesForCurrentView(string language, string userIDs, DateTime startDate, DateTime endDate, ulong loggedUserId, bool loadInvisibles)
        {
            DataTable result = new DataTable();
            SqlConnection conn = new SqlConnection(Contect.ConnectionString);
            try
            {
                var query = GetMetaQuery("GetEntriesForCurrentView.sql");
                var cmd = new SqlCommand(query, conn) { CommandTimeout = 300 };
                cmd.Parameters.Add("@lang", SqlDbType.NVarChar).Value = language;
                cmd.Parameters.Add("@userIDs", SqlDbType.NVarChar).Value = userIDs;
                cmd.Parameters.Add("@startDate", SqlDbType.DateTime).Value = startDate;
                cmd.Parameters.Add("@endDate", SqlDbType.DateTime).Value = endDate;
                // The logged-in user's ID is passed to the script as @logUserID. Any filtering by
                // that user is done inside GetEntriesForCurrentView.sql.
                cmd.Parameters.Add("@logUserID", SqlDbType.BigInt).Value = loggedUserId;
                cmd.Parameters.Add("@getInvisible", SqlDbType.Bit).Value = loadInvisibles;

                conn.Open();
                var sqlReader = cmd.ExecuteReader();

                result.Load(sqlReader);
                return result;
            }
            catch (SqlException sqlEx)
            {
                AppLogManager.Error(sqlEx);
                return result;
            }
            finally
            {
                conn.Close();
            }
        }

        /// <summary>
        /// Alle Kalendereinträge der angegebenen Benutzer innerhalb des angegebenen Zeitraums laden, jedoch alle rechtlos angezeigte Einträge eines jeden Urlaubtyps des Angemeldeten Benutzers (vom Datenbank geholte) ausschließen
        /// </summary>
        /// <param name="language">Sprache in der die Beschreibungen geliefert werden sollen</param>
        /// <param name="startDate">Anfangsdatum d. Zeitintervals</param>
        /// <param name="endDate">Endedatum d. Zeitintervals</param>
        /// <param name="loadInvisibles">true wenn auch Unsichtbare zurückgegeben werden sollen</param>
        public static DataTable GetEntriesForCurrentViewForAllUsers(string language, DateTime startDate, DateTime endDate, bool loadInvisibles)
        {
            DataTable result = new DataTable();
            SqlConnection conn = new SqlConnection(Contect.ConnectionString);
            try
            {
                // The script name must match the file on disk character for character. Otherwise
                // GetMetaQuery finds no file and returns an empty query.
                var query = GetMetaQuery("GetEntriesForCurrenViewFolAllUsers.sql");
                var cmd = new SqlCommand(query, conn) { CommandTimeout = 300 };
                cmd.Parameters.Add("@lang", SqlDbType.NVarChar).Value = language;
                cmd.Parameters.Add("@startDate", SqlDbType.DateTime).Value = startDate;
                cmd.Parameters.Add("@endDate", SqlDbType.DateTime).Value = endDate;
                // No user list is bound here; the range and the visibility flag are the only
                // filters passed to the script.
                cmd.Parameters.Add("@getInvisible", SqlDbType.Bit).Value = loadInvisibles;

                conn.Open();
                var sqlReader = cmd.ExecuteReader();

                result.Load(sqlReader);
                return result;
            }
            catch (SqlException sqlEx)
            {
                AppLogManager.Error(sqlEx);
                return result;
            }
            finally
            {
                conn.Close();
            }
        }


        /// <summary>
        /// Neuen manuellen Überstundeneintrag erstellen oder vorhandenen ändern (Update)
        /// </summary>
        public static ulong SetManualOverTimeEntry(ulong loggedUserId, CalendarEntry calEntry, bool overTimeMade, string calEntryChange)
        {
            ulong newId = 0;
            SqlConnection conn = new SqlConnection(Contect.ConnectionString);
            try
            {
                var query = GetMetaQuery("SetManualOverTimeEntry.sql");

                var cmd = new SqlCommand(query, conn) { CommandTimeout = 300 };
                // As in SetCalendarEntry, calEntry.ID and calEntry.User are read without null
                // checks, and the script decides between insert and update.
                cmd.Parameters.Add("@calendarEntryID", SqlDbType.BigInt).Value = calEntry.ID;
                cmd.Parameters.Add("@userID", SqlDbType.BigInt).Value = calEntry.User.ID;
                cmd.Parameters.Add("@entryDateStart", SqlDbType.DateTime).Value = calEntry.EntryStart;
                cmd.Parameters.Add("@entryDateEnd", SqlDbType.DateTime).Value = calEntry.EntryEnd;
                // The bool overTimeMade is bound to an Int parameter, and ADO.NET converts true
                // and false to 1 and 0.
                cmd.Parameters.Add("@overTimeMade", SqlDbType.Int).Value = overTimeMade;
                // Here GetOverTimeRichtigWerte is bound as Float, whereas SetCalendarEntry sends
                // the same value as Int.
                cmd.Parameters.Add("@overTimeMinutes", SqlDbType.Float).Value = calEntry.GetOverTimeRichtigWerte();
                cmd.Parameters.Add("@changerUserID", SqlDbType.BigInt).Value = loggedUserId;
                cmd.Parameters.Add("@calendarEntryChangeTypeID", SqlDbType.VarChar).Value = calEntryChange;
                cmd.Parameters.Add("@comment", SqlDbType.NVarChar).Value = calEntry.Comment;

                conn.Open();
                object res = cmd.ExecuteScalar();
                // A DBNull result leaves newId at 0. Otherwise the scalar is converted exactly as
                // in SetCalendarEntry.
                if (res != DBNull.Value)
                {
                    newId = (ulong)Convert.ToInt64(res);

                }
            }
            catch (SqlException sqlEx)
            {
                AppLogManager.Error(sqlEx);
            }
            finally
            {
                conn.Close();
            }
            return newId;
        }

        /// <summary>
        /// Sucht alle Datennamen heraus, zu welcher ein Verwandschaft besteht, u.z. zu Benutzer
        /// </summary>
        public static DataTable GetUserHasDateList()
        {
            DataTable result = new DataTable();
            SqlConnection conn = new SqlConnection(Contect.ConnectionString);
            try
            {
                // No parameters are bound, so GetUserHasDateList.sql must not reference any.
                var query = GetMetaQuery("GetUserHasDateList.sql");
                var cmd = new SqlCommand(query, conn);
                cmd.CommandTimeout = 300;

                conn.Open();
                var sqlReader = cmd.ExecuteReader();

                result.Load(sqlReader);
                return result;
            }
            catch (SqlException sqlEx)
            {
                AppLogManager.Error(sqlEx);
                return result;
            }
            finally
            {
                conn.Close();
            }
        }

        /// <summary>
        /// Sucht alle Datennamen heraus
        /// </summary>
        public static DataTable GetDateList()
        {
            DataTable result = new DataTable();
            SqlConnection conn = new SqlConnection(Contect.ConnectionString);
            try
            {
                // Also runs without parameters and returns whatever GetDateList.sql selects.
                var query = GetMetaQuery("GetDateList.sql");
                var cmd = new SqlCommand(query, conn);
                cmd.CommandTimeout = 300;

                conn.Open();
                var sqlReader = cmd.ExecuteReader();

                result.Load(sqlReader);
                return result;
            }
            catch (SqlException sqlEx)
            {
                AppLogManager.Error(sqlEx);
                return result;
            }
            finally
            {
                conn.Close();
            }
        }

        /// <summary>
        /// Sucht alle Daten heraus welche die Ausgefüllt ist
        /// </summary>
        public static DataTable GetCalendarDateByID(ulong calendarDateID)
        {
            DataTable result = new DataTable();
            SqlConnection conn = new SqlConnection(Contect.ConnectionString);
            try
            {
                var query = GetMetaQuery("GetCalendarDateByID.sql");

                var cmd = new SqlCommand(query, conn) { CommandTimeout = 300 };
                // Bound as @searchDateID, the parameter name GetCalendarDateByID.sql expects for
                // the ID.
                cmd.Parameters.Add("@searchDateID", SqlDbType.BigInt).Value = calendarDateID;

                conn.Open();
                var sqlReader = cmd.ExecuteReader();

                result.Load(sqlReader);
                return result;
            }
            catch (SqlException sqlEx)
            {
                AppLogManager.Error(sqlEx);
                return result;
            }
            finally
            {
                conn.Close();
            }
        }

        /// <summary>
        /// Nachricht speichern
        /// </summary>
        public static void SetUserMailMessage(ref UserMessage msg)
        {
            SqlConnection conn = new SqlConnection(Contect.ConnectionString);
            try
            {
                // Defaults for a message that is not tied to a calendar entry: entry ID 0 and no
                // action links, whatever msg.ShowActionLinks holds.
                ulong calEntryId = 0;
                bool showActionLinks = false;
                if (msg.CalEntry != null)
                {
                    calEntryId = msg.CalEntry.ID;
                    showActionLinks = msg.ShowActionLinks;
                }
                // Read once, so the date stored in the database and the MsgDate set on the message
                // below are identical.
                DateTime dtNow = DateTime.Now;

                var query = GetMetaQuery("SetUserMailMessage.sql");

                var cmd = new SqlCommand(query, conn) { CommandTimeout = 300 };
                cmd.Parameters.Add("@messageID", SqlDbType.BigInt).Value = msg.ID;
                // msg.FromUser and msg.ToUser are dereferenced without checks. A null one throws
                // NullReferenceException, which the SqlException catch does not handle.
                cmd.Parameters.Add("@fromUserID", SqlDbType.BigInt).Value = msg.FromUser.ID;
                cmd.Parameters.Add("@toUserID", SqlDbType.BigInt).Value = msg.ToUser.ID;
                cmd.Parameters.Add("@msgDate", SqlDbType.DateTime).Value = dtNow;
                cmd.Parameters.Add("@msgSubject", SqlDbType.NVarChar).Value = msg.Subject;
                // The body is bound as NText, the legacy large-text type.
                cmd.Parameters.Add("@msgBody", SqlDbType.NText).Value = msg.Body;
                cmd.Parameters.Add("@calendarEntryID", SqlDbType.BigInt).Value = calEntryId;
                cmd.Parameters.Add("@showActionLinks", SqlDbType.Bit).Value = showActionLinks;
                cmd.Parameters.Add("@firstEntryId", SqlDbType.BigInt).Value = msg.firstEntryId;


                conn.Open();
                object res = cmd.ExecuteScalar();
                if (res != DBNull.Value)
                {
                    // ID and MsgDate are written back only when the result is not DBNull, and the
                    // ref parameter carries them back to the caller's variable. A null result from
                    // a script with no rows converts to 0 and is written as well.
                    msg.ID = (ulong)Convert.ToInt64(res);
                    msg.MsgDate = dtNow;
                }
            }
            catch (SqlException sqlEx)
            {
                // On SqlException, msg keeps its previous ID and date.
                AppLogManager.Error(sqlEx);
            }
            finally
            {
                conn.Close();
            }
        }

        /// <summary>
        /// Alle Organisationseinheiten eines Benutzers laden
        /// </summary>
        public static DataTable GetOrganisationalUnitListOfUser(string language, ulong userId)
        {
            DataTable result = new DataTable();
            SqlConnection conn = new SqlConnection(Contect.ConnectionString);
            try
            {
                var query = GetMetaQuery("GetOrganisationalUnitListOfUser.sql");
                var cmd = new SqlCommand(query, conn) { CommandTimeout = 300 };
                // The user ID is bound as BigInt and the language as NVarChar for
                // GetOrganisationalUnitListOfUser.sql; an empty table comes back on SqlException.
                cmd.Parameters.Add("@userID", SqlDbType.BigInt).Value = userId;
                cmd.Parameters.Add("@lang", SqlDbType.NVarChar).Value = language;

                conn.Open();
                var sqlReader = cmd.ExecuteReader();

                result.Load(sqlReader);
                return result;
            }
            catch (SqlException sqlEx)
            {
                AppLogManager.Error(sqlEx);
                return result;
            }
            finally
            {
                conn.Close();
            }
        }
    }
}
