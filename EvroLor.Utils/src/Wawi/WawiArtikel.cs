/*
 * Holds one article record as settable properties with no logic, so callers may fill or change any
 * field in any order.
 */
using System;

namespace EvroLor.Utils.Wawi {

  public class WawiArtikel {
    /// <summary>
    /// ID is a non-nullable Int32, so an unset record reads 0 rather than null.
    /// </summary>
    public Int32 ID { get; set; }
    public String Artikelnummer { get; set; }
    public String Bezeichnungkurz { get; set; }
    public String bezeichnunglang { get; set; }
    public WawiPriceChange ArtikelVK1 { get; set; }
    public WawiPriceChange ArtikelVK2 { get; set; }
    public WawiPriceChange ArtikelVK3 { get; set; }
    public WawiPriceChange Sonderpreis { get; set; }
    public WawiPriceChange ArtikelVK1Brutto { get; set; }
  }
}
