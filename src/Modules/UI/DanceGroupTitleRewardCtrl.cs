/*
 * Displays a title reward icon loaded from the item icon assets and opens the item's info window
 * when clicked. A scene icon stays hidden once the player has clicked it, which is recorded in the
 * client settings. A click on a scene icon also opens the dance group base window on its reward
 * tab. The loaded asset is released when the object is destroyed.
 */
using UnityEngine;

using Common;

using ClientData;
using JallaRa;
using JallaRa.Network.Utility;
using Common.Messenger;

namespace Modules.UI
{
    public class DanceGroupTitleRewardCtrl : MonoBehaviour
    {
        [SerializeField]
        private DanceGroupTitleRewardType rewardType;
        [SerializeField]
        private UITexture tex;
        [SerializeField]
        private string titleIconName;
        [SerializeField]
        private uint id;

        private MainImageAssetItem titleRewardItem;

        private void Awake()
        {
            UIEventListener.Get(tex.cachedGameObject).onClick = OnClickTexBtn;
        }

        private void Start()
        {
            ShowTitleScroll();
        }

        private void OnDestroy()
        {
            if (null != titleRewardItem)
            {
                // The texture reference is cleared together with releasing the asset.
                titleRewardItem.Destroy();
                titleRewardItem = null;
                tex.mainTexture = null;
            }
        }
        
        private void ShowTitleScroll()
        {
            tex.cachedGameObject.SetActive(true);

            // A scene icon that was already clicked stays hidden, but its texture is still loaded.
            if (rewardType == DanceGroupTitleRewardType.SceneUI && CSingleton<ClientSetting>.Singleton.IsClickDanceGroupTitleIcon())
            {
                tex.cachedGameObject.SetActive(false);
            }

            // The asset is created and loaded only once, and the texture is assigned when loading
            // finishes.
            if (null == titleRewardItem)
            {
                titleRewardItem = new MainImageAssetItem("ItemIcon/", titleIconName, true, false);
                titleRewardItem.Load(() => {
                    tex.mainTexture = titleRewardItem.TexObject;
                });
            }
        }

        private void OnClickTexBtn(GameObject go)
        {
            ClientItemData iteminfo = ClientItemData.CreateItem(id);
            // A scene icon click opens the reward tab, records the click so that later
            // ShowTitleScroll calls keep the icon hidden, and hides this object. The item info
            // window opens for every reward type.
            if (rewardType == DanceGroupTitleRewardType.SceneUI)
            {
                DanceGroupBaseWndExtend dgbwEx = new DanceGroupBaseWndExtend();
                dgbwEx.tagIndex = (int)UI_DGBaseWnd.RightToggleIndex.Reward;
                UIManager.ShowUISync(UIFlag.ui_dance_regiment, UIFlag.ui_dance_base, UIFlag.none, false, dgbwEx, UIFlag.none);
                CSingleton<ClientSetting>.Singleton.SetIsClickDanceGroupTitleIcon(true);
                gameObject.SetActive(false);
            }
            UIManager.ShowUISync(UIFlag.ui_item_info, UIFlag.none, iteminfo, UIFlag.none);
        }
    }
}
