/*
 * Holds one global setting as a name and value, both kept as strings.
 */
namespace EvroLor.Utils.Data.BO
{
    public class GlobalParameter
    {
        public string parameter { get; set; }

        public string value { get; set; }

        public override string ToString()
        {
            // A null parameter or value shows as empty text.
            return "parameter:" + this.parameter + " value:" + this.value;
        }
    }
}
