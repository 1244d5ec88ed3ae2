using EvroLor.Utils.Data.BL;
using EvroLor.Utils.Data.DAL;
using System;
using System.Threading;

namespace EvroLor.Utils.Data.DBUpdate
{
    public static partial class Version1300
    {
        /// <summary>
        /// Pause in Millisekunden vor den Schritten der Updates (entlastet den Server)
        /// </summary>
        public static int dbPauseParameter = 100;

        /// <summary>
        /// Legt das Recht authorisationID in Authorisation an, solange es dort weniger als oldAlCount Mal steht
        /// (Update2163/2164; zugeteilt wird es über User_has_Authorisation bzw. OrganisationalUnit_has_Authorisation).
        /// </summary>
        private static bool AddAuthorisationExtra(string authorisationID, int oldAlCount)
        {
            try
            {
                // A missing table gives false here, whereas most update steps return true when
                // their table is missing.
                if (!Contect.ExistTable("Authorisation"))
                    return false;

                // The escaped ID is used both as key and as display text.
                string id = authorisationID.Replace("'", "''");
                // A row is inserted only while there are fewer than oldAlCount rows. With 1, it is
                // inserted only if none exists. With 2, a second copy is added when one is already
                // there.
                if (Convert.ToInt32(Contect.OpenCommand("SELECT COUNT(*) FROM Authorisation WHERE authorisationID = '" + id + "'").Rows[0][0]) < oldAlCount)
                {
                    Thread.Sleep(dbPauseParameter);
                    Contect.OpenCommand("INSERT INTO Authorisation (authorisationID, authorisation) VALUES ('" + id + "', '" + id + "')");
                }
                return true;
            }
            catch (Exception ex)
            {
                AppLogManager.Error(ex);
                return false;
            }
        }

        /// <summary>
        /// Stellt die Tabelle GlobalDefaults mit der Spalte parameter her, wenn sie fehlt
        /// (GlobalParameterManager.GetList ruft es nach einem Fehler beim Lesen auf).
        /// </summary>
        public static bool View_GlobalParameter()
        {
            try
            {
                // The new table gets parameter as NOT NULL. An existing table gets it nullable,
                // since SQL Server rejects adding a NOT NULL column without a default to a table
                // that has rows.
                if (!Contect.ExistTable("GlobalDefaults"))
                    Contect.OpenCommand("CREATE TABLE [dbo].[GlobalDefaults]([parameter] [nvarchar](100) NOT NULL, [value] [nvarchar](max) NULL, [comment] [nvarchar](max) NULL)", false, "");
                else if (!Contect.ExistColumn("GlobalDefaults", "parameter"))
                    Contect.OpenCommand("ALTER TABLE [dbo].[GlobalDefaults] ADD [parameter] [nvarchar](100) NULL", false, "");
                return true;
            }
            catch (Exception ex)
            {
                AppLogManager.Error(ex);
                return false;
            }
        }
    }
}
