/*
 * Equality comparers for the bag filter and cloth slot enums: two values are equal when identical,
 * and each value hashes to its underlying integer.
 */
using System.Collections.Generic;

namespace ClientData
{
	public class ItemBagFilterMainEnumComparer : IEqualityComparer<ItemBagFilter_Main>
	{
		public bool Equals(ItemBagFilter_Main x, ItemBagFilter_Main y)
		{
			return x == y;
		}

		public int GetHashCode(ItemBagFilter_Main x)
		{
			return (int)x;
		}
	}

	public class ItemClothEnumComparer : IEqualityComparer<ItemCloth_3rdType>
	{
		public bool Equals(ItemCloth_3rdType x, ItemCloth_3rdType y)
		{
			return x == y;
		}

		public int GetHashCode(ItemCloth_3rdType x)
		{
			return (int)x;
		}
	}
}
