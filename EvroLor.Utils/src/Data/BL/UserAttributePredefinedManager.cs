/*
 * Caches predefined attribute values from the GetUserAttributePredefinedValuesALL procedure for
 * the current Contect.Language in a static list. Lookups filter that list by userAttributeID.
 * UserAttributePredefinedManagerStatic creates a new instance for each call, which still reuses
 * the cache because the list is static. Lookups reload when the list is missing or empty, and
 * GetItem returns a new empty object when nothing matches.
 */
using System;
using System.Data.SqlClient;
using System.Collections.Generic;
using EvroLor.Utils.Data.DAL;
using EvroLor.Utils.Data.BO;

namespace EvroLor.Utils.Data.BL
{

    public static class UserAttributePredefinedManagerStatic
    {
        #region GET
        public static UserAttributePredefinedCache GetItem(int parameter)
        {
            UserAttributePredefinedManager userAttributePredefinedManager = new UserAttributePredefinedManager();
            return userAttributePredefinedManager.GetItem(parameter);
        }

        public static List<UserAttributePredefinedCache> GetSubList(int parameter)
        {
            UserAttributePredefinedManager userAttributePredefinedManager = new UserAttributePredefinedManager();
            return userAttributePredefinedManager.GetSubList(parameter);
        }
        #endregion
    }
    public class UserAttributePredefinedManager
    {
        #region DATA
        private static List<UserAttributePredefinedCache> _cacheList;
        #endregion

        #region GET 
        public List<UserAttributePredefinedCache> GetList(bool refresh = false)
        {
            if (_cacheList == null || refresh)
            {
                try
                {
                    // Single quotes are doubled so that the language stays a single string literal
                    // in the EXEC text.
                    string SQL_SELECT = " EXEC GetUserAttributePredefinedValuesALL '" + (Contect.Language + string.Empty).Replace("'", "''") + "'";

                    // Replaced before reading. After a SqlException it keeps the rows read so far
                    // and is returned as it is.
                    _cacheList = new List<UserAttributePredefinedCache>();
                    var reader = Contect.OpenCommand(SQL_SELECT).CreateDataReader();
                    if (reader.HasRows)
                    { 
                        while (reader.Read())
                        {
                            UserAttributePredefinedCache predefined = new UserAttributePredefinedCache();
                            // The column userAttributePredefinedValueID is stored in the field
                            // spelled userAttributePredefindedValueId.
                            predefined.userAttributePredefindedValueId = reader["userAttributePredefinedValueID"].ToIntOrDefault();
                            predefined.userAttributeId = reader["userAttributeID"].ToIntOrDefault();
                            predefined.predefinedValue = reader["predefinedValue"].ToString();
                            predefined.translatedValue = reader["translatedValue"].ToString();
                            _cacheList.Add(predefined);
                        }
                    }
                }
                catch (SqlException ex)
                {
                    AppLogManager.Error(ex);
                }
            }
            return _cacheList;
        }

        public List<UserAttributePredefinedCache> GetSubList(int parameter)
        {
            if ((_cacheList == null || _cacheList.Count == 0))
            {
                GetList(true);
            }
            // Returns every predefined value of one attribute, for example all rows with
            // userAttributeId 3, or an empty list if there are none.
            return _cacheList.FindAll(x => x.userAttributeId == parameter);
        }

        public UserAttributePredefinedCache GetItem(int parameter, bool refresh = false)
        {
            if ((_cacheList == null || _cacheList.Count == 0) || refresh)
            {
                GetList(true);
            }
            // Returns only the first value of the attribute; GetSubList gives all of them.
            var item = _cacheList.Find(x => x.userAttributeId == parameter);
            if (item == null)
                item = new UserAttributePredefinedCache();
            return item;
        }
        #endregion

        public void Refresh()
        {
            _cacheList = null;
        }
    }
}
