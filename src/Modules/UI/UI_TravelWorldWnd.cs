/*
 * Shows the list of travel world scenes, one UI_Cell_WorldEntry per scene pay config record, once
 * the server has sent the scene pay data. OnShowWnd requests that data, and the entries are built
 * only when the reply message arrives. A ticket-use reply requests the data again, so the list is
 * rebuilt after each activation. The extra data passed on show is an index that scrolls the list
 * to that entry once it is built, and hiding the window releases the background and the entries'
 * icon assets.
 */
using ClientData;
using Common;
using UnityEngine;
using JallaRa.Network.Utility;
using System.Collections.Generic;
using Common.Messenger;

namespace Modules.UI
{
    public class UI_TravelWorldWnd : UIWndBase
    {
        [SerializeField] UITexture m_textureBackground = null;

        [SerializeField] GameObject m_btnClose = null;

        [SerializeField] UI_Cell_WorldEntry m_entry;
        [SerializeField] UIScrollView m_scroll = null;
        [SerializeField] UIGrid m_grid = null;

        [SerializeField] GameObject BtnHelp = null;
        private MainImageAssetItem m_imageAsset = null;

        List<UI_Cell_WorldEntry> entryList = new List<UI_Cell_WorldEntry>();
        protected override void SetWndFlag()
        {
            this.m_UIID = UIFlag.ui_travel_world;
        }

        public static void Create()
        {
            // Opens the window only when the travel world function is open; otherwise it shows the
            // unopened tip. Passing 0 as extra data gives an offset that causes no scrolling.
            if (CSingleton<ClientPlayer>.Singleton.isSystemOpen(ClientData.EFunctionSwitch.EFunctionSWitch_TravelWorld))
            {
                UIManager.ShowUISync(UIFlag.ui_travel_world, (object)0);
            }
            else
            {
                UIMessageMgr.ShowMessageTipsById("All_SystemUnopened");
            }
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();
            Messenger.AddListener("Str_GetScenePayRes", GetScenePayRes);
            Messenger.AddListener("Str_UseTicketRes", UseTicketCallBack);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger.RemoveListener("Str_GetScenePayRes", GetScenePayRes);
            Messenger.RemoveListener("Str_UseTicketRes", UseTicketCallBack);
        }

        public void GetScenePayRes()
        {
            // Shows a wait indicator while the entries are rebuilt.
            UIMessageMgr.ShowMsgWait(true, "");
            InitEntries();
            UIMessageMgr.ShowMsgWait(false, "");
        }

        public void UseTicketCallBack()
        {
            // After a ticket is used, the scene pay data is requested again, and its reply
            // triggers GetScenePayRes and a full rebuild.
            CSingleton<ClientWorld>.Singleton.SendMsg_GetScenePay();
        }

        protected override void Awake()
        {
            base.Awake();
            UIEventListener.Get(m_btnClose).onClick = (go) => { Close(); };
            UIEventListener.Get(BtnHelp).onClick = OnHelpClick;
            // The background texture loads asynchronously and is assigned in the callback once it
            // has loaded.
            m_imageAsset = new MainImageAssetItem("UI_BG/", "bg_travel_world");
            m_imageAsset.Load(() =>
            {
                m_textureBackground.mainTexture = m_imageAsset.TexObject;
            });
            SafeArea.AddComponent(transform.Find("UI_CommonCurrency/Panel_20/Anchor_TL"), ESafeArea.Left);
            SafeArea.AddComponent(transform.Find("UI_CommonCurrency/Panel_20/Anchor_TR"), ESafeArea.Right, new List<string> { "CurrencyRoot/Sprite_TopCurrencyBG" });
        }
        

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            // Without extra data, offsetIndex keeps its previous value.
            if (wndData.ExData != null)
            {
                offsetIndex = (int) wndData.ExData;
            }
            CSingleton<ClientWorld>.Singleton.SendMsg_GetScenePay();
            Messenger.Broadcast("Str_OpenTravelWorld");
        }

        /// <summary>
        /// One-based position of the entry to scroll to; values of 0 and 1 leave the scroll at the
        /// start.
        /// </summary>
        int offsetIndex;
        void InitEntries()
        {
            // Old entries are destroyed before the rebuild, so each reply replaces the entries
            // rather than adding to them.
            if (entryList.Count > 0)
            {
                m_grid.repositionNow = true;
                foreach (var e in entryList)
                {
                    UnityEngine.Object.Destroy(e.gameObject);
                    m_grid.Reposition();
                }
                entryList.Clear();
                m_grid.repositionNow = false;
            }

            // The template entry stays in the grid but hidden; each clone is switched on.
            m_entry.Show = false;

            var all = Config_t_scene_pay.Singleton.ConfigDict;
            foreach (var kv in Config_t_scene_pay.Singleton.ConfigDict)
            {
                // One entry is made per config record and named by its scene ID.
                var item = m_entry.Instantiate<UI_Cell_WorldEntry>(m_grid.transform);
                item.Show = true;
                item.name = kv.Value.f_SceneID.ToString();

                item.Reset(kv.Value, m_scroll, m_grid);
                entryList.Add(item);
            }
            m_grid.Reposition();

            // Each entry takes 420 units, so the panel moves left and its clip offset moves right
            // by the same amount. For example, offsetIndex 3 gives a position x of -840 and a clip
            // offset x of 840, which brings the third entry to the start.
            if (offsetIndex > 1)
            {
                m_scroll.transform.localPosition = new UnityEngine.Vector3((offsetIndex- 1) * -420, 0, 0);
                m_scroll.GetComponent<UIPanel>().clipOffset = new UnityEngine.Vector2((offsetIndex-1) * 420, 0);
            }
        }
        public override void OnHideWnd()
        {
            base.OnHideWnd();

            if (m_imageAsset != null)
            {
                m_imageAsset.Destroy();
                m_imageAsset = null;
            }

            m_textureBackground.mainTexture = null;

            // Each entry's icon texture and both icon assets are released. The entry objects stay
            // in entryList until the next rebuild.
            foreach (var e in entryList)
            {
                e.Icon.mainTexture = null;
                e.iconAsset.Destroy();
                e.iconAssetDark.Destroy();
            }
        }

        private void OnHelpClick(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_help,UIFlag.ui_help,UIFlag.none,false,HelpType.TravelWorld, UIFlag.none);
        }
    }
}
