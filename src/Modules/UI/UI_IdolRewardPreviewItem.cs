/*
 * Fills one reward preview row from an Item_t_teambattle_reward record. The title comes from
 * f_Ranking: for battle type 1 it is read as a plain rank label, otherwise as a localized playoff
 * tier. f_Reward is parsed into icon and count slots, and the third slot is hidden when there are
 * only two rewards.
 */
using System;
using UnityEngine;

namespace Modules.UI
{
    public class UI_IdolRewardPreviewItem : MonoBehaviour
    {
        [SerializeField] private UILabel m_labelTitle;
        [SerializeField] private GameObject[] m_reward;
        [SerializeField] private UISprite[] m_sprite;
        [SerializeField] private UILabel[] m_labelCount;

        public void Init(Item_t_teambattle_reward item)
        {
            // 1多人组队赛，2上古王座赛
            if (1 == item.f_BattleType)
            {
                // Ranking strings are matched exactly: "4|10" shows "4~10", "11|16" shows "11~16",
                // and any ranking not listed shows "16+".
                if ("1".Equals(item.f_Ranking))
                {
                    m_labelTitle.text = "1";
                }
                else if ("2".Equals(item.f_Ranking))
                {
                    m_labelTitle.text = "2";
                }
                else if ("3".Equals(item.f_Ranking))
                {
                    m_labelTitle.text = "3";
                }
                else if ("4|10".Equals(item.f_Ranking))
                {
                    m_labelTitle.text = "4~10";
                }
                else if ("11|16".Equals(item.f_Ranking))
                {
                    m_labelTitle.text = "11~16";
                }
                else
                {
                    m_labelTitle.text = "16+";
                }
            }
            else
            {
                // For other battle types, rankings "8" down to "5" select reward texts 1 to 4, and
                // any other ranking selects text 5.
                if ("8".Equals(item.f_Ranking))
                {
                    m_labelTitle.text = Localization.Get("IdolRewardPlayoffReward1");
                }
                else if ("7".Equals(item.f_Ranking))
                {
                    m_labelTitle.text = Localization.Get("IdolRewardPlayoffReward2");
                }
                else if ("6".Equals(item.f_Ranking))
                {
                    m_labelTitle.text = Localization.Get("IdolRewardPlayoffReward3");
                }
                else if ("5".Equals(item.f_Ranking))
                {
                    m_labelTitle.text = Localization.Get("IdolRewardPlayoffReward4");
                }
                else
                {
                    m_labelTitle.text = Localization.Get("IdolRewardPlayoffReward5");
                }
            }

            // f_Reward holds entries separated by '|', each written as "type,count". For example,
            // "3,100|2,50" gives two entries: slot 2 is hidden, slot 0 shows new/gem with 100 and
            // slot 1 shows new/pt with 50.
            string[] rewardArray = item.f_Reward.Split('|');
            if (2 == rewardArray.Length)
            {
                if (m_reward.Length > 2)
                {
                    m_reward[2].SetActive(false);

                    // With two entries, the second slot moves 100 units to the right of its
                    // current position.
                    m_reward[1].transform.localPosition += Vector3.right * 100;
                }
            }

            // Each entry needs a comma and a matching slot in m_sprite and m_labelCount; an entry
            // without a comma makes split[1] throw IndexOutOfRangeException.
            for (int i = 0; i < rewardArray.Length; i++)
            {
                string[] split = rewardArray[i].Split(',');
                // Types 16, 3 and 2 select their own sprites; any other type falls back to
                // new/gold.
                if ("16".Equals(split[0]))
                {
                    m_sprite[i].spriteName = "Idol_icon"; // 星星
                }
                else if ("3".Equals(split[0]))
                {
                    m_sprite[i].spriteName = "new/gem"; // 钻石
                }
                else if ("2".Equals(split[0]))
                {
                    m_sprite[i].spriteName = "new/pt"; // pt
                }
                else
                {
                    m_sprite[i].spriteName = "new/gold"; // 金币
                }
                m_labelCount[i].text = split[1];
            }
        }
    }
}
