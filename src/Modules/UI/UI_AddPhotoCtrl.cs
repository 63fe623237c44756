/*
 * Shows a two-choice panel for filling a photo slot, either from the camera or from the photo
 * library. The "OnPhotoCellClick" message carries the clicked cell. An empty cell opens the panel,
 * and every click stores the cell's index in m_index. Each button hides the panel and asks
 * DraritoSDKManager for an Android permission. The permission callback passes the stored index, a
 * size of 512 and a texture name built from the role's server ID, role ID and index to
 * PhotoCreatHelp. Listeners added in Awake are removed in OnDestroy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Common.Messenger;
using Common;
using ClientData;
using JallaRa.Network.Utility;

namespace Modules.UI
{


    // 选择拍照还是从相册添加
    public class UI_AddPhotoCtrl : MonoBehaviour
    {
        [SerializeField]
        private UIButton m_buttonClose;
        [SerializeField]
        private UIButton m_butonCamera;
        [SerializeField]
        private UIButton m_buttonPhotoLibrary;
        [SerializeField]
        private GameObject m_body;

        /// <summary>
        /// Size handed to PhotoCreatHelp through SetSize for both the camera path and the library
        /// path.
        /// </summary>
        private int m_photoSize = 512;

        /// <summary>
        /// Slot index from the last clicked cell, read later when the permission callback fires, so
        /// it must be set before either button is used.
        /// </summary>
        private uint m_index;
        void Awake()
        {
            RegisterMessage();
        }

        private void RegisterMessage()
        {

            EventDelegate.Add(m_buttonClose.onClick, ButtonCloseClick);
            EventDelegate.Add(m_butonCamera.onClick, ButtonCameraClick);
            EventDelegate.Add(m_buttonPhotoLibrary.onClick, ButtonPhotoLibraryClick);

            // Cells report clicks through the global messenger rather than a direct reference, so
            // this listener has to be removed in OnDestroy.
            Messenger<UI_Cell_PhotoNew>.AddListener("OnPhotoCellClick", OnPhotoCellClick);
        }

        private void RemoveMessage()
        {
            EventDelegate.Remove(m_buttonClose.onClick, ButtonCloseClick);
            EventDelegate.Remove(m_butonCamera.onClick, ButtonCameraClick);
            EventDelegate.Remove(m_buttonPhotoLibrary.onClick, ButtonPhotoLibraryClick);
            Messenger<UI_Cell_PhotoNew>.RemoveListener("OnPhotoCellClick", OnPhotoCellClick);
        }

        void OnPhotoCellClick(UI_Cell_PhotoNew data)
        {
            // Only a cell in the Null state opens the chooser; clicking a filled cell leaves the
            // panel hidden.
            if (data.GetState() == CellPhotoState.Null)
            {
                m_body.SetActive(true);
            }


            // The index is recorded even when the panel stays closed, so a later button press
            // targets the most recently clicked cell.
            m_index = data.Index;
        }
        void ButtonCloseClick()
        {
            m_body.SetActive(false);

        }
        void ButtonPhotoLibraryClick()
        {

            m_body.SetActive(false);

            // OpenPhotoLibrary runs as the callback of the permission check rather than being
            // called directly.
            DraritoSDKManager.Singleton.CheckPermissionToAndroid(GameConfig.Permissions.Camera, OpenPhotoLibrary);

        }
        void OpenPhotoLibrary()
        {

            PhotoCreatHelp.instance.SetIndex(m_index).SetSize(m_photoSize).SetAvartarFromPhotoLibrary(UI_PersonalInfoNewWnd.roleInfo.SereverID.ToString(), PhotoCreatHelp.GetTextureName(UI_PersonalInfoNewWnd.roleInfo.SereverID, UI_PersonalInfoNewWnd.roleInfo.RoleID, m_index));
        }
        void ButtonCameraClick()
        {
            m_body.SetActive(false);
            DraritoSDKManager.Singleton.CheckPermissionToAndroid(GameConfig.Permissions.Camera, StartCamera);

        }


        void StartCamera()
        {
            Debug.Log("dev----StartCamera");
            // The camera call is deferred through a coroutine instead of being made inside the
            // permission callback.
            StartCoroutine(YieldShowCamera());

        }
        IEnumerator YieldShowCamera()
        {
            // Yielding a plain value makes Unity resume the coroutine on the next frame.
            yield return 1;
            PhotoCreatHelp.instance.SetIndex(m_index).SetSize(m_photoSize).SetAvartarFromCamera(UI_PersonalInfoNewWnd.roleInfo.SereverID.ToString(), PhotoCreatHelp.GetTextureName(UI_PersonalInfoNewWnd.roleInfo.SereverID, UI_PersonalInfoNewWnd.roleInfo.RoleID, m_index));
        }

        /// <summary>
        /// Unhooks the button delegates and the messenger listener, so a destroyed panel no longer
        /// receives "OnPhotoCellClick".
        /// </summary>
        private void OnDestroy()
        {
            RemoveMessage();
        }
    }

}
