/*
 * Equality comparer for eCostumesAnimType: two values are equal when they are the same enum value,
 * and the hash is the enum's integer value.
 */
using System.Collections.Generic;

namespace NewPlayer
{
    public class CostumesAnimTypeEnumComparer : IEqualityComparer<eCostumesAnimType>
    {
        public bool Equals(eCostumesAnimType x, eCostumesAnimType y)
        {
            return x == y;
        }

        public int GetHashCode(eCostumesAnimType x)
        {
            return (int)x;
        }
    }
}
