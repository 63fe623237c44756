/*
 * Shows one decomposable item in the quick-resolve grid and toggles its selection. ShowUI replaces
 * the icon asset, name, remaining-time text and check mark for the given item. A click flips the
 * item's IsSelect and broadcasts UI_QuickResolve.Str_ResetResolveRewardUI so the window recounts
 * its totals. ShowUI, HideUI and OnDestroy each destroy the current icon asset.
 */
using ClientData;
using Common;
using Common.Messenger;
using UnityEngine;

namespace Modules.UI
{
    public class UI_QuickResolveItem : MonoBehaviour
    {
        [SerializeField] private UITexture Icon;
        [SerializeField] private UILabel Name;
        [SerializeField] private UILabel Type;
        [SerializeField] private Transform CheckedMark;
        private ClientItemData itemData;
        private MainImageAssetItem asset;
        private bool isUpdateDate;

        private void Awake()
        {
            UIEventListener.Get(gameObject).onClick = OnClickSelf;
            // The check mark stays shown until ShowUI sets it from the item's IsSelect.
            CheckedMark.gameObject.SetActive(true);
        }

        private void OnClickSelf(GameObject go)
        {
            itemData.IsSelect = !itemData.IsSelect;
            CheckedMark.gameObject.SetActive(itemData.IsSelect);
            Messenger.Broadcast(UI_QuickResolve.Str_ResetResolveRewardUI);
        }

        public void ShowUI(ClientItemData data)
        {
            gameObject.SetActive(true);
            itemData = data;
            // Cells are reused for different items, so the previous icon asset is destroyed before
            // the next one loads.
            CleanIcon();
            asset = new MainImageAssetItem("ItemIcon/", itemData.ConfigData.f_IconName, true, false);
            asset.Load(delegate { Icon.mainTexture = asset.TexObject; });

            Name.text = itemData.ConfigData.f_Name;
            Type.text = BagWndData_Def.GetStringOfLeftTime(itemData.MatureTimestamp, ref isUpdateDate);
            CheckedMark.gameObject.SetActive(itemData.IsSelect);
        }

        public void HideUI()
        {
            CleanIcon();
            gameObject.SetActive(false);
        }

        private void OnDestroy()
        {
            CleanIcon();
        }

        private void CleanIcon()
        {
            if (asset != null)
            {
                asset.Destroy();
            }
            asset = null;
            Icon.mainTexture = null;
        }
    }
}
