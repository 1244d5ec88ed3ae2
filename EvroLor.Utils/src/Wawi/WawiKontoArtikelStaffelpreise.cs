/*
 * Plain property bag with no logic that joins the abMenge of the row types above with a
 * KontokorrentID and a single VkPreis1.
 */
using System;

namespace EvroLor.Utils.Wawi {

  public class WawiKontoArtikelStaffelpreise {
    public Int32 ID { get; set; }
    public String Artikelnummer { get; set; }
    public String Bezeichnungkurz { get; set; }
    public String bezeichnunglang { get; set; }
    /// <summary>
    /// Both abMenge and KontokorrentID are nullable, so unset values read null rather than 0.
    /// </summary>
    public Decimal? abMenge { get; set; }
    public int? KontokorrentID { get; set; }
    public WawiPriceChange VkPreis1 { get; set; }
  }
}
