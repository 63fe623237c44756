/*
 * Shows one reward item: its count, an icon texture loaded asynchronously by name, and an optional
 * background sprite; tapping it opens the item info window. InitRewardItem fills and shows the
 * item. Hide deactivates it and, through Clear, destroys the icon loader and drops the texture;
 * nulling the loader also makes any load still in flight do nothing when it finishes.
 */
using Common;
using ClientData;
using UnityEngine;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    internal class RewardItemCtrl : MonoBehaviour
    {
        [SerializeField]
        private UISprite m_BGSp;
        [SerializeField]
        private UITexture m_IconTex;
        [SerializeField]
        private UISprite m_SpriteIcon;
        [SerializeField]
        private UILabel m_CountLbl;
        [SerializeField]
        private GameObject m_Btn;

        private GameObject mObj;

        public GameObject CachedGameObject
        {
            get
            {
                if (null == mObj)
                {
                    mObj = gameObject;
                }
                return gameObject;
            }
        }


        private ClientItemData m_ItemData = null;

        /// <summary>
        /// Loader for the current icon. Clear sets it to null, and the load callback compares
        /// against it.
        /// </summary>
        private MainImageAssetItem m_IconElem = null;

        void Start ( )
        {
            UIEventListener.Get ( m_Btn ).onClick = OnClickTipBtn;
        }
        /// <summary>
        /// 刷新每项内容(tip btn 、icon name、count num)
        /// </summary>
        /// <param name="data"></param>
        /// <param name="bgName"></param>
        public void InitRewardItem ( ClientItemData data, string bgName = "" )
        {
            // Null data returns at once, leaving the item's previous content and visibility as
            // they were.
            if ( data == null )
            {
                return;
            }
            m_CountLbl.text = data.Count.ToString ( );
            m_ItemData = data;
            if ( m_ItemData != null )
            {
                // The icon name comes from the item's config through ClientItem and is loaded from
                // the "ItemIcon/" folder.
                m_IconElem = new MainImageAssetItem ( "ItemIcon/", CSingleton<ClientItem>.Singleton.GetItemIconName ( m_ItemData.ConfigData ), true );
                if ( m_IconElem != null && null != m_IconTex )
                {
                    // Local copy captured by the callback. It lets the callback tell whether a
                    // later call or Clear has replaced m_IconElem by the time this load finishes.
                    MainImageAssetItem iconElem = m_IconElem;
                    m_IconElem.Load ( () =>
                    {
                        // The texture is set when the load finishes, unless the item has been
                        // cleared or re-initialised since.
                        if ( iconElem != m_IconElem )
                        {
                            return;
                        }
                        m_IconTex.mainTexture = iconElem.TexObject;
                    } );
                }
            }
            // An empty bgName keeps whatever background sprite the item already had.
            if ( !string.IsNullOrEmpty ( bgName ) && null != m_BGSp )
            {
                m_BGSp.spriteName = bgName;
            }
            CachedGameObject.SetActive ( true );
        }
        /// <summary>
        /// 前往道具详情页面
        /// </summary>
        /// <param name="go"></param>
        private void OnClickTipBtn ( GameObject go )
        {
            // Only an item that went through InitRewardItem has data. Without data, an error is
            // logged instead of opening a window.
            if ( m_ItemData != null )
            {
                // Opens the item info window, passing the task window flag and the item data.
                UIManager.ShowUISync ( UIFlag.ui_item_info, UIFlag.ui_task, m_ItemData );
            }
            else
            {
                Debug.LogError ( "Task UI - RewardItemCtrl: OnClickTipBtn, the m_ItemData is null, please chech again ..." );
            }
        }

        /// <summary>
        /// 清除图标图片
        /// </summary>
        private void ClearTxIcon ( )
        {
            if ( null != m_IconElem )
            {
                m_IconElem.Destroy ( );
                m_IconElem = null;
                m_IconTex.mainTexture = null;
            }
        }


        /// <summary>
        /// 隐藏这个道具控制脚本
        /// </summary>
        public void Hide ( )
        {
            // Deactivates the item first, then releases its icon.
            CachedGameObject.SetActive ( false );
            this.Clear ( );
        }

        public void Clear ( )
        {
            this.ClearTxIcon ( );
        }
    }
}
