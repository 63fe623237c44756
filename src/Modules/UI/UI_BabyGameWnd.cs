/*
 * Hosts the baby mini game: it opens only when at least one baby exists, loads a background, and
 * wires the begin, close and rewards-preview buttons. ResetWnd, run on each show and after a
 * successful game, chooses between the begin button and a finished tip from
 * ClientBaby.GameFinished and re-initialises m_game with this window as its handler. When the game
 * reports success, the game id goes to ClientBaby, and a reply code of 0 resets the window and
 * shows the reward list.
 */
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;
using ClientData;
using Common;
using System.Collections.Generic;

namespace Modules.UI
{
    public class UI_BabyGameWnd : UI_AutoSortDepthWnd, UI_SevenPieceGame.IHandler
    {
        [SerializeField]
        GameObject m_buttonClose;
        [SerializeField]
        UITexture m_textureBg;
        [SerializeField]
        UI_SevenPieceGame m_game;
        [SerializeField]
        GameObject m_buttonBeginGame;
        [SerializeField]
        GameObject m_btnRewardsPreview;
        [SerializeField]
        GameObject m_tipGameFinished;

        MainImageAssetItem m_imageAsset;

        protected override UIFlag UIFlag
        {
            get
            {
                return UIFlag.ui_baby_game;
            }
        }

        public static void Create()
        {
            // With no babies the window is not opened and a tip is shown instead.
            if(CSingleton<ClientBaby>.Singleton.Babies.Count == 0)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("您还没有宝宝，请使用婴儿床孕育"));
                return;
            }
            UIManager.ShowUISync(UIFlag.ui_baby_house, UIFlag.ui_baby_game);
        }

        public override void InitWndOnStart()
        {
            base.InitWndOnStart();

            UIEventListener.Get(m_buttonClose).onClick = OnClickClose;
            UIEventListener.Get(m_buttonBeginGame).onClick = OnClickBeginGame;
            UIEventListener.Get(m_btnRewardsPreview).onClick = OnClickRewardsPreview;

            // The background texture is assigned in the load callback, once the image asset has
            // loaded.
            m_imageAsset = new MainImageAssetItem("Baby", "bgBabyGame");
            m_imageAsset.Load(() =>
            {
                m_textureBg.mainTexture = m_imageAsset.TexObject;
            });

            SafeArea.AddComponent(transform.Find("UI_CommonCurrency/Panel_20/Anchor_TL"), ESafeArea.Left);
        }

        void OnClickRewardsPreview(GameObject go)
        {
            UI_BabyRewardsPreviewWnd.Create();
        }

        void OnClickBeginGame(GameObject go)
        {
            m_game.BeginGame();
            // The begin button hides once a game starts; ResetWnd shows it again unless ClientBaby
            // reports the game finished.
            m_buttonBeginGame.SetActive(false);
        }

        void OnClickClose(GameObject go)
        {
            Close();
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            ResetWnd();
        }

        public void ResetWnd()
        {
            var isFinished = CSingleton<ClientBaby>.Singleton.GameFinished;
            m_buttonBeginGame.SetActive(!isFinished);
            m_tipGameFinished.SetActive(isFinished);
            m_game.Init(this);
            m_game.Reset();
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();

            if (m_imageAsset != null)
            {
                m_imageAsset.Destroy();
                m_imageAsset = null;
            }
        }

        /// <summary>
        /// A code of 0 resets the window before opening the reward window with the returned items;
        /// any other code is shown as the localized text for that code.
        /// </summary>
        void OnGameSucceedSeverRet(uint msgcode, List<RewardItemElem> rewards)
        {
            if (msgcode == 0)
            {
                ResetWnd();
                UIManager.ShowUISync(UIFlag.ui_item_reward, data: rewards);
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msgcode.ToString()));
            }
        }

        /// <summary>
        /// Explicit interface member, reachable only through an IHandler reference such as the one
        /// given to m_game.Init; it sends the game id to ClientBaby with OnGameSucceedSeverRet as
        /// the reply handler.
        /// </summary>
        void UI_SevenPieceGame.IHandler.OnGameSucceed()
        {
            ClientBaby.Singleton.OnGameFinished(m_game.GameID, OnGameSucceedSeverRet);
        }
    }
}
