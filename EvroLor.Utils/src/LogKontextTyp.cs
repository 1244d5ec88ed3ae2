/*
 * Kind of context a log entry refers to. Each Description key is LogKontextTyp followed by the
 * member name.
 */
using System.ComponentModel;

namespace EvroLor.Utils
{
    public enum LogKontextTyp
    {
        [Description("LogKontextTypNull")]
        Null = 0,
        [Description("LogKontextTypEintrag")]
        Eintrag = 1,
        [Description("LogKontextTypMitarbeiter")]
        Mitarbeiter = 2,
        [Description("LogKontextTypSystem")]
        System = 3,
    }
}
