/*
 * Decides, for each calendar day, whether a user works. Where the shadow table of precomputed
 * daily records covers the period, it uses those records; elsewhere it falls back to dated weekly
 * work-time definitions or to the user's plain weekday pattern. Global switches and the covered
 * date range are read through GlobalParameterManager and kept in static nullable fields until a
 * caller passes refresh. GetIsUserWorkDayInPeriod splits the requested range into the parts
 * before, inside and after the covered range, and fills one dictionary from all of them.
 * ErmittleIsArbeitTag reads only LocalCacheOfDefinition, so FillLocalCache must run first. All
 * state is static and shared by every caller, with no locking.
 */
using Evrolor.Common;
using EvroLor.Utils.Data.DAL;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace EvroLor.Utils.Data.BL
{                       
    public static class HistorischeArbeitszeitManager
    {
        /// <summary>
        /// Memoised parameter values: null means not read yet, and each getter with refresh set to
        /// true resets its field before reading again.
        /// </summary>
        private static bool? _isShadowTabelleAktiviert;
        private static bool? _shadowTabelleIsON;
        private static bool? _isSchichtenModulAktiv;
        private static DateTime? _shadowTabelleStartDate;
        private static DateTime? _shadowTabelleEndDate;

        /// <summary>
        /// Reads the parameter once and caches it. A value that bool.TryParse rejects, such as an
        /// empty string or "1", is cached as false.
        /// </summary>
        public static bool IsShadowTabelleAktiviert(bool refresh = false)
        {
            if (refresh)
            {
                _isShadowTabelleAktiviert = null;
            }
            if (!_isShadowTabelleAktiviert.HasValue)
            {
                // Set before parsing, so a failed parse still leaves a cached false and the
                // parameter is not read again until refresh.
                _isShadowTabelleAktiviert = false;

                bool isON = false;

                if (bool.TryParse(GlobalParameterManager.GetItem("WORKDAYSHADOW_ISAKTIVIERT", false).value, out isON))
                {
                    _isShadowTabelleAktiviert = isON;
                }
            }

            return _isShadowTabelleAktiviert.Value;
        }

        public static bool ShadowTabelleIsON(bool refresh = false)
        {
            if (refresh)
            {
                _shadowTabelleIsON = null;
            }
            // The result is cached after the first read. Every path below assigns a value, so
            // Value at the return never throws.
            if (!_shadowTabelleIsON.HasValue)
            {
                if (GlobalParameterManager.GetItem("SHADOWTABELLE_IS_ON", false).value == "1")
                {
                    _shadowTabelleIsON = false;
                }
                else if (GlobalParameterManager.GetItem("SHADOWTABELLE_IS_ON", false).value == "0")
                {
                    _shadowTabelleIsON = true;
                }
                else
                {
                    _shadowTabelleIsON = true;
                }
            }

            return _shadowTabelleIsON.Value;
        }

        /// <summary>
        /// Returns null when the parameter is empty or unparseable. Null is not cached, so every
        /// such call reads the parameter again.
        /// </summary>
        public static DateTime? ShadowTabelleStartDate(bool refresh = false)
        {
            if (refresh)
            {
                _shadowTabelleStartDate = null;
            }
            if (!_shadowTabelleStartDate.HasValue)
            {
                DateTime v;

                var sv = GlobalParameterManager.GetItem("WORKDAYSHADOW_GEFUELLTE_ERSTESDATUM", false).value;

                if (!string.IsNullOrWhiteSpace(sv) && DateTime.TryParse(sv, out v))
                {
                    _shadowTabelleStartDate = v;
                }
            }

            return _shadowTabelleStartDate;
        }

        /// <summary>
        /// Same pattern as ShadowTabelleStartDate. Null results are not cached, and a missing end
        /// date makes later range comparisons against it evaluate to false.
        /// </summary>
        public static DateTime? ShadowTabelleEndDate(bool refresh = false)
        {
            if (refresh)
            {
                _shadowTabelleEndDate = null;
            }
            if (!_shadowTabelleEndDate.HasValue)
            {
                DateTime v;

                var sv = GlobalParameterManager.GetItem("WORKDAYSHADOW_GEFUELLTE_LETZTESDATUM", false).value;

                if (!string.IsNullOrWhiteSpace(sv) && DateTime.TryParse(sv, out v))
                {
                    _shadowTabelleEndDate = v;
                }
            }

            return _shadowTabelleEndDate;
        }

        /// <summary>
        /// Public shared list that is replaced wholesale by RefreshHistorischeArbeitszeitCache. It
        /// is null before the first refresh, and also after a refresh that found no rows or failed.
        /// </summary>
        public static List<WorkDayShadow> HistorischeArbeitszeitCache = null;

        public static void RefreshHistorischeArbeitszeitCache(ulong mitarbeiterID, DateTime startDate, DateTime endDate)
        {
            HistorischeArbeitszeitCache = ErmittleWorkDayShadowData(mitarbeiterID, startDate, endDate);
        }


        /// <summary>
        /// Only the exact string "1" enables the shift module. Any other value, including an empty
        /// one, caches false.
        /// </summary>
        public static bool IsSchichtenModulAktiv(bool refresh = false)
        {
            if (refresh)
            {
                _isSchichtenModulAktiv = null;
            }
            if (!_isSchichtenModulAktiv.HasValue)
            {
                _isSchichtenModulAktiv = GlobalParameterManager.GetItem("SHIFT_MODULE", false).value == "1";
            }

            return _isSchichtenModulAktiv.Value;
        }



        /// <summary>
        /// Loads shadow rows for all users, inclusive of both dates. It returns null both when no
        /// rows match and when any exception occurs. The catch resets data, so a partly read list
        /// is never returned.
        /// </summary>
        public static List<WorkDayShadow> ErmittleWorkDayShadowDataForAll(DateTime startDate, DateTime endDate)
        {
            string dbCom = "SELECT * FROM WorkDaysShadowNew WHERE datum >= @STARTDATE AND datum <= @ENDDATE";
            List<WorkDayShadow> data = null;

            System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand();
            cmd.CommandTimeout = 300;
            System.Data.SqlClient.SqlConnection connection = new System.Data.SqlClient.SqlConnection(Contect.ConnectionString);
            try
            {
                cmd.Connection = connection;
                cmd.CommandText = dbCom;
                cmd.Parameters.Add("@STARTDATE", System.Data.SqlDbType.DateTime).Value = startDate;
                cmd.Parameters.Add("@ENDDATE", System.Data.SqlDbType.DateTime).Value = endDate;
                connection.Open();
                System.Data.SqlClient.SqlDataReader dr = cmd.ExecuteReader();
                if (dr.HasRows)
                {
                    data = new List<WorkDayShadow>();

                    while (dr.Read())
                    {
                        WorkDayShadow newWorkDayShadow;

                        // Rows without a shift use the three-argument constructor. The double cast
                        // unboxes a bigint column to long before converting, so a column of any
                        // other type throws and ends in the catch.
                        if (dr["schichtId"] == DBNull.Value)
                        {
                            newWorkDayShadow = new WorkDayShadow((ulong)(long)dr["id"], (DateTime)dr["datum"], (int)dr["workTime"]);
                        }
                        else
                        {
                            newWorkDayShadow = new WorkDayShadow((ulong)(long)dr["id"], (DateTime)dr["datum"], (int)dr["workTime"], (ulong)(long)dr["schichtId"], (string)dr["schichtName"], (int)dr["schichtColor"]);
                        }

                        // userId is set here because callers filter this all-user list by user.
                        // The per-user query below does not set it.
                        newWorkDayShadow.userId = (ulong)(long)dr["userID"];

                        data.Add(newWorkDayShadow);
                    }
                }
            }
            catch (Exception ex)
            {
                AppLogManager.Error(ex, LogAppModul.Null);
                data = null;
            }
            finally
            {
                connection.Close();
            }
            return data;
        }


        /// <summary>
        /// Loads one user's shadow rows, inclusive of both dates. It returns null when there are no
        /// rows or the query fails. If a row fails midway, the list holding the rows read so far is
        /// returned, because the catch does not reset data.
        /// </summary>
        public static List<WorkDayShadow> ErmittleWorkDayShadowData(ulong userId, DateTime startDate, DateTime endDate)
        {
            string dbCom = "SELECT * FROM WorkDaysShadowNew WHERE userID = @USERID AND datum >= @STARTDATE AND datum <= @ENDDATE";
            List<WorkDayShadow> data = null;

            System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand();
            cmd.CommandTimeout = 300;
            System.Data.SqlClient.SqlConnection connection = new System.Data.SqlClient.SqlConnection(Contect.ConnectionString);
            try
            {
                cmd.Connection = connection;
                cmd.CommandText = dbCom;
                cmd.Parameters.Add("@USERID", System.Data.SqlDbType.BigInt).Value = userId;
                cmd.Parameters.Add("@STARTDATE", System.Data.SqlDbType.DateTime).Value = startDate;
                cmd.Parameters.Add("@ENDDATE", System.Data.SqlDbType.DateTime).Value = endDate;
                connection.Open();
                System.Data.SqlClient.SqlDataReader dr = cmd.ExecuteReader();
                if (dr.HasRows)
                {
                    data = new List<WorkDayShadow>();

                    while (dr.Read())
                    {
                        WorkDayShadow newWorkDayShadow;

                        if (dr["schichtId"] == DBNull.Value)
                        {
                            newWorkDayShadow = new WorkDayShadow((ulong)(long)dr["id"], (DateTime)dr["datum"], (int)dr["workTime"]);
                        }
                        else
                        {
                            newWorkDayShadow = new WorkDayShadow((ulong)(long)dr["id"], (DateTime)dr["datum"], (int)dr["workTime"], (ulong)(long)dr["schichtId"], (string)dr["schichtName"], (int)dr["schichtColor"]);
                        }

                        data.Add(newWorkDayShadow);
                    }
                }
            }
            catch (Exception ex)
            {
                AppLogManager.Error(ex, LogAppModul.Null);
            }
            finally
            {
                connection.Close();
            }
            return data;
        }

        /// <summary>
        /// Accumulated elapsed times for each phase of GetIsUserWorkDayInPeriod. They are summed
        /// across all calls and never reset here.
        /// </summary>
        private static TimeSpan _elapsedSplitPeriod;
        private static TimeSpan _elapsedBeforeShadow;
        private static TimeSpan _elapsedInShadow;
        private static TimeSpan _elapsedAfterShadow;
        private static TimeSpan _elapsedWithoutShadow;

        /// <summary>
        /// Shadow rows for all users, loaded on first use while WorkWithLocalCache is true. Later
        /// calls only filter it by user, so it holds the date range of the call that loaded it.
        /// </summary>
        private static List<WorkDayShadow> localCache;
        private static bool workWithLocalCache;

        public static bool WorkWithLocalCache
        {
            get { return workWithLocalCache; }
            set
            {
                workWithLocalCache = value;

                // Turning caching off drops the loaded rows, so turning it back on reloads on the
                // next call. Setting it to true loads nothing by itself.
                if (!value)
                {
                    localCache = null;
                }
            }
        }

        /// <summary>
        /// Returns one entry per day from startDate to endDate inclusive. Keys keep startDate's
        /// time of day, because the loops only add whole days. An endDate before startDate yields
        /// an empty dictionary.
        /// </summary>
        public static Dictionary<DateTime, bool> GetIsUserWorkDayInPeriod(AbsenceUser user, DateTime startDate, DateTime endDate)
        {
            DateTime now = DateTime.Now;

            Dictionary<DateTime, bool> dic = new Dictionary<DateTime, bool>();

            if (IsShadowTabelleAktiviert() && ShadowTabelleIsON())
            {
                // Non covers days before the shadow range, Ist covers days inside it, and Non2
                // covers days after it. The three parts never overlap, so the Add calls below
                // cannot hit a duplicate key.
                DateTime? fromDatum_Non = null, toDatum_Ist = null,
                    fromDatum_Ist = null, toDatum_Non = null, fromDatum_Non2 = null, toDatum_Non2 = null;

                // Comparisons with a null shadow date are false. With no start date the whole
                // request falls to the final else and becomes Non. With a start date but no end
                // date, a request starting inside falls to Non2.
                if (startDate >= ShadowTabelleStartDate())
                {
                    if (endDate <= ShadowTabelleEndDate())
                    {
                        fromDatum_Ist = startDate;
                        toDatum_Ist = endDate;
                    }
                    else if (startDate <= ShadowTabelleEndDate())
                    {
                        fromDatum_Ist = startDate;
                        toDatum_Ist = ShadowTabelleEndDate();

                        fromDatum_Non2 = ShadowTabelleEndDate().Value.AddDays(1);
                        toDatum_Non2 = endDate;
                    }
                    else
                    {
                        fromDatum_Non2 = startDate;
                        toDatum_Non2 = endDate;
                    }
                }
                else if (endDate >= ShadowTabelleStartDate())
                {
                    if (endDate <= ShadowTabelleEndDate())
                    {
                        fromDatum_Ist = ShadowTabelleStartDate();
                        toDatum_Ist = endDate;

                        fromDatum_Non = startDate;
                        toDatum_Non = ShadowTabelleStartDate().Value.AddDays(-1);
                    }
                    else
                    {
                        fromDatum_Ist = ShadowTabelleStartDate();
                        toDatum_Ist = ShadowTabelleEndDate();

                        fromDatum_Non = startDate;
                        toDatum_Non = ShadowTabelleStartDate().Value.AddDays(-1);

                        fromDatum_Non2 = ShadowTabelleEndDate().Value.AddDays(1);
                        toDatum_Non2 = endDate;
                    }
                }
                else
                {
                    fromDatum_Non = startDate;
                    toDatum_Non = endDate;
                }

                _elapsedSplitPeriod += (DateTime.Now - now);

                now = DateTime.Now;


                if (fromDatum_Non != null)
                {
                    // Users with historical work time get the dated definition lookup per day, and
                    // all others get the fixed weekday pattern.
                    if (user.IstHistorischeArbeitszeitAktiv)
                    {
                        for (DateTime date = fromDatum_Non.Value; date <= toDatum_Non.Value; date = date.AddDays(1))
                        {
                            dic.Add(date, ErmittleIsArbeitTag(user.ID, date));
                        }
                    }
                    else
                    {
                        for (DateTime date = fromDatum_Non.Value; date <= toDatum_Non.Value; date = date.AddDays(1))
                        {
                            dic.Add(date, user.IsWorkDay(date.DayOfWeek));
                        }
                    }
                }

                _elapsedBeforeShadow += (DateTime.Now - now);

                now = DateTime.Now;

                if (fromDatum_Ist != null)
                {
                    List<WorkDayShadow> arbeitsZeit = new List<WorkDayShadow>();

                    // With caching on, the first call loads every user's rows for this call's Ist
                    // range. Each later call reuses those rows whatever its own range is.
                    if (WorkWithLocalCache == true)
                    {
                        if (localCache == null)
                        {
                            localCache = ErmittleWorkDayShadowDataForAll(fromDatum_Ist.Value, toDatum_Ist.Value);
                            // Null covers both failure and no rows, and either one switches
                            // caching off for every following call before falling back to the
                            // per-user query.
                            if (localCache == null)
                            {
                                WorkWithLocalCache = false;
                                arbeitsZeit = ErmittleWorkDayShadowData(user.ID, fromDatum_Ist.Value, toDatum_Ist.Value);
                            }
                            else
                            {
                                arbeitsZeit = localCache.FindAll(s => s.userId == user.ID);
                            }
                        }
                        else
                        {
                            arbeitsZeit = localCache.FindAll(s => s.userId == user.ID);
                        }
                    }
                    else
                    {
                        arbeitsZeit = ErmittleWorkDayShadowData(user.ID, fromDatum_Ist.Value, toDatum_Ist.Value);
                    }


                    for (DateTime date = fromDatum_Ist.Value; date <= toDatum_Ist.Value; date = date.AddDays(1))
                    {
                        // Days with no shadow row, or every day when the lookup returned null,
                        // fall back to the user's weekday pattern.
                        if (arbeitsZeit != null && arbeitsZeit.Any(w => w.Date == date))
                        {
                            // When several rows share a date, Find takes the first one in list
                            // order.
                            dic.Add(date, arbeitsZeit.Find(w => w.Date == date).IsWorkDay);
                        }
                        else
                        {
                            dic.Add(date, user.IsWorkDay(date.DayOfWeek));
                        }
                    }
                }

                _elapsedInShadow += (DateTime.Now - now);

                now = DateTime.Now;

                // Days after the shadow range are handled the same way as days before it.
                if (fromDatum_Non2 != null)
                {
                    if (user.IstHistorischeArbeitszeitAktiv)
                    {
                        for (DateTime date = fromDatum_Non2.Value; date <= toDatum_Non2.Value; date = date.AddDays(1))
                        {
                            dic.Add(date, ErmittleIsArbeitTag(user.ID, date));
                        }
                    }
                    else
                    {
                        for (DateTime date = fromDatum_Non2.Value; date <= toDatum_Non2.Value; date = date.AddDays(1))
                        {
                            dic.Add(date, user.IsWorkDay(date.DayOfWeek));
                        }
                    }
                }

                _elapsedAfterShadow += (DateTime.Now - now);
            }
            else
            {
                now = DateTime.Now;

                // When the shadow table is unused and the shift module is active, no days are
                // added and an empty dictionary is returned.
                if (!IsSchichtenModulAktiv())
                {
                    if (user.IstHistorischeArbeitszeitAktiv)
                    {
                        for (DateTime date = startDate; date <= endDate; date = date.AddDays(1))
                        {
                            dic.Add(date, ErmittleIsArbeitTag(user.ID, date));
                        }
                    }
                    else
                    {
                        for (DateTime date = startDate; date <= endDate; date = date.AddDays(1))
                        {
                            dic.Add(date, user.IsWorkDay(date.DayOfWeek));
                        }
                    }
                }

                _elapsedWithoutShadow += (DateTime.Now - now);
            }
            return dic;
        }




        /// <summary>
        /// Loads one user's active, undeleted definitions with context type 0, ordered newest
        /// ValidFrom first. Definitions without a ValidFrom sort last, because null compares below
        /// every date. If the query fails, the rows read before the error are still returned.
        /// </summary>
        public static List<ArbeitszeitDefinition> ErmittleArbeitszeitFuerTagUndMitarbeiter(ulong? userId)
        {
            List<ArbeitszeitDefinition> arbeitszeit = new List<ArbeitszeitDefinition>();

            System.Data.SqlClient.SqlConnection connection = new System.Data.SqlClient.SqlConnection(Contect.ConnectionString);
            string dbCom = "SELECT id, userID, workTime, weekDayID, gueltigVon, prozentual, HistArbeitszeitDef, abzugProzent FROM UserWorkDay WHERE userID = @USERID AND geloescht = @GELOESCHT AND aktiv = @AKTIV AND contextTyp = 0";
            System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand();
            cmd.CommandTimeout = 300;
            try
            {
                cmd.Connection = connection;
                cmd.CommandText = dbCom;
                cmd.Parameters.Clear();
                cmd.Parameters.Add("@USERID", System.Data.SqlDbType.BigInt).Value = userId;
                cmd.Parameters.Add("@GELOESCHT", System.Data.SqlDbType.Bit).Value = false;
                cmd.Parameters.Add("@AKTIV", System.Data.SqlDbType.Bit).Value = true;
                connection.Open();
                System.Data.SqlClient.SqlDataReader dr = cmd.ExecuteReader();
                if (dr.HasRows)
                {
                    while (dr.Read())
                    {
                        ArbeitszeitDefinition definition = new ArbeitszeitDefinition();
                        definition.Id = (ulong)(long)dr["id"];
                        // Stored minutes become hours, for example 480 becomes 8.0.
                        definition.WorkTime = (int)dr["workTime"] / 60.0;

                        if (dr["gueltigVon"] != DBNull.Value)
                        {
                            // The column is read as DateTimeOffset, and DateTime drops the offset
                            // while keeping the clock time.
                            definition.ValidFrom = ((DateTimeOffset)dr["gueltigVon"]).DateTime;
                        }
                        definition.Prozentual = (double)dr["prozentual"];

                        // The column is unboxed as a byte and then cast to the enum, so a column
                        // of another integer type throws and ends in the catch.
                        definition.WeekDay = (WorkWeekDay)(byte)dr["weekDayID"];

                        definition.HistArbeitszeitDef = (bool)dr["HistArbeitszeitDef"];

                        definition.AbzugProzent = (int)dr["abzugProzent"];

                        definition.userID = dr["userID"].ToULongOrDefault();

                        arbeitszeit.Add(definition);
                    }
                }
                if (!dr.IsClosed)
                {
                    dr.Close();
                }

            }
            catch (Exception ex)
            {
                AppLogManager.Error(ex, LogAppModul.Null);
            }
            finally
            {
                connection.Close();
            }

            // ErmittleIsArbeitTag depends on this descending order to take the most recent
            // definition that applies to a date.
            arbeitszeit = arbeitszeit.OrderByDescending(x => x.ValidFrom).ToList();

            return arbeitszeit;
        }


        /// <summary>
        /// Must run before ErmittleIsArbeitTag, which reads LocalCacheOfDefinition without loading
        /// it.
        /// </summary>
        public static void FillLocalCache()
        {
            LocalCacheOfDefinition = Ermittle_All_ArbeitszeitFuerTagUndMitarbeiter();
        }
        /// <summary>
        /// Clears the list in place rather than nulling it, so later ErmittleIsArbeitTag calls find
        /// no definitions and return false. It throws if FillLocalCache never ran, because the list
        /// is then null.
        /// </summary>
        public static void FRemoveLocalCache()
        {
            LocalCacheOfDefinition.Clear();
        }

        /// <summary>
        /// Same query and mapping as the per-user version but for all users, so one load serves
        /// every ErmittleIsArbeitTag lookup. Ordering by ValidFrom is global, so each user's
        /// entries keep the newest-first order after filtering.
        /// </summary>
        public static List<ArbeitszeitDefinition> Ermittle_All_ArbeitszeitFuerTagUndMitarbeiter()
        {
            List<ArbeitszeitDefinition> arbeitszeit = new List<ArbeitszeitDefinition>();

            System.Data.SqlClient.SqlConnection connection = new System.Data.SqlClient.SqlConnection(Contect.ConnectionString);
            string dbCom = "SELECT id, userID, workTime, weekDayID, gueltigVon, prozentual, HistArbeitszeitDef, abzugProzent FROM UserWorkDay WHERE geloescht = @GELOESCHT AND aktiv = @AKTIV AND contextTyp = 0";
            System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand();
            cmd.CommandTimeout = 300;
            try
            {
                cmd.Connection = connection;
                cmd.CommandText = dbCom;
                cmd.Parameters.Clear();
                cmd.Parameters.Add("@GELOESCHT", System.Data.SqlDbType.Bit).Value = false;
                cmd.Parameters.Add("@AKTIV", System.Data.SqlDbType.Bit).Value = true;
                connection.Open();
                System.Data.SqlClient.SqlDataReader dr = cmd.ExecuteReader();
                if (dr.HasRows)
                {
                    while (dr.Read())
                    {
                        ArbeitszeitDefinition definition = new ArbeitszeitDefinition();
                        definition.Id = (ulong)(long)dr["id"];
                        definition.WorkTime = (int)dr["workTime"] / 60.0;

                        if (dr["gueltigVon"] != DBNull.Value)
                        {
                            definition.ValidFrom = ((DateTimeOffset)dr["gueltigVon"]).DateTime;
                        }
                        definition.Prozentual = (double)dr["prozentual"];
                        definition.AbzugProzent = (int)dr["abzugProzent"];

                        definition.WeekDay = (WorkWeekDay)(byte)dr["weekDayID"];

                        definition.HistArbeitszeitDef = (bool)dr["HistArbeitszeitDef"];
                        definition.userID = dr["userID"].ToULongOrDefault();

                        arbeitszeit.Add(definition);
                    }
                }
                if (!dr.IsClosed)
                {
                    dr.Close();
                }

            }
            catch (Exception ex)
            {
                AppLogManager.Error(ex, LogAppModul.Null);
            }
            finally
            {
                connection.Close();
            }

            arbeitszeit = arbeitszeit.OrderByDescending(x => x.ValidFrom).ToList();

            return arbeitszeit;
        }


        public static List<ArbeitszeitDefinition> LocalCacheOfDefinition { get; set; }

        /// <summary>
        /// Returns false for days outside the user's entry and retirement dates. Otherwise it finds
        /// this weekday's historical definitions in LocalCacheOfDefinition and takes the first one,
        /// newest first, whose ValidFrom is on or before the date. The day counts as a workday only
        /// if that definition yields more than zero minutes.
        /// </summary>
        public static bool ErmittleIsArbeitTag(ulong userId, DateTime date)
        {
            int? returnvalue = null;

            var user = AbsenceUserManagerStatic.GetItem(userId);

            if (user == null)
            {
                // Falls back to loading the user directly when the static user manager does not
                // return one.
                user = ArbeitszeitUtil.GetUser(userId, Contect.ConnectionString, false, false, false, false);
            }

            if (date < user.EntryDate || date > user.RetirementDate)
            {
                return false;
            }

            WorkWeekDay workWeekDay = ArbeitszeitDefinition.TransformToWorkWeekDay(date.DayOfWeek);

            // FindAll keeps the cache's descending ValidFrom order, which the loop below depends
            // on.
            var arbeitszeit = LocalCacheOfDefinition.FindAll(p => p.userID == userId
                                                             && p.WeekDay == workWeekDay
                                                             && p.HistArbeitszeitDef
                                                             );

            if (arbeitszeit.Count > 0)
            {
                for (int i = 0; i < arbeitszeit.Count; i++)
                {
                    // Missing ValidFrom values are filled with the entry date or a fixed early
                    // fallback, and this writes into the shared cached objects. These entries
                    // sorted last, so they apply only when no dated definition does.
                    if (arbeitszeit[i].ValidFrom == null)
                    {
                        DateTime? gueltigVon = user.EntryDate;
                        if (gueltigVon.HasValue)
                        {
                            arbeitszeit[i].ValidFrom = gueltigVon.Value;
                        }
                        else
                        {
                            arbeitszeit[i].ValidFrom = new DateTime(1900, 1, 1);
                        }
                    }
                    // Example: definitions valid from day 100 and from day 10, with a date on day
                    // 50. The first is skipped and the second applies.
                    if (date >= arbeitszeit[i].ValidFrom)
                    {
                        returnvalue = arbeitszeit[i].BerechnetTimeInMinuten();
                        break;
                    }

                }
            }
            // No matching definition, or one that computes zero minutes, means not a workday.
            return (returnvalue != null && returnvalue > 0);
        }
    }
}
