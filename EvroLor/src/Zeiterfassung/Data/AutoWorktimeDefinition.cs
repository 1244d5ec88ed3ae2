/*
 * Holds an id, a von TimeSpan and a gueltigVon DateTime, which is set to the current time when an
 * instance is created.
 */
using System;

namespace Evrolor.Zeiterfassung.Data
{
    public class AutoWorktimeDefinition
    {
        
        public AutoWorktimeDefinition()
        {
            gueltigVon = DateTime.Now;
        }

        public Int64 id { get; set; }
        public TimeSpan von { get; set; }

        private DateTime _gueltigVon = DateTime.Now;
        public DateTime gueltigVon { get { return _gueltigVon; } set { _gueltigVon = value; }}
    }
}
