/*
 * Shows a trainer's level, attack, HP and MP totals, team cells and title, either for the local
 * player or for another player. InitData picks the source: data already held is shown at once,
 * otherwise a request is sent. The messenger handlers registered in Awake then draw the view when
 * the reply arrives. Totals start from the master-level row for the trainer's level and add the
 * battle properties of equipped teams. The team cell subclass draws other players' sprites from
 * the reply data and ignores clicks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using Common.Messenger;
using UnityEngine;
using JallaRa;
using JallaRa.Network;
using JallaRa.Network.Utility;
namespace Modules.UI
{
    /// <summary>
    ///  主角部分数据信息
    /// </summary>
    public class UISpriteCtrl : MonoBehaviour
    {
        [SerializeField]
        private UILabel m_Label_TrainerLevel = null; //小精灵师等级
        [SerializeField]
        private UILabel m_Label_Property_Atk = null; //小精灵师属性攻击
        [SerializeField]
        private UILabel m_Label_Property_Hp = null; //小精灵师属性HP
        [SerializeField]
        private UILabel m_Label_Property_Mp = null; //小精灵师属性MP
        [SerializeField]
        private UI_TitleInfoCtrl m_TitleHeaderCtrl = null;

        [SerializeField]
        private UI_PersionalInfo_Trainer_TeamCell[] m_Teams = new UI_PersionalInfo_Trainer_TeamCell[3]; //界面左队伍序列

        bool isSelfInfo = true;
        /// <summary>
        /// Stored from the first reply only; later replies and later InitData calls reuse it until
        /// OnDestroy clears it.
        /// </summary>
        GameMsg_S2C_GetOtherSpriteRoleInfoRes otherInfo = null;
        uint atk_all = 0;//战前面板攻击
        uint hp_all = 0;//战前面板生命
        uint mp_all = 0;//战前面板魔力
        void Awake()
        {
            Common.Messenger.Messenger<JallaRa.GameMsg_S2C_GetOtherSpriteRoleInfoRes>.AddListener("Str_OnGetOtherRoleSpriteTeamInfo", OnGetOtherTrainerInfo);
            Common.Messenger.Messenger<JallaRa.GameMsg_S2C_GetRoleSpriteTeamInfoRes>.AddListener("Str_OnGetRoleSpriteTeamInfo", OnGetSelfTrainerInfo);
        }
        /// <summary>
        /// 收到其它玩家数据
        /// </summary>
        /// <param name="msg"></param>
        void OnGetOtherTrainerInfo(JallaRa.GameMsg_S2C_GetOtherSpriteRoleInfoRes msg)
        {
            if (null == otherInfo)
                otherInfo = msg;
            ShowOtherInfo();
        }
        /// <summary>
        /// 收到本地玩家数据
        /// </summary>
        /// <param name="msg"></param>
        void OnGetSelfTrainerInfo(JallaRa.GameMsg_S2C_GetRoleSpriteTeamInfoRes msg)
        {
            // The reply object itself is unused; ShowSelfInfo reads the data held by the spirit
            // singleton.
            ShowSelfInfo();
        }

        /// <summary>
        /// 初始化数据，1.isSelfData;是否是自己的数据；2.查看其它玩家对应Id
        /// </summary>
        /// <param name="isSelfData"></param>
        public void InitData(bool isSelfData, uint otherId = 0)
        {
            // For the local player, loaded data is drawn directly; otherwise the reply reaches
            // OnGetSelfTrainerInfo. For another player, a stored reply is drawn whatever otherId
            // is passed; otherwise otherId is requested.
            isSelfInfo = isSelfData;
            if (isSelfInfo)
            {
                if (CSingleton<ClientData.ClientSpirit>.Singleton.IsInitSpiritTrainerInfo)
                    ShowSelfInfo();
                else
                    CSingleton<ClientData.ClientSpirit>.Singleton.SendGetRoleSpriteTeamInfo();
            }
            else
            {
                if (null != otherInfo)
                    ShowOtherInfo();
                else
                    CSingleton<ClientData.ClientSpirit>.Singleton.SendGetOtherRoleSpriteTeamInfo(otherId);
            }
        }
        /// <summary>
        /// 显示自己的数据
        /// </summary>
        private void ShowSelfInfo()
        {
            SpriteRole info = CSingleton<ClientData.ClientSpirit>.Singleton.SpiritTrainerInfo;
            m_Label_TrainerLevel.text = info.m_nLevel.ToString();

            // Base stats come from the master-level row whose f_RoleLevel equals the trainer's
            // level; the totals of each equipped team are added on top.
            Item_t_master_level levelInfo = Config_t_master_level.Singleton.Array.Where(x => x.f_RoleLevel == info.m_nLevel).FirstOrDefault();
            atk_all = levelInfo.f_Attack;
            hp_all = levelInfo.f_HitPoint;
            mp_all = levelInfo.f_MagicPoint;
            foreach (var item in CSingleton<ClientData.ClientSpirit>.Singleton.MapTeams)
            {
                if (item.Value.m_bEquip)
                {
                    List<SpriteTeamBase> list = item.Value.m_listSprite;
                    uint outatk;
                    uint outhp;
                    uint outmp = 0;
                    ClientData.ClientSpirit.Singleton.GetTeamsSpiritBattleAllProperty(list, out outatk, out outhp, out outmp);
                    atk_all += outatk;
                    hp_all += outhp;
                    mp_all += outmp;
                }
            }
            m_Label_Property_Atk.text = atk_all.ToString();
            m_Label_Property_Hp.text = hp_all.ToString();
            // MP is divided by 100 with integer division and shown as a percentage, so 1250 shows
            // "12%".
            m_Label_Property_Mp.text = (mp_all / 100) + "%";
            //精灵信息
            ShowTeamInfo();
            //称号信息
            ShowPlayerTitle();
        }
        /// <summary>
        /// 显示其他玩家的数据
        /// </summary>
        private void ShowOtherInfo()
        {
            m_Label_TrainerLevel.text = otherInfo.m_rInfo.m_nLevel.ToString();
            Item_t_master_level levelInfo = Config_t_master_level.Singleton.Array.Where(x => x.f_RoleLevel == otherInfo.m_rInfo.m_nLevel).FirstOrDefault();
            atk_all = levelInfo.f_Attack;
            hp_all = levelInfo.f_HitPoint;
            mp_all = levelInfo.f_MagicPoint;
            foreach (var item in otherInfo.m_mapTeams)
            {
                if (item.Value.m_bEquip)
                {
                    uint outatk;
                    uint outhp;
                    uint outmp = 0;
                    // The sprites passed in are every sprite in the reply whose m_bTeam is set,
                    // and their totals are added once per equipped team.
                    ClientData.ClientSpirit.Singleton.GetOtherPlayerSpiritBattleAllProperty(otherInfo.m_mapSpriteBase.Values.Where(x => x.m_bTeam == true).ToList(), out outatk, out outhp, out outmp);
                    atk_all += outatk;
                    hp_all += outhp;
                    mp_all += outmp;
                }
            }
            m_Label_Property_Atk.text = atk_all.ToString();
            m_Label_Property_Hp.text = hp_all.ToString();
            m_Label_Property_Mp.text = (mp_all / 100) + "%";
            OtherTeamInfo();
            //称号信息
            ShowOtherPlayerTitle();
        }
        private void ShowTeamInfo()
        {
            // With no teams, all three cells get a null team and show as empty.
            if (CSingleton<ClientData.ClientSpirit>.Singleton.MapTeams.Count == 0)
            {
                for (var i = 0; i < 3; ++i)
                {
                    m_Teams[i].Init(i, null, 1, null);
                }
                return;
            }
            // Otherwise every cell gets the current trainer team, team id 1 and no sprite data,
            // and draws through the base self-info path.
            SpriteTeam spriteTeam = CSingleton<ClientData.ClientSpirit>.Singleton.CurTrainerTeamSprites;

            for (var i = 0; i < 3; ++i)
            {
                m_Teams[i].isSelfInfo = true;
                m_Teams[i].Init(i, spriteTeam, 1, null);
            }
        }

        /// <summary>
        /// 对应其它玩家队伍
        /// </summary>
        void OtherTeamInfo()
        {
            if (otherInfo.m_mapTeams.Count == 0 || !otherInfo.m_mapTeams.Values.Any(x => x.m_bEquip == true))
            {
                for (var i = 0; i < 3; ++i)
                {
                    m_Teams[i].Init(i, null, 1, null);
                }
                return;
            }
            // Takes the first equipped team; the case with none equipped is handled above with
            // empty cells.
            SpriteTeam spriteTeam = otherInfo.m_mapTeams.Values.ToList().Where(x => x.m_bEquip == true).FirstOrDefault();
            for (var i = 0; i < 3; ++i)
            {
                SpriteBase spriteBase = null;
                // Cell i shows the sprite at position i + 1; a missing position, or an id not in
                // m_mapSpriteBase, leaves spriteBase null and the cell empty.
                SpriteTeamBase rowBase = spriteTeam.m_listSprite.FirstOrDefault(x => x.m_nPos == i + 1);
                if (null != rowBase)
                    otherInfo.m_mapSpriteBase.TryGetValue(rowBase.m_strSpriteID, out spriteBase);
                // ShowConfigInfo reads this flag to choose the other-player drawing path.
                m_Teams[i].isSelfInfo = false;
                m_Teams[i].Init(i, spriteTeam, spriteTeam.m_nTeamID, spriteBase);
            }
        }

        /// <summary>
        /// 显示称号
        /// </summary>
        private void ShowPlayerTitle()
        {
            List<ClientData.TitleInfo> list = new List<ClientData.TitleInfo>();
            ClientData.ClientHonor.Singleton.RefreshShowTitleDataList(ref list);
            uint titleID = CSingleton<ClientData.ClientSpirit>.Singleton.GetCurTitle();
            ClientData.TitleInfo titleInfo = list.FirstOrDefault(x => x.Config.f_TitleID == titleID);
            // The header is hidden when the title id is 0 or is not among the displayable titles
            // from the honor data; otherwise it shows that title.
            if (titleID <= 0 || titleInfo == null)
            {
                m_TitleHeaderCtrl.gameObject.SetActive(false);
            }
            else
            {
                m_TitleHeaderCtrl.gameObject.SetActive(true);
                m_TitleHeaderCtrl.Refresh(titleInfo);
            }
        }
        /// <summary>
        /// 显示称号
        /// </summary>
        private void ShowOtherPlayerTitle()
        {
            List<ClientData.TitleInfo> list = new List<ClientData.TitleInfo>();
            ClientData.ClientHonor.Singleton.RefreshShowTitleDataList(ref list);
            // Same display rule as ShowPlayerTitle, but the id is derived from the other player's
            // level and break levels.
            uint titleID = GetOtherPlayerCurTitle();
            ClientData.TitleInfo titleInfo = list.FirstOrDefault(x => x.Config.f_TitleID == titleID);
            if (titleID <= 0 || titleInfo == null)
            {
                m_TitleHeaderCtrl.gameObject.SetActive(false);
            }
            else
            {
                m_TitleHeaderCtrl.gameObject.SetActive(true);
                m_TitleHeaderCtrl.Refresh(titleInfo);
            }
        }

        /// <summary>
        /// Walks the break configs in list order and stops at the first whose f_Level is at or
        /// above the player's level. That config's title is used when the levels are equal and
        /// m_nBreakLv holds that level, or when it is the last config and the levels are equal.
        /// Otherwise the previous config's title is used, or none for the first config. E.g. with
        /// levels 10, 20, 30: level 15 gives 10's title, 20 without a break gives 10's, 30 gives
        /// 30's, and 5 or 35 gives 0.
        /// </summary>
        public uint GetOtherPlayerCurTitle()
        {
            uint titleID = 0;
            if (otherInfo == null)
                return titleID;
            List<Item_t_spirit_break> configs = CSingleton<ClientData.ClientSpirit>.Singleton.SpiritPlayerBreakConfigs;
            for (int i = 0; i < configs.Count; ++i)
            {
                bool isSameLevel = otherInfo.m_rInfo.m_nLevel == configs[i].f_Level;
                if (otherInfo.m_rInfo.m_nLevel <= configs[i].f_Level)
                {
                    if (i == 0)
                    {
                        if (isSameLevel && otherInfo.m_rInfo.m_nBreakLv.Contains(otherInfo.m_rInfo.m_nLevel))
                            titleID = configs[i].f_TitleID;
                        else
                            titleID = 0;
                        break;
                    }
                    else
                    {
                        if (isSameLevel && otherInfo.m_rInfo.m_nBreakLv.Contains(otherInfo.m_rInfo.m_nLevel))
                            titleID = configs[i].f_TitleID;
                        else
                            titleID = configs[i - 1].f_TitleID;
                        if (i == configs.Count - 1 && isSameLevel)
                            titleID = configs[i].f_TitleID;
                        break;
                    }

                }
            }
            return titleID;
        }
        void OnDestroy()
        {
            // Unsubscribes both handlers and drops the stored reply, so a new instance starts
            // without it.
            Common.Messenger.Messenger<JallaRa.GameMsg_S2C_GetOtherSpriteRoleInfoRes>.RemoveListener("Str_OnGetOtherRoleSpriteTeamInfo", OnGetOtherTrainerInfo);
            Common.Messenger.Messenger<JallaRa.GameMsg_S2C_GetRoleSpriteTeamInfoRes>.RemoveListener("Str_OnGetRoleSpriteTeamInfo", OnGetSelfTrainerInfo);
            otherInfo = null;
        }
    }
    /// <summary>
    /// Team cell for the personal info view: self cells defer to the base drawing, while
    /// other-player cells draw from the base class's team and spriteBase.
    /// </summary>
    public class UI_PersionalInfo_Trainer_TeamCell : UI_Spirit_Trainer_Team_TeamEditCell
    {
        public bool isSelfInfo = true;
        public override void ShowConfigInfo()
        {

            if (isSelfInfo)
            {
                base.ShowConfigInfo();
                return;
            }
            // A missing sprite hides the icon, level, name and break mark, shows the no-sprite
            // sign and sets isNoSpirit, which also hides all stars below.
            if (null == spriteBase)
            {
                m_Tex_Icon.gameObject.SetActive(false);
                m_Obj_NoSpiritSign.gameObject.SetActive(true);
                m_Label_Level.gameObject.SetActive(false);
                m_Label_Name.gameObject.SetActive(false);
                m_Obj_BreakIcon.SetActive(false);
                isNoSpirit = true;
            }
            if (!isNoSpirit)
            {
                // The team entry at position cellPos + 1 supplies the type id, while the icon,
                // name, level and break mark come from spriteBase and its config row.
                SpriteTeamBase spriteTemp = team.m_listSprite.Find(x => x.m_nPos == cellPos + 1);
                spiritType = spriteTemp.m_nTypeID;  //角色类型ID
                configData = Config_t_spirit.Singleton.GetConfigById(spriteBase.m_nTypeID);
                m_Tex_Icon.SetMainTexture("ItemIcon/", configData.f_SpiritResources, true, false, false);
                m_Label_Name.text = spriteBase.m_strName;
                m_Label_Level.text = string.Format("Lv.{0}", spriteBase.m_nLevel);
                m_Obj_BreakIcon.SetActive(spriteBase.m_bBreak);
            }
            for (int i = 0; i < 3; ++i)
            {
                if (isNoSpirit)
                {
                    m_Obj_Stars[i].SetActive(false);
                    continue;
                }
                // Star i is lit when the config star count is at least i + 1, so a 2-star sprite
                // lights the first two of three.
                m_Obj_Stars[i].SetActive(configData.f_SpiritStar >= i + 1);
            }
        }

        /// <summary>
        /// Empty body, so this cell type does nothing through DoCellClick.
        /// </summary>
        public override void DoCellClick()
        {
        }
    }
}
