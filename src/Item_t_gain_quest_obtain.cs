/*
 * Describes one serialized suit row with a tab, sex group, suit group, level lock and a localized
 * suit name.
 */
using UnityEngine;


[System.Serializable]
public class Item_t_gain_quest_obtain
{
	public uint f_Tab;
	public uint f_SexGroup;
	public uint f_SuitGroup;
	public string f_SuitName_old;
	public uint f_SuitLevelLock;
	public string f_SuitName { get { return Localization.Get(f_SuitName_old); } }
}
