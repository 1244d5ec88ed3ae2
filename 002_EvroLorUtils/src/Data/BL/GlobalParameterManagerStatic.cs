using System.Data.SqlClient;
using EvroLor.Utils.Data.BO;
using EvroLor.Utils.Data.DAL;

namespace EvroLor.Utils.Data.BL
{
	public static class GlobalParameterManagerStatic
	{
		private static bool _dataCacheOnOff;
		private static bool _dataCacheRead;

		public static GlobalParameter GetItem(string parameter)
		{
			var service = new GlobalParameterManager();
            return service.GetItem(parameter, false);
		}
		public static bool Save(GlobalParameter parameter)
		{
			var service = new GlobalParameterManager();
			GetItem(parameter.parameter);
			return service.Save(parameter);
		}
		public static bool Save(string parameter, string value)
		{
			var gp = new GlobalParameter();
			gp.parameter = parameter;
			gp.value = value;

			GetItem(parameter);

			GetItem(parameter);

			var service = new GlobalParameterManager();
			if (parameter == "DATACACHE")
			{
				_dataCacheOnOff = (value == "1");
			}
			return service.Save(gp);
		}

		public static void Refresh()
		{
			var service = new GlobalParameterManager();
			service.Refresh();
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
						_dataCacheOnOff = reader["Value"].ToBoolOrDefault();
					}
				}
				_dataCacheRead = true;
			}
			return _dataCacheOnOff;
		}





	}
}
