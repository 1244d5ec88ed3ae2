/*
 * Extends Mitarbeiter with a presence flag and a department name.
 */
namespace Evrolor.Zeiterfassung.Data
{
    public class MitarbeiterAnwesenheit : Mitarbeiter
    {
        public bool Anwesend { get; set; }

        public string AbteilungName { get; set; }
    }
}
