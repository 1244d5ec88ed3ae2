using System;
using System.Globalization;
using EvroLor.Utils;
using EvroLor.Utils.Data.BL;
using EvroLor.Utils.Data.DAL;
using EvroLor.Utils.Data.DBUpdate;
using Evrolor.Zeiterfassung.Data;

namespace EvroLor.Example
{
    /// <summary>
    /// Beispiel eines Aufrufers: verbindet sich mit einem laufenden SQL Server (oder dem Stand-in),
    /// legt das Grundschema an, bringt es mit Version1300.Update2142 … Update2171 auf den aktuellen Stand, legt einen Benutzer
    /// mit Arbeitstagen und einem Kalendereintrag an, lädt ihn mit seiner Sollzeit und schreibt ins Log.
    /// Aufruf: mono EvroLor.Example.exe "Data Source=127.0.0.1,PORT;User ID=evrolor;Password=evrolor"
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            Contect.ConnectionString = args[0];
            Contect.Language = "de";
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");   // ArbeitszeitUtil nimmt die Sprache aus der Kultur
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

            // Benutzer anlegen (SetUser liefert die neue ID), Arbeitstage geben, einen Urlaubstag buchen
            var user = new AbsenceUser { SurName = "Muster", FirstName = "Erika", MiddleName = "", LoginName = "emuster", Memo = "",
                Birthday = new DateTime(1985, 4, 1), EntryDate = new DateTime(2020, 1, 1), RetirementDate = new DateTime(2050, 12, 31), EntryApprovalCount = 1 };
            user.ID = StoredProceduresManager.SetUser(user, "geheim", true, 0, false, false, false);
            Console.WriteLine("SetUser: neue ID " + user.ID);
            foreach (var tag in new[] { WorkWeekDay.MONDAY, WorkWeekDay.TUESDAY, WorkWeekDay.WEDNESDAY, WorkWeekDay.THURSDAY, WorkWeekDay.FRIDAY })
                StoredProceduresManager.SetUserWorkDay(user.ID, new WorkDay(tag, 480) { AbzugProzent = 100 });
            Console.WriteLine("Arbeitstage: " + StoredProceduresManager.GetUserWorkDays(user.ID).Rows.Count);

            var montag = new DateTime(2027, 3, 1);
            int urlaub = Convert.ToInt32(Contect.OpenCommand("SELECT TOP 1 calendarEntryTypeID FROM CalendarEntryType WHERE isDeleted = 0 ORDER BY calendarEntryTypeID").Rows[0][0]);
            var eintrag = new CalendarEntry { User = user, EntryStart = montag, EntryEnd = montag.AddDays(1), Caption = "Urlaub", Comment = "",
                Type = new CalendarEntryType { ID = urlaub }, EntryDayTime = new CalendarEntryDayTime(RequestModeTime.ALL_DAY, RequestModeTime.ALL_DAY) };
            eintrag.ID = StoredProceduresManager.SetCalendarEntry(user.ID, eintrag, "APPLICATION", "Beispiel");
            Console.WriteLine("SetCalendarEntry: Eintrag " + eintrag.ID + ", Änderungen: " + StoredProceduresManager.GetCalendarEntryByID("de", eintrag.ID).Rows.Count);

            // Laden wie die Anwendungen: Benutzer und Sollzeit am Montag aus dem Schichtmodell (eine Schicht 8-16:30 mit 30 min Pause)
            var geladen = ArbeitszeitUtil.GetUser(user.ID, args[0]);
            Console.WriteLine("ArbeitszeitUtil.GetUser: " + geladen.UserFullName + " (Anmeldung " + geladen.LoginName + ")");
            object gruppe = Contect.OpenCommand("INSERT INTO Gruppe (bezeichnung) OUTPUT INSERTED.id VALUES ('Büro')").Rows[0][0];
            object profil = Contect.OpenCommand("INSERT INTO Zeitprofil (bezeichnung, vonAzMo, bisAzMo, vonPause, bisPause) OUTPUT INSERTED.id VALUES " +
                "('Normal', '1900-01-01 08:00', '1900-01-01 16:30', '1900-01-01 12:00', '1900-01-01 12:30')").Rows[0][0];
            foreach (var kontext in new[] { KontextTyp.Mitarbeiter.id + ", " + user.ID, KontextTyp.Zeitprofil.id + ", " + profil })
                Contect.OpenCommand("INSERT INTO Gruppe_Kontext (gruppeId, kontextTypId, kontextId, gueltigVon) VALUES (" + gruppe + ", " + kontext + ", '2027-01-01 00:00:00 +01:00')");
            var sollzeit = ArbeitszeitUtil.GetWorktime(montag, ArbeitszeitUtil.GetMitarbeiter(user.ID, args[0]), true, args[0]);
            Console.WriteLine("ArbeitszeitUtil.GetWorktime " + montag.ToShortDateString() + ": " + sollzeit.Worktime + " min");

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
