/*
 * Shows the outcome of a gift being given: a gift effect, an optional count label, head photos and
 * frames for sender and receiver, and a localized sentence naming both players and the gift.
 * ResetShowUI replaces the effect and starts ResetAsync, which asks for the sender's info and
 * waits until the sender's photo has loaded, then does the same for the receiver. Both replies
 * arrive on the same "GetOtherRoleInfo" message, so the two requests must run one after the other.
 * Loaded assets are held in fields and released by ClearRoleIcons and OnDisable.
 */
using System;
using System.Collections;
using ClientData;
using Common;
using Common.Messenger;
using JallaRa.Network.Utility;
using UnityEngine;

namespace Modules.UI
{

    public class UI_PrecentGiftDoneWnd : UI_VagueBackgroundWnd
    {
        [SerializeField]
        private UILabel m_giftCount;
        [SerializeField]
        private UILabel m_content;
        [SerializeField]
        private UITexture m_fromIcon;
        [SerializeField]
        private UITexture m_toIcon;
        [SerializeField]
        private UITexture m_fromFrame;
        [SerializeField]
        private UITexture m_toFrame;
        [SerializeField]
        private Transform m_effectParent;

        /// <summary>
        /// The effect loader and its instantiated object are kept so that a later ResetShowUI or
        /// OnDisable can destroy both before anything new is loaded.
        /// </summary>
        EffectAssetItem m_effectItem;
        GameObject m_effectObj;

        MainImageAssetItem m_fromIconAsset;
        MainImageAssetItem m_toIconAsset;

        Content data;
        ClientData.OtherPlayerInfo m_senderInfo;
        ClientData.OtherPlayerInfo m_receiverInfo;

        /// <summary>
        /// Flags polled by ResetAsync. They turn true only inside the head-photo callbacks, not
        /// when the player info arrives, so each wait also covers the photo load.
        /// </summary>
        bool gettedSenderData = false;
        bool gettedReceiverData = false;

        protected override UIFlag UIFlag { get { return UIFlag.ui_present_gift_done; } }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            ResetShowUI((Content)wndData.ExData);
        }

        public void ResetShowUI(Content exData)
        {
            data = exData;
            // The count label appears only for more than one gift. A Count of 3 shows "x 3", and a
            // Count of 1 hides the label.
            m_giftCount.gameObject.SetActive(data.Count > 1);
            if (data.Count > 1)
                m_giftCount.text = "x " + data.Count.ToString();

            var res = data.Present.f_EffectsResources;
            // If the present config names no effect resource, a fixed default effect is loaded
            // instead.
            if (string.IsNullOrEmpty(res))
            {
                res = "Liwu_bangbangtang";
            }

            // The previous effect is torn down first so that reopening with new data does not
            // leave two effects under m_effectParent.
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
            m_effectItem = new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Liwu, res);
            // When the prefab is ready, the instance is parented under m_effectParent and reset to
            // local origin and unit scale.
            m_effectItem.Load(delegate ()
            {
                m_effectObj = (GameObject)GameObject.Instantiate(m_effectItem.Prefab);
                m_effectObj.transform.parent = m_effectParent;
                m_effectObj.transform.localPosition = Vector3.zero;
                m_effectObj.transform.localScale = Vector3.one;
            });

            // The coroutine runs on GameDefine.Mono rather than on this component, so Unity does
            // not stop it when this window's object is deactivated.
            GameDefine.Mono.StartCoroutine(ResetAsync());
        }

        IEnumerator ResetAsync()
        {
            // The wait indicator stays up through both lookups and is cleared only after the
            // sentence is filled in.
            UIMessageMgr.ShowMsgWait(true);
            ClearRoleIcons();
            gettedSenderData = false;
            // The listener is registered before the request so the reply cannot be missed. The
            // receiver's listener is added only after the sender finishes, because both handlers
            // listen to the same message name.
            Messenger<ClientData.OtherPlayerInfo>.AddListener("GetOtherRoleInfo", OnGetSenderInfoRes);
            CSingleton<ClientData.ClientPlayer>.Singleton.GetOtherPlayerInfoAsync(data.SenderId);
            while (!gettedSenderData)
            {
                yield return null;
            }

            gettedReceiverData = false;
            Messenger<ClientData.OtherPlayerInfo>.AddListener("GetOtherRoleInfo", OnGetReceiverInfoRes);
            CSingleton<ClientData.ClientPlayer>.Singleton.GetOtherPlayerInfoAsync(data.ReceiverId);
            while (!gettedReceiverData)
            {
                yield return null;
            }

            // Each name is wrapped in one color tag when the sex is Boy and in the other tag for
            // any other value.
            var nameF = m_senderInfo.RoleSex == (byte)Sex_Type.Boy ? "[3ba5ff]{0}[-]" : "[ff458b]{0}[-]";
            nameF = string.Format(nameF, m_senderInfo.Name);
            var nameT = m_receiverInfo.RoleSex == (byte)Sex_Type.Boy ? "[3ba5ff]{0}[-]" : "[ff458b]{0}[-]";
            nameT = string.Format(nameT, m_receiverInfo.Name);
            // The localized template receives the sender name, the receiver name and the gift name
            // as arguments 0, 1 and 2.
            m_content.text = string.Format(Localization.Get("Custom.12"), nameF, nameT, UI_CellGiftItem.GetGiftName(data.Present));

            UIMessageMgr.ShowMsgWait(false);
        }

        /// <summary>
        /// Handles the sender's info reply. It removes itself so it runs only once, stores the
        /// info, and starts the head-photo load, whose callback releases the first wait in
        /// ResetAsync. It also loads the frame texture chosen by HeadFrame.
        /// </summary>
        void OnGetSenderInfoRes(ClientData.OtherPlayerInfo info)
        {
            Messenger<ClientData.OtherPlayerInfo>.RemoveListener("GetOtherRoleInfo", OnGetSenderInfoRes);
            m_senderInfo = info;
            PhotoLoadHelp.instance.LoadPhotoHeadItem(CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.SereverID, data.SenderId, info.RoleSex, delegate (PhotoItem _data)
            {
                m_fromIcon.mainTexture = _data.texture;
                gettedSenderData = true;
            });

            var iconName = ClientData.ItemCommonDef.GetPlayerFrameName(m_senderInfo.HeadFrame);
            m_fromIconAsset = new MainImageAssetItem("ItemIcon/", iconName);
            m_fromIconAsset.Load(delegate ()
            {
                // The frame is assigned only while it is still empty. ClearRoleIcons empties it at
                // the start of each ResetAsync.
                if (m_fromFrame.mainTexture == null)
                    m_fromFrame.mainTexture = m_fromIconAsset.TexObject;
            });
        }

        /// <summary>
        /// Mirrors the sender handler for the receiver. Its photo callback ends the second wait in
        /// ResetAsync.
        /// </summary>
        void OnGetReceiverInfoRes(ClientData.OtherPlayerInfo info)
        {
            Messenger<ClientData.OtherPlayerInfo>.RemoveListener("GetOtherRoleInfo", OnGetReceiverInfoRes);
            m_receiverInfo = info;
            PhotoLoadHelp.instance.LoadPhotoHeadItem(CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.SereverID, data.ReceiverId, info.RoleSex, delegate (PhotoItem _data)
            {
                m_toIcon.mainTexture = _data.texture;
                gettedReceiverData = true;
            });

            var iconName = ClientData.ItemCommonDef.GetPlayerFrameName(m_receiverInfo.HeadFrame);
            m_toIconAsset = new MainImageAssetItem("ItemIcon/", iconName);
            m_toIconAsset.Load(delegate ()
            {
                if (m_toFrame.mainTexture == null)
                    m_toFrame.mainTexture = m_toIconAsset.TexObject;
            });
        }

        /// <summary>
        /// Releases the same effect state that ResetShowUI tears down, plus the role icons,
        /// whenever the window object is disabled.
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

        /// <summary>
        /// Destroys both frame loaders and unassigns all four textures. The photo textures are only
        /// unassigned here.
        /// </summary>
        void ClearRoleIcons()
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

        /// <summary>
        /// Data handed to the window through UIWndData.ExData.
        /// </summary>
        public class Content
        {
            public uint SenderId;
            public uint ReceiverId;
            public Item_t_present Present;
            public uint Count;

            public Content(uint senderId, uint receiverId, uint presentID, uint count)
            {
                this.SenderId = senderId;
                this.ReceiverId = receiverId;

                // Finds the present by linear search over the present config. Array.Find yields
                // null when no entry has that id.
                this.Present = Array.Find(Config_t_present.Singleton.Array, delegate (Item_t_present p)
                {
                    return p.f_PresentId == presentID;
                });

                this.Count = count;
            }
        }
    }
}
