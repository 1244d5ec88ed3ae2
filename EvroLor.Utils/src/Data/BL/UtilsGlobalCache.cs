/*
 * Static counters and a time span, shared by the whole process through the class.
 */
using System;

namespace EvroLor.Utils.Data.BL
{
    public class UtilsGlobalCache
    {
        #region DATA
        public static int counttest;
        public static TimeSpan timetest;
        public static int amInstancesCounter;
        #endregion
    }
}
