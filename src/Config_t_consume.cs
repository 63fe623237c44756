/*
 * Loads the consume-item table from the asset data/t_consume.u and converts between consume IDs,
 * eConsumeItemType values and item IDs. Init starts the load, and Singleton is assigned only
 * inside the Load callback, so it stays null until that callback runs. Every lookup map is filled
 * from the serialized Array. configDic is built once, on first read. ItemIdDic and ItemTypeDic
 * rewrite their entries from Array on every read. GetConsumeItemID returns 0 on a miss and
 * GetConsumeItemType returns None.
 */
using System;
using System.Collections.Generic;
using Common;
using UnityEngine;


public class Config_t_consume : ScriptableObject
{
    public static Config_t_consume Singleton { get; private set; }

    private Dictionary<uint, Item_t_consume> m_configDic;
    private Dictionary<eConsumeItemType, uint> m_itemIdDic;
    private Dictionary<uint, eConsumeItemType> m_ItemTypeDic;
    public Item_t_consume[] Array;

    public Dictionary<uint, Item_t_consume> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_consume>();
                // The indexer assignment means a repeated f_ConsumeID does not throw; the last row
                // in Array wins.
                foreach (var i in Array)
                    m_configDic[i.f_ConsumeID] = i;
            }
            return m_configDic;
        }
    }
	
	public Dictionary<eConsumeItemType, uint> ItemIdDic
	{
		get
		{
			if ( m_itemIdDic == null )
			{
				m_itemIdDic = new Dictionary<eConsumeItemType, uint>( new ConsumeItemTypeEnumComparer() );
			}
			
			// This loop runs on every read of ItemIdDic, not just the first. GetConsumeItemID
			// reads the property twice, so a hit walks Array twice.
			foreach( Item_t_consume t in Array )
			{
				// The cast keeps the raw number, so an ID with no named member, such as 36, still
				// becomes a key.
				m_itemIdDic[(eConsumeItemType)t.f_ConsumeID] = t.f_ItemID;
			}

			return m_itemIdDic;
		}
	}
	
	public Dictionary<uint, eConsumeItemType> ItemTypeDic
	{
		get
		{
			if ( m_ItemTypeDic == null )
			{
				m_ItemTypeDic = new Dictionary<uint, eConsumeItemType>();
			}
			
			// This is the reverse of ItemIdDic. If two rows share an item ID, the later row wins:
			// rows (1, item 500) then (13, item 500) leave 500 → AngelCoin.
			foreach( Item_t_consume t in Array )
			{
				m_ItemTypeDic[t.f_ItemID] = (eConsumeItemType)t.f_ConsumeID;
			}

			return m_ItemTypeDic;
		}
	}
    public Item_t_consume GetConfig(uint id)
    {
        return configDic.ContainsKey(id) ? configDic[id] : null;
    }

	public uint GetConsumeItemID(eConsumeItemType type)
	{
		if ( ItemIdDic.ContainsKey( type ) )
		{
			return ItemIdDic[type];
		}

		// A miss returns 0, and callers cannot tell it apart from a row whose f_ItemID is 0.
		return 0;
	}
	
	public eConsumeItemType GetConsumeItemType(uint itemID)
	{
		if ( ItemTypeDic.ContainsKey( itemID ) )
		{
			return ItemTypeDic[itemID];
		}

		return eConsumeItemType.None;
	}

    public static void Init()
    {
        LoadFromBundle();
    }

    private static void LoadFromBundle()
    {
        NormalAssetItem item = new NormalAssetItem("data/t_consume.u");
        item.Load(() =>
        {
            // The as cast leaves Singleton null if the loaded asset is not this type. The handle
            // is released once the object has been taken.
            Singleton = item.AssetObj as Config_t_consume;
            item.Release();
        });
    }

    /// <summary>
    /// Equality uses == and the hash is the underlying int value, so Gold hashes to 1 and
    /// ShootingStar2 hashes to 841.
    /// </summary>
    public class ConsumeItemTypeEnumComparer : IEqualityComparer<eConsumeItemType>
    {
        public bool Equals(eConsumeItemType x, eConsumeItemType y)
        {
            return x == y;
        }

        public int GetHashCode(eConsumeItemType x)
        {
            return (int)x;
        }
    }
	
    /// <summary>
    /// Members are matched to f_ConsumeID by numeric cast, so each value must equal its table ID.
    /// The numbers are not contiguous: 36, 48, 59 and 60 are unused.
    /// </summary>
    public enum eConsumeItemType
    {
        None               = 0,
        Gold               = 1, // 剑士币
        Pt                 = 2, // 天启钻
        Gem                = 3, // 天嗽晶石
        Exp                = 4, // 经验
        Activeness         = 5, // 活跃度
        RedCrystal         = 6, // 红晶石
        SmallHorn          = 7, // 小喇叭
        BigHorn            = 8, // 大喇叭
        GroupHorn          = 9, // 社团喇叭
        Apt                = 10, // AP点数
        GoldStar           = 11, // 金星
        GemStar            = 12, // 钻石占位图 钻石是道具
        AngelCoin          = 13, // 小天使金币
        SpriteCoin         = 14, // 精灵币
        GoldBell           = 15, // 金铃币
        GroupCoin          = 16, // 社团货币
        PartyPoints        = 17, // 派对积分
        SpriteBall         = 18, // 精灵球1个
        SpriteHatchCoin    = 19, // 孵化积分
        IdolCoin           = 20, // 明星币
        Fans               = 21, // 粉丝
        ActGrabTreasureCoin = 22, // 抓宝币
        ActWishStar        = 23, // 祈愿星币
        ActReturnMedal     = 24, // 回归勋章
        ActMagicDurk        = 25, // 神秘石
        ActLuckDice        = 26, // 幸运骰子
        LoveTreeCoin        = 27, // 爱神许愿树币
        LetterPaper        = 28, // 信
        PineCone           = 29, // 松果
        SakuraCoin          = 30, // 樱花味精
        CardForRename = 31, // 改名卡
        StarExp = 32, // 每日星辰积分
        ActGrabLuckStarCoin = 33, // 福星币
        ActGrabLuckStarCoin2 = 833, // 福星币，为了和英雄类型的3000重复，加800保持消耗道具不重复
        RainbowCoin = 34,
        IllustrationCion  = 35, // 图鉴积分

        Family = 37, // 家族币

        IdolEnergy = 38, // 女郎能量

        FishMeat = 39, // 鱼肉

        Courtyard = 40, // 庭院货币
        ShootingStar        = 41, // 流星

        Feed = 42, // 宠物饲料

        SirenExchange = 43, // 塞壬
        
        CarnivalResetCard = 44, // 嘉年华重撤卡片

        MoodForLoveCoin = 45, //心事

        ActivePoint = 46, //活跃度积分
        SongZiTreasureKey = 47, // 宋辞冒险隐藏奖励的钥匙
        TheCrystalSource  = 49, // 记忆源晶
        Battle            = 50, // 战斗
        DanceBall              = 51, //热舞道具球
		MasterActive = 52, // 导师任务活跃度
		MasterBuild = 53, // 导师任务建设度
		MasterBond = 54, // 导师任务情谊度
		MasterReputation = 55, // 导师任务声望度
		MasterHorn = 56, // 导师任务机会数

        PrayCoin = 57, // 祈愿币
        StarUpCoin = 58, // 升星材料币

		DCHightCoin = 61,//舞团战精英币
        ShootingStar2 = 841,//流星
        eCIT_studentHonour = 842,
        eCIT_masterHonour = 843,
    }
}

/// <summary>
/// Pairs a consume type with an amount; count is unsigned, so it cannot go below zero.
/// </summary>
public class ItemConsume
{
    public Config_t_consume.eConsumeItemType consumeType;
    public uint count;
}
