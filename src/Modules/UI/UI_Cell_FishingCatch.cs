/*
 * Shows one caught-fish entry as a clickable cell that reports clicks to its owner through
 * IHandler. Init looks up the handbook and item config rows for the item ID. Only when both rows
 * exist does it build the ClientItemData exposed by Data, set the coloured name, reload the icon
 * and decide whether the activity tag is shown. If either row is missing, the cell keeps whatever
 * it displayed before.
 */
using Common; using GameHelper = JallaRa.GameHelper;
using ClientData;
using UnityEngine;

namespace Modules.UI
{
    /// <summary>
    /// UI_Cell_FishingCatch
    /// ui_catch wnd 类
    /// </summary>
    public class UI_Cell_FishingCatch : UI_BaseWidget
    {
        #region Inspecter

        [SerializeField] private UITexture m_TxIcon;
        [SerializeField] private UISprite m_SpriteBg;
        [SerializeField] private UILabel m_LabName;
        [SerializeField] private UISprite m_SpriteTag;

        #endregion

        public interface IHandler
        {
            void OnClickCell(UI_Cell_FishingCatch w);
        }

        private IHandler m_handler;
        private MainImageAssetItem m_imageAsset;

        private Item_t_fishing_handbook m_FishingHandBook;
        private Item_t_item m_ItemConfig;

        private bool isActivity = false;
        private GameObject m_Obj;

        private ClientItemData m_Data;

        public ClientItemData Data
        {
            get { return m_Data; }
        }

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


        public UI_Cell_FishingCatch Instantiate(Transform parent)
        {
            return Instantiate<UI_Cell_FishingCatch>(parent);
        }

        public void Init(IHandler handler, Item_t_fishing_catch fishingCatch, uint itemID)
        {
            m_FishingHandBook = Config_t_fishing_handbook.Singleton.GetConfig(itemID);
            m_ItemConfig = Config_t_item.Singleton.GetConfig(itemID);
            m_handler = handler;
            if (m_ItemConfig != null && m_FishingHandBook != null)
            {
                // Data is assigned only here, so it keeps its previous value (null on a fresh
                // cell) when either config row is missing.
                m_Data = ClientItemData.CreateItem(m_ItemConfig.f_ItemID);

                // Builds an NGUI colour-tagged name: a colour of "#FF8800" and the name "Carp"
                // give "[FF8800]Carp[-]", where [-] ends the colour.
                m_LabName.text = string.Format("[{0}]{1}[-]", m_ItemConfig.f_NameColor.Replace("#", ""),
                    m_ItemConfig.f_Name);

                ClearTx();

                if (m_imageAsset == null)
                {
                    m_imageAsset = new MainImageAssetItem("ItemIcon/", m_ItemConfig.f_IconName, true, false);

                    m_imageAsset.Load(() =>
                    {
                        m_TxIcon.mainTexture = m_imageAsset.TexObject;
                    });
                }

                // f_Extra_Catch_Activity is parsed into item IDs; the tag is shown when this
                // cell's item ID appears in that list.
                uint[] activity = GameHelper.ParseUIntArray(fishingCatch.f_Extra_Catch_Activity);
                for (int i = 0; i < activity.Length; i++)
                {
                    if (itemID == activity[i])
                    {
                        isActivity = true;
                        break;
                    }
                }

                m_SpriteTag.cachedGameObject.SetActive(isActivity);
            }
        }

        /// <summary>
        /// Destroys the loader before dropping the texture reference so a reused cell does not keep
        /// showing the previous icon.
        /// </summary>
        void ClearTx()
        {
            if (m_imageAsset != null)
            {
                m_imageAsset.Destroy();
                m_imageAsset = null;
                m_TxIcon.mainTexture = null;
            }
        }
    }
}
