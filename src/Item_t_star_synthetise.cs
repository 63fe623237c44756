/*
 * Plain serializable row of six uint ids and types, with no localized fields.
 */
using UnityEngine;
 
[System.Serializable]
public class Item_t_star_synthetise
{
	public uint f_IdentificationID;
	public uint f_StarTypeID;
	public uint f_Sex;
	public uint f_SynthetiseID;
	public uint f_SynthetiseClothesType;
	public uint f_SynthetiseComponentType;
}
