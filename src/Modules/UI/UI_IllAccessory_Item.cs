/*
 * Drives one accessory row: it shows the name, reward text and icon of a handbook entry for the
 * player's sex, and it sets the claim button to one of three states. The sex is read once in Awake
 * from the player's role info. Clicking the button asks ClientItem to claim the reward. The result
 * comes back as the Str_OnGetFinishHandbookReward message, which a row hears only while it is
 * enabled. The row whose handbook ID matches redraws itself and opens the reward popup.
 */
using ClientData;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Modules.UI
{
    public class UI_IllAccessory_Item : MonoBehaviour
    {
        [SerializeField]
        Transform UnGet;
        [SerializeField]
        UITexture Icon;
        [SerializeField]
        UILabel Name;
        [SerializeField]
        UILabel Price;
        [SerializeField]
        UISprite BG_Btn;
        [SerializeField]
        UILabel Get;
        [SerializeField]
        BoxCollider  boxCollider;
        [SerializeField]
        Transform HasGet;

        Common.MainImageAssetItem iconAsset;
        private Item_t_Illustratedhandbook config;
        /// <summary>
        /// Stays Girl until Awake reads the role sex. Any value other than Boy selects the female
        /// fields.
        /// </summary>
        private Sex_Type sex = Sex_Type.Girl;

        void Awake()
        {
            UIEventListener.Get(BG_Btn.gameObject).onClick = OnGetClick;
            sex = JallaRa.Network.Utility.CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex;
        }

        public void ShowItem(Item_t_Illustratedhandbook config)
        {
            this.config = config;

            // Activating the row here brings it back after the window has hidden the whole pool.
            gameObject.SetActive(true);
            uint composeID = 0;
            if(sex == Sex_Type.Boy)
            {
                // Only the first compose ID is used, so each list needs at least one entry.
                composeID = config.MaleComposeIDList[0];
                Name.text = config.f_MaleName;
                Price.text = config.MaleReward;
            }
            else
            {
                composeID = config.FeMaleComposeIDList[0];
                Name.text = config.f_FemaleName;
                Price.text = config.FeMaleReward;
            }
            // When the item table has no entry for the compose ID, no icon is loaded and Icon
            // keeps whatever texture it already had.
            if(Config_t_item.Singleton.configDic.ContainsKey(composeID))
            {
                var itemConfig = Config_t_item.Singleton.configDic[composeID];
                iconAsset = new Common.MainImageAssetItem("ItemIcon/", itemConfig.f_IconName, true, false);
                iconAsset.Load(() => { Icon.mainTexture = iconAsset.TexObject; });
            }
            UpdateUI();
        }

        public void HideItem()
        {
            gameObject.SetActive(false);
            if (iconAsset != null)
            {
                iconAsset.Destroy();
                Icon.mainTexture = null;
            }
        }

        void UpdateUI()
        {
            List<uint> handBookList = JallaRa.Network.Utility.CSingleton<ClientItem>.Singleton.FinishHandBookList;
            uint handBookID = config.f_IllustratedHandbookID;
            uint composeID = sex == Sex_Type.Boy ? config.MaleComposeIDList[0] : config.FeMaleComposeIDList[0];
            //奖励已领取
            if (handBookList.Contains(handBookID))
            {
                // This check runs before the ownership check, so a claimed entry shows only HasGet
                // whatever the player owns.
                UnGet.gameObject.SetActive(false);
                BG_Btn.gameObject.SetActive(false);
                HasGet.gameObject.SetActive(true);
                return;
            }
            //显示已拥有
            bool hasCloth = false;
            List<ClientItemData> itmeDatas = JallaRa.Network.Utility.CSingleton<ClientItem>.Singleton.GetItemInfoByItemID(composeID);
            // The entry counts as owned if any matching item has ExpiredTime 0. Items with any
            // other ExpiredTime are skipped, and an empty list leaves hasCloth false.
            foreach(var data in itmeDatas)
            {
                if(data.ExpiredTime == 0)
                {
                    hasCloth = true;
                    break;
                }
            }
            if(hasCloth)
            {
                HasGet.gameObject.SetActive(false);
                BG_Btn.gameObject.SetActive(true);
                UnGet.gameObject.SetActive(false);
                // The collider is enabled only in this branch, so only an owned, unclaimed entry
                // can be clicked.
                boxCollider.enabled = true;
                Get.color = Color.black;
                Price.color = Color.black;
                BG_Btn.spriteName = "btn_1";
            }
            //显示未拥有
            else
            {
                HasGet.gameObject.SetActive(false);
                BG_Btn.gameObject.SetActive(true);
                UnGet.gameObject.SetActive(true);
                Get.color = Color.white;
                Price.color = Color.white;
                // Disabling the collider keeps the unowned button from reaching OnGetClick.
                boxCollider.enabled = false;
                BG_Btn.spriteName = "btn_1_un";
            }
        }

        void OnGetClick(GameObject go)
        {
            // Only sends the claim request; the row changes when the reward message comes back.
            JallaRa.Network.Utility.CSingleton<ClientItem>.Singleton.GetFinishHandbookReward(config.f_IllustratedHandbookID);
        }

        void GetFinishHandbookReward(uint handBookID)
        {
            // Every enabled row receives the broadcast. The ID check limits the redraw and popup
            // to the row that was claimed.
            if(handBookID == config.f_IllustratedHandbookID)
            {
                UpdateUI();
                //弹出获得通知奖励
                JallaRa.RewardItemElem rewardItem = new JallaRa.RewardItemElem();
                rewardItem.m_nItemID = 25;
                // The popup count is parsed from the reward text for the player's sex. The text
                // must be a plain unsigned number.
                rewardItem.m_nCount = uint.Parse(sex == Sex_Type.Boy ? config.MaleReward : config.FeMaleReward);
                rewardItem.m_nMatune = -1;
                List<JallaRa.RewardItemElem> rewardItems = new List<JallaRa.RewardItemElem>();
                rewardItems.Add(rewardItem);
                UIManager.ShowUISync(UIFlag.ui_item_reward, UIFlag.ui_illaccessory,rewardItems,UIFlag.none);
            }
        }

        void OnEnable()
        {
            // The listener is added on enable and removed on disable, so hidden pooled rows ignore
            // the broadcast.
            Common.Messenger.Messenger<uint>.AddListener("Str_OnGetFinishHandbookReward",GetFinishHandbookReward);
        }

        void OnDisable()
        {
            Common.Messenger.Messenger<uint>.RemoveListener("Str_OnGetFinishHandbookReward", GetFinishHandbookReward);
        }
    }
}
