/*
 * Lets the player fill an empty photo slot from the camera or the photo library. A broadcast cell
 * click records the slot index and, for an empty slot, shows the choice menu. Each choice hides
 * the menu and asks the SDK for storage permission. In the callback, PhotoCreatHelp builds an
 * image of m_photoSize named from the server ID, role ID and slot index. Handlers are added in
 * Awake and removed in OnDestroy so the message listener does not outlive the object.
 */
using Common;
using Common.Messenger;
using System;

using System.Collections;

using UnityEngine;

namespace Modules.UI
{
    /// <summary>
    /// Ui_addphoto面板  
    /// 用于添加照片  在无角色状态点击可见
    /// </summary>
    public class UI_AddPhoto : MonoBehaviour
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
        /// Size passed to SetSize for every photo this panel creates.
        /// </summary>
        private int m_photoSize = 512;
        /// <summary>
        /// Slot index of the most recently clicked cell; the permission callbacks read it later, so
        /// it must be set before a menu button is clicked.
        /// </summary>
        private uint m_index;

        private void Awake()
        {
            RegisterMessage();
        }
        //按钮事件与消息事件的注册
        private void RegisterMessage()
        {
            EventDelegate.Add(m_buttonClose.onClick, ButtonCloseClick);
            EventDelegate.Add(m_butonCamera.onClick, ButtonCameraClick);
            EventDelegate.Add(m_buttonPhotoLibrary.onClick, ButtonPhotoLibraryClick);
            Messenger<UI_Cell_PhotoNew>.AddListener("OnPhotoCellClick", OnPhotoCellClick);
        }

        private void RemoveMessage()
        {
            EventDelegate.Remove(m_buttonClose.onClick, ButtonCloseClick);
            EventDelegate.Remove(m_butonCamera.onClick, ButtonCameraClick);
            EventDelegate.Remove(m_buttonPhotoLibrary.onClick, ButtonPhotoLibraryClick);
            Messenger<UI_Cell_PhotoNew>.RemoveListener("OnPhotoCellClick", OnPhotoCellClick);
        }

        private void OnPhotoCellClick(UI_Cell_PhotoNew data)
        {
            if (data.GetState() == CellPhotoState.Null)
            {
                m_body.SetActive(true);
            }
            // Recorded even for a filled slot, where the menu stays hidden.
            m_index = data.Index;
        }

        private void ButtonCloseClick()
        {
            m_body.SetActive(false);
        }

        private void ButtonPhotoLibraryClick()
        {
            m_body.SetActive(false);
            //调用Sdk层检查是否有对应的权限
            DraritoSDKManager.Singleton.CheckPermissionToAndroid(GameConfig.Permissions.ReadExternalStorage, OpenPhotoLibrary);
        }

        private void OpenPhotoLibrary()
        {
            // The server ID string and a texture name derived from server ID, role ID and slot
            // index identify the saved image.
            PhotoCreatHelp.instance.SetIndex(m_index).SetSize(m_photoSize).SetAvartarFromPhotoLibrary(UI_PersonalInfoNewWnd.roleInfo.SereverID.ToString(),
            PhotoCreatHelp.GetTextureName(UI_PersonalInfoNewWnd.roleInfo.SereverID, UI_PersonalInfoNewWnd.roleInfo.RoleID, m_index));
        }

        private void ButtonCameraClick()
        {
            m_body.SetActive(false);
            //调用Sdk层检查是否有对应的权限
            DraritoSDKManager.Singleton.CheckPermissionToAndroid(GameConfig.Permissions.ReadExternalStorage, StartCamera);
        }
        private void StartCamera()
        {
            Debug.Log("dev----StartCamera");
            StartCoroutine(YieldShowCamera());
        }
        private IEnumerator YieldShowCamera()
        {
            yield return 1;//等待一帧是因为直接调用会闪退 不知是否其他问题导致
            PhotoCreatHelp.instance.SetIndex(m_index).SetSize(m_photoSize).SetAvartarFromCamera(UI_PersonalInfoNewWnd.roleInfo.SereverID.ToString(),
            PhotoCreatHelp.GetTextureName(UI_PersonalInfoNewWnd.roleInfo.SereverID, UI_PersonalInfoNewWnd.roleInfo.RoleID, m_index));
        }

        private void OnDestroy()
        {
            RemoveMessage();
        }
    }
}
