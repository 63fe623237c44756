/*
 * Holds the signed-in player's role state on the client and keeps it in step with the game server.
 * RegisterMessage hooks the server push handlers and loads config limits. CreateRoleSucceedHandle
 * then builds RoleInfo from the role packet. After that, attribute pushes, request/response pairs
 * and beautify syncs update the state, and each change is announced through Messenger broadcasts
 * named by the string constants. Most Send methods show the wait spinner and their response
 * handler hides it. Other players' info is cached for 60 seconds, and a per-role file records
 * which clothes have already played their enter animation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using static Common.AppInterface;
using JallaRa.Network.Utility;
using JallaRa;
using Analysis;
using Modules.UI;
using UnityEngine;
using Modules;
using System.Text;
using System.IO;
using System.Linq;
using Common;
using UnityEngine.Events;
using Common.Messenger;
using SimpleJSON;
using System.Globalization;

namespace ClientData
{
    /// <summary>
    /// Reached through CSingleton&lt;ClientPlayer&gt;.Singleton. Most members read m_RoleInfo
    /// without a null check, so they assume CreateRoleSucceedHandle has already run for the current
    /// role.
    /// </summary>
    public class ClientPlayer : CSingleton<ClientPlayer> ,IClentDataProcesser
    {
        /// <summary>
        /// Messenger event names. A listener must subscribe with the same string and the same
        /// generic argument types that the matching Broadcast call below passes.
        /// </summary>
        public const string Str_OnCreateRoleSucHandle = "OnCreateRoleSuc";
        public const string Str_OnCreateRoleFailedHandle = "OnCreateRoleFailed";

        public const string Str_OnRequireCreateRoleHandle = "OnRequireCreateRole";
        public const string Str_OnRefreshGoldHandle = "OnRefreshGold";
        public const string Str_OnRefreshCourtyardHandle = "OnRefreshCourtyard";
        public const string Str_OnRefreshGemHandle = "OnRefreshGem";
        public const string Str_OnRefreshPtHandle = "OnRefreshPt";
        public const string Str_OnRefreshIllustrationHandle = "Str_OnRefreshIllustrationHandle";
        public const string Str_OnRefreshLevelHandle = "OnRefreshLevel";
        public const string Str_OnRefreshVipLevelHandle = "OnRefreshVipLevel";
        public const string Str_OnRefreshExpHandle = "OnRefreshExp";
        public const string Str_OnRefreshAptHandle = "OnRefreshApt";
        public const string Str_OnRefreshIntegral = "OnRefreshIntegral";
        public const string Str_OnRefreshGorgeousHandle = "OnRefreshGorgeous";
        public const string Str_OnRefreshNewFuncHandle = "OnRefreshNewFuncHandle";

        public const string Str_OnRefreshOtherNameHandle = "OnRefreshOtherName";
        public const string Str_OnRefreshOtherLevelHandle = "OnRefreshOtherLevel";
        public const string Str_OnRefreshOtherVipLevelHandle = "OnRefreshOtherVipLevel";

        public const string str_ChangeSignatureResHandle = "ChangeSignatureResHandle";
        public const string str_ChangeBirthdayResHandle = "ChangeBirthdayResHandle";
        public const string str_ChangeNickNameResHandle = "ChangeNickNameResHandle";
        public const string str_ChangeInfoRes = "ChangeInfoRes";
        public const string Str_OnGetOtherPlayerInfoHandle = "GetOtherRoleInfo";
        public const string Str_OnPurshaseShopItemResHandle = "PurshaseShopItemRes";

        public const string Str_OnBuyDecorateResHandle = "OnBuyDecorateResHandle";
        public const string Str_OnUseDecorateResHandle = "OnUseDecorateResHandle";
        public const string Str_OnActivatedFlightItemSuc = "OnActivatedFlightItemSuc";
        public const string Str_OnRefreshIdolEnergyHandle = "Str_OnRefreshIdolEnergyHandle";
     
        public const string Str_OnActivatedGALSAVANNoteSkinRes = "Str_OnActivatedGALSAVANNoteSkinRes";

        public const string Str_OnChangeMoodSuc = "OnChangeMoodSuc";
        public const string Str_OnChangeHeadFrameSuc = "OnChangeHeadFrameSuc";
        public const string Str_OnBeautifyExchangeSuc = "OnBeautifyExchangeSuc";
        public const string Str_OnChangeThemeSuc = "OnChangeThemeSuc";
        public const string Str_OnChangeBgSuc = "OnChangeBgSuc";

        public const string Str_OnSetHorseCardIDSuc = "OnSetHorseCardIDSuc";
        public const string Str_ClothAwakenEnd = "OnClothAwakenEnd";


        public bool IsShowingLevelUpTips = false;
        public static int NickNameLengthLimit = 12;

        public const string Str_OnGetPlayerInfoHandle = "Str_OnGetPlayerInfoHandle";

        public const string Str_OnGetAccountBindingRewardSuccessfullyRes = "Str_OnGetAccountBindingSuccessfullyRes";
        public const string Str_OnGAccountBindingSuccessRes = "Str_OnGAccountBindingSuccessRes";

        /// <summary>
        /// Per-role preference keys built from server and role IDs in CreateRoleSucceedHandle, and
        /// only while they are empty. RemoveMessage resets checkInStatusKey but leaves
        /// newFlashStatusKey as it is.
        /// </summary>
        public string newFlashStatusKey = "";
        public string checkInStatusKey = "";
        public bool IsFirstEnterWorldMap = true;

        /// <summary>
        /// Each level-up push appends the level before and after the change, so several level-ups
        /// between two reads are merged by OldLevel and NewLevel.
        /// </summary>
        public System.Collections.Generic.List<uint> listOldLevel = new System.Collections.Generic.List<uint>();
        public System.Collections.Generic.List<uint> listNewLevel = new System.Collections.Generic.List<uint>();
        public ushort OriginLevel { get; set; }
        public ushort NowLevel { get; set; }

        /// <summary>
        /// Static, so it is shared rather than held per instance. It is refilled from the
        /// PlayerInfo buffer on role creation and emptied by ClearData.
        /// </summary>
        private static System.Collections.Generic.List<Byte> activedNoteList = new System.Collections.Generic.List<Byte>();
        public static System.Collections.Generic.List<Byte> ActivedNoteList
        {
            get
            {
                return activedNoteList;
            }
        }
        /// <summary>
        /// Destructive read: returns the smallest recorded old level and then clears the list, so a
        /// second read gives 0. Example: pushes 5→6 and 6→7 leave [5,6], and reading gives 5.
        /// </summary>
        public uint OldLevel
        {
            get
            {
                uint minLevel = 0;
                if (listOldLevel.Count > 0)
                {
                    minLevel = listOldLevel[0];

                    for (int i = 0; i < listOldLevel.Count; i++)
                    {
                        if (listOldLevel[i] < minLevel)
                        {
                            minLevel = listOldLevel[i];
                        }
                    }
                }

                listOldLevel.Clear();
                return minLevel;
            }
        }
        /// <summary>
        /// Destructive read like OldLevel, but it returns the largest recorded level. For the
        /// pushes 5→6 and 6→7 the list is [6,7] and the result is 7; an empty list gives 0.
        /// </summary>
        public uint NewLevel
        {
            get
            {
                uint maxLevel = 0;
                if (listNewLevel.Count > 0)
                {
                    maxLevel = listNewLevel[0];

                    for (int i = 0; i < listNewLevel.Count; i++)
                    {
                        if (listNewLevel[i] > maxLevel)
                        {
                            maxLevel = listNewLevel[i];
                        }
                    }
                }

                listNewLevel.Clear();
                return maxLevel;
            }
        }

        public float DefaultWalkSpeed { get; private set; }
        public float DefaultRunSpeed { get; private set; }
        /// <summary>
        /// Parses with the invariant culture so the config text is read with '.' as the decimal
        /// separator on any device locale. A missing config entry or non-numeric text throws here.
        /// </summary>
        private void InitDefaultSpeed()
        {
            DefaultWalkSpeed = float.Parse(Config_t_system_config.Singleton.GetConfig(83).f_value, CultureInfo.InvariantCulture);
            DefaultRunSpeed = float.Parse(Config_t_system_config.Singleton.GetConfig(84).f_value, CultureInfo.InvariantCulture);
        }


        /// <summary>
        /// Cache of other players' info keyed by role ID. Entries carry the server time they were
        /// stored at and are treated as stale after 60 seconds by GetOtherPlayerInfo.
        /// </summary>
        public Dictionary<uint, OtherPlayerInfo> m_DicOtherPlayer = new Dictionary<uint, OtherPlayerInfo>();

        /// <summary>
        /// Action-point cap loaded in InitData. When a pushed action-point value reaches it, the
        /// recovery countdown is set to zero.
        /// </summary>
        private uint aPtUpperLimit;
        public uint AptUpperLimit
        {
            get { return aPtUpperLimit; }
        }

        private uint totalAptUpperLimit;
        public uint TotalAptUpperLimit
        {
            get { return totalAptUpperLimit; }
        }

        private RoleInfoData m_RoleInfo;
        public RoleInfoData RoleInfo
        {
            get { return m_RoleInfo; }
        }

        /// <summary>
        /// Holds only the functions the server listed as switched on, each mapped to true. An
        /// absent key means the function is off.
        /// </summary>
        private Dictionary<EFunctionSwitch, bool> m_functionSwitchDic = new Dictionary<EFunctionSwitch, bool>(new FunctionSwitchEnumComparer());

        /// <summary>
        /// Growth-line state: unclaimed IDs, claimed IDs, red-point IDs, and whether everything has
        /// been claimed. It is updated by the growth-line request callbacks and partly reset by
        /// ClearData.
        /// </summary>
        private List<uint> m_GrowthLineUnGetRewardFuncIds = new List<uint>();
        public List<uint> GrowthLineUnGetRewardFuncIds
        {
            get { return m_GrowthLineUnGetRewardFuncIds; }
        }
        private System.Collections.Generic.List<uint> m_GrowthLineGetRewardFuncIds = new System.Collections.Generic.List<uint>();
        public System.Collections.Generic.List<uint> GrowthLineGetRewardFuncIds
        {
            get { return m_GrowthLineGetRewardFuncIds; }
        }
        private System.Collections.Generic.List<uint> m_GrowthLineRedPoints = new System.Collections.Generic.List<uint>();
        public List<uint> GrowthLineRedPoints
        {
            get { return m_GrowthLineRedPoints; }
        }
        private  bool m_GrowthLineGetAll = false;
        public bool GrowthLineGetAll
        {
            get { return m_GrowthLineGetAll; }
        }

        private uint m_GrowthLineFuncId = 0;
        public uint GrowthLineFuncId
        {
            get { return m_GrowthLineFuncId; }
        }

        /// <summary>
        /// Value of Time.realtimeSinceStartup at the moment RoleInfo.ServermTime was last set.
        /// SavedServerTime adds the seconds passed since then.
        /// </summary>
        private float m_TimeSinceStartup;
        public Action isShowingAnim;

        /// <summary>
        /// Head-frame config rows loaded in InitData; beautify cards grouped by exchange ID; and
        /// the cloth list that isPlayEnterAinm inspects, which carries over between calls.
        /// </summary>
        private List<Item_t_Headframe> m_HeadframeList = new List<Item_t_Headframe>();
        private Dictionary<uint, ExchangeData> m_AllMerge = new Dictionary<uint, ExchangeData>();
        List<ClientItemData> itemList = new List<ClientItemData>();
        public bool IsPlayAnyway = false;

        /// <summary>
        /// Returns true only when the function is present in the switch table received at role
        /// creation.
        /// </summary>
        public bool isSystemOpen(EFunctionSwitch function)
        {
            return this.m_functionSwitchDic.ContainsKey(function) && this.m_functionSwitchDic[function];
        }

        /// <summary>
        /// Compares the balance in RoleInfo for the given mall currency. Min, Max and any unlisted
        /// value always report not enough.
        /// </summary>
        public bool CheckCurrencyEnough(MallCurrencyType type, uint count)
        {
            switch (type)
            {
                case MallCurrencyType.MallCurrencyType_Gem:
                    return m_RoleInfo.GemCount >= count;
                case MallCurrencyType.MallCurrencyType_Pt:
                    return m_RoleInfo.PtCount >= count;
                case MallCurrencyType.MallCurrencyType_Gold:
                    return m_RoleInfo.GoldCount >= count;
                case MallCurrencyType.MallCurrencyType_ActivePoint:
                    return this.m_RoleInfo.ActivePoint >= count;
                case MallCurrencyType.MallCurrencyTYpe_Courtyard:
                    return m_RoleInfo.HomeCoinCount >= count;
                case MallCurrencyType.Min:
                case MallCurrencyType.Max:
                default:
                    return false;
            }
        }

        /// <summary>
        /// Item IDs 1, 2 and 3 are checked against the gold, pt and gem balances, and 90 against
        /// the courtyard coin balance. ID 4 looks up the RedCrystal consume item and counts it in
        /// the inventory. Any other ID is counted as an inventory item.
        /// </summary>
        public bool CheckItemCurrencyEnough(uint itemID, uint count)
        {          
            if (itemID == 1)
            {
                return m_RoleInfo.GoldCount >= count;
            }
            else if (itemID == 2)
            {
                return m_RoleInfo.PtCount >= count;
            }
            else if (itemID == 3)
            {
                return m_RoleInfo.GemCount >= count;
            }
            else if (itemID == 4)
            {
                uint haveCount = ClientItem.Singleton.GetItemAllCount(Config_t_consume.Singleton.GetConsumeItemID(Config_t_consume.eConsumeItemType.RedCrystal));
                return haveCount >= count;
            }
            else if (itemID == 90) //庭院代币
            {
                return m_RoleInfo.HomeCoinCount >= count;
            }
            else
            {
                uint haveCount = ClientItem.Singleton.GetItemAllCount(itemID);
                return haveCount >= count;
            }
        }

        /// <summary>
        /// Only gem, gold and pt are handled. Every other consume type leaves bEnough false.
        /// </summary>
        public bool CheckCurrencyEnough(Config_t_consume.eConsumeItemType type, uint count)
        {
            bool bEnough = false;
            if (type == Config_t_consume.eConsumeItemType.Gem)
            {
                bEnough = m_RoleInfo.GemCount >= count;
            }
            else if (type == Config_t_consume.eConsumeItemType.Gold)
            {
                bEnough = m_RoleInfo.GoldCount >= count;
            }
            else if (type == Config_t_consume.eConsumeItemType.Pt)
            {
                bEnough = m_RoleInfo.PtCount >= count;
            }
            return bEnough;
        }

        /// <summary>
        /// 消耗Pyt和Gem货币从1：10 数量检测，costpt 消耗pt数，costGem 消耗Gem 数量
        /// </summary>
        /// <param name="needpt"></param>
        /// <param name="costpt"></param>
        /// <param name="costGem"></param>
        /// <returns></returns>
        public bool CheckPtAndGemIsEnough(uint needpt, out uint costpt, out uint costgem)
        {
            // The defaults mean "pay all in pt". If pt falls short, the shortfall is divided by 10
            // with integer division and paid in gems. Example: need 125 with 100 pt gives a
            // shortfall of 25, so costgem is 2 and costpt is 100.
            costpt = needpt;
            costgem = 0;
            if (m_RoleInfo.PtCount >= needpt)//如果pt数量足够
            {
                return true;
            }
            // The subtraction cannot wrap around here, because the early return has already ruled
            // out PtCount >= needpt.
            uint totalFour = (needpt - m_RoleInfo.PtCount) / 10;//Pt货币欠缺的数量
            if (m_RoleInfo.GemCount >= totalFour)//使用Gem支付
            {
                costpt = m_RoleInfo.PtCount;
                costgem = totalFour;
                return true;
            }
            else//钻石不够，两种货币都不够
            {
                return false;
            }
        }

        /// <summary>
        /// 消耗gold和Gem货币从1：100 数量检测，costgold 消耗pt数，costGem 消耗Gem 数量
        /// </summary>
        /// <param name="needgold"></param>
        /// <param name="costgold"></param>
        /// <param name="costgem"></param>
        /// <returns></returns>
        public bool CheckGoldAndGemIsEnough(uint needgold, out uint costGold, out uint costgem)
        {
            // Same scheme as the pt check, at 100 gold per gem. Example: need 1,250 with 1,000
            // gold gives a shortfall of 250, so costgem is 2 and costGold is 1,000. The check
            // fails only when gems are below that quotient.
            costGold = needgold;
            costgem = 0;
            if (m_RoleInfo.GoldCount >= needgold)//如果金钻数量足够
            {
                return true;
            }
            uint totalhundred = (needgold - m_RoleInfo.GoldCount) / 100;//金钻货币欠缺的数量
            if (m_RoleInfo.GemCount >= totalhundred)//使用钻石支付
            {
                costGold = m_RoleInfo.GoldCount;
                costgem = totalhundred;
                return true;
            }
            else//钻石不够，两种货币都不够
            {
                return false;
            }
        }
        /// <summary>
        /// Returns the RoleInfo balance for a mall currency, or 0 for Min, Max and any unlisted
        /// value.
        /// </summary>
        public uint GetCurrencyCount(MallCurrencyType type)
        {
            switch (type)
            {
                case MallCurrencyType.MallCurrencyType_Gem:
                    return m_RoleInfo.GemCount;
                case MallCurrencyType.MallCurrencyType_Pt:
                    return m_RoleInfo.PtCount;
                case MallCurrencyType.MallCurrencyType_Gold:
                    return m_RoleInfo.GoldCount;
                case MallCurrencyType.MallCurrencyType_ActivePoint:
                    return this.m_RoleInfo.ActivePoint;
                case MallCurrencyType.MallCurrencyTYpe_Courtyard:
                    return m_RoleInfo.HomeCoinCount;
                case MallCurrencyType.Min:
                case MallCurrencyType.Max:
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Item IDs 1, 2, 3 and 26 map to gold, pt, gem and active point. Every other ID is counted
        /// from the inventory through ClientItem.
        /// </summary>
        public uint GetCurrencyCount(uint itemId)
        {
            uint count = 0;
            switch (itemId)
            {
                case 1:
                    count = this.RoleInfo.GoldCount;
                    break;
                case 2:
                    count = this.RoleInfo.PtCount;
                    break;
                case 3:
                    count = this.RoleInfo.GemCount;
                    break;
                case 26:
                    count = this.RoleInfo.ActivePoint;
                    break;
                default:
                    count = CSingleton<ClientItem>.Singleton.GetItemAllCount(itemId);
                    break;
            }
            return count;
        }

        /// <summary>
        /// On a shortfall it opens the matching prompt and returns false. Gems open the quick-buy
        /// UI, gold shows an OK/Cancel box whose OK opens the gold purchase window, and pt and
        /// active point show an OK-only message. Courtyard coins have no prompt.
        /// </summary>
        public bool CheckCurrencyEnoughAndTurnBuy(MallCurrencyType type, uint price,bool isNewStyle = false, bool bShowMsgBoxHint = true)
        {

             // The gem info is filled in before the check for any currency type, and it is only
             // used by the gem branch.
             CurGemInfo info = new CurGemInfo();
            info.hasGemCount = CSingleton<ClientPlayer>.Singleton.RoleInfo.GemCount;
            info.needGemCount = price - CSingleton<ClientPlayer>.Singleton.RoleInfo.GemCount;

            if (!CheckCurrencyEnough(type, price))
            {
                // Without the hint flag a shortfall only answers false.
                if (!bShowMsgBoxHint)
                    return false;
                switch (type)
                {
                    case MallCurrencyType.MallCurrencyType_Gem:
                        {
                            if (isNewStyle)
                            {
                                UIManager.ShowUISync(UIFlag.ui_quick_buy, UIFlag.ui_rechrage_tips, UIFlag.none, false, info);
                            }
                            else
                            {  UIManager.ShowUISync(UIFlag.ui_quick_buy, UIFlag.ui_rechrage_tips, UIFlag.none, false,info);
                            }
                        }
                        break;
                    case MallCurrencyType.MallCurrencyType_Gold:
                        {
                            UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("All_GoldNotEnough"), () =>
                            {

                                UI_BuyGoldWnd.Create(UI_BuyGoldWnd.CurrencyType.Gold);
                            }, null);

                        }
                        break;
                    case MallCurrencyType.MallCurrencyType_Pt:
                        {
                            UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("MallReturn_5"), null, null);

                        }
                        break;
                    case MallCurrencyType.MallCurrencyType_ActivePoint:
                        {
                            UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("活跃点不足"), null, null);
                        }
                        break;
                    default:
                        break;
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Estimated current server time in seconds. Example: ServermTime is set to 1000 when the
        /// realtime clock reads 50.0; at 53.7 the floor of the 3.7 elapsed seconds is 3, so the
        /// value is 1003. It is 0 while no role exists.
        /// </summary>
        public int SavedServerTime
        {
            get
            {
                if (m_RoleInfo != null)
                {
                    int elapse = Mathf.FloorToInt(Time.realtimeSinceStartup - m_TimeSinceStartup);
                    return m_RoleInfo.ServermTime + elapse;
                }
                return 0;
            }
            // Stores the new server time and restarts the elapsed-time base together. Without a
            // role it does nothing.
            set
            {
                if (m_RoleInfo != null)
                {
                    m_RoleInfo.ServermTime = value;
                    m_TimeSinceStartup = Time.realtimeSinceStartup;
                }
            }
        }
        /// <summary>
        /// Turns the estimated server seconds into a DateTime through
        /// CommonFunc.ConvertIntDateTime.
        /// </summary>
        public DateTime CurDtServerTime
        {
            get
            {
                return CommonFunc.ConvertIntDateTime(SavedServerTime);
            }
        }
        /// <summary>
        /// The test is strict on both ends, so hours 7 through 17 count as daytime and hours 6 and
        /// 18 do not.
        /// </summary>
        public bool IsItDaytime()
        {
            if (CurDtServerTime.Hour > 6 && CurDtServerTime.Hour < 18)
            {
                return true;
            }
            return false;
        }
        public bool CanShowEnterAinm
        {
            get
            {
              
                return false;
            }
        }

        /// <summary>
        /// Must run before the server starts pushing role data, because the handlers are registered
        /// here. It also loads the action-point limits, head frames, merge groups and walk and run
        /// speeds from config.
        /// </summary>
        public void RegisterMessage()
        {
            ClientHandle.RegPushMsgPlayerCreateRoleRequest(PushMsgRequireCreateRoleHandle);
            ClientHandle.RegPushMsgPlayerCreateRoleSucceed(CreateRoleSucceedHandle);
            ClientHandle.RegPushMsgPurchaseShopInfo(OnPushMsgPurchaseShopInfo);
            ClientHandle.RegPushMsgRefreshAttrChange(OnPushMsgRefreshAttrChange);
            ClientHandle.FacebookSyncInfoHandler(OnPushMsgFacebookSyncInfo);
            ClientHandle.RegPushMsgSyncBeautifyInfo(OnPushMsgSyncBeautifyInfo);
            ClientHandle.RegPushMsgUnlockBeautify(OnPushMsgUnlockBeautify);
            ClientHandle.RegPushMsgUpdatePermission(OnPushMsgUpdatePermission);
            ClientHandle.RegNotifyNameEffectChange(OnRefreshNameEffect);
            InitData();
            InitDefaultSpeed();
        }      

        /// <summary>
        /// Saves the enter-animation list to disk only when one is loaded. It then resets the
        /// world-map and check-in flags and unregisters all player handlers.
        /// </summary>
        public void RemoveMessage()
        {
            if (m_dressedList != null)
            {
                WriteClothAnimFile();
            }
            IsFirstEnterWorldMap = true;
            checkInStatusKey = "";
            ClientHandle.RemoveAllPlayerRegisterMsg();
        }


        /// <summary>
        /// Resets per-role data, including RoleInfo, which becomes null. Members that read
        /// m_RoleInfo without a check will fail until the next role creation.
        /// </summary>
        public void ClearData()
        {
            m_DicOtherPlayer.Clear();
            aPtUpperLimit = 0;
            totalAptUpperLimit = 0;
            m_RoleInfo = null;
            m_TimeSinceStartup = 0.0f;
            if (dicShopInfo != null)
                dicShopInfo.Clear();
            activedNoteList.Clear();
            m_GrowthLineUnGetRewardFuncIds.Clear();
            m_GrowthLineGetRewardFuncIds.Clear();
            m_GrowthLineRedPoints.Clear();
            m_GrowthLineFuncId = 0;
        }

        /// <summary>
        /// The limits are parsed with uint.Parse, so a missing or non-numeric config value throws
        /// during RegisterMessage.
        /// </summary>
        private void InitData()
        {
            aPtUpperLimit = uint.Parse(Config_t_system_config.Singleton.GetConfig(24).f_value);
            totalAptUpperLimit = uint.Parse(Config_t_system_config.Singleton.GetConfig(25).f_value);
            m_HeadframeList = Config_t_Headframe.Singleton.HeadFrameList;
            AllMerge();
        }

        public void Update()
        {
        }

        /// <summary>
        /// Handles gem, pt and gold only. Any other mall currency returns false.
        /// </summary>
        public bool CheckIsEnoughCurrency(MallCurrencyType type, uint count)
        {
            if (type == MallCurrencyType.MallCurrencyType_Gem)
            {
                return m_RoleInfo.GemCount >= count;
            }
            else if (type == MallCurrencyType.MallCurrencyType_Pt)
            {
                return m_RoleInfo.PtCount >= count;
            }
            else if (type == MallCurrencyType.MallCurrencyType_Gold)
            {
                return m_RoleInfo.GoldCount >= count;
            }
            return false;
        }

        #region 创建角色

        /// <summary>
        /// The gender comes from the default-fashion config for the chosen model. If that lookup
        /// returns null, m_nSex stays at the message's default value. Failure comes back through
        /// CreateRoleFailHandle, and success through the pushed CreateRoleSucceedHandle.
        /// </summary>
        public void SendMsgCreateRole(string nickName, byte roleModelIndex)
        {
            ClientLogin.Singleton.IsDirectEnterGame = false;
            GameMsg_C2S_CreateRole msg = new GameMsg_C2S_CreateRole();
            Item_t_default_fashion fashionConfig = Config_t_default_fashion.Singleton.GetConfig(roleModelIndex);
            if (fashionConfig != null)
            {
                msg.m_nSex = (byte)fashionConfig.f_Gender;
            }

            // The new role is always created with a fixed birthday and an empty signature. They
            // can be changed later through SendMsgChangeBirthday and SendMsgChangeSignature.
            msg.m_strDay = "1";
            msg.m_strMon = "1";
            msg.m_strYear = "2000";
            msg.m_ModelIndex = roleModelIndex;
            msg.m_strName = nickName;
            msg.m_strSignature = "";
            ClientHandle.SendMsgPlayerReqCreateRole(msg, CreateRoleFailHandle);


            UIMessageMgr.ShowMsgWait(true);
            AnalysisManager.TrackCommonEvent(AnalysisEventType.CLICK_CREATE_ROLE);
        }
        /// <summary>
        /// Builds the role from the server packet. The Attribute buffer fills RoleInfo; PlayerInfo
        /// carries guide progress, fly items and notes; SystemSetting carries the function
        /// switches. Then photos are fetched, the novice guide may start, Str_OnCreateRoleSucHandle
        /// is broadcast and the spinner is hidden.
        /// </summary>
        private void CreateRoleSucceedHandle(GameMsg_S2C_CreateRoleSuc msg)
        {
            AnalysisManager.TrackCommonEvent(AnalysisEventType.LOGIN_SUCCESS);

            m_RoleInfo = new RoleInfoData();
            // Recorded before the attributes are read, so SavedServerTime counts elapsed time from
            // the arrival of this snapshot.
            m_TimeSinceStartup = Time.realtimeSinceStartup;
            m_RoleInfo.SerializeAttr(msg.GetPacketBuffer("Attribute"));

            // The reads below must follow the buffer layout exactly: a ushort guide count with
            // four bytes per entry, then a ushort fly-item count with a uint per item, then a
            // ushort note count with a byte per note.
            NetReadBuffer playerInfo = msg.GetPacketBuffer("PlayerInfo");
            bool finishNoviceGuide = false;
            List<NoviceGuide.Process> guideProcesses = null;
            if (playerInfo != null)
            { 
                guideProcesses = new List<NoviceGuide.Process>();
                int guideProcessCount = playerInfo.GetUShort();
                finishNoviceGuide = (guideProcessCount == 0);
                for (int i = 0; i < guideProcessCount; ++i)
                {
                    // The first byte of each guide entry is read only to move past it.
                    playerInfo.GetByte();
                    int actType = playerInfo.GetByte();
                    int actID = playerInfo.GetByte();
                    int actStep = playerInfo.GetByte();
                    // The guide counts as finished when no entries are sent, or when any entry has
                    // type, ID and step all equal to 1.
                    if(actType == 1 && actID == 1 && actStep == 1)
                        finishNoviceGuide = true;
                    guideProcesses.Add(new NoviceGuide.Process(actType, actID, actStep));
                }

                // Fly items are appended to activatedFlyItems without clearing it first; the note
                // list below is cleared before it is refilled.
                int flyItemCount = playerInfo.GetUShort();
                for(int index = 0; index < flyItemCount; ++index)
                {
                    activatedFlyItems.Add(playerInfo.GetUInt());
                }
                activedNoteList.Clear();
                int activedMsgCount = playerInfo.GetUShort();

                for (int index = 0; index < activedMsgCount; ++index)
                {
                    activedNoteList.Add(playerInfo.GetByte());
                }
            }
            else
            {
                Debug.LogError("No PlayerInfo data, novice guide cann't begin.");
            }

            Hashtable args = new Hashtable();
            args.Add("serverid", m_RoleInfo.SereverID);
            args.Add("playerid", m_RoleInfo.RoleID);

            // Asks the web server for the role's photo JSON. On success, data entries beyond
            // RoleInfo.PhotoItemCount are dropped, the head icon is loaded from the "headicon"
            // node, and then each photo slot is loaded.
            WebServer.instance.Post("photo", "downloadjson", args
                , (result) =>
                {
                    if (string.IsNullOrEmpty(result.error))
                    {
                        var node = SimpleJSON.JSON.Parse(result.text);
                        var dataNode = node["data"];
                        List<string> dataArray = new List<string>();
                        for (int i = 0; i < dataNode.Count; i++)
                        {
                            // Example: with PhotoItemCount 3 and five entries in "data", only the
                            // first three are kept in photoData.
                            if (i < m_RoleInfo.PhotoItemCount)
                            {
                                string value = dataNode[i].Value;
                                dataArray.Add(value);
                            }
                        }
                        m_RoleInfo.photoData = dataArray;

                        PhotoLoadHelp.instance
                  .LoadPhotoItemWithMd5(m_RoleInfo.SereverID,
                    m_RoleInfo.RoleID, 0, true, true, node["headicon"], (_data) =>
                    {
                        Messenger<PhotoItem>.Broadcast("OnHeadIconChange", _data);


                        // Slots are numbered from 1, because slot 0 is the head icon. Entries
                        // equal to "0" are skipped.
                        for (int i = 0; i < dataArray.Count; i++)
                        {
                            if (dataArray[i] != "0")
                            {
                                PhotoLoadHelp.instance.LoadPhotoItemWithMd5(m_RoleInfo.SereverID,
                          m_RoleInfo.RoleID, (uint)(i + 1), false, true, dataArray[i]);
                            }
                        }
                    });
                    }
                    else
                    {
                        // On a web error the head icon is still loaded, with "0" as its value, so
                        // OnHeadIconChange listeners are still notified.
                        PhotoLoadHelp.instance.LoadPhotoItemWithMd5(m_RoleInfo.SereverID,
                 m_RoleInfo.RoleID, 0, true, true, "0" , (_data) => {
                       Messenger<PhotoItem>.Broadcast("OnHeadIconChange", _data);

                   });
                    }

                }, false);

            {

                if (string.IsNullOrEmpty(newFlashStatusKey))
                {
                    newFlashStatusKey = string.Format("NewFlashStatus_{0}_{1}", RoleInfo.SereverID, RoleInfo.RoleID);
                    IsFirstEnterWorldMap = true;
                }

                if (string.IsNullOrEmpty(checkInStatusKey))
                {
                    checkInStatusKey = string.Format("CheckInStatus_{0}_{1}", RoleInfo.SereverID, RoleInfo.RoleID);
                    IsFirstEnterWorldMap = true;
                }
            }

            // Each byte in the buffer names one function to turn on. The table is cleared first,
            // so functions left out of this packet count as closed.
            NetReadBuffer systemSettingsBuffer = msg.GetPacketBuffer("SystemSetting");
            if(null != systemSettingsBuffer)
            {
                m_functionSwitchDic.Clear();
                int functionCount = systemSettingsBuffer.GetUShort();
                for (int i = 0; i < functionCount; ++i)
                {
                    EFunctionSwitch function = (EFunctionSwitch)systemSettingsBuffer.GetByte();
                    // Dictionary.Add throws if the same function byte appears twice in one packet.
                    m_functionSwitchDic.Add(function, true);
                }
            }
            // The guide starts only when PlayerInfo was present. The finished flag passed to
            // TryStart is true only when the guide switch is also on.
            if (null != playerInfo)
            {
                NoviceGuide.TryStart(guideProcesses, finishNoviceGuide && m_functionSwitchDic.ContainsKey(EFunctionSwitch.EFunctionSWitch_Guide));
            }

            Messenger.Broadcast(Str_OnCreateRoleSucHandle);
            // The track pool is parented to the main camera's parent transform, so a main camera
            // with a parent must exist at this point.
            CSingleton<RoomTrackPool>.Singleton.initTrackPool(UnityEngine.Camera.main.transform.parent);
            UIMessageMgr.ShowMsgWait(false);

          
        }
        /// <summary>
        /// The server's error string is broadcast to listeners and is also used as the message ID
        /// for the tip.
        /// </summary>
        private void CreateRoleFailHandle(GameMsg_S2C_CreateRoleFail msg)
        {
            Messenger<string>.Broadcast(Str_OnCreateRoleFailedHandle, msg.m_strError);
            UIMessageMgr.ShowMsgWait(false);
            UIMessageMgr.ShowMessageTipsById(msg.m_strError);
        }
        /// <summary>
        /// The server asks for a new role to be created; the wait spinner is cleared so the
        /// creation UI can take input.
        /// </summary>
        private void PushMsgRequireCreateRoleHandle(GameMsg_S2C_RequireCreateRole msg)
        {
            UIMessageMgr.ShowMsgWait(false);
            Messenger.Broadcast(Str_OnRequireCreateRoleHandle);
        }
        #endregion

        #region 更改个性签名

        public void SendMsgChangeSignature(GameMsg_C2S_ChangeSignature msg)
        {
            ClientHandle.SendMsgChangeSignature(msg, ChangeSignatureRes);
            UIMessageMgr.ShowMsgWait(true);
        }

        /// <summary>
        /// The new signature from the response is stored without checking a result code. Signature,
        /// birthday and city all broadcast the shared str_ChangeInfoRes event.
        /// </summary>
        private void ChangeSignatureRes(GameMsg_S2C_ChangeSignature msg)
        {
            m_RoleInfo.Signature = msg.m_str;
            Messenger.Broadcast(str_ChangeInfoRes);
            UIMessageMgr.ShowMsgWait(false);
        }

        #endregion

        #region 生日
        public void SendMsgChangeBirthday(GameMsg_C2S_ChangeBirthday msg)
        {
            ClientHandle.SendMsgChangeBirthday(msg, ChangeBirthdayHandle);
            UIMessageMgr.ShowMsgWait(true);
        }

        /// <summary>
        /// Constellation is taken from the server together with the birthday.
        /// </summary>
        private void ChangeBirthdayHandle(GameMsg_S2C_ChangeBirthdayRes msg)
        {
            m_RoleInfo.Birthday = msg.m_birthday;
            m_RoleInfo.Constellation = msg.m_constellation;
            Messenger.Broadcast(str_ChangeInfoRes);
            UIMessageMgr.ShowMsgWait(false);
        }
        #endregion

        #region 地点
        public void SendMsgChangeCity(GameMsg_C2S_ChangeRoleCity msg)
        {
            ClientHandle.SendMsgChangeCity(msg, ChangeCityRes);
            UIMessageMgr.ShowMsgWait(true);
        }

        private void ChangeCityRes(GameMsg_S2C_ChangeRoleCityRes msg)
        {
            m_RoleInfo.City = msg.m_str;
            Messenger.Broadcast(str_ChangeInfoRes);
            UIMessageMgr.ShowMsgWait(false);
        }
        #endregion

        #region 更改昵称

        /// <summary>
        /// The spinner is shown before the request is sent; OnPuskRefreshNickName hides it on both
        /// success and failure.
        /// </summary>
        public void SendMsgChangeNickName(string nickName, bool isCard)
        {
            UIMessageMgr.ShowMsgWait(true);
            GameMsg_C2S_ChangeRoleName msg = new GameMsg_C2S_ChangeRoleName();
            msg.m_strRoleName = nickName;
            msg.m_bUseCard = isCard;
            ClientHandle.SendMsgChangeRoleName(msg, OnPuskRefreshNickName);
        }

        /// <summary>
        /// Code 0 stores the new name and refreshes the top UI and the room display. Any other code
        /// is used as a localization key for the message box.
        /// </summary>
        private void OnPuskRefreshNickName(GameMsg_S2C_ChangeRoleNameRes msg)
        {
            string msgString = "";
            if (msg.m_nMsgCode == 0)
            {
                m_RoleInfo.RoleName = msg.m_strName;
                msgString = Localization.Get("CHANGEROLENAME_SUCCESS");
                Messenger.Broadcast(str_ChangeNickNameResHandle);
                Messenger.Broadcast("RefreshLocalPlayerTopUI");
                Messenger.Broadcast(ClientRoom.str_RefreshSelfPlayerInfoInRoom);
    
            }
            else
            {
                msgString = Localization.Get(msg.m_nMsgCode.ToString());
            }

            if (!string.IsNullOrEmpty(msgString))
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(msgString);
            }

            UIMessageMgr.ShowMsgWait(false);
        }

        #endregion

        #region 获取其他玩家信息。

        /// <summary>
        /// Returns cached info only while it is at most 60 seconds old by server time. Example:
        /// stored at 1000, it is returned at 1060 but not at 1061. A stale entry stays in the
        /// dictionary until a new response overwrites it.
        /// </summary>
        public OtherPlayerInfo GetOtherPlayerInfo(uint roleID)
        {
            if (m_DicOtherPlayer.ContainsKey(roleID))
            {
                if (SavedServerTime - m_DicOtherPlayer[roleID].InitTime > 60)//缓存时间60s
                {
                    return null;
                }
                return m_DicOtherPlayer[roleID];
            }
            return null;
        }

        public void ClearOtherPlayerInfoCache(uint roleID)
        {
            if (m_DicOtherPlayer.ContainsKey(roleID))
            {
                m_DicOtherPlayer.Remove(roleID);
            }
        }

        /// <summary>
        /// A cache hit broadcasts at once, before this method returns. A miss sends a request and
        /// broadcasts the same event later, so listeners should subscribe before calling.
        /// </summary>
        public void GetOtherPlayerInfoAsync(uint roleId)
        {
            OtherPlayerInfo tmpOtherPlayer = GetOtherPlayerInfo(roleId);
            if (tmpOtherPlayer != null)
            {
                Messenger<OtherPlayerInfo>.Broadcast(Str_OnGetOtherPlayerInfoHandle, tmpOtherPlayer);
            }
            else
            {
                SendMsgGetOtherPlayerInfo(roleId);
            }
        }

        private bool IsSendGetPlayerInfo;

        /// <summary>
        /// Role ID 0 is logged and nothing is sent, so no broadcast follows. The spinner is skipped
        /// while the loading window is up, but the response handler hides it in either case.
        /// </summary>
        private void SendMsgGetOtherPlayerInfo(uint roleID)
        {
            if (roleID == 0)
            {
                Debug.LogError("SendMsgGetOtherPlayerInfo Error: RoleID == 0");
                return;
            }

            //发送查询其他玩家信息，弹loading 
            if (!UI_LoadingWnd.isLoading)
            {
                UIMessageMgr.ShowMsgWait(true);
            }

            GameMsg_C2S_GetPlayerInfo msg = new GameMsg_C2S_GetPlayerInfo();
            msg.m_nRoleID = roleID;
            ClientHandle.GetOtherRoleInfo(msg, OnGetOtherPlayerResHandle);
        }

        /// <summary>
        /// The stored entry is stamped with the current server time, which starts its 60-second
        /// validity.
        /// </summary>
        private void OnGetOtherPlayerResHandle(GameMsg_S2C_GetPlayerInfoRes msg)
        {
            UIMessageMgr.ShowMsgWait(false);

            IsSendGetPlayerInfo = false;

            OtherPlayerInfo curInfo = new OtherPlayerInfo(msg.m_Info, SavedServerTime);
            m_DicOtherPlayer[curInfo.RoleID] = curInfo;
            Messenger<OtherPlayerInfo>.Broadcast(Str_OnGetOtherPlayerInfoHandle, curInfo);
        }

        #endregion
        /// <summary>
        /// Purchase counts per purchase ID, read by GetPurchaseShopBuyCount, which gives 0 for
        /// unknown IDs.
        /// </summary>
        Dictionary<uint, ushort> dicShopInfo = new Dictionary<uint, ushort>();

        public static string businessShopKey = "";
        public static bool IsFirstEnterBusinessShop = true;

        public ushort GetPurchaseShopBuyCount(uint id)
        {
            if (dicShopInfo.ContainsKey(id))
            {
                return dicShopInfo[id];
            }
            return 0;
        }

        /// <summary>
        /// The first push seeds one entry per purchase ID in the purchase-times config. Each push
        /// then sets every known ID to the pushed count, or to 0 when the push leaves it out.
        /// Pushed IDs that are not in the config are ignored.
        /// </summary>
        private void OnPushMsgPurchaseShopInfo(GameMsg_S2C_PurchaseShopInfo msg)
        {
            if (dicShopInfo.Count == 0)
            {
                var enumerator = Config_t_purchase_times.Singleton.configDic.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    dicShopInfo.Add(enumerator.Current.Key, 0);
                }
            }
            // The keys are copied first, so the dictionary is not written while its own key
            // collection is being enumerated.
            List<uint> keys = new List<uint>(dicShopInfo.Keys);
            for (int i = 0; i < keys.Count; i++)
            {
                if (msg.mapItem.ContainsKey(keys[i]))
                {
                    dicShopInfo[keys[i]] = msg.mapItem[keys[i]];
                }
                else
                {
                    dicShopInfo[keys[i]] = 0;
                }
            }
        }

        /// <summary>
        /// No spinner is shown for this request. The result code is broadcast as a byte through
        /// Str_OnPurshaseShopItemResHandle.
        /// </summary>
        public void SendMsgPurchaseShopInfo(uint purchaseID)
        {
            GameMsg_C2S_PurchaseShopItem msg = new GameMsg_C2S_PurchaseShopItem();
            msg.nPurchaseID = purchaseID;
            ClientHandle.SendMsgPurchaseShopItem(msg, OnPurchaseShopItemResHandle);
        }

        private void OnPurchaseShopItemResHandle(GameMsg_S2C_PurchaseShopItem msg)
        {
            Messenger<byte>.Broadcast(Str_OnPurshaseShopItemResHandle, msg.errorCode);
        }

        private void OnPushMsgFacebookSyncInfo(GameMsg_S2C_Facebook_SynInfo msg)
        {
            CSingleton<ClientFacebook>.Singleton.SetIsSharedToday(msg.m_bShare);
        }


        /// <summary>
        /// Role ID 0 or the player's own ID updates RoleInfo; any other ID only broadcasts name,
        /// level or VIP level changes for that role. It reads RoleInfo.RoleID, so a role must
        /// already exist.
        /// </summary>
        private void OnPushMsgRefreshAttrChange(GameMsg_S2C_RefreshAttrChange msg)
        {
            if (msg.roleID == 0 || msg.roleID == RoleInfo.RoleID)
            {
                for (EM_ENTITYL_ATTR item = EM_ENTITYL_ATTR.EM_ENTITYL_ATTR_ROLEID; item < EM_ENTITYL_ATTR.EM_ENTITYL_ATTR_NUMBER; item++)
                {
                    // bitArray is indexed by attribute enum value, and only entries equal to 1
                    // carry a new value in this message.
                    if (msg.bitArray[(int)item] != 1)
                    {
                        continue;
                    }


                    switch (item)
                    {
                        case EM_ENTITYL_ATTR.EM_ENTITYL_ATTR_ROLEID:
                            break;
                        case EM_ENTITYL_ATTR.EM_ENTITYL_ATTR_NAME:
                            break;
                        case EM_ENTITYL_ATTR.EM_ENTITYL_ATTR_HEADIMAGE:
                            break;
                        case EM_ENTITYL_ATTR.EM_ENTITYL_ATTR_GENDER:
                            break;
                        case EM_ENTITYL_ATTR.EM_ENTITYL_ATTR_LEVEL:
                            {
                                // The old and new levels are stored both in OriginLevel/NowLevel
                                // and in the level lists, so OldLevel/NewLevel can span several
                                // level-ups.
                                ushort oldLevel = m_RoleInfo.Level;
                                m_RoleInfo.Level = msg.level;

                                this.OriginLevel = oldLevel;
                                this.NowLevel = m_RoleInfo.Level;

                                listOldLevel.Add(oldLevel);
                                listNewLevel.Add(m_RoleInfo.Level);

                                Messenger<ushort, ushort>.Broadcast(ClientPlayer.Str_OnRefreshLevelHandle, oldLevel, m_RoleInfo.Level);


                                DraritoSDKSendUserInfo(GameConfig.Event_RoleUpgrade);

                                AnalysisManager.TrackCommonEvent(AnalysisEventType.LEVEL_UP);
                            }
                            break;
                        case EM_ENTITYL_ATTR.EM_ENTITYL_ATTR_EXP:
                            m_RoleInfo.Exp = msg.exp;
                            Messenger.Broadcast(Str_OnRefreshExpHandle);
                            break;
                        case EM_ENTITYL_ATTR.EM_ENTITYL_ATTR_GOLD:
                            m_RoleInfo.GoldCount = msg.gold;
                            Messenger.Broadcast(Str_OnRefreshGoldHandle);
                            break;
                        case EM_ENTITYL_ATTR.EM_ENTITYL_ATTR_PT:
                            m_RoleInfo.PtCount = msg.pt;
                            Messenger.Broadcast(Str_OnRefreshPtHandle);
                            break;
                        case EM_ENTITYL_ATTR.EM_ENTITYL_ATTR_GEM:
                            m_RoleInfo.GemCount = msg.gem;
                            Messenger.Broadcast(Str_OnRefreshGemHandle);
                            break;
                        case EM_ENTITYL_ATTR.EM_ENTITYL_ATTR_TOTALGEM:
                            m_RoleInfo.TotalRechargeGem = msg.totalGem;
                            Messenger.Broadcast(Str_OnRefreshGemHandle);
                            break;
                        case EM_ENTITYL_ATTR.EM_ENTITYL_ATTR_ACTIONPOINT:
                            m_RoleInfo.Apt = msg.aPt;
                            // When the pushed action points reach the configured cap, the recovery
                            // countdown is set to 0 before listeners are told.
                            if (msg.aPt >= aPtUpperLimit)
                            {
                                m_RoleInfo.LeftRecoverTime = 0;
                            }
                            Messenger.Broadcast(Str_OnRefreshAptHandle);
                            break;
                        case EM_ENTITYL_ATTR.EM_ENTITYL_ATTR_APTREMAINTIME:
                            m_RoleInfo.LeftRecoverTime = msg.aPtRemainTime;
                            Messenger.Broadcast(Str_OnRefreshAptHandle);
                            break;
                        case EM_ENTITYL_ATTR.EM_ENTITYL_ATTR_POPULARITY:
                            m_RoleInfo.Popularity = msg.popularity;
                            break;
                        case EM_ENTITYL_ATTR.EM_ENTITYL_ATTR_WEALTH:
                            m_RoleInfo.Wealth = msg.wealth;
                            break;
                        case EM_ENTITYL_ATTR.EM_ENTITYL_ATTR_COURTYARD:
                            this.RoleInfo.HomeCoinCount = msg.homeCoin;
                            Messenger.Broadcast(Str_OnRefreshCourtyardHandle);
                            break;
                        case EM_ENTITYL_ATTR.EM_ENTITYL_ATTR_ACTIVITYPOINT:
                            this.RoleInfo.ActivePoint = msg.activePoint;
                            break;
                    }
                }
            }
            else
            {
                // For other players only the name, level and VIP level bits lead to broadcasts;
                // all other set bits are ignored.
                for (EM_ENTITYL_ATTR item = EM_ENTITYL_ATTR.EM_ENTITYL_ATTR_ROLEID; item < EM_ENTITYL_ATTR.EM_ENTITYL_ATTR_NUMBER; item++)
                {
                    if (msg.bitArray[(int)item] != 1)
                    {
                        continue;
                    }

                    switch (item)
                    {
                        case EM_ENTITYL_ATTR.EM_ENTITYL_ATTR_ROLEID:
                            {
                                break;
                            }
                        case EM_ENTITYL_ATTR.EM_ENTITYL_ATTR_NAME:
                            {
                                Messenger<uint, string>.Broadcast(ClientPlayer.Str_OnRefreshOtherNameHandle, msg.roleID, msg.roleName);
                            }
                            break;
                        case EM_ENTITYL_ATTR.EM_ENTITYL_ATTR_LEVEL:
                            {
                                Messenger<uint, uint>.Broadcast(ClientPlayer.Str_OnRefreshOtherLevelHandle, msg.roleID, msg.level);
                            }
                            break;
                        case EM_ENTITYL_ATTR.EM_ENTITYL_ATTR_VIP_LEVEL:
                            {
                                Messenger<uint, uint>.Broadcast(ClientPlayer.Str_OnRefreshOtherVipLevelHandle, msg.roleID, msg.vipLevel);
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// True only when exactly five UIs are shown and every one of them is one of the five
        /// world-screen flags.
        /// </summary>
        public bool IsInWordMap
        {
            get
            {
                List<UIFlag> uiFlagList = UIManager.SingleUIMgr.CurShowUIIDs;
                if (uiFlagList.Count != 5)
                {
                    return false;
                }

                byte curOpenUICount = 0;
                for (int i = 0, max = uiFlagList.Count - 1; i <= max; ++i)
                {
                    if (uiFlagList[i] == UIFlag.ui_world ||
                           uiFlagList[i] == UIFlag.ui_world_map ||
                           uiFlagList[i] == UIFlag.ui_world_up_button ||
                           uiFlagList[i] == UIFlag.ui_world_chat_ctrl ||
                           uiFlagList[i] == UIFlag.ui_world_simp_task)
                    {
                        curOpenUICount++;
                    }
                }

                return curOpenUICount == 5;
            }
        }

 



        /// <summary>
        /// Sends the role profile as a JSON string to DraritoSDKManager. The server ID is written
        /// to both serverId and serverName.
        /// </summary>
        public void  DraritoSDKSendUserInfo(int sendEvent)
        {
            SimpleJSON.JSONClass json = new SimpleJSON.JSONClass();
            json["serverId"] = m_RoleInfo.SereverID.ToString();
            json["serverName"] = m_RoleInfo.SereverID.ToString();
            json["roleId"] = m_RoleInfo.RoleID.ToString();
            json["roleName"] = m_RoleInfo.RoleName;
            json["roleLevel"] = m_RoleInfo.Level.ToString();
            json["roleSex"] = m_RoleInfo.RoleSex.ToString();
            json["rolePower"] = m_RoleInfo.Wealth.ToString();
            json["vipLevel"] = m_RoleInfo.VipLevel.ToString();
            json["mGems"] = m_RoleInfo.GemCount.ToString();
            json["createTime"] = m_RoleInfo.CreateTime.ToString();
            json["accountId"] = m_RoleInfo.Account.ToString();

            uint dgid = CSingleton<ClientDanceRegiment>.Singleton.SelfDGID;
            string dgname = "";
            uint partyroleid = 0;
            string partyrolename = "";
            if (dgid != 0)
            {
                dgname = CSingleton<ClientDanceRegiment>.Singleton.SelfDGName;
                // When the player leads their own dance group, partyRoleId is sent as 1 instead of
                // the role ID. Without a group, the group fields stay 0 or empty.
                partyroleid = CSingleton<ClientDanceRegiment>.Singleton.CurrDanceGroupInfo.GetLeaderInfo().m_nRoleID;
                if (partyroleid == m_RoleInfo.RoleID)
                {
                    partyroleid = 1;
                }
                partyrolename = CSingleton<ClientDanceRegiment>.Singleton.CurrDanceGroupInfo.GetLeaderInfo().m_strName;
            }

            json["dgId"] = dgid.ToString();
            json["dgName"] = dgname;
            json["partyRoleId"] = partyroleid.ToString();
            json["partyRoleName"] = partyrolename;
            json["city"] = m_RoleInfo.City;
            json["devideId"] = SystemInfo.deviceUniqueIdentifier;

            DraritoSDKManager.Singleton.SendUserInfo(sendEvent, json.ToString());

        }


        /// <summary>
        /// Appending seven zeros turns CreateTime seconds into DateTime ticks of 100 ns. Example:
        /// 100 becomes 1,000,000,000 ticks, which is 100 seconds after the 1970 epoch. The result
        /// is the current server time minus that moment.
        /// </summary>
        public TimeSpan GetSignInTime()
        {
            DateTime tempDt = TimeZoneInfo.ConvertTime(new DateTime(1970, 1, 1), TimeZoneInfo.Local);
            long tempTick = (long.Parse(RoleInfo.CreateTime.ToString()+ "0000000"));
            DateTime lastSignInDt = tempDt.Add(new TimeSpan(tempTick));
            return  CurDtServerTime - lastSignInDt;
        }

        #region 装扮

        #region 数据
        /// <summary>
        /// m_mineDecorateDic holds the settings saved on the server, and mineNewDecorateDic holds
        /// pending edits. UseDecorate sends the difference and copies the pending values across on
        /// success.
        /// </summary>
        public Dictionary<EBeautifySetting, ushort> mineDecorateDic { get { return m_mineDecorateDic; } }
        public Dictionary<EBeautifySetting, ushort> mineNewDecorateDic = new Dictionary<EBeautifySetting, ushort>();
        private Dictionary<EBeautifySetting, ushort> m_mineDecorateDic = new Dictionary<EBeautifySetting, ushort>();
        private Dictionary<EBeautifySetting, List<ushort>> m_unlockedDic = new Dictionary<EBeautifySetting, List<ushort>>();
        private List<ushort> m_unlockedList = new List<ushort>();

        /// <summary>
        /// Rebuilt on every read from m_unlockedDic, skipping IDs of 0. The same list object is
        /// returned each time, so a reference kept by a caller changes on the next read.
        /// </summary>
        public List<ushort> unlockedList
        {
            get{
                m_unlockedList.Clear();
                foreach (var item in m_unlockedDic)
                {
                    for (int i = 0; i < item.Value.Count; i++)
                    {
                        if (item.Value[i] != 0)
                        {
                            m_unlockedList.Add(item.Value[i]);
                        }
                    }
                }
                return m_unlockedList;

            }
        }

        List<uint> activatedFlyItems = new List<uint>();

        CurrDressedUp m_DressedUp = new CurrDressedUp();
        public Dictionary<uint, ExchangeData> GetAllMerge
        {
            get
            {
                return m_AllMerge;
            }
        }

        /// <summary>
        /// Groups beautify cards by exchange ID, leaving out cards of type 5 and cards whose
        /// exchange ID is 0. Example: two cards with exchange 7 end up in one ExchangeData with two
        /// config rows.
        /// </summary>
        public Dictionary<uint, ExchangeData> AllMerge()
        {
            m_AllMerge.Clear();
            foreach (var configItem in Config_t_beautify_card.Singleton.configDic)
            {
                if (configItem.Value.f_Type != 5)
                {
                    if (configItem.Value.f_Exchange != 0)
                    {
                        if (!m_AllMerge.ContainsKey(configItem.Value.f_Exchange))
                        {
                            ExchangeData tempValue = new ExchangeData();
                            tempValue.m_ExchangeConfig.Add(configItem.Value);
                            tempValue.m_MergeId = configItem.Value.f_Exchange;
                            m_AllMerge[configItem.Value.f_Exchange] = tempValue;
                        }
                        else
                        {
                            m_AllMerge[configItem.Value.f_Exchange].m_ExchangeConfig.Add(configItem.Value);
                        }

                    }
                }
            }

            return m_AllMerge;
        }

        #endregion

        #region 强化
        //玩家特权信息
        private BeautifyInfo m_beautifyInfo;
        /// <summary>
        /// Replaces all beautify state from the server. The saved and pending decorate tables get
        /// the same values, so no edits are pending afterwards.
        /// </summary>
        private void OnPushMsgSyncBeautifyInfo(GameMSG_S2C_SyncBeautifyInfo msg)
        {
            m_beautifyInfo = msg.info;


            m_DressedUp.m_nTheme = msg.m_nTheme;
            m_DressedUp.m_nBackground = msg.m_nBackground;
            m_DressedUp.m_nBagBackground = msg.m_nBagBackground;
            m_CurSetHorseCardID = msg.m_nHorseCardID;


            m_mineDecorateDic.Clear();
            mineNewDecorateDic.Clear();
            m_unlockedDic.Clear();

            foreach (var item in msg.info.m_decoratedDic)
            {
                m_mineDecorateDic.Add((EBeautifySetting)item.Key, item.Value);
                mineNewDecorateDic[(EBeautifySetting)item.Key] = item.Value;
            }
            foreach (var item in msg.info.m_unlockedDic)
            {
                m_unlockedDic.Add((EBeautifySetting)item.Key, item.Value);
            }
        }

        private void OnPushMsgUnlockBeautify(MSG_S2C_NotifyUnlockBeautify msg)
        {
            AddUnlockBeautify(msg.type, msg.id);
        }

        /// <summary>
        /// The type is sent as a byte and the ID as a ushort. The result code is broadcast as a
        /// uint.
        /// </summary>
        public void BuyDecorate(EBeautifySetting type, uint id)
        {
            UIMessageMgr.ShowMsgWait(true);
            GameMsg_C2S_BeautifyBuy msg = new GameMsg_C2S_BeautifyBuy();
            msg.type = (byte)type;
            msg.id = (ushort)id;

            ClientHandle.SendMsgBeautifyBuy(msg, BuyDecorateCallback);
        }


        private void BuyDecorateCallback(GameMsg_S2C_BeautifyBuyRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            Messenger<uint>.Broadcast(Str_OnBuyDecorateResHandle, res.code);
        }


        //把新的装扮数据保存到服务器
        public void UseDecorate()
        {
            // Only entries that are new or different from the saved values are sent. With no
            // difference the method returns before showing the spinner.
            Dictionary<EBeautifySetting, ushort> setting = new Dictionary<EBeautifySetting, ushort>();
            foreach (var item in mineNewDecorateDic)
            {
                if (!m_mineDecorateDic.ContainsKey(item.Key) || m_mineDecorateDic[item.Key] != item.Value)
                {
                    setting[item.Key] = item.Value;
                }
            }
            if (setting.Count < 1)
            {
                return;
            }
            UIMessageMgr.ShowMsgWait(true);
            GameMsg_C2S_BeautifySetting msg = new GameMsg_C2S_BeautifySetting(setting);
            ClientHandle.SendMsgBeautifySetting(msg, (res) =>
            {
                UIMessageMgr.ShowMsgWait(false);
                if (res.code == 0)
                {
                    m_mineDecorateDic.Clear();
                    foreach (var item in mineNewDecorateDic)
                    {
                        m_mineDecorateDic[item.Key] = item.Value;
                    }
                }
            });
        }

        /// <summary>
        /// Compares against the saved settings, not the pending ones.
        /// </summary>
        public bool isUsed(EBeautifySetting type, uint id)
        {
            if (m_mineDecorateDic.ContainsKey(type) && m_mineDecorateDic[type] == id)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Checks the server snapshot in m_beautifyInfo rather than m_unlockedDic, and gives false
        /// before the first sync.
        /// </summary>
        public bool isUnlock(EBeautifySetting type, uint id)
        {
            if (m_beautifyInfo != null)
            {
                byte typeByte = (byte)type;
                if (m_beautifyInfo.m_unlockedDic.ContainsKey(typeByte))
                {
                    var decorateList = m_beautifyInfo.m_unlockedDic[typeByte];
                    foreach (var item in decorateList)
                    {
                        if (id == item)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Updates both the server snapshot and the local unlock table. m_beautifyInfo must already
        /// be set by a sync push.
        /// </summary>
        public void AddUnlockBeautify(byte type, ushort id)
        {
            m_beautifyInfo.AddUnlockItem(type, id);
            AddUnlockItem((EBeautifySetting)type, id);
        }

        /// <summary>
        /// A repeated ID is ignored; the first ID for a type creates that type's list.
        /// </summary>
        public void AddUnlockItem(EBeautifySetting type, ushort id)
        {
            if (m_unlockedDic.ContainsKey(type))
            {
                foreach (var item in m_unlockedDic[type])
                {
                    if (item == id)
                    {
                        return;
                    }
                }
                m_unlockedDic[type].Add(id);
            }
            else
            {
                List<ushort> list = new List<ushort>();
                list.Add(id);
                m_unlockedDic[type] = list;
            }
        }
        #region 新

        private void OnPushMsgUpdatePermission(GameMsg_S2C_UpdatePermission msg)
        {
        }

        private void OnRefreshNameEffect(GameMsg_S2C_UpdateNameColor msg)
        {
            Messenger<GameMsg_S2C_UpdateNameColor>.Broadcast("OnUpdateNameEffect", msg);
        }
        #endregion
        /// <summary>
        /// Returns 0 when nothing is saved for the type.
        /// </summary>
        public ushort GetUsedDecorateId(EBeautifySetting type)
        {
            if (mineDecorateDic.ContainsKey(type))
            {
                return mineDecorateDic[type];
            }
            return 0;
        }

        public bool isActivatedFlyItem(uint itemID)
        {
            return activatedFlyItems.Contains(itemID);
        }

        public void SendMsgActivateFlightItem(uint itemID)
        {
            UIMessageMgr.ShowMsgWait(true);

            GameMsg_C2S_ActivateSceneFly tc_Msg = new GameMsg_C2S_ActivateSceneFly();
            tc_Msg.m_nItemType = itemID;
            ClientHandle.SendMsgActivateFly(tc_Msg, OnActivateFlightItemSuc);
        }

        /// <summary>
        /// A non-zero code shows its localized message and leaves the list unchanged. On success
        /// the item is added and broadcast only once, even if the response repeats.
        /// </summary>
        private void OnActivateFlightItemSuc(GameMsg_S2C_ActivateSceneFlyRes res)
        {
            UIMessageMgr.ShowMsgWait(false);

            if(res.m_nMsgCode != 0)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
                return;
            }

            if(!isActivatedFlyItem(res.m_nItemType))
            {
                activatedFlyItems.Add(res.m_nItemType);
                Messenger<uint>.Broadcast(Str_OnActivatedFlightItemSuc, res.m_nItemType);
                Messenger.Broadcast("RefreshFlightState");
            }
        }

        /// <summary>
        /// 使用凯姆便笺
        /// </summary>
        /// <param name="id"></param>
        public void SendActivateGALSAVANNote(uint id)
        {
            UIMessageMgr.ShowMsgWait(true);

            GameMsg_C2S_ActivateNote tc_Msg = new GameMsg_C2S_ActivateNote();
            // The ID is cast to byte, so only its low 8 bits are sent.
            tc_Msg.m_nID = (byte)id;
            ClientHandle.SendMsfActivateNote(tc_Msg, this.OnActiveGALSAVANNoteSkinRes);
        }

        /// <summary>
        /// The result code is broadcast as a uint whether or not it reports success.
        /// </summary>
        private void OnActiveGALSAVANNoteSkinRes(GameMsg_S2C_ActivateNoteRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            Messenger<uint>.Broadcast(Str_OnActivatedGALSAVANNoteSkinRes, res.m_nMsgCode);
        }

        #region  头像框
        /// <summary>
        /// Builds a fresh list on every read. Frames whose item is missing from the item config are
        /// logged and left out. Each entry records whether the inventory holds the item and whether
        /// the frame has an effect.
        /// </summary>
        public List<HeadFramData> AllHeadFrame
        {
            get
            {
                List<HeadFramData> listAll = new List<HeadFramData>();

                for (int i = 0; i < m_HeadframeList.Count; i++)
                {
                    HeadFramData tmpData = new HeadFramData();
                    Item_t_item tmpItem = Config_t_item.Singleton.GetConfig(m_HeadframeList[i].f_HeadframeID);
                    if (tmpItem != null)//物品t表能找到
                    {
                        uint count = CSingleton<ClientItem>.Singleton.GetItemAllCount(tmpItem.f_ItemID);

                        tmpData.m_HeadframeConfig = m_HeadframeList[i];
                        tmpData.m_ItemConfig = tmpItem;
                        tmpData.m_Have = count > 0 ? 1u : 0;
                        tmpData.m_type = string.IsNullOrEmpty(m_HeadframeList[i].f_Effect) ? 0 : 1;
                        tmpData.isDefault = false;
                        listAll.Add(tmpData);
                    }
                    else
                    {
                        Debug.LogError("t_item 中未找到itemid：  " + m_HeadframeList[i].f_HeadframeID);
                    }
                }

                // OrderBy is a stable sort, so it puts owned frames first and keeps the earlier
                // descending f_FirstOrder order within each group. Example: owned 3 and 9 with
                // unowned 5 give 9, 3, 5.
                listAll = listAll.OrderByDescending(x => x.m_HeadframeConfig.f_FirstOrder).OrderBy(x =>
            x.m_Have == 1 ? -1 : 1).ToList();

                // A default entry with no config is always put at index 0 and counts as owned.
                List<HeadFramData> defaultAdd = new List<HeadFramData>();
                HeadFramData defaultData = new HeadFramData();
                defaultData.isDefault = true;
                defaultData.m_Have = 1;
                defaultData.m_type = 0;
                defaultData.m_HeadframeConfig = null;
                defaultData.m_ItemConfig = null;

                defaultAdd.Add(defaultData);
                listAll.InsertRange(0, defaultAdd);
                return listAll;
            }
        }
        #endregion
        public CurrDressedUp GetCurrDressedUp
        {
            get
            {
                return m_DressedUp;
            }
        }

        /// <summary>
        /// The default background and theme always count as owned. Any other item must be present
        /// in the inventory.
        /// </summary>
        public bool IsHaveDressedUp(uint itemID)
        {
            if (itemID == CSingleton<ClientDressup>.Singleton.DefaultBgId || itemID == CSingleton<ClientDressup>.Singleton.DefaultThemeId)
            {
                return true;
            }

            uint haveCount = CSingleton<ClientItem>.Singleton.GetItemAllCount(itemID);
            if (haveCount > 0)
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// A value of 0 and the configured default ID both count as the default selection, and the
        /// same rule is used for the bag background and the theme.
        /// </summary>
        public bool CurIsSelectDefaultBg
        {
            get
            {
                return m_DressedUp.m_nBackground == 0 || m_DressedUp.m_nBackground == CSingleton<ClientDressup>.Singleton.DefaultBgId;
            }
        }
        public bool CurIsSelectBagDefaultBg
        {
            get
            {
                return m_DressedUp.m_nBagBackground == 0 || m_DressedUp.m_nBagBackground == CSingleton<ClientDressup>.Singleton.DefaultBgId;
            }
        }

        public bool CurIsSelectDefaultTheme
        {
            get
            {
                return m_DressedUp.m_nTheme == 0 || m_DressedUp.m_nTheme == CSingleton<ClientDressup>.Singleton.DefaultThemeId;
            }
        }

        private uint m_CurSetHorseCardID;
        public uint CurSetHorseCardID
        {
            get
            {
                return m_CurSetHorseCardID;
            }
        }

        /// <summary>
        /// Becomes true once a horse card ID has been set by a sync or by a successful
        /// SendMsgSetHorseCardID.
        /// </summary>
        public bool IsShowMountAnim
        {
            get
            {
                return m_CurSetHorseCardID != 0;
            }
        }

        #region 更换头像框


        public void SendMsgChangeHeadFrame(uint itemID)
        {
            UIMessageMgr.ShowMsgWait(true);
            ClientHandle.SendMsgChangeHeadFrame(itemID, OnChangeHeadFrameRes);
        }

        /// <summary>
        /// Code 0 stores the new frame in RoleInfo and broadcasts; any other code shows its
        /// localized message as a tip.
        /// </summary>
        public void OnChangeHeadFrameRes(GameMsg_S2C_ChangeHeadFrameRes res)
        {
            if (res.m_nMsgCode == 0)
            {
                m_RoleInfo.HeadFrame = res.m_nItemType;
                // The wait spinner is hidden on success. The failure branch shows tips and
                // hides it too.
                UIMessageMgr.ShowMsgWait(false);
                Messenger.Broadcast(Str_OnChangeHeadFrameSuc);
            }
            else
            {
                UIMessageMgr.ShowMsgWait(false);
                UIMessageMgr.ShowMessageTips(Localization.Get(res.m_nMsgCode.ToString()));
                return;
            }
        }
        #endregion
        #region 更换心情

        public void SendMsgChangeMood(byte moodID)
        {
            UIMessageMgr.ShowMsgWait(true);
            ClientHandle.SendMsgChangeMood(moodID, OnChangeMoodRes);
        }

        public void OnChangeMoodRes(GameMsg_S2C_ChangeMoodRes res)
        {
            if (res.m_nMsgCode == 0)
            {
                m_RoleInfo.Mood = res.m_nMoodID;
                // As with head frames, the failure branch also hides the wait spinner.
                UIMessageMgr.ShowMsgWait(false);
                Messenger.Broadcast(Str_OnChangeMoodSuc);
            }
            else
            {
                UIMessageMgr.ShowMsgWait(false);
                UIMessageMgr.ShowMessageTips(Localization.Get(res.m_nMsgCode.ToString()));
                return;
            }
        }
        #endregion


        #region 更换主题
        public void SendMsgChangeTheme(uint themeID)
        {
            UIMessageMgr.ShowMsgWait(true);
            ClientHandle.SendMsgChangeTheme(themeID, OnChangeThemeRes);
        }

        /// <summary>
        /// The spinner is hidden before the code is checked. Only success updates the theme and
        /// broadcasts the whole dressed-up state.
        /// </summary>
        public void OnChangeThemeRes(GameMsg_S2C_ChangeThemeRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode == 0)
            {
                m_DressedUp.m_nTheme = res.m_nThemeID;
                Debug.Log(" res.m_nThemeID =="+ res.m_nThemeID);
                Messenger<CurrDressedUp>.Broadcast(Str_OnChangeThemeSuc, m_DressedUp);
            }
            else
            {
                UIMessageMgr.ShowMessageTips(Localization.Get(res.m_nMsgCode.ToString()));
                return;
            }

        }
        #endregion
        #region 更换背景
        public void SendMsgChangeBackground(byte type, uint backgroundID)
        {
            UIMessageMgr.ShowMsgWait(true);
            ClientHandle.SendMsgChangeBackground(type, backgroundID, OnChangeBackgroundRes);
        }
        /// <summary>
        /// Type 1 changes the main background; any other type changes the bag background.
        /// </summary>
        public void OnChangeBackgroundRes(GameMsg_S2C_ChangeBackgroundRes res)
        {
            UIMessageMgr.ShowMsgWait(false);

            if (res.m_nMsgCode == 0)
            {
                if (res.m_nType == 1)
                {
                    m_DressedUp.m_nBackground = res.m_nBackgroundID;
                }
                else
                {
                    m_DressedUp.m_nBagBackground = res.m_nBackgroundID;
                }
                Messenger<CurrDressedUp>.Broadcast(Str_OnChangeBgSuc, m_DressedUp);
     
            }
            else
            {
                UIMessageMgr.ShowMessageTips(Localization.Get(res.m_nMsgCode.ToString()));
                return;
            }

        }
        #endregion
        #region  获取人气值排行榜        
        public void SendMsgGetPopularityRank()
        {
            UIMessageMgr.ShowMsgWait(true);
            ClientHandle.SendMsgGetPopularityRank(OnGetPopularityRankRes);
        }

        List<PopularityRankData> m_PopularityRankData = new System.Collections.Generic.List<PopularityRankData>();
        public List<PopularityRankData> RankData
        {
            get
            {
                return m_PopularityRankData;
            }
        }

        /// <summary>
        /// The list is rebuilt in server order, with rank = position + 1.
        /// </summary>
        public void OnGetPopularityRankRes(GameMSG_S2C_GetPopularityRankRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            m_PopularityRankData.Clear();
            for (int i = 0; i < res.m_setPopularityRank.Count; i++)
            {
                PopularityRankData data = new PopularityRankData();
                // Player info comes only from the cache, so it is null for roles not fetched in
                // the last 60 seconds.
                data._OtherPlayer = GetOtherPlayerInfo(res.m_setPopularityRank[i].m_nRoleID);
                data._Ranking = (uint)i + 1;
                data._PopularityValue = res.m_setPopularityRank[i].m_nPopularityValue;
                data._RoleID = res.m_setPopularityRank[i].m_nRoleID;
                m_PopularityRankData.Add(data);
            }
            m_PopularityRankData.Sort((PopularityRankData data1, PopularityRankData data2) => { return data1._Ranking.CompareTo(data2._Ranking); });
        }
        #endregion
        #region  合成
        public void SendMsgBeautifyExchange(ushort exchangeID)
        {
            UIMessageMgr.ShowMsgWait(true);
            ClientHandle.SendMsgBeautifyExchange(exchangeID, OnBeautifyExchangeRes);
        }

        /// <summary>
        /// On success, each card in the exchange has its index removed from that type's unlock list
        /// and from the cached unlockedList, before the exchange ID is broadcast.
        /// </summary>
        public void OnBeautifyExchangeRes(GameMSG_S2C_BeautifyExchangeRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode == 0)
            {
                List<Item_t_beautify_card> exchange = Config_t_beautify_card.Singleton.GetMergeCardByExchangeId(res.m_nExchangeID);
                for (int i = 0; i < exchange.Count; i++)
                {
                    EBeautifySetting type = Config_t_beautify_card.Singleton.GetType(exchange[i]);
                    if (m_unlockedDic.ContainsKey(type))
                    {
                        List<ushort> config = m_unlockedDic[type];
                        for (int j = 0; j < config.Count; j++)
                        {
                            // Only the first matching index is removed for each card, and the loop
                            // stops after it.
                            if (config[j] == exchange[i].f_Index)
                            {
                                ushort removedId = config[j];
                                config.RemoveAt(j);
                                m_unlockedDic[type] = config;
                                m_unlockedList.Remove(removedId);
                                break;
                            }
                        }
                    }

                }
                Messenger<ushort>.Broadcast(Str_OnBeautifyExchangeSuc, res.m_nExchangeID);
            }
            else
            {
                UIMessageMgr.ShowMessageTips(Localization.Get(res.m_nMsgCode.ToString()));
                return;
            }
        }
        #endregion

        #region 设置马卡牌
        public void SendMsgSetHorseCardID(uint horseCardID)
        {
            UIMessageMgr.ShowMsgWait(true);
            ClientHandle.SendMsgSetHorseCardID(horseCardID, OnSetHorseCardIDRes);
        }

        /// <summary>
        /// On success the stored horse card ID changes, which also affects IsShowMountAnim.
        /// </summary>
        public void OnSetHorseCardIDRes(GameMsg_S2C_SetHorseCardIDRes res)
        {
            UIMessageMgr.ShowMsgWait(false);

            if (res.m_nMsgCode == 0)
            {
                m_CurSetHorseCardID = res.m_nHorsetCardID;
                Messenger<uint>.Broadcast(Str_OnSetHorseCardIDSuc, m_CurSetHorseCardID);
            }
            else
            {
                UIMessageMgr.ShowMessageTips(Localization.Get(res.m_nMsgCode.ToString()));
                return;
            }
        }

        /// <summary>
        /// Despite its name, this sends the request; the response arrives in
        /// OnChangeNameColorChangeStateRes.
        /// </summary>
        public void OnChangeNameColorChangeState(uint id)
        {
            UIMessageMgr.ShowMsgWait(true);
            ClientHandle.ChangeNameColorChangeState(id, OnChangeNameColorChangeStateRes);
        }

        /// <summary>
        /// On success the new name colour item ID is stored in RoleInfo, and no event is broadcast.
        /// </summary>
        public void OnChangeNameColorChangeStateRes(GameMsg_S2C_UpdateNameColorRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode == 0)
            {
                Debug.Log("玩家名字是否可以变色 " + res.m_nNickNameColorID);
                RoleInfo.NameColorItemID = res.m_nNickNameColorID;
            }
            else
            {
                UIMessageMgr.ShowMessageTips(Localization.Get(res.m_nMsgCode.ToString()));
                return;
            }
        }
        #endregion

        #endregion



        #endregion
        #region 成长线酬王

        /// <summary>
        /// True when any growth-line function has a red point.
        /// </summary>
        public bool HasAllRedPointGrowthLine()
        {
            return m_GrowthLineRedPoints.Count > 0;
        }

        public bool HasGrowthLine(uint funcId)
        {
            return m_GrowthLineRedPoints.Contains(funcId);
        }

        /// <summary>
        /// The callback runs after both success and failure, so the caller can refresh either way.
        /// </summary>
        public void SendMsgGetGrowthLineInfo(Action act)
        {
            UIMessageMgr.ShowMsgWait(true);
            ClientHandle.SendMsgGetGrowthLineInfo((res) =>
            {
                UIMessageMgr.ShowMsgWait(false);
                if (res.m_nMsgCode == 0)
                {
                    uint LveObj = CSingleton<ClientPlayer>.Singleton.RoleInfo.Level;
                    // The claimed-ID list is replaced by the list object from the response rather
                    // than merged.
                    m_GrowthLineGetRewardFuncIds = res.m_GetFuncId;
                    m_GrowthLineGetAll = res.m_AllGetReward;

                    if (null != act)
                        act();
                }
                else
                {
                    UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
                    if (null != act)
                        act();
                }
            });
        }

        /// <summary>
        /// On success the rewards are shown and the function is marked claimed. The callback gets
        /// the server's function ID on success and the requested one on failure.
        /// </summary>
        public void SendMsgGetGrowthLineReward(uint funcId , Action<uint> act)
        {
            UIMessageMgr.ShowMsgWait(true);
            GameMsg_C2S_GetGrowthLineReward msg = new GameMsg_C2S_GetGrowthLineReward();
            msg.m_FuncId = funcId;
            ClientHandle.SendMsgGetGrowthLineReward(msg, (res) =>
            {
                UIMessageMgr.ShowMsgWait(false);
                if (res.m_nMsgCode == 0)
                {
                    m_GrowthLineGetAll = res.m_AllGetReward;
                    UIManager.ShowUISync(UIFlag.ui_item_reward, UIFlag.none, res.m_RewardLsit);
                    m_GrowthLineGetRewardFuncIds.Add(res.m_FuncId);
                    // Once the server reports everything claimed, the whole unclaimed list is
                    // emptied instead of removing one ID.
                    if (m_GrowthLineGetAll)
                    {
                        m_GrowthLineUnGetRewardFuncIds.Clear();
                    }
                    else
                    {
                        m_GrowthLineUnGetRewardFuncIds.Remove(res.m_FuncId);
                    }
                    if (null != act)
                        act(res.m_FuncId);
                }
                else
                {
                    UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
                    if (null != act)
                        act(funcId);
                }
            });
        }

        #endregion


 

        #region 播放换装动画需求中的数据
        /// <summary>
        /// m_dressedList holds item IDs whose enter animation has already played, and
        /// localVersionUrl is the per-role file it is saved to.
        /// </summary>
        List<uint> m_dressedList;
        string localVersionUrl;
        public bool IsFirstReadEnterAnimFile = true;
        /// <summary>
        /// The file name is built from the saved account's server and role IDs. Without a saved
        /// account the path stays as it was and the read falls back to null.
        /// </summary>
        public void InitClothFile()
        {

            Account account = ClientLogin.Singleton.GetSavedAccount();
            if (account != null)
            {
                string fileName = string.Format("EnterAnimFile_{0}_{1}.dat", account.serverId, account.roleId);
                localVersionUrl = BundleLoader.GetAssetBundlePersistPath(fileName);
            }
            m_dressedList = ReadClothAnimFile();
        }
        /// <summary>
        /// Returns null when the file is missing, has no comma, or holds no entries. A non-numeric
        /// entry makes uint.Parse throw.
        /// </summary>
        List<uint> ReadClothAnimFile()
        {
            if (File.Exists(localVersionUrl))
            {
                string dataInFile = File.ReadAllText(localVersionUrl);

                // The writer adds a comma after every ID, so even one ID such as "12," contains a
                // comma. A file without one is treated as empty.
                if (!dataInFile.Contains(","))
                {
                    return null;
                }
                string[] currData = dataInFile.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);



                if (currData.Length != 0)
                {
                    List<uint> mdressList = new List<uint>();
                    for (int i = 0; i < currData.Length; i++)
                    {
                        mdressList.Add(uint.Parse(currData[i]));
                    }
                    return mdressList;
                }
                return null;

            }
            else
            {
                Debug.Log("the url : " + localVersionUrl + "  is not exist");
                return null;
            }
        }

        /// <summary>
        /// Writes the IDs as comma-terminated text, such as "12,34,". Without a path it returns
        /// early and keeps the list.
        /// </summary>
        void WriteClothAnimFile()
        {
            if (string.IsNullOrEmpty(localVersionUrl))
            {
                return;
            }
            StringBuilder sb = new StringBuilder();
            foreach (uint item in m_dressedList)
            {
                sb.Append(item);
                sb.Append(",");
            }
            // The list is dropped once it is serialized, so RemoveMessage will not write it again,
            // and InitClothFile must reload it.
            m_dressedList = null;

            if (!File.Exists(localVersionUrl))
            {
                File.Create(localVersionUrl).Close();
            }

            byte[] data = Encoding.UTF8.GetBytes(sb.ToString());
            File.WriteAllBytes(localVersionUrl, data);
            IsFirstReadEnterAnimFile = true;
            //保存完后，把管理存储的数据设置为‘’
            ClientSetting.Singleton.m_EnterAnimSaveKey = "";
        }
        /// <summary>
        /// Returns true when a worn cloth has an enter animation and it has not played before, or
        /// when the setting asks for it to play anyway. With doAdd set, the cloth is recorded as
        /// played.
        /// </summary>
        public bool isPlayEnterAinm(ClientItemData itemData = null,bool doAdd = true)
        {
            if (itemData == null)
            {
                itemList = ClientClothGroups.Singleton.GetCurrentEquipedCloth();
                
            }
            else
            {
                // A passed item is appended to whatever itemList already holds from earlier calls;
                // passing null replaces the list with the currently equipped clothes.
                itemList.Add(itemData);
            }


            uint animCloth = isClothHaveEnterAnim();

            if (animCloth == 0)
            {
                return false;
            }
            // A cloth already in the played list is still allowed when
            // ClientSetting.isChosePlayAnim is set.
            if (!isFirstDressUp(animCloth) && !ClientSetting.Singleton.isChosePlayAnim)
            {
                return false;
            }

            if (doAdd)
            {
                AddClothFile(animCloth);
            }

            return true;
        }
        /// <summary>
        /// Returns the first item in itemList whose equip config has f_EnterAction equal to 1, or 0
        /// when none does.
        /// </summary>
        uint isClothHaveEnterAnim()
        {
            Item_t_equip tmpconfig = null;
            foreach (ClientItemData item in itemList)
            {
                tmpconfig = Config_t_equip.Singleton.GetConfig(item.ItemID);
                if (tmpconfig != null && tmpconfig.f_EnterAction == 1)
                {
                    return item.ItemID;
                }
            }
            return 0;
        }


        /// <summary>
        /// A missing or empty played list means any cloth counts as a first wear.
        /// </summary>
        bool isFirstDressUp(uint animClothes)
        {

            if (m_dressedList != null && m_dressedList.Count != 0)
            {
                if (m_dressedList.Contains(animClothes))
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            else
            {
                return true;
            }

        }
        /// <summary>
        /// Creates the played list on first use and ignores IDs already in it. The list reaches
        /// disk only through WriteClothAnimFile.
        /// </summary>
        void AddClothFile(uint itemID)
        {
            if (m_dressedList == null)
            {
                m_dressedList = new List<uint>();
            }
            if (!m_dressedList.Contains(itemID))
            {
                m_dressedList.Add(itemID);
            }
        }
        #endregion
    }

}
