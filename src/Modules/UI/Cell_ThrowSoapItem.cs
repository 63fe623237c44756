/*
 * Shows one throw-soap option in a list and forwards a purchase to its owning window. InitData
 * reads the config row picked by the serialized index, fills the title, cost and currency sprite,
 * and loads the icon of the first parsed reward asynchronously. The click handler, wired in Start,
 * checks the player's currency first and then the remaining use count. Only then does it call
 * SendThrowSoap on the window passed to InitData, so InitData must run before the button is
 * usable.
 */
using System.Collections.Generic; using GameHelper = JallaRa.GameHelper;
using UnityEngine;
using Common;
using ClientData;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class Cell_ThrowSoapItem : MonoBehaviour
    {
        [SerializeField]
        private UILabel titleLbl;

        [SerializeField]
        private UITexture rewardIconTx;

        [SerializeField]
        private UILabel rewardNameLbl;

        [SerializeField]
        private UISprite currencySp;

        [SerializeField]
        private UILabel costLbl;

        [SerializeField]
        private GameObject btnUse;

        /// <summary>
        /// Set per cell in the scene; it selects the config row in InitData and is the value sent
        /// with the throw request.
        /// </summary>
        [SerializeField]
        private byte index;


        private uint needMoneyCount;
        private uint needMoneyType;
        private MainImageAssetItem iconElem = null;
        private UI_ThrowSoapWnd throwSoapWnd;

        private void Start()
        {
            UIEventListener.Get(btnUse).onClick = ClickUseBtn;
        }

        public void InitData(UI_ThrowSoapWnd wnd)
        {
            throwSoapWnd = wnd;
            var data = Config_t_dance_company_soap.Singleton.GetConfig(index);
            if (data != null)
            {
                titleLbl.text = data.f_SoapName;
                needMoneyCount = data.f_SoapNum;
                needMoneyType = data.f_SoapCurrency;
                currencySp.spriteName = CSingleton<ClientDanceRegiment>.Singleton.GetNeedMoneySpritenameByType(data.f_SoapCurrency);
                costLbl.text = needMoneyCount.ToString();
                // Only the first reward parsed from the config string is displayed; its item
                // config supplies both the icon name and the display name.
                var rewardItem = GameHelper.ParseRewards(data.f_SoapReward)[0];
                // Releases any icon asset from an earlier InitData before iconElem is replaced,
                // and blanks the texture until the new load finishes.
                ClearTxIcon();
                var itemData = Config_t_item.Singleton.GetConfig(rewardItem.ItemID);
                iconElem = new MainImageAssetItem("ItemIcon/", CSingleton<ClientItem>.Singleton.GetItemIconName(itemData), true, false);
                // The texture is assigned in this callback, after the asset has loaded, not when
                // Load is called.
                iconElem.Load(delegate
                {
                    rewardIconTx.mainTexture = iconElem.TexObject;
                });
                rewardNameLbl.text = string.Format("{0} x{1}", itemData.f_Name, rewardItem.ItemCount.ToString());
            }
        }

        private void ClearTxIcon()
        {
            if (iconElem != null)
            {
                iconElem.Destroy();
                iconElem = null;
                rewardIconTx.mainTexture = null;
            }
        }

        void OnDestroy()
        {
            // Releases the loaded icon asset together with the cell.
            ClearTxIcon();
        }

        private void ClickUseBtn(GameObject go)
        {
            MallCurrencyType currenyType = MallCurrencyType.Min;
            uint itemID = 0;
            // Maps the configured currency code to an item ID and a mall currency; the item ID is
            // used only for the shortage message. Code 3 gives item 1 and Gold, 2 gives item 2 and
            // Pt, and 1 gives item 3 and Gem. Any other code leaves item 0 and
            // MallCurrencyType.Min.
            if (needMoneyType == 3)
            {
                itemID = 1;
                currenyType = MallCurrencyType.MallCurrencyType_Gold;
            }
            else if (needMoneyType == 2)
            {
                itemID = 2;
                currenyType = MallCurrencyType.MallCurrencyType_Pt;
            }
            else if (needMoneyType == 1)
            {
                itemID = 3;
                currenyType = MallCurrencyType.MallCurrencyType_Gem;
            }

            if(!CSingleton<ClientPlayer>.Singleton.CheckCurrencyEnough(currenyType, needMoneyCount))
            {
                var item = Config_t_item.Singleton.GetConfig(itemID);
                if(item != null)
                {
                    // Drops the first character of the configured name color before it is
                    // formatted into the localized shortage message along with the item name.
                    var colorName = item.f_NameColor.Remove(0, 1);
                    UIMessageMgr.ShowMessageTips(string.Format(Localization.Get("DanceGroup_NoEnoughMoney"), colorName, item.f_Name));
                }
                return;
            }

            byte count = CSingleton<ClientDanceRegiment>.Singleton.GetFacilityCountByBuildType(eBaseBuildType.ThrowSoap);
            int totalCount = ClientDanceRegiment.GetMaxCount(eBaseBuildType.ThrowSoap);
            // The count is compared against the build type's maximum; with a maximum of 3 and a
            // count of 3, the VIP times prompt appears and no request is sent.
            if (count >= totalCount) //剩余次数0
            {
                CSingleton<ClientVIP>.Singleton.ShowTimesNotEnough();
                return;
            }

            // Reached only after both checks pass; the window sends the actual request.
            throwSoapWnd.SendThrowSoap(index);
        }



    }
}
