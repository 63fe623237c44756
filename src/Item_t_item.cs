/*
 * Describes one row of the item table and derives display values from its type codes. f_Type1 and
 * f_Type2 drive both IsTrack and GetEquipPartName. Names and descriptions are fetched through
 * Localization on each read rather than stored.
 */
using ClientData;
using Common;
using System;
using TFloat = System.Single;
using TString = System.String;
using TUShort = System.UInt16;
using TUInt = System.UInt32;

[Serializable]
public class Item_t_item {
	/// <summary>
	/// Key of Config_t_item.configDic.
	/// </summary>
	public TUInt f_ItemID;
	public TString f_Name_old;
	public TUInt f_FirstOrder;
	public TString f_NameColor;
	public TString f_IconName;
	public TString f_Gene;
	public TUShort f_Type1;
	/// <summary>
	/// Config_t_item treats the value 28 here as an awakened outfit.
	/// </summary>
	public TUShort f_Type2;
	public TUShort f_SexNeed;
	public TString f_BestBefore;
	/// <summary>
	/// Config_t_item groups rows by this value for GetAssignmentList.
	/// </summary>
	public TUShort f_AssignmentType;
	public TUInt f_Assignment;
	public TString f_Link;
	public TString f_GainPath;
	public TUInt f_MaxStackCount;
	public TUShort f_Decompose;
	public TString f_DecomposeMaterial;
	public TString f_DecomposeProductID;
	public TUShort f_LabelType;
	public TUShort f_LightEffect;
	public TUShort f_EffectOfItemFrame;
	public TString f_Description_old;
	public TUInt f_BasicScoreIndex;

	/// <summary>
	/// True only when f_Type1 is 0 and the subtype is Track.
	/// </summary>
	public bool IsTrack { get { return f_Type1 == 0 && f_Type2 == (int) ItemCloth_3rdType.Track; } }

	//装备使用部位名称
	public string GetEquipPartName()
	{
		string result = "";
		// Only the f_Type1 values PEIDAI and SHIZHUANG have part names; any other value gives the
		// empty string.
		if (f_Type1 == (int)ItemType.PEIDAI || f_Type1 == (int)ItemType.SHIZHUANG)
		{
			// The byte cast keeps only the low 8 bits of f_Type2, so a value of 300 is matched as
			// 44. Subtypes without a case fall to default and leave the empty string.
			switch ((ItemCloth_3rdType)(byte)f_Type2)
			{
				case ItemCloth_3rdType.Hair: result = Localization.Get("发型"); break;
				case ItemCloth_3rdType.Coat: result = Localization.Get("上衣"); break;
				case ItemCloth_3rdType.Pants: result = Localization.Get("下衣"); break;
				case ItemCloth_3rdType.Shoes: result = Localization.Get("鞋子"); break;
				case ItemCloth_3rdType.All: result = Localization.Get("连身"); break;
				case ItemCloth_3rdType.UpBody: result = Localization.Get("上全身"); break;
				case ItemCloth_3rdType.AllBody: result = Localization.Get("整全身"); break;
				case ItemCloth_3rdType.Top: result = Localization.Get("头顶"); break;
				case ItemCloth_3rdType.LeftShoulder: result = Localization.Get("左精灵"); break;
				case ItemCloth_3rdType.RightShoulder: result = Localization.Get("右精灵"); break;
				case ItemCloth_3rdType.Wing: result = Localization.Get("翅膀背饰"); break;
				case ItemCloth_3rdType.Face: result = Localization.Get("脸表情"); break;
				case ItemCloth_3rdType.Necklace: result = Localization.Get("项链"); break;
				case ItemCloth_3rdType.Tail: result = Localization.Get("尾巴"); break;
				case ItemCloth_3rdType.LeftBangle: result = Localization.Get("左手腕"); break;
				case ItemCloth_3rdType.RightBangle: result = Localization.Get("右手腕"); break;
				case ItemCloth_3rdType.LeftHand: result = Localization.Get("左手持"); break;
				case ItemCloth_3rdType.RightHand: result = Localization.Get("右手持"); break;
				case ItemCloth_3rdType.Gloves: result = Localization.Get("手套"); break;
				case ItemCloth_3rdType.Ring: result = Localization.Get("戒指"); break;
				case ItemCloth_3rdType.Leglet: result = Localization.Get("脚环"); break;
				case ItemCloth_3rdType.Badge: result = Localization.Get("徽章"); break;
				case ItemCloth_3rdType.Finish: result = Localization.Get("脸饰"); break;
				case ItemCloth_3rdType.Skin: result = Localization.Get("肤色"); break;
				case ItemCloth_3rdType.Socks: result = Localization.Get("袜子"); break;
				case ItemCloth_3rdType.Vehicle: result = Localization.Get("坐骑"); break;
				case ItemCloth_3rdType.Sp_LeftHand: result = Localization.Get("特殊左手持"); break;
				case ItemCloth_3rdType.Sp_RightHand: result = Localization.Get("特殊右手持"); break;
				// This is the only case that returns a fixed label instead of a Localization
				// lookup.
				case ItemCloth_3rdType.ColorCloth: result = "测试服饰套装"; break;
				case ItemCloth_3rdType.Track: result = Localization.Get("踪影"); break;
				case ItemCloth_3rdType.Motion_Walk: result = Localization.Get("步伐"); break;
				case ItemCloth_3rdType.Motion_Run: result = Localization.Get("跑姿"); break;
				case ItemCloth_3rdType.Motion_Fly: result = Localization.Get("飞行"); break;
				default: break;
			}
		}

		return result;
	}

	/// <summary>
	/// Both texts are looked up on every read, so they follow whatever Localization returns at that
	/// moment.
	/// </summary>
	public string f_Name { get { return Localization.Get(f_Name_old); } }
	public string f_Description { get { return Localization.Get(f_Description_old); } }
}
