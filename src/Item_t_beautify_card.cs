/*
 * Describes one serialized beautify card row with type, icon, resource, order, price, effect and
 * exchange data; the name and description are localized on read.
 */
using UnityEngine;


[System.Serializable]
public class Item_t_beautify_card
{
	public uint f_Index;
	public uint f_Type;
	public string f_Name_old;
	public string f_Icon;
	public string f_Resource;
	public uint f_Order;
	public string f_Desc_old;
	public string f_Price;
	public string f_Effect;
	public uint f_Exchange;
	public string f_ExchangeName;
	public string f_ExchangeIcon;
	public string f_Name { get { return Localization.Get(f_Name_old); } }
	public string f_Desc { get { return Localization.Get(f_Desc_old); } }
}
