using EvroLor.Utils.Data.BL;
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Text.RegularExpressions;

namespace EvroLor.Utils.Data.DAL
{
    /// <summary>
    /// Datenzugriff auf den SQL Server der Suite
    /// </summary>
    public static class Contect
    {
        /// <summary>
        /// Ordner neben dem Assembly, aus dem ExcuteScript die Skripte lädt
        /// </summary>
        public const string SCRIPT_ORDNER = "UpdateScripts";

        /// <summary>
        /// Verbindung zur Datenbank; setzt die Anwendung nach der Anmeldung
        /// </summary>
        public static string ConnectionString { get; set; }

        /// <summary>
        /// Sprache der Oberfläche (z.B. "de"), die an die Stored Procedures geht
        /// </summary>
        public static string Language { get; set; } = "de";

        /// <summary>
        /// Führt eine Abfrage oder Anweisung aus und liefert die erste Ergebnismenge (bei Anweisungen leer).
        /// Fehler der Datenbank kommen als SqlException zurück.
        /// </summary>
        /// <param name="sql">T-SQL</param>
        /// <param name="logError">TRUE: Fehler zusätzlich über AppLogManager protokollieren</param>
        /// <param name="connectionString">andere Verbindung; leer: ConnectionString</param>
        public static DataTable OpenCommand(string sql, bool logError = false, string connectionString = "")
        {
            // An empty connectionString falls back to ConnectionString. Each call uses its own
            // connection, and Fill opens and closes it.
            using (var connection = new SqlConnection(string.IsNullOrEmpty(connectionString) ? ConnectionString : connectionString))
            using (var cmd = new SqlCommand(sql, connection) { CommandTimeout = 300 })
            using (var adapter = new SqlDataAdapter(cmd))
            {
                try
                {
                    var table = new DataTable();
                    // Only the first result set is kept. Statements without a result give an empty
                    // table, so Rows[0] is not there.
                    adapter.Fill(table);
                    return table;
                }
                catch (SqlException ex)
                {
                    if (logError)
                        AppLogManager.Error(ex, sql);
                    // A bare throw keeps the original stack trace for the caller.
                    throw;
                }
            }
        }

        /// <summary>
        /// Führt einen vorbereiteten Befehl aus; die Verbindung des Befehls darf offen oder geschlossen sein.
        /// </summary>
        public static int ExecuteNonQuery(SqlCommand cmd, bool logError)
        {
            // Remembers whether the caller had already opened the connection. The finally block
            // then closes only a connection opened here.
            bool open = cmd.Connection.State == ConnectionState.Open;
            try
            {
                if (!open)
                    cmd.Connection.Open();
                return cmd.ExecuteNonQuery();
            }
            catch (SqlException ex)
            {
                if (logError)
                    AppLogManager.Error(ex, cmd.CommandText);
                throw;
            }
            finally
            {
                if (!open)
                    cmd.Connection.Close();
            }
        }

        /// <summary>
        /// Führt SQL aus und liefert den ersten Wert als long (0, wenn es keinen gibt)
        /// </summary>
        public static long ExecuteScalarLong(string sql)
        {
            object value = ExecuteScalar(sql);
            // No row (null) and a NULL value (DBNull) both give 0.
            return value == null || value == DBNull.Value ? 0 : Convert.ToInt64(value);
        }

        /// <summary>
        /// INFORMATION_SCHEMA.TABLES also lists views, so this is also true for a view of that
        /// name. Only the name is compared, in any schema.
        /// </summary>
        public static bool ExistTable(string table)
        {
            return Exists("SELECT COUNT(*) FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = @name", table);
        }

        /// <summary>
        /// Compares only table and column name, in any schema.
        /// </summary>
        public static bool ExistColumn(string table, string column)
        {
            return Exists("SELECT COUNT(*) FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = @name AND COLUMN_NAME = @column", table, column);
        }

        public static bool ExistView(string view)
        {
            return Exists("SELECT COUNT(*) FROM INFORMATION_SCHEMA.VIEWS WHERE TABLE_NAME = @name", view);
        }

        public static bool ExistStoredProcedure(string procedure)
        {
            return Exists("SELECT COUNT(*) FROM INFORMATION_SCHEMA.ROUTINES WHERE ROUTINE_NAME = @name AND ROUTINE_TYPE = 'PROCEDURE'", procedure);
        }

        /// <summary>
        /// Gibt an, ob es in der Tabelle eine Zeile mit dem Wert in der Spalte gibt
        /// </summary>
        public static bool ExistRow(string table, string column, string value)
        {
            return Exists("SELECT COUNT(*) FROM [" + table + "] WHERE [" + column + "] = @name", value);
        }

        /// <summary>
        /// Löscht die Tabelle, wenn es sie gibt
        /// </summary>
        public static bool DropTable(string table)
        {
            try
            {
                // Checking first means a missing table counts as success, not as an error.
                if (ExistTable(table))
                    OpenCommand("DROP TABLE [dbo].[" + table + "]");
                return true;
            }
            catch (SqlException ex)
            {
                AppLogManager.Error(ex, "DropTable " + table);
                return false;
            }
        }

        /// <summary>
        /// Führt ein Skript aus dem Ordner UpdateScripts aus; Zeilen mit GO trennen die Batches.
        /// </summary>
        public static bool ExcuteScript(string sqlFileName)
        {
            try
            {
                string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, SCRIPT_ORDNER, sqlFileName);
                // GO alone on its line, in any case and with surrounding blanks, separates
                // batches. Multiline lets ^ and $ match at every line, and \s* also takes a
                // trailing \r. Example: "CREATE ...\r\nGO\r\nINSERT ..." gives two batches.
                foreach (string batch in Regex.Split(File.ReadAllText(path), @"^\s*GO\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase))
                {
                    // Empty pieces, such as text after the last GO, are skipped.
                    if (batch.Trim().Length > 0)
                        OpenCommand(batch);
                }
                // The first failing batch stops the script. Batches already run stay in effect,
                // because there is no transaction.
                return true;
            }
            catch (Exception ex)
            {
                AppLogManager.Error(ex, "ExcuteScript " + sqlFileName);
                return false;
            }
        }

        /// <summary>
        /// Ergänzt @ERSTELLT_USER_ID und @ERSTELLT_DATUM
        /// </summary>
        public static void AddTrackingDataInsert(SqlCommand cmd, ulong userId)
        {
            // The ulong is cast to long for BigInt. In an unchecked context, values above
            // long.MaxValue wrap to negative.
            cmd.Parameters.Add("@ERSTELLT_USER_ID", SqlDbType.BigInt).Value = (long)userId;
            // DateTimeOffset.Now carries the local offset of the machine running this.
            cmd.Parameters.Add("@ERSTELLT_DATUM", SqlDbType.DateTimeOffset).Value = DateTimeOffset.Now;
        }

        /// <summary>
        /// Ergänzt @GEAENDERT_USER_ID und @GEAENDERT_DATUM
        /// </summary>
        public static void AddTrackingDataUpdate(SqlCommand cmd, ulong userId)
        {
            cmd.Parameters.Add("@GEAENDERT_USER_ID", SqlDbType.BigInt).Value = (long)userId;
            cmd.Parameters.Add("@GEAENDERT_DATUM", SqlDbType.DateTimeOffset).Value = DateTimeOffset.Now;
        }

        /// <summary>
        /// Abfrage der Kalendereinträge eines Benutzers im Zeitraum mit Art, Priorität und allen Statusänderungen.
        /// Der Text endet in der WHERE-Bedingung; suffix wird angehängt (weitere Bedingungen, ORDER BY).
        /// </summary>
        public static string QueryCalendarEntryWithTypeAndChange(ulong userId, DateTime start, DateTime end, string suffix)
        {
            // suffix is appended directly after the last condition, so it must start with a space,
            // e.g. " ORDER BY ce.entryStart". The INNER JOIN drops entries without any change.
            // Without a CalendarEntryTypeExtra row, prioritaet is NULL.
            return "SELECT ce.calendarEntryID, ce.userID, ce.calendarEntryTypeID, cet.calendarEntryType, cet.calendarEntryClassID, " +
                "cec.calendarEntryChangeTypeID, ce.entryStart, ce.entryEnd, cete.prioritaet " +
                "FROM CalendarEntry ce " +
                "INNER JOIN CalendarEntryChange cec ON cec.calendarEntryID = ce.calendarEntryID " +
                "INNER JOIN CalendarEntryType cet ON cet.calendarEntryTypeID = ce.calendarEntryTypeID " +
                "LEFT JOIN CalendarEntryTypeExtra cete ON cete.calendarEntryTypeID = ce.calendarEntryTypeID " +
                "WHERE ce.userID = " + userId + " AND ce.entryStart <= " + SqlDate(end) + " AND ce.entryEnd >= " + SqlDate(start) + suffix;
        }

        /// <summary>
        /// Abfrage der Kalendereinträge eines Benutzers, die in den Zeitraum fallen
        /// </summary>
        public static string QueryCalendarEntryInPeriod(ulong userId, DateTime start, DateTime end)
        {
            return "SELECT calendarEntryID, userID, entryStart, entryEnd FROM CalendarEntry " +
                "WHERE userID = " + userId + " AND entryStart <= " + SqlDate(end) + " AND entryEnd >= " + SqlDate(start);
        }

        /// <summary>
        /// Abfrage der letzten Statusänderung eines Kalendereintrags (dieselbe wie <see cref="QueryCalendarEntryChangeCalendarEntryChangeType(UInt64)"/>)
        /// </summary>
        public static string QueryGetLastEntryChange(ulong calendarEntryID)
        {
            return QueryCalendarEntryChangeCalendarEntryChangeType(calendarEntryID);
        }

        /// <summary>
        /// Abfrage der letzten Statusänderung jedes Kalendereintrags, der in den Zeitraum fällt
        /// </summary>
        public static string QueryCalendarEntryChangeCalendarEntryChangeType(DateTime start, DateTime end)
        {
            return "SELECT cec.calendarEntryID, cec.changerUserID, cec.changeDateTime, cec.calendarEntryChangeTypeID, cec.changeGuid " +
                "FROM CalendarEntryChange cec INNER JOIN CalendarEntry ce ON ce.calendarEntryID = cec.calendarEntryID " +
                "WHERE ce.entryStart <= " + SqlDate(end) + " AND ce.entryEnd >= " + SqlDate(start) +
                " AND cec.calendarEntryChangeID = (SELECT TOP 1 c2.calendarEntryChangeID FROM CalendarEntryChange c2 WHERE c2.calendarEntryID = cec.calendarEntryID" +
                " ORDER BY c2.changeDateTime DESC, c2.calendarEntryChangeID DESC)";
        }

        /// <summary>
        /// Abfrage der letzten Statusänderung eines Kalendereintrags
        /// </summary>
        public static string QueryCalendarEntryChangeCalendarEntryChangeType(UInt64 calendarEntryID)
        {
            return "SELECT TOP 1 calendarEntryID, changerUserID, changeDateTime, calendarEntryChangeTypeID, changeGuid " +
                "FROM CalendarEntryChange WHERE calendarEntryID = " + calendarEntryID + " ORDER BY changeDateTime DESC, calendarEntryChangeID DESC";
        }

        /// <summary>
        /// Abfrage aller Arten von Kalendereinträgen mit ihren Bezeichnungen und ihrer Priorität (ohne Zeile in
        /// CalendarEntryTypeExtra: id und prioritaet NULL). Geht durch string.Format, enthält also keine geschweifte Klammer.
        /// </summary>
        public static string CalendarEntryTypePrio()
        {
            return "SELECT cet.calendarEntryTypeID, cet.calendarEntryType, cet.calendarEntryType_DE, cet.calendarEntryType_GR, cet.calendarEntryType_RU, " +
                "cet.calendarEntryClassID, cete.prioritaet, cete.id " +
                "FROM CalendarEntryType cet LEFT JOIN CalendarEntryTypeExtra cete ON cete.calendarEntryTypeID = cet.calendarEntryTypeID";
        }

        /// <summary>
        /// Abfrage aller Arten von Kalendereinträgen mit ihrer Priorität (ohne Zeile in CalendarEntryTypeExtra: id und prioritaet NULL).
        /// Geht durch string.Format, enthält also keine geschweifte Klammer.
        /// </summary>
        public static string CalendarEntryTypeExtra()
        {
            return "SELECT cet.calendarEntryTypeID, cet.calendarEntryType, cete.prioritaet, cete.id, cet.calendarEntryClassID " +
                "FROM CalendarEntryType cet LEFT JOIN CalendarEntryTypeExtra cete ON cete.calendarEntryTypeID = cet.calendarEntryTypeID";
        }

        /// <summary>
        /// Abfrage der Zeiteinstellungen eines Kontexts
        /// </summary>
        public static string TimeSetting(long kontextID, long kontextTypID)
        {
            // The IDs are numbers and go into the text directly.
            return "SELECT kontextTypID, kontextID, setting, value FROM TimeSetting WHERE kontextID = " + kontextID + " AND kontextTypID = " + kontextTypID;
        }

        /// <summary>
        /// Abfrage einer Zeiteinstellung eines Kontexts
        /// </summary>
        public static string TimeSetting(long kontextID, long kontextTypID, string setting)
        {
            // Quotes in setting are doubled. A null setting becomes an empty literal.
            return TimeSetting(kontextID, kontextTypID) + " AND setting = '" + (setting ?? "").Replace("'", "''") + "'";
        }

        /// <summary>
        /// Datum als T-SQL-Literal im Format ISO 8601 (unabhängig von Sprache und DATEFORMAT des Servers)
        /// </summary>
        private static string SqlDate(DateTime value)
        {
            // The 'T' form is read the same way whatever the server's language or DATEFORMAT.
            // Milliseconds are cut off, so 12:00:00.500 is compared as 12:00:00. DateTime.Kind is
            // ignored.
            return "'" + value.ToString("yyyy-MM-ddTHH:mm:ss", System.Globalization.CultureInfo.InvariantCulture) + "'";
        }

        private static bool Exists(string sql, string name, string column = null)
        {
            // COUNT(*) always returns one row, so the result is never null here.
            return Convert.ToInt64(ExecuteScalar(sql, name, column)) > 0;
        }

        /// <summary>
        /// Always uses ConnectionString, never an override, and opens its own connection.
        /// Parameters are added only when not null.
        /// </summary>
        private static object ExecuteScalar(string sql, string name = null, string column = null)
        {
            using (var connection = new SqlConnection(ConnectionString))
            using (var cmd = new SqlCommand(sql, connection) { CommandTimeout = 300 })
            {
                if (name != null)
                    cmd.Parameters.Add("@name", SqlDbType.NVarChar).Value = name;
                if (column != null)
                    cmd.Parameters.Add("@column", SqlDbType.NVarChar).Value = column;
                connection.Open();
                return cmd.ExecuteScalar();
            }
        }
    }
}
