/*
 * Plain property bag with no logic that pairs article identifiers with a nullable KontokorrentID
 * and one WawiPriceChange VKpreis.
 */
using System;

namespace EvroLor.Utils.Wawi {

  public class WawiKontoArtikelListe {
    public Int32 ID { get; set; }
    public String Artikelnummer { get; set; }
    public String Bezeichnungkurz { get; set; }
    public String bezeichnunglang { get; set; }
    public int? KontokorrentID { get; set; }
    public WawiPriceChange VKpreis { get; set; }

  }
}
