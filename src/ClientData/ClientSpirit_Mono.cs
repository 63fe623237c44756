/*
 * Fills the ClientSpirit singleton with the player's owned spirits, chip and exp item lists,
 * config-derived limits, magic array slots and city refresh points, and keeps them current from
 * server pushes and replies. RegisterMessage first runs InitData to build the collections and
 * config values, then registers the push handlers on ClientHandle and PVPClientHandle;
 * RemoveMessage undoes the registrations and ClearData empties per-session state.
 * OnSpriteSelfSprites adds, updates and removes entries in ownerSpiritDic and allSpiritList
 * together and tracks curLeadingSpirit; evolve and break replies also remove consumed spirits.
 * Several requests remember their arguments in fields, which the matching reply handler reads, so
 * only one such request of each kind should be in flight.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Common;
using JallaRa;
using JallaRa.Network.Utility;
using Common.Messenger;
using static Common.AppInterface;
using Modules.UI;
using Room;
using UnityEngine.AI;

namespace ClientData
{
    /// <summary>
    /// 精灵系统客户端数据
    /// </summary>
    partial class ClientSpirit : CSingleton<ClientSpirit>, IClentDataProcesser
    {
        #region 广播消息
        /// <summary>
        /// Invoked with false after each added, updated or removed spirit and after a summon reply,
        /// so listeners can refresh spirit lists.
        /// </summary>
        public Action<bool> SpiritEvent;
        #endregion

        /// <summary>
        /// 精灵类型列表
        /// </summary>
        public List<eSpiritStyle> list_eSpiritStyle = new List<eSpiritStyle> {
            eSpiritStyle.Mount,
            eSpiritStyle.Transformation,
            eSpiritStyle.Incarnation,
            eSpiritStyle.Combaination
        };

        /// <summary>
        /// 技能类型列表
        /// </summary>
        public List<eSpiritSkillStyle> list_eSpiritSkillStyle = new List<eSpiritSkillStyle> {
            eSpiritSkillStyle.Heal,
            eSpiritSkillStyle.Damage,
            eSpiritSkillStyle.Support,
            eSpiritSkillStyle.Combine
        };

        #region 无引用消息
        /// <summary>
        /// Messenger event names used by the handlers in this class. Each value is a plain string
        /// key.
        /// </summary>
        public const string Str_OnSelfUseSpiritSkill = "OnSelfUseSpiritSkill";
        public const string Str_OnSpiritSummonRes = "OnSpiritSummonRes";
        public const string Str_OnSpiritChangeCarriedSucceed = "OnSpiritChangeCarriedSucceed";
        public const string Str_OnSpiritChangeCarriedFail = "OnSpiritChangeCarriedFail";
        public const string Str_OnReflashCharacter = "OnReflashCharacter";
        public const string Str_OnSpiritChangeNameRes = "OnSpiritChangeNameRes";
        public const string Str_OnChangeLeadingSpiritName = "Str_OnChangeLeadingSpiritName";
        public const string Str_OnSpiritFeedingSucceed = "OnSpiritFeedingSucceed";
        public const string Str_OnSpiritFeedingFail = "OnSpiritFeedingFail";
        public const string Str_OnSpiritLevelUpSucceed = "OnSpiritLevelUpSucceed";
        public const string Str_OnSpiritLevelUpFail = "OnSpiritLevelUpFail";
        public const string Str_OnSpiritEvolutionSucceed = "OnSpiritEvolutionSucceed";
        public const string Str_OnSpiritEvolutionFail = "OnSpiritEvolutionFail";
        public const string Str_OnSpiritHatchRes = "OnSpiritHatchRes";
        public const string Str_OnSpiritGetExchangeRes = "OnSpiritGetExchangeRes";
        public const string Str_OnSpiritExchangeRefreshRes = "OnSpiritExchangeRefreshRes";
        public const string Str_OnSpiritExchangeUnlockRes = "OnSpiritExchangeUnlockRes";
        public const string Str_OnSpiritExchangeRes = "OnSpiritExchangeRes";
        public const string Str_SpiritNewShopExchangeItemRes = "Str_SpiritNewShopExchangeItemRes";
        public const string Str_OnSpiritGetCarrySkillRewardRes = "OnSpiritGetCarrySkillRewardRes";
        public const string Str_OnSpiritCarrySkillReward = "OnSpiritCarrySkillReward";
        public const string Str_OnGetMagicArrayRes = "OnGetMagicArrayRes";
        public const string Str_OnMagicArrayUnlockRes = "OnMagicArrayUnlockRes";
        public const string Str_OnMagicArrayLaunchRes = "OnMagicArrayLaunchRes";
        public const string Str_OnMagicArrayReplacePosRes = "OnMagicArrayReplacePosRes";
        public const string Str_OnMagicArraySpeedUpRes = "OnMagicArraySpeedUpRes";
        public const string Str_OnSpriteCatchRes = "OnSpriteCatchRes";
        public const string Str_DoSlotMachineRes = "DoSlotMachineRes";
        public const string Str_DoSportsMeetingRes = "DoSportsMeetingRes";
        public const string Str_SpiritSportsBettingRes = "SpiritSportsBettingRes";
        public const string Str_DoTestRes = "DoTestRes";
        public const string Str_DoDestinyRandomRes = "DoDestinyRandomRes";
        public const string Str_OpenDestinyBoxRes = "OpenDestinyBoxRes";
        public const string Str_OnChallengeWitchRes = "ChallengeWitchRes";
        public const string Str_OnRefreshSpriteNewPoint = "OnRefreshSpriteNewPoint";
        public const string Str_OnRemoveSpriteCityPoint = "OnRemoveSpriteCityPoint";
        public const string Str_ShowSpiritSkillPanel = "ShowSpiritSkillPanel";
        public const string Str_CloseHatchRewardWnd = "Str_CloseHatchRewardWnd";
        public const string Str_SetSpiritCatchShow = "Str_SetSpiritCatchShow";
        public const string Str_SetSpriteMainUIShow = "Str_SetSpriteMainUIShow";
        public const string Str_NewDoTestRes = "Str_NewDoTestRes";                            // 请求回应时光试验相关
        public const string Str_DoNewTestOpenBox = "Str_DoNewTestOpenBox";                          // 请求回应时光试验-打开奖励框选择界面
        public const string Str_OnClickFilterOption = "Str_OnClickFilterOption";                    // 点击筛选按钮
        public const string Str_OnUpdatePlayerChangeArea = "Str_OnUpdatePlayerChangeArea";
        public const string Str_OpenTeamPreset = "Str_OpenTeamPreset";
        public const string Str_SelectTeam = "Str_SelectTeam";
        public const string Str_TeamPresetInfoChange = "Str_TeamPresetInfoChange"; //战队信息发生改变
        public const string Str_UpdateCellCultivateFeedSelectedState_TeamPreset = "Str_UpdateCellCultivateFeedSelectedState_TeamPreset";
        public const string Str_ResetTeamPresetSelectedState = "Str_ResetTeamPresetSelectedState";
        public const string Str_ChangeSpiritLockStateSucced = "Str_ChangeSpiritLockStateSucced";
        public const string Str_OnCloseSpiritLevelUpWnd = "Str_OnCloseSpiritLevelUpWnd";
        public const string Str_OnUpgradeSpiritSkillSucceedRes = "Str_OnUpgradeSpiritSkillSucceedRes";
        public const string Str_OnUpdateSpiritCellSpiritLevel = "Str_OnUpdateSpiritCellSpiritLevel";
        public const string Str_OnUpdateSpiritBreakStateRes = "Str_OnUpdateSpiritBreakStateRes";
        public const string Str_OnShowBattleSkillInfo = "Str_OnShowBattleSkillInfo";
        public const string Str_OnSpiritSummonSuccessRes = "Str_OnSpiritSummonSuccessRes";       //精灵召唤成功
        public const string Str_OnConfirmSpiritEvolutionConsumables = "Str_OnConfirmSpiritEvolutionConsumables"; //点击精灵进化道具的使用
        public const string Str_SpriteBattleStart = "Str_SpriteBattleStart";
        public const string Str_UseSpriteItemRes = "Str_UseSpriteItemRes";
        public const string Str_CheckSpiritBagRedPointState = "Str_CheckSpiritBagRedPointState";
        public const string Str_TrainerEditorClickCell = "Str_TrainerEditorClickCell";          // 第一个cell加减时要通知
        #endregion

        #region 城市行走 相关
        /// <summary>
        /// Cached by CityRoom on the first successful lookup.
        /// </summary>
        private SpiritCityRoom cityRoom;

        /// <summary>
        /// 精灵传送阵 上平台
        /// </summary>
        public Vector3[] SpiritCityJumpPointPos = 
        {
            new Vector3(-19.13f, -1.02f, 28.8f),

            new Vector3(39.25f, -1.04f, 26.68f),

            new Vector3(-43f, -0.66f, -22.9f),

            new Vector3(30.64f, -0.47f, -24.46f),

            new Vector3(7.1f, -22.5f, 2.84f)
        };
      
        /// <summary>
        /// 跳转区域
        /// </summary>
        public eSpiritCityJumpArea curArea = eSpiritCityJumpArea.mainL;

        /// <summary>
        /// 数据
        /// </summary>
        List<ClientSpiritRefreshTimePoint> refreshTimePointList;

        #region 基础接口
        /// <summary>
        /// Fetches the current room and caches it if it is a SpiritCityRoom. While the room is of
        /// another type, the as-cast gives null and the lookup is retried on the next read. Once
        /// found, the same room object is kept.
        /// </summary>
        public SpiritCityRoom CityRoom
        {
            get
            {
                if (cityRoom == null)
                {
                    cityRoom = AppInterface.RoomModule.GetRoom() as SpiritCityRoom;
                }
                return cityRoom;
            }

        }

        /// <summary>
        /// Casts down from just above the caller's sorPos, which on a hit becomes the ground point.
        /// Only layer 21 is tested, within 10 units below. A "Swim" surface counts as not walkable.
        /// </summary>
        public static bool CheckPosInNav(ref Vector3 sorPos)
        {
            RaycastHit hit;
            // Starting 0.2 above the point lets a point lying exactly on the ground still hit it.
            if (Physics.Raycast(sorPos + new Vector3(0,0.2f,0), Vector3.down, out hit, 10.0f, 1 << (int)CameraLayer.Ground))
            {
                if (hit.transform.name.Equals("Swim"))
                    return false;
                NavMeshPath path = new NavMeshPath();
                // sorPos is overwritten with the hit point before the NavMesh test, so it changes
                // even when the method then returns false.
                sorPos = hit.point;
                // Asking for a path from the point to itself over all areas (mask -1) is used as
                // the on-NavMesh test: a complete path counts as walkable.
                if (NavMesh.CalculatePath(sorPos, sorPos, (-1), path) && path.status == NavMeshPathStatus.PathComplete)
                {
                    return true;
                }
            }
            return false;
        }

        public string GetSpiritHeadName(uint id)
        {
            // Null when the id has no spirit config; otherwise the configured resource name.
            Item_t_spirit config = Config_t_spirit.Singleton.GetConfigById(id);
            if (config != null)
            {
                return config.f_SpiritResources;
            }
            return null;
        }

        public string GetSpiritAreaNameByArea(eSpiritCityJumpArea area)
        {
            string str = "";
            // Localized area names; values outside the enum give an empty string.
            switch (area)
            {
                case eSpiritCityJumpArea.mainL: str = Localization.Get("芳草林"); break;
                case eSpiritCityJumpArea.mainR: str = Localization.Get("寒雪北庭"); break;
                case eSpiritCityJumpArea.forestL: str = Localization.Get("时钟之地"); break;
                case eSpiritCityJumpArea.forestR: str = Localization.Get("魔幻森林"); break;
                case eSpiritCityJumpArea.sea: str = Localization.Get("海底遗迹"); break;
                default: break;
            }
            return str;
        }

        /// <summary>
        /// 根据精灵属性取属性图片名
        /// </summary>
        public string GetStrSpiritAttribute(eSpiritAttribute eSpiritAttribute)
        {
            string str = "";
            // Icon names for the five attributes; any other value gives an empty string.
            switch (eSpiritAttribute)
            {
                case ClientData.eSpiritAttribute.Forest: str = "spirit_race_forest"; break;
                case ClientData.eSpiritAttribute.Water: str = "spirit_race_water"; break;
                case ClientData.eSpiritAttribute.Devil: str = "spirit_race_devil"; break;
                case ClientData.eSpiritAttribute.Phantom: str = "spirit_race_phantom"; break;
                case ClientData.eSpiritAttribute.Air: str = "spirit_race_air"; break;
                default: break;
            }
            return str;
        }
        #endregion
        #endregion

        #region 精灵对象
        /// <summary>
        /// 当前已拥有的精灵数据
        /// </summary>
        Dictionary<string, ClientSpiritData> ownerSpiritDic;

        /// <summary>
        /// 精灵碎片唯一ID集合
        /// </summary>
        List<uint> allSpiritChipsID;

        /// <summary>
        /// 精灵碎片物品ID集合
        /// </summary>
        List<uint> allChipsItemID;

        /// <summary>
        /// 精灵经验道具集合
        /// </summary>
        List<ClientItemData> allSpiritExpItems;
        #endregion

        #region 城市对象

        List<ClientSpiritData> allSpiritList;

        ClientSpiritData curLeadingSpirit;

        #endregion

        #region 精灵C2S消息构造

        /// <summary>
        /// 突破时消耗的精灵ID
        /// </summary>
        public List<string> spiritID_Consume = new List<string>();

        /// <summary>
        /// Parsed from system config 62 in InitData.
        /// </summary>
        uint satietyUpperLimit;

        /// <summary>
        /// Starts at 300 and is replaced in InitData by the first common config row's
        /// f_SpiritHungry. OnSpriteSelfSprites compares the leading spirit's satiety against it.
        /// </summary>
        uint satietyLowerLimit = 300;

        /// <summary>
        /// Filled in InitData and also filled lazily by SpiritFoods if still null.
        /// </summary>
        uint[] spiritFoods;

        /// <summary>
        /// Parsed from system config 63 in InitData.
        /// </summary>
        uint goldOfExpConsume;

        /// <summary>
        /// Parsed in InitData from sundry row 18, one price per '|'-separated value.
        /// </summary>
        List<uint> refreshExchangePrices;

        /// <summary>
        /// Defaults to gems and is replaced in InitData by sundry row 18's currency type.
        /// </summary>
        MallCurrencyType refreshCurrencyType = MallCurrencyType.MallCurrencyType_Gem;
        /// <summary>
        /// Set by the carry-skill trigger push and cleared by the reward reply and by ClearData.
        /// While it is set, the hunger check does not hide the bubble.
        /// </summary>
        bool bCarrySkillTrigger;

        /// <summary>
        /// One entry per magic array slot, rebuilt from each list reply and patched by the unlock
        /// and replace replies.
        /// </summary>
        List<ClientSpiritMagicArrayData> listMagicArray;

        /// <summary>
        /// Server-clock time when the array is next ready. It is set as server now plus the
        /// countdown in each list, speed-up and receive reply.
        /// </summary>
        DateTime magicArrayLaunchTime;

        #endregion

        #region 精灵S2C消息回调处理

        /// <summary>
        /// Invoked with true when the hunger bubble is shown and with false when it should be
        /// hidden.
        /// </summary>
        public Action<bool> OnRefreshUIBubble;                                      // 通知刷新灵宠名字气泡


        /// <summary>
        /// Counts sync batches received. Only spirits that arrive after the first batch are flagged
        /// new, so the login snapshot shows no new markers.
        /// </summary>
        int spiritUpdateTimes = 0;

        #endregion

        #region 客户端数据接口实现
        /// <summary>
        /// Must run before any handler here: InitData creates the dictionaries and lists that the
        /// push handlers write into.
        /// </summary>
        public void RegisterMessage()
        {
            InitData();

            ClientHandle.RegPushMsgSpriteSelfSprites(OnSpriteSelfSprites);
            ClientHandle.RegPushMsgSpriteGetExchangeListRes(OnGetExchangeListResHandle);
            ClientHandle.RegPushMsgSpriteGetMagicArrayListRes(OnGetMagicArrayListResHandle);
            ClientHandle.RegPushMsgSpriteCarrySkillTriggers(OnCarrySkillTriggerHandle);
            ClientHandle.RegPushMsgSpriteGetCarrySkillRewardRes(OnGetCarrySkillRewardResHandle);

            ClientHandle.RegisterNotifySpriteRefreshPoint(NotifySpriteRefreshPoint);
            ClientHandle.RegisterNotifySpriteRefreshPointState(NotifySpriteRefreshPointState);

            // After a role is created, the magic array list is requested.
            Messenger.AddListener("OnCreateRoleSuc", OnCreateRoleSuccess);

            Messenger.AddListener("SwitchLineSuccess", OnSwitchLineSuc);

            ClientHandle.RegNotifySpriteDestroy(NotifyRoomSpiritDestroy);

            ClientHandle.RegMsgSpriteChangeArea(OnUpdatePlayerChangeArea);


            ClientHandle.RegMsgDoNewTestOpenBox(OnSendMsgDoNewTestOpenBoxRes);

            ClientHandle.RegPushSpriteTrainerInfo(RegOnUpdateSpiritTrainerInfo);
            ClientHandle.RegPushSpriteSyncBreakSkill(RegOnUpdateSpiritSyncBreakSkill);

            ClientHandle.RegPushSpriteSummonSuc(RegOnSpriteSummonSuc);
            ClientHandle.RegPushSpriteSyncHatchInfoRes(RegPushSpriteSyncHatchInfoRes);

            ClientHandle.RegPVPSpriteNotifyInvited(RegPVPSpriteNotifyInvited);
            ClientHandle.RegPVPSpriteStartRes(OnPVPSpriteStartRes);
            ClientHandle.RegPVPSpriteNotifyTeam(RegPVPSpriteNotifyTeam);

            ClientHandle.RegPVPSpriteReward(RegPVPSpriteReward);

            AppInterface.PVPClientHandle.RegPVPSpriteStartGame(RegPVPSpriteStartGame);
            AppInterface.PVPClientHandle.RegPVPSpriteStartToBattle(RegPVPSpriteStartToBattle);
            AppInterface.PVPClientHandle.PVPSpriteSyncWarRankNpc(RegPVPSpriteSyncWarRankNpc);
            AppInterface.PVPClientHandle.PVPSpriteShowTimeStart(RegPVPSpriteRoleShowTimeStartRes);
            AppInterface.PVPClientHandle.PVPSpriteSyncWarRank(RegPVPSpriteSyncWarRank);
            AppInterface.PVPClientHandle.PVPSpriteSyncSyncTeamRole(RegPVPSpriteSyncTeamRole);
            AppInterface.PVPClientHandle.PVPSpriteSyncDelBuff(RegPVPSpriteSyncDelBuff);
            AppInterface.PVPClientHandle.PVPSpriteSyncAddBuff(RegPVPSpriteSyncAddBuff);
            AppInterface.PVPClientHandle.PVPSpriteSyncShowTimeStart(RegPVPSpriteSyncBosssShowTimeStart);
            AppInterface.PVPClientHandle.PVPSpriteRoleShowTimeEnd(RegPVPSpriteRoleShowTimeEnd);
            AppInterface.PVPClientHandle.PVPSpriteSyncGameSpeed(RegPVPSpriteSyncGameSpeed);
            AppInterface.PVPClientHandle.PVPSpriteAutoGame(RegPVPSpriteAutoGame);
            AppInterface.PVPClientHandle.PVPSpritGameEnd(RegPVPSpriteGameEnd);
            AppInterface.PVPClientHandle.RegPVPSpriteGameFinish(RegPVPSpriteGameFinish);
            AppInterface.PVPClientHandle.RegPVPSpriteSyncExitGame(RegPVPSpriteSyncExitGame);
            AppInterface.PVPClientHandle.RegPVPSpriteSyncAutoGameShowtimeStart(RegPVPSpriteSyncAutoGameShowtimeStart);
            AppInterface.PVPClientHandle.RegPVPSpriteSyncBossShowTimeEnd(RegPVPSpriteSyncBossShowTimeEnd);
            AppInterface.PVPClientHandle.RegPVPSpriteSyncRoleReplyBlood(RegPVPSpriteSyncRoleReplyBlood);

            AppInterface.PVPClientHandle.RegPVPSpriteSyncAssistSkill(RegPVPSpriteSyncAssistSkill);
            AppInterface.PVPClientHandle.RegPVPSpriteSyncBossReplayBlood(RegPVPSpriteSyncBossReplayBlood);
            AppInterface.PVPClientHandle.RegPVPSpriteSyncBossMpChange(RegPVPSpriteSyncBossMpChange);
            AppInterface.PVPClientHandle.RegSpriteSyncRoleDoSkillAtk(RegSpriteSyncRoleDoSkillAtk);
            AppInterface.PVPClientHandle.RegSpriteSyncStartAtk(RegSpriteSyncStartAtk);

            ClientHandle.RegNotifySpiritCityRefreshGather(NotifySpiritCityRefreshGather);
            ClientHandle.RegNotifySpiritCityRefreshGatherPointState(NotifySpiritCityRefreshGatherPointState);
            ClientHandle.RegUpdateMaxClothMagnificence(RegUpdateMaxClothMagnificence);
            ClientHandle.RegUpdateCurClothMagnificence(RegUpdateCurClothMagnificence);
            ClientHandle.RegUpdateTotalClothMagnificence(RegUpdateTotalClothMagnificence);

            // Lets other code trigger a power info refresh by broadcasting Str_SpriteRecoveryTime.
            Messenger.AddListener(Str_SpriteRecoveryTime, SpriteRecoveryTime);
            
        }

        /// <summary>
        /// Removes the sprite, sprite sync and PVP sprite handlers in bulk, plus the three
        /// Messenger listeners added in RegisterMessage.
        /// </summary>
        public void RemoveMessage()
        {
            ClientHandle.RemoveAllSpriteRegisterMsg();
            ClientHandle.RemoveAllSpriteSyncRegisterMsg();
            ClientHandle.RemoveAllPVPSpriteRegisterMsg();

            Messenger.RemoveListener("OnCreateRoleSuc", OnCreateRoleSuccess);
            Messenger.RemoveListener("SwitchLineSuccess", OnSwitchLineSuc);


            Messenger.RemoveListener(Str_SpriteRecoveryTime, SpriteRecoveryTime);
            AppInterface.PVPClientHandle.RemoveSpriteHandle();


        }

        /// <summary>
        /// allSpiritList is cleared without a null check, so ClearData expects InitData to have
        /// run. Resetting spiritUpdateTimes means the next login snapshot again marks nothing as
        /// new.
        /// </summary>
        public void ClearData()
        {
            if (ownerSpiritDic != null)
                ownerSpiritDic.Clear();

            allSpiritList.Clear();
            curLeadingSpirit = null;
            bCarrySkillTrigger = false;
            ClearClientSpiritBattleInfo();
            spiritUpdateTimes = 0;
        }

        /// <summary>
        /// After a line switch the leading spirit's active skill is cleared if one was in use.
        /// </summary>
        void OnSwitchLineSuc()
        {
            if (curLeadingSpirit != null && curLeadingSpirit.isUseSkill)
            {
                curLeadingSpirit.ClearUseSkill();     // 清除自己的
            }
        }

        //初始化数据
        void InitData()
        {
            // Rebuilds every collection from scratch, so calling it again discards any owned
            // spirits already received.
            ownerSpiritDic = new Dictionary<string, ClientSpiritData>();
            allSpiritList = new List<ClientSpiritData>();
            allSpiritChipsID = new List<uint>();
            allChipsItemID = new List<uint>();
            allSpiritExpItems = new List<ClientItemData>();
            curLeadingSpirit = null;
            // A spirit counts as having chips only if its chip id is non-zero and that item has a
            // config. allSpiritChipsID and allChipsItemID are filled together, so the same index
            // refers to the same spirit.
            foreach (var item in Config_t_spirit.Singleton.configDic)
            {
                uint chipItemID = item.Value.f_SpiritChipID;
                if (chipItemID != 0 && Config_t_item.Singleton.GetConfig(chipItemID) != null)
                {
                    allSpiritChipsID.Add(item.Key);
                    allChipsItemID.Add(chipItemID);
                }
            }
            satietyUpperLimit = uint.Parse(Config_t_system_config.Singleton.GetConfig(62).f_value);     //SatietyUpperLimit获取需要精灵数据 总表id 62 是XML里生成的
            // Replaces the default of 300 with the configured hunger threshold.
            satietyLowerLimit = Config_t_common.Singleton.Array[0].f_SpiritHungry;

            spiritFoods = Config_t_common.Singleton.GetSpiritFoods();

            goldOfExpConsume = uint.Parse(Config_t_system_config.Singleton.GetConfig(63).f_value);    //63对应配置的是金币换经验道具的比例。 

            // Only consumables (Type1 1) whose Type2 is 8 become exp items.
            byte ITEM_TYPE_CONSUMABLE = 1;  // Item1类型道具 1消耗品
            byte ITEM_TYPE_RESEXP = 8;  // Item2类型道具 8经验道具
            foreach (var item in Config_t_item.Singleton.configDic)
            {
                if ( item.Value.f_Type1 == ITEM_TYPE_CONSUMABLE )
                {
                    if (item.Value.f_Type2 == ITEM_TYPE_RESEXP)
                    {
                        allSpiritExpItems.Add(ClientItemData.CreateItem(item.Key));
                    }
                }
            }

            // Sundry row 18's f_Value holds '|'-separated prices. For example, "10|20|50" gives
            // 10, 20 and 50. A non-numeric part makes uint.Parse throw.
            refreshExchangePrices = new List<uint>();
            Item_t_sundry refreshExchangeCost = Config_t_sundry.Singleton.GetConfig(18);
            string[] strPrices = refreshExchangeCost.f_Value.Split('|');
            for (int i = 0, length = strPrices.Length; i < length; i++)
            {
                refreshExchangePrices.Add(uint.Parse(strPrices[i]));
            }
            refreshCurrencyType = (MallCurrencyType)refreshExchangeCost.f_CurrencyType;

            listMagicArray = new List<ClientSpiritMagicArrayData>();

            // Picks the largest level key, so the config rows may be in any order.
            uint maxLv = 0;
            foreach (var item in Config_t_spirit_level.Singleton.configDic.Keys)
            {
                if (item > maxLv)
                {
                    maxLv = item;
                }
            }
            MaxLevelConfig = Config_t_spirit_level.Singleton.GetConfig(maxLv);

            // Each refresh config row yields its time spans in pairs of begin and end. For
            // example, spans at 10:00, 12:00, 20:00 and 21:00 give two windows. An odd span left
            // at the end is ignored because Count / 2 rounds down.
            refreshTimePointList = new List<ClientSpiritRefreshTimePoint>();
            for (int i = 0; i < Config_t_spirit_refresh.Singleton.Array.Length; i++)
            {
                List<TimeSpan> spans = Config_t_spirit_refresh.Singleton.Array[i].GetTimeSpans();
                // Rows with no spans add no windows.
                if (spans == null) continue;
                for (int j = 0; j < spans.Count / 2; j++)
                {
                    ClientSpiritRefreshTimePoint data = new ClientSpiritRefreshTimePoint();
                    data.BeginTimePoint = spans[j * 2];
                    data.EndTimePoint = spans[j * 2 + 1];
                    refreshTimePointList.Add(data);
                }
            }
        }

        /// <summary>
        /// 刷新精灵时间点
        /// </summary>
        public bool CheckRefreshTimePoint(ref TimeSpan subTime)
        {
            // Returns true with the time left until the current window ends when the server time
            // of day falls in a window. Otherwise it returns false with the time until the next
            // start, looking first later today and then tomorrow. For example, windows 10:00–12:00
            // and 20:00–21:00 at 22:00 give false and 12 hours.
            TimeSpan nowTime = ClientPlayer.Singleton.CurDtServerTime.TimeOfDay;

            ClientSpiritRefreshTimePoint curPoint = null;

            // The first window in list order that contains now wins; list order is config order,
            // not start time.
            for (int i = 0; i < refreshTimePointList.Count; i++)
            {
                if (refreshTimePointList[i].CheckIsInRange(nowTime))
                {
                    curPoint = refreshTimePointList[i];
                    break;
                }
            }
            if (curPoint != null)
            {
                subTime = curPoint.EndTimePoint - nowTime;
                return true;
            }

            // The next start today is the first window in list order that starts after now, not
            // necessarily the earliest one.
            for (int i = 0; i < refreshTimePointList.Count; i++)
            {
                if (refreshTimePointList[i].BeginTimePoint > nowTime)
                {
                    curPoint = refreshTimePointList[i];
                    break;
                }
            }
            if (curPoint != null)
            {
                subTime = curPoint.BeginTimePoint - nowTime;
                return false;
            }
            else // 再找下天的
            {
                // With no start left today, a start is pushed a day ahead. Any start plus 24 hours
                // beats a time of day, so the first window in the list is taken.
                TimeSpan plusDay = new TimeSpan(1, 0, 0, 0);
                for (int i = 0; i < refreshTimePointList.Count; i++)
                {
                    if (refreshTimePointList[i].BeginTimePoint.Add(plusDay) > nowTime)
                    {
                        curPoint = refreshTimePointList[i];
                        break;
                    }
                }
                if (curPoint != null)
                {
                    subTime = curPoint.BeginTimePoint.Add(plusDay) - nowTime;
                    return false;
                }
            }
            // Reached only when the list has no windows; subTime is then left as the caller passed
            // it.
            return false;
        }

        public void Update()
        {
            
        }
        #endregion

        public ClientSpiritData LeadingSpirit
        {
            get { return curLeadingSpirit; }
        }

        public List<uint> AllSpiritChipsID
        {
            get { return allSpiritChipsID; }
        }

        public List<ClientItemData> AllSpiritExpItems
        {
            get { return allSpiritExpItems; }
        }

        public uint SatietyUpperLimit
        {
            get { return satietyUpperLimit; }
        }

        public uint SatietyLowerLimit
        {
            get { return satietyLowerLimit; }
        }

        /// <summary>
        /// Loaded on first use if InitData has not filled it.
        /// </summary>
        public uint[] SpiritFoods
        {
            get
            {
                if (spiritFoods == null)
                {
                    spiritFoods = Config_t_common.Singleton.GetSpiritFoods();
                }
                return spiritFoods;
            }
        }

        public uint GoldOfExpConsume
        {
            get
            {
                return goldOfExpConsume;
            }
        }

        /// <summary>
        /// 通过精灵唯一ID得到精灵数据
        /// </summary>
        public ClientSpiritData GetOwnedSpiritData(string singleID)
        {
            // Null for an id that is not owned, for example one removed by a sync, evolve or
            // break.
            if (ownerSpiritDic.ContainsKey(singleID))
            {
                return ownerSpiritDic[singleID];
            }
            return null;
        }

        /// <summary>
        /// 获取所有拥有的精灵
        /// </summary>
        public List<ClientSpiritData> GetAllOwnedSpiritList()
        {
            // Returns the live list; the sync, evolve and break handlers add to it and remove from
            // it in place.
            return allSpiritList;
        }

        public List<uint> RefreshExchangePrices
        {
            get { return refreshExchangePrices; }
        }

        public MallCurrencyType RefreshCurrency
        {
            get { return refreshCurrencyType; }
        }


        /// <summary>
        /// 灵宠技能是否被触发
        /// </summary>
        public bool IsSkillTrigger
        {
            get { return bCarrySkillTrigger; }
        }

        /// <summary>
        /// 获取魔法阵信息
        /// </summary>
        public List<ClientSpiritMagicArrayData> MagicArrayData
        {
            get { return listMagicArray; }
        }

        /// <summary>
        /// 魔法阵是否有有效
        /// </summary>
        public bool MagicArrayIsValid()
        {
            // True when any slot holds a spirit id, locked or not.
            for (int i = 0; i < listMagicArray.Count; i++)
            {
                if (!string.IsNullOrEmpty(listMagicArray[i].SpiritSingleID))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 魔法阵剩余CD
        /// </summary>
        public int MagicArrayCD()
        {
            // Seconds until the launch time on the server clock. For example, 120 right after a
            // list reply with a 120-second countdown, and negative once that time has passed.
            return (int)(magicArrayLaunchTime - CSingleton<ClientPlayer>.Singleton.CurDtServerTime).TotalSeconds;
        }

        /// <summary>
        /// 得到解锁魔法阵所需要的元宝
        /// </summary>
        /// <returns></returns>
        public uint GetUnlockMagicArrayPrices()
        {
            int unlockCount = 0;
            for (int i = 0; i < listMagicArray.Count; i++)
            {
                if (!listMagicArray[i].IsLocked)
                {
                    unlockCount++;
                }
            }

            return 0u;
        }

        /// <summary>
        /// 精灵是否已在魔法阵中
        /// </summary>
        public bool CheckSpiritPutMagicArray(string singleID)
        {
            // Only unlocked slots are checked, and each of those must carry a non-null
            // SpiritSingleID.
            for (int i = 0; i < listMagicArray.Count; i++)
            {
                if (!listMagicArray[i].IsLocked)
                {
                    if (listMagicArray[i].SpiritSingleID.Equals(singleID))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 得到魔法阵位置解锁价格
        /// </summary>
        public uint GetMagicArrayUnlockPrices()
        {
            // Counts unlocked slots and subtracts system config 69's value to pick a price from
            // sundry row 16. For example, 3 unlocked slots and a config value of 2 give index 1,
            // the second '|'-separated price. An index outside the list throws.
            int unlockedCount = 0;
            for (int i = 0; i < listMagicArray.Count; i++)
            {
                if (!listMagicArray[i].IsLocked)
                {
                    unlockedCount++;
                }
            }
            int curIndex = unlockedCount - int.Parse(Config_t_system_config.Singleton.GetConfig(69).f_value);
            string[] str = Config_t_sundry.Singleton.GetConfig(16).f_Value.Split('|');
            return uint.Parse(str[curIndex]);
        }

        /// <summary>
        /// 得到领取技能的物品
        /// </summary>
        public List<RewardItemElem> GetCarrySkillRewardItem(uint spiritID, ushort count)
        {
            // Reads the leading spirit's level, so a leading spirit must exist. The reward table
            // row is chosen by that level, not by the spiritID argument.
            uint curLv = curLeadingSpirit.CurrentLevel;
            List<RewardItemElem> itemList = new List<RewardItemElem>();
            eSpiritTakeSkillType eSpiritTakeSkillType = (eSpiritTakeSkillType)Config_t_spirit.Singleton.GetConfigById(spiritID).f_PortabilitySkills;
            Item_t_spirit_level config = Config_t_spirit_level.Singleton.GetConfig(curLv);
            RewardItemElem elem = new RewardItemElem();
            // One reward element: its item and amount depend on the carry-skill type, and the
            // amount is multiplied by count. For example, f_ExpNum 40 and count 3 give 120.
            // Results are cast to ushort, so values above 65535 do not survive intact. An unknown
            // type leaves the element at its defaults, but it is still added.
            switch (eSpiritTakeSkillType)
            {
                case eSpiritTakeSkillType.Exp:
                    elem.m_nItemID = Config_t_consume.Singleton.GetConsumeItemID(Config_t_consume.eConsumeItemType.Exp);
                    elem.m_nCount = (ushort)(config.f_ExpNum * count);
                    break;
                case eSpiritTakeSkillType.Gift:
                    elem.m_nItemID = config.PresendItem.ItemID;
                    elem.m_nCount = (ushort)(config.PresendItem.ItemCount * count);
                    break;
                case eSpiritTakeSkillType.Gold:
                    elem.m_nItemID = Config_t_consume.Singleton.GetConsumeItemID(Config_t_consume.eConsumeItemType.Gold);
                    elem.m_nCount = (ushort)(config.f_CoinNum * count);
                    break;
                case eSpiritTakeSkillType.PowerPoint:
                    elem.m_nItemID = Config_t_consume.Singleton.GetConsumeItemID(Config_t_consume.eConsumeItemType.Apt);
                    elem.m_nCount = (ushort)(config.f_PowerNum * count);
                    break;
                default:
                    break;
            }
            itemList.Add(elem);
            return itemList;
        }

        /// <summary>
        /// 灵宠的某个技能是否正在使用
        /// </summary>
        public bool SpriteIsUseSkillByType(eSpiritSkillType skillType)
        {
            // False when there is no leading spirit.
            if (LeadingSpirit != null && LeadingSpirit.IsUseSkillByType(skillType))
                return true;
            return false;
        }

        /// <summary>
        /// 灵宠正在使用的那个技能
        /// </summary>
        /// <returns></returns>
        public eSpiritSkillType SpriteUseSkillType()
        {
            eSpiritSkillType skillUsing = eSpiritSkillType.None;
            if (LeadingSpirit != null)
            {
                // Checks every type from None to Defend. If several report true, the highest one
                // wins.
                for (eSpiritSkillType index = eSpiritSkillType.None; index <= eSpiritSkillType.Defend; index++)
                {
                    if (LeadingSpirit.IsUseSkillByType(index))
                    {
                        skillUsing = index;
                    }
                }
            }
            return skillUsing;
        }


        /// <summary>
        /// Applies a batch of spirit syncs. State 0 removes the spirit and clears the leader if it
        /// was leading. A known spirit is updated and becomes leader if now leading. An unknown
        /// spirit is created, flagged new after the first batch, and added to both collections.
        /// Then the leading spirit's hunger decides the food bubble.
        /// </summary>
        void OnSpriteSelfSprites(GameMsg_S2C_Sprite_SyncSelfSprites msg)
        {
            SpriteBase clientSprite = null;

            for (int i = 0; i < msg.m_vectSprites.Count; i++)
            {
                clientSprite = msg.m_vectSprites[i];
                if (ownerSpiritDic.ContainsKey(clientSprite.m_strID))
                {
                    if (clientSprite.m_nState == 0)
                    {
                        // The leader is cleared before removal so curLeadingSpirit never points at
                        // a spirit that is no longer owned.
                        if (ownerSpiritDic[clientSprite.m_strID].CurrentState == eSpiritState.Leading)
                        {
                            curLeadingSpirit = null;
                        }
                        allSpiritList.Remove(ownerSpiritDic[clientSprite.m_strID]);
                        ownerSpiritDic.Remove(clientSprite.m_strID);
                    }
                    else
                    {
                        ownerSpiritDic[clientSprite.m_strID].UpdateSpiritData(clientSprite);
                        if (ownerSpiritDic[clientSprite.m_strID].CurrentState == eSpiritState.Leading)
                        {
                            curLeadingSpirit = ownerSpiritDic[clientSprite.m_strID];
                        }
                    }
                }
                else
                {
                    ClientSpiritData newSpiritData = ClientSpiritData.CreateSpiritData(clientSprite);
                    if (spiritUpdateTimes != 0)
                    {
                        newSpiritData.isNewSpirit = true;
                    }
                    ownerSpiritDic.Add(clientSprite.m_strID, newSpiritData);
                    allSpiritList.Add(newSpiritData);
                    if (newSpiritData.CurrentState == eSpiritState.Leading)
                    {
                        curLeadingSpirit = newSpiritData;
                    }
                }
                SpiritEvent?.Invoke(false);
            }
            spiritUpdateTimes++;
            // The bubble logic runs only inside a room and with a leading spirit.
            if (curLeadingSpirit != null && AppInterface.RoomModule.GetRoom() != null)
            {
                // At or below the lower limit, a random food from SpiritFoods is shown over the
                // current spirit. Random.Next's upper bound is exclusive, so every index is valid.
                // A new Random is built on each call.
                if (curLeadingSpirit.CurrentSatiety <= satietyLowerLimit)
                {
                    System.Random ran = new System.Random();
                    uint itemID = SpiritFoods[ran.Next(0, SpiritFoods.Length)];
                    Item_t_item itemConfig = Config_t_item.Singleton.GetConfig(itemID);
                    if (AppInterface.RoomModule.GetRoom().LocalPlayer.player.CurrSpirit != null)
                    {
                        AppInterface.GUIModule.BillboardUI.ShowSpiritBubble(AppInterface.RoomModule.GetRoom().LocalPlayer.player.CurrSpirit.TopTrans, AppInterface.RoomModule.RoomCamera, itemConfig.f_IconName, itemID);
                    }
                    OnRefreshUIBubble?.Invoke(true);
                }
                else
                {
                    // Above the limit the bubble is hidden, unless a carry-skill trigger is
                    // pending.
                    if (!bCarrySkillTrigger)
                    {
                        OnRefreshUIBubble?.Invoke(false);
                    }
                }
            }
        }

        void OnCarrySkillTriggerHandle(GameMsg_S2C_Sprite_CarrySkillTrigger msg)
        {
            // Marks a reward as claimable; SendMsgGetCarrySkillReward sends only while this is
            // set.
            bCarrySkillTrigger = true;
            Messenger.Broadcast(Str_OnSpiritCarrySkillReward);
        }

        public void SendMsgGetCarrySkillReward()
        {
            if (bCarrySkillTrigger)
            {
                GameMsg_C2S_Sprite_GetCarrySkillReward msg = new GameMsg_C2S_Sprite_GetCarrySkillReward();
                AppInterface.ClientHandle.SendMsgSpriteGetCarrySkillReward(msg);
            }
        }

        void OnGetCarrySkillRewardResHandle(GameMsg_S2C_Sprite_GetCarrySkillRewardRes msg)
        {
            // Clears the pending flag and broadcasts the spirit type id and the trigger count for
            // the reward display.
            bCarrySkillTrigger = false;
            Messenger<uint, ushort>.Broadcast(Str_OnSpiritGetCarrySkillRewardRes, msg.m_nSpriteTypeID, msg.m_nTirggerCount);
        }

        public void SendMsgSummon(uint spiritID)
        {
            GameMsg_C2S_Sprite_Summon msg = new GameMsg_C2S_Sprite_Summon();
            msg.m_nTypeID = spiritID;
            AppInterface.ClientHandle.SendMsgSpriteSummon(msg, OnSummonResHandle);
        }

        void OnSummonResHandle(GameMsg_S2C_Sprite_SummonRes msg)
        {
            Messenger<uint>.Broadcast(Str_OnSpiritSummonRes, msg.m_nRes);
            SpiritEvent?.Invoke(false);
        }

        public void SendMsgChangeCarried(string spiritStrID)
        {
            GameMsg_C2S_Sprite_ChangeCarried msg = new GameMsg_C2S_Sprite_ChangeCarried();
            msg.m_strReplaceID = spiritStrID;
            AppInterface.ClientHandle.SendMsgSpriteChangeCarried(msg, OnChangeCarriedResHandle);
        }

        void OnChangeCarriedResHandle(GameMsg_S2C_Sprite_ChangeCarriedRes msg)
        {
            // On success the old leader's skill use is cleared, and the new leader is found by
            // scanning for the Leading state. This relies on the sync push having already updated
            // the states; if none is leading yet, curLeadingSpirit stays null.
            if (msg.m_nRes == 0)
            {
                // 先通知使用标记取消后重新找leading
                if (curLeadingSpirit != null)
                {
                    curLeadingSpirit.SetUseSkill(eSpiritSkillType.None);
                    curLeadingSpirit = null;
                }
                for (int i = 0; i < allSpiritList.Count; i++)
                {
                    if (allSpiritList[i].CurrentState == eSpiritState.Leading)
                    {
                        curLeadingSpirit = allSpiritList[i];
                        curLeadingSpirit.SetUseSkill(eSpiritSkillType.None);
                        break;
                    }
                }
                Messenger.Broadcast(Str_OnSpiritChangeCarriedSucceed);
            }
            else
            {
                Messenger<uint>.Broadcast(Str_OnSpiritChangeCarriedFail, msg.m_nRes);
            }
        }

        public void SendMsgChangeName(string spiritID, string strName)
        {
            GameMsg_C2S_Sprite_ChangeName msg = new GameMsg_C2S_Sprite_ChangeName();
            msg.m_strSpriteID = spiritID;
            msg.m_strName = strName;
            // Records whether the rename targets the leading spirit so the reply can raise the
            // leading-name event.
            if (curLeadingSpirit != null && curLeadingSpirit.SingleID.Equals(spiritID))
            {
                isChangeLeadingName = true;
            }
            else
            {
                isChangeLeadingName = false;
            }
            AppInterface.ClientHandle.SendMsgSpriteChangeName(msg, OnChangeNameResHandle);
        }

        void OnChangeNameResHandle(GameMsg_S2C_Sprite_ChangeNameRes msg)
        {
            if (msg.m_nRes == 0)
            {
                // Starts the rename cooldown read by ChangeNameLeftSeconds.
                dt_ChangeName = System.DateTime.Now;

                if (isChangeLeadingName)
                {
                    Messenger.Broadcast(Str_OnChangeLeadingSpiritName);
                }
            }
            // The result code is broadcast on success as well as on failure.
            Messenger<uint>.Broadcast(Str_OnSpiritChangeNameRes, msg.m_nRes);
        }

        public void SendMsgFeeding(string spiritID, uint itemID)
        {
            GameMsg_C2S_Sprite_Feeding msg = new GameMsg_C2S_Sprite_Feeding();
            msg.m_strSpriteID = spiritID;
            msg.m_nItemType = itemID;
            AppInterface.ClientHandle.SendMsgSpriteFeeding(msg, OnFeedingResHandle);
        }

        void OnFeedingResHandle(GameMsg_S2C_Sprite_FeedingRes msg)
        {
            if (msg.m_nRes == 0)
            {
                Messenger.Broadcast(Str_OnSpiritFeedingSucceed);
            }
            else
            {
                Messenger<uint>.Broadcast(Str_OnSpiritFeedingFail, msg.m_nRes);
            }
        }

        public void SendMsgLevelUp(string spiritID, Dictionary<uint, uint> dic)
        {

            UIMessageMgr.ShowMsgWait(true);
            GameMsg_C2S_Sprite_LevelUp msg = new GameMsg_C2S_Sprite_LevelUp();
            msg.m_strSpriteID = spiritID;

            // Items with a count of 0 are left out of the request.
            foreach (KeyValuePair<uint, uint> pair in dic)
            {
                if (pair.Value != 0)
                {
                    RewardItemElem elem = new RewardItemElem();
                    elem.m_nItemID = pair.Key;
                    elem.m_nCount = pair.Value;
                    msg.m_listItem.Add(elem);
                }
            }
            AppInterface.ClientHandle.SendMsgSpriteLevelUp(msg, OnLevelUpResHandle);
        }

        void OnLevelUpResHandle(GameMsg_S2C_Sprite_LevelUpRes msg)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (msg.m_nRes == 0)
            {
                Messenger.Broadcast(Str_OnSpiritLevelUpSucceed);
            }
            else
            {
                Messenger<uint>.Broadcast(Str_OnSpiritLevelUpFail, msg.m_nRes);
            }
        }

        /// <summary>
        /// Remembers the spirit being evolved, since the reply reports only the consumed spirits; a
        /// second evolve before the reply overwrites it.
        /// </summary>
        string EvolveSpiritID = string.Empty;
        public void SendMsgEvolve(string spiritID, List<string> listChooseSpiritID)
        {
            EvolveSpiritID = spiritID;
            GameMsg_C2S_Sprite_Evolve msg = new GameMsg_C2S_Sprite_Evolve();
            msg.m_strSpriteID = spiritID;
            msg.m_listOtherSprites = listChooseSpiritID;
            AppInterface.ClientHandle.SendMsgSpriteEvolve(msg, OnEvolveResHandle);
        }

        void OnEvolveResHandle(GameMsg_S2C_Sprite_EvolveRes msg)
        {
            if (msg.m_nRes == 0)
            {
                // Consumed spirits listed in the reply leave both collections, and SpiritEvent
                // fires once for each.
                for (int i = 0; i < msg.m_listOtherSprites.Count; i++)
                {
                    if (ownerSpiritDic.ContainsKey(msg.m_listOtherSprites[i]))
                    {
                        allSpiritList.Remove(ownerSpiritDic[msg.m_listOtherSprites[i]]);
                        ownerSpiritDic.Remove(msg.m_listOtherSprites[i]);
                        SpiritEvent?.Invoke(false);
                    }
                }
                Messenger<string>.Broadcast(Str_OnSpiritEvolutionSucceed, EvolveSpiritID);
            }
            else
            {
                Messenger<uint>.Broadcast(Str_OnSpiritEvolutionFail, msg.m_nRes);
            }
        }

        public void SendMsgHatch(ESpriteHatchType hatchType, uint hatchEgg)
        {
            UIMessageMgr.ShowMsgWait(true);
            GameMsg_C2S_Sprite_Hatch msg = new GameMsg_C2S_Sprite_Hatch();
            msg.m_nHatchType = hatchType;
            msg.m_nHatchEgg = hatchEgg;
            AppInterface.ClientHandle.SendMsgSpriteHatch(msg, OnHatchResHandle);
        }

        void OnHatchResHandle(GameMsg_S2C_Sprite_HatchRes msg)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (msg.m_nRes == 0)
            {
                // Writes straight into m_mapHatchTimes, so the hatch info push must have set it
                // before a hatch succeeds.
                m_mapHatchTimes[msg.m_nHatchPoolID] = msg.m_nHatchTotalTimes;
            }
            Messenger<uint, List<ushort>>.Broadcast(Str_OnSpiritHatchRes, msg.m_nRes, msg.m_listHatchID);
        }

        ClientSpiritExchangeInfo exchangeInfo;
        public ClientSpiritExchangeInfo ExchangeInfo
        {
            get { return exchangeInfo; }
        }

        

        public void SendMsgGetExchangeList()
        {
            GameMsg_C2S_Sprite_GetExchangeList msg = new GameMsg_C2S_Sprite_GetExchangeList();
            AppInterface.ClientHandle.SendMsgSpriteGetExchangeList(msg);
        }


        void OnGetExchangeListResHandle(GameMsg_S2C_Sprite_GetExchangeListRes msg)
        {
            // Each reply builds a new exchange info, discarding the previous items and counts.
            exchangeInfo = new ClientSpiritExchangeInfo();
            exchangeInfo.alreadyRefreshCount = msg.m_nRefreshCount;
            exchangeInfo.freeRefreshCount = msg.m_nFreeRefreshCount;
            for (int i = 0; i < msg.m_listExchange.Count; i++)
            {
                exchangeInfo.listItems.Add(ClientSpiritExchangeItem.CreateExchangeItem(msg.m_listExchange[i]));
            }
            Messenger.Broadcast(Str_OnSpiritGetExchangeRes);
        }

        public void SendMsgExchangeRefresh()
        {
            GameMsg_C2S_Sprite_ExchangeRefresh msg = new GameMsg_C2S_Sprite_ExchangeRefresh();
            AppInterface.ClientHandle.SendMsgSpriteExchangeRefresh(msg, OnExchangeRefreshResHandle);
        }

        void OnExchangeRefreshResHandle(GameMsg_S2C_Sprite_ExchangeRefreshRes msg)
        {
            Messenger<uint>.Broadcast(Str_OnSpiritExchangeRefreshRes, msg.m_nRes);
        }

        public void SendMsgExchangeUnlock(ushort exchangeID)
        {
            GameMsg_C2S_Sprite_ExchangeUnlock msg = new GameMsg_C2S_Sprite_ExchangeUnlock();
            msg.m_nExchangeID = exchangeID;
            AppInterface.ClientHandle.SendMsgSpriteExchangeUnlock(msg, OnExchangeUnlockResHandle);
        }

        void OnExchangeUnlockResHandle(GameMsg_S2C_Sprite_ExchangeUnlockRes msg)
        {
            // Unlocks the item locally only when the list is loaded; the event fires either way.
            if (msg.m_nRes == 0 && exchangeInfo != null)
            {
                exchangeInfo.UnlockItem(msg.m_nExchangeID);
            }
            Messenger<uint, ushort>.Broadcast(Str_OnSpiritExchangeUnlockRes, msg.m_nRes, msg.m_nExchangeID);
        }

        public void SendMsgExchange(ushort exchangeID)
        {
            UIMessageMgr.ShowMsgWait(true);
            GameMsg_C2S_Sprite_Exchange msg = new GameMsg_C2S_Sprite_Exchange();
            msg.m_nExchangeID = exchangeID;
            AppInterface.ClientHandle.SendMsgSpriteExchange(msg, OnExchangeResHandle);
        }

        void OnExchangeResHandle(GameMsg_S2C_Sprite_ExchangeRes msg)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (msg.m_nRes == 0)
            {
                if (exchangeInfo != null)
                {
                    exchangeInfo.SetItemVaild(msg.m_nExchangeID);
                }
                // Only the first reward of the reply is broadcast, so the reply is expected to
                // carry at least one.
                Messenger<uint, ushort, RewardItemElem>.Broadcast(Str_OnSpiritExchangeRes, msg.m_nRes, msg.m_nExchangeID, msg.rewards[0]);
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msg.m_nRes.ToString()));
            }
        }

        public void SendMsgGetMagicArrayList()
        {
            GameMsg_C2S_Sprite_GetMagicArrayList msg = new GameMsg_C2S_Sprite_GetMagicArrayList();
            AppInterface.ClientHandle.SendMsgSpriteGetMagicArrayList(msg);
        }

        void OnGetMagicArrayListResHandle(GameMsg_S2C_Sprite_GetMagicArrayListRes msg)
        {
            listMagicArray.Clear();
            // The countdown is turned into an absolute server time so MagicArrayCD can count down
            // without more replies.
            magicArrayLaunchTime = ClientPlayer.Singleton.CurDtServerTime.AddSeconds(msg.m_nCountDown);
            for (int i = 0; i < msg.m_listSprites.Count; i++)
            {
                ClientSpiritMagicArrayData data = new ClientSpiritMagicArrayData();
                data.Pos = msg.m_listSprites[i].m_nPos;
                data.IsLocked = msg.m_listSprites[i].m_bLocked;
                data.SpiritSingleID = msg.m_listSprites[i].m_strSpriteID;
                listMagicArray.Add(data);
            }
            Messenger.Broadcast(Str_OnGetMagicArrayRes);
        }

        byte tempMagicArrayPos;
        public void SendMsgMagicArrayUnlock(byte pos)
        {
            GameMsg_C2S_Sprite_MagicArrayUnlock msg = new GameMsg_C2S_Sprite_MagicArrayUnlock();
            msg.m_nPos = pos;
            // Remembers the slot position for the reply, which carries only a result code.
            tempMagicArrayPos = pos;
            AppInterface.ClientHandle.SendMsgSpriteMagicArrayUnlock(msg, OnMagicArrayUnlockResHandle);
        }

        void OnMagicArrayUnlockResHandle(GameMsg_S2C_Sprite_MagicArrayUnlockRes msg)
        {
            if (msg.m_nRes == 0)
            {
                for (int i = 0; i < listMagicArray.Count; i++)
                {
                    if (listMagicArray[i].Pos == tempMagicArrayPos)
                    {
                        // The slot matching the remembered position is unlocked; other slots stay
                        // as they are.
                        listMagicArray[i].IsLocked = false;
                        break;
                    }
                }
            }
            Messenger<uint>.Broadcast(Str_OnMagicArrayUnlockRes, msg.m_nRes);
        }

        byte tempReplacePos;
        string tempReplaceID = string.Empty;
        public void SendMsgMagicArrayReplace(byte pos, string spiritID)
        {
            // Remembers the position and spirit for the reply, which carries only a result code.
            tempReplacePos = pos;
            tempReplaceID = spiritID;
            GameMsg_C2S_Sprite_MagicArrayReplace msg = new GameMsg_C2S_Sprite_MagicArrayReplace();
            msg.m_nPos = pos;
            msg.m_strReplaceID = spiritID;
            AppInterface.ClientHandle.SendMsgSpriteMagicArrayReplace(msg, OnMagicArrayReplaceResHandle);
        }

        void OnMagicArrayReplaceResHandle(GameMsg_S2C_Sprite_MagicArrayReplaceRes msg)
        {
            if (msg.m_nRes == 0)
            {
                for (int i = 0; i < listMagicArray.Count; i++)
                {
                    if (listMagicArray[i].Pos == tempReplacePos)
                    {
                        listMagicArray[i].SpiritSingleID = tempReplaceID;
                        break;
                    }
                }
            }
            Messenger<uint>.Broadcast(Str_OnMagicArrayReplacePosRes, msg.m_nRes);
        }

        public void SendMsgMagicArraySpeedUp(short reduceTime)
        {
            GameMsg_C2S_Sprite_MagicArraySpeedUp msg = new GameMsg_C2S_Sprite_MagicArraySpeedUp();
            msg.m_nReduceTime = reduceTime;
            AppInterface.ClientHandle.SendMsgSpriteMagicArraySpeedUp(msg, OnMagicArraySpeedUpResHandle);
        }

        void OnMagicArraySpeedUpResHandle(GameMsg_S2C_Sprite_MagicArraySpeedUpRes msg)
        {
            if (msg.m_nRes == 0)
            {
                // A successful speed-up resets the launch time from the new countdown.
                magicArrayLaunchTime = ClientPlayer.Singleton.CurDtServerTime.AddSeconds(msg.m_nCountDown);
            }
            Messenger<uint>.Broadcast(Str_OnMagicArraySpeedUpRes, msg.m_nRes);
        }

        public void SendMsgMagicArrayReceive()
        {
            GameMsg_C2S_Sprite_MagicArrayReceive msg = new GameMsg_C2S_Sprite_MagicArrayReceive();
            AppInterface.ClientHandle.SendMsgSpriteMagicArrayReceive(msg, OnMagicArrayReceiveResHandle);
        }

        void OnMagicArrayReceiveResHandle(GameMsg_S2C_Sprite_MagicArrayReceiveRes msg)
        {
            if (msg.m_nRes == 0)
            {
                magicArrayLaunchTime = ClientPlayer.Singleton.CurDtServerTime.AddSeconds(msg.m_nCountDown);
            }
            Messenger<uint, List<ushort>>.Broadcast(Str_OnMagicArrayLaunchRes, msg.m_nRes, msg.m_listMagicID);
        }

        public void SendMsgSpiritCatch(ushort point, byte area)
        {
            // Starts a new catch with the test counter at zero.
            DoTestCount = 0;
            GameMsg_C2S_Sprite_Catch msg = new GameMsg_C2S_Sprite_Catch();
            msg.m_nPoint = point;
            msg.m_nAreaID = area;
            AppInterface.ClientHandle.SendMsgSpriteCatch(msg, OnSpriteCatchRes);
        }

        void OnSpriteCatchRes(GameMsg_S2C_Sprite_CatchRes res)
        {
            Messenger<uint>.Broadcast(Str_OnSpriteCatchRes, res.m_nRes);
        }

        public void SendMsgDoSlotMachine()
        {
            GameMsg_C2S_Sprite_DoSlotMachine msg = new GameMsg_C2S_Sprite_DoSlotMachine();
            AppInterface.ClientHandle.SendMsgSpriteDoSlotMachine(msg, OnDoSlotMachineRes);
        }

        void OnDoSlotMachineRes(GameMsg_S2C_Sprite_DoSlotMachineRes res)
        {
            Messenger<GameMsg_S2C_Sprite_DoSlotMachineRes>.Broadcast(Str_DoSlotMachineRes, res);
        }

        public void SendMsgDoSportsMeeting()
        {
            GameMsg_C2S_Sprite_DoSportsMeeting msg = new GameMsg_C2S_Sprite_DoSportsMeeting();
            AppInterface.ClientHandle.SendMsgSpriteDoSportsMeeting(msg, OnDoSportsMeetingRes);
        }

        void OnDoSportsMeetingRes(GameMsg_S2C_Sprite_DoSportsMeetingRes res)
        {
            Messenger<GameMsg_S2C_Sprite_DoSportsMeetingRes>.Broadcast(Str_DoSportsMeetingRes, res);
        }

        public void SendMsgSportsBetting(byte times)
        {
            GameMsg_C2S_Sprite_SportsBetting msg = new GameMsg_C2S_Sprite_SportsBetting();
            msg.m_nBettingTimes = times;
            AppInterface.ClientHandle.SendMsgSpriteSportsBetting(msg, OnSportsBettingRes);
        }

        void OnSportsBettingRes(GameMsg_S2C_Sprite_SportsBettingRes res)
        {
            Messenger<GameMsg_S2C_Sprite_SportsBettingRes>.Broadcast(Str_SpiritSportsBettingRes, res);
        }

        public void SendMsgDoTest()
        {
            GameMsg_C2S_Sprite_DoTest msg = new GameMsg_C2S_Sprite_DoTest();
            AppInterface.ClientHandle.SendMsgSpriteDoTest(msg, OnDoTestRes);
        }

        void OnDoTestRes(GameMsg_S2C_Sprite_DoTestRes res)
        {
            // Each test reply increments the counter and stores its score, combo, perfect count
            // and tries left for later reads.
            DoTestCount++;
            TargetOrdealScore = res.m_nScore;
            TargetOrdealCombo = res.m_nCombo;
            TargetOrdealPerfect = res.m_nPerfect;
            LeftOrdealCount = res.m_nLeftCount;
            Messenger<GameMsg_S2C_Sprite_DoTestRes>.Broadcast(Str_DoTestRes, res);
        }

        /// <summary>
        /// 请求回应时光试验结果
        /// </summary>
        public void SendMsgDoNewTest(GameMsg_C2S_Sprite_NewDoTest msg)
        {
            UIMessageMgr.ShowMsgWait(true);
            AppInterface.ClientHandle.SendMsgSpiritDoNewTest(msg, OnSendMsgDoNewTestRes);
        }

        void OnSendMsgDoNewTestRes(GameMsg_S2C_Sprite_NewDoTestRes res)
        {
            // The new-test reply updates only the counter and the tries left.
            DoTestCount++;
            LeftOrdealCount = res.m_nLeftCount;
            UIMessageMgr.ShowMsgWait(false);
            Messenger<GameMsg_S2C_Sprite_NewDoTestRes>.Broadcast(Str_NewDoTestRes, res);
        }

        public void SendMsgDestinyRandom()
        {
            GameMsg_C2S_Sprite_DestinyRandom msg = new GameMsg_C2S_Sprite_DestinyRandom();
            AppInterface.ClientHandle.SendMsgSpriteDestinyRandom(msg, OnDestinyRandomRes);
        }

        void OnDestinyRandomRes(GameMsg_S2C_Sprite_DestinyRandomRes res)
        {
            Messenger<GameMsg_S2C_Sprite_DestinyRandomRes>.Broadcast(Str_DoDestinyRandomRes, res);
        }

        public void SendMsgOpenDestinyBox()
        {
            GameMsg_C2S_Sprite_DestinyOpenBox msg = new GameMsg_C2S_Sprite_DestinyOpenBox();
            AppInterface.ClientHandle.SendMsgSpriteDestinyOpenBox(msg, OnOpenDestinyBoxRes);
        }

        void OnOpenDestinyBoxRes(GameMsg_S2C_Sprite_DestinyOpenBoxRes res)
        {
            Messenger<GameMsg_S2C_Sprite_DestinyOpenBoxRes>.Broadcast(Str_OpenDestinyBoxRes, res);
        }

        public void SendMsgChallengeWitch()
        {
            GameMsg_C2S_Sprite_ChallengeWitch msg = new GameMsg_C2S_Sprite_ChallengeWitch();
            AppInterface.ClientHandle.SendMsgSpriteChallengeWitch(msg, OnChallengeWitchRes);
        }

        void OnChallengeWitchRes(GameMsg_S2C_Sprite_ChallengeWitchRes res)
        {
            // Stores the challenges left before forwarding the reply.
            LeftChallengeWitchCount = res.m_nLeftCount;
            Messenger<GameMsg_S2C_Sprite_ChallengeWitchRes>.Broadcast(Str_OnChallengeWitchRes, res);
        }

        public void SendMsgChallengeWitchResult(bool isWin)
        {
            GameMsg_C2S_Sprite_ChallengeWitchResult msg = new GameMsg_C2S_Sprite_ChallengeWitchResult();
            msg.m_bWin = isWin;
            AppInterface.ClientHandle.SendMsgSpriteChallengeWitchResult(msg);
        }

        public void SendMsgDoNewTestOpenBox(ECatchSpriteNewDoTestType t)
        {
            GameMsg_C2S_Sprite_NewDoTestOpenBox msg = new GameMsg_C2S_Sprite_NewDoTestOpenBox();
            msg.m_nTestType = (byte)t;
            AppInterface.ClientHandle.SendMsgDoNewTestOpenBox(msg);
        }

        void OnSendMsgDoNewTestOpenBoxRes(GameMsg_S2C_Sprite_NewDoTestOpenBoxRes res)
        {
            Messenger<GameMsg_S2C_Sprite_NewDoTestOpenBoxRes>.Broadcast(Str_DoNewTestOpenBox, res);
        }

        public void SendMsgEndCatching()
        {
            GameMsg_C2S_Sprite_EndCatching msg = new GameMsg_C2S_Sprite_EndCatching();
            AppInterface.ClientHandle.SendMsgSpriteEndCatching(msg);
        }


        #region 定点刷新

        void NotifyRoomSpiritDestroy(GameMsg_S2C_SyncSpriteDestroy ntf)
        {
            // Removes the destroyed points, raising a removal event for each, and drops an area
            // once it has no points left. Unknown areas and points are ignored.
            for (int i = 0; i < ntf.m_mapPoints.Count; i++) {
                SpiritStartPoint p = ntf.m_mapPoints[i];
                if (allPointForSpiritRefresh.ContainsKey(p.area)) {
                    Dictionary<ushort, ClientSpiritRefreshPoint> areaPointDir = allPointForSpiritRefresh[p.area];

                    if (areaPointDir.ContainsKey(p.point)) {
                        areaPointDir.Remove(p.point);
                        Messenger<int, int>.Broadcast(Str_OnRemoveSpriteCityPoint,p.area, p.point);
                    }

                    if (areaPointDir.Count == 0) {
                        allPointForSpiritRefresh.Remove(p.area);
                    }
                }
            }
        }

        /// <summary>
        /// Stores new spirits at their points, grouped by area. A point that already held a spirit
        /// first gets a removal event so its old view is cleared, then the new data is stored. At
        /// the end one event carries every refreshed area and point.
        /// </summary>
        void NotifySpriteRefreshPoint(GameMsg_S2C_SyncSpriteRefreshPoint ntf)
        {
            Dictionary<byte, List<ushort>> refreshDirForEvent = new Dictionary<byte, List<ushort>>();
            foreach (var item in ntf.m_mapPoints) {
                if (allPointForSpiritRefresh.ContainsKey(item.Key.area)) {
                    Dictionary<ushort, ClientSpiritRefreshPoint> areaPointDir = allPointForSpiritRefresh[item.Key.area];
                    if (areaPointDir.ContainsKey(item.Key.point)) {
                        Debug.Log("精灵重新生成了！Area:" + item.Key.area + "  Point:" + item.Key.point + "   NewSpiritID:" + item.Value.m_nSpriteID + "   OldSpiritID:" + areaPointDir[item.Key.point].SpiritID);
                        areaPointDir.Remove(item.Key.point); 
                        Messenger<int, int>.Broadcast(Str_OnRemoveSpriteCityPoint, item.Key.area, item.Key.point);
                    }
                    areaPointDir[item.Key.point] = ClientSpiritRefreshPoint.CreateData(item.Value,item.Key.point,item.Key.area,item.Value.m_nRoleID);
                }
                else {
                    //刷新Area
                    Dictionary<ushort, ClientSpiritRefreshPoint> pointDir = new Dictionary<ushort, ClientSpiritRefreshPoint>();
                    pointDir[item.Key.point] = ClientSpiritRefreshPoint.CreateData(item.Value, item.Key.point, item.Key.area, item.Value.m_nRoleID);

                    allPointForSpiritRefresh[item.Key.area] = pointDir;
                }

                if (refreshDirForEvent.ContainsKey(item.Key.area)) {
                    refreshDirForEvent[item.Key.area].Add(item.Key.point);
                }
                else {
                    List<ushort> pointList = new List<ushort>();
                    pointList.Add(item.Key.point);
                    refreshDirForEvent[item.Key.area] = pointList;

                }

            }

            Messenger<Dictionary<byte, List<ushort>>>.Broadcast(Str_OnRefreshSpriteNewPoint, refreshDirForEvent);
        }

        void NotifySpriteRefreshPointState(GameMsg_S2C_SyncSpriteRefreshPointState ntf)
        {
            // The catch effect is shown on the pushed player while the state is Fighting and
            // hidden for any other state.
            if (CityRoom != null)
            {
                RoomPlayer player = CityRoom.GetRoomPlayer(ntf.m_nRoleID);
                if (player != null)
                {
                    player.ShowCatchEffect(ntf.m_nState == ESpriteRefreshPointState.ESpriteRefreshPointState_Fighting);
                }
            }
            if (allPointForSpiritRefresh.ContainsKey(ntf.m_nArea)) {
                Dictionary<ushort, ClientSpiritRefreshPoint> pointDic = allPointForSpiritRefresh[ntf.m_nArea];
                if (pointDic.ContainsKey(ntf.m_nPoint)) {
                    
                    // The fighter id is recorded before the state branch, so even a point that is
                    // about to be removed had it set.
                    pointDic[ntf.m_nPoint].fightPlayerID = ntf.m_nRoleID;
                    //处于战斗状态
                    if (ntf.m_nState == ESpriteRefreshPointState.ESpriteRefreshPointState_Fighting) {
                        pointDic[ntf.m_nPoint].IsFighting = true;
                    }
                        //直接销毁
                    else if(ntf.m_nState == ESpriteRefreshPointState.ESpriteRefreshPointState_Destroy) {
                        // On Destroy the point is removed before the event fires, so listeners no
                        // longer find it.
                        pointDic.Remove(ntf.m_nPoint);
                        Messenger<int,int>.Broadcast(Str_OnRemoveSpriteCityPoint, ntf.m_nArea, ntf.m_nPoint);
                    }
                    //离开战斗状态
                    else {
                        pointDic[ntf.m_nPoint].IsFighting = false;
                    }
                }
            }
        }

        public void SendJumpArea(GameMsg_C2S_Sprite_ChangeArea msg)
        {
            // Fire-and-forget; the area change result arrives through the push registered as
            // OnUpdatePlayerChangeArea.
            AppInterface.ClientHandle.SendMsgSpriteChangeArea(msg);
        }

        void OnUpdatePlayerChangeArea(GameMsg_S2C_Sprite_ChangeAreaRes res)
        {
            Messenger<GameMsg_S2C_Sprite_ChangeAreaRes>.Broadcast(Str_OnUpdatePlayerChangeArea, res);
        }

        public void SendMsgUseSpiritSkill(bool isUsed, eSpiritSkillType skillType)
        {
            // Only with a leading spirit. Local movement is stopped before the skill request is
            // sent.
            if (curLeadingSpirit != null)
            {
                Messenger.Broadcast("RoomSelfPlayerStopMove");
                GameMsg_C2S_Sprite_UseStarSkill msg = new GameMsg_C2S_Sprite_UseStarSkill();
                msg.m_nUsingStarSkill = (byte)skillType;
                AppInterface.ClientHandle.SendMsgSpriteUseStarSkill(msg, OnUseStarSkillRes);
            }
        }

        void OnUseStarSkillRes(GameMsg_S2C_Sprite_UseStarSkillRes res)
        {
            if (res.m_nRes == 0)
            {
                if (curLeadingSpirit != null)
                {
                    // The previous skill type is read before the new one is set, so listeners get
                    // both.
                    eSpiritSkillType oldUseType = curLeadingSpirit.GetUsedSkillType();
                    curLeadingSpirit.SetUseSkill((eSpiritSkillType)res.m_nUsingStarSkill);
                    Messenger<eSpiritSkillType, eSpiritSkillType>.Broadcast(Str_OnSelfUseSpiritSkill, oldUseType, curLeadingSpirit.GetUsedSkillType());
                }
            }
        }
        #endregion

        public bool AnyArrayDeploymentCanStart()
        {
            // True when some slot holds a spirit and the countdown has reached zero or gone below
            // it.
            return MagicArrayIsValid() && MagicArrayCD() <= 0;
        }

        public bool CanSummonAnySpirit()
        {
            Item_t_spirit tempConfig = null;
            for (int i = 0, length = AllSpiritChipsID.Count; i < length; i++)
            {
                tempConfig = Config_t_spirit.Singleton.GetConfigById(CSingleton<ClientSpirit>.Singleton.AllSpiritChipsID[i]);
                // True as soon as any spirit's held chips meet its f_ConsumeNum.
                if (ClientItem.Singleton.GetItemAllCount(tempConfig.f_SpiritChipID) >= tempConfig.f_ConsumeNum)
                    return true;
            }
            return false;
        }

        public bool CanEvolutionAnySpirit()
        {
            for (int i = 0, length = allSpiritList.Count; i < length; i++)
            {
                // True as soon as LittleRedPointHelper allows evolving any owned spirit.
                if (LittleRedPointHelper.CanEvolveSpirit(allSpiritList[i]))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 可以进行精灵培养 包括召唤/进化
        /// </summary>
        /// <returns></returns>
        public bool ShowRedPoint_Spirit()
        {
            return CanSummonAnySpirit() || CanEvolutionAnySpirit();
        }

        void OnCreateRoleSuccess()
        {
            SendMsgGetMagicArrayList();
        }

        public void ClearIsSpiritNewInfo()
        {
            // Clears the new flag on every owned spirit. Both collections are walked, though they
            // are filled together.
            foreach (var item in ownerSpiritDic)
            {
                if (item.Value.isNewSpirit)
                {
                    item.Value.isNewSpirit = false;
                }
            }
            foreach (var item in allSpiritList)
            {
                if (item.isNewSpirit)
                {
                    item.isNewSpirit = false;
                }
            }
        }

        public uint GetFirstOpenShopID()
        {
            // Returns the first shop in config order whose begin and end dates strictly contain
            // server now, or 0 when none do. The dates are parsed by Convert.ToDateTime with the
            // current culture.
            for (int i = 0; i < Config_t_spirit_shop_constant.Singleton.Array.Length; i++)
            {
                DateTime openTime = Convert.ToDateTime(Config_t_spirit_shop_constant.Singleton.Array[i].f_BeginDate);
                DateTime endTime = Convert.ToDateTime(Config_t_spirit_shop_constant.Singleton.Array[i].f_EndDate);
                DateTime curTime = ClientPlayer.Singleton.CurDtServerTime;
                if(curTime > openTime && curTime < endTime)
                {
                    return Config_t_spirit_shop_constant.Singleton.Array[i].f_ShopID;
                }
            }
            return 0u;
        }

        public bool CurShopIsOpen(uint shopId)
        {
            // Uses the first config row with this shop id. The shop is open only strictly between
            // its begin and end dates.
            Item_t_spirit_shop_constant config = Config_t_spirit_shop_constant.Singleton.Array.FirstOrDefault(c => c.f_ShopID == shopId);
            DateTime openTime = Convert.ToDateTime(config.f_BeginDate);
            DateTime endTime = Convert.ToDateTime(config.f_EndDate);
            DateTime curTime = ClientPlayer.Singleton.CurDtServerTime;
            if (curTime > openTime && curTime < endTime)
            {
                return true;
            }
            return false;
        }

        public void SendMsgGetSpriteShopExchangeInfo()
        {
            GameMsg_C2S_GetSpriteShopExchangeInfo msg = new GameMsg_C2S_GetSpriteShopExchangeInfo();
            AppInterface.ClientHandle.Send_GetSpriteShopExchangeInfo(msg, OnGetSpriteShopExchangeInfoRes);
        }

        void OnGetSpriteShopExchangeInfoRes(GameMsg_S2C_GetSpriteShopExchangeInfoRes msg)
        {
            // Replaces the whole exchange dictionary with the server's.
            m_listSpiritExchange = msg.m_listExchange;
        }

        public void SendSpriteShopExchangeItem(uint ExchangeID, uint ExchangeNum)
        {
            UIMessageMgr.ShowMsgWait(true);
            GameMsg_C2S_SpriteShopExchangeItem msg = new GameMsg_C2S_SpriteShopExchangeItem();
            msg.m_nExchangeID = ExchangeID;
            msg.m_nExchangeNum = ExchangeNum;
            AppInterface.ClientHandle.Send_SpriteShopExchangeItem(msg, OnGetSpriteShopExchangeItemRes);
        }

        void OnGetSpriteShopExchangeItemRes(GameMsg_S2C_SpriteShopExchangeItemRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode == 0)
            {
                TuanZiShopExchangeInfo data = new TuanZiShopExchangeInfo();
                data.m_nType = res.m_nType;
                // Type 1 stores the count as total times and type 2 as weekly times. The entry is
                // replaced by a new object that holds only that one counter.
                if (res.m_nType == 1)
                {
                    data.m_nTotalTimes = res.m_nTimes;
                }
                if (res.m_nType == 2)
                {
                    data.m_nWeekTimes = res.m_nTimes;
                }
                data.m_nExchangeID = res.m_nExchangeID;
                m_listSpiritExchange[data.m_nExchangeID] = data;
                // Raises the crystal source refresh event before forwarding the reply.
                Messenger.Broadcast("Str_OnRefreshCrystalSource");
                Messenger<GameMsg_S2C_SpriteShopExchangeItemRes>.Broadcast(Str_SpiritNewShopExchangeItemRes, res);
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
            }
        }
    }
}
