using System.Collections.Generic;

namespace EvroLor.Utils.Licence
{
    /// <summary>
    /// generische Klasse für Liste von Lizensmodule
    /// </summary>
    public class LizenzModulListe : List<LizenzModul>
    {

    }
}
