/*
 * Displays one entry of the player's blind box cabinet: an unopened box or an obtained style,
 * depending on the filter passed to ShowUI. Its buttons are routed to the owning blind box window
 * or to server requests. ShowUI finds the style config from the entry's type and the series config
 * from the style's series ID. Unopened boxes get a give button and a sex icon; styles get recovery
 * and put-in-bag buttons. Give results arrive as a broadcast to all cells, and a per-cell flag
 * lets only the sending cell react.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ClientData;
using Common.Messenger;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_Cell_CabinetGoods : MonoBehaviour
    {
        [SerializeField]
        private UITexture m_TxIcon;

        [SerializeField]
        private UILabel m_LabelName;

        [SerializeField]
        private UILabel m_LabelDec;

        [SerializeField]
        private UISprite m_SpriteBtnGive;

        [SerializeField]
        private UISprite m_SpriteRecovery;

        [SerializeField]
        private UISprite m_SpriteBtnToBag;

        [SerializeField]
        private UISprite m_SpriteSex;

        /// <summary>
        /// Filter the cell was last shown with; it decides which buttons appear and which panel a
        /// click on the cell opens.
        /// </summary>
        private BlindBoxFilter_Cabine m_CurrCabineType;

        private Common.MainImageAssetItem m_IconElem;

        /// <summary>
        /// Gender taken from the series config; it limits the friend picker and chooses the sex
        /// icon.
        /// </summary>
        private Sex_Type m_BlindBoxSex;

        private UI_BlindBoxWnd m_BlindBoxWnd;

        /// <summary>
        /// ID of this cabinet entry, sent with the recovery, give and put-in-bag requests.
        /// </summary>
        private uint m_nID;

        private BlindboxData m_Data;

        /// <summary>
        /// Raised just before a give request and cleared on the next result, so a result is handled
        /// only by the cell that asked for it.
        /// </summary>
        private bool m_bGiveSent;

        //配置
        private Item_t_blindbox_series m_SeriesConfig;
        private Item_t_blindbox m_BlindBoxConfig;

        private GameObject m_Obj;

        public UnityEngine.GameObject cachedGameObject
        {
            get
            {
                if (this.m_Obj == null)
                {
                    this.m_Obj = base.gameObject;
                }
                return this.m_Obj;
            }
        }

        public void Awake()
        {
            Messenger<uint>.AddListener(ClientBlindBox.BlindBox_SendBlindBox, new Callback<uint>(this.OnSendBlindBoxRes));
            // Each button gets its own drag-scroll component tied to the cell's scroll view, so a
            // drag that starts on a button still scrolls the list. This needs a UIDragScrollView
            // on the cell root.
            m_SpriteRecovery.cachedGameObject.AddComponent<UIDragScrollView>().scrollView = cachedGameObject.GetComponent<UIDragScrollView>().scrollView;
            m_SpriteBtnGive.cachedGameObject.AddComponent<UIDragScrollView>().scrollView = cachedGameObject.GetComponent<UIDragScrollView>().scrollView;
            m_SpriteBtnToBag.cachedGameObject.AddComponent<UIDragScrollView>().scrollView = cachedGameObject.GetComponent<UIDragScrollView>().scrollView;
        }

        public void Start()
        {
            UIEventListener.Get(this.m_SpriteBtnGive.cachedGameObject).onClick = new UIEventListener.VoidDelegate(this.ClickGive);
            UIEventListener.Get(this.m_SpriteBtnToBag.cachedGameObject).onClick = new UIEventListener.VoidDelegate(this.ClickToBag);
            UIEventListener.Get(this.m_SpriteRecovery.cachedGameObject).onClick = new UIEventListener.VoidDelegate(this.ClickRecovery);
            UIEventListener.Get(cachedGameObject).onClick = new UIEventListener.VoidDelegate(this.ClickSelf);
        }

        public void OnDestroy()
        {
            // A new delegate with the same target and method compares equal, so this removes the
            // listener added in Awake.
            Messenger<uint>.RemoveListener(ClientBlindBox.BlindBox_SendBlindBox, new Callback<uint>(this.OnSendBlindBoxRes));
        }

        private void ClickRecovery(GameObject go)
        {
            if (this.m_BlindBoxWnd != null)
            {
                // Currency and price come from the series config, so every style in a series is
                // recovered at the same price.
                this.m_BlindBoxWnd.GetRecoveryCtrl.Show(this.m_nID, (MallCurrencyType)this.m_SeriesConfig.f_Currency, this.m_SeriesConfig.f_RecoveryPrice);
            }
        }

        private void ClickGive(GameObject go)
        {
            string text = Localization.Get("确认赠送");
            List<FriendInfo> list = null;
            // The friend list is filtered only for Boy or Girl series; for any other gender the
            // list stays null when passed to the picker.
            if (this.m_BlindBoxSex == Sex_Type.Boy || this.m_BlindBoxSex == Sex_Type.Girl)
            {
                list = CSingleton<ClientFriend>.Singleton.GetFriendListBySex(this.m_BlindBoxSex);
            }
            UI_SelectFriendWnd.Create(text, new Action<List<FriendInfo>>(this.Send_GiveFriend), false, list);
        }

        private void Send_GiveFriend(List<FriendInfo> friends)
        {
            // Set before sending so the result broadcast, which every cell receives, can be
            // matched to this cell.
            this.m_bGiveSent = true;
            // Only the first selected friend receives the box.
            CSingleton<ClientBlindBox>.Singleton.SendMsg_SendBlindBox(this.m_nID, friends[0].RoleID);
        }

        private void ClickToBag(GameObject go)
        {
            // The request is sent only after the player confirms; cancelling sends nothing.
            UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("放入背包的商品将可以穿戴使用但不可回收，您确定要放入背包么？"), delegate
            {
                this.Send_PutInBag();
            }, null, null);
        }

        public void Send_PutInBag()
        {
            CSingleton<ClientBlindBox>.Singleton.SendMsg_DestroyBlindBox(this.m_nID, false);
        }

        public void ClickSelf(GameObject go)
        {
            // Unopened boxes open the open-box panel; obtained styles open the style display
            // panel.
            if (this.m_CurrCabineType == BlindBoxFilter_Cabine.BlindBox)
            {
                if (this.m_BlindBoxWnd != null)
                {
                    this.m_BlindBoxWnd.GetOpenBlindBoxCtrl.Show(this.m_nID, this.m_SeriesConfig, this.m_BlindBoxConfig);
                }
            }
            else
            {
                m_BlindBoxWnd.GetShowCtrl.Show(m_BlindBoxConfig, m_SeriesConfig);
            }
        }

        public void HideUI()
        {
            cachedGameObject.SetActive(false);
            CleanData();
        }

        private void CleanData()
        {
            if (this.m_IconElem != null)
            {
                this.m_IconElem.Destroy();
                this.m_IconElem = null;
                this.m_TxIcon.mainTexture = null;
            }
        }

        public void ShowUI(BlindBoxFilter_Cabine currType, UI_BlindBoxWnd m_Wnd, uint id, BlindboxData data)
        {
            // The previous icon is released first, so the null check below always loads the icon
            // for the new entry in a reused cell.
            CleanData();
            m_BlindBoxWnd = m_Wnd;
            m_CurrCabineType = currType;
            m_nID = id;
            m_Data = data;

            // Config lookups chain: the entry type gives the style config, and its series ID gives
            // the series config. Both are needed for names, icons, gender and prices.
            m_BlindBoxConfig = Config_t_blindbox.Singleton.GetConfig(data.m_nType);
            m_SeriesConfig = Config_t_blindbox_series.Singleton.GetConfig(m_BlindBoxConfig.f_SeriesID);

            bool isBlindBox = m_CurrCabineType == BlindBoxFilter_Cabine.BlindBox;
            // Unopened boxes can only be given away; obtained styles can be recovered or put in
            // the bag.
            m_SpriteRecovery.cachedGameObject.SetActive(!isBlindBox);
            m_SpriteBtnGive.cachedGameObject.SetActive(isBlindBox);
            m_SpriteBtnToBag.cachedGameObject.SetActive(!isBlindBox);

            m_BlindBoxSex = (Sex_Type)m_SeriesConfig.f_Gender;

            m_LabelName.text = isBlindBox ? m_SeriesConfig.f_BlindBoxSeriesName : m_BlindBoxConfig.f_StyleName;
            // Any gender other than Boy gets the girl sprite here. A Both series then hides the
            // icon below, and the icon shows only for unopened boxes.
            m_SpriteSex.spriteName = m_BlindBoxSex == Sex_Type.Boy ? "s_boy" : "s_girl";
            m_SpriteSex.cachedGameObject.SetActive(currType == BlindBoxFilter_Cabine.BlindBox);

            if (m_BlindBoxSex == Sex_Type.Both)
            {
                m_SpriteSex.cachedGameObject.SetActive(false);
            }

            if (m_IconElem == null)
            {
                // Unopened boxes use the series icon, obtained styles the style picture.
                string path = isBlindBox ? m_SeriesConfig.f_IconID : m_BlindBoxConfig.f_StylePictureID;
                m_IconElem = new Common.MainImageAssetItem("ItemIcon/", path, true, false);
                m_IconElem.Load(() =>
                {
                    m_TxIcon.mainTexture = m_IconElem.TexObject;
                });
            }

            this.cachedGameObject.SetActive(true);
        }

        /// <summary>
        /// Every cabinet cell receives this broadcast; only the cell that sent the give handles it.
        /// </summary>
        public void OnSendBlindBoxRes(uint m_nMsgCode)
        {
            // Cells that did not send a give ignore the broadcast. The flag is cleared whatever
            // the result code, so a failed give does not leave the cell waiting.
            if (!this.m_bGiveSent)
            {
                return;
            }
            this.m_bGiveSent = false;
            // Zero means success: a localized tip is shown and the friend picker is closed if it
            // is still open. Other codes get no handling here.
            if (m_nMsgCode == 0U)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("赠送成功"));
                if (UIManager.IsUIShowing(UIFlag.ui_select_friend))
                {
                    UIManager.HideUIWnd(UIFlag.ui_select_friend);
                }
            }
        }
    }
}
