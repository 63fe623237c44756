/*
 * A cell for one jigsaw-piece fragment that can be given away. Reset binds the piece config and a
 * handler, shows the related item's name and owned count, and loads its icon asynchronously. Only
 * the present button, not the whole cell, passes the cell to the handler. There is no selection
 * state.
 */
using UnityEngine; using GameHelper = JallaRa.GameHelper;
using Common;
using System;
using ClientData;

namespace Modules.UI
{
    public class UI_Cell_PresentFrag : UI_BaseWidget
    {
        public interface IHandler
        {
            void OnClickPresent(UI_Cell_PresentFrag self);
        }

        [SerializeField]
        private UILabel m_labelName;

        [SerializeField]
        private UILabel m_labelCount;

        [SerializeField]
        private UITexture m_textureIcon;

        [SerializeField]
        private GameObject m_btnPresent;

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
        /// Read again from ClientItem on each access, so it can differ from the label set in Reset.
        /// It needs ConfigFrag to be set.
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
        /// Null until the icon load callback stores the asset.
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
            // Only the present button is clickable. The handler is attached later by Reset.
            UIEventListener.Get(m_btnPresent).onClick = OnClickPresent;
        }
        
        private void OnClickPresent(GameObject go)
        {
            m_handler.OnClickPresent(this);
        }

        /// <summary>
        /// A missing item config throws. A count of 2 shows as "X2".
        /// </summary>
        public void Reset(Item_t_world_jigsaw_piece config, IHandler handler)
        {
            m_configFrag = config;
            m_handler = handler;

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
        }

        private void ResetIcon(Item_t_item itemConfig)
        {
            ClientItem clientItem = CSingleton<ClientItem>.Singleton;
            string name = clientItem.GetItemIconName(itemConfig);
            // An icon with the same name already on screen is kept and nothing is reloaded.
            if (m_textureIcon.mainTexture && m_textureIcon.mainTexture.name == name)
            {
                return;
            }
            // The old asset is destroyed before loading, so only one loaded icon is held.
            if (null != m_asset)
            {
                m_asset.Destroy();
                m_asset = null;
            }
            // The wait indicator is cleared in the load callback.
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
