/*
 * Shows one friend row in the travel world invite list: name, level, DG name, city, head photo and
 * frame, and an invite button. Each row listens for the invite message. When it arrives, the row
 * swaps the invite button for the invited mark if the friend's role ID is in the current scene's
 * invite list from ClientWorld. Inviting needs at least one invite ticket and sends the current
 * scene ID together with this row's role ID.
 */
using ClientData; using GameHelper = JallaRa.GameHelper;
using Common;
using Common.Messenger;
using UnityEngine;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_TravelWorld_Friend : MonoBehaviour
    {
        [SerializeField] UITexture Head;
        [SerializeField] UITexture Frame;
        [SerializeField] UILabel Name;
        [SerializeField] UILabel Level;
        [SerializeField] UILabel DG;
        [SerializeField] UILabel Pos;
        [SerializeField] Transform Invite;
        [SerializeField] Transform HasInvited;
        [SerializeField] UISprite Background;

        /// <summary>
        /// Role ID of the friend shown, set by ShowUI and used by both inviting and the invited
        /// check.
        /// </summary>
        uint usrId;
        static bool color = false;

        void Start()
        {
            UIEventListener.Get(Invite.gameObject).onClick = InviteHandler;
            // The listener is removed in OnDestroy, so a destroyed row no longer reacts to invite
            // messages.
            Messenger.AddListener("Str_TW_InviteUser", InviteUserAction);
        }

        private void OnDestroy()
        {
            Messenger.RemoveListener("Str_TW_InviteUser", InviteUserAction);
        }

        void InviteHandler(GameObject go)
        {
            // With no invite tickets, a tip is shown and no request is sent.
            if (UI_Invite_Wnd.Singleton.InviteTicketCount <= 0)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("您还没有邀请券"));
                return;
            }
            CSingleton<ClientWorld>.Singleton.SendMsg_InviteUser(Config_t_scene_pay.Singleton.CurSceneID, usrId);
        }

        MainImageAssetItem frameAsset;
        public void ShowUI(FriendInfo info, Color color)
        {
            if (info != null)
            {
                usrId = info.RoleID;
                Name.text = info.Name;
                Level.text = "lv." + info.Level;
                DG.text = info.DGName;  
                Pos.text = info.CityName;
                Background.color = color;
                // Releases the previous frame asset and effect first, so reusing the row for
                // another friend doesn't leave the old images or assets behind.
                ClearIcon();
                string framImageName = ItemCommonDef.GetPlayerFrameName(info.frameID);
                frameAsset = new MainImageAssetItem("ItemIcon/", framImageName);
                frameAsset.Load(() =>
                {
                    Frame.mainTexture = frameAsset.TexObject;
                });
                // The dynamic frame effect uses the value 554, the same value ClearIcon passes
                // when unloading it.
                GameHelper.LoadEffect_DynamicFrame(info.frameID, Frame, Head, new Vector3(0f, -1f, 0f), 554);
                PhotoLoadHelp.instance.LoadPhotoHeadItem(CSingleton<ClientPlayer>.Singleton.RoleInfo.SereverID, info.RoleID, info.Sex, (_data) =>
                {
                    Head.mainTexture = _data.texture;
                });
                // Sets the button state for the new friend right away instead of waiting for the
                // next invite message.
                InviteUserAction();
            }
            else
            {
                Debug.LogError("inviteInfo is null");
            }
        }

        void InviteUserAction()
        {
            if (IsInvited(this.usrId))
            {
                HasInvited.gameObject.SetActive(true);
                Invite.gameObject.SetActive(false);
            }
            else
            {
                HasInvited.gameObject.SetActive(false);
                Invite.gameObject.SetActive(true);
            }
        }

        bool IsInvited(uint roleId)
        {
            var paySceneDic = CSingleton<ClientWorld>.Singleton.PaySceneDic;
            // A scene with no entry in PaySceneDic counts as having no invited roles, so the
            // invite button shows.
            if (paySceneDic.ContainsKey(Config_t_scene_pay.Singleton.CurSceneID))
            {
                var sceneID = Config_t_scene_pay.Singleton.CurSceneID;
                return paySceneDic[sceneID].inviteRoleList.Contains(roleId);
            }
            return false;
        }


        public void ClearIcon()
        {
            if (null != Head)
            {
                Head.mainTexture = null;
            }
            if (null != Frame)
            {
                Frame.mainTexture = null;
            }
            if (frameAsset != null)
            {
                frameAsset.Destroy();
                frameAsset = null;
            }
            GameHelper.UnLoadEffect_DynamicFrame(554);
        }
    }
}
