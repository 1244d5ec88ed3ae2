/*
 * Extends TimeTableType with a WawiID and an ArtikelNummer string.
 */
using System;

namespace Evrolor.Zeiterfassung.Data
{
    public class Artikel : TimeTableType
    {
      
        public Int64 WawiID { get; set; }
        public string ArtikelNummer { get; set; }
    }
}
