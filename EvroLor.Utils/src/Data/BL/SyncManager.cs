/*
 * Keeps change-tracking and scheduling data in SQL Server and lets callers poll it. SyncManager
 * stamps a SyncTimeStamps row per user, type and optional subtype whenever something changes, and
 * GetAllSyncObjects later returns the rows newer than the previous pass that found any. All of
 * those stamps come from GetSQLTime, which aligns the local clock to the server's and reuses the
 * measured offset, held in DBCache, for two minutes. The same class inserts and updates SyncJobs
 * rows. Three small static helpers read TimeTable entries, read and write TimeSetting rows through
 * a one-context cache, and forward user attribute calls to UserAttributeManager.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Evrolor.Common;
using EvroLor.Utils.SyncService;
using EvroLor.Utils.Data.DAL;
using EvroLor.Utils.Data.BO;

namespace EvroLor.Utils.Data.BL
{
    /// <summary>
    /// Klasse um SyncObject zu verwalten
    /// </summary>
    public class SyncManager
    {

        /// <summary>
        /// Lower bound for the next SyncTimeStamps poll. Starting at 1900-01-01 makes the first
        /// GetAllSyncObjects call return every row. After that it only changes in two ways: it is
        /// set to the SQL time taken before a pass that found rows, or SetLastSyncTimeCalendarEntry
        /// sets it.
        /// </summary>
        private static DateTime lastSyncTime_CalendarEntry = new DateTime(1900, 1, 1);

        /// <summary>
        /// Copy of the bound used by the most recent GetAllSyncObjects call, taken before that call
        /// advances it. GetCalendarEntryId_AfterTime falls back to it when given no timestamp, so
        /// calendar changes are looked up over the same window as the sync rows just returned.
        /// Until GetAllSyncObjects has run, it holds default(DateTime).
        /// </summary>
        private static DateTime timeStamp_CalendarEntry;

        /// <summary>
        /// Moves the poll bound to the current server-aligned time, so rows stamped up to now are
        /// not returned by the next GetAllSyncObjects call.
        /// </summary>
        public static void SetLastSyncTimeCalendarEntry()
        {
            lastSyncTime_CalendarEntry = GetSQLTime().DateTime;
        }

        /// <summary>
        /// How long a measured clock offset is reused before GetSQLTime asks the server again; two
        /// minutes here.
        /// </summary>
        public static TimeSpan sqlSyncPeriod = new TimeSpan(0, 2, 0);

       /// <summary>
       /// Ermittelt DATUM + ZEIT vom SQL Server
       /// </summary>
       /// <param name="isFromSql"></param>
       /// <returns></returns>
        public static DateTimeOffset GetSQLTime(bool isFromSql = false)
         {
            // Returns the server's current time, from a cached local-minus-server offset while its
            // window lasts, otherwise by querying the server. This initial value is the fallback:
            // if the query throws a SqlException or returns no row, plain local time is returned
            // and the cached offset and window stay unchanged.
            DateTimeOffset now = DateTimeOffset.Now;

            if (isFromSql)
            {
                // Forcing the reset time one minute into the past makes the window test below
                // fail, so the server is queried even while a cached offset is still valid.
                DBCache.Instance.deltaTimeReset = DateTime.Now.AddMinutes(-1);
            }

            // Wenn falls sich noch im SYNC-Zeitfenster ist dann Systemzeit mit synchronisierter DELTA-Zeit anpassen!
              if (DateTime.Now < DBCache.Instance.deltaTimeReset || string.IsNullOrWhiteSpace(Contect.ConnectionString))
              {
                 // Cached path, also taken whenever no connection string is set. The offset was
                 // stored as local minus server, so subtracting it gives server time. For example,
                 // with an offset of 30 s and a DateTimeUtil reading of 12:01:30, the result is
                 // 12:01:00.
                 now = DateTimeUtil.GetCurrentTime() - DBCache.Instance.deltaTime;
                 return now;
              }

            SqlConnection connection = new SqlConnection(Contect.ConnectionString);
            // SYSDATETIMEOFFSET returns the server time together with its UTC offset, which
            // matches the DateTimeOffset cast below.
            string cmdText = "SELECT SYSDATETIMEOFFSET () AS [sqltime]";
            SqlCommand command = new SqlCommand
            {
                CommandTimeout = 300
            };
            try
            {
                command.Connection = connection;
                command.CommandText = cmdText;
                connection.Open();
                SqlDataReader reader = command.ExecuteReader();

                if (reader.HasRows)
                {
                    while (reader.Read())
                    {
                        now = (DateTimeOffset)reader["sqltime"];
                        // Stores the offset and opens a new reuse window of sqlSyncPeriod from
                        // now. For example, a local reading of 12:00:30 against 12:00:00 on the
                        // server gives an offset of 30 s, reused until two minutes later.
                        DBCache.Instance.deltaTime = DateTimeUtil.GetCurrentTime() - now;
                        DBCache.Instance.deltaTimeReset = DateTime.Now + sqlSyncPeriod;
                    }
                }                
            }
            catch (SqlException ex)
            {
                // Only SqlException is caught here. Any other exception propagates to the caller
                // after the finally block closes the connection.
                AppLogManager.Error(ex);
            }
            finally
            {
                connection.Close();
            }

            return now;
        }

        public static List<SyncObject> GetAllSyncObjects(UInt64 loggedUsersId)
        {
            // This must run before the bound changes at the end of this method, so that a later
            // GetCalendarEntryId_AfterTime without a timestamp queries the same window this pass
            // read.
            timeStamp_CalendarEntry = lastSyncTime_CalendarEntry;

            // Zeit vor der Abfrage: was währenddessen geschrieben wird, liefert der nächste Abgleich
            DateTime syncTime = GetSQLTime().DateTime;

            List<SyncObject> list = new List<SyncObject>();

            SqlConnection connection = new SqlConnection(Contect.ConnectionString);
            string cmdText = "SELECT * FROM SyncTimeStamps WHERE timeStamp > @TIME_STAMP";
            SqlCommand command = new SqlCommand
            {
                CommandTimeout = 300
            };
            try
            {
                command.Connection = connection;
                command.CommandText = cmdText;
                command.Parameters.Clear();
                // The comparison is strict, so a row whose timeStamp equals the bound exactly is
                // not returned. Every matching row is returned, whatever its user.
                command.Parameters.Add("@TIME_STAMP", System.Data.SqlDbType.DateTime).Value = lastSyncTime_CalendarEntry;
                connection.Open();

                SqlDataReader reader = command.ExecuteReader();

                if (reader.HasRows)
                {
                    while (reader.Read())
                    {
                        SyncObject so = new SyncObject();
                        // syncId and userId arrive as bigint, so they must be unboxed as Int64
                        // before conversion to UInt64, because unboxing straight to UInt64 throws.
                        // typ is an int mapped onto SyncTypEnum. subTyp is not read.
                        so.SyncId = (UInt64)(Int64)reader["syncId"];
                        so.SyncTyp = (SyncTypEnum)(Int32)reader["typ"];
                        so.UserId = (UInt64)(Int64)reader["userId"];
                        so.TimeStamp = (DateTime)reader["timeStamp"];
                        list.Add(so);
                    }
                }

                if (!reader.IsClosed)
                {
                    reader.Close();
                }             
            }
            catch (Exception ex)
            {
                AppLogManager.Error(ex);

                // Abgebrochen: keine Teilliste, die Zeit bleibt, der nächste Abgleich liest alles erneut
                list.Clear();
            }
            finally
            {
                connection.Close();
            }

            // The bound only moves when rows came back. For example, with bound 10:00, syncTime
            // 10:05 and no rows, the next call still asks for rows after 10:00, so nothing written
            // in between is skipped.
            if (list.Count > 0)
            {
                lastSyncTime_CalendarEntry = syncTime;
            }

            return list;
        }

        /// <summary>
        /// Returns the distinct ids of calendar entries owned by userId that have a
        /// CalendarEntryChange row newer than timestamp, or newer than timeStamp_CalendarEntry when
        /// timestamp is null. On an exception the error is logged and the ids read so far are
        /// returned; this is an empty list if the query never ran.
        /// </summary>
        public static List<UInt64> GetCalendarEntryId_AfterTime(UInt64 userId, DateTime? timestamp = null)
        {
            List<UInt64> list = new List<UInt64>();

            UInt64 id;
            SqlCommand command = new SqlCommand();
            command.CommandTimeout = 300;

            SqlConnection connection = new SqlConnection(Contect.ConnectionString);
            string cmdText = "SELECT DISTINCT CalendarEntry.calendarEntryID AS calendarEntryID " +
                           "FROM CalendarEntry INNER JOIN CalendarEntryChange ON CalendarEntry.calendarEntryID = CalendarEntryChange.calendarEntryID " +
                           "WHERE CalendarEntryChange.changeDateTime > @TIME_STAMP AND CalendarEntry.userID = @USER_ID";

            try
            {
                command.Connection = connection;
                command.CommandText = cmdText;
                if (timestamp.HasValue)
                {
                    command.Parameters.Add("@TIME_STAMP", System.Data.SqlDbType.DateTime).Value = timestamp.Value;
                }
                else
                {
                    command.Parameters.Add("@TIME_STAMP", System.Data.SqlDbType.DateTime).Value = timeStamp_CalendarEntry;
                }

                command.Parameters.Add("@USER_ID", System.Data.SqlDbType.BigInt).Value = userId;

                connection.Open();

                SqlDataReader reader = command.ExecuteReader();

                if (reader.HasRows)
                {
                    while (reader.Read())
                    {
                        // Same Int64-then-UInt64 unboxing as in GetAllSyncObjects, since
                        // calendarEntryID is bigint.
                        id = (UInt64)(Int64)reader["calendarEntryID"];
                        list.Add(id);
                    }
                }
            }
            catch (Exception ex)
            {
                AppLogManager.Error(ex);
            }
            finally
            {
                connection.Close();
            }

            return list;
        }

        /// <summary>
        /// Stamps the SyncTypEnum.ZEProjektZuweisung row for UserId. SubTyp is not set here, so
        /// while it stays null the row is matched by user and type only.
        /// </summary>
        static public void UpdateZEProjektZuweisung(UInt64 UserId, UInt64 loggedUserId)
        {
            UpdateSyncObject(
                new SyncObject() { SyncTyp = SyncTypEnum.ZEProjektZuweisung, UserId = UserId }, loggedUserId);
        }
        /// <summary>
        /// Same stamp with a subtype. The Boolean result of the overload it calls is discarded, so
        /// a failure shows only in the log.
        /// </summary>
        static public void UpdateSyncObject(SyncTypEnum typ, Int32 subTyp, UInt64 UserId = 0, UInt64 loggedUserId = 0)
        {
            UpdateSyncObject(
                new SyncObject() { SyncTyp = typ, SubTyp = subTyp, UserId = UserId }, loggedUserId);
        }

        /// <summary>
        /// Upserts one SyncTimeStamps row keyed by user, type and, when SubTyp has a value,
        /// subtype. Its timeStamp is set to the current server-aligned time, so the next
        /// GetAllSyncObjects pass picks it up. Returns false after logging if any step throws. One
        /// connection is used for both the existence check and the write.
        /// </summary>
        static public Boolean UpdateSyncObject(SyncObject syncObject, UInt64 loggedUserId)
        {
            Boolean ok = true;
            SqlConnection connection = new SqlConnection(Contect.ConnectionString);

            // Without a subtype, both this lookup and the matching UPDATE cover every row of that
            // user and type, whatever its subTyp value.
            string cmdText_Dort = "SELECT 1 FROM SyncTimeStamps WHERE userId = @USER_ID AND typ = @TYP";
            string cmdText_Dort_SubTyp = "SELECT 1 FROM SyncTimeStamps WHERE userId = @USER_ID AND typ = @TYP AND subTyp = @SUB_TYP";

            string cmdText_Hinzu = "INSERT INTO SyncTimeStamps (userID, typ, timeStamp, geaendertUserID, geaendertAm) " +
                "VALUES (@USER_ID, @TYP, @TIMESTAMP, @GEAENDERT_USER_ID, @GEAENDERT_DATUM)";
            string cmdText_Hinzu_SubTyp = "INSERT INTO SyncTimeStamps (userID, typ, subTyp, timeStamp, geaendertUserID, geaendertAm) " +
                "VALUES (@USER_ID, @TYP, @SUB_TYP, @TIMESTAMP, @GEAENDERT_USER_ID, @GEAENDERT_DATUM)";

            string cmdText_Update = "UPDATE SyncTimeStamps SET timeStamp = @TIMESTAMP, " +
                "geaendertUserID = @GEAENDERT_USER_ID, geaendertAm = @GEAENDERT_DATUM " +
                "WHERE userId = @USER_ID AND typ = @TYP";
            string cmdText_Update_SubTyp = "UPDATE SyncTimeStamps SET timeStamp = @TIMESTAMP, " +
                "geaendertUserID = @GEAENDERT_USER_ID, geaendertAm = @GEAENDERT_DATUM " +
                "WHERE userId = @USER_ID AND typ = @TYP AND subTyp = @SUB_TYP";
            
            SqlCommand command = new SqlCommand();
            command.CommandTimeout = 300;

            try
            {
                command.Connection = connection;

                if (syncObject.SubTyp.HasValue)
                {
                    command.CommandText = cmdText_Dort_SubTyp;
                }
                else
                {
                    command.CommandText = cmdText_Dort;
                }

                command.Parameters.Clear();
                command.Parameters.Add("@USER_ID", SqlDbType.BigInt).Value = syncObject.UserId;
                command.Parameters.Add("@TYP", SqlDbType.Int).Value = (Int32)syncObject.SyncTyp;

                if (syncObject.SubTyp.HasValue)
                {
                    command.Parameters.Add("@SUB_TYP", SqlDbType.Int).Value = syncObject.SubTyp.Value;
                }

                connection.Open();

                SqlDataReader reader = command.ExecuteReader();
                // Only the existence of a row matters, so the loop stops at the first one.
                Boolean istDort = false;

                if (reader.HasRows)
                {
                    while (reader.Read())
                    {
                        istDort = true;
                        break;
                    }
                }
                // The reader must be closed before the same connection can run the next command.
                reader.Close();
                //---
                if (istDort)
                {
                    if (syncObject.SubTyp.HasValue)
                    {
                        command.CommandText = cmdText_Update_SubTyp;
                    }
                    else
                    {
                        command.CommandText = cmdText_Update;
                    }
                }
                else
                {
                    if (syncObject.SubTyp.HasValue)
                    {
                        command.CommandText = cmdText_Hinzu_SubTyp;
                    }
                    else
                    {
                        command.CommandText = cmdText_Hinzu;
                    }
                }

                // Parameters are rebuilt from scratch because the write needs @TIMESTAMP and the
                // tracking values in addition to the key values.
                command.Parameters.Clear();
                command.Parameters.Add("@USER_ID", SqlDbType.BigInt).Value = syncObject.UserId;
                command.Parameters.Add("@TYP", SqlDbType.Int).Value = (Int32)syncObject.SyncTyp;

                if (syncObject.SubTyp.HasValue)
                {
                    command.Parameters.Add("@SUB_TYP", SqlDbType.Int).Value = syncObject.SubTyp.Value;
                }

                // Uses GetSQLTime rather than the local clock, so stamps compare consistently with
                // the server-based bound in GetAllSyncObjects. When the cached offset has expired,
                // this opens a second connection of its own.
                command.Parameters.Add("@TIMESTAMP", SqlDbType.DateTime).Value = SyncManager.GetSQLTime().DateTime;

                // The insert text also names @GEAENDERT_USER_ID and @GEAENDERT_DATUM, so this
                // update-tracking call serves both the insert and the update branch.
                Contect.AddTrackingDataUpdate(command, loggedUserId);

                Contect.ExecuteNonQuery(command, true);
            }
            catch (Exception ex)
            {
                AppLogManager.Error(ex);

                ok = false;
            }
            finally
            {
                connection.Close();
            }

            return ok;
        }

        /// <summary>
        /// Saves a SyncJobs row and returns its id. A SyncJobId above zero updates that row and
        /// returns the same id; any other value inserts and returns SCOPE_IDENTITY. For example, a
        /// new job may return 57, while edited job 12 returns 12 even if no row had that id. 0
        /// means an exception was logged or the identity came back as DBNull.
        /// </summary>
        public static Int32 AddUpdateJob(SyncServiceJob newJob, UInt64 loggedUserId)
        {
            string cmdText_Hinzu = "INSERT INTO SyncJobs (name, userID, status, jobTyp, contextTyp, " +
                "interval, nextTermin, fileTyp, istNurEinaml, linkToJobId, emailTemplateId, lang, erstelltUserID, erstelltAm) VALUES " +
                "(@NAME, @USER_ID, @STATUS, @JOB_TYP, @CONTEXT_TYP, @INTERVAL, " +
                "@NEXT_TERMIN, @FILE_TYP, @IST_NUR_EINMAL, @LINK_TO_JOD_ID, @EMAIL_ID, @LANG, @ERSTELLT_USER_ID, @ERSTELLT_DATUM) ;SELECT SCOPE_IDENTITY()";

            string cmdText_Update = "UPDATE SyncJobs SET name = @NAME, status = @STATUS, jobTyp = @JOB_TYP, contextTyp = @CONTEXT_TYP, " +
                "interval = @INTERVAL, nextTermin = @NEXT_TERMIN, fileTyp = @FILE_TYP, istNurEinaml = @IST_NUR_EINMAL, " +
                "linkToJobId = @LINK_TO_JOD_ID, emailTemplateId = @EMAIL_ID, lang = @LANG, geaendertUserID = @GEAENDERT_USER_ID, geaendertAm = @GEAENDERT_DATUM " +
                "WHERE syncId = @SYNC_JOB_ID";
            
            Int32 newId = 0;

            SqlCommand command = new SqlCommand();
            command.CommandTimeout = 300;
            SqlConnection connection = new SqlConnection(Contect.ConnectionString);
            try
            {
                command.Connection = connection;

                if (newJob.SyncJobId > 0)
                {
                    command.CommandText = cmdText_Update;

                    // userID is bound only on insert, so an update never changes a job's owner.
                    command.Parameters.Add("@SYNC_JOB_ID", SqlDbType.Int).Value = newJob.SyncJobId;
                }
                else
                {
                    command.CommandText = cmdText_Hinzu;

                    command.Parameters.Add("@USER_ID", SqlDbType.BigInt).Value = newJob.UserId;
                }

                if (newJob.Name == null)
                {
                    // A null Name is replaced on the passed job object itself, not only in the
                    // parameter.
                    newJob.Name = "";
                }

                command.Parameters.Add("@NAME", SqlDbType.VarChar).Value = newJob.Name;
                command.Parameters.Add("@STATUS", SqlDbType.Int).Value = newJob.Status;
                command.Parameters.Add("@JOB_TYP", SqlDbType.Int).Value = newJob.JobTyp;
                command.Parameters.Add("@CONTEXT_TYP", SqlDbType.Int).Value = newJob.ContextTyp;
                // Only IntervalDaten.Interval is stored. A null IntervalDaten throws here, and the
                // call ends logged with result 0.
                command.Parameters.Add("@INTERVAL", SqlDbType.Int).Value = newJob.IntervalDaten.Interval;
                command.Parameters.Add("@FILE_TYP", SqlDbType.Int).Value = newJob.FileTyp;
                command.Parameters.Add("@IST_NUR_EINMAL", SqlDbType.Bit).Value = newJob.IstNurEinaml;
                command.Parameters.Add("@EMAIL_ID", SqlDbType.Int).Value = newJob.EmailTemplateId;

                // Nullable values map to DBNull.Value so the column is written as SQL NULL.
                if (newJob.LinkToJobId.HasValue)
                {
                    command.Parameters.Add("@LINK_TO_JOD_ID", SqlDbType.Int).Value = newJob.LinkToJobId.Value;
                }
                else
                {
                    command.Parameters.Add("@LINK_TO_JOD_ID", SqlDbType.Int).Value = DBNull.Value;
                }

                command.Parameters.Add("@LANG", SqlDbType.VarChar).Value = newJob.Lang;

                if (newJob.NextTermin.HasValue)
                {
                    command.Parameters.Add("@NEXT_TERMIN", SqlDbType.DateTimeOffset).Value = newJob.NextTermin.Value;
                }
                else
                {
                    command.Parameters.Add("@NEXT_TERMIN", SqlDbType.DateTimeOffset).Value = DBNull.Value;
                }

                // Inserts get the creation tracking values named @ERSTELLT_* in the insert text;
                // updates get the @GEAENDERT_* ones.
                if (newJob.SyncJobId > 0)
                {
                    Contect.AddTrackingDataUpdate(command, loggedUserId);
                }
                else
                {
                    Contect.AddTrackingDataInsert(command, loggedUserId);
                }

                connection.Open();

                if (newJob.SyncJobId > 0)
                {
                    command.ExecuteNonQuery();

                    newId = newJob.SyncJobId;
                }
                else
                {
                    // The insert text ends with SELECT SCOPE_IDENTITY(), so ExecuteScalar returns
                    // the new identity, which is converted to Int32 here.
                    Object result = command.ExecuteScalar();

                    if (result != System.DBNull.Value)
                    {
                        newId = System.Convert.ToInt32(result);
                    }
                }

            }
            catch (Exception ex)
            {
                AppLogManager.Error(ex);
            }
            finally
            {
                connection.Close();
            }

            return newId;
        }

        /// <summary>
        /// Writes back the run state of an existing job: status, next and last run, last-run result
        /// and email template, with tracking user 0. Name, type and interval are left untouched. A
        /// job with SyncJobId 0 or less is skipped without error, and failures are only logged.
        /// </summary>
        public static void UpdateJob(SyncServiceJob job)
        {
            string cmdText_Update = "UPDATE SyncJobs SET status = @STATUS, nextTermin = @NEXT_TERMIN, lastTermin = @LAST_TERMIN, " +
                "lastTerminIsOk = @LAST_TERMIN_IS_OK, emailTemplateId = @EMAIL_ID, " +
                "geaendertUserID = @GEAENDERT_USER_ID, geaendertAm = @GEAENDERT_DATUM " +
                "WHERE syncId = @SYNC_JOB_ID";

            using (SqlConnection connection = new SqlConnection(Contect.ConnectionString))
            {
                using (SqlCommand command = new SqlCommand(cmdText_Update, connection))
                {
                    command.CommandTimeout = 300;

                    try
                    {
                        if (job.SyncJobId > 0)
                        {
                            command.Parameters.Add("@SYNC_JOB_ID", SqlDbType.Int).Value = job.SyncJobId;
                            command.Parameters.Add("@STATUS", SqlDbType.Int).Value = job.Status;

                            if (job.NextTermin.HasValue)
                            {
                                command.Parameters.Add("@NEXT_TERMIN", SqlDbType.DateTimeOffset).Value = job.NextTermin.Value;
                            }
                            else
                            {
                                command.Parameters.Add("@NEXT_TERMIN", SqlDbType.DateTimeOffset).Value = DBNull.Value;
                            }

                            if (job.LastTermin.HasValue)
                            {
                                command.Parameters.Add("@LAST_TERMIN", SqlDbType.DateTimeOffset).Value = job.LastTermin.Value;
                            }
                            else
                            {
                                command.Parameters.Add("@LAST_TERMIN", SqlDbType.DateTimeOffset).Value = DBNull.Value;
                            }

                            command.Parameters.Add("@LAST_TERMIN_IS_OK", SqlDbType.Bit).Value = job.LastTerminIsOK;
                            command.Parameters.Add("@EMAIL_ID", SqlDbType.Int).Value = job.EmailTemplateId;

                            Contect.AddTrackingDataUpdate(command, 0);
                            
                            connection.Open();

                            command.ExecuteNonQuery();
                        }
                    }
                    catch (Exception ex)
                    {
                        AppLogManager.Error(ex);
                    }

                }
            }
        }
    }

    public static class TimeTableManagerStatic
    {

        /// <summary>
        /// Returns the newest non-deleted entry of the user stamped at or after timestamp, not the
        /// one closest to it. For example, with entries at 08:00, 12:00 and 17:00 and timestamp
        /// 10:00, the 17:00 entry is returned. Null means no match or a logged SqlException; other
        /// exceptions propagate.
        /// </summary>
        public static TimeTable GetItemByTimeStamp(DateTimeOffset timestamp, long userID, bool refresh = false)
        {
            SqlConnection connection = null;
            try
            {
                string cmdText = "SELECT top 1 * FROM TimeTable WHERE isDeleted=0 and timeStamp >= @TIMESTAMP and userID = @USERID " +
                    " order by timeStamp desc";

                connection = new SqlConnection(Contect.ConnectionString);
                SqlCommand command = new SqlCommand
                {
                    CommandTimeout = 300,
                    CommandText = cmdText,
                    Connection = connection
                };

                command.Parameters.Add(new SqlParameter("@TIMESTAMP", SqlDbType.DateTimeOffset) { Value = timestamp });

                command.Parameters.Add(new SqlParameter("@USERID", SqlDbType.BigInt) { Value = userID });

                connection.Open();

                SqlDataReader reader = command.ExecuteReader();

                if (reader.HasRows)
                {
                    while (reader.Read())
                    {
                        // Returning from inside the loop still runs the finally block, which
                        // closes the connection. TOP 1 already limits the result to one row.
                        return new TimeTable
                        {
                            timestampID = reader["timestampID"].ToLongOrDefault(),
                            userID = reader["userID"].ToLongOrDefault(),
                            timeTableTypeID = reader["timeTableTypeID"].ToIntOrDefault(),
                            timeStamp = (DateTimeOffset)reader["timeStamp"],
                            isStart = reader["isStart"].ToBoolOrDefault()
                        };

                    }
                }


            }
            catch (SqlException ex)
            {
                AppLogManager.Error(ex);
                return null;
            }
            finally
            {
                if (connection != null)
                {
                    connection.Close();
                }
            }

            return null;
        }

    }

    public static class TimeSettingManagerStatic
    {
        /// <summary>
        /// Holds the settings of one kontextID/kontextTypID pair, as loaded by the last GetList
        /// call. It is public, shared by every caller, and null after a failed load.
        /// </summary>
        public static List<TimeSetting> _CacheList;

        /// <summary>
        /// Each call replaces _CacheList with a freshly loaded list for the given context, dropping
        /// whatever context was cached before. It returns that same list instance, so a caller that
        /// changes it changes the cache. No rows give an empty list; a SqlException gives null.
        /// </summary>
        public static List<TimeSetting> GetList(long kontextID, long kontextTypID, bool refresh = false)
        {
            try
            {
                _CacheList = new List<TimeSetting>();

                DataTableReader reader = Contect.OpenCommand(Contect.TimeSetting(kontextID, kontextTypID), false, "").CreateDataReader();

                if (reader.HasRows)
                {
                    while (reader.Read())
                    {
                        TimeSetting item = new TimeSetting();
                        item.kontextTypID = reader["kontextTypID"].ToLongOrDefault();
                        item.kontextID = reader["kontextID"].ToLongOrDefault();
                        item.setting = reader["setting"].ToStringOrDefault();
                        item.value = reader["value"].ToStringOrDefault();

                        _CacheList.Add(item);
                    }
                }
            }
            catch (SqlException ex)
            {
                AppLogManager.Error(ex);
                _CacheList = null;
            }

            return _CacheList;
        }

        /// <summary>
        /// For example, with settings of context (5, 1) cached, a request for (7, 1) reloads and
        /// replaces the cache. A context with no settings at all fails the Exists check every time,
        /// so each such call reloads. Returns the first cached item with a matching setting name,
        /// or null.
        /// </summary>
        public static TimeSetting GetItemFromList(long kontextID, long kontextTypID, string setting, bool refresh = false)
        {
            // Der Cache hält nur die Einstellungen eines Kontexts
            if (_CacheList == null || refresh == true || !_CacheList.Exists(x => x.kontextID == kontextID && x.kontextTypID == kontextTypID))
            {
                GetList(kontextID, kontextTypID);
            }

            return _CacheList == null ? null : _CacheList.Find(x => x.setting == setting);
        }

        /// <summary>
        /// Reads one setting straight from the database, neither using nor updating _CacheList.
        /// setting and value go through ToString, so a NULL column yields an empty string via
        /// DBNull.ToString. Returns the first row, or null when there is none or after a logged
        /// SqlException.
        /// </summary>
        public static TimeSetting GetItem(long kontextID, long kontextTypID, string setting, bool refresh = false)
        {
            try
            {
                DataTableReader reader = Contect.OpenCommand(Contect.TimeSetting(kontextID, kontextTypID, setting), false, "").CreateDataReader();
                if (reader.HasRows)
                {
                    while (reader.Read())
                    {
                        return new TimeSetting
                        {
                            kontextTypID = reader["kontextTypID"].ToLongOrDefault(),
                            kontextID = reader["kontextID"].ToLongOrDefault(),
                            setting = reader["setting"].ToString(),
                            value = reader["value"].ToString()
                        };
                    }
                }
            }
            catch(SqlException ex)
            {
                AppLogManager.Error(ex);
            }
            return null;
        }

        /// <summary>
        /// Lists one setting across all contexts of a context type, including gueltigVon.
        /// kontextTypID is formatted as a number, and single quotes in setting are doubled to stay
        /// inside the SQL literal; a null setting matches the empty string. Returns an empty list
        /// when there are no rows and null after a SqlException.
        /// </summary>
        public static List<TimeSetting> GetListOfSetting(long kontextTypID, string setting)
        {
            List<TimeSetting> list = new List<TimeSetting>();

            try
            {
                string statement = string.Format("SELECT kontextTypID, kontextID, setting, value, gueltigVon FROM TimeSetting WHERE kontextTypID = {0} AND setting = '{1}'", kontextTypID, (setting ?? "").Replace("'", "''"));
                DataTableReader reader = Contect.OpenCommand(statement, false, "").CreateDataReader();
                if (reader.HasRows)
                {
                    while (reader.Read())
                    {
                        TimeSetting ts = new TimeSetting();
                        ts.kontextTypID = reader["kontextTypID"].ToLongOrDefault();
                        ts.kontextID = reader["kontextID"].ToLongOrDefault();
                        ts.setting = reader["setting"].ToStringOrDefault();
                        ts.value = reader["value"].ToStringOrDefault();
                        // Taking .DateTime keeps the stored clock time and drops the offset
                        // without converting to local time.
                        ts.gueltigVon = ((DateTimeOffset)reader["gueltigVon"]).DateTime;

                        list.Add(ts);
                    }
                }
            }
            catch(SqlException ex)
            {
                AppLogManager.Error(ex);
                list = null;
            }

            return list;
        }

        /// <summary>
        /// Inserts or updates the TimeSetting row keyed by context type, context id and setting
        /// name, for whatever setting is passed, with tracking user 0. Returns true after the write
        /// and false after any logged exception.
        /// </summary>
        public static Boolean AddOrUpdateNettoZeit(TimeSetting timeSetting)
        {
            string cmdText_Dort = "SELECT * FROM TimeSetting WHERE kontextTypID = @KONTEXT_TYP_ID AND kontextID = @KONTEXT_ID AND setting = @SETTING";
            string cmdText_Hinzu = "INSERT INTO TimeSetting (kontextTypID, kontextID, setting, value, erstelltUserID, erstelltAm, gueltigVon) " +
                "VALUES (@KONTEXT_TYP_ID, @KONTEXT_ID, @SETTING, @VALUE, @ERSTELLT_USER_ID, @ERSTELLT_DATUM, @GUELTIG_VON)";
            string cmdText_Update = "UPDATE TimeSetting SET value = @VALUE, gueltigVon = @GUELTIG_VON, geaendertUserID = @GEAENDERT_USER_ID, geaendertAm = @GEAENDERT_DATUM " +
                "WHERE kontextTypID = @KONTEXT_TYP_ID AND kontextID = @KONTEXT_ID AND setting = @SETTING";

            SqlCommand command = new SqlCommand();
            command.CommandTimeout = 300;
            SqlConnection connection = new SqlConnection(Contect.ConnectionString);

            try
            {
                command.Connection = connection;
                command.CommandText = cmdText_Dort;
                command.Parameters.Clear();
                command.Parameters.Add("@KONTEXT_TYP_ID", SqlDbType.BigInt).Value = timeSetting.kontextTypID;
                command.Parameters.Add("@KONTEXT_ID", SqlDbType.Int).Value = timeSetting.kontextID;
                command.Parameters.Add("@SETTING", SqlDbType.VarChar).Value = timeSetting.setting;
                connection.Open();

                SqlDataReader reader = command.ExecuteReader();

                // HasRows alone decides between update and insert; the selected columns are never
                // read.
                Boolean istDort = reader.HasRows;

                // The reader is closed so the same command and connection can run the write.
                reader.Close();


                command.CommandText = istDort ? cmdText_Update : cmdText_Hinzu;

                command.Parameters.Clear();
                command.Parameters.Add("@KONTEXT_TYP_ID", SqlDbType.BigInt).Value = timeSetting.kontextTypID;
                command.Parameters.Add("@KONTEXT_ID", SqlDbType.BigInt).Value = timeSetting.kontextID;
                command.Parameters.Add("@SETTING", SqlDbType.VarChar).Value = timeSetting.setting;
                command.Parameters.Add("@VALUE", SqlDbType.VarChar).Value = timeSetting.value;
                // new DateTimeOffset(DateTime) takes its offset from the value's Kind: Utc gives
                // +00:00, while Local or Unspecified gives the machine's local offset.
                command.Parameters.Add("@GUELTIG_VON", SqlDbType.DateTimeOffset).Value = new DateTimeOffset(timeSetting.gueltigVon);

                if (istDort)
                {
                    Contect.AddTrackingDataUpdate(command, 0);
                }
                else
                {
                    Contect.AddTrackingDataInsert(command, 0);
                }

                command.ExecuteNonQuery();

                return true;
            }
            catch (Exception ex)
            {
                AppLogManager.Error(ex);
                return false;
            }
            finally
            {
                connection.Close();
            }
        }
    }
    /// <summary>
    /// Static front for UserAttributeManager; each call builds a new manager instance and delegates
    /// to it.
    /// </summary>
    public static class UserAttributeManagerStatic
    {
        public static List<UserAttributeCache> GetSubList(ulong userID, bool locked, bool refresh = false)
        {
            UserAttributeManager manager = new UserAttributeManager();
            return manager.GetSubList(userID, locked, refresh);
        }

        public static UserAttributeCache GetItem(ulong userID, bool locked)
        {
            UserAttributeManager manager = new UserAttributeManager();
            return manager.GetItem(userID, locked, false);
        }

        /// <summary>
        /// Speichert das ausgewählte UserAttribute unter den aktuellen User.
        /// </summary>
        /// <param name="attributeID"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static Boolean Save(ulong userId, int attributeID, string value)
        {
            UserAttributeManager manager = new UserAttributeManager();
            try
            {
                // Writes through the SetUserAttribute procedure first, passing Contect.Language,
                // the user id, the attribute id and the value with single quotes doubled; a null
                // value is stored as an empty string. The item returned by manager.GetItem gets
                // the new value only when that call did not throw a SqlException.
                Contect.OpenCommand(string.Format("EXEC SetUserAttribute {0}, {1} , '{2}', '{3}'", Contect.Language, userId, attributeID, (value ?? "").Replace("'", "''")), false, "");

                manager.GetItem(userId, attributeID).value = (value ?? "");

                return true;
            }
            catch (SqlException ex)
            {
                AppLogManager.Error(ex);
                return false;
            }
        }

        public static Boolean Save(ulong userId, string attributeName, string value)
        {
            UserAttributeManager manager = new UserAttributeManager();
            try
            {
                // Same pattern by attribute name through SetUserAttributeByName, without the
                // language argument. Quotes are doubled in both the name and the value.
                Contect.OpenCommand(string.Format("EXEC [SetUserAttributeByName]  {0} , '{1}', '{2}'", userId, (attributeName ?? "").Replace("'", "''"), (value ?? "").Replace("'", "''")), false, "");

                manager.GetItem(userId, attributeName).value = (value ?? "");

                return true;
            }
            catch (SqlException ex)
            {
                AppLogManager.Error(ex);
                return false;
            }
        }

        public static void Refresh()
        {
            UserAttributeManager manager = new UserAttributeManager();
            manager.Refresh();
        }
    }
}
