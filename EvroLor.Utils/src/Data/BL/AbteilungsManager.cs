/*
 * Loads organisational units (id and name) from the OrganisationalUnit table into a static list
 * that every AbteilungsManager instance shares, and assigns a user to a unit in
 * OrganisationalUnit_has_User. The static wrapper builds a new manager on each call, so caching
 * lives only in the static field. The database is read only on first use or when refresh is true.
 */
using EvroLor.Utils.Data.BO;
using EvroLor.Utils.Data.DAL;
using System;
using System.Collections.Generic;

namespace EvroLor.Utils.Data.BL
{
    public class AbteilungsManager
    {
        #region Private Properties

        static List<AbteilungEx> _cacheList = null;

        #endregion
        #region Public Methods
        public List<AbteilungEx> GetList(bool refresh = false)
        {
            // The list is rebuilt on the first call or on a forced refresh. Otherwise the same
            // list object is returned, so all callers share it and see each other's changes to it.
            if (_cacheList == null || refresh)
            {
                try
                {
                    string sqlStatement = "Select organisationalUnitID,organisationalUnitName FROM OrganisationalUnit";

                    _cacheList = new List<AbteilungEx>();

                    System.Data.DataTableReader reader = Contect.OpenCommand(sqlStatement).CreateDataReader();

                    if (reader.HasRows)
                    {
                        AbteilungEx item;

                        while (reader.Read())
                        {
                            item = new AbteilungEx();
                            item.organisationalUnitID = ObjectExtensions.ToIntOrDefault(reader["organisationalUnitID"]);
                            item.organisationalUnitName = ObjectExtensions.ToStringOrDefault(reader["organisationalUnitName"]);
                            _cacheList.Add(item);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine("GlobalParameterManager.GetList", ex.Message);
                    // Clearing the field before rethrowing keeps a half-filled list from being
                    // served later, and the next call runs the query again.
                    _cacheList = null;
                    throw;
                }
            }
            return _cacheList;
        }

        #endregion

    }
    /// <summary>
    /// Static Manager Object to make 
    /// easy executable.
    /// </summary>
    public static class AbteilungsManagerStatic
    {
        public static List<AbteilungEx> GetList(bool refresh = false)
        {
            AbteilungsManager mngr = new AbteilungsManager();
            return mngr.GetList(refresh);
        }
        public static bool Save(AbteilungEx abteilung, ulong userId, long orgUnitId)
        {
            // When the unit to save equals the user's current unit (for example 7 and 7), nothing
            // is written and false is returned.
            if (abteilung.organisationalUnitID == orgUnitId) { return false; }

            // A value of -1 marks a user with no unit yet, and a membership row is inserted with
            // level 0, type NORMAL and priority 0. Any other value updates the user's existing row
            // to the new unit id.
            if (orgUnitId != -1)
            {
                Contect.ExecuteScalarLong("update OrganisationalUnit_has_User set organisationalUnitID = " + abteilung.organisationalUnitID + " where userID = " + userId);
            }
            else
            {
                Contect.ExecuteScalarLong("insert into OrganisationalUnit_has_User (organisationalUnitID,userID,unitUserLevelID,unitUserTypeID,priority) " +
                    "values(" + abteilung.organisationalUnitID + "," + userId + ",0,'NORMAL',0)");
            }
            return true;
        }
    }
}
