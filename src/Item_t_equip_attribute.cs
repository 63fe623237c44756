/*
 * Describes one serialized row that maps a ushort attribute to a localized attribute name.
 */
using UnityEngine;


[System.Serializable]
public class Item_t_equip_attribute
{
	public ushort f_Attribute;
	public string f_AttributeName_old;
	public string f_AttributeName { get { return Localization.Get(f_AttributeName_old); } }
}
