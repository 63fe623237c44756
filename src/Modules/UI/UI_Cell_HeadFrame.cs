/*
 * Shows one avatar frame in the frame window. InitUI binds a HeadFramData and replaces the frame
 * texture loader. It then sets the lock sprite and the name, toggles the effect node and asks the
 * helper for the dynamic frame effect. Last, RefreshUI syncs the markers with the window's static
 * in-use and selected item IDs. A click stores the selected ID in that static field and reports to
 * the window; an unowned, non-default frame also shows its description as a tip. The default frame
 * is identified by item ID 0 throughout.
 */
using UnityEngine; using GameHelper = JallaRa.GameHelper;

using ClientData;
using Common;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_Cell_HeadFrame : UI_BaseWidget
    {
        [SerializeField]
        private UITexture m_TxHead;
        [SerializeField]
        private UITexture m_TxHeadFrame;
        [SerializeField]
        private GameObject SelectUse;
        [SerializeField]
        private UILabel m_labelName;
        [SerializeField]
        private UISprite m_spriteLock;

        public GameObject SelectSprite;

        public Transform EffectNode;
        private MainImageAssetItem m_HeadFrameImage;

        /// <summary>
        /// The owning window, taken from InitUI and called back on click.
        /// </summary>
        private UI_AvatarFrameWnd wnd;

        private GameObject m_Obj=null;
        private HeadFramData m_Data;
        public HeadFramData Data => m_Data;

        /// <summary>
        /// 0 for the default frame, otherwise the config item ID; compared against the window's
        /// static in-use and selected IDs.
        /// </summary>
        private uint m_ItemID;
        public void Awake()
        {
            // The listener is assigned with =, so calling InitUI again later replaces this handler
            // instead of adding a second one.
            UIEventListener.Get(base.gameObject).onClick = OnCellSelfClick;
        }

        /// <summary>
        /// The static selected ID is written before SelectFrame is called, so the window already
        /// sees the new selection. The last argument tells the window whether the frame can be
        /// used: it is default or owned.
        /// </summary>
        private void OnCellSelfClick(GameObject go)
        {
            UI_AvatarFrameWnd.CurrSelectFrame_ItemID = m_ItemID;
            wnd.SelectFrame(this, m_HeadFrameImage.TexObject,m_Data.isDefault || m_Data.m_Have != 0);
            if (!m_Data.isDefault && m_Data.m_Have == 0)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get(m_Data.m_ItemConfig.f_Description));
            }
        }

        public void InitUI(HeadFramData data , UI_AvatarFrameWnd frameWnd)
        {
            UIEventListener.Get(base.gameObject).onClick = OnCellSelfClick;
            wnd = frameWnd;
            m_Data = data;
            bool isDefault = data.isDefault;
            m_ItemID = isDefault ? 0u : m_Data.m_ItemConfig.f_ItemID;
            string frame = isDefault ? "head_frame_default" : data.m_ItemConfig.f_IconName;
            string shortId = isDefault ? "default" : data.m_ItemConfig.f_ItemID.ToString();

            // Renames the GameObject to the item ID, for example "1203" for item 1203, or to
            // "default".
            name = shortId;
            // A reused cell destroys its previous loader before it creates a new one.
            if (m_HeadFrameImage != null)
            {
                m_HeadFrameImage.Destroy();
            }
            m_HeadFrameImage = new MainImageAssetItem("ItemIcon/",frame);
            m_HeadFrameImage.Load(() =>
            {
                m_TxHeadFrame.mainTexture = m_HeadFrameImage.TexObject;
            });

            if (isDefault)
            {
                m_spriteLock.cachedGameObject.SetActive(false);
                m_labelName.text = Localization.Get("默认头像框");
            }
            else
            {
                if (data.m_Have == 0)
                {
                    m_spriteLock.cachedGameObject.SetActive(true);
                    m_labelName.text = data.m_ItemConfig.f_Name;
                }
                else
                {
                    m_spriteLock.cachedGameObject.SetActive(false);
                    m_labelName.text = data.m_ItemConfig.f_Name;
                }
            }

            // Default frames and frames with an empty effect path hide the effect node and keep
            // the static texture. Any other frame clears the children left by an earlier effect
            // before it shows the node.
            if (m_Data.isDefault || string.IsNullOrEmpty(m_Data.m_HeadframeConfig.f_Effect))
            {
                EffectNode.gameObject.SetActive(false);
                m_TxHeadFrame.enabled = true;
            }
            else
            {
                if (EffectNode.childCount > 0)
                {
                    NGUITools.DestroyChildren(EffectNode);
                }
                EffectNode.gameObject.SetActive(true);
                
            }
            
            // Called in both cases; the default frame passes item ID 0 to the helper.
            LoadEfect();
            
            RefreshUI();
        }

        private void LoadEfect()
        {
            // Passes the frame texture, the head texture, a fixed offset and a fixed number to the
            // helper.
            GameHelper.LoadEffect_DynamicFrame(m_Data.isDefault ? 0u : m_Data.m_ItemConfig.f_ItemID, m_TxHeadFrame, m_TxHead, new Vector3(0, -5.4f, 0), 353);
        }
        /// <summary>
        /// Turns on the in-use and selected markers, and registers this cell as the window's
        /// current item for each one it matches. With several matching cells, the last one
        /// refreshed is kept.
        /// </summary>
        public void RefreshUI()
        {
            SelectUse.SetActive(UI_AvatarFrameWnd.CurrUseFrame_ItemId == m_ItemID);
            SelectSprite.SetActive(UI_AvatarFrameWnd.CurrSelectFrame_ItemID == m_ItemID);

            if (UI_AvatarFrameWnd.CurrUseFrame_ItemId == m_ItemID)
            {
                UI_AvatarFrameWnd.CurrUseFrame_Item = this;
            }
            if (UI_AvatarFrameWnd.CurrSelectFrame_ItemID == m_ItemID)
            {
                UI_AvatarFrameWnd.CurrSelectFrame_Item = this;
            }
        }
        /// <summary>
        /// Releases the frame texture loader together with the cell.
        /// </summary>
        private void OnDestroy()
        {
            if (m_HeadFrameImage != null)
            {
                m_HeadFrameImage.Destroy();
                m_HeadFrameImage = null;
            }
        }
    }
}
