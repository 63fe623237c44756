/*
 * Runs the dance group's badge change panel: an OnBadgeClick broadcast opens m_body, and each
 * button closes it and then picks a source for the badge. Camera and photo library requests go
 * through PhotoCreatHelp with a size of 128 and two strings: "Badge" plus the local player's
 * server id, and the current dance group id. The default choice broadcasts SetDefaultBadge
 * instead. Handlers are added in Awake and removed in OnDestroy.
 */
using ClientData;
using Common;
using Common.Messenger;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_ChangeBadge : MonoBehaviour
    {
        [SerializeField]
        private UIButton m_buttonClose;

        [SerializeField]
        private UIButton m_butonCamera;

        [SerializeField]
        private UIButton m_buttonPhotoLibrary;

        [SerializeField]
        private UIButton m_buttonPhotoDefault;

        [SerializeField]
        private GameObject m_body;

        /// <summary>
        /// Size passed to PhotoCreatHelp.SetSize for both the camera and the library request.
        /// </summary>
        private int m_badgeSize = 128;

        private void Awake()
        {
            RegisterMessage();
        }

        private void RegisterMessage()
        {
            EventDelegate.Add(m_buttonClose.onClick, ButtonCloseClick);
            EventDelegate.Add(m_butonCamera.onClick, ButtonCameraClick);
            EventDelegate.Add(m_buttonPhotoLibrary.onClick, ButtonPhotoLibraryClick);
            EventDelegate.Add(m_buttonPhotoDefault.onClick, ButtonPhotoDefaultClick);

            Messenger.AddListener("OnBadgeClick", OnBadgeClick);
        }

        private void RemoveMessage()
        {
            EventDelegate.Remove(m_buttonClose.onClick, ButtonCloseClick);
            EventDelegate.Remove(m_butonCamera.onClick, ButtonCameraClick);
            EventDelegate.Remove(m_buttonPhotoLibrary.onClick, ButtonPhotoLibraryClick);

            Messenger.RemoveListener("OnBadgeClick", OnBadgeClick);
        }


        private void OnBadgeClick()
        {
            m_body.SetActive(true);
        }

        private void ButtonCloseClick()
        {
            m_body.SetActive(false);
        }

        private void ButtonPhotoLibraryClick()
        {
            m_body.SetActive(false);
            // Needs a current dance group, because its id is part of the request.
            PhotoCreatHelp.instance.SetPhotoType(PhotoType.Badge).SetSize(m_badgeSize).SetAvartarFromPhotoLibrary(
                "Badge" + CSingleton<ClientPlayer>.Singleton.RoleInfo.SereverID.ToString(),
                CSingleton<ClientDanceRegiment>.Singleton.CurrDanceGroupInfo.BaseInfo.m_nID.ToString());
        }

        private void ButtonCameraClick()
        {
            m_body.SetActive(false);
            StartCoroutine(YieldShowCamera());
        }

        /// <summary>
        /// Yielding a plain value makes Unity resume on the next frame, so the camera request
        /// starts one frame after the panel is hidden.
        /// </summary>
        System.Collections.IEnumerator YieldShowCamera()
        {
            yield return 1;
            PhotoCreatHelp.instance.SetPhotoType(PhotoType.Badge).SetSize(m_badgeSize).SetAvartarFromCamera(
                "Badge" + CSingleton<ClientPlayer>.Singleton.RoleInfo.SereverID.ToString(),
                CSingleton<ClientDanceRegiment>.Singleton.CurrDanceGroupInfo.BaseInfo.m_nID.ToString());
        }

        private void ButtonPhotoDefaultClick()
        {
            m_body.SetActive(false);
            Messenger.Broadcast("SetDefaultBadge");
        }

        void OnDestroy()
        {
            RemoveMessage();
        }
    }
}
