namespace EvroLor.Utils.Licence
{
    /// <summary>
    /// LicensManager
    /// </summary>
    public static class LicensManager
    {
        /// <summary>
        /// gibt den Lizenztyp als Anzeigetext zurück
        /// </summary>
        public static string getTypInString(LicenseTypes typ)
        {
            // Every value other than Vollversion, including undefined casts, is shown as
            // Demolizenz.
            switch (typ)
            {
                case LicenseTypes.Vollversion:
                    return "Vollversion";
                default:
                    return "Demolizenz";
            }
        }
    }
}
