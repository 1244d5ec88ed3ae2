/*
 * Derived classes share a static command timeout, the column names of Zeitprofil and the tracking
 * helpers. The two helper methods only pass the command and user ID on to Contect, so the tracking
 * parameters for inserts and updates are added in one place.
 */
using System.Data.SqlClient;
using EvroLor.Utils.Data.DAL;

namespace EvroLor.Utils
{
    /// <summary>
    /// Gemeinsame Felder für Klassen mit direktem Datenbankzugriff: Timeout, Spaltennamen, Protokollierung von Anlage und Änderung.
    /// </summary>
    public class GlobalFieldsDB
    {
        /// <summary>
        /// This value is static and not readonly, so changing it changes it for every derived
        /// class. If it is assigned to SqlCommand.CommandTimeout, the unit is seconds, so 300 means
        /// five minutes.
        /// </summary>
        protected static int MyCommandTimeout = 300;

        protected const string USER_ID = "userID";

        // Spalten, die in Zeitprofil, Gruppe_Kontext und UserWorkDay gleich heißen
        protected const string ZEITPROFIL_ID = "id";
        protected const string ZEITPROFIL_AKTIV = "aktiv";
        protected const string ZEITPROFIL_PRIORITAET = "prioritaet";

        // Spalten der Tabelle Zeitprofil
        protected const string ZEITPROFIL_BEZEICHNUNG = "bezeichnung";
        protected const string ZEITPROFIL_KURZBEZEICHNUNG = "kurzbezeichnung";
        protected const string ZEITPROFIL_KOMMENTAR = "kommentar";
        protected const string ZEITPROFIL_ARBEITSZEIT = "arbeitszeit";
        protected const string ZEITPROFIL_VORRANG_FEIERTAGE = "vorrangFeiertage";
        protected const string ZEITPROFIL_VORRANG_SONNTAG = "vorrangSonntag";
        /// <summary>
        /// Each weekday has a von/bis pair of columns that fills one UhrzeitPaar of Zeitprofil
        /// (AZMontag to AZSonntag). For example, 1900-01-01 08:00 to 1900-01-01 16:30 gives 510
        /// minutes from GetMinuten.
        /// </summary>
        protected const string ZEITPROFIL_VON_AZ_MO = "vonAzMo";
        protected const string ZEITPROFIL_BIS_AZ_MO = "bisAzMo";
        protected const string ZEITPROFIL_VON_AZ_DI = "vonAzDi";
        protected const string ZEITPROFIL_BIS_AZ_DI = "bisAzDi";
        protected const string ZEITPROFIL_VON_AZ_MI = "vonAzMi";
        protected const string ZEITPROFIL_BIS_AZ_MI = "bisAzMi";
        protected const string ZEITPROFIL_VON_AZ_DO = "vonAzDo";
        protected const string ZEITPROFIL_BIS_AZ_DO = "bisAzDo";
        protected const string ZEITPROFIL_VON_AZ_FR = "vonAzFr";
        protected const string ZEITPROFIL_BIS_AZ_FR = "bisAzFr";
        protected const string ZEITPROFIL_VON_AZ_SA = "vonAzSa";
        protected const string ZEITPROFIL_BIS_AZ_SA = "bisAzSa";
        protected const string ZEITPROFIL_VON_AZ_SO = "vonAzSo";
        protected const string ZEITPROFIL_BIS_AZ_SO = "bisAzSo";
        /// <summary>
        /// These two column pairs fill Zeitprofil.Pause and Zeitprofil.Pause2.
        /// </summary>
        protected const string ZEITPROFIL_VON_PAUSE = "vonPause";
        protected const string ZEITPROFIL_BIS_PAUSE = "bisPause";
        protected const string ZEITPROFIL_VON_PAUSE2 = "vonPause2";
        protected const string ZEITPROFIL_BIS_PAUSE2 = "bisPause2";
        protected const string ZEITPROFIL_DAUER = "dauer";

        /// <summary>
        /// Ergänzt @ERSTELLT_USER_ID und @ERSTELLT_DATUM (siehe <see cref="Contect.AddTrackingDataInsert"/>)
        /// </summary>
        protected static void AddTrackingDataInsert(SqlCommand cmd, ulong userId)
        {
            // The command must already exist, because the parameters are added to the command that
            // is passed in.
            Contect.AddTrackingDataInsert(cmd, userId);
        }

        /// <summary>
        /// Ergänzt @GEAENDERT_USER_ID und @GEAENDERT_DATUM (siehe <see cref="Contect.AddTrackingDataUpdate"/>)
        /// </summary>
        protected static void AddTrackingDataUpdate(SqlCommand cmd, ulong userId)
        {
            // This is the update counterpart of the insert helper. It only sets the change fields.
            Contect.AddTrackingDataUpdate(cmd, userId);
        }
    }
}
