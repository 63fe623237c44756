/*
 * Window for the meet feature. It switches between its hand-match, auto-match, task-result and
 * settings panels according to the current meet state held in the ClientCouple singleton.
 * Messenger listeners are added in RegisterMessage and the same set is removed in RemoveMessage,
 * so every handler added needs a matching removal. Most server-response handlers first clear the
 * wait indicator, then either rebuild the panels when the code is 0 or show a tip keyed by the
 * code. Three background textures are loaded on show and destroyed on hide.
 */
using ClientData;
using Common;
using Common.Messenger;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_ComeAcrossWnd : UIWndBase
    {
        [SerializeField] GameObject closeBtn = null;
        [SerializeField] UITexture commonBGTex = null;
        [SerializeField] UITexture heartBGTex = null;
        [SerializeField] UITexture roleBGTex = null;
        [SerializeField] HeadNodeCtrl headNodeCtrl = null;
        [SerializeField] SetNodeCtrl setNodeCtrl = null;
        [SerializeField] HandComeAcrossCtrl handCtrl = null;
        [SerializeField] AutoComeAcrossCtrl autoCtrl = null;
        [SerializeField] ResultNodeCtrl resultCtrl = null;
        /// <summary>
        /// Handles for the three background textures. ShowBG creates them when they are null, and
        /// OnHideWnd destroys them and clears their textures, so each show loads them again.
        /// </summary>
        private MainImageAssetItem assetCommon = null;
        private MainImageAssetItem assetHeart = null;
        private MainImageAssetItem assetRole = null;
        /// <summary>
        /// Only replaced when the incoming wndData carries ExData. An earlier value therefore
        /// survives a show without ExData and still drives the isEnterMeetRoom check.
        /// </summary>
        private ComeAcrossWndExtend currExtend = null;

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_come_across;
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();

            // Each event name and handler here must match its RemoveListener call exactly,
            // including the spellings "CacelMatchRes" and "RefresMeetUIStatus", or the handler
            // stays subscribed after removal.
            Messenger<uint>.AddListener("ShowComeAcrossTaskInfo", ShowTaskInfo);
            Messenger<bool>.AddListener("RefreshComeAcrossOverTaskStatus", RefreshOverTaskNodeStatus);
            Messenger<uint>.AddListener("MeetChangeStateRes", MeetChangeStateRes);
            Messenger<uint>.AddListener("MeetMatchRes", MeetMatchRes);
            Messenger.AddListener("SyncMeetInfo", SyncMeetInfo);
            Messenger.AddListener("RefreshMeetTaskInfo", RefreshTaskInfo);
            Messenger.AddListener("EndCurrMeet", EndCurrMeet);
            Messenger<uint>.AddListener("MeetGiveUpRes", GiveUpMeetRes);
            Messenger<uint>.AddListener("MeetChangeSexRes", ChangeSexRes);
            Messenger.AddListener("EnterRoomJumpOverLobby", EnterRoom);
            Messenger<EQuickEnterRoomRes>.AddListener(ClientRoom.str_CallbackQuickEnterRoomFail, OnQuickEnterRoomFail);
            Messenger<GameMsg_S2C_Meet_LikeRes>.AddListener("MeetLikeRes", MeetLikeRes);
            Messenger.AddListener("MeetNotifyBeLiked", RefreshBeLiked);
            Messenger<GameMsg_S2C_Meet_NotifyMeetRes>.AddListener("NotifyMeetRes", RefreshMeetRes);
            Messenger<uint>.AddListener("CacelMatchRes", CancelMatchRes);
            Messenger.AddListener("RefresMeetUIStatus", RefreshUIStatus);
            Messenger.AddListener("ShowMeetSetEntry", ShowMeetSetEntry);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();

            Messenger<uint>.RemoveListener("ShowComeAcrossTaskInfo", ShowTaskInfo);
            Messenger<bool>.RemoveListener("RefreshComeAcrossOverTaskStatus", RefreshOverTaskNodeStatus);
            Messenger<uint>.RemoveListener("MeetChangeStateRes", MeetChangeStateRes);
            Messenger<uint>.RemoveListener("MeetMatchRes", MeetMatchRes);
            Messenger.RemoveListener("SyncMeetInfo", SyncMeetInfo);
            Messenger.RemoveListener("RefreshMeetTaskInfo", RefreshTaskInfo);
            Messenger.RemoveListener("EndCurrMeet", EndCurrMeet);
            Messenger<uint>.RemoveListener("MeetGiveUpRes", GiveUpMeetRes);
            Messenger<uint>.RemoveListener("MeetChangeSexRes", ChangeSexRes);
            Messenger.RemoveListener("EnterRoomJumpOverLobby", EnterRoom);
            Messenger<EQuickEnterRoomRes>.RemoveListener(ClientRoom.str_CallbackQuickEnterRoomFail, OnQuickEnterRoomFail);
            Messenger<GameMsg_S2C_Meet_LikeRes>.RemoveListener("MeetLikeRes", MeetLikeRes);
            Messenger.RemoveListener("MeetNotifyBeLiked", RefreshBeLiked);
            Messenger<GameMsg_S2C_Meet_NotifyMeetRes>.RemoveListener("NotifyMeetRes", RefreshMeetRes);
            Messenger<uint>.RemoveListener("CacelMatchRes", CancelMatchRes);
            Messenger.RemoveListener("RefresMeetUIStatus", RefreshUIStatus);
            Messenger.RemoveListener("ShowMeetSetEntry", ShowMeetSetEntry);
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();

            UIEventListener.Get(closeBtn).onClick = OnClickCloseBtn;
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();

            // Each handle is destroyed and nulled so ShowBG builds a new one next time, and the
            // texture reference is dropped along with it.
            if (assetCommon != null)
            {
                assetCommon.Destroy();
                assetCommon = null;
                commonBGTex.mainTexture = null;
            }
            if (assetHeart != null)
            {
                assetHeart.Destroy();
                assetHeart = null;
                heartBGTex.mainTexture = null;
            }
            if (assetRole != null)
            {
                assetRole.Destroy();
                assetRole = null;
                roleBGTex.mainTexture = null;
            }

            headNodeCtrl.Hide();
            setNodeCtrl.Hide();
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            // ExData of any other type makes the as-cast yield null, which skips the room-entry
            // step below.
            if (wndData != null && wndData.ExData != null)
            {
                currExtend = wndData.ExData as ComeAcrossWndExtend;
            }

            ShowBG();
            RefreshUIStatus();

            // Room entry starts only after the backgrounds and panels have been set up for the
            // current state.
            if (currExtend != null && currExtend.isEnterMeetRoom)
            {
                EnterRoom();
            }
        }

        private void ShowBG()
        {
            if (assetCommon == null)
            {
                assetCommon = new MainImageAssetItem("UI_BG/", "come_across_bg_1", true);
            }
            if (assetHeart == null)
            {
                assetHeart = new MainImageAssetItem("UI_BG/", "come_across_bg_2", true);
            }
            if (assetRole == null)
            {
                assetRole = new MainImageAssetItem("UI_BG/", "come_across_bg_3", true);
            }

            // Textures are assigned in callbacks, so the backgrounds may stay blank until each
            // load finishes.
            assetCommon.Load(() =>
            {
                commonBGTex.mainTexture = assetCommon.TexObject;
            });
            assetHeart.Load(() =>
            {
                heartBGTex.mainTexture = assetHeart.TexObject;
            });
            assetRole.Load(() =>
            {
                roleBGTex.mainTexture = assetRole.TexObject;
            });
        }

        private void RefreshUIStatus()
        {
            // Every refresh starts from the head shown and the other four panels hidden, then the
            // switch reveals at most one. A state not listed leaves only the head visible.
            headNodeCtrl.Show();

            resultCtrl.Hide();
            handCtrl.Hide();
            autoCtrl.Hide();
            setNodeCtrl.Hide();

            switch (CSingleton<ClientData.ClientCouple>.Singleton.CurrMeetInfo.m_nState)
            {
                // Init, Meeting and InCD all show the hand panel. The auto panel appears only
                // through RefreshHandComeAcrossStatus(true).
                case EMeetState.EMeetState_Init:
                case EMeetState.EMeetState_Meeting:
                case EMeetState.EMeetState_InCD:
                    handCtrl.RefreshUI();
                    break;

                // Executing shows the task whose id is the current meet's QuestId, while Selecting
                // shows the finished-task view.
                case EMeetState.EMeetState_Executing:
                    resultCtrl.ShowTaskInfo(CSingleton<ClientData.ClientCouple>.Singleton.CurrMeetInfo.QuestId);
                    break;

                case EMeetState.EMeetState_Selecting:
                    resultCtrl.ShowOverTaskInfo();
                    break;
            }
        }

        private void ShowMeetSetEntry()
        {
            setNodeCtrl.Show(this);
        }

        private void OnClickCloseBtn(GameObject go)
        {
            Close();
        }

        /// <summary>
        /// true hides the hand panel and shows the auto panel. false rebuilds the hand panel and
        /// hides auto.
        /// </summary>
        public void RefreshHandComeAcrossStatus(bool isAuto)
        {
            if (isAuto)
            {
                handCtrl.Hide();
                autoCtrl.Show();
            }
            else
            {
                handCtrl.RefreshUI();
                autoCtrl.Hide();
            }
        }

        /// <summary>
        /// Hides the hand, settings and auto panels but leaves the head panel as it was.
        /// </summary>
        private void ShowTaskInfo(uint taskId)
        {
            resultCtrl.ShowTaskInfo(taskId);
            handCtrl.Hide();
            setNodeCtrl.Hide();
            autoCtrl.Hide();
        }

        private void RefreshOverTaskNodeStatus(bool active)
        {
            // Hides settings and shows the finished-task view.
            setNodeCtrl.Hide();
            resultCtrl.ShowOverTaskInfo();
        }

        /// <summary>
        /// Response handlers treat code 0 as success. Any other code is turned into a tip id by
        /// ToString, so code 12 shows the tip with id "12".
        /// </summary>
        private void MeetChangeStateRes(uint code)
        {
            UIMessageMgr.ShowMsgWait(false);

            if (code == 0)
            {
                // On success only the settings toggles are refreshed, not the other panels.
                setNodeCtrl.RefreshToggleState();
            }
            else
            {
                UIMessageMgr.ShowMessageTipsById(code.ToString());
            }
        }

        private void MeetMatchRes(uint code)
        {
            UIMessageMgr.ShowMsgWait(false);

            if (code == 0)
            {
                RefreshUIStatus();
            }
            else
            {
                UIMessageMgr.ShowMessageTipsById(code.ToString());
            }
        }

        private void SyncMeetInfo()
        {
            UIMessageMgr.ShowMsgWait(false);
            // Rebuilds every panel from the meet state currently held by ClientCouple.
            RefreshUIStatus();
        }

        private void RefreshTaskInfo()
        {
            RefreshUIStatus();
        }

        private void EndCurrMeet()
        {
            RefreshUIStatus();
        }

        private void GiveUpMeetRes(uint code)
        {
            UIMessageMgr.ShowMsgWait(false);

            if (code == 0)
            {
                RefreshUIStatus();
            }
            else
            {
                UIMessageMgr.ShowMessageTipsById(code.ToString());
            }
        }

        /// <summary>
        /// Success changes nothing on screen. Only a failure is reported.
        /// </summary>
        private void ChangeSexRes(uint code)
        {
            UIMessageMgr.ShowMsgWait(false);

            if (code != 0)
            {
                UIMessageMgr.ShowMessageTipsById(code.ToString());
            }
        }

        /// <summary>
        /// Reached from OnShowWnd and from the "EnterRoomJumpOverLobby" event. The wait indicator
        /// stays up until a handler such as OnQuickEnterRoomFail clears it.
        /// </summary>
        private void EnterRoom()
        {
            UIMessageMgr.ShowMsgWait(true);

            // Lobby entry for the Meet room type is sent before the quick-enter request.
            CSingleton<ClientRoom>.Singleton.SendMsgEnterLobby(CreateRoomType.Meet);
            CSingleton<ClientRoom>.Singleton.SendMsgQuickEnterRoom();
        }

        private void OnQuickEnterRoomFail(EQuickEnterRoomRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            // The enum value's name is used as the localization key for the message box text.
            UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.ToString()), null, null);
        }

        private void MeetLikeRes(GameMsg_S2C_Meet_LikeRes res)
        {
            UIMessageMgr.ShowMsgWait(false);

            if (res.m_nMsgCode != 0)
            {
                UIMessageMgr.ShowMessageTipsById(res.m_nMsgCode.ToString());
            }
        }

        private void RefreshBeLiked()
        {
            resultCtrl.RefreshBeLikedTips();
        }

        private void RefreshMeetRes(GameMsg_S2C_Meet_NotifyMeetRes res)
        {
            UIMessageMgr.ShowMsgWait(false);

            // A result of EMeetRes_None shows a tip and closes at once, without opening the result
            // window.
            if (res.m_nRes == EMeetRes.EMeetRes_None)
            {
                UIMessageMgr.ShowMessageTipsById("EMeetRes_None");
                Close();
                return;
            }

            UI_ComeAcrossResWnd.Create(res.m_nRes);

            // Invoke finds the method by its name string, so renaming Close would silently stop
            // the delayed close. The window stays open for 0.5 seconds while the result window
            // appears.
            Invoke("Close", 0.5f);
        }

        /// <summary>
        /// Same pattern as the other responses: a successful cancel rebuilds the panels from the
        /// current state.
        /// </summary>
        private void CancelMatchRes(uint code)
        {
            UIMessageMgr.ShowMsgWait(false);

            if (code == 0)
            {
                RefreshUIStatus();
            }
            else
            {
                UIMessageMgr.ShowMessageTipsById(code.ToString());
            }
        }
    }
}
