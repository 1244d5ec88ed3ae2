/*
 * Deletes a user's vacation limit rows for one year. Returns false only when the command throws,
 * so deleting zero rows still returns true.
 */
using System;
using System.Data.SqlClient;
using EvroLor.Utils.Data.DAL;

namespace EvroLor.Utils.Data.BL
{
	public static class VacationLimitManager
	{
        public static bool DeleteVacationLimit(ulong userID, int year)
		{
		    string query = string.Format("DELETE VacationLimit where userID = {0} and vacationYear = {1}", userID, year);

			try
			{
				DAL.Contect.OpenCommand(query);
				return true;

			}
			catch (Exception)
			{
				return false;
			}
		}
	}
}
