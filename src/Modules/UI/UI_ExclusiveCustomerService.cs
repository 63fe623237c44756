/*
 * Shows a one-time customer service window when the feature flag is on and the player's VIP level
 * is at least 4. The window holds a code image and a grid of reward items from the first customer
 * service config row. PlayerPrefs records per role whether the window shows again: the close
 * button writes the toggle state, and CreatWnd opens the window only while the stored value is 0.
 * Loaded images are collected and destroyed in OnDestroy.
 */
using Common;
using ClientData;
using JallaRa.Network;
using JallaRa.Network.Utility;
using UnityEngine;
using System.Collections.Generic;

namespace Modules.UI
{
    public class UI_ExclusiveCustomerService : UIWndBase
    {
        [SerializeField]
        GameObject BtnClose;
        [SerializeField]
        UILabel PlayerName;
        [SerializeField]
        UITexture Customer_service_code;
        [SerializeField]
        UIToggle Toggle;
        [SerializeField]
        UIGrid Grid;
        [SerializeField]
        GameObject AwardItem;

        /// <summary>
        /// This is the PlayerPrefs key prefix, and the role ID is appended. For example, role 1001
        /// gives ui_exclusive_customer_service_1001.
        /// </summary>
        private const string str = "ui_exclusive_customer_service_";
        MainImageAssetItem _assetItem;
        List<MainImageAssetItem> assetItems;
        public static bool CreatWnd()
        {
            if (GameDefine.IsShowExclusiveCustomerService && CSingleton< ClientVIP>.Singleton.VIPInfo.m_nLevel >= 4)
            {
                // A missing key reads as 0, so the window keeps appearing until it is closed with
                // the toggle checked.
                if (PlayerPrefs.GetInt(str + CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID.ToString(), 0) == 0)
                {
                    UIManager.ShowUISync(UIFlag.ui_exclusive_customer_service);
                    return true;
                }
            }
            return false;
        }
      
        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_exclusive_customer_service;
        }
      
        public override void InitWndOnAwake()
        {
             
            UIEventListener.Get(BtnClose).onClick = BtnCloseOnClick;
        }
         
        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            assetItems = new List<MainImageAssetItem>();
            PlayerName.text = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleName;
            // Only the first config row is used, for both the image and the rewards.
            string imgStr = Config_t_customerservice.Singleton.Array[0].f_PicName;
            _assetItem = new MainImageAssetItem("ExclusiveCustomerService/", imgStr); ;
            _assetItem.Load(() =>
            {
                Customer_service_code.mainTexture = _assetItem.TexObject;
            });
            string AwardStr = Sex_Type.Boy == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex ? Config_t_customerservice.Singleton.Array[0].f_RewardMale : Config_t_customerservice.Singleton.Array[0].f_RewardFemale;
            // Reward entries are separated by '|' and each starts with an item ID before ','. For
            // example, "1001,5|1002,1" yields items 1001 and 1002, and the values after the commas
            // are not read here.
            string[] itemStr = AwardStr.Split('|');
            for (int i = 0; i < itemStr.Length; i++)
            {
                GameObject go = NGUITools.AddChild(Grid.gameObject, AwardItem);
                go.SetActive(true);
                Item_t_item item_T_Item = Config_t_item.Singleton.GetConfig(uint.Parse(itemStr[i].Split(',')[0]));
                go.transform.Find("_@Name").GetComponent<UILabel>().text = item_T_Item.f_Name;
                MainImageAssetItem asset = new MainImageAssetItem("ItemIcon/", item_T_Item.f_IconName);
                asset.Load(() =>
                {
                    go.transform.Find("Texture").GetComponent<UITexture>().mainTexture = asset.TexObject;
                });
                // Each icon asset is kept in the list so OnDestroy can release it.
                assetItems.Add(asset);
                // Clicking an entry opens the item info window for that entry's item.
                UIEventListener.Get(go).onClick = (g) =>
                {
                    UI_ItemInfoWnd.Create(ClientItemData.CreateItem(item_T_Item.f_ItemID));
                };
            }
            Grid.Reposition();
        }
        public override void OnHideWnd()
        {

        
            base.OnHideWnd();
        }
        

        private void BtnCloseOnClick(GameObject go)
        {
            // Storing 1 when the toggle is checked stops CreatWnd from showing the window for this
            // role again.
            PlayerPrefs.SetInt(str + CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID.ToString(), Toggle.value ? 1 : 0);
            UIManager.HideUIWnd(UIID);
        }
        private void OnDestroy()
        {
            if (_assetItem != null)
            {
                _assetItem.Destroy();
            }
            for (int i = 0; i < assetItems.Count; i++)
            {
                assetItems[i].Destroy();
            }
        }
    }
}
