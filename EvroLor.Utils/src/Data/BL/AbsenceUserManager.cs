using System;
using System.Collections.Generic;

namespace EvroLor.Utils.Data.BL
{
    /// <summary>
    /// Cache of AbsenceUser entries by ID. The list is static, so every instance of this class
    /// shares it.
    /// </summary>
    public class AbsenceUserManager
    {
        private static List<AbsenceUser> _cacheList;

        /// <summary>
        /// leert die gesamte Liste
        /// </summary>
        public void Clear()
        {
            _cacheList = new List<AbsenceUser>();
        }

        /// <summary>
        /// Liefert ein Item aus der Liste
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        public AbsenceUser GetItem(UInt64 userId)
            {
           AbsenceUser absUser = null;
            // A cache that is null or empty gives null, as does an ID that is not stored.
            if (_cacheList != null)
            {
                if (_cacheList.Count > 0)
                {
                    absUser = _cacheList.Find(x => x.ID == userId);
                }
            }

            return absUser;
            }

        /// <summary>
        /// Setzt ein Item in die Liste
        /// </summary>
        /// <param name="item"></param>
        public void SetItem(AbsenceUser item)
            {
            // An empty list is replaced by a new one as well, which behaves the same as keeping
            // it.
            if (_cacheList == null || _cacheList.Count == 0)
            {
                _cacheList = new List<AbsenceUser>();
            }

            AbsenceUser absUser = _cacheList.Find(x => x.ID == item.ID);
            // If the ID is already stored, the stored entry stays and the new item is dropped.
            if (absUser == null)
            {
                _cacheList.Add(item);
            }
            }

        /// <summary>
        /// setzt die Liste auf null
        /// </summary>
        public void Refresh()
        {
            // GetItem returns null after this, the same as after Clear.
            _cacheList = null;
        }
    }
}
