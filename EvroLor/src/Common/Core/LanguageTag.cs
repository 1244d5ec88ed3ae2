/*
 * Pairs an LCID locale number with the string held in sPath.
 */
namespace EvroLor.Common.Core
{
    public class LanguageTag
    {
        public int LCID { get; set; }
        public string sPath { get; set; }
    }
}
