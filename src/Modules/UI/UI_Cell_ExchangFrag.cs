/*
 * A selectable inventory cell for one jigsaw-piece fragment. Reset binds the piece config and a
 * click handler, looks up the related item config, shows the item name and the owned count, and
 * loads the icon asynchronously. Clicking anywhere on the cell passes the cell to the handler. The
 * owner sets the selected flag.
 */
using UnityEngine; using GameHelper = JallaRa.GameHelper;
using Common;
using System;
using ClientData;

namespace Modules.UI
{
    public class UI_Cell_ExchangFrag : UI_BaseWidget
    {
        public interface IHandler
        {
            void OnClick(UI_Cell_ExchangFrag self);
        }

        [SerializeField]
        private UILabel m_labelName;

        [SerializeField]
        private UILabel m_labelCount;

        [SerializeField]
        private UITexture m_textureIcon;

        [SerializeField]
        private GameObject m_objSelectedFlag;

        /// <summary>
        /// Write-only. The owner sets it to mark the chosen cell, and Reset clears it.
        /// </summary>
        public bool Selected
        {
            set
            {
                m_objSelectedFlag.SetActive(value);
            }
        }

        MainImageAssetItem m_asset;
        IHandler m_handler;
        Item_t_world_jigsaw_piece m_configFrag;
        public Item_t_world_jigsaw_piece ConfigFrag
        {
            get
            {
                return m_configFrag;
            }
        }

        /// <summary>
        /// Asks ClientItem again on every read, so it can differ from the count label written in
        /// Reset. It needs Reset to have set ConfigFrag first.
        /// </summary>
        public uint ItemCount
        {
            get
            {
                ClientItem clientItem = CSingleton<ClientItem>.Singleton;
                return clientItem.GetItemAllCount(ConfigFrag.f_RelationItemID);
            }
        }

        /// <summary>
        /// Stays null until the icon load callback has stored the asset.
        /// </summary>
        public Texture2D TextureIcon
        {
            get
            {
                if (null == m_asset)
                {
                    return null;
                }
                return m_asset.TexObject;
            }
        }
        private void Start()
        {
            UIEventListener.Get(this.gameObject).onClick = OnClickSelf;
        }
        
        /// <summary>
        /// The handler comes from Reset, so Reset must run before the first click.
        /// </summary>
        private void OnClickSelf(GameObject go)
        {
            m_handler.OnClick(this);
        }

        public void Reset(Item_t_world_jigsaw_piece config, IHandler handler)
        {
            m_configFrag = config;
            m_handler = handler;

            // A missing item config throws. Otherwise the count label gets an X prefix, so an
            // owned count of 3 shows as "X3".
            Item_t_item itemConfig = Config_t_item.Singleton.GetConfig(config.f_RelationItemID);
            if (null == itemConfig)
            {
                throw new System.ArgumentNullException("item config is null, id: " + config.f_RelationItemID);
            }
            ClientItem clientItem = CSingleton<ClientItem>.Singleton;
            uint count = clientItem.GetItemAllCount(config.f_RelationItemID);
            m_labelName.text = itemConfig.f_Name;
            m_labelCount.text = "X" + count;

            ResetIcon(itemConfig);
            Selected = false;
        }

        private void ResetIcon(Item_t_item itemConfig)
        {
            ClientItem clientItem = CSingleton<ClientItem>.Singleton;
            string name = clientItem.GetItemIconName(itemConfig);
            // Skips the reload when the texture already shown has the same name. The first
            // condition is Unity's implicit check that the object exists.
            if (m_textureIcon.mainTexture && m_textureIcon.mainTexture.name == name)
            {
                return;
            }
            // The previous asset is destroyed before a new load, so the cell holds at most one
            // loaded icon.
            if (null != m_asset)
            {
                m_asset.Destroy();
                m_asset = null;
            }
            // The wait indicator stays up until the load callback hides it.
            UIMessageMgr.ShowMsgWait(true);
            GameHelper.LoadItemIcon(itemConfig, (Texture2D tex, MainImageAssetItem asset) =>
            {
                UIMessageMgr.ShowMsgWait(false);
                m_asset = asset;
                m_textureIcon.mainTexture = tex;
            });
        }
    }
}
