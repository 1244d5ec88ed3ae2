/*
 * Holds one row as plain settable properties with no logic: identifiers, descriptions, a nullable
 * decimal abMenge and three WawiPriceChange prices.
 */
using System;

namespace EvroLor.Utils.Wawi {

  public class WawiArtikelStaffelpreise {
    public Int32 ID { get; set; }
    public String Artikelnummer { get; set; }
    public String Bezeichnungkurz { get; set; }
    public String bezeichnunglang { get; set; }
    /// <summary>
    /// Being Decimal?, abMenge can be null, so readers must handle a missing value as well as zero.
    /// </summary>
    public Decimal? abMenge { get; set; }
    public WawiPriceChange VKPreis1 { get; set; }
    public WawiPriceChange VKPreis2 { get; set; }
    public WawiPriceChange VKPreis3 { get; set; }
  }
}
