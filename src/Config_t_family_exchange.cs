/*Client Config*/
using System;
using System.Collections.Generic;
using UnityEngine;
using JallaRa;

[System.Serializable]
public class Item_t_family_exchange
{
	//! 兑换三消唯一id 
	public uint f_ExchangeID;
	//! 兑换物品 
	public string f_ItemID;
	//! 兑换物品名字 
	public string f_ItemName_old;
	//! 兑换物品消耗 
	public string f_MaterialItem;
	//! 性别
	public ushort f_Gender;
	//! 兑换选项类型 
	public byte f_ExchangeType;
	//! 权限
	public ushort f_PreviewLicense;

  [NonSerialized]
  private RewardItemElem exchangeItem = null;
  public RewardItemElem ExchangeItem
  {
    get
    {
      // Re-parses f_ItemID whenever the cached element is missing or has item ID 0, so a row that
      // parses to ID 0 is parsed again on every read.
      if(exchangeItem == null
        || exchangeItem.m_nItemID == 0)
      {
        exchangeItem = GameHelper.ParseRewardItem(f_ItemID);
      }
      return exchangeItem;
    }
  }

  [NonSerialized]
  private RewardItemElem materialItem = null;
  public RewardItemElem MaterialItem
  {
    get
    {
      // Same lazy parse as ExchangeItem, applied to f_MaterialItem.
      if (materialItem == null
        || materialItem.m_nItemID == 0)
      {
        materialItem = GameHelper.ParseRewardItem(f_MaterialItem);
      }
      return materialItem;
    }
  }

  public string f_ItemName { get { return Localization.Get(f_ItemName_old); } }
} //Item_t_family_exchange

public class Config_t_family_exchange : ScriptableObject
{
  [NonSerialized]
  private List<Item_t_family_exchange> boyExchangeList;
  [NonSerialized]
  private List<Item_t_family_exchange> girlExchangeList;
  public List<Item_t_family_exchange> GetExchangeList(byte sex,byte mySex)
  {
    // Both lists are built on the first call only, using that call's mySex; later calls return the
    // same lists whatever mySex they pass.
    if(boyExchangeList == null || girlExchangeList == null)
    {
      boyExchangeList = new List<Item_t_family_exchange>();
      girlExchangeList = new List<Item_t_family_exchange>();
      for (int i =0;i<Array.Length;i++)
      {
        // A row is kept if its gender equals mySex, its gender is 2, or its exchange type is
        // nonzero. Kept rows with gender 0 go to the boy list, gender 1 to the girl list, and any
        // other value to both. Example: with mySex 1, a gender-0 row of type 0 is dropped, but a
        // gender-0 row of type 3 joins the boy list.
        if(mySex == Array[i].f_Gender || Array[i].f_Gender == 2 || Array[i].f_ExchangeType != 0)
        {
          if (Array[i].f_Gender == 0)
          {
            boyExchangeList.Add(Array[i]);
          }
          else if (Array[i].f_Gender == 1)
          {
            girlExchangeList.Add(Array[i]);
          }
          else
          {
            boyExchangeList.Add(Array[i]);
            girlExchangeList.Add(Array[i]);
          }
        }
      }
    }
    // sex 0 selects the boy list; every other value selects the girl list.
    if(sex == 0)
      return boyExchangeList;
    return girlExchangeList;
  }

	public Item_t_family_exchange[] Array;

    public static Config_t_family_exchange Singleton { get; private set; }    

    public static void Init() {
        LoadFromBundle();
    }

    private static void LoadFromBundle()
    {
        Common.NormalAssetItem item = new Common.NormalAssetItem("data/t_family_exchange.u");
        item.Load(() => {
            Singleton = item.AssetObj as Config_t_family_exchange;
            item.Release();
        });
    }
} //Config_t_family_exchange
