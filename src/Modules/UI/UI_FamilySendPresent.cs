/*
 * Shows one family member's profile (remark title, name, kinship value, sex icon, head photo and
 * frame) beside a scrolling list of gift items gathered from the bag, and sends kinship gifts to
 * that member. CreateUI packs the member, the viewer's player info and a close callback into
 * ShowExtend, which OnShowWnd reads back from the window data. List cells call SendPresent to
 * request a gift and may call UsedItemDisplayKinship to preview the new kinship value. The gift
 * response then refreshes every cell and resets the label to the member's stored value.
 * RegisterMessage and RemoveMessage add and remove the listener for that response as a pair.
 */
using System.Collections.Generic;
using Common;
using ClientData;
using Common.Messenger;
using System;
using UnityEngine;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_FamilySendPresent : UIWndBase
    {
        [SerializeField] GameObject btnReturn;
        [SerializeField] UITexture txIcon;
        [SerializeField] UITexture txFrame;
        [SerializeField] UILabel lblRemarks;
        [SerializeField] UILabel lblName;
        [SerializeField] UILabel lblKinship;
        [SerializeField] UISprite spSex;
        [SerializeField] UIWrapContent wrapContent;
        [SerializeField] GameObject tipObj;

        /// <summary>
        /// Frame texture loader, kept so CleanImageAsset can destroy it before a new one is made or
        /// when the object is destroyed.
        /// </summary>
        private MainImageAssetItem iconAsset;
        /// <summary>
        /// Flat list of every bag item offered as a gift, rebuilt on each show; the wrap content
        /// reads it by real index.
        /// </summary>
        List<ClientItemData> listItem = new();
        private ShowExtend extendData;
        /// <summary>
        /// Cell components found under wrapContent, indexed by the wrap's child slot rather than by
        /// item position.
        /// </summary>
        private List<UI_Cell_FamilyPresent> cellList = new();

        /// <summary>
        /// Window payload built by CreateUI; member drives the labels and the gift target, while
        /// playerInfo is read only for the couple title when isSelf is false.
        /// </summary>
        public class ShowExtend
        {
            public bool isSelf;
            public OtherPlayerInfo playerInfo;
            public Action onclose;
            public ClientFamilyMember member;
        }

        public static void CreateUI(bool isSelf, ClientFamilyMember member, OtherPlayerInfo playerInfo, Action onClose)
        {
            var exData = new ShowExtend();
            exData.member = member;
            exData.onclose = onClose;
            exData.isSelf = isSelf;
            exData.playerInfo = playerInfo;
            UIManager.ShowUISync(UIFlag.ui_personal_info_new, UIFlag.ui_family_present, UIFlag.none, false, exData);
        }

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_family_present;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();

            UIEventListener.Get(btnReturn).onClick = OnClickBtnReturn;
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();
            Messenger<uint, uint>.AddListener(ClientFamily.strSendFamilyMemberKinshipGiftRes, OnSendKinshipGiftRes);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger<uint, uint>.RemoveListener(ClientFamily.strSendFamilyMemberKinshipGiftRes, OnSendKinshipGiftRes);
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            extendData = (ShowExtend) wndData.ExData;
            string remarksName = null;
            // Couples get one of two localization keys depending on marriage state, read from
            // ClientCouple for the viewer's own view and from CoupleDayData (nonzero counts as
            // married) otherwise; other members show their remark, or a default key when it is
            // empty.
            if (extendData.member.isCouple)
            {
                if (extendData.isSelf)
                {
                    remarksName = CSingleton<ClientCouple>.Singleton.IsMarried ? Localization.Get("伴侣") : Localization.Get("情侣");
                }
                else
                {
                    remarksName = extendData.playerInfo.CoupleDayData != 0 ? Localization.Get("伴侣") : Localization.Get("情侣");
                }
            }
            else
            {
                remarksName = string.IsNullOrEmpty(extendData.member.remarks) ? Localization.Get("家属") : extendData.member.remarks;
            }

            lblRemarks.text = remarksName;
            lblName.text = extendData.member.playerInfo.m_strName;
            lblKinship.text = extendData.member.kinshipValue.ToString();
            spSex.spriteName = extendData.member.playerInfo.m_nSex == (int)Sex_Type.Boy ? "family/sex_0" : "family/sex_1";

            // The head photo loads asynchronously with the viewer's own server ID and the member's
            // role ID; the callback assigns the texture whenever it arrives.
            PhotoLoadHelp.instance.LoadPhotoHeadItem(CSingleton<ClientPlayer>.Singleton.RoleInfo.SereverID, extendData.member.playerInfo.m_nRoleID, (Sex_Type) extendData.member.playerInfo.m_nSex,
                _data =>
                {
                    txIcon.mainTexture = _data.texture;
                });

            // Releases any frame asset from an earlier show before a new loader replaces
            // iconAsset.
            CleanImageAsset();
            var frameName = ItemCommonDef.GetPlayerFrameName(extendData.member.playerInfo.m_nHeadFrame);
            iconAsset = new MainImageAssetItem("ItemIcon/", frameName, true);
            iconAsset.Load(() =>
            {
                txFrame.mainTexture = iconAsset.TexObject;
            });

            // Hides every wrap child first so stale cells do not show while the list is rebuilt.
            NGUITools.SetActiveChildren(wrapContent.gameObject, false);
            List<ClientItemData> lstItem = new();
            // lstItem is the ref buffer and is cleared before each query, so each config entry
            // adds only its own matching bag items; e.g. two entries matching 1 and 2 items give
            // listItem 3 items.
            List<Item_t_item> tempList = Config_t_item.Singleton.GetAssignmentList(8);
            listItem.Clear();
            for (int i = 0; i < tempList.Count; i++)
            {
                lstItem.Clear();
                CSingleton<ClientItem>.Singleton.GetSameItemIDInBag(tempList[i].f_ItemID, ref lstItem);
                for (int j = 0; j < lstItem.Count; j++)
                {
                    listItem.Add(lstItem[j]);
                }
            }
            cellList.Clear();
            var trans = wrapContent.transform;
            for (int i = 0; i < trans.childCount; i++)
            {
                var item = trans.GetChild(i).GetComponent<UI_Cell_FamilyPresent>();
                if (item != null)
                {
                    cellList.Add(item);
                }
            }

            // With 3 gathered items the wrap range becomes 0 to 2; the init callback is attached
            // only once and kept across shows. With no items the empty tip replaces the list.
            if (listItem.Count > 0)
            {
                wrapContent.minIndex = 0;
                wrapContent.maxIndex = listItem.Count - 1;
                if (wrapContent.onInitializeItem == null)
                    wrapContent.onInitializeItem = UpdateContentItems;
                wrapContent.UpdateAllItem();

                tipObj.SetActive(false);
                wrapContent.gameObject.SetActive(true);
            }
            else
            {
                tipObj.SetActive(true);
                wrapContent.gameObject.SetActive(false);
            }      
        }
        /// <summary>
        /// index is the child slot under the wrap and realIndex the data position; real indices
        /// outside listItem are skipped.
        /// </summary>
        private void UpdateContentItems(GameObject go, int index, int realIndex)
        {
            if (null != listItem && realIndex < listItem.Count && realIndex >= 0)
            {
                cellList[index].Show(listItem[realIndex], this);
            }
        }
        public override void OnHideWnd()
        {
            base.OnHideWnd();
        }

        /// <summary>
        /// Unity destruction hook; frees the frame asset, which OnHideWnd does not do.
        /// </summary>
        private void OnDestroy()
        {
            CleanImageAsset();
        }

        void CleanImageAsset()
        {
            if (iconAsset != null)
            {
                iconAsset.Destroy();
                iconAsset = null;
                txFrame.mainTexture = null;
            }
        }

        /// <summary>
        /// Hides this window, then invokes the caller's close callback if one was given.
        /// </summary>
        void OnClickBtnReturn(GameObject go)
        {
            UIManager.HideUIWnd(UIID);
            extendData.onclose?.Invoke();
        }

        /// <summary>
        /// Called by cells; an item with zero count sends nothing. The target is the member's role
        /// ID, and count is a byte, so 0 to 255.
        /// </summary>
        public void SendPresent(ClientItemData itemData, byte count)
        {
            if (itemData.Count == 0)
                return;
            CSingleton<ClientFamily>.Singleton.SendMsgFamilySendKinshipGift(extendData.member.roleID, itemData.ItemID, count);
        }

        /// <summary>
        /// Response to a sent gift: every cell re-reads its item and the label returns to
        /// member.kinshipValue, replacing any preview from UsedItemDisplayKinship.
        /// </summary>
        void OnSendKinshipGiftRes(uint roleID, uint value)
        {
            for (int i = 0; i < cellList.Count; i++)
            {
                cellList[i].UpdateItem();
            }
            lblKinship.text = extendData.member.kinshipValue.ToString();
        }

        /// <summary>
        /// Preview only: shows the stored value plus addValue without changing it, e.g. 120 and 30
        /// shows 150; the next gift response overwrites it.
        /// </summary>
        public void UsedItemDisplayKinship(uint addValue)
        {
            lblKinship.text = (extendData.member.kinshipValue + addValue).ToString();
        }
    }
}
