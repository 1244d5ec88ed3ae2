/*
 * Adds a NORMAL membership row in OrganisationalUnit_has_User for every user listed by
 * View_CheckNotHasUserNormal, running one INSERT per user.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using EvroLor.Utils.Data.DAL;

namespace EvroLor.Utils.Data.BL
{
	public static class OrganisationalUnit_has_UserManager
	{
		/// <summary>
		/// '***** Legt den User im UMAdmin als Fallback an *****
		/// </summary>
		public static bool CreateOrganisationalUnit_has_User(ulong userId, string UnitUserTypeId)
		{
			bool ret = false;
			string query = "";

			try
			{
				// Unit 0, level 2 and priority 0 are fixed. Single quotes in the type are doubled,
				// and null becomes an empty string.
				query = "INSERT INTO OrganisationalUnit_has_User (organisationalUnitID,userID,unitUserLevelID,unitUserTypeID,priority) " +
					String.Format("values(0,{0},2,'{1}',0)", userId, (UnitUserTypeId ?? string.Empty).Replace("'", "''"));

				DAL.Contect.OpenCommand(query);
				// Returns true once the command runs without an exception; any exception is logged
				// and gives false.
				return true;
			}
			catch (Exception ex)
			{
				AppLogManager.Save(0, ex.Message.ToStringOrDefault() + " CheckOrganisationalUnitName", ex.StackTrace.ToStringOrDefault(), null);
			}
			return ret;
		}

		public static void CheckNotHasUserNormal()
		{
			var usersId = ReadNotHasUserNormal();
			foreach (var userId in usersId)
			{
				CreateOrganisationalUnit_has_User(userId, "NORMAL"); 
			}
		}

		private static List<ulong> ReadNotHasUserNormal()
		{
			var ret = new List<ulong>();
			string query = "";

			query = "SELECT userID FROM View_CheckNotHasUserNormal";

			// There is no try here, so a failed read propagates out of CheckNotHasUserNormal.
			DataTableReader reader = DAL.Contect.OpenCommand(query).CreateDataReader();
			if (reader.HasRows)
			{
				while (reader.Read())
				{
					ret.Add(reader["userID"].ToULongOrDefault()); 
				}
			}
			return ret;
		}


	}
}
