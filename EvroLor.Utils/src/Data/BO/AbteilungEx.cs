/*
 * Holds the ID and name of one organisational unit.
 */
namespace EvroLor.Utils.Data.BO
{
    public class AbteilungEx
    {
        public int organisationalUnitID { get; set; }
        public string organisationalUnitName { get; set; }

        public override string ToString()
        {
            return string.Format("ID:{0} Name:{1}", organisationalUnitID, organisationalUnitName);
        }
    }
}
