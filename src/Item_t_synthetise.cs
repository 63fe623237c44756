/*
 * Serializable synthesis formula row; f_SynthetiseName and f_UnlockDesc translate their _old keys
 * through Localization.Get when read.
 */
using UnityEngine;
 
[System.Serializable]
public class Item_t_synthetise
{
	public uint f_Formula;
	public string f_SynthetiseName_old;  //tag_多语言
	public string f_SynthetiseItem;
	public uint f_CurrencyNum;
	public uint f_CurrencyType;
	public string f_MaterialItem;
	public uint f_FormulaType;
	/// <summary>
	/// f_IsLocked is a uint, not a byte or bool, so any whole value up to 4294967295 can be stored
	/// in it.
	/// </summary>
	public uint f_IsLocked;
	public string f_UnlockDesc_old;  //tag_多语言
	public uint f_FormulaSex;
	   
	   //得到多语言对应字段
    public string f_SynthetiseName{  
        get{
            return Localization.Get(f_SynthetiseName_old);
        }
    }
    public string f_UnlockDesc{  
        get{
            return Localization.Get(f_UnlockDesc_old);
        }
    }
}
