/*
 * Adds nothing to AbstractEinstellungen and is the common base that AbteilungEinstellungen and
 * MitarbeiterEinstellungen derive from.
 */
namespace Evrolor.Zeiterfassung.Data.Einstellungen
{
    public class GemeinsamenEinstellungen : AbstractEinstellungen
    {
        public GemeinsamenEinstellungen() 
        {
        }

        public GemeinsamenEinstellungen(AbstractEinstellungen einstellungen)
            : base(einstellungen)
        {
        }
    }
}
