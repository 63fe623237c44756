/*
 * Shows one graduation tier: its description, one reward item icon and count for the player's sex,
 * a claim button, and a progress bar toward the next tier. Show stores the tier, the claim state
 * and the reward item config, which OnClickGet and OnClickShow then use, so Show must run before
 * either click. Start sets a fixed background texture, and clicking that background opens item
 * info for the reward.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ClientData;
using UnityEngine;
using Network;
using JallaRa;
using Common;

namespace Modules.UI
{
    public class UI_Cell_Master_Elevate : MonoBehaviour
    {
        [SerializeField]
        UISprite btnGet;
        [SerializeField]
        UILabel labelGet;
        [SerializeField]
        UILabel labelCount;
        [SerializeField]
        UISlider slider;
        [SerializeField]
        GameObject finished;
        [SerializeField]
        UITextureEx texBg;
        [SerializeField]
        UITextureEx texIcon;
        [SerializeField]
        UILabel labelContent;   // 当前描述

        [SerializeField]
        GameObject line;
        [SerializeField]
        GameObject goodTime;
        [SerializeField]
        UILabel labelGoodTime;

        Item_t_master_graduation itemGrad;
        bool isGet = false;
        bool canReceive;
        /// <summary>
        /// Reward item config from the last Show; OnClickShow uses it to open item info.
        /// </summary>
        private Item_t_item item;

        void Awake()
        {
            UIEventListener.Get(btnGet.gameObject).onClick = OnClickGet;
            UIEventListener.Get(texBg.gameObject).onClick = OnClickShow;
        }

        public void Start()
        {
            texBg.SetMainTexture("CommonTex/", "bg_icon_pink",true, false, false);
        }

        public void Show(Item_t_master_graduation grad, Item_t_master_graduation nextGrad, List<byte> listGet, uint build, bool isEnd)
        {
            itemGrad = grad;
            // Claimed tiers are matched against listGet by grade ID cast to a byte.
            isGet = listGet.Contains((byte)grad.f_GraId);
            bool buildEnough = grad.f_ContributionVal <= build;
            canReceive = (buildEnough && isGet == false);

            // Claimability only recolors the button and its label. The button stays visible until
            // the tier is claimed, and OnClickGet checks canReceive before sending.
            btnGet.spriteName = canReceive ? "btn_yellow" : "btn_gray";
            labelGet.color = canReceive ? new Color(0.7882353f, 0.40784314f, 0f) : new Color(0.3764706f, 0.35686275f, 0.35686275f);

            btnGet.gameObject.SetActive(!isGet);
            finished.SetActive(isGet);            

            // f_Desc is used as a format string, with the contribution requirement as argument
            // {0}.
            labelContent.text = string.Format(grad.f_Desc, grad.f_ContributionVal);

            RewardItemElem rewardItem = GameHelper.ParseRewardItem(
            (CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex == Sex_Type.Boy) ? grad.f_MaleReward : grad.f_FemaleReward);

            item = Config_t_item.Singleton.GetConfig(rewardItem.m_nItemID);

            labelCount.text = rewardItem.m_nCount.ToString();

            ClientItemData itemData = ClientItemData.CreateItem(rewardItem.m_nItemID, rewardItem.m_nCount, rewardItem.m_nMatune);
            // The maturity row shows only when the reward is equipment, but its label text is set
            // either way.
            goodTime.SetActive(itemData.IsEquip());
            labelGoodTime.text = CommonFunc.GetMatureDaysStr(rewardItem.m_nMatune);


            texIcon.SetMainTexture("ItemIcon/", item.f_IconName,true, false, false);

            // When isEnd is true the bar is hidden and nextGrad is not read.
            slider.gameObject.SetActive(!isEnd);
            if (!isEnd)
            {
                // 计算进度
                uint buildRes = build > grad.f_ContributionVal ? build - grad.f_ContributionVal : 0;
                uint expTotalRes = nextGrad.f_ContributionVal - grad.f_ContributionVal;
                slider.value = buildRes / (expTotalRes * 1.0f);
            }

            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        void OnClickGet(GameObject go)
        {
            if (canReceive)
            {
                // The claim is sent only when the last Show found the tier claimable, with the
                // grade ID narrowed to a byte.
                CSingleton<ClientMaster>.Singleton.SendMasterGetPromoteReward((byte)itemGrad.f_GraId);
            }
        }

        private void OnClickShow(GameObject go)
        {
            // Opens item info for an item built from the reward's item ID alone, without the count
            // or maturity shown in the cell.
            UI_ItemInfoWnd.Create(ClientItemData.CreateItem(item.f_ItemID));
        }
    }
}
