namespace EvroLor.Utils.Licence
{
    /// <summary>
    /// Produkte der Suite, für die eine Lizenz ausgestellt wird
    /// </summary>
    public enum ProduktList
    {
        /// <summary>
        /// Values are explicit and leave gaps, so reordering members does not change them. New
        /// products need their own explicit number.
        /// </summary>
        UrlaubsManager4 = 1,
        Zeiterfassung = 6
    }

    /// <summary>
    /// Module eines Produkts (Werte wie UM4ModulLizenzen)
    /// </summary>
    public enum ModulList
    {
        /// <summary>
        /// Keins = 0 is default(ModulList) and so means no module.
        /// </summary>
        Keins = 0,
        Personnel = 2,
        WebModule = 3,
        Reminder = 4,
        Qualifications = 5,
        ZeitProjects = 7,
        ZeitTypes = 8
    }

    /// <summary>
    /// Art der Lizenz
    /// </summary>
    public enum LicenseTypes
    {
        Demolizenz = 0,
        Vollversion = 1
    }
}
