/*
 * Defines the home pet rows and their table, keyed by f_PetID. A row lazily turns its f_Price
 * string into a ClientItemData. It also checks the current courtyard's pets to see whether this
 * pet type is already present, which needs the courtyard client data to be populated.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ClientData;
using JallaRa;
using JallaRa.Network;
using Utility = JallaRa.Network.Utility;
[Serializable]
public class Item_t_home_pet
{
    public uint HasBuyCount = 0;

    private ClientItemData mMaterialData = null;
	public UInt32 f_PetID;
	public string f_PetName_old;
	public string f_PetResources;
	public Byte f_PetQuality;
	public uint f_IDTouchMale;
	public uint f_IDFeedMale;
	public uint f_IDTouchFemale;
	public uint f_IDFeedFemale;
	public float f_PetModelHeight;
	public string f_Price;

    public ClientItemData MaterialData
    {
        get
        {
            // Parsed once through GameHelper.ParseRewardItem and cached, so the same
            // ClientItemData instance is returned afterwards.
            if (mMaterialData == null)
            {
                RewardItemElem itemEle = GameHelper.ParseRewardItem(f_Price);
                mMaterialData = ClientItemData.CreateItem(itemEle.m_nItemID,itemEle.m_nCount,itemEle.m_nMatune);
            }
            return mMaterialData;
        }
    }
    public bool CanExcharge
    {
        get
        {
            // The cast keeps only the low 8 bits of f_PetID, e.g. 258 becomes 2, and that byte is
            // compared with each owned pet's m_nTypeID.
            Byte petType = (Byte)f_PetID;
            foreach (KeyValuePair<uint, HomePetInfo> p in Utility.CSingleton<ClientCourtyard>.Singleton.CurHomeInfo.m_mapPet)
            {
                if (p.Value.m_nTypeID == petType)
                {
                    return false;
                }
            }
            // True only when no pet in the current home has the same type; an empty pet map gives
            // true.
            return true;
        }
    }


    public string f_PetName
    {
        get
        {
            return Localization.Get(f_PetName_old);
        }
    }
}
public class Config_t_home_pet : ScriptableObject 
{
	private Dictionary<UInt32, Item_t_home_pet> m_configDic = null;
	public Dictionary<UInt32, Item_t_home_pet> configDic
	{
		get
		{
            if (m_configDic == null)
			{
				m_configDic = new Dictionary<UInt32, Item_t_home_pet>();

                // The indexer lets a later row with the same f_PetID replace the earlier one.
                foreach (Item_t_home_pet temp in Array)
                {
                    this.m_configDic[temp.f_PetID] = temp;
				}
			}

			return m_configDic;
		}
	}
    public Item_t_home_pet GetConfig(uint exchangeId)
    {
        if (configDic.ContainsKey(exchangeId))
        {
            return configDic[exchangeId];
        }
        return null;
    }

    public Item_t_home_pet[] Array;

	public static Config_t_home_pet Singleton { get; private set; }
	
	public static void Init()
	{
        LoadFromBundle();
	}

	static private void LoadFromBundle()
	{
		var loadItem = new Common.NormalAssetItem("data/t_home_pet.u");
		loadItem.Load(delegate {
			Singleton = loadItem.AssetObj as Config_t_home_pet;
			loadItem.Release();
		});
    }
}
