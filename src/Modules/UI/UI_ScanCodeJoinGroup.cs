/*
 * Shows a code image to scan for joining a group, with the image chosen by the requested type.
 * CreatWnd wraps the type in ScanCodeJoinGroupData and passes it as ExData. OnShowWnd reads the
 * type back and loads the image, and OnDestroy releases the image asset.
 */
using Common;
using ClientData;
using JallaRa.Network;
using UnityEngine;

namespace Modules.UI
{
    public class UI_ScanCodeJoinGroup : UIWndBase
    {
        [SerializeField]
        GameObject BtnClose;
        [SerializeField]
        UITexture code;

        MainImageAssetItem _assetItem;
        public static void CreatWnd(ScanCodeJoinGroupType type)
        {
              ScanCodeJoinGroupData _data = new ScanCodeJoinGroupData(type);
                UIManager.ShowUISync(UIFlag.ui_exclusive_customer_service, UIFlag.ui_scancode_joingroup, UIFlag.none, false, _data);
        }

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_scancode_joingroup;
        }

        public override void InitWndOnAwake()
        {
            UIEventListener.Get(BtnClose).onClick = BtnCloseOnClick;
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            ScanCodeJoinGroupType type = (wndData.ExData as ScanCodeJoinGroupData).m_type;
            string imgStr = "";
            // The qq and wx types map to image names with the same text, and any other type leaves
            // the name empty.
            switch (type)
            {
                case ScanCodeJoinGroupType.qq:
                    imgStr = "qq";
                    break;
                case ScanCodeJoinGroupType.wx:
                    imgStr = "wx";
                    break;
                default:
                    break;
            }
            _assetItem = new MainImageAssetItem("ExclusiveCustomerService/", imgStr); ;
            _assetItem.Load(() =>
            {
                code.mainTexture = _assetItem.TexObject;
            });
        }

        private void BtnCloseOnClick(GameObject go)
        {
            UIManager.HideUIWnd(UIID);
        }
        private void OnDestroy()
        {
            if (_assetItem != null)
            {
                _assetItem.Destroy();
            }
        }
    }

    /// <summary>
    /// Carries the group type through UIWndData.ExData. OnShowWnd reads it with an as cast, so any
    /// other ExData type yields null there.
    /// </summary>
    public class ScanCodeJoinGroupData
    {
        public ScanCodeJoinGroupType m_type;
        public ScanCodeJoinGroupData(ScanCodeJoinGroupType type)
        {
            m_type = type;
        }

    }
}
