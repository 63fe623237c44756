/*
 * Keeps the client-side state of the spirit system on the ClientSpirit singleton: trainer info,
 * teams, per-spirit battle skills, open challenge chapters, gather counts, gather points, and the
 * PVP team and battle state. Most features follow one pattern. A Send method passes a request and
 * a callback to ClientHandle or PVPClientHandle. The callback stores the reply in the fields here
 * and rebroadcasts it through Messenger under one of the Str_ names, which UI code listens for.
 * Requests that call UIMessageMgr.ShowMsgWait(true) call ShowMsgWait(false) first thing in their
 * reply handler. RefreshOpenChapters rebuilds m_OpenChapter from spriteRole.m_setChapter, and the
 * fight filter lists are built from that list, so trainer info must arrive before the filters are
 * useful. The other helpers map enums and config ids to localized labels, icon names and summed
 * stats.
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
using Vectrosity;
using UnityEngine.AI;

namespace ClientData
{
    /// <summary>
    /// 精灵系统客户端数据
    /// </summary>
    public partial class ClientSpirit : CSingleton<ClientSpirit>, IClentDataProcesser
    {
        /// <summary>
        /// Numbering starts at 1, so the five areas take the values 1 to 5. GetSpiritAreaNameByArea
        /// maps each value to its localized area name and returns an empty string for anything
        /// else.
        /// </summary>
        public enum eSpiritCityJumpArea
        {
            mainL = 1,      // 芳草林
            mainR,          // 寒雪北庭

            forestL,        // 时钟之地
            forestR,        // 魔幻森林

            sea             // 海底遗迹
        }

        /// <summary>
        /// Starts at 0 and names the five categories that SpiritFilter and SpiritFilterInfo carry,
        /// one category per member.
        /// </summary>
        public enum eSpiritFilterStyle
        {
            StarLevel = 0,      // 星级
            Style,              // 样式
            Rarity,             // 稀有度
            SkillStyle,         // 技能样式
            Attribute           // 属性
        }

        /// <summary>
        /// Used by ChooseSpiritDataByCommonSelect. A null or empty list leaves its category
        /// unfiltered. Values inside one list are alternatives, and the categories combine so that
        /// a spirit must pass every non-empty list.
        /// </summary>
        public class SpiritFilter
        {
            public List<eSpiritStyle> spiritStyles;
            public List<eSpiritStarLevel> spiritStarLevels;
            public List<eSpiritQuality> spiritRarities;
            public List<eSpiritSkillStyle> spiritSkillStyles;
            public List<eSpiritAttribute> spiritAttribute;

            /// <summary>
            /// Leaves all five lists null, which filters nothing.
            /// </summary>
            public SpiritFilter()
            {
            }

            /// <summary>
            /// Stores the caller's list references as they are, so later changes the caller makes
            /// to those lists affect filtering.
            /// </summary>
            public SpiritFilter(List<eSpiritStyle> spiritStyles, List<eSpiritStarLevel> spiritStarLevels, 
                List<eSpiritQuality> spiritRarities, List<eSpiritSkillStyle> spiritSkillStyles,
                List<eSpiritAttribute> spiritAttribute)
            {
                this.spiritStyles = spiritStyles;
                this.spiritStarLevels = spiritStarLevels;
                this.spiritRarities = spiritRarities;
                this.spiritSkillStyles = spiritSkillStyles;
                this.spiritAttribute = spiritAttribute;
            }
        }

        /// <summary>
        /// Holds one value per category. The values are set only in the constructor and exposed
        /// through getters only, so an instance does not change after it is built.
        /// </summary>
        public class SpiritFilterInfo
        {
            eSpiritStyle spiritStyle;
            eSpiritStarLevel spiritStarLevel;
            eSpiritQuality spiritRarity;
            eSpiritSkillStyle spiritSkillStyle;
            /// <summary>
            /// Holds an eSpiritAttribute value even though it is named race; the SpiritRace getter
            /// exposes it.
            /// </summary>
            eSpiritAttribute spiritRace;

            public eSpiritStyle SpiritStyle { get { return spiritStyle; } }
            public eSpiritStarLevel SpiritStarLevel { get { return spiritStarLevel; } }
            public eSpiritQuality SpiritRarity { get { return spiritRarity; } }
            public eSpiritSkillStyle SpiritSkillStyle { get { return spiritSkillStyle; } }
            public eSpiritAttribute SpiritRace { get { return spiritRace; } }

            public SpiritFilterInfo(eSpiritStyle _spiritStyle, eSpiritStarLevel _spiritStarLevel, 
                eSpiritQuality _spiritRarity, eSpiritSkillStyle _spiritSkillStyle, eSpiritAttribute _spiritRace)
            {
                spiritStyle = _spiritStyle;
                spiritStarLevel = _spiritStarLevel;
                spiritRarity = _spiritRarity;
                spiritSkillStyle = _spiritSkillStyle;
                spiritRace = _spiritRace;
            }
        }

        #region 精灵网络消息
        /// <summary>
        /// Messenger event names. Each string equals its constant's name. The handlers below
        /// broadcast them after applying a server reply or push.
        /// </summary>
        public const string Str_OnGetRoleSpriteTeamInfo = "Str_OnGetRoleSpriteTeamInfo";
        public const string Str_OnGetOtherRoleSpriteTeamInfo = "Str_OnGetOtherRoleSpriteTeamInfo";
        public const string Str_OnEditSpiritTeamRes = "Str_OnEditSpiritTeamRes";
        public const string Str_OnUpdateSpiritTeam = "Str_OnUpdateSpiritTeam";
        public const string Str_OnPushUpdateSpiritTrainerInfo = "Str_OnPushUpdateSpiritTrainerInfo";
        public const string Str_OnPushRefreshSpiritGather = "Str_OnPushRefreshSpiritGather";
        public const string Str_OnPushDestroySpiritGather = "Str_OnPushDestroySpiritGather";
        public const string Str_OnClickGather = "Str_OnClickGather";
        public const string Str_OnCollectGatherFull = "Str_OnCollectGatherFull";
        public const string Str_OnClickSpiritFlghtAreaSelect = "Str_OnClickSpiritFlghtAreaSelect";
        public const string Str_OnClickSpiritFlghtAreaChapter = "Str_OnClickSpiritFlghtAreaChapter";
        
        /// <summary>
        /// Events raised by the PVP team-management replies: team list, create, quick match, quit,
        /// ready state, preset, team notify, invitee list, role sprite and team change.
        /// </summary>
        public const string Str_OnSpriteFightTeamListRes = "Str_OnSpriteFightTeamListRes";
        public const string Str_OnSpriteFightCreateTeamRes = "Str_OnSpriteFightCreateTeamRes";
        public const string Str_OnSpriteFightQuickTeamResError = "Str_OnSpriteFightQuickTeamResError"; 
        public const string Str_OnSpriteFightQuitTeamRes = "Str_OnSpriteFightQuitTeamRes";
        public const string Str_OnSpriteFightChangeStateRes = "Str_OnSpriteFightChangeStateRes"; 
        public const string Str_OnSpriteFightChangePresetRes = "Str_OnSpriteFightChangePresetRes"; 
        public const string Str_OnSpriteFightNotifyTeam = "Str_OnSpriteFightNotifyTeam"; 
        public const string Str_OnSpriteFightGetInviteeList = "Str_OnSpriteFightGetInviteeList"; 
        public const string Str_OnSpriteFightGetRoleSpriteRes = "Str_OnSpriteFightGetRoleSpriteRes"; 
        public const string Str_OnSpriteFightChangeTeamRes = "Str_OnSpriteFightChangeTeamRes";
        /// <summary>
        /// Str_OnSpriteFightSelectDiff and the next constant are not broadcast by any method here.
        /// </summary>
        public const string Str_OnSpriteFightSelectDiff = "Str_OnSpriteFightSelectDiff";        //  选择难度
        public const string Str_OnSpriteFightFilterFinishClick = "Str_OnSpriteFightFilterFinishClick";  // 筛选页按钮点击
        
        public const string Str_OnSpriteFightIsSelfDie = "Str_OnSpriteFightIsSelfDie";

        /// <summary>
        /// Events forwarded from PVP battle pushes. Most handlers below pass the received message
        /// straight through under one of these names.
        /// </summary>
        public const string Str_NPCDataNotify = "Str_NPCDataNotify";
        public const string Str_BossShowTime = "Str_BossShowTime";
        public const string Str_RoleShowTimeEnd = "Str_RoleShowTimeEnd";
        public const string Str_UpdateTeamRoleData = "Str_UpdateTeamRoleData";
        public const string Str_SpriteSyncDelBuff = "Str_SpriteSyncDelBuff";
        public const string Str_SpriteSyncAddBuff = "Str_SpriteSyncAddBuff";
        public const string Str_SpriteBattleReward = "Str_SpriteBattleReward";
        public const string Str_SpriteBattleRoleShowTime = "Str_SpriteBattleRoleShowTime";
        public const string Str_SpriteBattleSyncWarRank = "Str_SpriteBattleSyncWarRank";
        public const string Str_SpriteSyncGameSpeed = "Str_SpriteSyncGameSpeed";
        public const string Str_SpriteSyncAutoGame = "Str_SpriteSyncAutoGame";
        public const string Str_SpriteShowAutoSpeedWnd = "Str_SpriteShowAutoSpeedWnd";
        public const string Str_SpriteGameOver = "Str_SpriteGameOver";
        public const string Str_SpriteSyncExitGame = "Str_SpriteSyncExitGame";
        public const string Str_OnClickRemoveSpiritChooseTeamItem = "Str_OnClickRemoveSpiritChooseTeamItem";

        public const string Str_SpriteSyncAutoGameShowtimeStart = "Str_SpriteSyncAutoGameShowtimeStart";
        public const string Str_SpriteSyncBossShowTimeEnd = "Str_SpriteSyncBossShowTimeEnd";
        public const string Str_SpriteSyncRoleReplyBlood = "Str_SpriteSyncRoleReplyBlood";
        public const string Str_SpriteSyncAssistSkill = "Str_SpriteSyncAssistSkill";

        public const string Str_SpriteSyncBossReplayBlood = "Str_SpriteSyncBossReplayBlood";
        public const string Str_SpriteSyncBossMpChange = "Str_SpriteSyncBossMpChange";
        public const string Str_SpriteSyncRoleDoSkillAtk = "Str_SpriteSyncRoleDoSkillAtk";
        public const string Str_SpriteRecoveryTime = "Str_SpriteRecoveryTime";
        public const string Str_GetSpriteRolePowerInfoRes = "Str_GetSpriteRolePowerInfoRes";
        public const string Str_SpriteSyncStartAtk = "Str_SpriteSyncStartAtk";

        /// <summary>
        /// Computed once when the singleton instance is built, as the largest f_RoleLevel in the
        /// spirit level config. Enumerable.Max throws if that array is empty.
        /// </summary>
        public uint max_SpiritLevel = Config_t_spirit_level.Singleton.Array.Max(x => x.f_RoleLevel);
        #endregion


        #region 精灵系统
        /// <summary>
        /// Set to true by OnGetRoleSpriteTeamInfoRes and reset by ClearClientSpiritBattleInfo, so
        /// it reports whether the full trainer and team snapshot has arrived this session.
        /// </summary>
        bool isInitSpiritTrainerInfo = false;

        public bool IsInitSpiritTrainerInfo { get { return isInitSpiritTrainerInfo; } }

        /// <summary>
        /// Null until the first trainer info push, team info reply or trainer break reply. Each of
        /// those replaces the whole object.
        /// </summary>
        public SpriteRole SpiritTrainerInfo
        {
            get { return spriteRole; }
            set { spriteRole = value; }
        }

        SpriteRole spriteRole;

        /// <summary>
        /// Replaced by the trainer info push and by a successful sprite item use.
        /// </summary>
        public SpriteGrowUp SpriteGrowUpInfo { get { return m_SpriteGrowUpInfo; } }

        SpriteGrowUp m_SpriteGrowUpInfo;

        /// <summary>
        /// Team id to team. The team info, edit and choose replies replace the whole dictionary, so
        /// references kept from before a reply go stale.
        /// </summary>
        Dictionary<byte, SpriteTeam> m_mapTeams = new Dictionary<byte, SpriteTeam>();
        public Dictionary<byte, SpriteTeam> MapTeams
        {
            get { return m_mapTeams; }
            set { m_mapTeams = value; }
        }

        public Dictionary<string, bool> MapSpriteLockInfo
        {
            get;
            set;
        }

        /// <summary>
        /// Spirit unique id to battle skill, as received in the team info reply. That reply copies
        /// each entry onto the matching ClientSpiritData.BattleSkill.
        /// </summary>
        Dictionary<string, SpriteSkill> m_mapSpriteSkill = new Dictionary<string, SpriteSkill>();

        /// <summary>
        /// 其他玩家的精灵信息缓存
        /// </summary>
        Dictionary<uint, SpriteRole> m_DicOtherSpriteRole = new Dictionary<uint, SpriteRole>();

        
        /// <summary>
        /// 精灵挑战开启章节
        /// </summary>
        List<uint> m_OpenChapter = new List<uint>();

        /// <summary>
        /// Returns the live list. RefreshOpenChapters clears and refills it in place, so a caller
        /// that keeps the reference sees later changes.
        /// </summary>
        public List<uint> OpenChapter()
        {
            return m_OpenChapter;
        }

        public bool IsOpenChapter(uint chapterID)
        {
            return m_OpenChapter.Contains(chapterID);
        }

        public uint areaId;

        /// <summary>
        /// 精灵房间信息
        /// </summary>
        SpriteTeamInfo m_SpriteTeamInfo = new SpriteTeamInfo();
        /// <summary>
        /// Null after a successful quit-team reply, until the next RegPVPSpriteNotifyTeam sets it
        /// again.
        /// </summary>
        public SpriteTeamInfo spriteTeamInfo
        {
            get { return m_SpriteTeamInfo; }
        }

        /// <summary>
        /// 采集相关
        /// </summary>
        byte  selfCollectGatherTimes = 0;

        /// <summary>
        /// The player's gather count for today. It is updated from trainer info, team info and
        /// end-gather replies.
        /// </summary>
        public byte SelfCollectGatherTimes
        {
            get { return selfCollectGatherTimes; }
        }



        /// <summary>
        /// Parses system config entry 225 on every access. byte.Parse throws if the value is not a
        /// whole number from 0 to 255.
        /// </summary>
        public byte DayCollectGatherTimes
        {
            get{ return byte.Parse(Config_t_system_config.Singleton.GetConfig(225).f_value); }
        }




        /// <summary>
        /// True once the player's count reaches or passes the daily limit. For example, with a
        /// limit of 5, a count of 5 gives true and a count of 4 gives false.
        /// </summary>
        public bool CollectTaskIsFull
        {
            get { return DayCollectGatherTimes <= SelfCollectGatherTimes; }
        }

        /// <summary>
        /// 精灵副本体力相关
        /// </summary>
        uint m_nRecoveryTime = 0;
        /// <summary>
        /// Same field that OnGetSpriteRolePowerInfoRes overwrites, so whichever runs last wins.
        /// </summary>
        public void SetRecoveryTime(uint recoveryTime)
        {
            m_nRecoveryTime = recoveryTime;
        }

        public uint RecoveryTime
        {
            get { return m_nRecoveryTime; }
        }

        /// <summary>
        /// Each GetListSpiritFightFilter* method clears and refills its own list and returns it. A
        /// list returned earlier changes contents on the next call to the same method.
        /// </summary>
        List<SpiritFightFilter> m_listSpiritFightFilterArea = new List<SpiritFightFilter>();
        List<SpiritFightFilter> m_listSpiritFightFilterGroup = new List<SpiritFightFilter>();
        List<SpiritFightFilter> m_listSpiritFightFilterDiff = new List<SpiritFightFilter>();

        bool autoGame = false;
        public bool AutoGame
        {
            get { return autoGame; }
        }

        /// <summary>
        /// Stays 0 until ResetGameSpeed, a set-speed reply or a speed sync push assigns it.
        /// </summary>
        byte gameSpeed;
        public byte GameSpeed
        {
            get { return gameSpeed; }
        }

        /// <summary>
        /// 恢复体力
        /// </summary>
        void SpriteRecoveryTime()
        {
            // Registered for the Str_SpriteRecoveryTime message in RegisterMessage. It asks the
            // server for power info again, so RecoveryTime is refreshed by
            // OnGetSpriteRolePowerInfoRes.
            Debug.Log("SpriteRecoveryTime");
            SendGetSpriteRolePowerInfo();
        }
        #endregion

        #region 精灵背包系统

        /// <summary>
        /// Hatch pool id to total hatch times. It is assigned by the hatch info push, and each
        /// successful hatch reply updates one entry.
        /// </summary>
        Dictionary<uint, uint> m_mapHatchTimes;
        public Dictionary<uint, uint> MapHatchTimes
        {
            get
            {
                // While no push has arrived, the getter hands out a new empty dictionary each
                // time. That dictionary is not stored, so writes to it are lost.
                if (m_mapHatchTimes != null)
                    return m_mapHatchTimes;
                else
                    return new Dictionary<uint, uint>();
            }
        }

        /// <summary>
        /// Scans the spirits that have chips. A spirit whose chip item the player holds none of is
        /// skipped without building data; the first one whose chip data reports CanConsume ends the
        /// scan with true.
        /// </summary>
        public bool IsBtnShowSpiritClipRedPoint()
        {
            List<uint> allIds = AllSpiritChipsID;
            uint tempSpritId;
            uint chipItemId;
            uint chipCount;
            ClientSpiritData tempData;
            for (int i = 0, length = allIds.Count; i < length; i++)
            {
                tempSpritId = allIds[i];
                chipItemId = Config_t_spirit.Singleton.GetConfigById(tempSpritId).f_SpiritChipID;
                chipCount = ClientItem.Singleton.GetItemAllCount(chipItemId);
                if (chipCount <= 0) continue;
                tempData = ClientSpiritData.CreateSpiritChipData(tempSpritId, chipCount);
                if (tempData.CanConsume) return true;
            }
            return false;
        }

        /// <summary>
        /// True as soon as one owned spirit still has isNewSpirit set. It is false while the list
        /// has not been created.
        /// </summary>
        public bool IsBtnShowSpiritRedPoint()
        {
            if (allSpiritList != null)
            {
                foreach (ClientSpiritData all in allSpiritList)
                {
                    if (all.isNewSpirit)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        #endregion

        #region 精灵详情 技能玩法提示
        /// <summary>
        /// Shows the detail red point only for an owned spirit with a battle skill. That skill must
        /// not be level-limited, every material for its next step must be held in the required
        /// count, and the coin cost must be affordable.
        /// </summary>
        public bool IsTagSpiritDetailRedPointShow(ClientSpiritData spiritData)
        {
            SpriteSkill spriteSkill = spiritData.BattleSkill;
            if (spiritData.IsOwned == false || spriteSkill == null) return false;
            // Picks the chara row whose skill id matches the spirit's current battle skill and
            // whose spirit id matches the spirit config's group.
            Item_t_spirit_chara starSkillData = Config_t_spirit_chara.Singleton.Array.FirstOrDefault(x => x.f_SpiritSkill == spriteSkill.m_nSkillID && x.f_SpiritID == spiritData.Config.f_Group);
            // A skill row with f_LevelLimited equal to 1 never shows the point.
            if (Config_t_spirit_skill.Singleton.Array.FirstOrDefault(x => x.f_SkillID == spriteSkill.m_nSkillID).f_LevelLimited == 1)
                return false;
            List<ClientItemData> materialList = new List<ClientItemData>();
            // f_MaterialItem holds entries separated by '|', each with three comma-separated
            // numbers: item id, count, and an int passed as CreateItem's third argument. For
            // example, "1001,5,0|1002,2,0" gives two materials.
            string[] strArr = starSkillData.f_MaterialItem.Split('|');
            for (int i = 0, length = strArr.Length; i < length; ++i)
            {
                string[] _materialArr = strArr[i].Split(',');
                ClientItemData item = ClientItemData.CreateItem(uint.Parse(_materialArr[0]), uint.Parse(_materialArr[1]), int.Parse(_materialArr[2]));
                materialList.Add(item);
            }
            // Any material held in a smaller count than required returns false right away.
            for (int i = 0; i < materialList.Count; i++)
            {
                string iconName = Config_t_item.Singleton.GetConfig(materialList[i].ItemID).f_IconName;
                uint needCount = materialList[i].Count;
                if (ClientItem.Singleton.GetItemAllCount(materialList[i].ItemID) < needCount)
                    return false;
            }
            // The currency code is parsed as uint and narrowed through byte to MallCurrencyType,
            // and the price is parsed from f_CoinPriceNum.
            uint coinType = uint.Parse(starSkillData.f_CoinPriceCurrency);
            if (!ClientPlayer.Singleton.CheckCurrencyEnough((MallCurrencyType)(byte)coinType, uint.Parse(starSkillData.f_CoinPriceNum)))
                return false;
            return true;
        }
        #endregion

        #region 精灵进化 技能玩法提示
        /// <summary>
        /// Returns false for every spirit.
        /// </summary>
        public bool IsTagSpiritEvolveRedPointShow(ClientSpiritData spiritData)
        {
            return false;
        }
        #endregion

        #region 精灵中文名和英文名

        /// <summary>
        /// Icon sprite name for each spirit style. A style outside the four cases gives an empty
        /// string.
        /// </summary>
        public string GetSpiritSkillSpriteByEnum(eSpiritStyle style)
        {
            string str = "";

            switch (style)
            {
                case eSpiritStyle.Mount:
                    str = "icon_Mount";
                    break;

                case eSpiritStyle.Transformation:
                    str = "icon_Transformation";
                    break;

                case eSpiritStyle.Incarnation:
                    str = "icon_Incarnation";
                    break;

                case eSpiritStyle.Combaination:
                    str = "icon_Combaination";
                    break;
            }

            return str;
        }
        /// <summary>
        /// Localized style label. A style outside the four cases gives an empty string.
        /// </summary>
        public string GetSpiritStyleByEnum(eSpiritStyle style)
        {
            string str = "";

            switch (style)
            {
                case eSpiritStyle.Mount:
                    str = Localization.Get("灵骑");
                    break;

                case eSpiritStyle.Transformation:
                    str = Localization.Get("幻化");
                    break;

                case eSpiritStyle.Incarnation:
                    str = Localization.Get("化身");
                    break;

                case eSpiritStyle.Combaination:
                    str = Localization.Get("合体");
                    break;
            }

            return str;
        }

        /// <summary>
        /// Only the three star levels have labels; any other value gives an empty string.
        /// </summary>
        public string GetSpiritStarLevelByEnum(eSpiritStarLevel style)
        {
            string str = "";

            switch (style)
            {
                case eSpiritStarLevel.Level1:
                    str = Localization.Get("一星");
                    break;

                case eSpiritStarLevel.Level2:
                    str = Localization.Get("二星");
                    break;

                case eSpiritStarLevel.Level3:
                    str = Localization.Get("三星");
                    break;
            }

            return str;
        }


        /// <summary>
        /// Six quality colours map to localized colour names; other qualities give an empty string.
        /// </summary>
        public string GetSpiritSpiritRarityByEnum(eSpiritQuality style)
        {
            string str = "";

            switch (style)
            {
                case eSpiritQuality.Quality_White:
                    str = Localization.Get("白");
                    break;

                case eSpiritQuality.Quality_Green:
                    str = Localization.Get("绿");
                    break;

                case eSpiritQuality.Quality_Blue:
                    str = Localization.Get("蓝");
                    break;

                case eSpiritQuality.Quality_Purple:
                    str = Localization.Get("紫");
                    break;

                case eSpiritQuality.Quality_Orange:
                    str = Localization.Get("橙");
                    break;

                case eSpiritQuality.Quality_Red:
                    str = Localization.Get("红");
                    break;
            }

            return str;
        }

        /// <summary>
        /// Localized skill-style label for the four styles; others give an empty string.
        /// </summary>
        public string GetSpiritSkillStyleByEnum(eSpiritSkillStyle style)
        {
            string str = "";

            switch (style)
            {
                case eSpiritSkillStyle.Heal:
                    str = Localization.Get("回复");
                    break;

                case eSpiritSkillStyle.Damage:
                    str = Localization.Get("伤害");
                    break;

                case eSpiritSkillStyle.Support:
                    str = Localization.Get("辅助");
                    break;

                case eSpiritSkillStyle.Combine:
                    str = Localization.Get("组合");
                    break;
            }

            return str;
        }

        /// <summary>
        /// Localized attribute label for the five attributes; others give an empty string.
        /// </summary>
        public string GetSpiritRaceByEnum(eSpiritAttribute style)
        {
            string str = "";

            switch (style)
            {
                case eSpiritAttribute.Forest:
                    str = Localization.Get("森");
                    break;

                case eSpiritAttribute.Water:
                    str = Localization.Get("水");
                    break;

                case eSpiritAttribute.Devil:
                    str = Localization.Get("魔");
                    break;

                case eSpiritAttribute.Phantom:
                    str = Localization.Get("幻");
                    break;

                case eSpiritAttribute.Air:
                    str = Localization.Get("空");
                    break;
            }

            return str;
        }

        /// <summary>
        /// Localized numeral for 1 to 6. Zero, negative numbers and anything above 6 give an empty
        /// string.
        /// </summary>
        public string GetStringNumberCapital(int num)
        {
            switch (num)
            {
                case 1: return Localization.Get("一");
                case 2: return Localization.Get("二");
                case 3: return Localization.Get("三");
                case 4: return Localization.Get("四");
                case 5: return Localization.Get("五");
                case 6: return Localization.Get("六");
                default: return "";
            }
        }
        #endregion

        #region 精灵数据
        /// <summary>
        /// Set by InitData to the spirit level row with the highest key.
        /// </summary>
        public Item_t_spirit_level MaxLevelConfig
        {
            get;
            private set;
        }
        #region 精灵系统(进化相关)

        /// <summary>
        /// 保存修改名字的时间点
        /// </summary>
        DateTime dt_ChangeName;

        /// <summary>
        /// The rename cooldown window in seconds, used by ChangeNameLeftSeconds.
        /// </summary>
        const int ChangeNameWaitSeconds = 60 + 1;

        /// <summary>
        /// Built by OnTrainerBreakUpRes after a successful spirit break, with the evolved spirit's
        /// data.
        /// </summary>
        public TrainerOrSpiritBreakUpInfo spiritBreakupInfo;

        /// <summary>
        /// Cached on first read of SpiritPlayerBreakConfigs and never rebuilt afterwards.
        /// </summary>
        List<Item_t_spirit_break> spiritPlayerBreakConfigs;

        /// <summary>
        /// 训练师突破配置
        /// </summary>
        public List<Item_t_spirit_break> SpiritPlayerBreakConfigs
        {
            get
            {
                if (spiritPlayerBreakConfigs == null)
                {
                    // Keeps only rows with f_RoleType 0, in config order. GetCurTitle walks this
                    // list expecting f_Level to rise along it.
                    spiritPlayerBreakConfigs = Config_t_spirit_break.Singleton.Array.Where(x => x.f_RoleType == 0).ToList();
                }
                return spiritPlayerBreakConfigs;
            }
        }

        /// <summary>
        /// The last break row of the list, or null when there are none.
        /// </summary>
        public Item_t_spirit_break SpiritPlayerBreakEndConfig
        {
            get
            {
                if (SpiritPlayerBreakConfigs.Count == 0)
                    return null;
                return SpiritPlayerBreakConfigs[SpiritPlayerBreakConfigs.Count - 1];
            }
        }

        /// <summary>
        /// 玩家称号信息
        /// </summary>
        public uint GetCurTitle()
        {
            // Walks the break rows up to the first one whose f_Level is at or above the trainer
            // level. For example, with rows at levels 30 and 50: level 40 gives row 30's title.
            // Level 50 gives row 50's title, because the last row at its exact level counts even
            // without a break. Level 30 without a break gives 0. Level 60 matches no row and gives
            // 0.
            uint titleId = 0u;
            if (spriteRole == null)
                return titleId;
            List<Item_t_spirit_break> allBreaks = SpiritPlayerBreakConfigs;
            for(int i = 0; i < allBreaks.Count; i++)
            {
                bool isTrainerBreakLevel = spriteRole.m_nLevel == allBreaks[i].f_Level;
                // Levels above every row never enter this branch, so titleId keeps its starting 0.
                if(spriteRole.m_nLevel <= allBreaks[i].f_Level)
                {
                    // On the first row the trainer has no earlier title to fall back on, so
                    // without a break at this exact level the title is 0.
                    if (i == 0)
                    {
                        if (isTrainerBreakLevel && CheckCurTrainerHaveBreak())
                        {
                            titleId = allBreaks[i].f_TitleID;
                        }
                        else
                        {
                            titleId = 0;
                        }
                    }
                    else
                    {
                        if (isTrainerBreakLevel && CheckCurTrainerHaveBreak())
                        {
                            titleId = allBreaks[i].f_TitleID;
                        }
                        else
                        {
                            // Below this row's level, or at it without a break, the title comes
                            // from the previous row.
                            titleId = allBreaks[i - 1].f_TitleID;
                        }
                        // The final row grants its title at its exact level whether or not the
                        // break is recorded.
                        if (i == allBreaks.Count - 1 && isTrainerBreakLevel)
                        {
                            titleId = allBreaks[i].f_TitleID;
                        }
                    }
                    break;
                }
            }
            return titleId;
        }

        /// <summary>
        /// True when the trainer's break-level list includes the current level, meaning the break
        /// at this level is done. False when trainer info is missing.
        /// </summary>
        public bool CheckCurTrainerHaveBreak()
        {
            if (spriteRole == null) return false;
            return spriteRole.m_nBreakLv.Contains(spriteRole.m_nLevel);
        }


        #endregion

        #region 精灵系统（属性相关）

        #region 精灵系统（计算某精灵属性公式相关）
        /// <summary>
        /// 指定sigleData里精灵的最终综合战斗力属性
        /// </summary>
        public uint GetSpiritAttribute(ClientSpiritData data)
        {
            // Looks up the fight stats row by spirit group and current level. The result stays 0
            // when that row is missing or the attribute matches none of the five cases.
            Item_t_spirit_fight_monsterlevel config = Config_t_spirit_fight_monsterlevel.Singleton.GetConfig(data.Config.f_Group, data.CurrentLevel);
            uint attribute = 0u;
            if (config != null)
            {
                switch (data.SpiritAttribute)
                {
                    case eSpiritAttribute.Forest:
                        attribute = config.f_ForestAtk;
                        break;
                    case eSpiritAttribute.Water:
                        attribute = config.f_WaterAtk;
                        break;
                    case eSpiritAttribute.Devil:
                        attribute = config.f_DevilAtk;
                        break;
                    case eSpiritAttribute.Phantom:
                        attribute = config.f_FantasyAtk;
                        break;
                    case eSpiritAttribute.Air:
                        attribute = config.f_FlyAtk;
                        break;
                }
            }
            return attribute;
        }
        /// <summary>
        /// 返回属性的图片名字
        /// </summary>
        public string GetSpiritAttributeIconName(ClientSpiritData data)
        {
            // Uses the attribute's numeric value. For example, an attribute whose value is 2 gives
            // "spirit_fight_area_2".
            return string.Format("spirit_fight_area_{0}", (byte)data.SpiritAttribute);
        }

        #region 精灵战技属性相关 计算这几个属性攻击/生命/法力

        /// <summary>
        /// Sums attack, HP and MP over the team's spirits, using each owned spirit's group and
        /// current level. A member with no matching stats row adds nothing.
        /// </summary>
        public void GetTeamsSpiritBattleAllProperty(List<SpriteTeamBase> _list, out uint atk, out uint hp, out uint mp)
        {
            atk = hp = mp = 0;
            for (int i = 0; i < _list.Count; i++)
            {
                // Each member id must be in ownerSpiritDic; a null here would throw on the Config
                // access below.
                ClientSpiritData _spiritData = GetOwnedSpiritData(_list[i].m_strSpriteID);
                // Takes every stats row of the spirit's group, then picks the one at the spirit's
                // level.
                List<Item_t_spirit_fight_monsterlevel> configs = new List<Item_t_spirit_fight_monsterlevel>(Config_t_spirit_fight_monsterlevel.Singleton.Array.Where(x => x.f_SpiritID == _spiritData.Config.f_Group));
                if (configs != null)
                {
                    Item_t_spirit_fight_monsterlevel config = configs.Find(x => x.f_Level == _spiritData.CurrentLevel);
                    if (config != null)
                    {
                        atk += config.f_Attack;
                        hp += config.f_HP;
                        mp += config.f_MagicPoint;
                    }
                }
            }
        }

        /// <summary>
        /// Same sum as above for another player's spirits. The group comes from each spirit's type
        /// id and the level from the message. A null list gives three zeros.
        /// </summary>
        public void GetOtherPlayerSpiritBattleAllProperty(List<SpriteBase> _list, out uint atk, out uint hp, out uint mp)
        {
            atk = hp = mp = 0;
            if (_list == null) return;
            for (int i = 0; i < _list.Count; i++)
            {
                Item_t_spirit _spiritData = Config_t_spirit.Singleton.GetConfigById(_list[i].m_nTypeID);
                List<Item_t_spirit_fight_monsterlevel> configs = new List<Item_t_spirit_fight_monsterlevel>(Config_t_spirit_fight_monsterlevel.Singleton.Array.Where(x => x.f_SpiritID == _spiritData.f_Group));
                if (configs != null)
                {
                    Item_t_spirit_fight_monsterlevel config = configs.Find(x => x.f_Level == _list[i].m_nLevel);
                    if (config != null)
                    {
                        atk += config.f_Attack;
                        hp += config.f_HP;
                        mp += config.f_MagicPoint;
                    }
                }
            }
        }

        /// <summary>
        /// 获取单个精灵的属性（战技界面使用）
        /// </summary>
        public string GetSingleSpiritATK(uint spiritID, uint level)
        {
            // "N/A" when no stats row exists for this spirit id and level. Otherwise the same
            // query runs again to read the value.
            if (Config_t_spirit_fight_monsterlevel.Singleton.Array.FirstOrDefault(x => x.f_SpiritID == spiritID && x.f_Level == level) == null)
            {
                return "N/A";
            }
            return Config_t_spirit_fight_monsterlevel.Singleton.Array.FirstOrDefault(x => x.f_SpiritID == spiritID && x.f_Level == level).f_Attack.ToString();
        }
        public string GetSingleSpiritHP(uint spiritID, uint level)
        {
            if (Config_t_spirit_fight_monsterlevel.Singleton.Array.FirstOrDefault(x => x.f_SpiritID == spiritID && x.f_Level == level) == null)
            {
                return "N/A";
            }
            return Config_t_spirit_fight_monsterlevel.Singleton.Array.FirstOrDefault(x => x.f_SpiritID == spiritID && x.f_Level == level).f_HP.ToString();
        }
        public string GetSingleSpiritMP(uint spiritID, uint level)
        {
            if (Config_t_spirit_fight_monsterlevel.Singleton.Array.FirstOrDefault(x => x.f_SpiritID == spiritID && x.f_Level == level) == null)
            {
                return "N/A";
            }
            uint num = Config_t_spirit_fight_monsterlevel.Singleton.Array.FirstOrDefault(x => x.f_SpiritID == spiritID && x.f_Level == level).f_MagicPoint;
            // MP is stored in hundredths and shown as a percent. For example, 2500 gives "25%" and
            // 1250 gives "12.5%".
            return string.Format("{0}{1}", (num / 100.0f).ToString(), "%");
        }
        /// <summary>
        /// "N/A" when the skill id has no config row; otherwise returns the configured name.
        /// </summary>
        public string GetSpiritBattleSkillName(uint skillID)
        {
            if (Config_t_spirit_skill.Singleton.Array.FirstOrDefault(x => x.f_SkillID == skillID) == null)
            {
                return "N/A";
            }
            return Config_t_spirit_skill.Singleton.Array.FirstOrDefault(x => x.f_SkillID == skillID).f_SkillName;
        }
        /// <summary>
        /// "N/A" when the skill id has no config row; otherwise returns the configured description.
        /// </summary>
        public string GetSpiritBattleSkillDESC(uint skillID)
        {
            if (Config_t_spirit_skill.Singleton.Array.FirstOrDefault(x => x.f_SkillID == skillID) == null)
            {
                return "N/A";
            }
            return Config_t_spirit_skill.Singleton.Array.FirstOrDefault(x => x.f_SkillID == skillID).f_SkillDescription;
        }
        /// <summary>
        /// "N/A" when the skill id has no config row; otherwise returns the configured icon name.
        /// </summary>
        public string GetSpiritBattleSkillSpriteName(uint skillID)
        {
            if (Config_t_spirit_skill.Singleton.Array.FirstOrDefault(x => x.f_SkillID == skillID) == null)
            {
                return "N/A";
            }
            return Config_t_spirit_skill.Singleton.Array.FirstOrDefault(x => x.f_SkillID == skillID).f_SkillIcon;
        }

        #endregion

        #endregion




        #region 精灵经验相关
        /// <summary>
        /// Reads the exp value of the spirit level row keyed 50.
        /// </summary>
        public uint GetSpiritMaxExp()
        {
            return Config_t_spirit_level.Singleton.GetConfig(50).f_RoleExp;
        }
        /// <summary>
        /// 获取升级所需 经验。某等级对应值
        /// </summary>
        public uint GetSpiritTotalExp(uint level)
        {
            // Reads the exp value of the spirit level row for the given level.
            return Config_t_spirit_level.Singleton.GetConfig(level).f_RoleExp;
        }
        /// <summary>
        /// Reads the exp value of the spirit level row keyed 30.
        /// </summary>
        public uint GetSpiritMaxExpBeforeBreak()
        {
            return Config_t_spirit_level.Singleton.GetConfig(30).f_RoleExp;
        }
        #endregion



        #endregion

        #region 战技界面以及选关界面的筛选相关
        /// <summary>
        /// Only the None value has a label, the localized "all difficulties"; any other level gives
        /// an empty string.
        /// </summary>
        public string GetStrSpiritFightFilterTeamLevel(ESpriteTeamLevel level)
        {
            string str = "";
            switch (level)
            {
                case ESpriteTeamLevel.ESpriteTeamLevel_None:
                    str = Localization.Get("全部难度");
                    break;
                default:
                    break;
            }

            return str;
        }

        /// <summary>
        /// Area id 0 stands for all areas; any other id gives an empty string, since real areas use
        /// their config name.
        /// </summary>
        public string GetStrSpiritFightFilterArea(uint areaID)
        {
            string str = "";
            switch (areaID)
            {
                case 0:
                    str = Localization.Get("全部地区");
                    break;
                default:
                    break;
            }

            return str;
        }

        /// <summary>
        /// Group 0 stands for all stages; any other group gives an empty string.
        /// </summary>
        public string GetStrSpiritFightFilterGroup(uint group)
        {
            string str = "";
            switch (group)
            {
                case 0:
                    str = Localization.Get("全部关卡");
                    break;
                default:
                    break;
            }

            return str;
        }

        /// <summary>
        /// 当前装备的战队ID
        /// </summary>
        public byte CurTrainerTeamId
        {
            get
            {
                // With no teams at all, team id 1 is reported. With teams but none equipped,
                // FirstOrDefault yields a default pair, so the id is 0.
                if (MapTeams.Count == 0)
                    return 1;
                return m_mapTeams.FirstOrDefault(x => x.Value.m_bEquip).Key;
            }
        }

        /// <summary>
        /// 当前装备的战队
        /// </summary>
        public SpriteTeam CurTrainerTeamSprites
        {
            get
            {
                // Null both when there are no teams and when no team is equipped.
                if (MapTeams.Count == 0)
                    return null;
                return m_mapTeams.FirstOrDefault(x => x.Value.m_bEquip).Value;
            }
        }

        public SpriteTeam GetDefaultTeam()
        {
            if (MapTeams.Count == 0)
                return null;
            // The first team in the dictionary's enumeration order, which is not guaranteed to be
            // the lowest id.
            return m_mapTeams.Values.ToList()[0];
        }

        /// <summary>
        /// Returns a new sorted list and leaves the input untouched. isDown puts the highest level
        /// first. Spirits with equal levels keep their input order.
        /// </summary>
        public static List<ClientSpiritData> SortByLevel(List<ClientSpiritData> list, bool isDown)
        {
            if (isDown)
            {
                list = list.OrderByDescending(x => x.CurrentLevel).ToList();
            }
            else
            {
                list = list.OrderBy(x => x.CurrentLevel).ToList();
            }
            return list;
        }

        /// <summary>
        /// With isDown, broken spirits (m_bBreak true) come first because false sorts before true
        /// on !m_bBreak, then higher stars come first. Otherwise unbroken spirits come first, then
        /// stars ascend.
        /// </summary>
        public static List<ClientSpiritData> SortByStar(List<ClientSpiritData> list, bool isDown)
        {
            if (isDown)
            {
                list = list.OrderBy(x => !x.m_bBreak).ThenByDescending(x => x.Config.f_SpiritStar).ToList();
            }
            else
            {
                list = list.OrderBy(x => x.m_bBreak).ThenBy(x => x.Config.f_SpiritStar).ToList();
            }
            return list;
        }

        /// <summary>
        /// 通用筛选
        /// </summary>
        public static List<ClientSpiritData> ChooseSpiritDataByCommonSelect(List<ClientSpiritData> data, SpiritFilter res)
        {
            // Attribute filter: compares the config's f_SpiritClan, cast to eSpiritAttribute.
            if (res.spiritAttribute != null && res.spiritAttribute.Count > 0)
            {
                data = data.FindAll(x => res.spiritAttribute.Contains((eSpiritAttribute)x.Config.f_SpiritClan));
            }
            if (res.spiritRarities != null && res.spiritRarities.Count > 0)
            {
                // Rarity filter: compares f_SpiritQuality, cast to eSpiritQuality.
                data = data.FindAll(x => res.spiritRarities.Contains((eSpiritQuality)x.Config.f_SpiritQuality));
            }
            if (res.spiritSkillStyles != null && res.spiritSkillStyles.Count > 0)
            {
                // Skill-style filter: reads BattleSkillConfig, which each spirit must have when
                // this filter is active.
                data = data.FindAll(x => res.spiritSkillStyles.Contains((eSpiritSkillStyle)x.BattleSkillConfig.f_SkillType));
            }
            if (res.spiritStyles != null && res.spiritStyles.Count > 0)
            {
                // Keeps a spirit when Find returns a non-zero chosen style that appears in its
                // SpiritBelongSkill.
                data = data.FindAll(x => res.spiritStyles.Find(y => x.SpiritBelongSkill.Contains(y)) != 0);
            }
            if (res.spiritStarLevels != null && res.spiritStarLevels.Count > 0)
            {
                // Star-level filter: compares the spirit's StarLevel directly.
                data = data.FindAll(x => res.spiritStarLevels.Contains(x.StarLevel));
            }
            return data;
        }


        /// <summary>
        /// Rebuilds the open-chapter list. A chapter is open when its f_ChapterCondition is 0 or
        /// names a chapter already in the trainer's m_setChapter. spriteRole must be set before
        /// this runs.
        /// </summary>
        void RefreshOpenChapters()
        {
            m_OpenChapter.Clear();
            List<uint> chapters = spriteRole.m_setChapter;
            foreach (var item in Config_t_spirit_fight_chapter.Singleton.configDic)
            {
                if (item.Value.f_ChapterCondition == 0 || chapters.Contains(item.Value.f_ChapterCondition))
                {
                    m_OpenChapter.Add(item.Value.f_ChapterID);
                }
            }
        }

        /// <summary>
        /// 得到列表：过滤区域筛选 地区
        /// </summary>
        public List<SpiritFightFilter> GetListSpiritFightFilterArea(bool isShowAll = false)
        {
            // The "all areas" entry is added only when isShowAll is set and no real area uses key
            // 0, so it never duplicates a configured area.
            m_listSpiritFightFilterArea.Clear();
            if (!Config_t_spirit_fight_area.Singleton.configDic.Keys.ToList().Contains(0) && isShowAll)
            {
                SpiritFightFilter _filter = new SpiritFightFilter();
                _filter.m_FilterKey = 0u;
                _filter.m_FilterIndex = 0u;
                _filter.m_FilterName = GetStrSpiritFightFilterArea(0u);
                _filter.m_FilterOpen = true;
                m_listSpiritFightFilterArea.Add(_filter);
            }
            List<uint> openAreaIds = new List<uint>();
            // Collects, once each, the areas that hold at least one open chapter; these decide
            // each area's open flag below.
            for (int i = 0, length = m_OpenChapter.Count; i < length; i++)
            {
                Item_t_spirit_fight_chapter chapterCfg = Config_t_spirit_fight_chapter.Singleton.GetConfig(m_OpenChapter[i]);
                if (!openAreaIds.Contains(chapterCfg.f_AreaID))
                {
                    openAreaIds.Add(chapterCfg.f_AreaID);
                }
            }
            // curTime goes only to IsInConfigWeekDay below, whose result is not kept; the open
            // flag depends on openAreaIds alone.
            int curTime = ClientPlayer.Singleton.SavedServerTime;
            foreach (KeyValuePair<uint, Item_t_spirit_fight_area> item in Config_t_spirit_fight_area.Singleton.configDic)
            {
                Common.CommonFunc.IsInConfigWeekDay(item.Value.f_OpenTime, curTime);
                SpiritFightFilter _filter = new SpiritFightFilter();
                _filter.m_FilterKey = item.Key;
                _filter.m_FilterIndex = item.Key;
                _filter.m_FilterName = item.Value.f_AreaName;
                // An area shows as open when any of its chapters is open, whatever its f_OpenTime.
                _filter.m_FilterOpen = openAreaIds.Contains(item.Key);
                m_listSpiritFightFilterArea.Add(_filter);
            }
            return m_listSpiritFightFilterArea;
        }

        /// <summary>
        /// 得到列表：过滤区域筛选 关卡
        /// </summary>
        public List<SpiritFightFilter> GetListSpiritFightFilterGroup(uint areaID, bool isShowAll = false)
        {
            // The optional "all stages" entry leaves m_FilterKey at its default and uses index 0.
            m_listSpiritFightFilterGroup.Clear();
            if (isShowAll)
            {
                SpiritFightFilter _filter = new SpiritFightFilter();
                _filter.m_FilterIndex = 0u;
                _filter.m_FilterName = GetStrSpiritFightFilterGroup(0u);
                _filter.m_FilterOpen = true;
                m_listSpiritFightFilterGroup.Add(_filter);
            }
            // Appends one entry per group of the area, each built by GetListFilterGroup from that
            // group's chapter.
            m_listSpiritFightFilterGroup.AddRange(GetListFilterGroup(areaID));
            return m_listSpiritFightFilterGroup;
        }

        /// <summary>
        /// 得到列表：过滤区域筛选 关卡
        /// </summary>
        List<SpiritFightFilter> GetListFilterGroup(uint areaID)
        {
            // Builds a new list each call. Each value from GetGroups is used as a chapter id; the
            // entry's key is that chapter and its index is the chapter's group.
            List<SpiritFightFilter> list = new List<SpiritFightFilter>();

            //所有开启的
            Dictionary<uint, uint> allGroup = Config_t_spirit_fight_chapter.Singleton.GetGroups(areaID);
            foreach (var groupKey in allGroup)
            {
                Item_t_spirit_fight_chapter config = Config_t_spirit_fight_chapter.Singleton.GetConfig(groupKey.Value);
                SpiritFightFilter _filter = new SpiritFightFilter();
                _filter.m_FilterKey = config.f_ChapterID;
                _filter.m_FilterIndex = config.f_ChapterGroup;
                _filter.m_FilterName = config.f_ChapterName;
                // A group shows as open when its representative chapter is in m_OpenChapter.
                _filter.m_FilterOpen = m_OpenChapter.Contains(config.f_ChapterID);
                list.Add(_filter);
            }
            return list;
        }

        /// <summary>
        /// 得到列表：过滤区域筛选 难度
        /// </summary>
        public List<SpiritFightFilter> GetListSpiritFightFilterDiff(uint group, bool isShowAll = false)
        {
            // Builds one entry per distinct difficulty among the group's chapters. Every
            // difficulty up to the highest open one is marked open. For example, chapters at
            // difficulties 1, 2 and 3 with open chapters at 1 and 2 give 1 and 2 open and 3
            // closed.
            m_listSpiritFightFilterDiff.Clear();

            List<ESpriteTeamLevel> levelIndex = new List<ESpriteTeamLevel>();

            List<uint> chapters = Config_t_spirit_fight_chapter.Singleton.GetListChapterIDByGroupID(group);

            ESpriteTeamLevel openMaxLevel = ESpriteTeamLevel.ESpriteTeamLevel_None;

            // First pass: finds the highest difficulty among the group's open chapters; it stays
            // None when none is open.
            for (int j = 0, jlength = chapters.Count; j < jlength; j++)
            {
                Item_t_spirit_fight_chapter config = Config_t_spirit_fight_chapter.Singleton.GetConfig(chapters[j]);
                if (config.f_ChapterDifficulty > (int)openMaxLevel && m_OpenChapter.Contains(config.f_ChapterID))
                {
                    openMaxLevel = (ESpriteTeamLevel)(int)config.f_ChapterDifficulty;
                }
            }

            if (isShowAll)
            {
                SpiritFightFilter _filter = new SpiritFightFilter();
                _filter.m_FilterKey = 0u;
                _filter.m_FilterIndex = 0u;
                _filter.m_FilterName = GetStrSpiritFightFilterTeamLevel(ESpriteTeamLevel.ESpriteTeamLevel_None);
                _filter.m_FilterOpen = true;
                // Recording None here keeps a chapter whose difficulty casts to None from adding a
                // second entry.
                levelIndex.Add(ESpriteTeamLevel.ESpriteTeamLevel_None);
                m_listSpiritFightFilterDiff.Add(_filter);
            }
            // Second pass: the first chapter seen for each difficulty supplies that entry's key
            // and name, so levelIndex prevents repeats.
            for (int j = 0, jlength = chapters.Count; j < jlength; j++)
            {
                Item_t_spirit_fight_chapter config = Config_t_spirit_fight_chapter.Singleton.GetConfig(chapters[j]);
                if (!levelIndex.Contains((ESpriteTeamLevel)(int)config.f_ChapterDifficulty))
                {
                    SpiritFightFilter _filter = new SpiritFightFilter();
                    _filter.m_FilterKey = config.f_ChapterID;
                    _filter.m_FilterIndex = config.f_ChapterDifficulty;
                    _filter.m_FilterName = config.f_ChapterDifficultyName;
                    _filter.m_FilterOpen = (int)openMaxLevel >= (int)config.f_ChapterDifficulty;
                    levelIndex.Add((ESpriteTeamLevel)(int)config.f_ChapterDifficulty);
                    m_listSpiritFightFilterDiff.Add(_filter);
                }
            }
            return m_listSpiritFightFilterDiff;
        }
        #endregion



        /// <summary>
        /// 战技界面重置速度
        /// </summary>
        public void ResetGameSpeed()
        {
            // Sets the speed back to 1 on the client side only; no request goes to the server.
            gameSpeed = 1;
        }

        void RegOnUpdateSpiritTrainerInfo(GameMsg_S2C_UpdateSpriteRoleInfo res)
        {
            // The level-up window opens only when the pushed level is higher than the stored one
            // and the player is not in a PVP team, meaning team info is null or has no players.
            if (spriteRole != null && res.m_rInfo.m_nLevel > spriteRole.m_nLevel)
            {
                if (m_SpriteTeamInfo == null || m_SpriteTeamInfo.m_listPlayer.Count == 0)
                {
                    Modules.UI.UI_TrainerLevelUp.Create(spriteRole.m_nLevel, res.m_rInfo.m_nLevel);
                }
            }
            spriteRole = res.m_rInfo;
            m_SpriteGrowUpInfo = res.m_rGrowUp;

            // Broadcasts "gather full" only on the step into the limit: the stored count was below
            // the daily limit and the new count equals it. This check must run before
            // selfCollectGatherTimes is overwritten. For example, with a limit of 5, going from 4
            // to 5 fires once, and 5 to 5 does not.
            if (!CollectTaskIsFull && spriteRole.m_nGatherNum == DayCollectGatherTimes)
            {
                Messenger.Broadcast(Str_OnCollectGatherFull);
            }
            selfCollectGatherTimes = spriteRole.m_nGatherNum;
            // Chapters are recomputed from the new trainer data before listeners are told about
            // the update.
            RefreshOpenChapters();
            Messenger.Broadcast(Str_OnPushUpdateSpiritTrainerInfo);
        }

        void RegOnUpdateSpiritSyncBreakSkill(GameMsg_S2C_Sprite_SyncBreakSkill res)
        {
            // The spirit must already be owned and have a BattleSkill; the skill id and level are
            // written into that existing object.
            ClientSpiritData data = GetOwnedSpiritData(res.m_strSpriteID);
            data.BattleSkill.m_nSkillID = res.m_nSkillID;
            data.BattleSkill.m_nSkillLevel = res.m_nSkillLevel;
        }

        void RegOnSpriteSummonSuc(GameMsg_S2C_Sprite_SummonSuc res)
        {
            // The summon-success push carries nothing this handler uses; it only raises the event.
            Messenger.Broadcast(Str_OnSpiritSummonSuccessRes);
        }

        void RegPushSpriteSyncHatchInfoRes(GameMSG_S2C_Sprite_SyncHatchInfo res)
        {
            // Replaces the whole map, so hatch counts from earlier replies are dropped.
            m_mapHatchTimes = res.m_mapHatchTimes;
        }

        public void SendGetRoleSpriteTeamInfo()
        {
            UIMessageMgr.ShowMsgWait(true);
            GameMsg_C2S_GetRoleSpriteTeamInfo msg = new GameMsg_C2S_GetRoleSpriteTeamInfo();
            // The reply handler sets the init flag and replaces trainer, team and skill state in
            // one step.
            AppInterface.ClientHandle.SendGetRoleSpriteTeamInfo(msg, OnGetRoleSpriteTeamInfoRes);
        }

        void OnGetRoleSpriteTeamInfoRes(GameMsg_S2C_GetRoleSpriteTeamInfoRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            // Marks the full snapshot as loaded; ClearClientSpiritBattleInfo clears it again.
            isInitSpiritTrainerInfo = true;
            spriteRole = res.m_rInfo;
            m_mapTeams = res.m_mapTeams;
            m_mapSpriteSkill = res.m_mapSpriteSkill;
            // Same transition test as in the trainer push: fires only when the stored count was
            // below the limit and the new count equals it.
            if (!CollectTaskIsFull && res.m_rInfo.m_nGatherNum == DayCollectGatherTimes)
            {
                Messenger.Broadcast(Str_OnCollectGatherFull);
            }
            selfCollectGatherTimes = spriteRole.m_nGatherNum;
            // Copies each battle skill onto the owned spirit's data. Every key must already be in
            // ownerSpiritDic, filled by OnSpriteSelfSprites, or GetOwnedSpiritData returns null
            // and the assignment throws.
            foreach (var item in m_mapSpriteSkill)
            {
                GetOwnedSpiritData(item.Key).BattleSkill = item.Value;
            }
            // Chapters are rebuilt before the broadcast so listeners read fresh openings.
            RefreshOpenChapters();
            Messenger<GameMsg_S2C_GetRoleSpriteTeamInfoRes>.Broadcast(Str_OnGetRoleSpriteTeamInfo, res);
        }

        public void SendGetOtherRoleSpriteTeamInfo(uint id)
        {
            UIMessageMgr.ShowMsgWait(true);
            GameMsg_C2S_GetOtherSpriteRoleInfo msg = new GameMsg_C2S_GetOtherSpriteRoleInfo();
            msg.m_nRoleID = id;
            // The reply is only rebroadcast; nothing about other players is cached by this
            // request.
            AppInterface.ClientHandle.SendGetOtherRoleSpriteTeamInfo(msg, OnGetOtherRoleSpriteTeamInfoRes);
        }

        void OnGetOtherRoleSpriteTeamInfoRes(GameMsg_S2C_GetOtherSpriteRoleInfoRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            Messenger<GameMsg_S2C_GetOtherSpriteRoleInfoRes>.Broadcast(Str_OnGetOtherRoleSpriteTeamInfo, res);
        }

        /// <summary>
        /// 训练师/精灵突破
        /// </summary>
        public void SendTrainerBreakUp(GameMsg_C2S_BreakRole msg)
        {
            UIMessageMgr.ShowMsgWait(true);
            AppInterface.ClientHandle.SendBreakRole(msg, OnTrainerBreakUpRes);
        }

        /// <summary>
        /// Type 0 is the trainer path: trainer info is replaced and the trainer break window opens.
        /// Any other type is a spirit break: consumed spirits leave both collections and
        /// Str_OnSpiritEvolutionSucceed fires with the broken spirit id.
        /// </summary>
        void OnTrainerBreakUpRes(GameMsg_S2C_BreakRoleRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode == 0)
            {
                if (res.m_nType == 0)
                {
                    spriteRole = res.m_rInfo;
                    Messenger.Broadcast(Str_OnPushUpdateSpiritTrainerInfo);
                    UI_TrainerBreakUp.Create(new TrainerOrSpiritBreakUpInfo()
                    {
                        breakUpType = UI_TrainerBreakUp.eBreakUpType.TrainerBreak,
                    });
                    return;
                }
                spiritBreakupInfo = new TrainerOrSpiritBreakUpInfo();
                spiritBreakupInfo.breakUpType = UI_TrainerBreakUp.eBreakUpType.SpiritBreak;
                spiritBreakupInfo.spiritData = GetOwnedSpiritData(res.m_strSpriteID);
                // spiritID_Consume must be filled by the caller before SendTrainerBreakUp. Ids not
                // in ownerSpiritDic are skipped. The list is cleared afterwards so it does not
                // carry over to the next break.
                for (int i = 0; i < spiritID_Consume.Count; i++)
                {
                    if (ownerSpiritDic.ContainsKey(spiritID_Consume[i]))
                    {
                        allSpiritList.Remove(ownerSpiritDic[spiritID_Consume[i]]);
                        ownerSpiritDic.Remove(spiritID_Consume[i]);
                        // Raised once for each removed spirit.
                        SpiritEvent?.Invoke(false);
                    }
                }
                spiritID_Consume.Clear();
                Messenger<string>.Broadcast(Str_OnSpiritEvolutionSucceed, res.m_strSpriteID);
            }
            else
            {
                // Any non-zero code is shown by using the code's text as the localization key.
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
            }
        }

        public void SendEditSpiritTeam(GameMsg_C2S_EditSpriteTeam msg)
        {
            UIMessageMgr.ShowMsgWait(true);
            AppInterface.ClientHandle.SendEditSpriteTeam(msg, OnSendEditSpiritTeam);
        }

        void OnSendEditSpiritTeam(GameMsg_S2C_EditSpriteTeamRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode == 0)
            {
                // On success the reply carries the complete team map and replaces the stored one.
                m_mapTeams = res.m_mapTeams;
                Messenger.Broadcast(Str_OnUpdateSpiritTeam);
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
            }
        }

        public void SendChooseSpiritTeam(byte teamID)
        {
            UIMessageMgr.ShowMsgWait(true);
            GameMsg_C2S_ChoiceSpriteTeam msg = new GameMsg_C2S_ChoiceSpriteTeam();
            msg.m_nTeamID = teamID;
            AppInterface.ClientHandle.SendChoiceSpriteTeam(msg, OnChooseSpiritTeamRes);
        }

        void OnChooseSpiritTeamRes(GameMsg_S2C_ChoiceSpriteTeamRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode == 0)
            {
                // Choosing a team returns the full team map, with the new m_bEquip flags, which
                // CurTrainerTeamId reads.
                m_mapTeams = res.m_mapTeams;
                Messenger.Broadcast(Str_OnUpdateSpiritTeam);
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
            }
        }

        public void SendChangeSpiritLockState(Dictionary<string, bool> dic)
        {
            UIMessageMgr.ShowMsgWait(true);
            GameMsg_C2S_LockSprite msg = new GameMsg_C2S_LockSprite();
            msg.m_mapLock = dic;
            // Sends the whole lock-state dictionary as given. The reply only confirms success or
            // shows the code; no lock state is stored here.
            AppInterface.ClientHandle.SendLockSprite(msg, OnSendChangeSpiritLockStateRes);
        }

        void OnSendChangeSpiritLockStateRes(GameMsg_S2C_LockSpriteRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode == 0)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("修改精灵锁定状态成功！"));
                Messenger.Broadcast(Str_ChangeSpiritLockStateSucced);
            }
            else
            {
                UIMessageMgr.ShowMessageTips(Localization.Get(res.m_nMsgCode.ToString()));
            }
        }

        public void SendUseSpriteItem(uint itemID)
        {
            UIMessageMgr.ShowMsgWait(true);
            GameMsg_C2S_UseSpriteItem msg = new GameMsg_C2S_UseSpriteItem();
            msg.m_nTypeID = itemID;
            AppInterface.ClientHandle.SendUseSpriteItem(msg, SendUseSpriteItemRes);
        }

        void SendUseSpriteItemRes(GameMsg_S2C_UseSpriteItemRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode == 0)
            {
                // On success only the growth info is replaced; item counts are left alone here.
                m_SpriteGrowUpInfo = res.m_rGrowUp;
                UIMessageMgr.ShowMessageTips(Localization.Get("成功使用"));
                Messenger.Broadcast(Str_UseSpriteItemRes);
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
            }
        }

        public void SendUpgradeSpiritSkill(string singleID, uint skillID)
        {
            UIMessageMgr.ShowMsgWait(true);
            GameMsg_C2S_SpriteSkillUpLevel msg = new GameMsg_C2S_SpriteSkillUpLevel();
            msg.m_strSpriteID = singleID;
            msg.m_nSkillID = skillID;
            AppInterface.ClientHandle.SendSpriteSkillUpLevel(msg, OnSendUpgradeSpiritSkillRes);
        }

        void OnSendUpgradeSpiritSkillRes(GameMsg_S2C_SpriteSkillUpLevelRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            // Success and failure alike go to listeners in the raw reply; no skill data is updated
            // here.
            Messenger<GameMsg_S2C_SpriteSkillUpLevelRes>.Broadcast(Str_OnUpgradeSpiritSkillSucceedRes, res);
        }

        public void SendGetSpriteRolePowerInfo()
        {
            UIMessageMgr.ShowMsgWait(true);
            GameMsg_C2S_GetSpriteRolePowerInfo msg = new GameMsg_C2S_GetSpriteRolePowerInfo();
            AppInterface.ClientHandle.SendGetSpriteRolePowerInfo(msg, OnGetSpriteRolePowerInfoRes);
        }

        void OnGetSpriteRolePowerInfoRes(GameMsg_S2C_GetSpriteRolePowerInfoRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            // Stores the recovery time from the server; SetRecoveryTime writes the same field.
            m_nRecoveryTime = res.m_nRecoveryTime;
            Messenger.Broadcast(Str_GetSpriteRolePowerInfoRes);
        }

        /// <summary>
        /// Gather point id to its latest info. SetGatherPoints replaces it on room entry, refresh
        /// pushes update it, and state pushes remove points from it.
        /// </summary>
        Dictionary<ushort, SpriteGatherRefreshInfo> mapGatherPoints = new Dictionary<ushort, SpriteGatherRefreshInfo>();
        public Dictionary<ushort, SpriteGatherRefreshInfo> MapGatherPoints
        {
            get { return mapGatherPoints; }
        }

        /// <summary>
        /// On an existing point, only a change in id or state triggers a refresh. The stored entry
        /// is then replaced, so later pushes are compared with the latest value seen.
        /// </summary>
        public void NotifySpiritCityRefreshGather(GameMsg_S2C_SyncRefreshGather res)
        {
            // needRefreshPoint is one shared list that is cleared here and passed to listeners. A
            // listener that keeps the list sees it emptied by the next push, so it must copy it to
            // keep the data.
            needRefreshPoint.Clear();
            foreach (var item in res.m_mapGatherPoints)
            {
                if (mapGatherPoints.ContainsKey(item.Key))
                {
                    SpriteGatherRefreshInfo data = mapGatherPoints[item.Key];
                    if (data.m_nID != item.Value.m_nID || data.m_nState != item.Value.m_nState)
                    {
                        mapGatherPoints[item.Key] = item.Value;
                        needRefreshPoint.Add(item.Key);
                    }
                }
                else
                {
                    // A point not seen before is added and always counts as changed.
                    mapGatherPoints.Add(item.Key, item.Value);
                    needRefreshPoint.Add(item.Key);
                }
            }
            if (needRefreshPoint.Count > 0)
            {
                Messenger<List<ushort>>.Broadcast(Str_OnPushRefreshSpiritGather, needRefreshPoint);
            }
        }
        //进房间取refreshResource
        public void SetGatherPoints(object obj)
        {
            // Copies the incoming dictionary so later edits here do not touch the caller's. obj
            // must really be this dictionary type, or the cast throws.
            mapGatherPoints = new Dictionary<ushort, SpriteGatherRefreshInfo>((Dictionary<ushort, SpriteGatherRefreshInfo>)obj);
        }
        List<ushort> needRefreshPoint = new List<ushort>();
        public void NotifySpiritCityRefreshGatherPointState(GameMsg_S2C_SyncRefreshGatherPointState res)
        {
            // Pushes for points not in the map are ignored.
            if (mapGatherPoints.ContainsKey(res.m_nPoint))
            {
                // Only state 2 is handled. The destroy event is broadcast before the entry is
                // removed, so listeners can still look up the point.
                if (res.m_nState == 2)
                {
                    Messenger<ushort>.Broadcast(Str_OnPushDestroySpiritGather, res.m_nPoint);
                    mapGatherPoints.Remove(res.m_nPoint);
                }
            }
        }

        public void SendSpiritCityGather(GameMsg_C2S_SpriteGather msg, Action<GameMsg_S2C_SpriteGatherRes> res)
        {
            UIMessageMgr.ShowMsgWait(true);
            // The caller supplies the reply handler; this method only turns the wait indicator on,
            // so that handler must turn it off.
            ClientHandle.SendSpiritCityGather(msg, res);
        }

        public void SendEndSpiritCityGather(GameMsg_C2S_EndGather msg)
        {
            UIMessageMgr.ShowMsgWait(true);
            ClientHandle.SendEndSpiritCityGather(msg, OnSendEndSpiritCityGatherRes);
        }

        void OnSendEndSpiritCityGatherRes(GameMsg_S2C_EndGatherRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode == 0)
            {
                // Same step-into-limit test as the other gather updates, run before the stored
                // count changes.
                if (!CollectTaskIsFull && res.m_nTimes == DayCollectGatherTimes)
                {
                    Messenger.Broadcast(Str_OnCollectGatherFull);
                }
                selfCollectGatherTimes = res.m_nTimes;
                UI_ItemRewardWnd.Create(res.m_listReward, UIFlag.none);
                // Adds a one-shot listener for the reward window closing; OnShowCollectRewardEnd
                // removes it again, so the count tip shows once per reward.
                Messenger.AddListener("ItemRewardWndClose", OnShowCollectRewardEnd);
            }
            else
            {
                UIMessageMgr.ShowMessageTips(Localization.Get(res.m_nMsgCode.ToString()));
            }
        }

        void OnShowCollectRewardEnd()
        {
            Messenger.RemoveListener("ItemRewardWndClose", OnShowCollectRewardEnd);
            // Shows today's count against the daily limit, for example 3 and 5.
            UIMessageMgr.ShowMessageTips(string.Format(Localization.Get("今日已采集 {0}/{1}"), selfCollectGatherTimes, DayCollectGatherTimes));
        }

        void RegUpdateMaxClothMagnificence(GameMsg_S2C_UpdateMaxClothMagnificence res)
        {
            // Copies the maximum magnificence and clothes types onto the player's role info;
            // nothing is kept here.
            CSingleton<ClientPlayer>.Singleton.RoleInfo.MaxClothMagnificence = res.m_nMaxClothMagnificence;
            CSingleton<ClientPlayer>.Singleton.RoleInfo.MaxClothType(res.m_mapClothesType);
        }

        void RegUpdateCurClothMagnificence(GameMsg_S2C_UpdateCurClothMagnificence res)
        {
            CSingleton<ClientPlayer>.Singleton.RoleInfo.CurClothMagnificence = res.m_nCurClothMagnificence;
        }

        void RegUpdateTotalClothMagnificence(GameMsg_S2C_UpdateTotalClothMagnificence res)
        {
            CSingleton<ClientPlayer>.Singleton.RoleInfo.TotalClothMagnificence = res.m_nTotalClothMagnificence;
        }

        #region 7.0之后精灵PVP

        #region 队伍管理
        public void SendMsgPVPSpriteTeamList(ushort page, byte count, List<uint> chapters)
        {
            // No wait indicator for this list request, so the reply handler only rebroadcasts the
            // page number and the teams.
            ClientHandle.SendMsgPVPSpriteTeamList(page, count, chapters, OnPVPSpriteTeamListRes);
        }

        void OnPVPSpriteTeamListRes(GameMsg_S2C_PVP_Sprite_TeamListRes res)
        {
            Messenger<ushort, List<SpriteTeamInfo>>.Broadcast(Str_OnSpriteFightTeamListRes, res.m_nPage, res.m_listTeams);
        }

        public void SendMsgPVPSpriteCreateTeam(CreateSpriteTeamBase teamBase, byte presentID)
        {
            UIMessageMgr.ShowMsgWait(true);
            ClientHandle.SendMsgPVPSpriteCreateTeam(teamBase, presentID, OnPVPSpriteCreateTeamRes);
        }

        void OnPVPSpriteCreateTeamRes(GameMsg_S2C_PVP_Sprite_CreateTeamRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode == 0)
            {
                // Creating a team stores nothing here; the team itself arrives later through
                // RegPVPSpriteNotifyTeam.
                Messenger.Broadcast(Str_OnSpriteFightCreateTeamRes);
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
            }
        }

        public void SendMsgPVPSpriteEnterTeam(uint teamID, byte presetID)
        {
            UIMessageMgr.ShowMsgWait(true);
            ClientHandle.SendMsgPVPSpriteEnterTeam(teamID, presetID, OnPVPSpriteEnterTeamRes);
        }

        void OnPVPSpriteEnterTeamRes(GameMsg_S2C_PVP_Sprite_EnterTeamRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode == 0)
            {
                // Entering a team opens the team info window with id 0u; team details come through
                // the team notify push.
                Modules.UI.UI_Spirit_Fight_TeamInfoWnd.Create(0u, Modules.UI.UIFlag.ui_spirit_fight_find_team);
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
            }
        }

        public void SendMsgPVPSpriteQuickTeam(byte presetID)
        {
            UIMessageMgr.ShowMsgWait(true);
            GameMsg_C2S_PVP_Sprite_QuickTeam msg = new GameMsg_C2S_PVP_Sprite_QuickTeam();
            msg.m_nPresetID = presetID;
            ClientHandle.SendMsgPVPSpriteQuickTeam(msg, OnPVPSpriteQuickTeamRes);
        }

        void OnPVPSpriteQuickTeamRes(GameMsg_S2C_PVP_Sprite_QuickTeamRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode == 0)
            {
                Modules.UI.UI_Spirit_Fight_TeamInfoWnd.Create(0u, Modules.UI.UIFlag.ui_spirit_fight_find_team);
            }
            else
            {
                // On failure the error event fires before the message box, so listeners can reset
                // their quick-match state.
                Messenger.Broadcast(Str_OnSpriteFightQuickTeamResError);
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
            }
        }

        public void SendMsgPVPSpriteQuitTeam()
        {
            UIMessageMgr.ShowMsgWait(true);
            ClientHandle.SendMsgPVPSpriteQuitTeam(OnPVPSpriteQuitTeamRes);
        }

        void OnPVPSpriteQuitTeamRes(GameMsg_S2C_PVP_Sprite_QuitTeamRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode == 0)
            {
                // Clears the team so spriteTeamInfo returns null. RegOnUpdateSpiritTrainerInfo
                // treats null as not in a team, while RegPVPSpriteStartGame needs a team to be
                // present.
                m_SpriteTeamInfo = null;
                Messenger.Broadcast(Str_OnSpriteFightQuitTeamRes);
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
            }
        }

        public void SendMsgPVPSpriteChangeState(bool ready)
        {
            UIMessageMgr.ShowMsgWait(true);
            ClientHandle.SendMsgPVPSpriteChangeState(ready, OnPVPSpriteChangeStateRes);
        }

        void OnPVPSpriteChangeStateRes(GameMsg_S2C_PVP_Sprite_ChangeStateRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode == 0)
            {
                // Broadcasts the ready flag echoed by the server rather than the one sent.
                Messenger<bool>.Broadcast(Str_OnSpriteFightChangeStateRes, res.m_bReady);
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
            }
        }

        public void SendMsgPVPSpriteChangePreset(byte presetID)
        {
            UIMessageMgr.ShowMsgWait(true);
            ClientHandle.SendMsgPVPSpriteChangePreset(presetID, OnPVPSpriteChangePresetRes);
        }

        void OnPVPSpriteChangePresetRes(GameMsg_S2C_PVP_Sprite_ChangePresetRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode == 0)
            {
                // Broadcasts the preset id confirmed by the server.
                Messenger<byte>.Broadcast(Str_OnSpriteFightChangePresetRes, res.m_nPresetID);
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
            }
        }

        public void SendMsgPVPSpriteChangeTeam(CreateSpriteTeamBase team)
        {
            UIMessageMgr.ShowMsgWait(true);
            ClientHandle.SendMsgPVPSpriteChangeTeam(team, OnPVPSpriteChangeTeamRes);
        }

        void OnPVPSpriteChangeTeamRes(GameMsg_S2C_PVP_Sprite_ChangeTeamRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode == 0)
            {
                Messenger.Broadcast(Str_OnSpriteFightChangeTeamRes);
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
            }
        }

        public void SendMsgPVPSpriteGetInviteeList()
        {
            UIMessageMgr.ShowMsgWait(true);
            ClientHandle.SendMsgPVPSpriteGetInviteeList(OnPVPSpriteGetInviteeListRes);
        }

        void OnPVPSpriteGetInviteeListRes(GameMsg_S2C_PVP_Sprite_GetInviteeListRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            // Forwards the invitable players with no filtering.
            Messenger<List<BasePlayerInfo>>.Broadcast(Str_OnSpriteFightGetInviteeList, res.m_listPlayers);
        }

        public void SendMsgPVPSpriteInvitePlayer(List<uint> setInvitedID)
        {
            UIMessageMgr.ShowMsgWait(true);
            ClientHandle.SendMsgPVPSpriteInvitePlayer(setInvitedID, OnPVPSpriteInvitePlayerRes);
        }

        void OnPVPSpriteInvitePlayerRes(GameMsg_S2C_PVP_Sprite_InvitePlayerRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode == 0)
            {
                // Broadcasts a plain string event on success.
                Messenger.Broadcast("RefreshInvitePlayersTimeCountDown");
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
            }
        }

        public void RegPVPSpriteNotifyInvited(GameMsg_S2C_PVP_Sprite_NotifyInvited res)
        {
            // Invitations are dropped while a dance is running, while the novice guide is running,
            // when the player's setting refuses invitations, or when the leader is on the
            // blacklist.
            if (AppInterface.DanceModule.DanceLogic != null)
            {
                return;
            }
            if (NoviceGuide.IsRunning)
            {
                return;
            }
            if (CSingleton<ClientSetting>.Singleton.GetAcceptInvitation())
            {
                if (CSingleton<ClientFriend>.Singleton.IsInBlackList(res.m_nLeaderID))
                    return;

                List<InviterInfo> listInfo = new List<InviterInfo>();
                InviterInfo info = new InviterInfo();
                info.m_nRoleId = res.m_nLeaderID;
                info.m_nSex = res.m_nSex;
                info.m_strName = res.m_strName;
                listInfo.Add(info);
                // Reuses the room-invite window: the team id goes in as the room id, the leader as
                // host, and the chapter id travels in m_nExtend.
                UI_ResponseInviteWnd.Create(new RoomInviterInfo
                {
                    m_nRoomId = res.m_nTeamID,
                    m_nHostRoleID = res.m_nLeaderID,
                    m_nRoomType = 61,
                    m_listInfo = listInfo,
                    m_nExtend = res.m_nChapterID,
                });
            }
            else
            {
                Debug.Log("not accept invitation!");
            }
        }
        #endregion

        #region 战斗
        public void SendMsgPVPSpriteStart()
        {
            // Has no callback; the reply arrives through the OnPVPSpriteStartRes push handler
            // registered in RegisterMessage.
            ClientHandle.SendMsgPVPSpriteStart();
        }

        void OnPVPSpriteStartRes(GameMsg_S2C_PVP_Sprite_StartRes res)
        {
            if (res.m_nMsgCode == 0)
            {
                // Connects to the battle server address from the reply, then, once connected, logs
                // in with the team id and the player's own role id.
                CSingleton<ClientCasualBattle>.Singleton.Connect(res.m_strAddr, res.m_nPort, () =>
                {
                    SendMsgPVPSpriteGameLogin(res.m_nTeamID, ClientPlayer.Singleton.RoleInfo.RoleID);
                });
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
            }
        }

        public void RegPVPSpriteNotifyTeam(GameMsg_S2C_PVP_Sprite_NotifyTeam res)
        {
            // Stores the pushed team as the current one before listeners run, so they can read
            // spriteTeamInfo.
            m_SpriteTeamInfo = res.m_team;
            Messenger<SpriteTeamInfo>.Broadcast(Str_OnSpriteFightNotifyTeam, res.m_team);
        }

        public void SendMsgPVPSpriteDissTeam()
        {
            UIMessageMgr.ShowMsgWait(true);
            ClientHandle.SendMsgPVPSpriteDissTeam(OnPVPSpriteDissRoomRes);
        }

        void OnPVPSpriteDissRoomRes(GameMsg_S2C_PVP_Sprite_DissRoomRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode != 0)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
            }
        }

        public void RegPVPSpriteReward(GameMsg_S2C_PVP_Sprite_Reward res)
        {
            // A winning result adds the chapter to the completed set if it is new and recomputes
            // openings before the reward event fires.
            if (res.m_bSuccess)
            {
                if (!spriteRole.m_setChapter.Contains(res.m_nChapterID))
                {
                    spriteRole.m_setChapter.Add(res.m_nChapterID);
                    RefreshOpenChapters();
                }
            }
            Messenger<GameMsg_S2C_PVP_Sprite_Reward>.Broadcast(Str_SpriteBattleReward, res);
        }

        public void SendMsgPVPSpriteGetRoleSprite(uint roleID)
        {
            // Serves the cached entry if it was fetched at most 60 seconds ago, measured by
            // Time.time in whole seconds. For example, an entry fetched at 100 is reused at 150
            // and refetched at 161.
            if (m_DicOtherSpriteRole.ContainsKey(roleID) && (uint)Time.time - m_DicOtherSpriteRole[roleID].m_LastTime <= 60)    // 60s 刷新一次信息
            {
                Messenger<uint, SpriteRole>.Broadcast(Str_OnSpriteFightGetRoleSpriteRes, roleID, m_DicOtherSpriteRole[roleID]);
                return;
            }
            UIMessageMgr.ShowMsgWait(true);
            ClientHandle.SendMsgPVPSpriteGetRoleSprite(roleID, OnPVPSpriteGetRoleSpriteRes);
        }

        void OnPVPSpriteGetRoleSpriteRes(GameMsg_S2C_PVP_Sprite_GetRoleSpriteRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode == 0)
            {
                // Stamps the fetch time before caching, so the 60-second check above has a base.
                res.m_roleSprite.m_LastTime = (uint)Time.time;
                if (!m_DicOtherSpriteRole.ContainsKey(res.m_nRoleID))
                    m_DicOtherSpriteRole.Add(res.m_nRoleID, res.m_roleSprite);
                else
                    m_DicOtherSpriteRole[res.m_nRoleID] = res.m_roleSprite;
                Messenger<uint, SpriteRole>.Broadcast(Str_OnSpriteFightGetRoleSpriteRes, res.m_nRoleID, res.m_roleSprite);
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
            }
        }

        public void SendMsgPVPSpriteGameLogin(uint teamID, uint roleID)
        {
            UIMessageMgr.ShowMsgWait(true);
            // Goes through PVPClientHandle, which is the connection opened in OnPVPSpriteStartRes.
            AppInterface.PVPClientHandle.SendMsgPVPSpriteGameLogin(teamID, roleID, OnPVPSpriteGameLogin);
        }

        void OnPVPSpriteGameLogin(GameMsg_P2C_PVP_Sprite_GameLoginRes res)
        {
            // The login reply only turns the wait indicator off.
            UIMessageMgr.ShowMsgWait(false);

        }

        public void RegPVPSpriteStartGame(GameMsg_P2C_PVP_Sprite_StartGame res)
        {
            // Leaves the current room first. The battle scene comes from the current team's
            // chapter, so spriteTeamInfo must be set at this point.
            AppInterface.RoomModule.QuitRoom();
            Item_t_spirit_fight_chapter chapter = Config_t_spirit_fight_chapter.Singleton.GetConfig(spriteTeamInfo.m_set.m_nChapterID);
            Item_t_scene scene = Config_t_scene.Singleton.GetConfig(chapter.f_ChapterSence);
            Room.RoomParam param = new Room.RoomParam()
            {
                m_StageName = scene.f_Resources,
                m_StageID = scene.f_SceneID,
            };

            AppInterface.RoomModule.EnterRoom(Room.eRoomModel.SpiritBattleRoom, param);
        }

        public void SendPVPSpriteWaitToStart()
        {
            AppInterface.PVPClientHandle.SendPVPSpriteWaitToStart();
        }

        /// <summary>
        /// Sent through PVPClientHandle with no reply callback.
        /// </summary>
        public void PVPSpriteSkillAct(uint teamID, uint roleID, uint skillID, byte pos)
        {
            AppInterface.PVPClientHandle.PVPSpriteSkillAct(teamID, roleID, skillID, pos);
        }

        public void PVPSpriteBossShowTimeQTE(uint teamID, uint roleID, byte qteType)
        {
            AppInterface.PVPClientHandle.PVPSpriteBossShowTimeQTE(teamID, roleID, qteType);
        }

        public void PVPSpriteRoleShowTimeStart(uint teamID, uint roleID)
        {
            AppInterface.PVPClientHandle.PVPSpriteRoleShowTimeStart(teamID, roleID);
        }

        public void PVPSpriteRoleShowTimeAttack(uint teamID, uint roleID)
        {
            AppInterface.PVPClientHandle.PVPSpriteRoleShowTimeAttack(teamID, roleID);
        }

        public void PVPSpriteSetGameSpeed(uint m_nTeamID, uint m_nRoleID, byte m_nSpeed)
        {
            AppInterface.PVPClientHandle.PVPSpriteSetGameSpeed(m_nTeamID, m_nRoleID, m_nSpeed, OnSpriteSetGameSpeedRes);
        }

        void OnSpriteSetGameSpeedRes(GameMsg_P2C_PVP_Sprite_SetGameSpeedRes res)
        {
            if (res.m_nMsgCode == 0)
            {
                // Both this reply and the RegPVPSpriteSyncGameSpeed push write gameSpeed and raise
                // the same event, so one listener covers both.
                gameSpeed = res.m_nSpeed;
                Messenger<byte>.Broadcast(Str_SpriteSyncGameSpeed, res.m_nSpeed);
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
            }
        }

        public void PVPSpriteAutoGame(uint m_nTeamID, uint m_nRoleID, bool m_bAuto)
        {
            AppInterface.PVPClientHandle.PVPSpriteAutoGame(m_nTeamID, m_nRoleID, m_bAuto, OnSpriteAutoGame);
        }

        void OnSpriteAutoGame(GameMsg_P2C_PVP_Sprite_AutoGameRes res)
        {
            if (res.m_nMsgCode == 0)
            {
                // Both this reply and the RegPVPSpriteAutoGame push write autoGame and raise the
                // same event.
                autoGame = res.m_bAuto;
                Messenger<bool>.Broadcast(Str_SpriteSyncAutoGame, autoGame);
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
            }
        }

        public void PVPSpriteRoleShowTimeLongAtk(uint teamID, uint roleID, bool m_blAtk)
        {
            AppInterface.PVPClientHandle.PVPSpriteRoleShowTimeLongAtk(teamID, roleID, m_blAtk);
        }
        #endregion

        #region 包的推送处理


        /// <summary>
        /// Each push handler in this block either forwards the message unchanged under its event
        /// name or raises a plain event.
        /// </summary>
        public void RegPVPSpriteStartToBattle(GameMsg_P2C_PVP_Sprite_StartToBattle res)
        {
            Messenger<GameMsg_P2C_PVP_Sprite_StartToBattle>.Broadcast(Str_SpriteBattleStart, res);
        }

        public void RegPVPSpriteRoleShowTimeStartRes(GameMsg_P2C_PVP_Sprite_RoleShowTimeStartRes res)
        {
            Messenger<GameMsg_P2C_PVP_Sprite_RoleShowTimeStartRes>.Broadcast(Str_SpriteBattleRoleShowTime, res);
        }

        public void RegPVPSpriteSyncWarRankNpc(GameMsg_P2C_PVP_Sprite_SyncWarRankNpc res)
        {
            Messenger<GameMsg_P2C_PVP_Sprite_SyncWarRankNpc>.Broadcast(Str_NPCDataNotify, res);
        }

        public void RegPVPSpriteSyncWarRank(GameMsg_P2C_PVP_Sprite_SyncWarRank res)
        {
            Messenger<GameMsg_P2C_PVP_Sprite_SyncWarRank>.Broadcast(Str_SpriteBattleSyncWarRank, res);
        }

        public void RegPVPSpriteSyncTeamRole(GameMsg_P2C_PVP_Sprite_SyncTeamRole res)
        {
            Messenger<GameMsg_P2C_PVP_Sprite_SyncTeamRole>.Broadcast(Str_UpdateTeamRoleData, res);
        }

        public void RegPVPSpriteSyncDelBuff(GameMsg_P2C_PVP_Sprite_SyncDelBuff res)
        {
            Messenger<GameMsg_P2C_PVP_Sprite_SyncDelBuff>.Broadcast(Str_SpriteSyncDelBuff, res);
        }

        public void RegPVPSpriteSyncAddBuff(GameMsg_P2C_PVP_Sprite_SyncAddBuff res)
        {
            Messenger<GameMsg_P2C_PVP_Sprite_SyncAddBuff>.Broadcast(Str_SpriteSyncAddBuff, res);
        }

        public void RegPVPSpriteSyncBosssShowTimeStart(GameMsg_P2C_PVP_Sprite_SyncBossShowTimeStart res)
        {
            Messenger.Broadcast(Str_BossShowTime);
        }

        public void RegPVPSpriteRoleShowTimeEnd(GameMsg_P2C_PVP_Sprite_SyncRoleShowTimeEnd res)
        {
            Messenger<uint>.Broadcast(Str_RoleShowTimeEnd, res.m_nRoleID);
        }

        public void RegPVPSpriteSyncGameSpeed(GameMsg_P2C_PVP_Sprite_SyncSetGameSpeed res)
        {
            // Speed pushed by the server, for example a teammate's change, applied the same way as
            // this player's own request.
            gameSpeed = res.m_nSpeed;
            Messenger<byte>.Broadcast(Str_SpriteSyncGameSpeed, res.m_nSpeed);
        }

        public void RegPVPSpriteAutoGame(GameMsg_P2C_PVP_Sprite_SyncAutoGame res)
        {
            autoGame = res.m_bAuto;
            Messenger<bool>.Broadcast(Str_SpriteSyncAutoGame, autoGame);
        }

        public void RegPVPSpriteGameEnd(GameMsg_P2C_PVP_Sprite_SyncGameEnd res)
        {
            // The game-end push is only logged here; the result screen follows from
            // RegPVPSpriteGameFinish.
            Debug.Log("游戏结束结算");
        }


        public void SendPVPSpriteWaitToEnd()
        {
            AppInterface.PVPClientHandle.SendPVPSpriteWaitToEnd();
        }

        public void RegPVPSpriteGameFinish(GameMsg_P2C_PVP_Sprite_GameFinish onReturn)
        {
            Messenger.Broadcast(Str_SpriteGameOver);
        }

        public void SendPVPSpriteExitGame()
        {
            AppInterface.PVPClientHandle.SendPVPSpriteExitGame();
        }

        public void RegPVPSpriteSyncExitGame(GameMsg_P2C_PVP_Sprite_SyncExitGame onReturn)
        {
            Messenger<GameMsg_P2C_PVP_Sprite_SyncExitGame>.Broadcast(Str_SpriteSyncExitGame, onReturn);
        }

        public void RegPVPSpriteSyncAutoGameShowtimeStart(GameMsg_P2C_PVP_Sprite_SyncAutoGameShowtimeStart onReturn)
        {
            Messenger<GameMsg_P2C_PVP_Sprite_SyncAutoGameShowtimeStart>.Broadcast(Str_SpriteSyncAutoGameShowtimeStart, onReturn);
        }

        public void RegPVPSpriteSyncBossShowTimeEnd(GameMsg_P2C_PVP_Sprite_SyncBossShowTimeEnd onReturn)
        {
            Messenger<GameMsg_P2C_PVP_Sprite_SyncBossShowTimeEnd>.Broadcast(Str_SpriteSyncBossShowTimeEnd, onReturn);
        }

        public void RegPVPSpriteSyncRoleReplyBlood(GameMsg_P2C_PVP_Sprite_SyncRoleReplyBlood onReturn)
        {
            Messenger<GameMsg_P2C_PVP_Sprite_SyncRoleReplyBlood>.Broadcast(Str_SpriteSyncRoleReplyBlood, onReturn);
        }

        void RegPVPSpriteSyncAssistSkill(GameMsg_P2C_PVP_Sprite_SyncAssistSkill onReturn)
        {
            Messenger<GameMsg_P2C_PVP_Sprite_SyncAssistSkill>.Broadcast(Str_SpriteSyncAssistSkill, onReturn);
        }

        void RegPVPSpriteSyncBossReplayBlood(GameMsg_P2C_PVP_Sprite_SyncBossReplayBlood onReturn)
        {
            Messenger<GameMsg_P2C_PVP_Sprite_SyncBossReplayBlood>.Broadcast(Str_SpriteSyncBossReplayBlood, onReturn);
        }

        void RegPVPSpriteSyncBossMpChange(GameMsg_P2C_PVP_Sprite_SyncBossMpChange onReturn)
        {
            Messenger<GameMsg_P2C_PVP_Sprite_SyncBossMpChange>.Broadcast(Str_SpriteSyncBossMpChange, onReturn);
        }

        void RegSpriteSyncRoleDoSkillAtk(GameMsg_P2C_PVP_Sprite_SyncRoleDoSkillAtk onReturn)
        {
            Messenger<GameMsg_P2C_PVP_Sprite_SyncRoleDoSkillAtk>.Broadcast(Str_SpriteSyncRoleDoSkillAtk, onReturn);
        }

        void RegSpriteSyncStartAtk(GameMsg_P2C_PVP_Sprite_SyncStartAtk onReturn)
        {
            Messenger<GameMsg_P2C_PVP_Sprite_SyncStartAtk>.Broadcast(Str_SpriteSyncStartAtk, onReturn);
        }

        /// <summary>
        /// Only the init flag is reset, so IsInitSpiritTrainerInfo reads false until the next team
        /// info reply.
        /// </summary>
        void ClearClientSpiritBattleInfo()
        {
            isInitSpiritTrainerInfo = false;
        }
        #endregion
        #endregion
        #endregion

        #region 交换相关

        /// <summary>
        /// Set by SendMsgChangeName and read by OnChangeNameResHandle. Only the latest rename
        /// request is tracked.
        /// </summary>
        bool isChangeLeadingName;

        /// <summary>
        /// True when the item id is one of the chip items collected by InitData.
        /// </summary>
        public bool IsChip(uint itemID)
        {
            return allChipsItemID.Contains(itemID);
        }

        public bool IsNeedGetInfo
        {
            get
            {
                // True while no exchange list has been received; after that it is up to
                // exchangeInfo.IsGetInfoAgain.
                if (exchangeInfo == null)
                    return true;
                return exchangeInfo.IsGetInfoAgain();
            }
        }

        public int TargetOrdealScore
        {
            get;
            private set;
        }

        public int TargetOrdealCombo
        {
            get;
            private set;
        }

        public int TargetOrdealPerfect
        {
            get;
            private set;
        }

        public int LeftOrdealCount
        {
            get;
            private set;
        }

        /// <summary>
        /// Reset by SendMsgSpiritCatch and incremented by each DoTest or NewDoTest reply.
        /// </summary>
        public int DoTestCount
        {
            get;
            private set;
        }

        public int LeftChallengeWitchCount
        {
            get;
            private set;
        }
        /// <summary>
        /// Seconds left in the 61-second rename window. For example, 10 seconds after a successful
        /// rename this gives 51. It gives 0 once the window has passed or when the clock reads
        /// earlier than the stored time.
        /// </summary>
        public int ChangeNameLeftSeconds
        {
            get
            {
                int offsetTime = (int)(System.DateTime.Now - dt_ChangeName).TotalSeconds;
                if (offsetTime < 0 || offsetTime > ChangeNameWaitSeconds)
                    return 0;
                return ChangeNameWaitSeconds - offsetTime;
            }
        }

        /// <summary>
        /// 城市中各区域的精灵刷新点
        /// </summary>
        Dictionary<byte, Dictionary<ushort, ClientSpiritRefreshPoint>> allPointForSpiritRefresh = new Dictionary<byte, Dictionary<ushort, ClientSpiritRefreshPoint>>();

        /// <summary>
        /// Null when the area or the point is unknown.
        /// </summary>
        public ClientSpiritRefreshPoint GetSpiritPointData(byte _area, ushort point)
        {
            if (allPointForSpiritRefresh.ContainsKey(_area))
            {
                Dictionary<ushort, ClientSpiritRefreshPoint> pointDict = allPointForSpiritRefresh[_area];
                if (pointDict.ContainsKey(point))
                {
                    return pointDict[point];
                }
            }
            return null;
        }

        /// <summary>
        /// Builds a new dictionary and new lists on each read. Changing them does not change the
        /// stored points, but the point objects themselves are shared.
        /// </summary>
        public Dictionary<byte, List<ClientSpiritRefreshPoint>> SpiritPointDir
        {
            get
            {
                Dictionary<byte, List<ClientSpiritRefreshPoint>> temp = new Dictionary<byte, List<ClientSpiritRefreshPoint>>();
                foreach (var item in allPointForSpiritRefresh)
                {
                    temp[item.Key] = new List<ClientSpiritRefreshPoint>(item.Value.Values);
                }
                return temp;
            }
        }

        /// <summary>
        /// Same lookup as GetSpiritPointData, returning null when the area or the point is missing.
        /// </summary>
        public ClientSpiritRefreshPoint GetSpiritPoint(byte _area, ushort point)
        {
            if (allPointForSpiritRefresh.ContainsKey(_area))
            {
                if (allPointForSpiritRefresh[_area].ContainsKey(point))
                {
                    return allPointForSpiritRefresh[_area][point];
                }
            }
            return null;
        }
        /// <summary>
        /// Drops every area; new points arrive only through later refresh pushes.
        /// </summary>
        public void ClearSpiritPointData()
        {
            allPointForSpiritRefresh.Clear();
        }
        /// <summary>
        /// 精灵兑换模块
        /// </summary>
        public Dictionary<uint, TuanZiShopExchangeInfo> m_listSpiritExchange = new Dictionary<uint, TuanZiShopExchangeInfo>();
        #endregion
    }
}
