/*
 * Shows the bound account's ID and user name, read from JSON passed in the window data. The
 * background texture loads when the window is shown and is released when it is hidden.
 */
using UnityEngine;
using JallaRa.Network.Utility;
using JallaRa;
using ClientData;
using Common;
using Common.Messenger;
using SimpleJSON;

namespace Modules.UI
{
    public class UI_BindInfoWnd : UIWndBase
    {
        [SerializeField]
        UITexture m_TxBg;

        [SerializeField]
        GameObject m_BtnClose;

        [SerializeField]
        UILabel m_UIdLabel;
        [SerializeField]
        UILabel m_NameLabel;

        ImageAssetItem m_AssetBg;

        protected override void SetWndFlag()
        {
            this.m_UIID = UIFlag.ui_bindinfo;
        }

        public override void InitWndOnAwake()
        {
            UIEventListener.Get(m_BtnClose).onClick = this.OnClickClose;
        }

        private void OnClickClose(GameObject go)
        {
            this.Close();
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            if (m_AssetBg == null)
            {
                m_AssetBg = new ImageAssetItem("CommonTex/", "panel_bg_new");
                m_AssetBg.Load(() => {
                    this.m_TxBg.mainTexture = m_AssetBg.TexObject;
                });
            }

            // Reads the "UId" and "UserName" keys; without extra data, the labels keep their
            // previous text.
            if (wndData != null && wndData.ExData != null)
            {
                var json = wndData.ExData as JSONNode;
                m_UIdLabel.text = (string)json["UId"];
                m_NameLabel.text = (string)json["UserName"];
            }
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();

            if (m_AssetBg != null)
            {
                m_AssetBg.Destroy();
                m_AssetBg = null;
            }

            // Drops the reference to the destroyed texture.
            this.m_TxBg.mainTexture = null;
        }
    }
}
