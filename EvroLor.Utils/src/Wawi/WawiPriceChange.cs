namespace EvroLor.Utils.Wawi {

  /// <summary>
  /// Preis eines Artikels aus der Warenwirtschaft
  /// </summary>
  public class WawiPriceChange {
  }
}
