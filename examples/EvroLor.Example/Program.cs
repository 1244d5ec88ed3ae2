using System;
using EvroLor.Utils.Data.BL;
using EvroLor.Utils.Data.DAL;
using EvroLor.Utils.Data.DBUpdate;

namespace EvroLor.Example
{
    /// <summary>
    /// Beispiel eines Aufrufers: verbindet sich mit einem laufenden SQL Server (oder dem Stand-in),
    /// legt das Grundschema an, bringt es mit Version1300.Update2142 … Update2171 auf den aktuellen Stand und nutzt einige Aufgaben der Bibliothek.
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

            // Die Updates führt der Aufrufer der Reihe nach aus; jedes prüft selbst, was schon da ist.
            for (int nr = 2142; nr <= 2171; nr++)
                if (!(bool)typeof(Version1300).GetMethod("Update" + nr).Invoke(null, null))
                    Console.WriteLine("Update" + nr + " fehlgeschlagen");
            Console.WriteLine("Datenbank-Update 2142-2171 fertig, Fehler: '" + Version1300.updateErrors + "'");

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
