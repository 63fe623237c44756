/*
 * Keeps one reusable StringBuilder in a static field. Acquire hands it out and empties the slot,
 * and Release or GetStringAndRelease puts a builder back for the next Acquire.
 */
using System.Text;

namespace Help
{
    public static class StringBuilderCache
    {
        private const int MaxStringBuilderSize = 512;
        private static StringBuilder _cache = new StringBuilder();

        public static StringBuilder Acquire(int capacity = 256)
        {
            StringBuilder sb = _cache;
            // A cached builder smaller than the requested capacity stays cached, and a new one is
            // made instead.
            if (sb != null && sb.Capacity >= capacity)
            {
                _cache = null;
                sb.Clear();
                return sb;
            }
            return new StringBuilder(capacity);
        }

        public static void Clear(this StringBuilder sb)
        {
            sb.Length = 0;
        }

        public static string GetStringAndRelease(this StringBuilder sb)
        {
            var str = sb.ToString();
            sb.Release();
            return str;
        }

        public static void Release(this StringBuilder sb)
        {
            // Builders whose capacity has grown past 512 are not kept, and the slot keeps its
            // current builder.
            if (sb.Capacity <= MaxStringBuilderSize)
                _cache = sb;
        }
    }
}
