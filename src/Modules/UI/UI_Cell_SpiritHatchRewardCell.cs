/*
 * Shows one milestone reward of the spirit-hatch welfare activity, with a progress bar segment, a
 * claim state and a claim effect. LoadReward gets the milestone config, the player's hatch count
 * and whether the reward waits to be claimed. It picks the reward by the player's sex, sets the
 * icon, count and labels, and draws the bar from the neighbouring milestones. Clicking a pending
 * reward sends a claim request through ClientActivity, and a "Str_ReceiveReward" broadcast with
 * the matching index then marks the cell finished. Clicking a reward that is not pending opens
 * item info or the spirit window instead.
 */
using YooAsset;
using Common;
using Common.Messenger;
using ClientData;
using System.Linq;
using System;
using UnityEngine;
using JallaRa;

namespace Modules.UI
{
    public class UI_Cell_SpiritHatchRewardCell : MonoBehaviour
    {
        [SerializeField] private GameObject m_Finish;
        [SerializeField] private UILabel m_RewardLevel;
        [SerializeField] private GameObject m_PointYellow;
        [SerializeField] private UITextureEx m_ItemIcon;
        [SerializeField] private UILabel m_Count;
        [SerializeField] private UISprite progressBar_Yellow;

        private Item_t_activity_welfare_spirithatch m_item;
        private RewardItemElem reward;
        private bool m_isPending = false;
        private EffectAssetItem m_EffectCanReceive = null;
        private GameObject m_uifx_fhlq_001;

        void Awake()
        {
            // Subscribed for the cell's lifetime and removed in OnDestroy, so a destroyed cell no
            // longer receives the broadcast.
            Messenger<byte>.AddListener("Str_ReceiveReward", CheckItemState);
            UIEventListener.Get(gameObject).onClick = OnClickItem;
        }

        void OnDestroy()
        {
            Messenger<byte>.RemoveListener("Str_ReceiveReward", CheckItemState);
            if (m_EffectCanReceive != null)
            {
                m_EffectCanReceive.Destroy();
                m_EffectCanReceive = null;
            }
        }

        void OnClickItem(GameObject go)
        {
            // A finished cell ignores clicks. m_isPending is not reset after claiming, so this
            // check is what stops a claimed cell from sending another claim request.
            if (m_Finish.activeSelf)
                return;
            if (m_isPending)
            {
                ReceiveReward();
            }
            else
            {
                ShowInfoDesc();
            }
        }

        void Start()
        {

        }

        public void LoadReward(Item_t_activity_welfare_spirithatch item, uint currentTimes, bool isPending)
        {
            gameObject.SetActive(true);
            m_item = item;
            m_isPending = isPending;
            ShowProgressBar(item, currentTimes);
            Debug.Log(item.f_Index);
            // The reward is chosen by sex; if RoleSex is neither Boy nor Girl, reward keeps the
            // value from the previous call.
            if (CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex == Sex_Type.Boy)
            {
                reward = item.RewardMale;
            }
            if (CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex == Sex_Type.Girl)
            {
                reward = item.RewardFemale;
            }
            string spriteName;
            // Reward type 0 takes the icon from the item config and type 1 from the spirit config.
            // The count label below still reads reward in the default case.
            switch (item.f_RewardType)
            {
                case 0:                 //奖励类型是道具
                    spriteName = Config_t_item.Singleton.GetConfig(reward.m_nItemID).f_IconName;
                    m_ItemIcon.SetMainTexture("ItemIcon", spriteName);
                    break;
                case 1:                 //奖励类型是精灵
                    spriteName = Config_t_spirit.Singleton.GetConfigById(reward.m_nItemID).f_SpiritResources;
                    m_ItemIcon.SetMainTexture("ItemIcon", spriteName);
                    break;
                default:
                    Debug.Log("Settings Error");
                    break;
            }
            m_Count.text = "X" + reward.m_nCount;
            // Builds a localisation key from the milestone's hatch count followed by "次".
            m_RewardLevel.text = Localization.Get(item.f_HatchNum + "次");
            m_PointYellow.SetActive((item.f_HatchNum <= currentTimes));
            if (item == Config_t_activity_welfare_spirithatch.Singleton.Array[8])
            {
                Debug.Log("aasa");
            }
            // Finished means the threshold is reached and the reward is not pending, that is, it
            // has already been claimed.
            m_Finish.SetActive(item.f_HatchNum <= currentTimes && !isPending);
            // The effect prefab is attached as a child only after its asset loads. When the reward
            // is not pending, any effect object from an earlier call is destroyed.
            if (isPending == true)
            {
                m_EffectCanReceive = new EffectAssetItem(EffectAssetHelp.Subfolder_UI, "uifx_fhlq_001");
                m_EffectCanReceive.Load(() =>
                {
                    m_uifx_fhlq_001 = NGUITools.AddChild(this.gameObject, m_EffectCanReceive.Prefab as GameObject);
                    m_uifx_fhlq_001.AddComponent<UIParticlesEffectAutoSort>();
                    m_uifx_fhlq_001.AddComponent<EffectClip>();
                    m_uifx_fhlq_001.transform.localPosition = new Vector3(5.5f, -116f, 0);
                });
            }
            else
            {
                if (m_uifx_fhlq_001 != null)
                {
                    GameObject.Destroy(m_uifx_fhlq_001);
                }
            }
        }

        void ReceiveReward()       //领取奖励
        {
            GameMsg_C2S_GetActivitySpriteHatchPoolReward msg = new GameMsg_C2S_GetActivitySpriteHatchPoolReward();
            // The index is narrowed to a byte, matching the byte that CheckItemState compares
            // against.
            msg.m_nID = (byte)m_item.f_Index;
            CSingleton<ClientActivity>.Singleton.GetActivitySpriteHatchPoolReward(msg);
        }

        void ShowInfoDesc()
        {
            // Type 0 opens the item info window with the reward's item ID, count and m_nMatune;
            // type 1 opens the spirit window for the spirit's group.
            switch (m_item.f_RewardType)
            {
                case 0:                 //奖励类型是道具
                    ClientItemData itemdata = ClientItemData.CreateItem(reward.m_nItemID, reward.m_nCount, reward.m_nMatune);
                    UIManager.ShowUISync(UIFlag.ui_item_info, UIFlag.none, itemdata, UIFlag.none);
                    break;
                case 1:                 //奖励类型是精灵
                    uint spiritGroup = Config_t_spirit.Singleton.GetConfigById(reward.m_nItemID).f_Group;
                    UIManager.ShowUISync(UIFlag.ui_spirit, UIFlag.ui_spirit_evolve_chain, UIFlag.ui_spirit_cultivate, false, spiritGroup, UIFlag.none);
                    break;
                default:
                    Debug.Log("Settings Error");
                    break;
            }
        }

        void LoadEffect()
        {

        }

        /// <summary>
        /// The bar covers this milestone's share of the hatch-count axis. x is the midpoint to the
        /// previous milestone (0 for the first) and y is the midpoint to the next (hatch count + 20
        /// for the last). Below the milestone the bar spans 0-63 pixels, above it 63-127. With
        /// previous 5, this 10 and next 20, x is 7.5 and y is 15. A count of 8 gives
        /// (8-7.5)/(10-7.5)=0.2 and width 12; a count of 12 gives 63+(int)(64*0.4)=88; any count
        /// above 15 fills all 127.
        /// </summary>
        void ShowProgressBar(Item_t_activity_welfare_spirithatch item, uint currentTimes)
        {
            float x;
            float y;
            Item_t_activity_welfare_spirithatch last = Config_t_activity_welfare_spirithatch.Singleton.Array.FirstOrDefault(c => c.f_Index == item.f_Index - 1);
            Item_t_activity_welfare_spirithatch next = Config_t_activity_welfare_spirithatch.Singleton.Array.FirstOrDefault(c => c.f_Index == item.f_Index + 1);
            if (next != null)
            {
                y = (next.f_HatchNum + item.f_HatchNum) * 0.5f;
            }
            else
            {
                y = item.f_HatchNum + 20;
            }
            if (last != null)
            {
                x = (last.f_HatchNum + item.f_HatchNum) * 0.5f;
            }
            else
            {
                x = 0;
            }

            // At or below x the bar is hidden, because a count equal to x already fills the
            // previous milestone's bar to 127.
            if (currentTimes > y)
            {
                progressBar_Yellow.gameObject.SetActive(true);
                progressBar_Yellow.width = 127;
                return;
            }
            else if (currentTimes <= x)
            {
                progressBar_Yellow.gameObject.SetActive(false);
                return;
            }
            else
            {
                progressBar_Yellow.gameObject.SetActive(true);
                if (currentTimes < item.f_HatchNum)
                {
                    float preciseValue = (currentTimes - x) / (item.f_HatchNum - x);
                    progressBar_Yellow.width = (int)(63 * preciseValue);
                    return;
                }
                else
                {
                    float preciseValue = (currentTimes - item.f_HatchNum) / (y - item.f_HatchNum);
                    progressBar_Yellow.width = 63 + (int)(64 * preciseValue);
                }
            }
        }

        void CheckItemState(byte index)
        {
            // Every cell hears the same broadcast, so only the cell whose milestone index was
            // claimed is marked.
            if (index == m_item.f_Index)
            {
                m_Finish.SetActive(true);
            }
        }
    }
}
