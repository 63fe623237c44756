/*
 * Shows one family head-frame reward as a list cell: its frame icon, the total kinship it needs,
 * and one of three states. UI_FamilyHelp creates the cell and calls Show with the family's highest
 * kinship value. It calls RefreshActiveState again when a head-frame response arrives. The cell's
 * button hands the frame ID back to that window, which sends the request. Show must run first,
 * because clicks and refreshes read the config and helpWnd it stores.
 */
using UnityEngine;
using JallaRa.Network.Utility;
using ClientData;
using Modules;

namespace Modules.UI
{
    public class UI_Cell_FamilyHelp : MonoBehaviour
    {
        [SerializeField] private UITexture txIcon;
        [SerializeField] private GameObject noActivated;
        [SerializeField] private GameObject activated;
        [SerializeField] private UILabel lblKinship;
        [SerializeField] private GameObject btnActive;
        private Common.MainImageAssetItem iconAsset;
        private UI_FamilyHelp helpWnd;
        private Item_t_family_head_frame config;

        void Awake()
        {
            UIEventListener.Get(btnActive).onClick = OnClickBtnActive;
        }

        public void Show(uint maxValue, Item_t_family_head_frame config, UI_FamilyHelp wnd)
        {
            helpWnd = wnd;
            this.config = config;
            gameObject.SetActive(true);
            RefreshActiveState(maxValue);
            string iconName = ItemCommonDef.GetPlayerFrameName(config.f_Head_Frame);
            iconAsset = new Common.MainImageAssetItem("ItemIcon/", iconName);
            iconAsset.Load(() =>
            {
                txIcon.mainTexture = iconAsset.TexObject;
            });
            lblKinship.text = config.f_Total_Kinship.ToString();
        }

        void OnDestroy()
        {
            if (iconAsset != null)
            {
                // The icon asset is released only if Show ever loaded one.
                iconAsset.Destroy();
                iconAsset = null;
                txIcon.mainTexture = null;
            }
        }

        private void OnClickBtnActive(GameObject go)
        {
            helpWnd.ActiveHeadFrame(config.f_Head_Frame);
        }

        public void RefreshActiveState(uint maxValue)
        {
            // True once the family's highest kinship reaches this frame's requirement; e.g.
            // maxValue 500 against f_Total_Kinship 300 gives true, and 200 gives false.
            bool noActivedKinship = maxValue >= config.f_Total_Kinship;
            bool have = CSingleton<ClientItem>.Singleton.GetItemAllCount(config.f_Head_Frame) != 0;
            // Owning any copy of the frame item takes priority: only the activated marker shows.
            // Without the item, the button shows when the kinship requirement is met and the
            // locked marker shows otherwise, so exactly one of the three objects is visible.
            activated.SetActive(have);
            noActivated.SetActive(!have && !noActivedKinship);
            btnActive.SetActive(!have && noActivedKinship);
            // The icon stays tinted black until the frame item is owned.
            txIcon.color = have ? Color.white : Color.black;
        }
    }

}
