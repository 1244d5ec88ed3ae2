/*
 * Keeps every row of the UserSetting table in a static in-memory list and looks entries up by user
 * id and setting name. GetList loads the list once, or again when refresh is true. RefreshItem
 * updates or adds one entry in memory only and writes nothing to the database. Reset drops the
 * list so that the next read reloads it.
 */
using System;
using System.Data.SqlClient;
using System.Collections.Generic;
using EvroLor.Utils.Data.DAL;
using EvroLor.Utils.Data.BO;

namespace EvroLor.Utils.Data.BL
{

    public static class UserSettingsManager
    {
        #region METHODS

        public static string GetUserSettings(ulong userId, string setting, bool refresh = false)
        {
            GetList(refresh);
            // The null-conditional operator covers a failed load that left cacheList null. A
            // missing user or setting then gives string.Empty.
            var item = cacheList?.Find(x => x.userID == userId && x.setting == setting);
            if (item == null)
            {
                return string.Empty;
            }
            return item.value;
        }
        #endregion

        #region GET 

        private static List<UserSetting> cacheList;
        public static void GetList(bool refresh = false)
        {
            if (cacheList == null || refresh)
            {
                try
                {
                    string SQL_SELECT = "SELECT* FROM UserSetting";
                    // If loading fails, either catch sets cacheList back to null. No partial list
                    // is kept, and the next call tries again.
                    cacheList = new List<UserSetting>();
                    var reader = Contect.OpenCommand(SQL_SELECT).CreateDataReader();
                    if (reader.HasRows)
                    {
                        while (reader.Read())
                        {
                            UserSetting userSetting = new UserSetting();
                            userSetting.userID = reader["userID"].ToULongOrDefault();
                            userSetting.setting = reader["setting"].ToStringOrDefault();
                            userSetting.value = reader["value"].ToStringOrDefault();

                            cacheList.Add(userSetting);
                        }
                    }
                }
                catch (SqlException ex)
                {
                    cacheList = null;
                    AppLogManager.Error(ex);
                }

                catch (Exception ex)
                {
                    cacheList = null;
                    AppLogManager.Error(ex);
                }
            }
        }

        #endregion

        public static void RefreshItem(ulong userId, string setting, string value)
        {
            try
            {
                // Loading first makes a new entry join the full cached list. A later GetList(true)
                // or Reset discards the change because it is held only in memory.
                GetList();
                var item = cacheList.Find(x => x.userID == userId && x.setting == setting);
                if (item == null)
                {
                    item = new UserSetting();
                    item.userID = userId;
                    item.setting = setting;
                    item.value = value;
                    cacheList.Add(item);
                }
                else
                {
                    item.value = value;
                }
            }
            catch (Exception ex)
            {
                AppLogManager.Error(ex);
            }
        }

        public static void Reset()
        {
            cacheList = null;
        }
    }
}
