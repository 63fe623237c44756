/*
 * Pairs another player's info with an integer rank type.
 */
using UnityEngine;
using JallaRa;

namespace ClientData
{
public class RankPushItemData
{
	public OtherPlayerInfo otherPlayerInfo;
	public int rankType;
}
}
