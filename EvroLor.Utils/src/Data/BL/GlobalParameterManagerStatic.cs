/*
 * Static front for GlobalParameterManager that also caches the DATACACHE flag. The flag is read
 * from GlobalDefaults on first use and kept in step when it is saved through Save(string, string).
 */
using System.Data.SqlClient;
using EvroLor.Utils.Data.BO;
using EvroLor.Utils.Data.DAL;

namespace EvroLor.Utils.Data.BL
{
	public static class GlobalParameterManagerStatic
	{
		private static bool _dataCacheOnOff;
		/// <summary>
		/// Set once DataCacheOnOff has queried the database; Refresh clears it to force a re-read.
		/// </summary>
		private static bool _dataCacheRead;

		public static GlobalParameter GetItem(string parameter)
		{
            return GlobalParameterManager.GetItem(parameter, false);
		}
		public static bool Save(GlobalParameter parameter)
		{
			GetItem(parameter.parameter);
			return GlobalParameterManager.Save(parameter);
		}
		public static bool Save(string parameter, string value)
		{
			var gp = new GlobalParameter();
			gp.parameter = parameter;
			gp.value = value;

			GetItem(parameter);

			if (parameter == "DATACACHE")
			{
				// Only the exact value "1" turns the cached flag on.
				_dataCacheOnOff = (value == "1");
			}
			return GlobalParameterManager.Save(gp);
		}

		public static void Refresh()
		{
			GlobalParameterManager.Refresh();
			_dataCacheOnOff = false;
			_dataCacheRead = false;
		}


		public static bool DataCacheOnOff()
		{
			if (!_dataCacheRead)
			{
				var reader = DAL.Contect.OpenCommand("SELECT parameter, value FROM dbo.GlobalDefaults where Parameter ='DATACACHE'").CreateDataReader();
				if (reader.HasRows)
				{
					while (reader.Read())
					{
						// The last matching row wins; with no row the flag keeps its current
						// value, which is false after Refresh.
						_dataCacheOnOff = reader["Value"].ToBoolOrDefault();
					}
				}
				_dataCacheRead = true;
			}
			return _dataCacheOnOff;
		}





	}
}
