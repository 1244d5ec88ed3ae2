/*
 * Enumerations that classify a ChangeLog entry. SaveChangeLog stores App, Typ and SubTyp as
 * integers, so existing numbers must stay fixed once rows exist.
 */
using System.ComponentModel;

namespace EvroLor.Utils.ChangeLog
{
    public enum ChangeLogApp
    {
        Suite = 1,
        ZE = 2,
        ZE2_Desktop = 3,
    }

    public enum ChangeLogTyp
    {
        /// <summary>
        /// Each Description holds a text key for the entry; SaveChangeLog does not use it when
        /// storing.
        /// </summary>
        [Description("GlobalSettings")]
        GlobalSettings = 1,
        [Description("UnitsSettings")]
        UnitsSettings = 2,
        [Description("UserSettings")]
        UserSettings = 3,
        [Description("Licenses")]
        licenses = 4,
        [Description("CalendarEntryTyp")]
        CalendarEntryTyp = 5,
        [Description("MitarbeiterAktivieren")]
        MitarbeiterAktivieren = 6,
        [Description("ZE GlobalSettings")]
        ZEGlobalSettings = 7,
    }

    public enum ChangeLogSubTyp
    {
        /// <summary>
        /// Null (0) is the sub-type that SaveChangeLog writes as a database NULL. All is pinned to
        /// 999, while the other members count up from 0.
        /// </summary>
        Null,
        UrlaubsDaten,
        AutoPause_Standard,
        AutoPause_Jugendlichen,
        AutoPause_KurzPausen,
        All =999
    }

    public enum ChangeLogProperty
    {
        Null,
        SonderUrlaub,
        NeuesJahrErstellen,

        Zusatzurlaub,
        EntryDate,
        RetirementDate,
        ZEStartDate,
        Ausblenden,

        Von,
        Bis,
        Abzug,

        GueltigVon,
        IsDeleted,
        All = 999
    }
}
