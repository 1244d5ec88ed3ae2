/*
 * Caches user attribute rows from the GetUserAttributesAll procedure for the current
 * Contect.Language in a static list that every instance shares. GetList fills or refills the list.
 * The other getters reload it when it is missing or empty and then search it in memory. The
 * GetItem overloads never return null: with no match they return a new, empty UserAttributeCache.
 * Refresh only drops the list, so the next call reloads it.
 */
using System;
using System.Data.SqlClient;
using System.Collections.Generic;
using EvroLor.Utils.Data.DAL;
using EvroLor.Utils.Data.BO;

namespace EvroLor.Utils.Data.BL
{
    public class UserAttributeManager
    {
        #region DATA
        /// <summary>
        /// Static, so a load or Refresh through one instance is seen by all instances.
        /// </summary>
        private static List<UserAttributeCache> _cacheList;
        #endregion

        #region GET 

        public List<UserAttributeCache> GetList(bool refresh = false)
        {
            if (_cacheList == null || refresh)
            {
                try
                {
                    // The language is written into the SQL text. Doubling single quotes keeps a
                    // value such as O'x inside one literal as 'O''x'. Adding string.Empty stops
                    // Replace from failing on a null language.
                    string SQL_SELECT = string.Format("EXEC GetUserAttributesAll '{0}'", (Contect.Language + string.Empty).Replace("'", "''"));
                    // The list is replaced before reading. After a SqlException it holds only the
                    // rows read so far, possibly none, and that list is returned.
                    _cacheList = new List<UserAttributeCache>();
                    var reader = Contect.OpenCommand(SQL_SELECT).CreateDataReader();
                    if (reader.HasRows)
                    {
                        while (reader.Read())
                        {
                            UserAttributeCache userAttribute = new UserAttributeCache();
                            userAttribute.userID = reader["userID"].ToULongOrDefault();
                            userAttribute.userAttributeID = reader["userAttributeID"].ToIntOrDefault();
                            userAttribute.locked = reader["locked"].ToBoolOrDefault();
                            userAttribute.userAttributeName = reader["userAttributeName"].ToString();
                            userAttribute.userAttribute = reader["userAttribute"].ToString();
                            userAttribute.predefinedCount = reader["predefinedCount"].ToIntOrDefault();
                            userAttribute.value = reader["value"].ToString();
                            userAttribute.translatedValue = reader["translatedValue"].ToString();
                            _cacheList.Add(userAttribute);
                        }
                    }
                }

                catch (SqlException ex)
                {
                    AppLogManager.Error(ex);
                    Console.WriteLine("GlobalParameterManager.GetList", ex.Message);
                }
            }
            return _cacheList;
        }
        
        public List<UserAttributeCache> GetSubList(ulong userID, bool locked, bool refresh = false)
        {
            // An empty list also counts as missing, so if the procedure returns no rows, every
            // call queries the database again.
            if ((_cacheList == null || _cacheList.Count == 0) || refresh)
            {
                GetList(true);
            }
            // Filters by user and locked flag together. For example, userID 5 with locked false
            // returns only that user's unlocked attributes.
            return _cacheList.FindAll(x => x.userID == userID && (x.locked == locked));
        }
        
        public UserAttributeCache GetItem(ulong userID, bool locked, bool refresh = false)
        {
            if ((_cacheList == null || _cacheList.Count == 0) || refresh)
            {
                GetList(true);
            }
            // Find returns only the first match in list order.
            var item = _cacheList.Find(x => x.userID == userID && (x.locked == locked));
            if (item == null)
                item = new UserAttributeCache();
            return item;
        }

        /// <summary>
        /// This overload and the two after it have no refresh parameter; they reload only when the
        /// list is missing or empty.
        /// </summary>
        public UserAttributeCache GetItem(ulong userID, string userAttributName)
        {
            if ((_cacheList == null || _cacheList.Count == 0))
            {
                GetList(true);
            }
            var item = _cacheList.Find(x => x.userID == userID && x.userAttributeName == userAttributName);
            if (item == null)
                item = new UserAttributeCache();
            return item;
        }

        public UserAttributeCache GetItem(ulong userID, int userAttributId)
        {
            if ((_cacheList == null || _cacheList.Count == 0))
            {
                GetList(true);
            }
            var item = _cacheList.Find(x => x.userID == userID && x.userAttributeID == userAttributId);
            if (item == null)
                item = new UserAttributeCache();
            return item;
        }

        public UserAttributeCache GetItem(int userattributeId)
        {
            if ((_cacheList == null || _cacheList.Count == 0))
            {
                GetList(true);
            }
            // Matches on attribute id alone, so if several users have that attribute, the first
            // one in list order is returned.
            var item = _cacheList.Find(x => x.userAttributeID == userattributeId );
            if (item == null)
                item = new UserAttributeCache();
            return item;
        }

        public void Refresh()
        {
            _cacheList = null;
        }
        #endregion
    }
}
