/*
 * Shows one dance company skill's current and next level with its upgrade cost, and lists all of
 * the player's company skills below it. RefreshLevelUpInfo takes a skill type byte, looks up the
 * player's skill ID for that type in RoleInfo.DanceCompanySkill, loads that config and the next
 * level's, fills the labels and cost, then rebuilds the skill list. It runs on show with type 1,
 * and again whenever a skill icon click or an upgrade reply arrives carrying a type. The upgrade
 * button checks owned items against the cost and sends the request, whose reply leads back to
 * RefreshLevelUpInfo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using ClientData;
using JallaRa;
using Random = UnityEngine.Random;
using Common.Messenger;
namespace Modules.UI
{
    public class UI_DanceCompany_SkillWnd : UI_AutoSortDepthWnd
    {
        /// <summary>
        /// OnInitializeItem reads this skill's ID, which is why RefreshLevelUpInfo sets it before
        /// calling OnResetSkill.
        /// </summary>
        private Item_t_dance_skill m_curSkill;
        /// <summary>
        /// Null when the current level is the highest; in that case the upgrade button is greyed
        /// and disabled and m_levelMax is shown.
        /// </summary>
        private Item_t_dance_skill m_nextSkill;

        [SerializeField]
        private UILabel m_lblNextLevel;
        [SerializeField]
        private UILabel m_lblNextLevelInfomation;
        [SerializeField]
        private UILabel m_lblNowLevel;
        [SerializeField]
        private UILabel m_lblNowLevelInfomation;
        [SerializeField]
        private UILabel m_lblCost1;
        [SerializeField]
        private UILabel m_lblCost2;
        [SerializeField]
        private UITextureEx m_sprCost1;
        [SerializeField]
        private UITextureEx m_sprCost2;
        [SerializeField]
        private UILabel m_lblSkillName;
        [SerializeField]
        private UILabel m_lblSkillLevel;
        [SerializeField]
        private UITextureEx m_SkillIcon;
        [SerializeField]
        private GameObject m_btnLevelUp;
        [SerializeField]
        private GameObject m_btnClose;

        [SerializeField]
        private UIWrapContentHelper m_wrapContentSkill;
        [SerializeField]
        private GameObject m_skillPrefab;

        [SerializeField]
        private GameObject m_levelMax;

        private List<UI_Cell_DanceCompany_Skill> m_skillList = new List<UI_Cell_DanceCompany_Skill>();

        /// <summary>
        /// Skill IDs taken from the values of RoleInfo.DanceCompanySkill, one per key, in the map's
        /// enumeration order.
        /// </summary>
        private List<uint> m_skillIDList = new List<uint>();
        private int SkillCount = 0;
        protected override UIFlag UIFlag
        {
            get
            {
                return UIFlag.ui_dance_company_war_skill;
            }
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(m_btnClose).onClick = OnClickClose;
            UIEventListener.Get(m_btnLevelUp).onClick = OnClickLevelUp;
            m_wrapContentSkill.onInitItem = OnInitializeItem;
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            // Type 1 is shown first each time the window opens.
            RefreshLevelUpInfo(1);
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
            // Releases the textures that RefreshLevelUpInfo set.
            m_SkillIcon.UnloadAsset();
            m_sprCost1.UnloadAsset();
            m_sprCost2.UnloadAsset();
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();
            // Both messages carry a skill type byte, so one handler serves both icon clicks and
            // upgrade replies.
            Messenger<byte>.AddListener(MessengerEventDef.OnClickSkillIcon, RefreshLevelUpInfo);
            Messenger<byte>.AddListener(MessengerEventDef.UpgradeSkillRes, RefreshLevelUpInfo);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger<byte>.RemoveListener(MessengerEventDef.OnClickSkillIcon, RefreshLevelUpInfo);
            Messenger<byte>.RemoveListener(MessengerEventDef.UpgradeSkillRes, RefreshLevelUpInfo);
        }

        #region 技能

        /// <summary>
        /// 给技能预设赋值
        /// </summary>
        private void OnInitializeItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            if (minIndex < m_skillIDList.Count)
            {
                // Each cell gets its own skill ID together with the current skill's ID, so it can
                // compare the two.
                m_skillList[wrapIndex].ShowUI(m_skillIDList[minIndex], m_curSkill.f_SkillID);
            }
        }

        /// <summary>
        /// 重置技能的显示
        /// </summary>
        /// <param name="isResetPanel"></param>
        private void OnResetSkill(bool isResetPanel)
        {
            // Rebuilt on every call, so after an upgrade the list holds the new level's skill ID.
            m_skillIDList = ClientPlayer.Singleton.RoleInfo.DanceCompanySkill.Values.ToList();
            if (!m_wrapContentSkill.WasInitPrefab)
            {
                List<GameObject> list = m_wrapContentSkill.PrepareCell(m_skillPrefab);
                for (int i = 0; i < list.Count; i++)
                {
                    UI_Cell_DanceCompany_Skill skill = list[i].GetComponent<UI_Cell_DanceCompany_Skill>();
                    m_skillList.Add(skill);
                }
            }
            SkillCount = m_skillIDList.Count;
            m_wrapContentSkill.SetItemRange(SkillCount);
            if (isResetPanel)
            {
                m_wrapContentSkill.ResetPanelAndClildPos();
            }
            else
            {
                m_wrapContentSkill.ResetChildPositions();
            }
        }

        /// <summary>
        /// 刷新升级技能的界面
        /// </summary>
        private void RefreshLevelUpInfo(byte type)
        {
            // The byte is a key into the player's DanceCompanySkill map; its value is the skill ID
            // at the present level, which is the config key.
            m_curSkill = Config_t_dance_skill.Singleton.GetConfig(ClientPlayer.Singleton.RoleInfo.DanceCompanySkill[type]);
            // The next level is looked up from the current skill ID; a null result means the skill
            // is at max level.
            m_nextSkill = Config_t_dance_skill.Singleton.GetNextLevelConfig(m_curSkill.f_SkillID);
            m_lblSkillName.text = m_curSkill.f_SkillName;
            UInt16 lvl = m_curSkill.f_SkillLevel;
            m_SkillIcon.SetMainTexture("ItemIcon/", m_curSkill.f_SkillIcon + "", true);
            m_lblNowLevel.text = string.Format("Lv{0}", lvl);
            // The illustration text is the format string, and the effect value fills it.
            m_lblNowLevelInfomation.text = string.Format(m_curSkill.f_SkillIllustration, m_curSkill.f_SkillEffect);
            if (m_nextSkill != null)
            {
                // Below max level both the current and next levels are shown, with fixed positions
                // for the next-level labels.
                m_lblNextLevel.transform.localPosition = new Vector3(68.5f, 55, 0);
                m_lblNextLevelInfomation.transform.localPosition = new Vector3(0, 10, 0);
                m_lblNowLevel.gameObject.SetActive(true);
                m_lblNextLevel.text = string.Format("Lv{0}", m_nextSkill.f_SkillLevel);
                m_lblNextLevelInfomation.text = string.Format(m_nextSkill.f_SkillIllustration, m_nextSkill.f_SkillEffect);
                m_levelMax.SetActive(false);
                m_lblCost1.gameObject.SetActive(true);
                m_lblCost2.gameObject.SetActive(true);
                m_btnLevelUp.GetComponent<UISprite>().color = Color.white;
                m_btnLevelUp.GetComponent<BoxCollider>().enabled = true;
            }
            else
            {
                // At max level the current-level label is hidden, and the next-level labels are
                // moved and reused to show the current level and its text.
                m_lblNowLevel.gameObject.SetActive(false);
                m_lblNextLevel.transform.localPosition = new Vector3(0, 90, 0);
                m_lblNextLevelInfomation.transform.localPosition = new Vector3(0, 45, 0);
                m_lblNextLevel.text = string.Format("Lv{0}", lvl);
                m_lblNextLevelInfomation.text = string.Format(m_curSkill.f_SkillIllustration, m_curSkill.f_SkillEffect);
                m_levelMax.SetActive(true);
                m_lblCost1.gameObject.SetActive(false);
                m_lblCost2.gameObject.SetActive(false);
                m_btnLevelUp.GetComponent<UISprite>().color = Color.black;
                m_btnLevelUp.GetComponent<BoxCollider>().enabled = false;
            }
            // Shown as current level over max level, e.g. 3/10 at level 3 of a skill type whose
            // highest level is 10.
            m_lblSkillLevel.text = string.Format("{0}/{1}", m_curSkill.f_SkillLevel, Config_t_dance_skill.Singleton.GetMaxLevelBySkillType((byte)m_curSkill.f_SkillType));

            // This runs after the branch above, so cost label visibility is settled here by
            // whether f_LevelUpNeed parses to any items; at most the first two items are shown.
            List<ClientItemData> cost = GameHelper.ParseItemList(m_curSkill.f_LevelUpNeed, true);
            if (cost.Count == 0)
            {
                m_lblCost1.gameObject.SetActive(false);
                m_lblCost2.gameObject.SetActive(false);
            }
            else
            {
                m_lblCost1.gameObject.SetActive(true);
                m_lblCost2.gameObject.SetActive(true);
                // Each cost reads owned/needed, e.g. 3/5 when the player holds 3 of an item and
                // the upgrade takes 5.
                m_lblCost1.text = string.Format("{0}/{1}", ClientItem.Singleton.GetItemCount(cost[0].ItemID), cost[0].Count);
                m_sprCost1.SetMainTexture("ItemIcon/", cost[0].ConfigData.f_IconName, true);
                if (cost.Count > 1)
                {
                    m_lblCost2.gameObject.SetActive(true);
                    m_lblCost2.text = string.Format("{0}/{1}", ClientItem.Singleton.GetItemCount(cost[1].ItemID), cost[1].Count);
                    m_sprCost2.SetMainTexture("ItemIcon/", cost[1].ConfigData.f_IconName, true);
                }
                else
                {
                    m_lblCost2.gameObject.SetActive(false);
                }
            }
            // The list is rebuilt last, after m_curSkill is set, because its cells read
            // m_curSkill's ID.
            OnResetSkill(true);
        }

        /// <summary>
        /// 点击关闭舞团升级界面
        /// </summary>
        /// <param name="go"></param>
        private void OnClickClose(GameObject go)
        {
            UIManager.HideUIWnd(m_UIID);
        }

        /// <summary>
        /// 点击升级技能
        /// </summary>
        /// <param name="go"></param>
        private void OnClickLevelUp(GameObject go)
        {
            if (m_nextSkill == null)
                return;
            // Each row is read as item ID at index 0 and needed count at index 1, parsed from the
            // same field the cost display uses.
            uint[][] cost = GameHelper.ParseuintsArray(m_curSkill.f_LevelUpNeed);
            if (cost == null)
                return;
            for (int i = 0; i < cost.Length; i++)
            {
                // Stops at the first item the player is short of, e.g. 5 needed with 3 owned, and
                // no request is sent.
                if (cost[i][1] > ClientItem.Singleton.GetItemCount(cost[i][0]))
                {
                    UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("材料不足"), null, null);
                    return;
                }
            }
            // Only the skill type is sent; the reply arrives as UpgradeSkillRes and triggers
            // RefreshLevelUpInfo.
            ClientDanceCompany.Singleton.SendMsgUpgradeSkill((byte)m_curSkill.f_SkillType);
        }

        #endregion
    }
}
