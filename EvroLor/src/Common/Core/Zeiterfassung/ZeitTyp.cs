/*
 * Plain record of a time type: an Id, two flags, a Bezeichnung text and a 64-bit WawiId.
 */
using System;

namespace Evrolor.Common.Core.Zeiterfassung
{
    public class ZeitTyp
    {
        public int Id { get; set; }
        public bool Abwesenheit { get; set; }
        public bool Ausserhalb { get; set; }
        public string Bezeichnung { get; set; }
        public UInt64 WawiId { get; set; }
    }
}
