namespace EvroLor.Utils
{
    /// <summary>
    /// ToAll (3) equals ToSQL (1) | ToFile (2), though the enum has no Flags attribute.
    /// </summary>
    public enum LogSaveTyp
    {
        /// <summary>
        /// log wird nicht gespeichert
        /// </summary>
        Off = 0,
        /// <summary>
        /// log wird in SQL DB gespeichert
        /// </summary>
        ToSQL = 1,
        /// <summary>
        /// log wird in Datei gespeichert. StorePlace wird über OpenLogfile(path) eingegeben
        /// </summary>
        ToFile = 2,
        /// <summary>
        /// log wird beides (DB und File) gespeichert
        /// </summary>
        ToAll = 3,
    }
}
