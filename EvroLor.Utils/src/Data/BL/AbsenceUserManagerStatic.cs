/*
 * Keeps AbsenceUser objects in one static list shared by every caller in the process, keyed by
 * their ID, and also looks up a user ID in the database by first name and surname. AddItem creates
 * the list on demand. GetItem and RemoveItem tolerate a null or empty list. Clear leaves an empty
 * list, while Refresh drops it to null. After either one, GetItem returns null until AddItem runs
 * again.
 */
using System;
using System.Collections.Generic;

namespace EvroLor.Utils.Data.BL
{
    public static class AbsenceUserManagerStatic
    {
       
        /// <summary>
        /// Null before the first AddItem and after Refresh. Holds at most one entry per ID.
        /// </summary>
        private static List<AbsenceUser> _cacheList;

        /// <summary>
        /// Liefert ein Item aus der Liste
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        public static AbsenceUser GetItem(UInt64 userId)
        {
            AbsenceUser absUser = null;
            // Returns null when the list is null, empty, or has no entry with the given ID.
            if (_cacheList != null)
            {
                if (_cacheList.Count > 0)
                {
                    absUser = _cacheList.Find(x => x.ID == userId);
                }
            }

            return absUser;
        }
   
        public static UInt64 GetUserIdByFirstSurName(string firstname,string surname)
        {
            // Stays 0 when the query finds no row.
            UInt64 returnValue = 0;

            // A null name is treated as empty, and each single quote in a name is doubled so it
            // stays inside the SQL string literal.
            string select = "Select userID from [USER] where firstname='" + (firstname ?? string.Empty).Replace("'", "''") + "' and surname = '" + (surname ?? string.Empty).Replace("'", "''") + "'";

            System.Data.DataTableReader dr = DAL.Contect.OpenCommand(select).CreateDataReader();
            if (dr.HasRows)
            {
                // If several users share both names, the loop keeps the ID from the last row read.
                while (dr.Read())
                {
                    returnValue = dr["userID"].ToULongOrDefault();
                }
            }
            return returnValue;
        }
        
        /// <summary>
        /// Fügt ein Item in der Liste ein
        /// </summary>
        /// <param name="item"></param>
        public static void AddItem(AbsenceUser item)
        {
            // An empty list is replaced as well, which has the same effect as keeping it.
            if (_cacheList == null || _cacheList.Count == 0)
            {
                _cacheList = new List<AbsenceUser>();
            }

            AbsenceUser absUser = _cacheList.Find(x => x.ID == item.ID);
            // An item whose ID is already cached is ignored, so the first item added for an ID
            // stays.
            if (absUser == null)
            {
                _cacheList.Add(item);
            }
        }

        /// <summary>
        /// Entfernt ein Item aus der Liste
        /// </summary>
        /// <param name="absUserid"></param>
        public static void RemoveItem(UInt64 absUserid)
        {
            // Nothing to remove, so the call returns without creating a list.
            if (_cacheList == null || _cacheList.Count == 0)
            {
                return;
            }

            AbsenceUser absUser = _cacheList.Find(x => x.ID == absUserid);
            if (absUser != null)
            {
                _cacheList.Remove(absUser);
            }
        }

        /// <summary>
        /// leert die gesamte Liste
        /// </summary>
        public static void Clear()
        {
            _cacheList = new List<AbsenceUser>();
        }

        /// <summary>
        /// setzt die Liste auf null
        /// </summary>
        public static void Refresh()
        {
            _cacheList = null;
        }

    }
}
