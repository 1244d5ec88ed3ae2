namespace EvroLor.Utils.SyncService
{
    /// <summary>
    /// Kategorie einer Einstellung des SyncService (Spalte settingTyp)
    /// </summary>
    public enum SyncSettingsTyp
    {
        Maintenance = 1
    }

    /// <summary>
    /// Namen der Einstellungen (Spalte setting)
    /// </summary>
    public enum SyncSettingsEnum
    {
        /// <summary>nach wie vielen Tagen Logs gelöscht werden</summary>
        Global_LogDeleteDays
    }

    /// <summary>
    /// Art eines Objekts, das an einem Job (Bericht) hängt
    /// </summary>
    public enum SyncJobHasObjectTyp
    {
        /// <summary>
        /// Each value selects one getter of SyncJobHasObjectList. UnitsInBerict, EntryTypeInBericht
        /// and SkillVMInBericht are read from ObjectId as int. EntryChangeInBericht and
        /// AnAbwesenheitInBericht are read from ObjectStringId.
        /// </summary>
        UserInBerict = 1,
        UnitsInBerict = 2,
        UserForBerichtSend = 3,
        EntryTypeInBericht = 4,
        EntryChangeInBericht = 5,
        AnAbwesenheitInBericht = 6,
        SkillVMInBericht = 7
    }
}
