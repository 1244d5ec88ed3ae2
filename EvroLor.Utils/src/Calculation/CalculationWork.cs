/*
 * Holds one calculationWorks row. GetAllCalculationWorks sets workId, typ, start, userid and
 * status and leaves the other fields at their defaults.
 */
using EvroLor.Utils.Licence;
using System;

namespace EvroLor.Utils.Calculation
{
    public class CalculationWork
    {
        #region PROPERTIES
        public UInt64 workId;
        public ulong userid;
        public int typ;
        public string typString;
        public CalculationWorkStatus status;
        public ProduktList source;
        public DateTime? start;
        public DateTime started;
        public DateTime ended;
        #endregion
    }
}
