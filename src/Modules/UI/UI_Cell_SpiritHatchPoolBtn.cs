/*
 * Shows one spirit-egg pool as a selectable button and reports clicks back to the owning pool
 * list. InitSpirteData stores the pool config and the owning UI_Cell_SpiritHatchPool, resets the
 * look to unselected, picks an icon from the first hatch config row with the same pool ID, and
 * sets the name label. Clicks on the click area are forwarded to the owner's CommonElfSelected
 * with this button. RefreshSelect switches the frame and point between the selected and unselected
 * sprites, sizes and positions.
 */
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;
using YooAsset;
using Common.Messenger;
using UnityEngine.SceneManagement;
using ClientData;
using Modules.UI;

namespace Modules.UI
{
    /// <summary>
    /// 精灵蛋列表按钮
    /// </summary>
    public class UI_Cell_SpiritHatchPoolBtn : MonoBehaviour
    {

        /// <summary>
        /// Sprite names that RefreshSelect swaps onto m_selectSprite and m_point.
        /// </summary>
        public const string btn_Selected = "icon_Selected";
        public const string btn_Unselected = "icon_UnSelected";
        public const string point_Selected = "point_Selected";
        public const string point_Unslected = "point_Unselected";

        [SerializeField]
        public UISprite m_skillIcon;
        [SerializeField]
        public UILabel m_poolNameLabel;
        [SerializeField]
        public UISprite m_selectSprite;
        [SerializeField]
        public GameObject m_selectSprite2;
        [SerializeField]
        public UISprite m_point;
        [SerializeField]
        public GameObject m_clickSelect;

        public Item_t_spirit_hatch_constant m_currentSpiritHatchConstant;

        UI_Cell_SpiritHatchPool m_hatchPool;

        void Awake()
        {
            // Until InitSpirteData has set the owner, clicks still reach CommonElfSelected but are
            // dropped by its null check.
            UIEventListener.Get(m_clickSelect).onClick = CommonElfSelected;
        }

        void CommonElfSelected(GameObject go)
        {
            if (m_hatchPool != null)
                m_hatchPool.CommonElfSelected(this);
        }

        public void InitSpirteData(Item_t_spirit_hatch_constant info, UI_Cell_SpiritHatchPool hatchPool)
        {
            m_currentSpiritHatchConstant = info;
            m_hatchPool = hatchPool;
            RefreshSelect(false);
            // If no hatch config row shares this pool ID, iconId stays 0 and the first icon below
            // is used.
            uint iconId = 0;
            for (int i = 0; i < Config_t_spirit_hatch.Singleton.Array.Length; i++)
            {
                if (Config_t_spirit_hatch.Singleton.Array[i].f_HatchPoolID == m_currentSpiritHatchConstant.f_HatchPoolID)
                {
                    iconId = Config_t_spirit_hatch.Singleton.Array[i].f_SpiritEgg;
                    break;
                }
            }
            // Only values 0 to 3 set a sprite; any other value leaves the icon sprite as it was
            // before this call.
            switch (iconId)
            {
                case 0:
                    m_skillIcon.spriteName = "icon_Combaination";
                    break;
                case 1:
                    m_skillIcon.spriteName = "icon_Mount";
                    break;
                case 2:
                    m_skillIcon.spriteName = "icon_Transformation";
                    break;
                case 3:
                    m_skillIcon.spriteName = "icon_Incarnation";
                    break;
            }
            m_poolNameLabel.text = m_currentSpiritHatchConstant.f_HatchPoolName;
        }

        public void RefreshSelect(bool select)
        {
            // The selected state enlarges the frame to 136x120 and the point to 24x24 and shows
            // the second highlight. The unselected state shrinks them to 88x88 and 14x14, moves
            // the frame and hides the highlight.
            if (select)
            {
                m_selectSprite.spriteName = btn_Selected;
                m_selectSprite.width = 136;
                m_selectSprite.height = 120;
                m_selectSprite.gameObject.transform.localPosition = new Vector3(18.2f, 29, 0);
                m_point.spriteName = point_Selected;
                m_point.width = 24;
                m_point.height = 24;
                m_selectSprite2.SetActive(true);
                m_selectSprite.gameObject.transform.localPosition = new Vector3(18.2f, 29, 0);
            }
            else
            {
                m_selectSprite.spriteName = btn_Unselected;
                m_selectSprite.width = 88;
                m_selectSprite.height = 88;
                m_selectSprite.gameObject.transform.localPosition = new Vector3(8.5f, 31.42f, 0);
                m_point.spriteName = point_Unslected;
                m_point.width = 14;
                m_point.height = 14;
                m_selectSprite2.SetActive(false);
            }
        }
    }
}
