/*
 * Defines catwalk story rows with a scene, a role, localized text, a next story ID, a play time, a
 * sound and a type; Init loads the table into Singleton.
 */
using UnityEngine;


[System.Serializable]
public class Item_t_catwalk_story
{
	public uint f_StoryID;
	public string f_SceneID;
	public uint f_StoryRole;
	public string f_StoryText_old;
	public uint f_NextStoryID;
	public uint f_PalySec;
	public uint f_SoundId;
	public uint f_StoryType;
	/// <summary>
	/// Resolved through Localization.Get on each read, using the raw key in f_StoryText_old.
	/// </summary>
	public string f_StoryText { get { return Localization.Get(f_StoryText_old); } }
}
public class Config_t_catwalk_story : ScriptableObject {
	public Item_t_catwalk_story[] Array;

	public static Config_t_catwalk_story Singleton { get; private set; }

	public static void Init ()
	{
		LoadFromBundle ();
	}

	static void LoadFromBundle ()
	{
		Common.NormalAssetItem item = new Common.NormalAssetItem (@"data/t_catwalk_story.u");
		item.Load (() => {
			Singleton = item.AssetObj as Config_t_catwalk_story;
			item.Release ();
		});
	}
}
