/*
 * Keeps the first element for each key, in the order in which keys first appear.
 */
using System.Collections.Generic;
using System.Linq;

namespace Help
{
    public static class Linq
    {
        public static IEnumerable<T> DistinctBy<T, TKey>(this IEnumerable<T> enumerable, System.Func<T, TKey> func)
        {
            return enumerable.GroupBy(func).Select(x => x.First());
        }
    }
}
