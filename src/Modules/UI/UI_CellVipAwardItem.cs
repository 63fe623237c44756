/*
 * Renders one reward tier cell of a level-based reward track, in one of three looks: claimed,
 * claimable or locked. InitData takes a tier row, the player's sex and the list of tier levels
 * already claimed, and compares them with ClientActivity.Singleton's Light and Level to pick the
 * look. ShowAward then fills the GoodsItemCtrl slots from the sex-specific reward string of the
 * stored row and wires the get button to ClickGetAward, which rechecks the same conditions before
 * asking ClientActivity for the reward. ShowPreview reuses the cell to preview a highlighted
 * upcoming tier, or the buy-level reward once Level is past the last tier. InitData must run
 * before ShowAward or ClickGetAward, because both read m_Config.
 */
using System.Collections.Generic;
using ClientData;
using UnityEngine;
using JallaRa;

namespace Modules.UI
{
    public class UI_CellVipAwardItem : MonoBehaviour
    {
        [SerializeField] private UISprite m_SpriteLevel;
        [SerializeField] private UILabel m_LabelLevel;
        [SerializeField] private UISprite m_SpriteAwardBottom;
        [SerializeField] private UISprite m_SpriteState; //已完成 
        [SerializeField] private UISprite m_SpriteLock;
        [SerializeField] private GameObject m_AwardRoot;
        [SerializeField] private UIDragScrollView m_VipScrollView;

        [SerializeField] private UILabel m_LabelLevelPreview;
        [SerializeField] private GameObject m_LevelPreviewRoot;
        [SerializeField] private List<GoodsItemCtrl> m_goodItemCtrl;

        [SerializeField] private GameObject m_GetButton;
        [SerializeField] private GameObject m_canGetAwardSp;

        /// <summary>
        /// Lazily cached reference to this component's GameObject, filled on the first read of
        /// cachedGameObject.
        /// </summary>
        private GameObject m_Obj;

        public GameObject cachedGameObject
        {
            get
            {
                if(m_Obj == null)
                {
                    m_Obj = gameObject;
                }
                return m_Obj;
            }
        }
        
        /// <summary>
        /// Tier row stored by InitData and read later by ShowAward and ClickGetAward.
        /// </summary>
        private Item_t_activity_starlight_level m_Config;
        /// <summary>
        /// Becomes true when this tier's level is found in the claimed list given to InitData; it
        /// blocks both the claimable look and the claim request.
        /// </summary>
        private bool isHaveGet = false;
        private ClientData.Sex_Type m_selfSex;

        /// <summary>
        /// vip holds the levels already claimed, each compared with config.f_Level. Example with
        /// Light nonzero, Level 5 and vip [1, 3]: tier 3 matches and is drawn claimed, tier 4 is
        /// claimable (5 &gt;= 4 and not in the list), tier 6 is locked (5 &lt; 6).
        /// </summary>
        public void InitData(Item_t_activity_starlight_level config,ClientData.Sex_Type selfSex,List<byte> vip)
        {
            m_Config = config;
            m_selfSex = selfSex;
            isHaveGet = false;
            this.gameObject.SetActive(true);
            m_LabelLevel.text = config.f_Level.ToString();
            // The preview root is hidden so that only the tier layout shows.
            m_LevelPreviewRoot.gameObject.SetActive(false);
            // With Light at zero every tier is drawn locked, whatever Level or the claimed list
            // say, and its rewards keep their colliders enabled.
            if(ClientActivity.Singleton.Light == 0)
            {
                m_SpriteLevel.spriteName = "star_level_gray";
                m_SpriteLock.gameObject.SetActive(true);
                m_SpriteState.gameObject.SetActive(false);
                m_SpriteAwardBottom.spriteName = "get_bottom_big_gray";
                m_canGetAwardSp.SetActive(false);
                ShowAward(false); 
            }
            if(ClientActivity.Singleton.Light != 0)
            {
                // Linear scan of the claimed list; the first match sets the claimed look and stops
                // the scan.
                for(int i = 0, count = vip.Count; i < count; i++)
                {
                    if(config.f_Level == vip[i])
                    {
                        m_SpriteState.gameObject.SetActive(true);
                        m_SpriteLock.gameObject.SetActive(false);
                        m_SpriteAwardBottom.spriteName = "get_bottom_big_2";
                        m_canGetAwardSp.SetActive(false);
                        isHaveGet = true;
                        m_SpriteLevel.spriteName = "star_level";
                        break;
                    }
                }

                // This check and the next are mutually exclusive and both skip claimed tiers, so
                // exactly one of the three looks applies when Light is nonzero.
                if(ClientActivity.Singleton.Level >= config.f_Level && !isHaveGet)
                {
                    m_SpriteState.gameObject.SetActive(false);
                    m_SpriteLock.gameObject.SetActive(false);
                    m_SpriteLevel.spriteName = "star_level";
                    m_SpriteAwardBottom.spriteName = "get_bottom_big";
                    m_canGetAwardSp.SetActive(true);
                }

                if(ClientActivity.Singleton.Level < config.f_Level && !isHaveGet)
                {
                    m_SpriteState.gameObject.SetActive(false);
                    m_SpriteLock.gameObject.SetActive(true);
                    m_SpriteLevel.spriteName = "star_level_gray";
                    m_SpriteAwardBottom.spriteName = "get_bottom_big_gray";
                    m_canGetAwardSp.SetActive(false);
                }
                // Same condition as the claimable branch above; it decides whether ShowAward
                // disables the reward colliders.
                var canReceive = ClientActivity.Singleton.Level >= config.f_Level && !isHaveGet ? true : false;
                ShowAward(canReceive);
            }
        }

        /// <summary>
        /// Rewards fill m_goodItemCtrl in order, rewards beyond the slot count are dropped, and
        /// unused slots are hidden. Example: 2 rewards and 3 slots show slots 0 and 1 and hide slot
        /// 2; 4 rewards and 3 slots show all three and ignore the fourth.
        /// </summary>
        public void ShowAward(bool canReceive)
        {
            // A sex value of 0 selects the f_StarlightRewardM string; any other value selects
            // f_StarlightRewardF.
            var rewards = (int)m_selfSex == 0 ? GameHelper.ParseRewards(m_Config.f_StarlightRewardM) : GameHelper.ParseRewards(m_Config.f_StarlightRewardF);

            // An empty reward list hides every slot and forces the lock icon on and the claimed
            // mark off, overriding what InitData set.
            if(rewards.Count == 0)
            {
                for(int i = 0; i < m_goodItemCtrl.Count; i++)
                {
                    m_goodItemCtrl[i].gameObject.SetActive(false);
                }
                m_SpriteLock.gameObject.SetActive(true);
                m_SpriteState.gameObject.SetActive(false);
                return;
            }

            // The loop index is 1-based, so i - 1 addresses both the reward and the slot.
            for(int i = 1, count = rewards.Count; i <= count; i++)
            {
                if(i <= m_goodItemCtrl.Count)
                {
                    if(!m_goodItemCtrl[i - 1].gameObject.activeSelf)
                    {
                        m_goodItemCtrl[i - 1].gameObject.SetActive(true);
                    }
                    m_goodItemCtrl[i - 1].Show(rewards[i - 1],false,true,true);
                    m_goodItemCtrl[i - 1].SetScale(0.7f);
                    // When the tier is claimable, the slot's BoxCollider is switched off so the
                    // item takes no clicks; otherwise the collider stays on.
                    if(canReceive)
                    {
                        m_goodItemCtrl[i - 1].GetComponent<BoxCollider>().enabled = false;
                    }
                    else
                    {
                        m_goodItemCtrl[i - 1].GetComponent<BoxCollider>().enabled = true;
                    }
                    // The handler is assigned inside the loop, so the get button is wired only
                    // when at least one reward and one slot exist.
                    UIEventListener.Get(m_GetButton).onClick = ClickGetAward;
                }
            }
            // Starts at rewards.Count, so nothing runs when the rewards fill or exceed the slots.
            for(int i = rewards.Count; i < m_goodItemCtrl.Count; i++)
            {
                m_goodItemCtrl[i].gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Checks Light, then Level, then whether the tier was already claimed; the first failing
        /// check shows a localized tip and returns, so only a claimable tier reaches the request.
        /// </summary>
        public void ClickGetAward(GameObject go)
        {
            if(ClientActivity.Singleton.Light == 0)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("您还没有购买贵宾特权"));
                return;
            }

            if(m_Config.f_Level > ClientActivity.Singleton.Level)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("您的等级不足无法领取"));
                return;
            }

            if(isHaveGet)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("这个奖励已经领取过了"));
                return;
            }
            // The tier level is narrowed to byte for the request.
            ClientActivity.Singleton.GetStarAvenueRewardInfo((byte)m_Config.f_Level, true);
        }

        /// <summary>
        /// startLevel is the index into m_wnd.ListCurGoods where the search for a highlighted tier
        /// begins.
        /// </summary>
        public void ShowPreview(ClientData.Sex_Type selfSex,UI_StarLightWnd m_wnd,uint startLevel)
        {
            // Overflow case: Level is beyond the number of tier rows and startLevel is within
            // three of that count. Example: with 30 rows and Level 31, startLevel 27 passes (27 >=
            // 27) and shows the first buy-level row, while startLevel 26 goes to the highlight
            // search.
            if (ClientActivity.Singleton.Level > Config_t_activity_starlight_level.Singleton.Array.Length && (Config_t_activity_starlight_level.Singleton.Array.Length - 3) <= startLevel)
            {
                var buyLevelConfig = Config_t_activity_starlight_buylevel.Singleton.Array[0];
                m_SpriteAwardBottom.gameObject.SetActive(false);
                m_LabelLevelPreview.text = Localization.Get("溢出奖励");
                m_LabelLevel.text = Localization.Get("进阶奖励");
                m_SpriteState.gameObject.SetActive(false);
                m_SpriteLock.gameObject.SetActive(false);
                var rewards = GameHelper.ParseRewards(buyLevelConfig.f_StarReward);
                // Only the first parsed reward goes into the first slot; the other slots are left
                // as they were.
                m_goodItemCtrl[0].Show(rewards[0],false,false,true);
            }
            else
            {
                Item_t_activity_starlight_level config = null;
                m_SpriteAwardBottom.gameObject.SetActive(false);
                // Finds the first row at or after startLevel whose f_ImportantDisplay is 1; if
                // there is none, the last row of the list is previewed.
                for(uint i = startLevel, count = (uint)m_wnd.ListCurGoods.Count; i < count; i++)
                {
                    if(m_wnd.ListCurGoods[(int)i].f_ImportantDisplay == 1)
                    {
                        config = m_wnd.ListCurGoods[(int)i];
                        break;
                    }
                }

                if(config == null)
                {
                    config = m_wnd.ListCurGoods[m_wnd.ListCurGoods.Count - 1];
                }
                m_LabelLevelPreview.text = string.Format(Localization.Get("{0}级奖励预览"),config.f_Level);
                m_LabelLevel.text = Localization.Get("进阶奖励");
                m_SpriteState.gameObject.SetActive(false);
                m_SpriteLock.gameObject.SetActive(false);
                var rewards = (int)selfSex == 0 ? GameHelper.ParseRewards(config.f_StarlightRewardM) : GameHelper.ParseRewards(config.f_StarlightRewardF);
                // Unlike ShowAward, an empty list here only hides the slots, and the lock and
                // state icons stay off.
                if(rewards.Count == 0)
                {
                    for(int j = 0; j < m_goodItemCtrl.Count; j++)
                    {
                        m_goodItemCtrl[j].gameObject.SetActive(false);
                    }
                    return;
                }
                for(int i = 1, count = rewards.Count; i <= count; i++)
                {
                    if(i <= m_goodItemCtrl.Count)
                    {
                        if(!m_goodItemCtrl[i - 1].gameObject.activeSelf)
                        {
                            m_goodItemCtrl[i - 1].gameObject.SetActive(true);
                        }
                        m_goodItemCtrl[i - 1].Show(rewards[i - 1],false,false,true);
                    }
                }
            }
        }

        /// <summary>
        /// Calls Hide on every reward slot and leaves the cell's own GameObject active.
        /// </summary>
        public void HideUI()
        {
            for(int i = 0, count = m_goodItemCtrl.Count; i < count; i++)
            {
                m_goodItemCtrl[i].Hide();
            }
        }
    }
}
