/*
 * Shows a gift notice with the gift effect or the first mail item's icon, an optional count, and a
 * line naming the sender and receiver beside their head photos and frames. ResetShowUI updates the
 * visual parts at once and starts ResetAsync. ResetAsync fetches the sender and then the receiver
 * through the shared GetOtherRoleInfo message, waiting each time until the head photo callback
 * sets a flag. If the data changed during the fetch, the coroutine restarts for the new data. The
 * m_fetching flag keeps only one fetch running.
 */
using Common;
using Common.Messenger;
using ClientData;
using JallaRa;
using JallaRa.Network;
using JallaRa.Network.Utility;
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;

namespace Modules.UI
{
    public class UI_DreamislandPrecentGiftDoneWnd : UI_VagueBackgroundWnd
    {
        [SerializeField] private UITextureEx texIcon;
        [SerializeField] private UILabel m_giftCount;
        [SerializeField] private UILabel m_content;
        [SerializeField] private UITexture m_fromIcon;
        [SerializeField] private UITexture m_toIcon;
        [SerializeField] private UITexture m_fromFrame;
        [SerializeField] private UITexture m_toFrame;
        [SerializeField] private Transform m_effectParent;


        protected override UIFlag UIFlag
        {
            get { return UIFlag.ui_dreamislandpresent_gift_done; }
        }

        private EffectAssetItem m_effectItem = null;
        private GameObject m_effectObj = null;

        private MainImageAssetItem m_fromIconAsset;
        private MainImageAssetItem m_toIconAsset;

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            ResetShowUI((Content)wndData.ExData);
        }
        private Content data;
        private OtherPlayerInfo m_senderInfo;
        private OtherPlayerInfo m_receiverInfo;
        public void ResetShowUI(Content exData)
        {
            data = exData;
            // The count is hidden for 0 or 1 and shown otherwise. For example, 3 displays as "x
            // 3".
            m_giftCount.gameObject.SetActive(data.Count > 1);
            if(data.Count > 1)
            {
                m_giftCount.text = "x " + data.Count.ToString();
            }

            // Any effect from an earlier call is released before a new one loads, so repeated
            // calls do not stack effects.
            if (m_effectItem != null)
            {
                m_effectItem.Destroy();
                m_effectItem = null;
            }
            if (m_effectObj)
            {
                GameObject.Destroy(m_effectObj);
                m_effectObj = null;
            }

            if (data.Present != null)
            {
                string effectName = data.Present.f_EffectsResources;
                // A present with no configured effect falls back to a default effect name.
                if(string.IsNullOrEmpty(effectName))
                {
                    effectName = "Liwu_bangbangtang";
                }
                m_effectItem = new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Liwu, effectName);
                // Load completes later. If the window is disabled first, m_effectItem is destroyed
                // and nulled in OnDisable, and a destroyed item no longer calls back.
                m_effectItem.Load(()=> {
                    m_effectObj = (GameObject)GameObject.Instantiate(m_effectItem.Prefab);
                    m_effectObj.transform.parent = m_effectParent;
                    m_effectObj.transform.localPosition = Vector3.zero;
                    m_effectObj.transform.localScale = Vector3.one;
                });
                texIcon.gameObject.SetActive(false);
            }
            else if (data.mailItem != null && data.mailItem.Count > 0)
            {
                // Without a present, only the first mail item's icon is shown, and any further
                // items are ignored.
                texIcon.SetIconTexture(data.mailItem[0].m_nItemID);
                texIcon.gameObject.SetActive(true);
            }
            else
            {
                texIcon.gameObject.SetActive(false);
            }

            // While a fetch is running, no second one starts. The running fetch compares its
            // snapshot after both replies and restarts itself for the newer data.
            if (!m_fetching)
            {
                // Started on a global MonoBehaviour, so disabling this window does not stop the
                // coroutine.
                GameDefine.Mono.StartCoroutine(ResetAsync());
            }
        }

        IEnumerator ResetAsync()
        {
            UIMessageMgr.ShowMsgWait(true);
            m_fetching = true;
            // This snapshot of the data is compared after both replies to detect a ResetShowUI
            // call made in the meantime.
            Content fetchData = data;
            ClearRoleIcons();

            gettedSenderData = false;
            // The sender and receiver are requested one after another because both replies arrive
            // on the same message. Each handler removes itself on its first reply, so only one
            // handler is listening for each request.
            Messenger<OtherPlayerInfo>.AddListener("GetOtherRoleInfo", OnGetSenderInfoRes);
            CSingleton<ClientPlayer>.Singleton.GetOtherPlayerInfoAsync(data.SenderId);
            // The flag is set in the head photo callback rather than the info reply, so this wait
            // also covers the photo load.
            while (!gettedSenderData)
            {
                yield return null;
            }

            gettedReceiverData = false;
            Messenger<OtherPlayerInfo>.AddListener("GetOtherRoleInfo", OnGetReceiverInfoRes);
            CSingleton<ClientPlayer>.Singleton.GetOtherPlayerInfoAsync(data.ReceiverId);
            while (!gettedReceiverData)
            {
                yield return null;
            }
            if (fetchData != data)
            {
                UIMessageMgr.ShowMsgWait(false);
                GameDefine.Mono.StartCoroutine(ResetAsync());
                yield break;
            }

            // Names are wrapped in NGUI color tags, with one color for Boy and another for every
            // other sex value.
            string senderName = m_senderInfo.RoleSex == Sex_Type.Boy ? "[3ba5ff]{0}[-]" : "[ff458b]{0}[-]";
            senderName = string.Format(senderName, m_senderInfo.Name);
            string receiverName = m_receiverInfo.RoleSex == Sex_Type.Boy ? "[3ba5ff]{0}[-]" : "[ff458b]{0}[-]";
            receiverName = string.Format(receiverName, m_receiverInfo.Name);

            // The localized template takes the sender, receiver and gift name as arguments 0, 1
            // and 2.
            m_content.text = string.Format(Localization.Get("Custom.12"),
                senderName,
                receiverName,
                UI_CellGiftItem.GetGiftName(data.Present));
            UIMessageMgr.ShowMsgWait(false);
            m_fetching = false;
        }
        private void OnGetSenderInfoRes(OtherPlayerInfo info)
        {
            Messenger<OtherPlayerInfo>.RemoveListener("GetOtherRoleInfo", OnGetSenderInfoRes);
            m_senderInfo = info;
            PhotoLoadHelp.instance.LoadPhotoHeadItem(CSingleton<ClientPlayer>.Singleton.RoleInfo.SereverID, data.SenderId, info.RoleSex, _data =>
            {
                m_fromIcon.mainTexture = _data.texture;
                gettedSenderData = true;
            });
            string frameName = ItemCommonDef.GetPlayerFrameName(m_senderInfo.HeadFrame);
            m_fromIconAsset = new MainImageAssetItem("ItemIcon/", frameName);
            m_fromIconAsset.Load(() =>
            {
                // The frame is set only while its texture is empty, and ClearRoleIcons resets it
                // to null at the start of each fetch.
                if (m_fromFrame.mainTexture == null)
                {
                    m_fromFrame.mainTexture = m_fromIconAsset.TexObject;
                }
            });
        }
        private void OnGetReceiverInfoRes(OtherPlayerInfo info)
        {
            Messenger<OtherPlayerInfo>.RemoveListener("GetOtherRoleInfo", OnGetReceiverInfoRes);
            m_receiverInfo = info;

            PhotoLoadHelp.instance.LoadPhotoHeadItem(CSingleton<ClientPlayer>.Singleton.RoleInfo.SereverID,  data.ReceiverId, info.RoleSex, _data =>
            {
                m_toIcon.mainTexture = _data.texture;
                gettedReceiverData = true;
            });

            string frameName = ItemCommonDef.GetPlayerFrameName(m_receiverInfo.HeadFrame);
            m_toIconAsset = new MainImageAssetItem("ItemIcon/", frameName);
            m_toIconAsset.Load(() =>
            {
                if (m_toFrame.mainTexture == null)
                {
                    m_toFrame.mainTexture = m_toIconAsset.TexObject;
                }
            });
        }

        /// <summary>
        /// After the base close, the back action supplied in Content runs, if there is one.
        /// </summary>
        protected override void CloseWindow()
        {
            base.CloseWindow();
            if(data != null && data.back != null)
            {
                data.back();
            }
        }

        /// <summary>
        /// Releases the effect asset and instance, then clears the frame assets and all four role
        /// textures.
        /// </summary>
        private void OnDisable()
        {
            if (m_effectItem != null)
            {
                m_effectItem.Destroy();
                m_effectItem = null;
            }
            if (m_effectObj)
            {
                GameObject.Destroy(m_effectObj);
                m_effectObj = null;
            }


            ClearRoleIcons();
        }
        private void ClearRoleIcons()
        {
            if (m_fromIconAsset != null)
            {
                m_fromIconAsset.Destroy();
                m_fromIconAsset = null;
            }

            if (m_toIconAsset != null)
            {
                m_toIconAsset.Destroy();
                m_toIconAsset = null;
            }

            m_fromIcon.mainTexture = null;
            m_toIcon.mainTexture = null;
            m_fromFrame.mainTexture = null;
            m_toFrame.mainTexture = null;
        }
        private bool gettedSenderData;
        private bool gettedReceiverData;
        private bool m_fetching;

        /// <summary>
        /// Display data passed as ExData. The back action runs from CloseWindow.
        /// </summary>
        public class Content
        {
            public uint SenderId;
            public uint ReceiverId;
            public Item_t_present Present;
            public List<RewardItemElem> mailItem;
            public uint Count;
            public Action back;

            public Content(uint senderId, uint receiverId, uint presentID, List<RewardItemElem> items, uint count,Action closeBack)
            {
                SenderId = senderId;
                ReceiverId = receiverId;
                // A presentID of 0 means no present. A nonzero ID with no match in the present
                // config also leaves Present null, because Array.Find returns null when nothing
                // matches.
                if (presentID != 0)
                {
                    Present = Array.Find<Item_t_present>(Config_t_present.Singleton.Array, p => p.f_PresentId == presentID);
                }

                mailItem = items;
                Count = count;
                back = closeBack;
            }
        }
    }
}
