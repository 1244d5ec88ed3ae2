/*
 * Two comparers that treat AbsenceUser objects as equal when their ID values match, and hash by
 * ID, so sets, dictionaries and Distinct keep one entry per ID.
 */
using System.Collections.Generic;

namespace EvroLor.Utils
{
    public class AbsenceUserByIDComparer : IEqualityComparer<AbsenceUser>
    {
        public bool Equals(AbsenceUser x, AbsenceUser y)
        {
            // Both arguments must be non-null, because ID is read from each of them.
            return x.ID.Equals(y.ID);
        }

        public int GetHashCode(AbsenceUser obj)
        {
            return obj.ID.GetHashCode();
        }
    }

    public class AbsenceUserEqualityComparer : IEqualityComparer<AbsenceUser>
    {
        public bool Equals(AbsenceUser x, AbsenceUser y)
        {
            return x.ID == y.ID;
        }

        public int GetHashCode(AbsenceUser obj)
        {
            return obj.ID.GetHashCode();
        }
    }
}
