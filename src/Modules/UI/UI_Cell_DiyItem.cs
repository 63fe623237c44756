/*
 * Shows one item cell in a list of selectable items: ShowUI binds an item and a handler, then
 * loads the item icon. When the item has a dye config whose consume item exists, it also shows
 * that item's icon and the consume count. The selection marker is set three ways: by comparing the
 * item's SingleID with SelectedId, by the flag passed to SetStyle(bool), or by CheckClothEquiped
 * asking a UI_DiyCtrl whether the item is tried on. Clicks and default-selection lookups go to the
 * IHandler given in ShowUI. Loaded icons are released by ClearTxIcon before each new load, on hide
 * and on destroy.
 */
using UIAnimation;
using Common;
using JallaRa;
using UnityEngine;
using ClientData;

namespace Modules.UI
{
    /// <summary>
    /// 单属性
    /// </summary>
    public class UI_Cell_DiyItem : MonoBehaviour
    {
        [SerializeField] private UITexture m_TxIcon;
        [SerializeField] private UILabel m_LabelName;
        [SerializeField] private UISprite m_SpriteSelect;
        [SerializeField] private UITexture m_TxCurrency;
        [SerializeField] private UILabel m_LabelCount;
        [SerializeField] private GameObject mask;
        //注意红点
        [SerializeField] private GameObject maskNotice;

        /// <summary>
        /// Filled on first use by cachedGameObject, so later reads reuse the stored reference.
        /// </summary>
        private GameObject m_Obj;
        private MainImageAssetItem m_IconElem;
        private MainImageAssetItem m_DyeingConsumeElem;  

        /// <summary>
        /// Compared with the bound item's SingleID in SetStyle(); starts at selectedDefault.
        /// </summary>
        private long m_IsSelected = -1;
        public const long selectedDefault = -1;//默认未选中状态

        private IHandler m_handler;
        private ClientItemData m_ItemData;
         
        private Item_t_discolor discolor;

        /// <summary>
        /// 当前item数据
        /// </summary>
        public ClientItemData ItemData
        {
            get
            {
                return m_ItemData;
            }
        }

        /// <summary>
        /// 当前为选中
        /// </summary>
        public long SelectedId
        {
            get { return m_IsSelected; }
            set { m_IsSelected = value; }
        }

        public GameObject cachedGameObject
        {
            get
            {
                if (m_Obj == null)
                {
                    m_Obj = gameObject;
                }
                return m_Obj;
            }
        }

        private void Awake()
        {
            // Registered once per component; a click goes nowhere until ShowUI supplies a handler.
            UIEventListener.Get(gameObject).onClick = OnClickItem;
        }

        /// <summary>
        /// 刷新
        /// </summary>
        public void ShowUI(IHandler handler, ClientItemData data)
        {
            m_handler = handler;
            m_ItemData = data; 

            // Null when the item has no dye config, which skips the consume icon below and makes
            // UpdateUI do nothing.
            discolor = Config_t_discolor.Singleton.GetConfig(data.ItemID);
            // The cell is reused across items, so icons from the previous binding are released
            // before new ones are created.
            ClearTxIcon();
            m_IconElem = new MainImageAssetItem("ItemIcon/", data.ConfigData.f_IconName);
            m_IconElem.Load(() =>
            {                                 
                // Runs when loading finishes, so the texture may appear after ShowUI returns.
                m_TxIcon.mainTexture = m_IconElem.TexObject;
            });

            m_LabelName.text = data.ConfigData.f_Name;
          
            Item_t_item item = discolor != null ? Config_t_item.Singleton.GetConfig(discolor.consumeItemId) : null;
            if (item!=null)
            { 
                m_DyeingConsumeElem = new MainImageAssetItem("ItemIcon/", item.f_IconName);
                m_DyeingConsumeElem.Load(() =>
                {
                    m_TxCurrency.mainTexture = m_DyeingConsumeElem.TexObject;
                });
                UpdateUI();
            }

            SetStyle();
            cachedGameObject.SetActive(true);

            // The mask and the notice object are both shown exactly when the item is not owned.
            mask.SetActive(!data.IsOwn);
            maskNotice.SetActive(!data.IsOwn);
        }

        public void CheckedIsCanCompose()
        { 
        }

        /// <summary>
        /// 刷新单属性风格
        /// </summary>
        /// <param name="_isSelected">当前选中状态属性ID</param>
        public void RefreshCellItemStyle(long _isSelected)
        {
            // Stores the id first so SetStyle() compares against the new value; an item matches
            // only if its SingleID equals this id.
            SelectedId = _isSelected;
            //设置为选中
            SetStyle();
        }

        private void SetStyle()
        {
            m_SpriteSelect.cachedGameObject.SetActive(m_ItemData.SingleID == SelectedId);
        }

        /// <summary>
        /// 隐藏
        /// </summary>
        public void HideUI()
        {
            cachedGameObject.SetActive(false);
            ClearTxIcon();
        }

        private void OnDestroy()
        {
            ClearTxIcon();
        }

        private void ClearTxIcon()
        {
            // Each asset is destroyed, its texture slot cleared and its field nulled, so a second
            // call does nothing.
            if (m_IconElem != null)
            {
                m_IconElem.Destroy();
                m_IconElem = null;
                m_TxIcon.mainTexture = null;
            }
            if (m_DyeingConsumeElem!=null)
            {
                m_DyeingConsumeElem.Destroy();
                m_DyeingConsumeElem = null;
                m_TxCurrency.mainTexture = null;
            }
        }

        /// <summary>
        /// 外部刷新
        /// </summary>
        public void UpdateUI()
        {
            if (discolor == null)
            {
                return;
            }
            m_LabelCount.text = discolor.consumeItemCount.ToString();
        }

        /// <summary>
        /// 查找当前选中对象
        /// </summary>
        /// <param name="jumpSelectItem"></param>
        public void FindSelctItem(ClientItemData jumpSelectItem)
        {
            // Only a cell bound to the same SingleID reports itself, letting the handler pick it
            // as the default selection.
            if (m_ItemData!=null&&jumpSelectItem.SingleID==m_ItemData.SingleID)
            {
                if (m_handler!=null)
                {
                    m_handler.SetDefaultSelect(this);
                }
            }
        }

        /// <summary>
        /// 刷新风格
        /// </summary>
        /// <param name="isSelect">是否选取状态</param>
        public void SetStyle(bool isSelect)
        {
            if (ItemData==null)
            {
                return;
            }
            // Unlike SetStyle(), this ignores SelectedId and shows the marker from the flag alone.
            m_SpriteSelect.cachedGameObject.SetActive(isSelect);
        }

        public void CheckClothEquiped(UI_DiyCtrl diyCtrl)
        {
            if (ItemData==null)
            {
                return;
            }
            // Here the marker reflects try-on state from diyCtrl rather than the stored selection
            // id.
            if (diyCtrl.IsTryOnByItem(ItemData))
            {
                m_SpriteSelect.cachedGameObject.SetActive(true);
            }
            else
            {
                m_SpriteSelect.cachedGameObject.SetActive(false);
            }
        }

        private void OnClickItem(GameObject go)
        {
            if (m_handler!=null)
            {
                m_handler.OnClick(this);
            }
        }

        /// <summary>
        /// Implemented by the owner of the cells: OnClick receives user clicks, and
        /// SetDefaultSelect receives the cell found by FindSelctItem.
        /// </summary>
        public interface IHandler
        {
            void OnClick(UI_Cell_DiyItem w);
            void SetDefaultSelect(UI_Cell_DiyItem w);
        }
    }
}
