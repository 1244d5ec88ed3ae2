/*
 * Reads and writes key/value settings in dbo.GlobalDefaults and caches them in a static list.
 * GetItem serves lookups from the cache, loading it through GetList when it is empty. For keys the
 * cache lacks, GetItem runs a direct query and adds what it finds. Save writes through a stored
 * procedure and drops the saved key from the cache, so the next GetItem reads it again. The
 * DATACACHE setting is also kept as a separate tri-state flag for DataCacheOnOff, and Refresh
 * clears both caches.
 */
using EvroLor.Utils.Data.BO;
using EvroLor.Utils.Data.DAL;
using EvroLor.Utils.Data.DBUpdate;
using System;
using System.Collections.Generic;


namespace EvroLor.Utils.Data.BL
{
    public static class GlobalParameterManager
    {
        /// <summary>
        /// Null means DATACACHE has not been read yet. Otherwise the field holds its last known
        /// value.
        /// </summary>
        static bool? _dataCacheOnOff = null;
        #region Private Properties   

        static List<GlobalParameter> _cacheList = null;

        #endregion
        #region Public Methods

        public static GlobalParameter GetItem(string parameter, bool refresh = false)
        {
            GlobalParameter globalParameter = new GlobalParameter();

            // An empty cache counts as unloaded, so an empty table triggers a full reload on every
            // call.
            if (_cacheList == null || _cacheList.Count == 0 || refresh)
            {
                GetList(true);
            }

            // If the cache is still empty after the reload, the default GlobalParameter created
            // above is returned unchanged, with no key or value set.
            if (_cacheList != null && _cacheList.Count > 0)
            {
                // Find returns null for an unknown key, which leads to the single-key query below.
                globalParameter = _cacheList.Find(x => x.parameter == parameter);
                if (globalParameter == null)
                {
                    System.Data.DataTableReader reader = Contect.OpenCommand(string.Format("SELECT value FROM dbo.GlobalDefaults WHERE parameter = '{0}'", EscapeSql(parameter))).CreateDataReader();
                    if (reader.HasRows)
                    {
                        while (reader.Read())
                        {
                            globalParameter = new GlobalParameter();
                            globalParameter.value = reader["Value"].ToString();
                            globalParameter.parameter = parameter;
                            _cacheList.Add(globalParameter);
                        }
                    }
                    // A key that is absent from the table yields a parameter with an empty value.
                    // It is not cached, so the next call queries the table again.
                    if (globalParameter == null) { globalParameter = new GlobalParameter(); globalParameter.parameter = parameter; globalParameter.value = ""; }
                }
            }

            return globalParameter;
        }
        /// <summary>
        /// Skips the cache and always runs one query. When no row exists or a SqlException occurs
        /// (which is logged), a default GlobalParameter with unset fields is returned.
        /// </summary>
        public static GlobalParameter GetGlobalParameter(string parameter)
        {
            GlobalParameter globalParameter = new GlobalParameter();
            try
            {
                System.Data.DataTableReader reader = Contect.OpenCommand(string.Format("SELECT value FROM dbo.GlobalDefaults WHERE parameter = '{0}'", EscapeSql(parameter))).CreateDataReader();
                if (reader.HasRows)
                {
                    while (reader.Read())
                    {
                        globalParameter.value = reader["Value"].ToString();
                        globalParameter.parameter = parameter;
                    }
                }
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                AppLogManager.Error(ex, LogAppModul.Null);
            }
            return globalParameter;
        }

        public static bool Save(GlobalParameter parameter)
        {
            try
            {
                // Both key and value pass through EscapeSql before being placed in quoted
                // literals.
                string sqlStatement = string.Format("EXEC SetGlobalParameter '{0}', '{1}'", EscapeSql(parameter.parameter), EscapeSql(parameter.value));
                Contect.OpenCommand(sqlStatement);

                // The cached entry is removed rather than updated. The next GetItem misses it,
                // queries that one key, and caches the fresh value.
                if (_cacheList != null && _cacheList.Exists(c => c.parameter == parameter.parameter))
                {
                    _cacheList.Remove(_cacheList.Find(c => c.parameter == parameter.parameter));
                }
                if (parameter.parameter == "DATACACHE")
                {
                    // Only the exact string "1" turns the flag on; for example, "true" turns it
                    // off.
                    _dataCacheOnOff = parameter.value == "1";
                }
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                AppLogManager.Error(ex, LogAppModul.Null);
                return false;
            }

            return true;
        }

        public static bool Save(string parameter, string value)
        {
            return Save(new GlobalParameter() { parameter = parameter, value = value });
        }

        public static void Refresh()
        {
            _cacheList = null;
            _dataCacheOnOff = null;
        }
        public static bool DataCacheOnOff()
        {
            // When no DATACACHE row exists, the flag stays null. Each later call then queries
            // again and returns false.
            if (_dataCacheOnOff == null)
            {
                System.Data.DataTableReader reader = Contect.OpenCommand("SELECT parameter, value FROM dbo.GlobalDefaults where Parameter ='DATACACHE'").CreateDataReader();
                if (reader.HasRows)
                {
                    while (reader.Read())
                    {
                        _dataCacheOnOff = ObjectExtensions.ToBoolOrDefault(reader["Value"]);
                    }
                }
            }

            return _dataCacheOnOff != null && _dataCacheOnOff.Value;
        }

        /// <summary>
        /// Liefert die List aller GlobalParameter und speichert diese im Cache.
        /// </summary>
        public static List<GlobalParameter> GetList(bool refresh = false)
        {
            if (_cacheList == null || refresh)
            {
                try
                {
                    string sqlStatement = "SELECT parameter, value FROM dbo.GlobalDefaults";

                    _cacheList = new List<GlobalParameter>();

                    System.Data.DataTableReader reader = Contect.OpenCommand(sqlStatement).CreateDataReader();

                    if (reader.HasRows)
                    {
                        GlobalParameter item;

                        while (reader.Read())
                        {
                            item = new GlobalParameter();
                            item.value = reader["Value"].ToString();
                            item.parameter = reader["Parameter"].ToString();
                            _cacheList.Add(item);
                        }
                    }
                }
                catch (System.Data.SqlClient.SqlException ex)
                {
                    AppLogManager.Error(ex, LogAppModul.Null);
                    //es kann temp. dei Spalte Parameter fehlen
                    Version1300.View_GlobalParameter();
                    // After the helper runs, the list is reloaded by calling GetList(true) again,
                    // and that result becomes the cache.
                    _cacheList = GetList(true);
                }
            }
            return _cacheList;
        }

        #endregion

        /// <summary>
        /// Doubles single quotes so a value can sit inside a '...' SQL literal; for example, it's
        /// becomes it''s. A null value stays null.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
