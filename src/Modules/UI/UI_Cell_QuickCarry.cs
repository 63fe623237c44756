/*
 * Shows one spirit in the quick carry list with its icon, a name coloured by quality, its stars
 * and a tag for each skill type that WhetherHasFullSkill reports. A leading spirit gets a Reset
 * button and any other spirit gets a Carry button; either click passes the spirit's ID to the
 * quick carry window. The loaded icon is released on each new Show and when the cell is destroyed.
 */
using ClientData;
using Common;
using UnityEngine;

namespace Modules.UI
{
    public class UI_Cell_QuickCarry : MonoBehaviour
    {
        [SerializeField] private UILabel lblName;
        [SerializeField] private UITexture txIcon;
        [SerializeField] private GameObject btnCarry;
        [SerializeField] private GameObject btnReset;

        [SerializeField] private UIGrid tagGrid;
        [SerializeField] private GameObject[] tagArray;
        [SerializeField] private GameObject[] starArray;

        private MainImageAssetItem iconAsset;

        /// <summary>
        /// Only the ID and the window are kept from Show, because the click handlers need nothing
        /// else.
        /// </summary>
        private string spiritID;
        private UI_SpiritQuickCarryWnd quickWnd;

        void Awake()
        {
            UIEventListener.Get(btnCarry).onClick = OnClickBtnCarry;
            UIEventListener.Get(btnReset).onClick = OnClickBtnReset;
        }

        public void Show(ClientSpiritData spirit, UI_SpiritQuickCarryWnd wnd)
        {
            spiritID = spirit.SingleID;
            quickWnd = wnd;
            ClearIcon();
            lblName.text = spirit.SpiritName;
            SpiritCommonDef.SetSpiritNameColor(lblName, spirit.Quality);
            iconAsset = new MainImageAssetItem("ItemIcon/", spirit.Config.f_SpiritResources, true);
            iconAsset.Load(() =>
            {
                txIcon.mainTexture = iconAsset.TexObject;
            });

            if (spirit.CurrentState == eSpiritState.Leading)
            {
                btnCarry.SetActive(false);
                btnReset.SetActive(true);
            }
            else
            {
                btnCarry.SetActive(true);
                btnReset.SetActive(false);
            }

            int starLevel = (int)spirit.StarLevel;
            for (int i = 0; i < starArray.Length; i++)
            {
                // This is the same test as i < starLevel; star level 2 lights slots 0 and 1.
                if (i <= starLevel - 1)
                {
                    starArray[i].SetActive(true);
                }
                else
                {
                    starArray[i].SetActive(false);
                }
            }

            for (eSpiritSkillType i = eSpiritSkillType.Zoarium; i <= eSpiritSkillType.Vitality; ++i)
            {
                if (spirit.WhetherHasFullSkill(i))
                {
                    // Each skill type maps to the tag slot one below its enum value, for every
                    // type from Zoarium through Vitality.
                    tagArray[(int)i - 1].SetActive(true);
                }
                else
                {
                    tagArray[(int)i - 1].SetActive(false);
                }
            }
            // Repositioning packs the active tags together so that hidden ones leave no gaps.
            tagGrid.Reposition();
        }

        void OnDestroy()
        {
            // Destroying the cell releases the icon asset, because no Hide method exists to do so.
            ClearIcon();
        }

        private void ClearIcon()
        {
            if (iconAsset != null)
            {
                txIcon.mainTexture = null;
                iconAsset.Destroy();
                iconAsset = null;
            }
        }

        private void OnClickBtnCarry(GameObject go)
        {
            quickWnd.SpiritCarry(spiritID);
        }

        private void OnClickBtnReset(GameObject go)
        {
            quickWnd.SpiritReset(spiritID);
        }
    }

}
