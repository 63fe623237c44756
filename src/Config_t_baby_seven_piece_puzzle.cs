/*
 * Stores seven position strings per ID in a ScriptableObject table, which Init places in Singleton
 * through a load callback.
 */
using UnityEngine;


[System.Serializable]
public class Item_t_baby_seven_piece_puzzle
{
	public uint f_ID;
	public string f_Pos1;
	public string f_Pos2;
	public string f_Pos3;
	public string f_Pos4;
	public string f_Pos5;
	public string f_Pos6;
	public string f_Pos7;
}
public class Config_t_baby_seven_piece_puzzle : ScriptableObject {
	public Item_t_baby_seven_piece_puzzle[] Array;

	public static Config_t_baby_seven_piece_puzzle Singleton { get; private set; }

	public static void Init ()
	{
		LoadFromBundle ();
	}

	static void LoadFromBundle ()
	{
		Common.NormalAssetItem item = new Common.NormalAssetItem (@"data/t_baby_seven_piece_puzzle.u");
		// Singleton is assigned only inside this callback, so readers must wait until it has run.
		item.Load (() => {
			Singleton = item.AssetObj as Config_t_baby_seven_piece_puzzle;
			item.Release ();
		});
	}
}
