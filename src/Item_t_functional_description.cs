/*
 * Describes one serialized description row whose name and content are looked up through
 * Localization.Get on each read.
 */
using UnityEngine;


[System.Serializable]
public class Item_t_functional_description
{
	public ushort f_Index;
	public string f_Name_old;
	public string f_Content_old;
	public string f_Name { get { return Localization.Get(f_Name_old); } }
	public string f_Content { get { return Localization.Get(f_Content_old); } }
}
