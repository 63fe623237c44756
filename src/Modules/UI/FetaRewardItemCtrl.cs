/*
 * One row of the rank reward preview. ShowInfo first hides every reward slot, then reads the
 * reward config for the given index. It builds a rank label, as a range when a previous entry is
 * given. It fills as many slots as both the parsed rewards and the slots allow, and activates the
 * row. If the config is missing, the row stays as it was with all slots hidden.
 */
using System;
using UnityEngine;
using JallaRa;

namespace Modules.UI
{
    /// <summary>
    /// 祭祀奖励预览界面每个item的控制
    /// </summary>
    public class FetaRewardItemCtrl : MonoBehaviour
    {
        [SerializeField]
        private UILabel rankLbl;
        [SerializeField]
        private GameObject[] objArray;
        [SerializeField]
        private UISprite[] sprArray;
        [SerializeField]
        private UILabel[] lblArray;

        private GameObject obj;
        private GameObject cachedGameObject {
            get {
                if (null == obj) {
                    obj = this.gameObject;
                }
                return obj;
            }
        }

        /// <summary>
        /// A preIndex of -1, the default, means there is no previous entry, so the label is the
        /// plain rank.
        /// </summary>
        public void ShowInfo(uint index, int preIndex = -1){
            for (int i = 0, imax = objArray.Length; i < imax; ++i) {
                objArray[i].SetActive(false);
            }
            var cfg = Config_t_god_rank_reward.Singleton.GetConfig(index);
            if (cfg != null) {
                var curRank = cfg.f_SacrificeRank;
                string rank = curRank.ToString();
                if (preIndex >= 0) {
                    var preCfg = Config_t_god_rank_reward.Singleton.GetConfig((uint)preIndex);
                    if (preCfg != null) {
                        // For example, with previous 3 and current 10 the gap is 7, giving "4 -
                        // 10". With previous 3 and current 4 the label is just "4". With previous
                        // 1000 and current 2000 the gap is 1000, giving "1000 +".
                        uint sub = cfg.f_SacrificeRank-preCfg.f_SacrificeRank;
                        
                            if (sub > 500) {
                            rank = string.Format("{0} +", preCfg.f_SacrificeRank);
                            } else if (sub > 1) {
                            rank = string.Format("{0} - {1}", preCfg.f_SacrificeRank + 1, cfg.f_SacrificeRank);
                            }
                        

                    }
                }
                rankLbl.text = rank;

                var rewards = GameHelper.ParseRewardItems(cfg.f_RankRewards);
                // Rewards beyond the slot count aren't shown, and slots beyond the reward count
                // stay hidden.
                for (int i = 0, imax = Mathf.Min(rewards.Count, objArray.Length); i < imax; ++i) {
                    var rewardInfo = rewards[i];
                    string iconName = "";
                    // Only item ids 1, 2 and 13 get a sprite. Any other id sets an empty sprite
                    // name while still showing its count.
                    if (rewardInfo.m_nItemID.Equals(1u)) {
                        iconName = "new/gold";
                    }else if (rewardInfo.m_nItemID.Equals(2u)) {
                        iconName = "new/pt";
                    }else if (rewardInfo.m_nItemID.Equals(13u)) {
                        iconName = "new/s_group_c_little";
                    }
                    sprArray[i].spriteName = iconName;
                    lblArray[i].text = rewardInfo.m_nCount.ToString();
                    objArray[i].SetActive(true);
                }
                this.cachedGameObject.SetActive(true);
            }
        }
    }
}
