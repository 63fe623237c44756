/*
 * Confirmation dialog for dissolving the dance group: close and cancel only hide it, while OK
 * sends the dismiss request through ClientDanceRegiment.
 */
using UnityEngine;
using Common;
using JallaRa.Network;
using JallaRa.Network.Utility;
using ClientData;

namespace Modules.UI
{
    public class Ctrl_DissolveDG : MonoBehaviour
    {
        [SerializeField]
        private GameObject closeBtn;

        [SerializeField]
        private GameObject cancelBtn;

        [SerializeField]
        private GameObject okBtn;

        private void Awake()
        {
            UIEventListener.Get(closeBtn).onClick = ClickCloseBtn;
            UIEventListener.Get(cancelBtn).onClick = ClickCancelBtn;
            UIEventListener.Get(okBtn).onClick = ClickOkBtn;
        }

        private void ClickCloseBtn(GameObject go)
        {
            this.gameObject.SetActive(false);
        }

        private void ClickCancelBtn(GameObject go)
        {
            this.gameObject.SetActive(false);
        }

        private void ClickOkBtn(GameObject go)
        {
            // The dialog stays open after sending, and nothing here handles the response.
            CSingleton<ClientDanceRegiment>.Singleton.SendMsgDanceGroupDismiss();
        }
    }
}
