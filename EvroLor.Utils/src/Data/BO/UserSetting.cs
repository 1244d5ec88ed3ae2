/*
 * Holds one named setting for a user as a string pair.
 */
namespace EvroLor.Utils.Data.BO
{
    public class UserSetting
    {
        public ulong userID { get; set; }
        public string setting { get; set; }

        public string value { get; set; }

        public override string ToString()
        {
            return string.Format("userID:{0} setting:{1}  value:{2}", userID, setting, value);
        }
    }
}
