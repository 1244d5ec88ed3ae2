using System;
using EvroLor.Utils.Data.BL;
using EvroLor.Utils.Data.DAL;

namespace EvroLor.Example
{
    /// <summary>
    /// Beispiel eines Aufrufers: verbindet sich mit einem laufenden SQL Server (oder dem Stand-in),
    /// legt das Grundschema an und nutzt einige Aufgaben der Bibliothek.
    /// Aufruf: mono EvroLor.Example.exe "Data Source=127.0.0.1,PORT;User ID=evrolor;Password=evrolor"
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            Contect.ConnectionString = args[0];
            if (!Contect.ExistTable("GlobalDefaults") && !Contect.ExcuteScript("BaseSchema.sql"))
            {
                Console.WriteLine("Grundschema konnte nicht angelegt werden");
                return 1;
            }

            AppLogManager.UserName = "Beispiel";
            AppLogManager.Info("Beispiel gestartet");
            AppLogManager.Error("Ein Fehler zum Zeigen");
            Console.WriteLine("Logs in LogData: " + AppLogManager.GetCountAllLogs());
            foreach (var log in AppLogManager.GetLogs(DateTimeOffset.Now.AddHours(-1), true, true, true))
                Console.WriteLine("  " + log.TimeStamp + " " + log.ErrorTyp + ":" + log.Message);

            GlobalParameterManager.Save("EXTENDED_LOG", "1");
            Console.WriteLine("EXTENDED_LOG = " + GlobalParameterManager.GetItem("EXTENDED_LOG", true).value);
            Console.WriteLine("Extended geschrieben: " + AppLogManager.Extended("ausführliche Meldung"));

            AppLogManager.DeleteLogsOlderThan(30);
            Console.WriteLine("LOGS_DELETED = " + GlobalParameterManager.GetItem("LOGS_DELETED", true).value);
            return 0;
        }
    }
}
