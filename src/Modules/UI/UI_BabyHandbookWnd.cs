/*
 * Shows the baby handbook: on each show it loads an album background, binds the back button, adds
 * one item per entry of ClientBaby's handbook dictionary into a table, then lays the table out.
 * Hiding releases the background asset and clears the texture.
 */
using UnityEngine;
using Common;
using JallaRa;
using JallaRa.Network.Utility;
using ClientData;

namespace Modules.UI
{
    public class UI_BabyHandbookWnd : UIWndBase
    {
        [SerializeField]
        GameObject m_backBtn;
        [SerializeField]
        UITexture m_bg;
        [SerializeField]
        GameObject m_prefab;
        [SerializeField]
        UITable m_table;

        MainImageAssetItem m_assetImage;

        public static void Create()
        {
            UIManager.ShowUISync(UIFlag.ui_baby_house, UIFlag.ui_baby_handbook);
        }
        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_baby_handbook;
        }

        public override void InitWndOnStart()
        {
            base.InitWndOnStart();
            SafeArea.AddComponent(transform.Find("UI_CommonCurrency/Panel_15/Anchor_TL"), ESafeArea.Left);
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            m_assetImage = new MainImageAssetItem("Baby/", "albumBg");
            m_assetImage.Load(() => {
                m_bg.mainTexture = m_assetImage.TexObject;
            });

            UIEventListener.Get(m_backBtn).onClick = delegate (GameObject go)
            {
                Close();
            };

            var table = m_table.gameObject;

            // Each entry's key is the item id and its value is cast to EBabyHandbookState;
            // OnItemClickCallback is passed as the click handler.
            foreach(var item in CSingleton<ClientBaby>.Singleton.handbookDic)
            {
                var obj = NGUITools.AddChild(table, m_prefab);
                var ctrl = obj.GetComponent<UI_Baby_HandbookItem>();
                ctrl.Init(item.Key, (EBabyHandbookState)item.Value, OnItemClickCallback);
            }

            // Reposition runs after all children are added, so the table lays them out together.
            m_table.Reposition();
        }

        void OnItemClickCallback(uint itemId)
        {
        }
        public override void OnHideWnd()
        {
            base.OnHideWnd();
            if (m_assetImage != null)
            {
                m_assetImage.Destroy();
                m_assetImage = null;
                // The texture is cleared along with the asset, so the widget holds no texture from
                // the destroyed asset.
                m_bg.mainTexture = null;
            }
        }
    }
}
