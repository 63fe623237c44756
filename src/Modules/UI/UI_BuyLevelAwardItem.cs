/*
 * Shows one row of a level-purchase reward list: each GoodsItemCtrl slot displays the award at
 * position index*5 plus its slot number, or is deactivated once the award list runs out. HideUI
 * asks every slot to hide.
 */
#region Using Declarations
using UnityEngine;
using System.Collections.Generic;
using Modules;
using GameHelper = JallaRa.GameHelper; using static JallaRa.GameHelper;
#endregion


namespace Modules.UI
{
    public class UI_BuyLevelAwardItem : UnityEngine.MonoBehaviour
    {
        [UnityEngine.SerializeField]
        private  List<GoodsItemCtrl> items;

        public  void InitAward(List<RewardItem> awards,int index)
        {
            int awardIndex = 0;
            for (int i = 0, count = items.Count; i < count; i++)
            {
                // Row index 1 with three awards: slot 0 maps to award 5, which is beyond Count 3,
                // so every slot is deactivated.
                awardIndex = index*5+i;
                if (awards.Count > awardIndex)
                {
                    items[i].gameObject.SetActive(true);
                    items[i].Show(awards[awardIndex],false,false,true);
                }
                else
                {
                    items[i].gameObject.SetActive(false);
                }
            }
        }

        public void HideUI()
        {
            for (int i = 0, count = items.Count; i < count; i++)
            {
                items[i].Hide();
            }
        }
    }
}
