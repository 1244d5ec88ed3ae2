/*
 * Defines a pausenabzug amount for an azVon to azBis range, where either bound may be null,
 * together with the previous step's amount and a creation-time gueltigVon.
 */
using System;

namespace Evrolor.Zeiterfassung.Data
{
    public class PausenabzugDefinition
    {
        public PausenabzugDefinition()
        {
            gueltigVon = DateTime.Now;
        }

        public Int64 id { get; set; }

        public double? azVon { get; set; }
        public double? azBis { get; set; }

        public double pausenabzug { get; set; }
        public double pausenabzugStufeVorher { get; set; }

        public DateTime gueltigVon { get; set; }
    }
}
