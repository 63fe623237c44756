/*
 * Loads the spirit skill animation table from an asset bundle into a static Singleton and finds
 * rows by animation name and sex. Singleton stays null until the asynchronous load callback has
 * run.
 */
using UnityEngine;

using System;
using Common;
using System.Linq;



//@CodeExpEnd

public class Config_t_spirit_skill_animation : UnityEngine.ScriptableObject
{
    public Item_t_spirit_skill_animation[] Array;

    public Item_t_spirit_skill_animation GetConfig(string name, uint sex)
    {
        // Scans the loaded Singleton's Array in order and returns the first row matching both sex
        // and name, or null if none matches.
        return Singleton.Array.ToList().Find((x) => { return x.f_Sex == sex && x.f_AniName == name; });
    }
    public static Config_t_spirit_skill_animation Singleton { get; private set; }

	public static void Init()
    {
		LoadFromBundle();
    }

	private static void LoadFromBundle()
	{
        var loading = new NormalAssetItem("data/t_spirit_skill_animation.u");
		loading.Load(() => 
		{
			
                Singleton = loading.AssetObj as Config_t_spirit_skill_animation;
                loading.Release();

					}
		);
	}
}
