/*
 * Collects log messages from the whole program and stores them as rows in the SQL table LogData,
 * using a daily text file when the insert fails, and offers queries and cleanup for that table.
 * Error, Info, Important, Debug and Extended all go through the private Save, which resolves the
 * module, builds the text with UserName and passes it to AddLog. AddLog applies a one-hour
 * duplicate filter once AppModul is set to SyncService, then calls SaveLogToSQL. All state is
 * static and shared, so ExeName, Version and AppModul should be set before logging. The database
 * query and delete methods each open their own connection from Contect.ConnectionString, and most
 * log their failures through Error and return a default.
 */
using EvroLor.Utils.Data.BO;
using EvroLor.Utils.Data.DAL;
using EvroLor.Utils.SyncService;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Timers;

namespace EvroLor.Utils.Data.BL
{
    /// <summary>
    /// All members are static, so UserName, AppModul and the routing fields apply to every caller
    /// in the process.
    /// </summary>
    public static class AppLogManager
    {
        /// <summary>
        /// Written into the version column of every row SaveLogToSQL inserts; it stays empty until
        /// a caller sets it.
        /// </summary>
        public static string Version { get; set; } = "";

        /// <summary>
        /// Guards SetLogShema so the four routing fields are assigned only on the first Save call.
        /// </summary>
        static private bool ersteStartIsFerig = false;
        /// <summary>
        /// Destination per severity. SetLogShema sets all four to ToSQL, under which Save writes to
        /// the database and uses the daily file only when the insert fails. Debug entries are
        /// routed by this field as well.
        /// </summary>
        static private LogSaveTyp ErrorForSave = LogSaveTyp.ToSQL;
        static private LogSaveTyp InfoForSave = LogSaveTyp.ToSQL;
        static private LogSaveTyp ImportantForSave = LogSaveTyp.ToSQL;
        static private LogSaveTyp ExtendedForSave = LogSaveTyp.ToSQL;
        /// <summary>
        /// Prefixed to every database text and file line; ResetToLogOut restores this default.
        /// </summary>
        public static string UserName { get; set; } = "Vor der Anmeldung";
        /// <summary>
        /// Id of the logged-in user, stored as BigInt in the loggedId column; it is 0 before login
        /// or after ResetToLogOut.
        /// </summary>
        public static ulong LoggedId { get; set; } = 0;

        /// <summary>
        /// Turns on duplicate suppression in AddLog; only the AppModul setter sets it, when the
        /// module becomes SyncService.
        /// </summary>
        static private bool logsChecking = false;

        /// <summary>
        /// Recent messages per module, type and context, used by AddLog to drop repeats. It is null
        /// unless AppModul was set to SyncService, and it is locked on every access because the
        /// timer callback runs on another thread.
        /// </summary>
        static private List<LogDataHistory> logHistory = null;
        /// <summary>
        /// Suppression window of one hour: a repeat of a remembered message within this span is not
        /// written again.
        /// </summary>
        static private TimeSpan historyPeriod = new TimeSpan(1, 0, 0);
        /// <summary>
        /// Prunes logHistory; created in the AppModul setter.
        /// </summary>
        static private Timer deleteHistory = null;

        public static int GetMitarbeiterCount = 0;
        public static TimeSpan GetMitarbeiterTime = default(TimeSpan);

        /// <summary>
        /// Backing field of AppModul. Because it is public, assigning it directly skips the
        /// SyncService setup done in the setter.
        /// </summary>
        public static LogAppModul appModul = LogAppModul.Null;
        /// <summary>
        /// Definiert das Modul das eine Log Nachricht erstellt.
        /// </summary>
        public static LogAppModul AppModul
        {
            get => appModul;
            set
            {
                appModul = value;
                // Only SyncService gets duplicate suppression; each such assignment starts an
                // empty history and a new timer.
                if (appModul == LogAppModul.SyncService)
                {
                    logHistory = new List<LogDataHistory>();

                    // The interval is twice historyPeriod: 3,600,000 ms + 3,600,000 ms = 7,200,000
                    // ms, so pruning runs every two hours.
                    deleteHistory = new Timer(historyPeriod.TotalMilliseconds + historyPeriod.TotalMilliseconds);
                    deleteHistory.Elapsed += deleteHistory_Tick;
                    deleteHistory.Start();

                    // Enabled only after logHistory and the timer exist, because AddLog locks and
                    // searches logHistory once this is true.
                    logsChecking = true;
                }

            }
        }

        /// <summary>
        /// System.Timers callback, raised on a thread-pool thread; this is why the lock is shared
        /// with AddLog.
        /// </summary>
        private static void deleteHistory_Tick(object sender, ElapsedEventArgs e)
        {
            lock (logHistory)
            {
                // Drops entries whose stored time is more than one hour old. For example, an entry
                // stamped 10:00 is removed by a run after 11:00, so that message is remembered
                // afresh the next time it arrives.
                logHistory.RemoveAll(l => l.TimeStamp + historyPeriod < DateTime.Now);
            }
        }

        /// <summary>
        /// First part of the log file name ExeName_yyyy-MM-dd_Log.txt; Delete only removes files
        /// whose prefix equals it.
        /// </summary>
        public static string ExeName { get; set; }

        // ReSharper disable once InconsistentNaming
        public static DateTime timeSTamp
        {
            // Lazily fixed: the first read stores DateTime.Now in time, and later reads return
            // that same value until the setter or a direct assignment to time replaces it.
            get => time.HasValue ? time.Value : (time = DateTime.Now).Value;
            set => time = value;
        }

        /// <summary>
        /// Cache behind timeSTamp; null means the next read captures the current time.
        /// </summary>
        public static DateTime? time;

        /// <summary>
        /// Restores the pre-login user text and id, so later entries are no longer attributed to
        /// the previous user.
        /// </summary>
        public static void ResetToLogOut()
        {
            UserName = "Vor der Anmeldung";
            LoggedId = 0;
        }

        private static LogAppModul GetAppModul(LogAppModul appModul)
        {
            // A module passed by the caller wins. Null falls back to the static AppModul, and if
            // that is also Null the entry is tagged UnknownApp.
            if (appModul == LogAppModul.Null)
                appModul = AppModul;

            if (appModul == LogAppModul.Null)
                appModul = LogAppModul.UnknownApp;

            return appModul;
        }

        /// <summary>
        /// Löscht alle Logs die z.B. älter als 30 Tage sind
        /// </summary>
        /// <param name="altDays"></param>
        public static void Delete(int altDays)
        {
            // 0 days disables file cleanup entirely.
            if (altDays == 0) return;
            string logFilePath = "";
            string fileName;
            string[] nameParts;

            DateTime actDate = DateTime.Now.Date;
            DateTime fileDate;
            DateTime deleteDate;

            // Mirrors the folder choice Save makes for its file fallback, without Save's
            // CommonApplicationData alternative.
            if (AppModul == LogAppModul.ZEWeb)
                logFilePath = Environment.GetEnvironmentVariable("windir") + @"\Temp";
            else
            {
                logFilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "EvroLor Solutions\\EvroLor Logfiles");
            }

            if (!Directory.Exists(logFilePath))
                return;
            DirectoryInfo dir = new DirectoryInfo(logFilePath);

            FileInfo[] inhalt = dir.GetFiles();
            actDate = DateTime.Now;
            actDate = actDate.Date;
            // The cutoff is midnight of today minus altDays. With altDays 30, a file dated 31 days
            // ago is deleted, while one dated exactly 30 days ago is kept, because the comparison
            // is strictly less-than.
            deleteDate = actDate.AddDays(-altDays);
            foreach (FileInfo fi in inhalt)
            {
                fileName = fi.Name;
                // Names written by Save split into ExeName, the yyyy-MM-dd date and Log.txt. Files
                // with no underscore, or whose second part does not parse as a date, are skipped.
                nameParts = fileName.Split(new[] { '_' });
                if (nameParts.Length > 1)
                {

                    if (DateTime.TryParse(nameParts[1], out fileDate))
                    {
                        // Files of other executables sharing the folder are left alone.
                        if (fileDate < deleteDate && ExeName == nameParts[0])
                        {
                            File.Delete(Path.Combine(logFilePath, fi.Name));
                        }
                    }
                }
            }
        }

        private static void SetLogShema()
        {
            // All four routes are set to ToSQL the first time, and nothing in this class assigns
            // them otherwise.
            if (!ersteStartIsFerig)
            {
                ErrorForSave = LogSaveTyp.ToSQL;
                InfoForSave = LogSaveTyp.ToSQL;
                ImportantForSave = LogSaveTyp.ToSQL;
                ExtendedForSave = LogSaveTyp.ToSQL;
                ersteStartIsFerig = true;
            }
        }

        /// <summary>
        /// Error - Ein Fehler hat den Abbruch des Prozesses zur Folge
        /// </summary>
        /// <param name="errMsg">Anzuzeigende Nachricht</param>
        /// <returns></returns>
        public static bool Error(string errMsg, LogAppModul appModul = LogAppModul.Null)
        {
            return Save(errMsg, "", null, LogErrorTyp.Error, appModul);
        }

        /// <summary>
        /// Error - Ein Fehler hat den Abbruch des Prozesses zur Folge
        /// </summary>
        /// <param name="ex">Exception</param>
        /// <returns></returns>
        public static bool Error(Exception ex, LogAppModul appModul = LogAppModul.Null)
        {
            return Save(ex.Message, ex.StackTrace, ex.InnerException, LogErrorTyp.Error, appModul);

        }

        /// <summary>
        /// Error - Ein Fehler hat den Abbruch des Prozesses zur Folge
        /// </summary>
        /// <param name="ex">Exception</param>
        /// <returns></returns>
        public static bool Error(Exception ex, string extendMessage, LogAppModul appModul = LogAppModul.Null)
        {
            // The stored message is the caller's text, then "; Windows message:", then the
            // exception message.
            return Save(extendMessage + "; Windows message:" + ex.Message, ex.StackTrace, ex.InnerException, LogErrorTyp.Error, appModul);

        }

        /// <summary>
        /// Info - Wichtige Meldung
        /// </summary>
        /// <param name="importantMsg">Anzuzeigende Nachricht</param>
        /// <returns></returns>
        public static bool Important(string importantMsg, LogAppModul appModul = LogAppModul.Null)
        {
            return Save(importantMsg, "", null, LogErrorTyp.Important, appModul);

        }

        /// <summary>
        /// Info - Eine Meldung ohne Auswirkung auf den Prozess
        /// </summary>
        /// <param name="infoMsg">Anzuzeigende Nachricht</param>
        /// <returns></returns>
        public static bool Info(string infoMsg, LogAppModul appModul = LogAppModul.Null)
        {
            return Save(infoMsg, "", null, LogErrorTyp.Info, appModul);

        }

        /// <summary>
        /// Routed by ErrorForSave in Save.
        /// </summary>
        public static bool Debug(string debugMsg, LogAppModul appModul = LogAppModul.Null)
        {
            return Save(debugMsg, "", null, LogErrorTyp.Debug, appModul);
        }

        /// <summary>
        /// Stored only when the global parameter EXTENDED_LOG is "1"; otherwise Save returns false
        /// without writing anything.
        /// </summary>
        public static bool Extended(string extendedMsg, LogAppModul appModul = LogAppModul.Null)
        {
            return Save(extendedMsg, "", null, LogErrorTyp.Extended, appModul);
        }

        /// <summary>
        /// Error - speichert einen Fehler mit seinem Fehlercode
        /// </summary>
        public static bool Save(int errorCode, string message, string stackTrace, Exception innerExeption)
        {
            // Error code 0 means no code, so the message is kept alone; otherwise code 42 with
            // "Timeout" gives "42 Timeout". The entry is logged as Error with the current
            // AppModul.
            return Save(errorCode == 0 ? message : errorCode + " " + message, stackTrace, innerExeption, LogErrorTyp.Error);
        }

        /// <summary>
        /// Returns true when the entry reached the database, was dropped as a repeat, or was
        /// appended to the file. Returns false when Extended logging is off, no folder path is
        /// found, or any step throws.
        /// </summary>
        private static bool Save(string message = null, string stackTrace = null, Exception innerExeption = null, LogErrorTyp errorTyp = LogErrorTyp.Info, LogAppModul appModul = LogAppModul.Null, int kontextTyp = 0)
        {
            try
            {
                appModul = GetAppModul(appModul);

                string logFilePath = String.Empty;
                // Captured once, so the file name uses the day the call started.
                string actualDate = DateTime.Now.ToString("yyyy-MM-dd");

                // Must run before routing so the four fields hold their first-run values.
                SetLogShema();

                // The database text starts with a space and the user, e.g. " Admin; Disk full";
                // the file line below uses the raw message instead.
                string logString = " " + UserName + "; " + message.ToStringOrDefault();
                if (stackTrace == null)
                    stackTrace = "";

                //Extended-Type kann nur Gespeichert werden, wenn das Param EXTENDED_LOG gesetzt ist.
                if (errorTyp == LogErrorTyp.Extended && GlobalParameterManager.GetItem("EXTENDED_LOG", false).value != "1")
                {
                    // Checked before any write, so a disabled Extended entry costs one parameter
                    // lookup and nothing else.
                    return false;
                }

                // Only the ToSQL branches overwrite this, and it decides below whether the file
                // fallback runs.
                bool saveOk = true;

                switch (errorTyp)
                {
                    case LogErrorTyp.Error:
                        if (ErrorForSave == LogSaveTyp.ToSQL)
                            saveOk = AddLog(errorTyp, appModul, LoggedId, kontextTyp, logString, stackTrace);
                        else if (ErrorForSave == LogSaveTyp.ToFile)
                            ;
                        else if (ErrorForSave == LogSaveTyp.ToAll)
                            AddLog(errorTyp, appModul, LoggedId, kontextTyp, logString, stackTrace);
                        break;
                    case LogErrorTyp.Info:
                        if (InfoForSave == LogSaveTyp.ToSQL)
                            saveOk = AddLog(errorTyp, appModul, LoggedId, kontextTyp, logString, stackTrace);
                        else if (InfoForSave == LogSaveTyp.ToFile)
                            ;
                        else if (InfoForSave == LogSaveTyp.ToAll)
                            AddLog(errorTyp, appModul, LoggedId, kontextTyp, logString, stackTrace);

                        break;
                    case LogErrorTyp.Important:
                        if (ImportantForSave == LogSaveTyp.ToSQL)
                            saveOk = AddLog(errorTyp, appModul, LoggedId, kontextTyp, logString, stackTrace);
                        else if (ImportantForSave == LogSaveTyp.ToFile)
                            ;
                        else if (ImportantForSave == LogSaveTyp.ToAll)
                            AddLog(errorTyp, appModul, LoggedId, kontextTyp, logString, stackTrace);

                        break;
                    case LogErrorTyp.Debug:
                        // Debug entries are routed by ErrorForSave rather than by a field of their
                        // own.
                        if (ErrorForSave == LogSaveTyp.ToSQL)
                            saveOk = AddLog(errorTyp, appModul, LoggedId, kontextTyp, logString, stackTrace);
                        else if (ErrorForSave == LogSaveTyp.ToFile)
                            ;
                        else if (ErrorForSave == LogSaveTyp.ToAll)
                            AddLog(errorTyp, appModul, LoggedId, kontextTyp, logString, stackTrace);

                        break;
                    case LogErrorTyp.Extended:
                        if (ExtendedForSave == LogSaveTyp.ToSQL)
                            saveOk = AddLog(errorTyp, appModul, LoggedId, kontextTyp, logString, stackTrace);
                        else if (ExtendedForSave == LogSaveTyp.ToFile)
                            ;
                        else if (ExtendedForSave == LogSaveTyp.ToAll)
                            AddLog(errorTyp, appModul, LoggedId, kontextTyp, logString, stackTrace);

                        break;
                }
                // With all routes at ToSQL, a successful insert or a suppressed repeat ends here.
                // A failed insert falls through, and the entry goes to the daily file instead. The
                // test reads ExtendedForSave whatever the entry's type.
                if ((ExtendedForSave == LogSaveTyp.ToSQL || ExtendedForSave == LogSaveTyp.Off) && saveOk)
                {
                    return true;
                }

                // ZEWeb logs go to the Windows Temp folder; other modules use the roaming
                // application-data folder.
                if (appModul == LogAppModul.ZEWeb)
                    logFilePath = Environment.GetEnvironmentVariable("windir") + @"\Temp";
                else
                {
                    string commonAppDataFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

                    // auslesen funktioniert ist aber nicht mehr vorhanden
                    if (string.IsNullOrWhiteSpace(commonAppDataFolder))
                    {
                        // If the user's application-data path is empty, the machine-wide one is
                        // tried. If both are empty, nothing is written and false is returned.
                        commonAppDataFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                        if (string.IsNullOrWhiteSpace(commonAppDataFolder))
                            return false;
                    }
                    logFilePath = Path.Combine(commonAppDataFolder, "EvroLor Solutions\\EvroLor Logfiles");
                }

                if (!Directory.Exists(logFilePath))
                    Directory.CreateDirectory(logFilePath);

                // One file per executable and day: ExeName "Client" gives
                // Client_yyyy-MM-dd_Log.txt, the pattern Delete and ShowLogFile rely on.
                string logFile = Path.Combine(logFilePath, ExeName + "_" + actualDate + "_Log.txt");
                // A new file first gets a line TEST, and the real entry is appended after it.
                if (!File.Exists(logFile))
                {
                    using (StreamWriter sw = File.AppendText(logFile))
                    {
                        sw.WriteLine("TEST");
                        sw.Flush();
                        sw.Close();
                    }
                }
                try
                {
                    using (StreamWriter sw = File.AppendText(logFile))
                    {
                        // The line holds local time, user, message and stack trace; single quotes
                        // in the stack trace become spaces.
                        sw.WriteLine(String.Format("{0} {1} {2} {3}", DateTime.Now, UserName, message.ToStringOrDefault(), stackTrace.ToStringOrDefault().Replace("'", " ")));
                        sw.Close();
                    }
                }
                catch
                {
                    // A failed append returns false; the outer catch turns a failure in any
                    // earlier step into false the same way.
                    return false;
                }
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Schreibt den übergebenen Fehler weiter an das SQL Log        
        /// </summary>
        /// <param name="errorTyp"></param>
        /// <param name="appModul"></param>
        /// <param name="loggedId"></param>
        /// <param name="kontextTyp"></param>
        /// <param name="message"></param>
        /// <param name="stackTrace"></param>
        /// <param name="kontextSubTyp"></param>
        /// <param name="skipCheck"></param>
        /// <returns></returns>
        public static bool AddLog(LogErrorTyp errorTyp, LogAppModul appModul, ulong loggedId, int kontextTyp, string message, string stackTrace = "", int kontextSubTyp = 0, bool skipCheck = false)
        {
            // Resolved here too, because callers outside Save may pass Null.
            appModul = GetAppModul(appModul);

            try
            {
                // The duplicate filter applies only in SyncService mode, and skipCheck lets a
                // caller force the write.
                if (logsChecking && !skipCheck)
                {
                    lock (logHistory)
                    {
                        // A match needs the same module, type and context, and the new message
                        // must contain the stored one. For example, stored "Timeout" matches
                        // "Timeout at host A".
                        if (logHistory.Any(l => l.AppModul == appModul && l.ErrorTyp == errorTyp && l.KontextTyp == kontextTyp && message.Contains(l.Message)))
                        {
                            LogDataHistory currentLog = logHistory.Find(l => l.AppModul == appModul && l.ErrorTyp == errorTyp && l.KontextTyp == kontextTyp && message.Contains(l.Message));

                            // Within an hour of the stored time, the entry is dropped and true is
                            // returned. After that, the stored time is refreshed and the entry is
                            // written, so a message repeated every minute reaches the database
                            // about once an hour.
                            if (currentLog.TimeStamp + historyPeriod > DateTime.Now)
                                return true;
                            else
                                currentLog.TimeStamp = DateTime.Now;
                        }
                        else
                        {
                            // First occurrence: remembered with the current time, then written.
                            var curLog = new LogDataHistory
                            {
                                AppModul = appModul,
                                ErrorTyp = errorTyp,
                                KontextTyp = kontextTyp,
                                Message = message,
                                TimeStamp = DateTime.Now
                            };

                            logHistory.Add(curLog);
                        }
                    }
                }
            }
            catch (Exception)
            {

            }

            // Reached after the filter even when it threw, since the empty catch swallows those
            // errors and the entry is still written.
            return SaveLogToSQL(errorTyp, appModul, loggedId, kontextTyp, message, stackTrace, kontextSubTyp);
        }

        private static bool SaveLogToSQL(LogErrorTyp errorTyp, LogAppModul appModul, ulong loggedId, int kontextTyp, string message, string stackTrace, int kontextSubTyp)
        {
            // Without a connection string nothing is attempted, and the false result lets Save
            // fall back to the file.
            if (string.IsNullOrEmpty(Contect.ConnectionString))
            {
                return false;
            }
            // timeStamp is filled by GETDATE(), the database server's clock, not the caller's.
            string sqlCommand = "INSERT INTO LogData (appModul, errorTyp, kontextTyp ,kontextSubTyp, loggedId, timeStamp, message, stackTrace, version) VALUES (@APP_MODUL, @ERROR_TYP, @KONTEXT_TYP, @KONTEXT_SUB_TYP, @LOGGED_ID, GETDATE(), @MESSAGE, @STACK_TRACE, @VERSION)";

            SqlCommand commandUpdate = new SqlCommand();
            commandUpdate.CommandTimeout = 300;
            SqlConnection connection = new SqlConnection(Contect.ConnectionString);
            try
            {
                commandUpdate.Connection = connection;
                commandUpdate.CommandText = sqlCommand;
                // Module and type enums are stored as TinyInt, so their values must fit in a byte.
                commandUpdate.Parameters.Add("@APP_MODUL", SqlDbType.TinyInt).Value = (byte)appModul;
                commandUpdate.Parameters.Add("@ERROR_TYP", SqlDbType.TinyInt).Value = (byte)errorTyp;
                commandUpdate.Parameters.Add("@KONTEXT_TYP", SqlDbType.TinyInt).Value = kontextTyp;
                //Erlaubter Wertebereich TinyInt in DB 0..254
                if (kontextSubTyp < 0 || kontextSubTyp > 254)
                {
                    // Values outside 0..254, e.g. 300 or -1, are stored as 0 instead of failing
                    // the insert.
                    kontextSubTyp = 0;
                }
                commandUpdate.Parameters.Add("@KONTEXT_SUB_TYP", SqlDbType.TinyInt).Value = kontextSubTyp;
                // The ulong id is reinterpreted as long for the BigInt column.
                commandUpdate.Parameters.Add("@LOGGED_ID", SqlDbType.BigInt).Value = (long)loggedId;
                commandUpdate.Parameters.Add("@MESSAGE", SqlDbType.VarChar).Value = message;
                commandUpdate.Parameters.Add("@STACK_TRACE", SqlDbType.VarChar).Value = stackTrace;
                commandUpdate.Parameters.Add("@VERSION", SqlDbType.VarChar).Value = Version;

                // Executed through Contect. Any exception is caught below and reported as false,
                // never rethrown.
                Contect.ExecuteNonQuery(commandUpdate, false);

                return true;
            }
            catch (Exception ex1)
            {
                return false;
            }
        }

        /// <summary>
        /// Returns the number of LogData rows, or 0 for NULL or an error; errors are logged through
        /// Error.
        /// </summary>
        public static int GetCountAllLogs()
        {
            string sqlCommandGet = "SELECT COUNT(*) AS logCount FROM LogData";
            int logCount = 0;

            SqlCommand commandGet = new SqlCommand();
            SqlConnection connection = new SqlConnection(Contect.ConnectionString);
            commandGet.CommandTimeout = 300;
            try
            {
                commandGet.Connection = connection;
                commandGet.CommandText = sqlCommandGet;
                connection.Open();

                SqlDataReader rs;
                rs = commandGet.ExecuteReader();

                if (rs.HasRows)
                {
                    // Only the first row is used: COUNT(*) yields a single row, and the
                    // unconditional break stops after it.
                    while (rs.Read())
                    {
                        object logCountNull = rs["logCount"];

                        if (logCountNull == null || logCountNull == DBNull.Value)
                        {
                            break;
                        }
                        else
                        {
                            // COUNT(*) returns a SQL int, which unboxes as int.
                            logCount = (int)logCountNull;
                        }
                        break;
                    }
                }
            }
            catch (Exception ex1)
            {
                Error(ex1);
            }
            finally
            {
                connection.Close();
            }

            return logCount;
        }

        /// <summary>
        /// Same pattern as GetCountAllLogs, limited to rows whose appModul column equals 1.
        /// </summary>
        public static int GetCountSyncServiceLogs()
        {
            string sqlCommandGet = "SELECT COUNT(*) AS logCount FROM LogData WHERE appModul = 1";
            int syncLogCount = 0;

            SqlCommand commandGet = new SqlCommand();
            SqlConnection connection = new SqlConnection(Contect.ConnectionString);
            commandGet.CommandTimeout = 300;
            try
            {
                commandGet.Connection = connection;
                commandGet.CommandText = sqlCommandGet;
                connection.Open();

                SqlDataReader rs;
                rs = commandGet.ExecuteReader();

                if (rs.HasRows)
                {
                    while (rs.Read())
                    {
                        object logCountNull = rs["logCount"];

                        if (logCountNull == null || logCountNull == DBNull.Value)
                        {
                            break;
                        }
                        else
                        {
                            syncLogCount = (int)logCountNull;
                        }
                        break;
                    }
                }
            }
            catch (Exception ex1)
            {
                Error(ex1);
            }
            finally
            {
                connection.Close();
            }

            return syncLogCount;
        }

        public static void ShowLogFile()
        {
            string actualDate = DateTime.Now.ToString("yyyy-MM-dd");
            var commonAppDataFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            // Looks only in the roaming application-data folder, so ZEWeb files in the Windows
            // Temp folder are not found, and nothing happens if no file was written today.
            var logFile = Path.Combine(Path.Combine(commonAppDataFolder, "EvroLor Solutions\\EvroLor Logfiles"), ExeName + "_" + actualDate + "_Log.txt");
            if (File.Exists(logFile))
            {
                Process.Start(logFile);
            }

        }

        /// <summary>
        /// aus Job in der alle Logs zugeordnet werden
        /// </summary>
        /// <param name="jobId"></param>
        /// <returns></returns>
        public static List<LogData> GetLogsFromJob(int jobId)
        {
            // The job id is matched against kontextSubTyp. SaveLogToSQL stores only 0..254 there,
            // so larger ids find no rows written by this class.
            string sqlCommandGet = "SELECT * FROM LogData WHERE kontextSubTyp = @JOB_ID";
            List<LogData> logDataList = new List<LogData>();

            SqlCommand commandGet = new SqlCommand();
            SqlConnection connection = new SqlConnection(Contect.ConnectionString);
            commandGet.CommandTimeout = 300;
            try
            {
                commandGet.Connection = connection;
                commandGet.CommandText = sqlCommandGet;
                commandGet.Parameters.Add("@JOB_ID", SqlDbType.Int).Value = jobId;
                connection.Open();

                SqlDataReader rs;
                rs = commandGet.ExecuteReader();

                if (rs.HasRows)
                {
                    while (rs.Read())
                    {
                        LogData logEntry = new LogData();
                        // Every column is cast directly, so a NULL in any of them throws; the
                        // catch logs it, and the rows read so far are returned.
                        logEntry.LogdId = (ulong)((long)rs["logId"]);
                        logEntry.AppModul = (LogAppModul)((byte)rs["appModul"]);
                        logEntry.ErrorTyp = (LogErrorTyp)((byte)rs["errorTyp"]);
                        logEntry.KontextTyp = (int)((byte)rs["kontextTyp"]);
                        logEntry.KontextSubTyp = (int)((byte)rs["kontextSubTyp"]);
                        logEntry.LoggedId = (ulong)((long)rs["loggedId"]);
                        logEntry.Message = (string)rs["message"];
                        logEntry.StackTrace = (string)rs["stackTrace"];
                        logEntry.Version = (string)rs["version"];
                        logEntry.TimeStamp = (DateTime)rs["timeStamp"];
                        logDataList.Add(logEntry);
                    }
                }
            }
            catch (Exception ex1)
            {
                Error(ex1);
            }
            finally
            {
                connection.Close();
            }

            // Highest logId first.
            logDataList = logDataList.OrderByDescending(x => x.LogdId).ToList();

            return logDataList;
        }

        //Holt alle Log Daten die nach einem angegebenen Datum erstellt wurden. Und in nach den il Ausfiltern.
        public static List<LogData> GetLogs(DateTimeOffset startTime, bool errorShov, bool infoShov, bool important)
        {
            // Rows at or after startTime, oldest first.
            string sqlCommandGet = "SELECT * FROM LogData WHERE timeStamp >= @TIME_STAMP ORDER BY timeStamp";
            List<LogData> logDataList = new List<LogData>();

            using (SqlConnection connection = new SqlConnection(Contect.ConnectionString))
            using (SqlCommand commandGet = new SqlCommand(sqlCommandGet, connection))
            {
                // The offset value is converted to local time before it is compared with
                // timeStamp.
                commandGet.Parameters.Add("@TIME_STAMP", SqlDbType.DateTime).Value = startTime.LocalDateTime;
                try
                {
                    connection.Open();
                    using (SqlDataReader rs = commandGet.ExecuteReader())
                    {
                        while (rs.Read())
                        {
                            LogErrorTyp errorTyp = (LogErrorTyp)((byte)rs["errorTyp"]);
                            // Error, Info and Important rows follow their flags. Extended rows are
                            // always included, and Debug rows only while a debugger is attached.
                            if ((errorTyp == LogErrorTyp.Error && errorShov)
                                 || (errorTyp == LogErrorTyp.Info && infoShov)
                                 || (errorTyp == LogErrorTyp.Important && important)
                                 || (errorTyp == LogErrorTyp.Extended)
                                 || (errorTyp == LogErrorTyp.Debug && Debugger.IsAttached)
                            )
                            {
                                LogData logEntry = new LogData();
                                logEntry.LogdId = (ulong)((long)rs["logId"]);
                                logEntry.AppModul = (LogAppModul)((byte)rs["appModul"]);
                                logEntry.ErrorTyp = errorTyp;
                                logEntry.KontextTyp = (int)((byte)rs["kontextTyp"]);
                                logEntry.KontextSubTyp = (int)((byte)rs["kontextSubTyp"]);
                                logEntry.LoggedId = (ulong)((long)rs["loggedId"]);
                                logEntry.Message = (string)rs["message"];
                                logEntry.StackTrace = (string)rs["stackTrace"];
                                logEntry.Version = (string)rs["version"];
                                logEntry.TimeStamp = (DateTime)rs["timeStamp"];
                                logDataList.Add(logEntry);
                            }
                        }
                    }
                }
                catch (Exception ex1)
                {
                    // Errors are logged, and the rows collected so far are returned.
                    Error(ex1);
                }
            }

            return logDataList;
        }

        /// <summary>
        /// Holt die Anzahl aller Log Datensätze mit einer Option, die nach den Logs zu Filtern.
        /// </summary>
        /// <returns></returns>
        public static int GetCountOlderThan(int days)
        {
            string sqlCommandGet = "SELECT COUNT(*) AS logCount FROM LogData WHERE timeStamp < @ERSTELLT";
            // The cutoff keeps the time of day: with days 30, rows older than exactly 30×24 hours
            // before now are counted.
            DateTime deleteDate = DateTime.Now.AddDays(-days);
            int logsCount = 0;

            SqlCommand commandGet = new SqlCommand();
            SqlConnection connection = new SqlConnection(Contect.ConnectionString);
            commandGet.CommandTimeout = 300;
            try
            {
                commandGet.Connection = connection;
                commandGet.CommandText = sqlCommandGet;
                commandGet.Parameters.Add("@ERSTELLT", SqlDbType.DateTime).Value = deleteDate;

                connection.Open();

                SqlDataReader rs;
                rs = commandGet.ExecuteReader();

                if (rs.HasRows)
                {
                    while (rs.Read())
                    {
                        object logCountNull = rs["logCount"];
                        if (logCountNull == null || logCountNull == DBNull.Value)
                        {
                            break;
                        }
                        else
                        {
                            logsCount = (int)logCountNull;
                        }


                        break;
                    }
                }
            }
            catch (Exception ex1)
            {
                Error(ex1);
            }
            finally
            {
                connection.Close();
            }

            return logsCount;
        }

        /// <summary>
        /// Counts SyncServices rows with isDeleted = 0; DeleteLogsWithSuite uses it to decide
        /// whether any service remains.
        /// </summary>
        public static int GetServicesCount()
        {
            // Alle nicht Löschung
            string sqlCommandGet = "SELECT COUNT(*) AS syncCount FROM SyncServices WHERE isDeleted = 0";
            int servicesCount = 0;

            SqlCommand commandGet = new SqlCommand();
            SqlConnection connection = new SqlConnection(Contect.ConnectionString);
            commandGet.CommandTimeout = 300;
            try
            {
                commandGet.Connection = connection;
                commandGet.CommandText = sqlCommandGet;
                connection.Open();

                SqlDataReader rs;
                rs = commandGet.ExecuteReader();

                if (rs.HasRows)
                {
                    while (rs.Read())
                    {
                        object synCountNull = rs["syncCount"];
                        if (synCountNull == null || synCountNull == DBNull.Value)
                        {
                            break;
                        }
                        else
                        {
                            servicesCount = (int)synCountNull;
                        }
                        break;
                    }
                }
            }
            catch (Exception ex1)
            {
                Error(ex1);
            }
            finally
            {
                connection.Close();
            }

            return servicesCount;
        }

        /// <summary>
        /// Checkt nach dem kompletten löschen einer Suite, das alle Logs gleich mit gelöscht werden.
        /// </summary>
        public static void DeleteLogsWithSuite()
        {
            // Any exception in this cleanup is swallowed and the method simply returns.
            try
            {
                /* Checken ob noch eine aktive Suite vorhanden ist.*/
                if (GetServicesCount() > 0)
                    return;


                /*Checken wann die Logs das letzte mal gelöscht wurden, 1* pro Tag/Tag  */
                string DateLastClean = GlobalParameterManager.GetItem("LOGS_DELETED", false).value;

                // LOGS_DELETED holds the last cleanup time in sortable form. Empty or unparseable
                // values count as never cleaned, so cleanup runs.
                DateTime lastClean;
                if (string.IsNullOrWhiteSpace(DateLastClean) || !DateTime.TryParse(DateLastClean, out lastClean))
                    lastClean = DateTime.MinValue;

                // Runs at most once per calendar day: a stamp from any time today blocks it, while
                // one from yesterday does not.
                if (lastClean < DateTime.Now.Date)
                {
                    // The age limit comes from the maintenance setting Global_LogDeleteDays, with
                    // 30 passed as the default.
                    int logDeleteDays = GetSyncServiceSettings(SyncSettingsTyp.Maintenance).ToInt(SyncSettingsEnum.Global_LogDeleteDays, 30);

                    /* Checken ob noch alte Log dateien vorhanden sind.*/
                    int logCount = GetCountOlderThan(logDeleteDays);
                    // The count is taken before deleting, so the Info message reports how many
                    // rows were targeted.
                    if (logCount > 0)
                    {
                        if (DeleteLogsOlderThan(logDeleteDays))
                            Info($"{logCount} alte Logdateien gelöscht");
                    }
                }
            }
            catch { }
        }

        public static bool DeleteLogsOlderThan(int days)
        {
            // Deletes in batches of at most 10,000 rows. For example, 25,000 old rows take four
            // executions (10,000, 10,000, 5,000, 0), with a 100 ms pause after each of the first
            // three.
            string sqlCommandDelete = "DELETE TOP (@BatchSize) FROM LogData WHERE timeStamp < @ERSTELLT";
            // The cutoff is taken from now, including the time of day.
            DateTime deleteDate = DateTime.Now.AddDays(-days);
            int batchSize = 10000;

            SqlConnection connection = new SqlConnection(Contect.ConnectionString);

            SqlCommand commandDelete = new SqlCommand();
            commandDelete.CommandTimeout = 300;
            commandDelete.Connection = connection;
            commandDelete.CommandText = sqlCommandDelete;
            commandDelete.Parameters.Add("@ERSTELLT", SqlDbType.DateTime).Value = deleteDate;
            commandDelete.Parameters.Add("@BatchSize", SqlDbType.Int).Value = batchSize;

            try
            {
                connection.Open();

                int deletedRows;
                do
                {
                    deletedRows = commandDelete.ExecuteNonQuery();

                    if (deletedRows > 0)
                    {
                        // Um die Datenbank nicht wirklich zu ärgern.
                        System.Threading.Thread.Sleep(100);
                    }
                } while (deletedRows > 0);



            }
            catch (Exception ex1)
            {
                Error(ex1);
                // On failure the stamp below is not written, so DeleteLogsWithSuite tries again on
                // its next call.
                return false;
            }
            finally
            {
                connection.Close();
            }
            // Speichern wann wir das letzte mal ...

            GlobalParameterManager.Save(new GlobalParameter()
            {
                parameter = "LOGS_DELETED",
                value = DateTime.Now.ToString("s")
            });


            // The "s" stamp written just above is what DeleteLogsWithSuite parses to enforce its
            // once-a-day rule.
            return true;

        }

        /// <summary>
        /// Löscht die gesamte Logs
        /// </summary>
        /// <returns></returns>
        public static bool DeleteLogsFull()
        {
            // TRUNCATE removes every row in one statement, unlike the batched DeleteLogsOlderThan,
            // and it also stamps LOGS_DELETED.
            string sqlCommandDelete = "TRUNCATE TABLE LogData";

            SqlCommand commandDelete = new SqlCommand();
            SqlConnection connection = new SqlConnection(Contect.ConnectionString);
            commandDelete.CommandTimeout = 300;
            try
            {
                commandDelete.Connection = connection;
                commandDelete.CommandText = sqlCommandDelete;

                connection.Open();

                commandDelete.ExecuteNonQuery();

            }
            catch (Exception ex1)
            {
                Error(ex1);
                return false;
            }
            finally
            {
                connection.Close();
            }

            // Speichern wann wir das letzte mal ...
            GlobalParameterManager.Save(new GlobalParameter()
            {
                parameter = "LOGS_DELETED",
                value = DateTime.Now.ToString("s")
            });
            return true;
        }

        /// <summary>
        /// Verkleinert die Logdatei der Datenbank
        /// </summary>
        /// <returns></returns>
        public static void ShringLogFile()
        {
            // Lists the current database's files; the first whose logical name contains _log is
            // taken as the log file to shrink.
            string sqlCommandGet = "SELECT name FROM sys.database_files";

            SqlCommand commandGet = new SqlCommand();
            SqlConnection connection = new SqlConnection(Contect.ConnectionString);
            commandGet.CommandTimeout = 300;
            try
            {
                commandGet.Connection = connection;
                commandGet.CommandText = sqlCommandGet;
                connection.Open();
                var reader = commandGet.ExecuteReader();
                string logFileName = "";
                string databaseFileName = "";
                if (reader.HasRows)
                {
                    while (reader.Read())
                    {
                        databaseFileName = (string)reader["name"];
                        // The match is case-sensitive: MyDb_log matches, MyDb_Log does not.
                        if (databaseFileName.Contains("_log"))
                        {
                            logFileName = databaseFileName;
                            break;
                        }
                    }
                }
                // The reader must be closed before the same command and connection run the shrink.
                reader.Close();

                // If no matching file is found, nothing is shrunk and LOGS_DELETED is not stamped.
                if (string.IsNullOrWhiteSpace(logFileName))
                    return;

                // The file name cannot be a parameter here, so it is wrapped in double quotes with
                // any embedded quotes doubled.
                string sqlCommandShrink = "DBCC SHRINKFILE (\"" + logFileName.Replace("\"", "\"\"") + "\")";

                commandGet.CommandText = sqlCommandShrink;
                commandGet.Parameters.Clear();
                commandGet.ExecuteNonQuery();

            }
            catch (Exception ex1)
            {
                // Errors are logged and skip the LOGS_DELETED stamp. After a successful shrink,
                // the stamp makes DeleteLogsWithSuite skip its cleanup for the rest of the day.
                Error(ex1);
                return;
            }
            finally
            {
                connection.Close();
            }

            // Speichern wann wir das letzte mal ...
            GlobalParameterManager.Save(new GlobalParameter()
            {
                parameter = "LOGS_DELETED",
                value = DateTime.Now.ToString("s")
            });

        }

        /// <summary>
        /// Holt eine Liste aller Syncsetting 
        /// </summary>
        /// <returns></returns>
        public static SyncSettingsList GetSyncServiceSettings(SyncSettingsTyp settingsTyp)
        {
            // Reads every setting row of the given type into a SyncSettingsList; on error, the
            // rows read so far are returned after logging.
            string sqlCommandGet = "SELECT * FROM SyncServiceSettings WHERE settingTyp = @SETTINGTYP";
            var setList = new SyncSettingsList();

            SqlCommand commandGet = new SqlCommand();
            SqlConnection connection = new SqlConnection(Contect.ConnectionString);
            try
            {
                commandGet.Connection = connection;
                commandGet.CommandText = sqlCommandGet;
                commandGet.Parameters.Add("@SETTINGTYP", SqlDbType.Int).Value = (int)settingsTyp;

                connection.Open();

                SqlDataReader rs;
                rs = commandGet.ExecuteReader();

                if (rs.HasRows)
                {
                    while (rs.Read())
                    {
                        // Columns are cast directly, so a NULL setting or value throws at that row
                        // and ends the read.
                        SyncSetting setting = new SyncSetting((SyncSettingsTyp)((int)rs["settingTyp"]), (int)rs["contextId"], (string)rs["setting"], (string)rs["value"]);

                        setList.Add(setting);
                    }
                }
            }
            catch (Exception ex1)
            {
                Error(ex1);
            }
            finally
            {
                connection.Close();
            }

            return setList;
        }
    }




}
