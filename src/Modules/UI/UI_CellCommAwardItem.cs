/*
 * Drives one reward cell on the star level track. InitData records the level config and the
 * player's sex, then puts the cell into one of three looks from the list of claimed levels and the
 * activity's current level: claimed, claimable or locked. It then calls ShowAward, which shows the
 * reward for that sex and wires the get button to ClickGetAward. ClickGetAward checks level and
 * claimed state again before asking ClientActivity for the reward. ShowPreview is a separate path
 * that fills the same widgets with an upcoming highlighted reward, or with an overflow reward, and
 * it does not depend on InitData.
 */
using ClientData;
using System;
using System.Collections.Generic;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_CellCommAwardItem : MonoBehaviour {
        [SerializeField] private UISprite m_SpriteLevel;
        [SerializeField] private UILabel m_LabelLevel;
        [SerializeField] private UISprite m_SpriteAwardBottom;
        [SerializeField] private UISprite m_SpriteState;
        [SerializeField] private UISprite m_SpriteLock;
        [SerializeField] private UIDragScrollView m_CommScrollView;
        [SerializeField] private UILabel m_LabelLevelPreview;
        [SerializeField] private GameObject m_LevelPreviewRoot;
        [SerializeField] public GoodsItemCtrl m_goodItemCtrl;
        [SerializeField] private GameObject m_GetButton;
        [SerializeField] private GameObject m_canGetAwardSp;

        /// <summary>
        /// Looks up gameObject on first use and then returns the stored reference.
        /// </summary>
        public GameObject cachedGameObject {
            get {
                if (m_Obj == null) {
                    m_Obj = gameObject;
                }
                return m_Obj;
            }
        }
        private GameObject m_Obj;
        private Item_t_activity_starlight_level m_Config;
        private Sex_Type m_selfSex;
        /// <summary>
        /// Set only by InitData when this cell's level is in the claimed list. ClickGetAward reads
        /// it to refuse a second claim.
        /// </summary>
        private bool isHaveGet;

        /// <summary>
        /// comm lists the levels already claimed. Example: comm = {1, 3} and f_Level 3 gives the
        /// claimed look. f_Level 4 with an activity level of 5 gives the claimable look. f_Level 6
        /// gives the locked look.
        /// </summary>
        public void InitData(Item_t_activity_starlight_level config, Sex_Type selfSex, List<byte> comm) {
            isHaveGet = false;
            m_Config = config;
            this.m_selfSex = selfSex;
            m_LevelPreviewRoot.gameObject.SetActive(false);
            m_LabelLevel.text = config.f_Level.ToString();

            // Stops at the first match. A duplicate level in comm changes nothing.
            for (int i = 0, max = comm.Count; i < max; i++) {
                if (config.f_Level == comm[i]) {
                    m_SpriteState.gameObject.SetActive(true);
                    m_SpriteLock.gameObject.SetActive(false);
                    m_SpriteAwardBottom.spriteName = "get_bottom_small_2";
                    m_canGetAwardSp.SetActive(false);
                    isHaveGet = true;
                    m_SpriteLevel.spriteName = "star_level";
                    m_goodItemCtrl.cachedGameObject.GetComponent<BoxCollider>().enabled = true;
                    m_LabelLevel.effectColor = new Color(0.4117647f, 0.5882353f, 0.68235296f, 1);
                    break;
                }
            }

            // Runs only for unclaimed cells. Together with the next check it covers every level
            // exactly once. In this state the goods item's collider is off; in the claimed and
            // locked states it is on.
            if (CSingleton<ClientActivity>.Singleton.Level >= config.f_Level && !isHaveGet) {
                m_SpriteState.gameObject.SetActive(false);
                m_SpriteLock.gameObject.SetActive(false);
                m_SpriteLevel.spriteName = "star_level";
                m_SpriteAwardBottom.spriteName = "get_bottom_small";
                m_canGetAwardSp.SetActive(true);
                m_goodItemCtrl.cachedGameObject.GetComponent<BoxCollider>().enabled = false;
                m_LabelLevel.effectColor = new Color(0.28627452f, 0.52156866f, 0.6666667f, 1);
            }

            if (CSingleton<ClientActivity>.Singleton.Level < config.f_Level && !isHaveGet) {
                m_SpriteState.gameObject.SetActive(false);
                m_SpriteLock.gameObject.SetActive(true);
                m_SpriteLevel.spriteName = "star_level_gray";
                m_SpriteAwardBottom.spriteName = "dot_get_bottom_small";
                m_canGetAwardSp.SetActive(false);
                m_goodItemCtrl.cachedGameObject.GetComponent<BoxCollider>().enabled = true;
                m_LabelLevel.effectColor = new Color(0.54509807f, 0.54509807f, 0.54509807f, 1);
            }

            // Needs m_Config and m_selfSex, so it must run after the assignments above.
            ShowAward();
        }

        /// <summary>
        /// Registered as the get button handler by ShowAward. The level check comes first, so a
        /// cell that is both locked and unclaimed shows the level tip.
        /// </summary>
        private void ClickGetAward(GameObject go) {
            if (m_Config.f_Level > CSingleton<ClientActivity>.Singleton.Level) {
                UIMessageMgr.ShowMessageTips(Localization.Get("您的等级不足无法领取"));
                return;
            }

            if (isHaveGet) {
                UIMessageMgr.ShowMessageTips(Localization.Get("这个奖励已经领取过了"));
                return;
            }

            // The level is cast to byte, matching the byte list of claimed levels that InitData
            // receives.
            CSingleton<ClientActivity>.Singleton.GetStarAvenueRewardInfo((byte)m_Config.f_Level, false);
        }

        /// <summary>
        /// startLevel is used directly as an index into m_wnd.ListCurGoods.
        /// </summary>
        public void ShowPreview(Sex_Type selfSex, UI_StarLightWnd m_wnd, uint startLevel) {
            int comAwardCount = commAwardCount;

            // Overflow case: the activity level is past the last configured level and startLevel
            // falls within the last three entries. Example: 50 configs, level 51 and startLevel 47
            // give 47 >= 47, so the first entry's first reward from the buy-level table is shown.
            if (CSingleton<ClientActivity>.Singleton.Level > Config_t_activity_starlight_level.Singleton.Array.Length && Config_t_activity_starlight_level.Singleton.Array.Length - 3 <= startLevel) {
                Item_t_activity_starlight_buylevel outAward = Config_t_activity_starlight_buylevel.Singleton.Array[0];
                m_SpriteAwardBottom.gameObject.SetActive(false);
                m_LabelLevelPreview.text = Localization.Get("溢出奖励");
                m_LabelLevel.text = Localization.Get("溢出奖励");
                m_SpriteState.gameObject.SetActive(false);
                m_SpriteLock.gameObject.SetActive(false);
                List<GameHelper.RewardItem> outRewardsCommon = GameHelper.ParseRewards(outAward.f_Reward);
                m_goodItemCtrl.Show(outRewardsCommon[0], false, false, true);
                return;
            }

            Item_t_activity_starlight_level outGoodsCurrentLevel = null;
            m_SpriteAwardBottom.gameObject.SetActive(false);

            // Finds the first entry at or after startLevel that is flagged f_ImportantDisplay ==
            // 1.
            for (uint i = startLevel, max = (uint)m_wnd.ListCurGoods.Count; i < max; i++) {
                if (m_wnd.ListCurGoods[(int)i].f_ImportantDisplay == 1) {
                    outGoodsCurrentLevel = m_wnd.ListCurGoods[(int)i];
                    break;
                }
            }

            // If nothing is flagged, or startLevel is past the end, the last entry in the list is
            // previewed.
            if (outGoodsCurrentLevel == null) {
                outGoodsCurrentLevel = m_wnd.ListCurGoods[m_wnd.ListCurGoods.Count - 1];
            }

            m_LabelLevelPreview.text = string.Format(Localization.Get("{0}级奖励预览"), outGoodsCurrentLevel.f_Level);
            m_LabelLevel.text = string.Format(Localization.Get("{0}级奖励"), outGoodsCurrentLevel.f_Level);
            m_SpriteState.gameObject.SetActive(false);
            m_SpriteLock.gameObject.SetActive(false);
            List<GameHelper.RewardItem> outRewardsCommon2 = selfSex == Sex_Type.eSex_Male ? GameHelper.ParseRewards(outGoodsCurrentLevel.f_OrdinaryRewardM) : GameHelper.ParseRewards(outGoodsCurrentLevel.f_OrdinaryRewardF);

            // With no rewards for this sex, the goods item is hidden. Every pass of the loop
            // deactivates the same object.
            if (outRewardsCommon2.Count == 0) {
                for (int j = 0; j < comAwardCount; j++) {
                    m_goodItemCtrl.gameObject.SetActive(false);
                }
                return;
            }

            // The index runs from 1 so it can be compared with comAwardCount. With the count at 1,
            // only the first reward is shown.
            for (int j = 1, max = outRewardsCommon2.Count; j <= max; j++) {
                if (j <= comAwardCount) {
                    if (!m_goodItemCtrl.cachedGameObject.activeSelf) {
                        m_goodItemCtrl.cachedGameObject.SetActive(true);
                    }

                    m_goodItemCtrl.Show(outRewardsCommon2[j - 1], false, false, true);
                }
            }
        }

        /// <summary>
        /// Number of reward slots shown. With one GoodsItemCtrl and a value of 1, only the first
        /// parsed reward appears.
        /// </summary>
        private int commAwardCount = 1;

        /// <summary>
        /// The reward string is chosen by the sex stored by InitData. The click handler is assigned
        /// in both branches, so the get button works even when there is no reward to show.
        /// </summary>
        public void ShowAward() {
            List<GameHelper.RewardItem> tempOutRewardsCommon = m_selfSex == Sex_Type.eSex_Male ? GameHelper.ParseRewards(m_Config.f_OrdinaryRewardM) : GameHelper.ParseRewards(m_Config.f_OrdinaryRewardF);

            if (tempOutRewardsCommon.Count == 0) {
                for (int i = 0; i < commAwardCount; i++) {
                    m_goodItemCtrl.gameObject.SetActive(false);
                }

                UIEventListener.Get(m_GetButton).onClick = ClickGetAward;
                return;
            }

            for (int i = 1, max = tempOutRewardsCommon.Count; i <= max; i++) {
                if (i <= commAwardCount) {
                    if (!m_goodItemCtrl.cachedGameObject.activeSelf) {
                        m_goodItemCtrl.cachedGameObject.SetActive(true);
                    }

                    // This call differs from ShowPreview's call in its third argument, and the
                    // item is scaled to 0.7 after it.
                    m_goodItemCtrl.Show(tempOutRewardsCommon[i - 1], false, true, true);
                    m_goodItemCtrl.SetScale(0.7f);
                    UIEventListener.Get(m_GetButton).onClick = ClickGetAward;
                }
            }
        }

        public void HideUI() {
            m_goodItemCtrl.Hide();
        }
    }
}
