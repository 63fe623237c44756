/*
 * A reusable item cell that shows one bag item's name, count and icon. LoadPrefab loads the cell
 * prefab and hands back both the asset and the prefab, and Copy instantiates a scaled child from
 * it. Show fills the cell and wires its clicks: the detail button opens the item info window, and
 * a click on the cell itself passes the item to the callback given to Show. The icon asset is
 * released when the cell is destroyed.
 */
using UnityEngine;
using Common;
using ClientData;

namespace Modules.UI
{
    public class UI_Baby_Item : MonoBehaviour
    {
        [SerializeField]
        private UITexture m_itemIcon;
        [SerializeField]
        private UILabel m_nameLabel;
        [SerializeField]
        private UILabel m_countLabel;

        [SerializeField]
        private GameObject m_DetailBtn;

        private ClientItemData m_itemData;
        private MainImageAssetItem m_imageAsset;
        private System.Action<ClientItemData> m_callback;

        private UIDragScrollView m_dragScrollView;
        private GameObject m_obj;
        private Transform m_trans;

        /// <summary>
        /// Looked up once and cached; the prefab needs a UIDragScrollView for AddScrollView to
        /// work.
        /// </summary>
        public UIDragScrollView dragScrollView
        {
            get
            {
                if (m_dragScrollView == null)
                {
                    m_dragScrollView = GetComponent<UIDragScrollView>();
                }

                return m_dragScrollView;
            }
        }

        /// <summary>
        /// Caches the gameObject lookup on first use.
        /// </summary>
        public GameObject cachedGameObject
        {
            get
            {
                if (m_obj == null)
                {
                    m_obj = gameObject;
                }
                return m_obj;
            }
        }

        /// <summary>
        /// Caches the transform lookup on first use.
        /// </summary>
        public Transform cachedTransform
        {
            get
            {
                if (m_trans == null)
                {
                    m_trans = transform;
                }
                return m_trans;
            }
        }

        /// <summary>
        /// The caller keeps the returned asset and is responsible for destroying it once its copies
        /// are no longer needed.
        /// </summary>
        public static void LoadPrefab(System.Action<NGUIAssetItem, GameObject> onLoaded)
        {
            NGUIAssetItem asset = new NGUIAssetItem("common", "ui_baby_item");
            asset.Load(() =>
            {
                onLoaded(asset, asset.Prefab as GameObject);
            });
        }

        public static UI_Baby_Item Copy(GameObject parent, GameObject prefab, float scale)
        {
            UI_Baby_Item comp = NGUITools.AddChild(parent, prefab).GetComponent<UI_Baby_Item>();
            comp.cachedTransform.localScale = new Vector2(scale, scale);
            return comp;
        }

        /// <summary>
        /// The callback may be null, in which case clicking the cell does nothing; the cell is
        /// activated at the end.
        /// </summary>
        public void Show(ClientItemData data, System.Action<ClientItemData> act = null)
        {
            m_itemData = data;
            m_callback = act;

            m_nameLabel.text = data.ConfigData.f_Name;
            m_countLabel.text = data.Count.ToString();
            // Every cell uses the same ItemBG_0 background.
            transform.GetComponent<UITextureEx>().SetMainTexture("CommonTex/", "ItemBG_0");

            m_imageAsset = new MainImageAssetItem("ItemIcon/", JallaRa.Network.Utility.CSingleton<ClientItem>.Singleton.GetItemIconName(data.ConfigData), true, false);
            m_imageAsset.Load(() =>
            {
                m_itemIcon.mainTexture = m_imageAsset.TexObject;
            });

            UIEventListener.Get(m_DetailBtn).onClick = OnClickShowItemInfo;
            UIEventListener.Get(cachedGameObject).onClick = OnClickSelf;

            cachedGameObject.SetActive(true);
        }

        private void OnClickShowItemInfo(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_item_info, UIFlag.none, m_itemData);
        }

        private void OnClickSelf(GameObject go)
        {
            if (m_callback != null)
            {
                m_callback(m_itemData);
            }
        }

        private void OnDestroy()
        {
            ClearIcon();
        }

        /// <summary>
        /// Destroys the icon asset and unsets the texture; the null check makes repeated calls
        /// harmless.
        /// </summary>
        private void ClearIcon()
        {
            if (m_imageAsset != null)
            {
                m_imageAsset.Destroy();
                m_imageAsset = null;

                m_itemIcon.mainTexture = null;
            }
        }

        /// <summary>
        /// Lets drags that start on the cell scroll the given view.
        /// </summary>
        public void AddScrollView(UIScrollView view)
        {
            dragScrollView.scrollView = view;
            dragScrollView.enabled = true;
        }
    }
}
