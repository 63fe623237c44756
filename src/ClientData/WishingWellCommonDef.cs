/*
 * Holds the selected and unselected theme colors, and an equality comparer for eWishingWellType
 * keys.
 */
using System.Collections.Generic;
using UnityEngine;
using JallaRa;

namespace ClientData
{
    public class WishingWellCommonDef
    {
        /// <summary>
        /// RGB 255, 85, 141 scaled to Unity's 0 to 1 range; the unselected color is a gray of 110.
        /// </summary>
        public static Color ThemeSelectedColor = new Color(255.0f / 255.0f, 85 / 255.0f, 141.0f / 255.0f);
        public static Color ThemeUnSelectedColor = new Color(110.0f / 255.0f, 110.0f / 255.0f, 110.0f / 255.0f);
    }

    public class WishingWellTypeEnumComparer : IEqualityComparer<eWishingWellType>
    {
        public bool Equals(eWishingWellType x, eWishingWellType y)
        {
            return x == y;
        }

        public int GetHashCode(eWishingWellType x)
        {
            // The hash is the enum value cast to byte.
            return (byte)x;
        }
    }
}
