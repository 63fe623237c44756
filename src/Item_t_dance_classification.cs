/*
 * Describes one serialized dance classification row with left and right name strings for each
 * ushort ID.
 */
using UnityEngine;


[System.Serializable]
public class Item_t_dance_classification
{
	public ushort f_ClassificationID;
	public string f_Leftname;
	public string f_Rightname;
}
