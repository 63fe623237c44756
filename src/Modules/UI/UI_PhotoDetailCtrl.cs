/*
 * Runs a popup for one photo slot: it shows the photo picked in the grid and lets the user replace
 * it from the camera or library, make it the head icon, delete it, or cancel. It listens for three
 * Messenger events (cell clicks, finished edits and close requests), which are added in Awake and
 * removed in OnDestroy. Each button acts on m_index, the slot of the last shown photo. Head icon,
 * delete and cancel hide m_body afterwards.
 */
using UnityEngine;
using System.Collections;
using JallaRa.Network.Utility;
using Common;
using JallaRa;
using ClientData;
using UIAnimation.Actions;

namespace Modules.UI
{
    class UI_PhotoDetailCtrl : MonoBehaviour
    {
        [SerializeField]
        GameObject m_body;
        [SerializeField]
        UITexture m_TextureIcon;
        [SerializeField]
        GameObject m_BtnCamera;
        [SerializeField]
        GameObject m_BtnPhotoLibrary;
        [SerializeField]
        GameObject m_BtnSetHeadIcon;
        [SerializeField]
        GameObject m_BtnDelete;
        [SerializeField]
        GameObject m_BtnCancel;
        [SerializeField]
        ActionRunner m_ActionRunner;

        /// <summary>
        /// Slot of the last photo shown. It keeps the previous value when a clicked cell's state is
        /// filtered out.
        /// </summary>
        uint m_index;
        /// <summary>
        /// Size passed to PhotoCreatHelp.SetSize for new photos.
        /// </summary>
        int m_photoSize = 512;

        void Awake()
        {
            RegisterMessage();
        }

        void RegisterMessage()
        {
            UIEventListener.Get(m_BtnCamera).onClick = CameraClick;
            UIEventListener.Get(m_BtnPhotoLibrary).onClick = PhotoLibraryClick;
            UIEventListener.Get(m_BtnSetHeadIcon).onClick = HeadIconClick;
            UIEventListener.Get(m_BtnDelete).onClick = DeleteClick;
            UIEventListener.Get(m_BtnCancel).onClick = CancelClick;
            Common.Messenger.Messenger<UI_Cell_PhotoNew>.AddListener("OnPhotoCellClick", OnPhotoCellClick);
            Common.Messenger.Messenger<Texture, uint>.AddListener("OnPhotoEditOver", OnPhotoEditOver);
            Common.Messenger.Messenger.AddListener("Str_OnPhotoDetailCtrlClose", OnCloseUI);
        }

        void RemoveMessage()
        {
            Common.Messenger.Messenger<UI_Cell_PhotoNew>.RemoveListener("OnPhotoCellClick", OnPhotoCellClick);
            Common.Messenger.Messenger<Texture, uint>.RemoveListener("OnPhotoEditOver", OnPhotoEditOver);
            Common.Messenger.Messenger.RemoveListener("Str_OnPhotoDetailCtrlClose", OnCloseUI);
        }

        void OnPhotoCellClick(UI_Cell_PhotoNew data)
        {
            CellPhotoState state = data.GetState();

            // Null, Face and Loading cells do not open the body or change m_index, but the action
            // runner runs in every case.
            if (state != CellPhotoState.Null && state != CellPhotoState.Face && state != CellPhotoState.Loading)
            {
                m_body.SetActive(true);
                m_TextureIcon.mainTexture = data.GetTexture().mainTexture;

                m_index = data.Index;
            }

            m_ActionRunner.Run();
        }

        void OnPhotoEditOver(Texture data, uint _index)
        {
            // The slot index is ignored, so the shown texture changes for any finished edit.
            m_TextureIcon.mainTexture = data;
        }

        void CameraClick(GameObject go)
        {
            // The first argument is the server id as text; the texture name is built from server
            // id, role id and slot.
            PhotoCreatHelp.instance
                .SetIndex(m_index)
                .SetSize(m_photoSize)
                .SetAvartarFromCamera(UI_PersonalInfoNewWnd.roleInfo.SereverID.ToString()
                , PhotoCreatHelp.GetTextureName(UI_PersonalInfoNewWnd.roleInfo.SereverID, UI_PersonalInfoNewWnd.roleInfo.RoleID, m_index));
        }

        void PhotoLibraryClick(GameObject go)
        {
            PhotoCreatHelp.instance
                .SetIndex(m_index)
                .SetSize(m_photoSize)
                .SetAvartarFromPhotoLibrary(UI_PersonalInfoNewWnd.roleInfo.SereverID.ToString()
                , PhotoCreatHelp.GetTextureName(UI_PersonalInfoNewWnd.roleInfo.SereverID, UI_PersonalInfoNewWnd.roleInfo.RoleID, m_index));
        }

        void HeadIconClick(GameObject go)
        {
            // Request body sent to the web server after the local update.
            Hashtable hash = new Hashtable();
            hash.Add("serverid", UI_PersonalInfoNewWnd.roleInfo.SereverID);
            hash.Add("playerid", UI_PersonalInfoNewWnd.roleInfo.RoleID);
            hash.Add("index", m_index);

            // The local cache lookups match the logged-in player's own RoleInfo, while the request
            // uses UI_PersonalInfoNewWnd.roleInfo.
            PhotoItem photoItem = PhotoLoadHelp.instance.list.Find(p =>
                                p.serverID == CSingleton<ClientPlayer>.Singleton.RoleInfo.SereverID
                            && p.playerID == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID
                            && p.index == m_index);

            if(photoItem != null)
            {
                PhotoItem headIcon = PhotoLoadHelp.instance.list.Find(p =>
                                p.serverID == CSingleton<ClientPlayer>.Singleton.RoleInfo.SereverID
                            && p.playerID == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID
                            && p.isHeadIcon == true);

                // The cached head icon entry takes this photo's texture and is broadcast as
                // OnHeadIconChange, and the head image quest action is reported.
                headIcon.texture = photoItem.texture;

                Common.Messenger.Messenger<PhotoItem>.Broadcast("OnHeadIconChange", headIcon);
                CSingleton<ClientTask>.Singleton.SendMsgGetQuestAction(EQuestAction.EQuestAction_ChangeHeadImage);
            }
            // Posted even when no cached photo was found; the empty callback ignores the reply.
            WebServer.instance.Post("photo", "setheadicon", hash, (www) =>
            {
            });

            m_body.SetActive(false);
        }

        void DeleteClick(GameObject go)
        {
            // Removes the photo from the load cache and from the role info.
            PhotoLoadHelp.instance.DeletePhotoItem(UI_PersonalInfoNewWnd.roleInfo.SereverID, UI_PersonalInfoNewWnd.roleInfo.RoleID, m_index, true);
            UI_PersonalInfoNewWnd.roleInfo.DeletePhoto(m_index);
            m_body.SetActive(false);
        }

        void CancelClick(GameObject go)
        {
            // Stops the action runner started by the cell click before hiding.
            m_ActionRunner.Stop();
            m_body.SetActive(false);
        }

        void OnDestroy()
        {
            RemoveMessage();
        }

        void OnCloseUI()
        {
            // go is not used by CancelClick, so null is passed.
            CancelClick(null);
        }
    }
}
