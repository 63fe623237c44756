/*
 * Decodes spirit battle and team messages from a NetReadBuffer and wraps spirit records in
 * ClientSpiritData for display. Each doDecode reads its fields in a fixed order, so the order of
 * Get calls must match the wire layout. Nested types decode by calling the child's doDecode on the
 * same buffer, and lists read a UInt16 count first. ClientSpiritData is built either from a config
 * ID as unowned or from a server SpriteBase as owned, joining config rows and a skill list parsed
 * from a '|' string. The comparers then order spirits for lists.
 */
using System.Linq;
using System;
using System.Collections.Generic;

using JallaRa;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace ClientData
{
    public class SpriteBuff
    {
        public UInt32 m_nEffectID;

        /// <summary>
        /// Reads a single UInt32 and returns true.
        /// </summary>
        public bool doDecode(NetReadBuffer DataIn)
        {
            m_nEffectID = DataIn.GetUInt();

            return true;
        }
    }

    public class SpriteExpireBuffInfo
    {
        public byte m_nType;
        public List<UInt32> m_listBuffID;

        public bool doDecode(NetReadBuffer DataIn)
        {
            m_nType = DataIn.GetByte();
            // A UInt16 count is followed by that many UInt32 IDs; a count of 0 leaves an empty
            // list. Each decode replaces the list.
            UInt16 nSize = DataIn.GetUShort();
            m_listBuffID = new List<uint>();
            for (int i = 0; i < nSize; i++)
            {
                m_listBuffID.Add(DataIn.GetUInt());
            }
            return true;
        }
    }

    /// <summary>
    /// 天翼决战
    /// </summary>
    public class SpriteRoleSettleInfo
    {
        public UInt32 m_nRoleID;
        public byte m_nLevel;
        public UInt32 m_nTotalHurt;
        public UInt32 m_nTotalTreat;

        /// <summary>
        /// Wire order is UInt32 role ID, byte level, UInt32 hurt, UInt32 treat. Reordering these
        /// reads shifts every field after them.
        /// </summary>
        public bool doDecode(NetReadBuffer DataIn)
        {
            m_nRoleID = DataIn.GetUInt();
            m_nLevel = DataIn.GetByte();
            m_nTotalHurt = DataIn.GetUInt();
            m_nTotalTreat = DataIn.GetUInt();
            return true;
        }
    }
    public class SpriteSkillBuffInfo
    {
        public byte m_nType;
        public List<SpriteBuff> m_listBuff;

        public bool doDecode(NetReadBuffer DataIn)
        {
            m_nType = DataIn.GetByte();
            UInt16 nSize = DataIn.GetUShort();
            m_listBuff = new List<SpriteBuff>();
            for (int i = 0; i < nSize; i++)
            {
                SpriteBuff buff = new SpriteBuff();
                // Each buff consumes its own bytes from the shared buffer before the next one is
                // read.
                buff.doDecode(DataIn);
                m_listBuff.Add(buff);
            }
            return true;
        }
    }

    public class SpriteWarTeamInfo
    {
        public UInt32 m_nSkillID;
        public byte m_nPos;
        public byte m_nSpriteGroupID;
        public byte m_nSpriteLevel;

        /// <summary>
        /// Wire order is UInt32 skill followed by three single bytes.
        /// </summary>
        public bool doDecode(NetReadBuffer DataIn)
        {
            m_nSkillID = DataIn.GetUInt();
            m_nPos = DataIn.GetByte();
            m_nSpriteGroupID = DataIn.GetByte();
            m_nSpriteLevel = DataIn.GetByte();
            return true;
        }

    }

    public class CreateSpriteTeamPlayerBase
    {
        public byte m_nLevel;
        public byte m_nPresetID;
        public List<SpriteWarTeamInfo> spriteWarTeamInfo;

        public bool IsBreakLv;
        /// <summary>
        /// doDecode never clears this list, so decoding the same instance twice appends the break
        /// levels of both reads.
        /// </summary>
        public List<byte> m_setBreakLv = new List<byte>();
        public bool doDecode(NetReadBuffer DataIn)
        {
            m_nLevel = DataIn.GetByte();

            // The break-level list comes before the preset ID on the wire. IsBreakLv is computed
            // right after it; level 40 with the list {20, 40} gives true.
            ushort a = DataIn.GetUShort();
            for (int i = 0; i < a; i++)
            {
                byte Lv = DataIn.GetByte();
                m_setBreakLv.Add(Lv);
            }
            IsBreakLv = m_setBreakLv.Contains(m_nLevel);
            m_nPresetID = DataIn.GetByte();

            // The counter a is reused for the team entry count.
            a = DataIn.GetUShort();
            spriteWarTeamInfo = new List<SpriteWarTeamInfo>();
            for (int i = 0; i < a; i++)
            {
                SpriteWarTeamInfo tempWarTeamInfo = new SpriteWarTeamInfo();
                tempWarTeamInfo.doDecode(DataIn);
                spriteWarTeamInfo.Add(tempWarTeamInfo);
            }
            return true;
        }
    }

    public class CreateSpriteMonster
    {
        public UInt32 m_nSpriteID;
        public UInt32 m_nHp;
        public UInt32 m_nMp;

        /// <summary>
        /// Writes the same three UInt32 values in the same order that doDecode reads them, keeping
        /// the two in step.
        /// </summary>
        public bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(this.m_nSpriteID);
            DataOut.PutUInt(this.m_nHp);
            DataOut.PutUInt(this.m_nMp);
            return true;
        }

        public bool doDecode(NetReadBuffer DataIn)
        {
            m_nSpriteID = DataIn.GetUInt();
            m_nHp = DataIn.GetUInt();
            m_nMp = DataIn.GetUInt();
            return true;
        }
    }

    public class SpritePlayerInfo
    {
        public BasePlayerInfo m_PlayerBaseInfo = new BasePlayerInfo();
        public byte m_nModelID;
        public byte m_nPlayerState;
        public UInt32 m_nAccountID;
        public UInt32 m_nTeamID;
        public Dictionary<UInt32, ItemDiscolor> m_mapClothes = new Dictionary<uint, ItemDiscolor>();
        public CreateSpriteTeamPlayerBase m_spriteRole = new CreateSpriteTeamPlayerBase();

        public bool doDecode(NetReadBuffer DataIn)
        {
            // The base player info is decoded first from the same buffer; the model and state
            // bytes and two UInt32 IDs follow.
            m_PlayerBaseInfo.doDecode(DataIn);
            m_nModelID = DataIn.GetByte();
            m_nPlayerState = DataIn.GetByte();
            m_nAccountID = DataIn.GetUInt();
            m_nTeamID = DataIn.GetUInt();

            // Each clothes entry is a UInt32 slot key followed by an ItemDiscolor; Dictionary.Add
            // throws if a slot key repeats.
            UInt16 wEquipCount = DataIn.GetUShort();
            for (int i = 0; i < wEquipCount; i++)
            {
                UInt32 SlotType = DataIn.GetUInt();
                ItemDiscolor Data = new ItemDiscolor();
                Data.doDecode(DataIn);
                m_mapClothes.Add(SlotType, Data);
            }
            // The team role block comes last in the player record.
            m_spriteRole.doDecode(DataIn);
            return true;
        }
    }

    public class SpriteTeamInfo
    {
        public CreateSpriteTeamBase m_set = new CreateSpriteTeamBase();
        public UInt32 m_nID;
        public UInt32 m_nEndTime;
        public List<SpritePlayerInfo> m_listPlayer = new List<SpritePlayerInfo>();

        public bool doDecode(NetReadBuffer DataIn)
        {
            // The team settings lead the message, before the team ID and the end time.
            m_set.doDecode(DataIn);
            m_nID = DataIn.GetUInt();
            m_nEndTime = DataIn.GetUInt();

            // Each player record is decoded in turn from the same buffer, so the count must match
            // the number of records that follow.
            UInt16 nSize = DataIn.GetUShort();
            for (int i = 0; i < nSize; i++)
            {
                SpritePlayerInfo player = new SpritePlayerInfo();
                player.doDecode(DataIn);
                m_listPlayer.Add(player);
            }
            return true;
        }
    }

    public class SpiritFightFilter
    {
        public UInt32 m_FilterKey;//关卡ID
        public UInt32 m_FilterIndex;//关卡顺序
        public string m_FilterName;//关卡名称
        public bool m_FilterOpen;//是否解锁
        /// <summary>
        /// Key 0 sorts at 0. Open stages sort by their index and locked ones by index × 100, so a
        /// locked index 3 (300) sorts after an open index 12 (12).
        /// </summary>
        public UInt32 FilterSort
        {
            get
            {
                if (m_FilterKey == 0)
                {
                    return 0;
                }
                if (m_FilterOpen == true)
                {
                    return m_FilterIndex;
                }
                else
                {
                    return m_FilterIndex * 100;
                }
            }
        }


    }

    public class SpiritCreateTeamExData
    {
        public ESpriteTeamSetting m_Setting;
        public byte m_PresentID;
        public bool m_bTeam;
        public UInt32 Area;
        public UInt32 Group;
        public UInt32 Diff;
    }

    public class ClientSpiritData
    {
        /// <summary>
        /// The raw name is either a custom name from the server or the config's f_SpiritName_old
        /// key.
        /// </summary>
        private string m_srcSpriteName;
        private UInt32 configID;
        private string singleID;
        private UInt32 curLevel;
        private UInt32 curExp;
        private UInt16 curSatiety;        // 饱腹度
        private Item_t_spirit configData;
        private bool isOwned;
        private bool canEvolution;
        public UInt32 ChipCount;        // 该精灵碎片数量，当 isOwned 为 false 时有意义
        public bool m_bBreak;
        public bool m_bLock;
        public bool m_bTeam;
        public bool isNewSpirit;

        /// <summary>
        /// When the stored name equals the config's f_SpiritName_old it is treated as a
        /// localization key and passed through Localization.Get; a custom name is returned
        /// unchanged. Reading this needs a non-null Config.
        /// </summary>
        public string SpiritName
        {
            get
            {
                //兼容旧版配置名称 点击图片传递过来的是ConfigID
                if (m_srcSpriteName == Config.f_SpiritName_old)
                {
                    return Localization.Get(m_srcSpriteName);
                }
                return m_srcSpriteName;
              
            }
            set
            {
                m_srcSpriteName = value;
            }
        }
        //记录自身拥有的精灵技能 (数据从属性字符串获取)
        private Dictionary<eSpiritSkillType, bool> fullSkills = new Dictionary<eSpiritSkillType, bool>(SpiritCommonDef.SpiritFullSkillEnumComparer);

        /// <summary>
        /// The dictionary keys are the skills the spirit has, and a true value marks the one in
        /// use. This scans enum values from None to six and returns true at the first in-use entry.
        /// </summary>
        public bool isUseSkill
        {
            get
            {
                for (eSpiritSkillType i = eSpiritSkillType.None; i <= eSpiritSkillType.six; i++)
                {
                    if (fullSkills.ContainsKey(i) && fullSkills[i])
                        return true;
                }
                return false;
            }
        }
        /// <summary>
        /// Returns the lowest enum value marked as in use, or None when none is marked.
        /// </summary>
        public eSpiritSkillType GetUsedSkillType()
        {
            for (eSpiritSkillType i = eSpiritSkillType.None; i <= eSpiritSkillType.six; i++)
            {
                if (fullSkills.ContainsKey(i) && fullSkills[i])
                    return i;
            }
            return eSpiritSkillType.None;
        }
        public bool IsUseSkillByType(eSpiritSkillType skillType)
        {
            return fullSkills.ContainsKey(skillType) && fullSkills[skillType];
        }

        /// <summary>
        /// Tests only whether the spirit has the skill, whether or not it is in use.
        /// </summary>
        public bool WhetherHasFullSkill(eSpiritSkillType skillType)
        {
            return fullSkills.ContainsKey(skillType);
        }

        /// <summary>
        /// Makes skillType the only in-use skill by setting every owned key to false except that
        /// one. If the spirit lacks skillType, every key ends up false, as with ClearUseSkill; no
        /// key is ever added.
        /// </summary>
        public void SetUseSkill(eSpiritSkillType skillType)
        {
            for (eSpiritSkillType i = eSpiritSkillType.None; i <= eSpiritSkillType.six; i++)
            {
                if (fullSkills.ContainsKey(i))
                {
                    if (i == skillType)
                    {
                        fullSkills[i] = true;
                    }
                    else
                    {
                        fullSkills[i] = false;
                    }
                }
            }
        }

        public void ClearUseSkill()
        {
            for (eSpiritSkillType i = eSpiritSkillType.None; i <= eSpiritSkillType.six; i++)
            {
                if (fullSkills.ContainsKey(i))
                {
                    fullSkills[i] = false;
                }
            }
        }
        /// <summary>
        /// Returns the live dictionary, so changes made by callers affect this spirit.
        /// </summary>
        public Dictionary<eSpiritSkillType, bool> FullSkills
        {
            get
            {
                return fullSkills;
            }
        }

        // 配置ID
        public UInt32 ConfigID
        {
            get
            {
                return this.configID;
            }
        }

        // 唯一ID
        public string SingleID
        {
            get
            {
                return this.singleID;
            }
        }

        // 是否拥有
        public bool IsOwned
        {
            get
            {
                return this.isOwned;
            }
        }

        // 配置数据
        public Item_t_spirit Config
        {
            get
            {
                return this.configData;
            }
        }

        // 品质
        public eSpiritQuality Quality
        {
            // Quality is set only by UpdateSpiritData and the factories, from f_SpiritQuality.
            get
            {
                return this.quality;
            }
        }

        // 星级
        public eSpiritStarLevel StarLevel
        {
            get
            {
                // Without a config this returns Level1; TakeSkillType and GainSkillType likewise
                // return Gold instead of throwing.
                if (configData == null)
                {
                    return eSpiritStarLevel.Level1;
                }

                return (eSpiritStarLevel)configData.f_SpiritStar;
            }
        }

        // 携带技能类型
        public eSpiritTakeSkillType TakeSkillType
        {
            get
            {
                if (configData == null)
                {
                    return eSpiritTakeSkillType.Gold;
                }

                return (eSpiritTakeSkillType)configData.f_PortabilitySkills;
            }
        }

        // 可学习技能类型
        public eSpiritGainSkillType GainSkillType
        {
            get
            {
                if (configData == null)
                {
                    return eSpiritGainSkillType.Gold;
                }
                return (eSpiritGainSkillType)configData.f_GainSkill;
            }
        }

        // 等级
        public UInt32 CurrentLevel
        {
            get
            {
                return this.curLevel;
            }
        }

        // 经验
        public UInt32 CurrentExp
        {
            get
            {
                return this.curExp;
            }
        }

        public UInt16 CurrentSatiety
        {
            get
            {
                return this.curSatiety;
            }
        }

        // 是否可以进化
        public bool CanEvolution
        {
            get
            {
                return this.canEvolution;
            }
        }

        // 是否可以消耗未拥有的精灵
        public bool CanConsume
        {
            get
            {
                // Compares the shard count with f_ConsumeNum: 5 shards against a need of 5 gives
                // true, and 4 gives false. This needs a loaded config.
                return this.ChipCount >= this.configData.f_ConsumeNum;
            }
        }

        // 战斗技能
        private JallaRa.SpriteSkill battleSkill;
        /// <summary>
        /// Built lazily on first read and cached afterwards. If no table row matches, it stays null
        /// and the search repeats on the next read.
        /// </summary>
        public JallaRa.SpriteSkill BattleSkill
        {
            get
            {
                if (battleSkill == null)
                {
                    // Rows are matched on this config's f_Group, not on the config ID, so spirits
                    // sharing a group get the same battle skill from the first matching row.
                    List<Item_t_spirit_chara> spiritChara = Config_t_spirit_chara.Singleton.Array.Where(x => x.f_SpiritID == configData.f_Group).ToList();
                    if (spiritChara != null && spiritChara.Count > 0)
                    {
                        battleSkill = new JallaRa.SpriteSkill();
                        battleSkill.m_nGroupID = spiritChara[0].f_SpiritSkill;
                        battleSkill.m_nSkillID = spiritChara[0].f_SpiritSkill;
                        battleSkill.m_nSkillLevel = (byte)spiritChara[0].f_SkillLevel;
                        // Ties the skill to this spirit's unique ID, which is empty for spirits
                        // built from a config ID alone.
                        battleSkill.m_strSpriteID = singleID;
                    }
                }
                return battleSkill;
            }
            // Assigning replaces the cached skill; assigning null makes the next read rebuild it
            // from the tables.
            set
            {
                battleSkill = value;
            }
        }

        // 战斗技能相关配置
        private Item_t_spirit_skill battleSkillConfig;
        public Item_t_spirit_skill BattleSkillConfig
        {
            get
            {
                // Not cached between reads: each read searches the skill table again for
                // BattleSkill's skill ID and gives null if nothing matches. BattleSkill must be
                // non-null here.
                battleSkillConfig = Config_t_spirit_skill.Singleton.Array.FirstOrDefault(x => x.f_SkillID == BattleSkill.m_nSkillID);
                return battleSkillConfig;
            }
        }

        // 精灵状态
        public eSpiritState CurrentState = eSpiritState.Rest;
        // 系别
        private eSpiritAttribute spiritAttribute;
        public eSpiritAttribute SpiritAttribute
        {
            get
            {
                // None doubles as "not loaded", so a None value is reloaded from f_SpiritClan on
                // each read; a None assigned through the setter is also replaced.
                if (spiritAttribute == eSpiritAttribute.None)
                {
                    spiritAttribute = (eSpiritAttribute)configData.f_SpiritClan;
                }
                return this.spiritAttribute;
            }
            set
            {
                this.spiritAttribute = value;
            }
        }
        // 品质
        private eSpiritQuality quality;
        // 技能流派
        private List<eSpiritStyle> spiritBelongSkill;
        public List<eSpiritStyle> SpiritBelongSkill
        {
            get
            {
                // Parsed once from the '|' list for ConfigID, with empty parts dropped; "1|3"
                // gives styles 1 and 3.
                if (spiritBelongSkill == null)
                {
                    spiritBelongSkill = new List<eSpiritStyle>();
                    string[] belongSkilllist = SpiritCommonDef.GetSpiritFullSkill(ConfigID).Split(new char[] { '|' }, System.StringSplitOptions.RemoveEmptyEntries);
                    for (int i = 0; i < belongSkilllist.Length; ++i)
                    {
                        spiritBelongSkill.Add((eSpiritStyle)int.Parse(belongSkilllist[i]));
                    }
                }
                return this.spiritBelongSkill;
            }
        }
        // 更新精灵数据
        public void UpdateSpiritData(JallaRa.SpriteBase sprite)
        {
            // Refreshes an existing object from a server record. It leaves isOwned, fullSkills and
            // the cached battleSkill, spiritBelongSkill and spiritAttribute as they were, even if
            // the config ID changes.
            configID = sprite.m_nTypeID;
            singleID = sprite.m_strID;
            curLevel = sprite.m_nLevel;
            curExp = sprite.m_nExp;
            // The lookup must return a row, because configData is read at once for the name,
            // quality and evolution level.
            configData = Config_t_spirit.Singleton.GetConfigById(configID);
            // An empty server name falls back to the config's name key, which SpiritName then
            // localizes.
            if (string.IsNullOrEmpty(sprite.m_strName))
            {
                m_srcSpriteName = configData.f_SpiritName_old;
            }
            else
            {
                m_srcSpriteName = sprite.m_strName;
            }
            quality = (eSpiritQuality)configData.f_SpiritQuality;
            this.CurrentState = (eSpiritState)sprite.m_nState;
            m_bBreak = sprite.m_bBreak;
            m_bLock = sprite.m_bLock;
            m_bTeam = sprite.m_bTeam;


            curSatiety = sprite.m_nSatiety;

            // canEvolution is true once the level reaches f_SpiritLevel: level 30 against 30 gives
            // true, and 29 gives false.
            if (curLevel >= configData.f_SpiritLevel)
            {
                canEvolution = true;
            }
            else
            {
                canEvolution = false;
            }
        }

        // 创建数据
        public static ClientSpiritData CreateSpiritData(UInt32 configID)
        {
            // Builds an unowned entry for display with level 1, no exp, an empty singleID and
            // state Unowned.
            ClientSpiritData data = new ClientSpiritData();
            data.configID = configID;
            data.singleID = string.Empty;
            data.isOwned = false;
            data.curLevel = 1;
            data.curExp = 0;
            data.configData = Config_t_spirit.Singleton.GetConfigById(configID);
            data.quality = (eSpiritQuality)data.configData.f_SpiritQuality;
            data.m_srcSpriteName = data.configData.f_SpiritName_old;
            data.m_bBreak = false;
            data.m_bLock = false;
            data.m_bTeam = false;

            // Empty parts are kept, so each '|' part must parse as an int and be distinct;
            // otherwise int.Parse or Dictionary.Add throws.
            string[] skilllist = SpiritCommonDef.GetSpiritFullSkill(configID).Split(new char[] { '|' });
            for (int i = 0; i < skilllist.Length; ++i)
            {
                data.fullSkills.Add((eSpiritSkillType)int.Parse(skilllist[i]), false);
            }
            // The Unowned state drives the comparers: such entries go after owned ones unless they
            // can be consumed.
            data.CurrentState = eSpiritState.Unowned;
            return data;
        }

        // 创建材料数据
        public static ClientSpiritData CreateSpiritChipData(UInt32 configID, UInt32 chipCount)
        {
            // Same as the unowned factory plus ChipCount, which CanConsume compares against
            // f_ConsumeNum.
            ClientSpiritData data = CreateSpiritData(configID);
            data.ChipCount = chipCount;
            return data;
        }

        // 创建数据
        public static ClientSpiritData CreateSpiritData(JallaRa.SpriteBase sprite)
        {
            // The owned factory copies the server fields and joins the config like
            // UpdateSpiritData, but it also sets isOwned and fills fullSkills.
            ClientSpiritData data = new ClientSpiritData();
            data.configID = sprite.m_nTypeID;
            data.singleID = sprite.m_strID;
            data.isOwned = true;
            data.curLevel = sprite.m_nLevel;
            data.curExp = sprite.m_nExp;
            data.m_bBreak = sprite.m_bBreak;
            data.m_bLock = sprite.m_bLock;
            data.m_bTeam = sprite.m_bTeam;
            data.configData = Config_t_spirit.Singleton.GetConfigById(data.configID);
            if (string.IsNullOrEmpty(sprite.m_strName))
            {
                data.m_srcSpriteName = data.configData.f_SpiritName_old;
            }
            else
            {
                data.m_srcSpriteName = sprite.m_strName;
            }
            data.quality = (eSpiritQuality)data.configData.f_SpiritQuality;
            // Here the skill list is looked up by the config's f_SpiritID, while the unowned
            // factory passes the config ID itself.
            string[] skilllist = SpiritCommonDef.GetSpiritFullSkill(data.configData.f_SpiritID).Split(new char[] { '|' });
            for (int i = 0; i < skilllist.Length; ++i)
            {
                data.fullSkills.Add((eSpiritSkillType)int.Parse(skilllist[i]), false);
            }
            data.CurrentState = (eSpiritState)sprite.m_nState;
            data.curSatiety = sprite.m_nSatiety;

            if (data.curLevel >= data.configData.f_SpiritLevel)
            {
                data.canEvolution = true;
            }
            else
            {
                data.canEvolution = false;
            }
            return data;
        }
    }

    // 精灵按等级排序
    public class ClientSpiritComparerByLevel : IComparer<ClientSpiritData>
    {
        /// <summary>
        /// Orders by ascending quality and then ascending level. Equal pairs compare as 0, so
        /// List.Sort may leave them in either order.
        /// </summary>
        public int Compare(ClientSpiritData a, ClientSpiritData b)
        {
            // 1、按品质升序排序
            if (b.Config.f_SpiritQuality != a.Config.f_SpiritQuality)
            {
                return a.Config.f_SpiritQuality.CompareTo(b.Config.f_SpiritQuality);
            }

            // 2、等级升序排序
            return a.CurrentLevel.CompareTo(b.CurrentLevel);
        }
    }

    // 精灵排序
    public class ClientSpiritDataComparer : IComparer<ClientSpiritData>
    {
        /// <summary>
        /// When states differ, an unowned spirit that can be consumed goes first and one that
        /// cannot goes last; otherwise higher state values come first. When states match, unowned
        /// pairs go by consumability and then quality, and all other pairs go by star, quality,
        /// level and finally ConfigID.
        /// </summary>
        public int Compare(ClientSpiritData a, ClientSpiritData b)
        {
            // 先按状态排序
            if (b.CurrentState != a.CurrentState)
            {
                // 待解锁的排在最后
                if (b.CurrentState == eSpiritState.Unowned)
                {
                    // An unowned b that can be consumed sorts ahead of a whatever a's state, and
                    // one that cannot sorts behind; the a branch below mirrors this.
                    if (b.CanConsume)
                    {
                        return 1;
                    }

                    return -1;
                }
                else if (a.CurrentState == eSpiritState.Unowned)
                {
                    if (a.CanConsume)
                    {
                        return -1;
                    }

                    return 1;
                }


                // 休整 < 闲置 < 组队 < 战斗
                return b.CurrentState.CompareTo(a.CurrentState);
            }
            else
            {
                // For two unowned spirits, equal CanConsume falls back to descending quality;
                // otherwise the consumable one comes first.
                if (a.CurrentState == eSpiritState.Unowned)
                {
                    // 是否可消耗一样时按品质排序
                    if (a.CanConsume == b.CanConsume)
                    {
                        // 1、按品质降序排序
                        return b.Config.f_SpiritQuality.CompareTo(a.Config.f_SpiritQuality);
                    }

                    // 能消耗的放在前面
                    if (a.CanConsume)
                    {
                        return -1;
                    }

                    return 1;
                }
                // 再按激活星级排序
                else if (b.Config.f_SpiritStar != a.Config.f_SpiritStar)
                {
                    // Owned spirits in the same state sort by higher f_SpiritStar first.
                    return b.Config.f_SpiritStar.CompareTo(a.Config.f_SpiritStar);
                }

                // 1、按品质降序排序
                if (b.Config.f_SpiritQuality != a.Config.f_SpiritQuality)
                {
                    return b.Config.f_SpiritQuality.CompareTo(a.Config.f_SpiritQuality);
                }

                // 按等级排序
                if (b.CurrentLevel == a.CurrentLevel)
                {
                    // Equal levels break ties on ascending ConfigID, so 1002 comes before 1005;
                    // spirits with the same ConfigID compare as equal.
                    return a.ConfigID.CompareTo(b.ConfigID);
                }
                return b.CurrentLevel.CompareTo(a.CurrentLevel);
            }
        }
    }

    public class ClientSpiritDataComparerByQuality : IComparer<ClientSpiritData>
    {
        /// <summary>
        /// Orders by descending quality, then by ascending ConfigID.
        /// </summary>
        public int Compare(ClientSpiritData a, ClientSpiritData b)
        {
            // 1、按品质降序排序
            if (b.Config.f_SpiritQuality != a.Config.f_SpiritQuality)
            {
                return b.Config.f_SpiritQuality.CompareTo(a.Config.f_SpiritQuality);
            }

            return a.ConfigID.CompareTo(b.ConfigID);

        }
    }
}
