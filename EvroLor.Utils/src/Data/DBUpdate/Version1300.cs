/*
 * Applies numbered database migration steps, Update2142 through Update2171, to the SQL Server
 * database reached through Contect. Each public step calls helpers that add columns, insert
 * calendar entry classes and types, or run stored procedure scripts, and returns a bool. When a
 * step that does work fails, it appends its own name and a semicolon to the shared updateErrors
 * string. The column and row helpers shown here first check whether the table, column or row
 * exists, so running a step again skips what is already present. Most helpers catch exceptions,
 * log them through AppLogManager and return false. Within a step, the order of calls matters where
 * a later call works on rows or columns that an earlier one creates.
 */
using EvroLor.Utils.Data.BL;
using EvroLor.Utils.Data.DAL;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading;

namespace EvroLor.Utils.Data.DBUpdate
{
    public static partial class Version1300
    {
        /// <summary>
        /// Each helper is called to the left of "&amp;&amp; run", so every helper still runs after
        /// an earlier one fails. For example, if AltVersionDelete returns false, run becomes false,
        /// CreateTimeUeberstundenProTag is still executed, and run stays false. The step returns
        /// true only if all four helpers succeed.
        /// </summary>
        public static bool Update2142()
        {
            bool run = AltVersionDelete();
            run = CreateTimeUeberstundenProTag() && run;
            run = CreateTimeUeberstundenZuschlage() && run;
            run = CreateTimeUeberstundenMeta() && run;
            // Failed steps add up in updateErrors, for example "Update2142;Update2145;", so the
            // string names every step that did not complete.
            if (!run)
                updateErrors += "Update2142;";

            return run;
        }

        public static bool Update2143()
        {
            // A plain && chain stops at the first false value, evaluated left to right. If the
            // column cannot be added, neither script runs. If SetCalendarEntryType.sql fails,
            // GetCalendarEntryTypes.sql is skipped.
            bool run = AddSollZeitColumnToCalendarEntryType() && Contect.ExcuteScript("SetCalendarEntryType.sql") && Contect.ExcuteScript("GetCalendarEntryTypes.sql");
            if (!run)
                updateErrors += "Update2143;";

            return run;
        }



        /// <summary>
        /// Reports success without touching the database. Update2146 to Update2148, Update2152 and
        /// Update2157 to Update2159 behave the same way.
        /// </summary>
        public static bool Update2144()
        {
            return true;
        }

        public static bool Update2145()
        {
            // A single helper, so its result is the step's result. The same pattern holds for
            // Update2150, Update2151, Update2153, Update2160, Update2162 and Update2165 to
            // Update2167.
            bool run = AddNeedRecalculationToTimeShadowUeberstunden();
            if (!run)
                updateErrors += "Update2145;";

            return run;
        }

        public static bool Update2146()
        {
            return true;
        }

        public static bool Update2147()
        {
            return true;
        }

        public static bool Update2148()
        {
            return true;
        }



        public static bool Update2149()
        {
            // If any call throws, the exception is logged and false is returned before the
            // updateErrors line is reached. In that case this step does not appear in
            // updateErrors.
            try
            {
                bool run = AddCommentVisibilityColumnToCalendarEntryType();

                // The script runs only when the procedure is absent. If the procedure already
                // exists, run keeps the value from the column step. Because the script call sits
                // after "run &&", it is skipped when the column step already failed.
                if (!Contect.ExistStoredProcedure("SetCalendarEntryTypeV2"))
                    run = run && Contect.ExcuteScript("SetCalendarEntryTypeV2.sql");

                // This check is independent of the previous one, so a half-applied earlier run
                // that created only SetCalendarEntryTypeV2 still gets GetCalendarEntryTypesV2
                // here.
                if (!Contect.ExistStoredProcedure("GetCalendarEntryTypesV2"))
                    run = run && Contect.ExcuteScript("GetCalendarEntryTypesV2.sql");

                if (!run)
                    updateErrors += "Update2149;";

                return run;
            }
            catch (Exception ex)
            {
                AppLogManager.Error(ex);
                return false;
            }
        }

        public static bool Update2150()
        {
            bool run = FreiZeitGleihMinuswWtreFix();
            if (!run)
                updateErrors += "Update2150;";

            return run;
        }

        public static bool Update2151()
        {
            bool run = AddIsZuschlagAktivColumnToTimeUeberstundenMeta();
            if (!run)
                updateErrors += "Update2151;";

            return run;
        }

        public static bool Update2152()
        {
            return true;
        }

        public static bool Update2153()
        {
            bool run = AddPositionToCalendarEntryUserField();
            if (!run)
                updateErrors += "Update2153;";

            return run;
        }

        public static bool Update2154()
        {
            try
            {
                // Unlike Update2142, this step uses "run = run && X()". The first failure
                // therefore skips every later column and data step and both scripts. For example,
                // if AddLimitPossibleColumnToCalendarEntryClass returns false, the two Update
                // methods are never called.
                bool run = AddLimitColumnsToCalendarEntryType();
                run = run && AddLimitPossibleColumnToCalendarEntryClass();
                run = run && UpdateNotificationTypeInCalendarEntryType();
                run = run && UpdateLimitPossibleInCalendarEntryClass();

                if (!Contect.ExistStoredProcedure("SetCalendarEntryTypeV3"))
                {
                    // The pause of dbPauseParameter happens only when a procedure actually has to
                    // be created, immediately before its script.
                    Thread.Sleep(dbPauseParameter);
                    run = run && Contect.ExcuteScript("SetCalendarEntryTypeV3.sql");
                }

                if (!Contect.ExistStoredProcedure("GetCalendarEntryTypesV3"))
                {
                    Thread.Sleep(dbPauseParameter);
                    run = run && Contect.ExcuteScript("GetCalendarEntryTypesV3.sql");
                }

                if (!run)
                    updateErrors += "Update2154;";

                return run;
            }
            catch (Exception ex)
            {
                AppLogManager.Error(ex);
                return false;
            }
        }

        public static bool Update2155()
        {
            // This step uses "X() && run", so each of the four tax-free settings, the saldo, the
            // flag, the classes, the types and the meta columns is attempted even if an earlier
            // one failed.
            bool run = AddTaxFreeToZuschlagSettings("samstagTaxFree");
            run = AddTaxFreeToZuschlagSettings("sonntagTaxFree") && run;
            run = AddTaxFreeToZuschlagSettings("feiertagTaxFree") && run;
            run = AddTaxFreeToZuschlagSettings("nachtTaxFree") && run;
            run = CreateZuschlagsSaldo() && run;
            run = AddIsTaxFreeToTimeUeberstundenZuschlage() && run;

            //add calendarEntryClasses
            run = AddCalendarEntryClass("ZUSCHLAGE_TAX_AUS", "Payment of surcharges with tax", "Auszahlung von Zuschlägen mit Steuer") && run;
            // The classes are added before the types below. AddOrUpdateCalendarEntryType writes
            // each type's calendarEntryClassID with the same class IDs.
            run = AddCalendarEntryClass("ZUSCHLAGE_FREE_AUS", "Payment of surcharges without tax", "Auszahlung von Zuschlägen ohne Steuer") && run;
            run = AddCalendarEntryClass("ZUSCHLAGE_TAX_CONV", "Convert surcharges with tax into overtime", "Zuschläge mit Steuer in Überstunden umrechnen") && run;
            run = AddCalendarEntryClass("ZUSCHLAGE_FREE_CONV", "Convert surcharges without tax into overtime", "Zuschläge ohne Steuer in Überstunden umrechnen") && run;
            //add calendarEntryTypes
            run = AddOrUpdateCalendarEntryType("ZUSCHLAGE_TAX_AUS", "Auszahlung von Zuschlägen mit Steuer") && run;
            run = AddOrUpdateCalendarEntryType("ZUSCHLAGE_FREE_AUS", "Auszahlung von Zuschlägen ohne Steuer") && run;
            run = AddOrUpdateCalendarEntryType("ZUSCHLAGE_TAX_CONV", "Zuschläge mit Steuer in Überstunden") && run;
            run = AddOrUpdateCalendarEntryType("ZUSCHLAGE_FREE_CONV", "Zuschläge ohne Steuer in Überstunden") && run;
            // These four helpers each add one float column, NOT NULL with default 0, to
            // TimeUeberstundenMeta. Each is skipped when the column already exists.
            run = AddAusZuschlageTaxToTimeUeberstundenMeta() && run;
            run = AddAusZuschlageTaxFreeToTimeUeberstundenMeta() && run;
            run = AddZuschlageBezahlenTaxToTimeUeberstundenMeta() && run;
            run = AddZuschlageBezahlenTaxFreeToTimeUeberstundenMeta() && run;


            if (!run)
                updateErrors += "Update2155;";

            return run;
        }

        public static bool Update2156()
        {
            // The class is created first, then the type that names it, then the short name update,
            // then the two reduction columns.
            bool run = AddCalendarEntryClass("ZE_REDUZIERUNG", "Reduction in hours", "Stundenreduzierung");
            run = AddOrUpdateCalendarEntryType("ZE_REDUZIERUNG", "Stundenreduzierung") && run;
            // This update must run after AddOrUpdateCalendarEntryType. The insert there writes the
            // object's ShortName, and this update then sets 'Re' on every row with class
            // ZE_REDUZIERUNG. Run before the insert on a fresh database, it would match no row yet
            // still return true.
            run = UpdateCalendarEntryTypeStundenreduzierung() && run;
            run = AddReduzierungToTimeUeberstundenMeta() && run;
            run = AddReduzierungToTimeUeberstundenProTag() && run;

            if (!run)
                updateErrors += "Update2156;";

            return run;
        }

        public static bool Update2157()
        {
            return true;
        }

        public static bool Update2158()
        {
            return true;
        }

        public static bool Update2159()
        {
            return true;
        }

        public static bool Update2160()
        {
            bool run = AddIsOverTimeCustomToCalendarEntry();
            if (!run)
                updateErrors += "Update2160;";

            return run;
        }

        public static bool Update2161()
        {
            // Both helpers are attempted regardless of each other's result. The step fails if
            // either one fails.
            bool run = MigrationAuszahlung();
            run = SetNeedRecalculation() && run;
            if (!run)
                updateErrors += "Update2161;";

            return run;
        }

        public static bool Update2162()
        {
            bool run = AddVersionInLogData();
            if (!run)
                updateErrors += "Update2162;";

            return run;
        }

        public static bool Update2163()
        {
            int oldAlCount = 1;
            // The same literal count of 1 is passed in Update2164 for ZE_BILL_ACTIVITIES.
            bool run = AddAuthorisationExtra("IB_ACCESS_PERMISSION", oldAlCount);

            if (!run)
                updateErrors += "Update2163;";

            return run;
        }

        public static bool Update2164()
        {
            int oldAlCount = 1;
            bool run = AddAuthorisationExtra("ZE_BILL_ACTIVITIES", oldAlCount);

            if (!run)
                updateErrors += "Update2164;";

            return run;
        }

        public static bool Update2165()
        {
            bool run = AddIsAbgerechnetToTimeTable();

            if (!run)
                updateErrors += "Update2165;";

            return run;
        }
        
        public static bool Update2166()
        {
            bool run = AddAbgerechnetInfoToTimeTable();

            if (!run)
                updateErrors += "Update2166;";

            return run;
        }

        public static bool Update2167()
        {
            bool run = AddExpiryAndMailingToProperty();

            if (!run)
                updateErrors += "Update2167;";

            return run;
        }

        public static bool Update2168()
        {
            // The two ZuschlagSettings columns istOverTime and OverTimeZuschlag are added first,
            // then the overTimeTaxFree setting.
            bool run = AddOverTimeZuschlagToZuschlagSettings();
            run = AddTaxFreeToZuschlagSettings("overTimeTaxFree") && run;

            if (!run)
                updateErrors += "Update2168;";

            return run;
        }

        public static bool Update2169()
        {
            // The STAND_BY class is added before the type row that refers to it by
            // calendarEntryClassID. The rate columns are added after that insert, and the INSERT
            // in AddStandByCalendarEntryType lists neither of them.
            bool run = AddCalendarEntryClass("STAND_BY", "Stand by", "Bereitschaft");
            run = AddStandByCalendarEntryType() && run;
            run = AddStandByRateColumnToEntryType() && run;

            // As in Update2154, the V4 scripts run only for missing procedures and only while run
            // is still true. A failure in the class, type or column step therefore skips both
            // scripts.
            if (!Contect.ExistStoredProcedure("SetCalendarEntryTypeV4"))
            {
                Thread.Sleep(dbPauseParameter);
                run = run && Contect.ExcuteScript("SetCalendarEntryTypeV4.sql");
            }

            if (!Contect.ExistStoredProcedure("GetCalendarEntryTypesV4"))
            {
                Thread.Sleep(dbPauseParameter);
                run = run && Contect.ExcuteScript("GetCalendarEntryTypesV4.sql");
            }

            if (!run)
                updateErrors += "Update2169;";

            return run;
        }

        public static bool Update2170()
        {
            // Both column helpers run even if the first fails.
            bool run = AddUeberstundenAuszahlenColumnToTimeUeberstundenMeta();
            run = AddStandByDaySumColumnToTimeUeberstundenProTag() && run;

            if (!run)
                updateErrors += "Update2170;";

            return run;
        }

        public static bool Update2171()
        {
            bool run = AddSickAndVacationDayColumnToTimeUeberstundenProTag();

            if (!run)
                updateErrors += "Update2171;";

            return run;
        }

        /// <summary>
        /// Adds the nullable bit columns isSickDay and isVacationDay to TimeUeberstundenProTag
        /// through AlterTableToAddColumnV2. The helper returns nothing, so this method returns true
        /// even when the table is missing and nothing was added. An exception on the first column
        /// leaves the loop before the second column is tried.
        /// </summary>
        private static bool AddSickAndVacationDayColumnToTimeUeberstundenProTag()
        {
            try
            {
                List<(string tableName,
                    string columnName,
                    string datatype,
                    string nullable)> columnListe = new List<(string tableName,
                                                               string columnName,
                                                               string datatype,
                                                               string nullable)>();

                // "bit" has no brackets because AlterTableToAddColumnV2 inserts it as written,
                // producing "ALTER TABLE [dbo].TimeUeberstundenProTag ADD isSickDay bit NULL".
                columnListe.Add(("TimeUeberstundenProTag", "isSickDay", "bit", "NULL"));
                columnListe.Add(("TimeUeberstundenProTag", "isVacationDay", "bit", "NULL"));

                foreach (var item in columnListe)
                {
                    var tableName = item.tableName;
                    var columnName = item.columnName;
                    var datatype = item.datatype;
                    var nullable = item.nullable;
                    AlterTableToAddColumnV2(tableName, columnName, datatype, nullable);
                }

                return true;
            }
            catch (Exception ex)
            {
                AppLogManager.Error(ex);
                return false;
            }
        }

        /// <summary>
        /// NOT NULL DEFAULT (0) lets SQL Server add the column to a table that already has rows,
        /// filling each existing row with 0.
        /// </summary>
        private static bool AddUeberstundenAuszahlenColumnToTimeUeberstundenMeta()
        {
            try
            {
                string tableName = "TimeUeberstundenMeta";
                string columnName = "ueberstundenAuszahlen";
                string datatype = "[bit]";
                string nullable = "NOT NULL DEFAULT (0)";

                AlterTableToAddColumnV2(tableName, columnName, datatype, nullable);

                return true;
            }
            catch (Exception ex)
            {
                AppLogManager.Error(ex);
                return false;
            }
        }

        /// <summary>
        /// decimal(10,2) holds up to eight digits before the decimal point and two after it, for
        /// example 12345678.99. Existing rows receive 0.00.
        /// </summary>
        private static bool AddStandByDaySumColumnToTimeUeberstundenProTag()
        {
            try
            {
                string tableName = "TimeUeberstundenProTag";
                string columnName = "standByDaySum";
                string datatype = "[decimal](10,2)";
                string nullable = "NOT NULL DEFAULT (0.00)";

                AlterTableToAddColumnV2(tableName, columnName, datatype, nullable);

                return true;
            }
            catch (Exception ex)
            {
                AppLogManager.Error(ex);
                return false;
            }
        }

        /// <summary>
        /// Both rate columns are nullable decimal(10,2), so existing CalendarEntryType rows keep
        /// NULL in them until set.
        /// </summary>
        private static bool AddStandByRateColumnToEntryType()
        {
            try
            {
                List<(string tableName,
                    string columnName,
                    string datatype,
                    string nullable)> columnListe = new List<(string tableName,
                                                               string columnName,
                                                               string datatype,
                                                               string nullable)>();
                columnListe.Add(("CalendarEntryType", "workdayRate", "[decimal](10,2)", "NULL "));
                columnListe.Add(("CalendarEntryType", "noWorkdayRate", "[decimal](10,2)", "NULL"));

                foreach (var item in columnListe)
                {
                    var tableName = item.tableName;
                    var columnName = item.columnName;
                    var datatype = item.datatype;
                    var nullable = item.nullable;

                    AlterTableToAddColumnV2(tableName, columnName, datatype, nullable);
                }

                return true;
            }
            catch (Exception ex)
            {
                AppLogManager.Error(ex);
                return false;
            }
        }

        /// <summary>
        /// The CalendarEntryType object only supplies values for the INSERT text and is never saved
        /// any other way. Compared with AddOrUpdateCalendarEntryType, it sets istVerfuegbar and
        /// IgnoreVisibleALTA to true, day and hour values to zero, and a default status taken from
        /// the ChangeID of a CalendarEntryChange built for APPROVAL.
        /// </summary>
        private static bool AddStandByCalendarEntryType()
        {
            string calClass = "STAND_BY";
            string oName = "Bereitschaft";

            CalendarEntryType newEntry = new CalendarEntryType();
            newEntry.CalClass = calClass;
            newEntry.AbsName = oName;
            newEntry.prioritaet = 1;
            newEntry.IsStellvertreterAktiviert = false;
            newEntry.istVerfuegbar = true;
            newEntry.DeputyActivation = DeputyTypesOfActivation.Aus;
            newEntry.DayValue = 0M;
            newEntry.HourValue = 0M;
            newEntry.SendEmail = false;
            newEntry.RequestMode = false;
            newEntry.ApprovalRequired = false;
            newEntry.IgnoreVisibleALTA = true;
            newEntry.DefaultStatus = new CalendarEntryChange(CalendarEntryStatus.APPROVAL);

            try
            {
                var checkSql = $"SELECT * FROM CalendarEntryType WHERE calendarEntryClassID = '{newEntry.CalClass}'";
                // Any existing row with class STAND_BY, whatever its name, prevents the insert.
                // Running Update2169 again therefore adds no second row.
                var ceTypeReader = Contect.OpenCommand(checkSql).CreateDataReader();
                if (!ceTypeReader.HasRows)
                {
                    // The pause happens only when a row is actually inserted.
                    Thread.Sleep(dbPauseParameter);

                    // ForeColor, BackColor, DayTypeX, ShortName and SortingNumber are not set
                    // above, so they carry whatever a new CalendarEntryType holds. Booleans go
                    // through FromBoolToInt and DeputyActivation is cast to int. The collision
                    // type 'OFF', visible 1 and the zeros are fixed literals.
                    checkSql = $"INSERT INTO CalendarEntryType (calendarEntryType, calendarEntryClassID, calendarEntryCollisionTypeID, isAbsence, visible, planMode, multipleApproval, fullAssistantRights, " +
                        $" outOfOfficeEmail, doExchangeEntry, chargeValue, foreColor, backColor, calendarEntryDayTypeID, dayValue, hourValue, shortName, sendEmail, requestMode, approvalRequired, ignoreVisibleALTA, sortingNumber, " +
                        $"prioritaet, isStellvertreterAktiviert, istVerfuegbar, deputyActivation, defaultStatus) " +
                        $"VALUES('{newEntry.AbsName}', '{newEntry.CalClass}', 'OFF', 0, " +
                        $"1, 0, 0, 0, 0, 0, 0, {newEntry.ForeColor}, {newEntry.BackColor}, '{newEntry.DayTypeX}', {newEntry.DayValue}, {newEntry.HourValue}, " +
                        $"'{newEntry.ShortName}', {newEntry.SendEmail.FromBoolToInt()}, {newEntry.RequestMode.FromBoolToInt()}, {newEntry.ApprovalRequired.FromBoolToInt()}, {newEntry.IgnoreVisibleALTA.FromBoolToInt()}, {newEntry.SortingNumber}, " +
                        $"{newEntry.prioritaet}, {newEntry.IsStellvertreterAktiviert.FromBoolToInt()}, {newEntry.istVerfuegbar.FromBoolToInt()}, {(int)newEntry.DeputyActivation}, " +
                        $"'{newEntry.DefaultStatus.ChangeID}')";

                    // The result of the insert is not read. A failed insert shows up only as an
                    // exception, which the catch below turns into false.
                    Contect.OpenCommand(checkSql);
                }

                return true;
            }
            catch (Exception ex)
            {
                AppLogManager.Error(ex);
                return false;
            }
        }

        /// <summary>
        /// Adds istOverTime as bit and OverTimeZuschlag as decimal(5,2) to ZuschlagSettings.
        /// decimal(5,2) holds values up to 999.99. Both columns are NOT NULL, so existing rows get
        /// 0 or 0.00.
        /// </summary>
        private static bool AddOverTimeZuschlagToZuschlagSettings()
        {
            try
            {
                List<(string tableName,
                    string columnName,
                    string datatype,
                    string nullable)> columnListe = new List<(string tableName,
                                                           string columnName,
                                                           string datatype,
                                                           string nullable)>();

                columnListe.Add(("ZuschlagSettings", "istOverTime", "[bit]", "NOT NULL DEFAULT (0)"));
                columnListe.Add(("ZuschlagSettings", "OverTimeZuschlag", "[decimal](5,2)", "NOT NULL DEFAULT (0.00)"));


                foreach (var item in columnListe)
                {
                    var tableName = item.tableName;
                    var columnName = item.columnName;
                    var datatype = item.datatype;
                    var nullable = item.nullable;
                    AlterTableToAddColumnV2(tableName, columnName, datatype, nullable);
                }

                return true;
            }
            catch (Exception ex)
            {
                AppLogManager.Error(ex);
                return false;
            }
        }

        /// <summary>
        /// Uses AlterTableToAddColumn, which wraps the type in brackets, so the types here are bare
        /// names such as "bit" and "int". Property gets six NOT NULL columns with default 0.
        /// User_Has_Property gets the nullable expiryDate and syncJobID columns.
        /// </summary>
        private static bool AddExpiryAndMailingToProperty()
        {
            try
            {
                List<(string tableName, 
                    string columnName, 
                    string datatype, 
                    string nullable)> columnListe = new List<(string tableName, 
                                                               string columnName, 
                                                               string datatype, 
                                                               string nullable)>();

                columnListe.Add(("Property", "hasExpiryDate", "bit", "NOT NULL DEFAULT(0)"));
                columnListe.Add(("Property", "hasMailingActive", "bit", "NOT NULL DEFAULT(0)"));
                columnListe.Add(("Property", "numFrequency", "int", "NOT NULL DEFAULT(0)"));
                columnListe.Add(("Property", "frequencyType", "int", "NOT NULL DEFAULT(0)"));
                columnListe.Add(("Property", "recipient", "int", "NOT NULL DEFAULT(0)"));
                columnListe.Add(("Property", "mailTemplateID", "int", "NOT NULL DEFAULT(0)"));
                // datetimeoffset without a precision becomes "[datetimeoffset]", which SQL Server
                // gives its default precision of 7.
                columnListe.Add(("User_Has_Property", "expiryDate", "datetimeoffset", "NULL"));
                columnListe.Add(("User_Has_Property", "syncJobID", "int", "NULL"));

                foreach (var item in columnListe)
                {
                    var tableName = item.tableName;
                    var columnName = item.columnName;
                    var datatype = item.datatype;
                    var nullable = item.nullable;
                    AlterTableToAddColumn(tableName, columnName, datatype, nullable);
                }

                return true;
            }
            catch (Exception ex)
            {
                AppLogManager.Error(ex);
                return false;
            }
        }

        /// <summary>
        /// Inserts table name, column name and type without adding brackets, so callers pass their
        /// own brackets and precision. For example ("TimeUeberstundenProTag", "standByDaySum",
        /// "[decimal](10,2)", "NOT NULL DEFAULT (0.00)") gives "ALTER TABLE
        /// [dbo].TimeUeberstundenProTag ADD standByDaySum [decimal](10,2) NOT NULL DEFAULT (0.00)".
        /// It does nothing when the table is missing or the column exists, and returns nothing, so
        /// callers cannot tell a skip from an addition.
        /// </summary>
        private static void AlterTableToAddColumnV2(string tableName, string columnName, string dataType, string nullable)
        {
            if (Contect.ExistTable(tableName) && !Contect.ExistColumn(tableName, columnName))
                Contect.OpenCommand($"ALTER TABLE [dbo].{tableName} ADD {columnName} {dataType} {nullable}", false);
                    
        }       

        /// <summary>
        /// Wraps table, column and type each in brackets. For example ("Property", "numFrequency",
        /// "int", "NOT NULL DEFAULT(0)") gives "ALTER TABLE [dbo].[Property] ADD [numFrequency]
        /// [int] NOT NULL DEFAULT(0)". A type with a precision would end up inside the brackets, so
        /// in this file such types go through AlterTableToAddColumnV2 instead.
        /// </summary>
        private static void AlterTableToAddColumn(string tableName, string columnName, string dataType, string nullable)
        {
            if (Contect.ExistTable(tableName) && !Contect.ExistColumn(tableName, columnName))
                     Contect.OpenCommand($"ALTER TABLE [dbo].[{tableName}] ADD [{columnName}] [{dataType}] {nullable}", false);
                    
        }

        /// <summary>
        /// Each of the four TimeTable columns is checked on its own, so a run that stopped partway
        /// adds only the missing ones on the next attempt. The "Von" columns are nullable bigint
        /// and the "Am" columns are nullable datetimeoffset(7). If TimeTable does not exist,
        /// nothing is added and the method still returns true.
        /// </summary>
        private static bool AddAbgerechnetInfoToTimeTable()
        {
            try
            {
                string columnName = "isAbgerechnetVon";
                if (Contect.ExistTable("TimeTable") && !Contect.ExistColumn("TimeTable", columnName))
                {
                    string updateSql = string.Format(@"ALTER TABLE [dbo].[{0}] ADD [{1}] [bigint] NULL", "TimeTable", columnName);
                    Contect.OpenCommand(updateSql);
                }

                columnName = "isAbgerechnetAm";
                if (Contect.ExistTable("TimeTable") && !Contect.ExistColumn("TimeTable", columnName))
                {
                    string updateSql = string.Format(@"ALTER TABLE [dbo].[{0}] ADD [{1}] [datetimeoffset] (7) NULL", "TimeTable", columnName);
                    Contect.OpenCommand(updateSql);
                }

                columnName = "isUnabgerechnetVon";
                if (Contect.ExistTable("TimeTable") && !Contect.ExistColumn("TimeTable", columnName))
                {
                    string updateSql = string.Format(@"ALTER TABLE [dbo].[{0}] ADD [{1}] [bigint] NULL", "TimeTable", columnName);
                    Contect.OpenCommand(updateSql);
                }

                columnName = "isUnabgerechnetAm";
                if (Contect.ExistTable("TimeTable") && !Contect.ExistColumn("TimeTable", columnName))
                {
                    string updateSql = string.Format(@"ALTER TABLE [dbo].[{0}] ADD [{1}] [datetimeoffset] (7) NULL", "TimeTable", columnName);
                    Contect.OpenCommand(updateSql);
                }

                return true;
            }
            catch (Exception ex)
            {
                AppLogManager.Error(ex);
                return false;
            }
        }

        /// <summary>
        /// Adds isAbgerechnet as bit, NOT NULL with default 0, so existing TimeTable rows read 0. A
        /// missing table is skipped and the method still returns true.
        /// </summary>
        private static bool AddIsAbgerechnetToTimeTable()
        {
            try
            {
                if (Contect.ExistTable("TimeTable") && !Contect.ExistColumn("TimeTable", "isAbgerechnet"))
                {
                    string updateSql = string.Format(@"ALTER TABLE [dbo].[{0}] ADD [{1}] [bit] NOT NULL DEFAULT(0)", "TimeTable", "isAbgerechnet");
                    Contect.OpenCommand(updateSql);
                }

                return true;
            }
            catch (Exception ex)
            {
                AppLogManager.Error(ex);
                return false;
            }
        }

        private static bool AddIsOverTimeCustomToCalendarEntry()
        {
            string columnName = "isOverTimeCustom";

            try
            {
                // Unlike the other single-column helpers, a missing CalendarEntry table returns
                // false here. Update2160 then fails and records itself in updateErrors.
                if (!Contect.ExistTable("CalendarEntry"))
                    return false;

                if (!Contect.ExistColumn("CalendarEntry", columnName))
                {
                    // The pause happens only when the column actually has to be added.
                    Thread.Sleep(dbPauseParameter);
                    string updateSql = string.Format(@"ALTER TABLE [dbo].[{0}] ADD [{1}] [bit] NOT NULL DEFAULT (0)", "CalendarEntry", columnName);
                    Contect.OpenCommand(updateSql);
                }

                return true;
            }
            catch (Exception ex)
            {
                AppLogManager.Error(ex);
                // Besides the AppLogManager entry, the exception message is also written to the
                // console.
                Console.WriteLine("AddLimitColumnsToCalendarEntryType " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Runs the update on its own SqlConnection with a longer command timeout instead of going
        /// through Contect.OpenCommand. The affected-row count from ExecuteNonQuery is ignored, so
        /// matching zero rows still returns true.
        /// </summary>
        public static bool UpdateCalendarEntryTypeStundenreduzierung()
        {
            try
            {
                string sql = "UPDATE CalendarEntryType SET shortName = 'Re' WHERE calendarEntryClassID = 'ZE_REDUZIERUNG'";


                SqlCommand command = new SqlCommand();
                // CommandTimeout is in seconds, so 300 allows the update up to five minutes before
                // it is cancelled.
                command.CommandTimeout = 300;

                SqlConnection connection;
                connection = new SqlConnection
                   (Contect.ConnectionString);

                try
                {
                    command.Connection = connection;
                    command.CommandText = sql;
                    connection.Open();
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
                    // Closes the connection whether ExecuteNonQuery succeeded or threw. The return
                    // value has already been chosen by the try or catch block above.
                    connection.Close();
                }


            }
            catch (Exception ex)
            {
                // Catches failures raised before the inner try, such as SqlConnection rejecting a
                // malformed connection string with an ArgumentException.
                AppLogManager.Error(ex);
                return false;
            }
        }

        /// <summary>
        /// Adds totalReduzierung as int, NOT NULL with default 0, so existing daily rows start at
        /// 0. It is skipped when the table is missing or the column exists.
        /// </summary>
        public static bool AddReduzierungToTimeUeberstundenProTag()
        {
            try
            {
                if (Contect.ExistTable("TimeUeberstundenProTag") && !Contect.ExistColumn("TimeUeberstundenProTag", "totalReduzierung"))
                {
                    Thread.Sleep(dbPauseParameter);
                    string sql = string.Format(@"ALTER TABLE [dbo].[{0}] ADD [{1}] [int] NOT NULL DEFAULT(0)", "TimeUeberstundenProTag", "totalReduzierung");
                    Contect.OpenCommand(sql);
                }

                return true;
            }
            catch (Exception ex)
            {
                AppLogManager.Error(ex);
                return false;
            }
        }

        /// <summary>
        /// Adds ueberstundenReduz to TimeUeberstundenMeta as float, not int as in the daily table,
        /// NOT NULL with default 0.
        /// </summary>
        public static bool AddReduzierungToTimeUeberstundenMeta()
        {
            try
            {
                if (Contect.ExistTable("TimeUeberstundenMeta") && !Contect.ExistColumn("TimeUeberstundenMeta", "ueberstundenReduz"))
                {
                    Thread.Sleep(dbPauseParameter);
                    string sql = string.Format(@"ALTER TABLE [dbo].[{0}] ADD [{1}] [float] NOT NULL DEFAULT(0)", "TimeUeberstundenMeta", "ueberstundenReduz");
                    Contect.OpenCommand(sql);
                }

                return true;
            }
            catch (Exception ex)
            {
                AppLogManager.Error(ex);
                return false;
            }
        }

        /// <summary>
        /// Same single-column pattern as the next three helpers: check the table and column, pause,
        /// then add a float column, NOT NULL with default 0. A skipped column still returns true,
        /// and only an exception returns false.
        /// </summary>
        private static bool AddZuschlageBezahlenTaxFreeToTimeUeberstundenMeta()
        {
            try
            {
                if (Contect.ExistTable("TimeUeberstundenMeta") && !Contect.ExistColumn("TimeUeberstundenMeta", "zuschlageBezahlenTaxFree"))
                {
                    Thread.Sleep(dbPauseParameter);
                    string sql = string.Format(@"ALTER TABLE [dbo].[{0}] ADD [{1}] [float] NOT NULL DEFAULT(0)", "TimeUeberstundenMeta", "zuschlageBezahlenTaxFree");
                    Contect.OpenCommand(sql);
                }

                return true;
            }
            catch (Exception ex)
            {
                AppLogManager.Error(ex);
                return false;
            }
        }

        private static bool AddZuschlageBezahlenTaxToTimeUeberstundenMeta()
        {
            try
            {
                if (Contect.ExistTable("TimeUeberstundenMeta") && !Contect.ExistColumn("TimeUeberstundenMeta", "zuschlageBezahlenTax"))
                {
                    Thread.Sleep(dbPauseParameter);
                    string sql = string.Format(@"ALTER TABLE [dbo].[{0}] ADD [{1}] [float] NOT NULL DEFAULT(0)", "TimeUeberstundenMeta", "zuschlageBezahlenTax");
                    Contect.OpenCommand(sql);
                }

                return true;
            }
            catch (Exception ex)
            {
                AppLogManager.Error(ex);
                return false;
            }
        }

        private static bool AddAusZuschlageTaxToTimeUeberstundenMeta()
        {
            try
            {
                if (Contect.ExistTable("TimeUeberstundenMeta") && !Contect.ExistColumn("TimeUeberstundenMeta", "ausZuschlageTax"))
                {
                    Thread.Sleep(dbPauseParameter);
                    string sql = string.Format(@"ALTER TABLE [dbo].[{0}] ADD [{1}] [float] NOT NULL DEFAULT(0)", "TimeUeberstundenMeta", "ausZuschlageTax");
                    Contect.OpenCommand(sql);
                }

                return true;
            }
            catch (Exception ex)
            {
                AppLogManager.Error(ex);
                return false;
            }
        }

        private static bool AddAusZuschlageTaxFreeToTimeUeberstundenMeta()
        {
            try
            {
                if (Contect.ExistTable("TimeUeberstundenMeta") && !Contect.ExistColumn("TimeUeberstundenMeta", "ausZuschlageTaxFree"))
                {
                    Thread.Sleep(dbPauseParameter);
                    string sql = string.Format(@"ALTER TABLE [dbo].[{0}] ADD [{1}] [float] NOT NULL DEFAULT(0)", "TimeUeberstundenMeta", "ausZuschlageTaxFree");
                    Contect.OpenCommand(sql);
                }

                return true;
            }
            catch (Exception ex)
            {
                AppLogManager.Error(ex);
                return false;
            }
        }

        /// <summary>
        /// Despite the name, this method only inserts. When any row with the given class already
        /// exists, nothing is changed and true is returned. The new type gets priority 1,
        /// istVerfuegbar false and deputy activation Aus. Unlike the stand-by type, its
        /// defaultStatus is the text of CalendarEntryStatus.APPLICATION.
        /// </summary>
        private static bool AddOrUpdateCalendarEntryType(string calClass, string absName)
        {
            CalendarEntryType newEntry = new CalendarEntryType();
            newEntry.CalClass = calClass;
            newEntry.AbsName = absName;
            newEntry.prioritaet = 1;
            newEntry.IsStellvertreterAktiviert = false;
            newEntry.istVerfuegbar = false;
            newEntry.DeputyActivation = DeputyTypesOfActivation.Aus;

            try
            {
                var checkSql = $"SELECT * FROM CalendarEntryType WHERE calendarEntryClassID = '{newEntry.CalClass}'";
                // The lookup compares calendarEntryClassID only and never compares absName. A type
                // with the same class but a different name therefore still blocks the insert.
                var ceTypeReader = Contect.OpenCommand(checkSql).CreateDataReader();
                if (!ceTypeReader.HasRows)
                {
                    Thread.Sleep(dbPauseParameter);
                    // DayValue, HourValue, ShortName, colours, DayTypeX and SortingNumber are not
                    // set above, so they take the values a new CalendarEntryType holds. For
                    // ZE_REDUZIERUNG, the shortName written here is then replaced by 'Re' in
                    // Update2156.
                    checkSql = $"INSERT INTO CalendarEntryType (calendarEntryType, calendarEntryClassID, calendarEntryCollisionTypeID, isAbsence, visible, planMode, multipleApproval, fullAssistantRights, " +
                        $" outOfOfficeEmail, doExchangeEntry, chargeValue, foreColor, backColor, calendarEntryDayTypeID, dayValue, hourValue, shortName, sendEmail, requestMode, approvalRequired, ignoreVisibleALTA, sortingNumber, " +
                        $"prioritaet, isStellvertreterAktiviert, istVerfuegbar, deputyActivation, defaultStatus) " +
                        $"VALUES('{newEntry.AbsName}', '{newEntry.CalClass}', 'OFF', 0, " +
                        $"1, 0, 0, 0, 0, 0, 0, {newEntry.ForeColor}, {newEntry.BackColor}, '{newEntry.DayTypeX}', {newEntry.DayValue}, {newEntry.HourValue}, " +
                        $"'{newEntry.ShortName}', {newEntry.SendEmail.FromBoolToInt()}, {newEntry.RequestMode.FromBoolToInt()}, {newEntry.ApprovalRequired.FromBoolToInt()}, {newEntry.IgnoreVisibleALTA.FromBoolToInt()}, {newEntry.SortingNumber}, " +
                        $"{newEntry.prioritaet}, {newEntry.IsStellvertreterAktiviert.FromBoolToInt()}, {newEntry.istVerfuegbar.FromBoolToInt()}, {(int)newEntry.DeputyActivation}, " +
                        $"'{CalendarEntryStatus.APPLICATION}')";

                    // As in AddStandByCalendarEntryType, the insert result is not read. Only an
                    // exception makes the method return false.
                    Contect.OpenCommand(checkSql);
                }

                return true;
            }
            catch (Exception ex)
            {
                AppLogManager.Error(ex);
                return false;
            }
        }

    }
}
