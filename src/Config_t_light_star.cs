/*
 * Loads the light-star table asset once and looks up its rows by star id. Init starts an
 * asynchronous bundle load, so Singleton stays null until the load callback runs.
 */
using System;
using System.Collections.Generic;
using Common;
using UnityEngine;
using TFloat = System.Single;
using TString = System.String;
using TUShort = System.UInt16;
using TUInt = System.UInt32;

public class Config_t_light_star : ScriptableObject {
	public Item_t_light_star[] Array;
	/// <summary>
	/// Private and not marked for serialization, so it is built at runtime from Array rather than
	/// stored in the asset.
	/// </summary>
	Dictionary<TUInt, Item_t_light_star> m_configDic;

	public Dictionary<TUInt, Item_t_light_star> configDic {

		get {
			// Built on first use only, so rows added to Array afterwards are not seen.
			if ( m_configDic == null ) {
				m_configDic = new Dictionary<uint, Item_t_light_star>();
				foreach ( var item in Array ) {
					// Keyed by star id; a repeated id keeps the last row.
					m_configDic[ item.f_StarID ] = item;
				}
			}
			return m_configDic;
		}
	}	

	/// <summary>
	/// Returns null for an unknown star id.
	/// </summary>
	public Item_t_light_star GetConfig(uint key)
	{
		if(configDic.ContainsKey(key))
			return configDic[key];
		return null;
	}

	public static Config_t_light_star Singleton  { get; private set; }

	public static void Init(){
		LoadFromBundle();
	}

	static void LoadFromBundle(){
        NormalAssetItem item = new NormalAssetItem("data/t_light_star.u");

        item.Load(() =>
        {
            // The as cast gives null when the loaded object is of another type.
            Singleton = item.AssetObj as Config_t_light_star;

            item.Release();
        });
	}
}
