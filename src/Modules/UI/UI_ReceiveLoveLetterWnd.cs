/*
 * Pages through the love letters held by the ClientCouple singleton, showing one at a time so the
 * player can accept or reject it. The Index property drives the window: setting it to a valid
 * position redraws through Reset. CurrentLetter reads the same list and yields null outside its
 * range. Accepting or rejecting sends the choice to the server unless the sender is blacklisted,
 * removes the letter locally, and then either closes or returns to the first remaining letter. The
 * window hides itself while a player info panel is open and reappears when that panel exits.
 */
using System;
using ClientData;
using Common;
using Common.Messenger;
using UnityEngine;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_ReceiveLoveLetterWnd : UI_LoveLetterWnd
    {
        [SerializeField]
        private UILabel m_content;

        [SerializeField]
        private UISprite m_btnLeftArrow;

        [SerializeField]
        private UISprite m_btnRightArrow;
        
        private int m_index;
        /// <summary>
        /// The setter ignores out-of-range values, so arrow clicks at either end do nothing. Any
        /// in-range assignment, even of the current value, triggers a redraw.
        /// </summary>
        private int Index
        {
            get { return m_index; }
            set
            {
                if (value >= 0
                    && value < CSingleton<ClientCouple>.Singleton.LoveLetters.Count)
                {
                    m_index = value;
                    Reset();
                }
            }
        }

        private ClientCouple.LoveLetter CurrentLetter
        {
            get
            {
                if (Index >= 0 && Index < CSingleton<ClientCouple>.Singleton.LoveLetters.Count)
                {
                    return CSingleton<ClientCouple>.Singleton.LoveLetters[Index];
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Must stay paired with RemoveMessage, which removes the same four handlers.
        /// </summary>
        public override void RegisterMessage()
        {
            base.RegisterMessage();
            Messenger.AddListener("EnterOtherPlayerInfo", OnEnterPlayerInfoHandle);
            Messenger.AddListener("EnterPlayerInfo", OnEnterPlayerInfoHandle);
            Messenger.AddListener("ExitOtherPlayerInfo", OnExitPlayerInfoHandle);
            Messenger.AddListener("ExitPlayerInfo", OnExitPlayerInfoHandle);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger.RemoveListener("EnterOtherPlayerInfo", OnEnterPlayerInfoHandle);
            Messenger.RemoveListener("EnterPlayerInfo", OnEnterPlayerInfoHandle);
            Messenger.RemoveListener("ExitOtherPlayerInfo", OnExitPlayerInfoHandle);
            Messenger.RemoveListener("ExitPlayerInfo", OnExitPlayerInfoHandle);
        }

        private void OnExitPlayerInfoHandle()
        {
            this.SetActiveByRoot(true);
        }

        private void OnEnterPlayerInfoHandle()
        {
            this.SetActiveByRoot(false);
        }

        public override void InitWndOnStart()
        {
            base.InitWndOnStart();
            UIEventListener.Get(m_btnLeftArrow.gameObject).onClick = OnClickLeftArrow;
            UIEventListener.Get(m_btnRightArrow.gameObject).onClick = OnClickRightArrow;
            UIEventListener.Get(m_labelFrom.cachedGameObject).onClick = OnClickFrom;
        }

        private void OnClickRightArrow(UnityEngine.GameObject go)
        {
            this.Index++;
        }

        private void OnClickLeftArrow(UnityEngine.GameObject go)
        {
            this.Index--;
        }

        /// <summary>
        /// Clicking the sender label opens that player's board, tagged with this window's flag. If
        /// the sender is blacklisted, the player instead gets a tip and the letter is rejected.
        /// </summary>
        private void OnClickFrom(GameObject go)
        {
            if (CSingleton<ClientFriend>.Singleton.IsInBlackList(CurrentLetter.SenderId))
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("该玩家在您的黑名单中"));
                this.ProcessLoveLetter(false);
                return;
            }
            if (CurrentLetter != null)
            {
                UI_Chat_PlayerBoardWnd.CreateUI(CurrentLetter.SenderId, UIFlag.ui_receive_love_letter);
            }
        }

        /// <summary>
        /// With no letters the window closes at once instead of showing. Otherwise it starts at the
        /// first letter.
        /// </summary>
        public override void OnShowWnd(UIWndData wndData)
        {
            if (CSingleton<ClientCouple>.Singleton.LoveLetters.Count > 0)
            {
                base.OnShowWnd(wndData);
                this.Index = 0;
            }
            else
            {
                this.CloseWindow();
            }
        }

        /// <summary>
        /// Arrow sprites turn white only when a neighbouring letter exists. With 3 letters at index
        /// 0, the left arrow is black and the right is white. If there is no letter at Index, the
        /// window closes.
        /// </summary>
        private void Reset()
        {
            var letter = CurrentLetter;
            if (letter != null)
            {
                this.Reset(letter.Style, letter.SenderName, letter.SexType);
                this.m_content.text = letter.Content;
                bool leftCan = Index > 0;
                bool rightCan = Index < CSingleton<ClientCouple>.Singleton.LoveLetters.Count - 1;
                this.m_btnLeftArrow.color = leftCan ? Color.white : Color.black;
                this.m_btnRightArrow.color = rightCan ? Color.white : Color.black;
            }
            else
            {
                this.CloseWindow();
            }
        }

        protected override void OnClickConfirm(GameObject go)
        {
            this.ProcessLoveLetter(true);
        }

        protected override void OnClickCancel(GameObject go)
        {
            this.ProcessLoveLetter(false);
        }

        /// <summary>
        /// A blacklisted sender forces a rejection and skips the server message, but the letter is
        /// still cleared locally.
        /// </summary>
        private void ProcessLoveLetter(bool accept)
        {
            if (CurrentLetter != null)
            {
                if (CSingleton<ClientFriend>.Singleton.IsInBlackList(CurrentLetter.SenderId))
                {
                    accept = false;
                    UIMessageMgr.ShowMessageTips(Localization.Get("该玩家在您的黑名单中"));
                }
                else
                {
                    Common.AppInterface.ClientHandle.SendMsg_Couple_ProcessLoveLetter(CurrentLetter.SenderId, accept, null);
                }
                CSingleton<ClientCouple>.Singleton.ClearLoveLetter(CurrentLetter);
            }

            // Accepting one letter clears every remaining letter and closes the window. Rejecting
            // moves back to index 0 if any letters remain, and closes otherwise.
            if (accept)
            {
                CSingleton<ClientCouple>.Singleton.ClearAllLoveLetters();
                this.CloseWindow();
            }
            else
            {
                if (CSingleton<ClientCouple>.Singleton.LoveLetters.Count > 0)
                {
                    this.Index = 0;
                }
                else
                {
                    this.CloseWindow();
                }
            }
        }

        protected override UIFlag UIFlag
        {
            get { return UIFlag.ui_receive_love_letter; }
        }
    }
}
