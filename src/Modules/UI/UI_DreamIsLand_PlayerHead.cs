/*
 * Head widget over a player on the dream island. It adds a state badge, a hand-holding invite and
 * a gift button to the dance-ball head. ShowState reads the badge from the state config and sets
 * isSpecial, ShowGetGift sets isShowTitle for special states, and RefreshPullHand stores isHand.
 * Together with isSelf, these flags decide whether the gift button shows. Invite sends a PullHands
 * request, and gift broadcasts OnClickDreamIslandStage with the role ID after checking that the
 * local player's riding or card animation allows it.
 */
using UnityEngine;
using Room;
using ClientData;
using System;

namespace Modules.UI
{

    public class UI_DreamIsLand_PlayerHead : UI_DanceBall_PlayerHead
    {
        [SerializeField]
        private UISprite spriteState;
        [SerializeField]
        private UILabel labelState;

        [SerializeField]
        private GameObject btnGift;
        [SerializeField]
        private GameObject giftChatInfo;
        [SerializeField]
        private UILabel labelChatInfo;

        private bool isSpecial = false;
        private bool isHand = false;
        private bool isShowTitle = false;

        protected override void OnAwake()
        {
            base.OnAwake();
            UIEventListener.Get(btnGift).onClick = OnClickGift;
        }

        protected override void OnClickInvite(GameObject go)
        {
            // Relies on the current room being a DreamIsLandRoom.
            DreamIsLandRoom room = Common.AppInterface.RoomModule.GetRoom() as DreamIsLandRoom;
            if (!room.CheckSelfCanAction())
            {
                return;
            }

            // The local player cannot send a new hand-holding invite while already holding hands.
            if (CSingleton<ClientDreamIsLand>.Singleton.RoleHand(CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID))
            {
                return;
            }

            // A target missing from RemotePlayers is taken as having left.
            if (!room.RemotePlayers.ContainsKey(roleID))
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("您邀请的玩家可能掉线了"));
                return;
            }
            CSingleton<ClientDreamIsLand>.Singleton.SendMsgDreamIslandInvitePlayer(JallaRa.EDreamIslandInviteType.EDreamIslandInviteType_PullHands, RoleID);
        }

        void OnClickGift(GameObject go)
        {
            RoomPlayer roomPlayer = Common.AppInterface.RoomModule.RoomPlayer;
            // On a vehicle, carrying a passenger or being one blocks the gift. Off a vehicle, a
            // card animation blocks it when it has a partner or its type is not Once.
            if (roomPlayer.player.IsRideVehicle){
                if (roomPlayer.player.HasPassenger){
                    UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("请先停止共同骑乘!"));
                    return;
                }
                if (roomPlayer.player.IsPassenger){
                    UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("请先停止共同骑乘!"));
                    return;
                }

            }else{
                if (Common.AppInterface.RoomModule.RoomPlayer.player.IsPlayingAnimCard 
                    && Common.AppInterface.RoomModule.RoomPlayer.player.HasCardPartner){
                    UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("ChangeRoomStatusFaildOnAction"));
                    return;
                }

                if (Common.AppInterface.RoomModule.RoomPlayer.player.IsPlayingAnimCard && 
                    Common.AppInterface.RoomModule.RoomPlayer.player.PlayingCard.AnimType != Dance.eCardAnimType.Once){
                    UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("ChangeRoomStatusFaildOnAction"));
                    return;
                }
            }
            Common.Messenger.Messenger<uint>.Broadcast("OnClickDreamIslandStage", RoleID);
        }

        public override void InitInfo(uint roleID)
        {
            base.InitInfo(roleID);
            if (isSelf)
            {
                btnInvite.SetActive(false);
                btnGift.SetActive(false);
            }
            // ShowState hides the gift button, so RefreshPullHand runs after it to show the button
            // again when the flags allow.
            ShowState(CSingleton<ClientDreamIsLand>.Singleton.RoleState(roleID));

            RefreshPullHand(isHand);
        }

        public void ShowInvite(bool show)
        {
            if (!isSelf)
            {
                btnInvite.SetActive(show && !isHand);
            }
        }

        public void RefreshPullHand(bool isHand)
        {
            this.isHand = isHand;
            // Example: a special state with the title showing, on another player who is not
            // holding hands, shows the button; turning off any one of these hides it.
            btnGift.SetActive(isSpecial && !isHand && !isSelf && isShowTitle);
        }

        public void ShowState(byte state)
        {
            btnGift.SetActive(false);
            giftChatInfo.SetActive(false);
            labelState.text = "";

            // State 0 means no state: the badge hides and the invite button sits at the origin,
            // while any other state raises the button 50 units.
            if (state == 0)
            {
                spriteState.gameObject.SetActive(false);
                btnInvite.transform.localPosition = Vector3.zero;
                return;
            }

            btnInvite.transform.localPosition = new Vector3(0f, 50f, 0f);
            spriteState.gameObject.SetActive(true);

            // The state byte indexes the config array directly.
            Item_t_partyisland_state cfgItem = Config_t_partyisland_state.Singleton.Array[state];
            spriteState.spriteName = cfgItem.f_StateIcon;
            labelState.text = cfgItem.f_StateName;
            isSpecial = cfgItem.f_IsSpecial == 1;

            RefreshBtnPos();
        }

        public void ShowGetGift(bool show, byte title)
        {
            // Only special states react; for other states isShowTitle keeps its old value.
            if (isSpecial)
            {
                isShowTitle = show;
                if (show)
                {
                    btnGift.SetActive(!isSelf);
                    giftChatInfo.SetActive(true);
                    
                    Item_t_partyisland_state_beg cfgItem = Config_t_partyisland_state_beg.Singleton.GetConfig(PartyislandStateBeg.BGift, title);
                    labelChatInfo.text = cfgItem.f_MsgText;
                }
                else
                {
                    btnGift.SetActive(false);
                    giftChatInfo.SetActive(false);
                }
                RefreshBtnPos();
            }
        }

        private void RefreshBtnPos()
        {
            // With the title showing on another player, the badge moves to x -66 and the label to
            // 0; otherwise they sit at -38 and 27.
            spriteState.transform.localPosition = isShowTitle && !isSelf ? new Vector3(-66f, 0f, 0f) : new Vector3(-38f, 0f, 0f);
            labelState.transform.localPosition = isShowTitle && !isSelf ? Vector3.zero : new Vector3(27f, 0f, 0f);
        }
    }
}
