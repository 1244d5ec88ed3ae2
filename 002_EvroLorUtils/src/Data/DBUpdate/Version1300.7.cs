using EvroLor.Utils.Data.BL;
using EvroLor.Utils.Data.DAL;
using System;

namespace EvroLor.Utils.Data.DBUpdate
{
    public static partial class Version1300
    {
        /// <summary>
        /// Stellt die Tabelle GlobalDefaults mit der Spalte parameter her, wenn sie fehlt
        /// (GlobalParameterManager.GetList ruft es nach einem Fehler beim Lesen auf).
        /// </summary>
        public static bool View_GlobalParameter()
        {
            try
            {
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
