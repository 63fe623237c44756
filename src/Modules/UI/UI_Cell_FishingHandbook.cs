/*
 * Shows one handbook entry as a clickable cell and reports clicks to its owner through IHandler.
 * Init stores the handbook row and fish ID. When the item config exists, it also sets the coloured
 * name and icon and reads ClientFish.myHandbookDir to decide how the cell looks. An ID present in
 * that map is drawn in normal colours, with the red point shown while its stored value is false.
 * An absent ID is tinted black and shows no red point. UpdateInfo lets the owner change the red
 * point afterwards.
 */
using System.Collections.Generic;
using Common;
using ClientData;
using UnityEngine;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    /// <summary>
    /// UI_Cell_FishingHandBook
    /// ui_catch wnd 类
    /// </summary>
    public class UI_Cell_FishingHandBook : UI_BaseWidget
    {
        #region Inspecter

        [SerializeField] private UILabel m_LabName;
        [SerializeField] private UITexture m_TxIcon;

        [SerializeField] private GameObject m_RedPoint;

        #endregion

        public interface IHandler
        {
            void OnClickCell(UI_Cell_FishingHandBook w);
        }

        private IHandler m_handler;
        private MainImageAssetItem m_imageAsset;

        private Item_t_fishing_handbook m_HandBook;

        public Item_t_fishing_handbook HandBook
        {
            get { return m_HandBook; }
        }

        /// <summary>
        /// Filled from the handbook map's value in Init; it is updated only for IDs present in the
        /// map, so for an absent ID it keeps its previous value.
        /// </summary>
        private bool isLightUp = false;

        public bool IsLightUp
        {
            get { return isLightUp; }
            set { isLightUp = value; }
        }

        private uint fishID;

        public uint FishID
        {
            get { return fishID; }
            set { fishID = value; }
        }

        private GameObject m_Obj;

        public GameObject cachedGameObject
        {
            get
            {
                if (null == m_Obj)
                {
                    m_Obj = base.gameObject;
                }

                return m_Obj;
            }
        }

        void Awake()
        {
            UIEventListener.Get(cachedGameObject).onClick = OnSelfClick;
        }

        void OnSelfClick(GameObject go)
        {
            if (m_handler != null)
            {
                m_handler.OnClickCell(this);
            }
        }

        public UI_Cell_FishingHandBook Instantiate(Transform parent)
        {
            return Instantiate<UI_Cell_FishingHandBook>(parent);
        }

        public void Init(IHandler handler, Item_t_fishing_handbook fishinghandbook, uint itemID)
        {
            m_HandBook = fishinghandbook;
            m_handler = handler;
            FishID = itemID;
            Item_t_item m_itemConfig = Config_t_item.Singleton.GetConfig(itemID);
            if (m_itemConfig != null)
            {
                // Builds an NGUI colour tag from f_NameColor with '#' removed, for example
                // "[00FF00]Name"; no closing tag is added here.
                m_LabName.text = string.Format("[{0}]{1}", m_itemConfig.f_NameColor.Replace("#", ""),
                    m_itemConfig.f_Name);

                ClearTx();

                if (m_imageAsset == null)
                {
                    m_imageAsset = new MainImageAssetItem("ItemIcon/", m_itemConfig.f_IconName, true, false);
                    m_imageAsset.Load(() =>
                    {
                        m_TxIcon.mainTexture = m_imageAsset.TexObject;
                    });
                }

                Dictionary<uint, bool> mapInfo = CSingleton<ClientFish>.Singleton.myHandbookDir;
                if (mapInfo.ContainsKey(itemID))
                {
                    // Both the icon and the UISprite on the cell's own GameObject are tinted, so
                    // the cell root must carry a UISprite for GetComponent to find.
                    m_TxIcon.color = Color.white;
                    GetComponent<UISprite>().color = Color.white;

                    mapInfo.TryGetValue(itemID, out isLightUp);
                    m_RedPoint.SetActive(!isLightUp);
                }
                else
                {
                    // A black tint on both the icon and the background shows entries missing from
                    // the map as dark shapes.
                    m_TxIcon.color = Color.black;
                    GetComponent<UISprite>().color = Color.black;

                    m_RedPoint.SetActive(false);
                }
            }
        }

        public void ClearTx()
        {
            if (m_imageAsset != null)
            {
                m_imageAsset.Destroy();
                m_imageAsset = null;
                m_TxIcon.mainTexture = null;
            }
        }

        /// <summary>
        /// Sets the red point directly without changing IsLightUp.
        /// </summary>
        public void UpdateInfo(bool isShowRedPoint)
        {
            m_RedPoint.SetActive(isShowRedPoint);
        }
    }
}
