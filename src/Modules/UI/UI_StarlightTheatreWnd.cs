/*
 * Main theatre window with two views that take turns: a theme list and the album list of one
 * theme. OpenThemes and OpenAlbums open it without or with a theme as ExData, and OnShowWnd picks
 * the view from that. On show it requests all album info, shows the player's character and loads
 * the background. On hide it undoes these steps and invokes StarlightTheatreEvent with false. The
 * close button steps back from albums to themes before it leaves the window.
 */
using System.Collections;
using System.Collections.Generic;
using Dance;
using Dance.MusicTool;
using Modules.UI;
using UnityEngine;
using Common;
using JallaRa.Network.Utility;
using ClientData;

namespace Modules.UI
{
    using JallaRa;

    public class UI_StarlightTheatreWnd : UI_AutoSortDepthWnd,ILittleRedPointable
    {
        private const string BackgroundImage = "bg_starlight_theatre1";

        [SerializeField]
        private GameObject m_buttonClose;
        [SerializeField]
        private UICharacterTextureCtrl m_CharacterCtrl;
        [SerializeField]
        private UITexture m_textureBackground;
        [SerializeField]
        private UI_StarlightTheatreThemesWidget m_themesWidget;
        [SerializeField]
        private UI_StarlightTheatreAlbumsWidget m_albumsWidget;
        [SerializeField]
        private GameObject BtnHelp;

        /// <summary>
        /// Background image loaded in OnShowWnd and kept so OnHideWnd can destroy it; null when
        /// nothing is loaded.
        /// </summary>
        private Common.MainImageAssetItem m_imageAsset;

        public static void OpenThemes()
        {
            UIManager.ShowUISync(UIFlag.ui_starlight_theatre);
        }

        /// <summary>
        /// The theme becomes ExData, so OnShowWnd opens straight on that theme's album list; the
        /// song window calls this when it returns from a song list.
        /// </summary>
        public static void OpenAlbums(Item_t_perform_theme theme)
        {
            UIManager.ShowUISync(UIFlag.ui_starlight_theatre, theme);
        }

        protected override UIFlag UIFlag
        {
            get
            {
                return UIFlag.ui_starlight_theatre;
            }
        }


        public override void InitWndOnStart()
        {
            base.InitWndOnStart();

            UIEventListener.Get(this.m_buttonClose).onClick = this.OnClickClose;
            UIEventListener.Get(this.BtnHelp).onClick = OnHelpClick;

            // Init SafeArea
            SafeArea.AddComponent(transform.Find("UI_CommonCurrency/Panel_20/Anchor_TR"),
                ESafeArea.Right,
                new List<string>()
                {
                    { "CurrencyRoot/Sprite_TopCurrencyBG" },
                });
            SafeArea.AddComponent(transform.Find("UI_CommonCurrency/Panel_20/Anchor_TL"),
                ESafeArea.Left);
            SafeArea.AddComponent(transform.Find("Panel_17/Theatres/Anchor_RightCenter"),
                ESafeArea.Right);
            SafeArea.AddComponent(transform.Find("Panel_17/Albums/Anchor_RightCenter"),
                ESafeArea.Right);
        }

        private void OnClickClose(GameObject go)
        {
            // Closing is layered: the album view goes back to themes, otherwise the window shown
            // before this one is opened, otherwise this window closes.
            if (this.m_albumsWidget.Show)
            {
                this.ShowThemes();
            }
            else if (this.PreUIID != UIFlag.none)
            {
                UIManager.ShowUISync(this.PreUIID, UIFlag.none, false, null, this.UIID);
            }
            else
            {
                this.Close();
            }
        }
        private void OnHelpClick(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_help, UIFlag.ui_help, UIFlag.none, false, HelpType.StarlightTheatre, UIFlag.none);
        }
        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            CSingleton<ClientStarlightTheatre>.Singleton.RequestAllAlbumsInfo();
            GameHelper.ShowSelfCharacter(this.m_CharacterCtrl);

            this.m_imageAsset = new Common.MainImageAssetItem("UI_BG/", UI_StarlightTheatreWnd.BackgroundImage);
            this.m_imageAsset.Load(() =>
            {
                this.m_textureBackground.mainTexture = this.m_imageAsset.TexObject;
            });
            
            // Any ExData that is not a theme, null included, falls back to the theme list.
            var theme = wndData.ExData as Item_t_perform_theme;
            if (theme != null)
            {
                ShowAlbums(theme);
            }
            else
            {
                ShowThemes();
            }
        }

        private void ShowThemes()
        {
            // The themes widget is reset every time the themes view is shown, not only on first
            // open.
            this.m_themesWidget.Reset();
            this.m_themesWidget.Show = true;
            this.m_albumsWidget.Show = false;
        }

        public void ShowAlbums(Item_t_perform_theme theme)
        {
            // The album widget is reset for the given theme before visibility switches, so the
            // theme it shows matches the argument.
            this.m_albumsWidget.Reset(theme);
            this.m_themesWidget.Show = false;
            this.m_albumsWidget.Show = true;
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();

            GameHelper.HideSelfCharacter(this.m_CharacterCtrl);

            // The null check covers a hide with no prior load; clearing the field lets the next
            // show create a fresh asset.
            if (this.m_imageAsset != null)
            {
                this.m_imageAsset.Destroy();
                this.m_imageAsset = null;
            }
            // The null-conditional invoke does nothing when no listener is registered.
            CSingleton<ClientStarlightTheatre>.Singleton.StarlightTheatreEvent?.Invoke(false);
        }

        /// <summary>
        /// This window's red points come only from the themes widget.
        /// </summary>
        IEnumerable<LittleRedPoint> ILittleRedPointable.GetLittleRedPoint() { return this.m_themesWidget.GetLittleRedPoint(); }
    }
}
