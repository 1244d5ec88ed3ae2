/*
 * Report options that add one reference day, TagInDerWoche, and one selected Mitarbeiter to the
 * base options.
 */
using System;
using Evrolor.Zeiterfassung.Data;

namespace Evrolor.Common.Core.Zeiterfassung.Berichte
{
    public class BerichtOptionenWochentlichKleinstarbeitnehmer : BasisBerichtOptionen
    {
        public DateTime TagInDerWoche { get; set; }
        public Mitarbeiter MaAusgewaehlt { get; set; }
    }
}
