/*
 * Categories for log entries. Alle is -1 and Keine is 0, which keeps both apart from the
 * categories numbered 1 to 4, and MitAlteVersionLogged is fixed at 99. Each Description key is
 * LogKategorie followed by the member name, except for MitAlteVersionLogged, whose key has no
 * prefix.
 */
using System.ComponentModel;

namespace EvroLor.Utils
{
    public enum LogKategorie
    {
        [Description("LogKategorieAlle")]
        Alle = -1,
        [Description("LogKategorieKeine")]
        Keine = 0,
        [Description("LogKategorieNeukalkulationAbwesenheitenMitUrlaubsabzug")]
        NeukalkulationAbwesenheitenMitUrlaubsabzug = 1,
        [Description("LogKategorieNeukalkulationAbwesenheitenMitUrlaubsabzugAnfang")]
        NeukalkulationAbwesenheitenMitUrlaubsabzugAnfang = 2,
        [Description("LogKategorieNeukalkulationAbwesenheitenMitUrlaubsabzugEnde")]
        NeukalkulationAbwesenheitenMitUrlaubsabzugEnde = 3,
        [Description("LogKategorieWarnung")]
        Warnung = 4,
        [Description("MitAlteVersionLogged")]
        MitAlteVersionLogged = 99,
    }
}
