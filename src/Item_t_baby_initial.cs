/*
 * Serializable baby row whose f_BabyName localizes f_BabyName_old.
 */
using UnityEngine;

[System.Serializable]
public class Item_t_baby_initial {
	/// <summary>
	/// Filled by Config_t_baby_initial from f_BabyFashion when its configDic is first built; null
	/// before that.
	/// </summary>
	public uint[] BabyFashion;
	public uint f_BabyID;
	public uint f_Phase;
	public string f_BabyModel;
	public string f_BabyName_old;

    public string f_BabyName
    {
        get
        { 
            return Localization.Get(f_BabyName_old);
        }
    }
	public string f_BabyHead;
	public string f_BabyFashion;
	public uint f_BabySex;
}
