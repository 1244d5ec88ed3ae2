/*
 * Holds one setting value for a context, given by type ID and ID. It also carries creator and
 * changer data and the date from which the setting is valid.
 */
using System;

namespace EvroLor.Utils.Data.BO
{
    public class TimeSetting
    {
        public Int64 kontextTypID { get; set; }
        public Int64 kontextID { get; set; }

        public string setting { get; set; }
        public string value { get; set; }

        public Int64? erstelltUserID { get; set; }
        public DateTime erstelltAm { get; set; }
        public Int64? geaendertUserID { get; set; }
        public DateTime? geaendertAm { get; set; }
        /// <summary>
        /// Start date of validity.
        /// </summary>
        public DateTime gueltigVon { get; set; }

        public double valueAsDouble { get { return this.value.ToDoubleOrDefault(); } }

        public override string ToString()
        {
            return string.Format("ID: {0} Name: {1} Value: {2}", this.kontextID, this.setting, this.value);
        }
    }
}
