/*
 * Links a user to an exclusion ID, with a deletion flag and optional creator and changer IDs and
 * timestamps.
 */
namespace EvroLor.Utils.Data.BO
{
    public class Abwesenheitsausschluss
    {
        public ulong id { get; set; }
        public ulong userID { get; set; }
        public ulong exclusionID { get; set; }
        /// <summary>
        /// A flag on the record, so a row marked this way can still be loaded.
        /// </summary>
        public bool geloescht { get; set; }
        public ulong? erstelltUserID { get; set; }
        public System.DateTime? erstelltAm { get; set; }
        public ulong? geaendertUserID { get; set; }
        public System.DateTime? geaendertAm { get; set; }

        public override string ToString()
        {
            return string.Format("id:{0} exclusionID:{1}", id, exclusionID);
        }
    }
}
