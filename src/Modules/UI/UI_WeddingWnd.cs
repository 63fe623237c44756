using System.Collections;
using System.Text;
using ClientData;
using Common;
using Common.Messenger;
using UnityEngine;

namespace Modules.UI
{
    public class UI_WeddingWnd : UIWndBase
    {
        [SerializeField]
        private GameObject btnSaHua;

        [SerializeField]
        private UILabel lblSaHua;

        [SerializeField]
        private GameObject btnYesIDo;

        [SerializeField]
        private UILabel lblYesIDo;

        [SerializeField]
        private GameObject xinLangYesIDo;

        [SerializeField]
        private GameObject xinNiangYesIDo;

        [SerializeField]
        private GameObject muShiDialogObj;

        [SerializeField]
        private UILabel lblMushiDialog;

        [SerializeField]
        private GameObject photoRoot;

        [SerializeField]
        private UITexture txPhoto;

        [SerializeField]
        private GameObject btnReturn;

        /// <summary>
        /// Seconds left on the SaHua countdown, lowered by one on each InvokeColdDownSaHua tick.
        /// </summary>
        private int sahuaCDTime;
        /// <summary>
        /// Time.time of the last accepted SaHua click; it starts at 0, so clicks are accepted only
        /// once Time.time passes 1 second.
        /// </summary>
        private float intervalTime;
        private int yesIDoCDTime;
        /// <summary>
        /// Shared by both countdown labels and emptied before each use.
        /// </summary>
        StringBuilder sb = new StringBuilder();
        /// <summary>
        /// Bubble chosen by the latest OnShowBtnYesIDo; ShowYesIDoDialog and HideYesIDoDialog read
        /// it when they run, not when they were scheduled.
        /// </summary>
        private GameObject showObj;

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(btnSaHua).onClick = OnClickBtnSaHua;
            UIEventListener.Get(btnYesIDo).onClick = OnClickBtnYesIDo;
            UIEventListener.Get(btnReturn).onClick = OnClickBtnReturn;

            SafeArea.AddComponent(this.transform.Find("Panel_20/Container"),
                ESafeArea.Left, null, false, ESafeAreaOffset.All);
        }

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_wedding;
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();
            // Each listener here has a matching RemoveListener in RemoveMessage with the same name
            // and type arguments; if they differ, a handler stays attached after the window is
            // closed.
            Messenger<int>.AddListener("OnShowWeddingBtnSaHua", OnShowBtnSaHua);
            Messenger<ClientData.Sex_Type, bool, Camera, Transform>.AddListener("OnShowWeddingBtnYesIDo", OnShowBtnYesIDo);
            Messenger<string, ClientData.Sex_Type, bool, Camera, Transform>.AddListener("OnShowMushiAskDialog", OnShowMuShiAskDialog);
            Messenger.AddListener("OnShowMushiEndDialog", OnShowMuShiEndDialog);
            Messenger<Camera>.AddListener("OnShowWeddingPhotoGraph", OnShowPhotoGraph);
            Messenger.AddListener("OnWeddingEnd", OnEndWedding);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger<int>.RemoveListener("OnShowWeddingBtnSaHua", OnShowBtnSaHua);
            Messenger<ClientData.Sex_Type, bool, Camera, Transform>.RemoveListener("OnShowWeddingBtnYesIDo", OnShowBtnYesIDo);
            Messenger<string, ClientData.Sex_Type, bool, Camera, Transform>.RemoveListener("OnShowMushiAskDialog", OnShowMuShiAskDialog); 
            Messenger.RemoveListener("OnShowMushiEndDialog", OnShowMuShiEndDialog);
            Messenger<Camera>.RemoveListener("OnShowWeddingPhotoGraph", OnShowPhotoGraph);
            Messenger.RemoveListener("OnWeddingEnd", OnEndWedding);
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            // Every ceremony widget starts hidden and is revealed only by its own message;
            // photoRoot is not reset here.
            btnReturn.SetActive(false);
            btnSaHua.SetActive(false);
            btnYesIDo.SetActive(false);
            muShiDialogObj.SetActive(false);
            xinLangYesIDo.SetActive(false);
            xinNiangYesIDo.SetActive(false);
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
            // The photo texture assigned in OnShowPhotoGraph is destroyed here, and the reference
            // is cleared so a repeated hide skips it.
            if (txPhoto.mainTexture != null)
            {
                GameObject.Destroy(txPhoto.mainTexture);
                txPhoto.mainTexture = null;
            }
        }

        private void OnShowBtnSaHua(int time)
        {
            // Values of 1 or less are ignored, because with time 1 the first tick, which runs at
            // once, would bring the count to 0 and hide the button. With time 5 the label shows 4,
            // 3, 2, 1 and the button hides on the fifth tick.
            if (time > 1)
            {
                // Cancelling first stops a repeated message from running two countdowns that would
                // each lower the count every second.
                CancelInvoke("InvokeColdDownSaHua");
                sahuaCDTime = time;
                btnSaHua.SetActive(true);

                InvokeRepeating("InvokeColdDownSaHua", 0, 1.0f);
            }
        }

        void InvokeColdDownSaHua()
        {
            sahuaCDTime--;
            if (sahuaCDTime <= 0)
            {
                CancelInvoke("InvokeColdDownSaHua");
                btnSaHua.SetActive(false);
            }
            else
            {
                sb.Remove(0, sb.Length);
                sb.Append(string.Format(Localization.Get("撒花（{0}）"), sahuaCDTime.ToString()));
                lblSaHua.text = sb.ToString();
            }
        }

        private void OnClickBtnSaHua(GameObject go)
        {
            // Allows at most one broadcast per second: with an accepted click at 3.0, a click at
            // 3.6 fails because 3.0 + 1 is not below 3.6.
            if (intervalTime + 1.0f < Time.time)
            {
                intervalTime = Time.time;
                Messenger.Broadcast("OnPlaySelfPlayerSaHua");
            }
        }

        private void OnShowBtnYesIDo(ClientData.Sex_Type sexType, bool isShowBtn, Camera targetCa, Transform targetTrans)
        {
            // MT_MALE picks xinLangYesIDo; any other sex picks xinNiangYesIDo.
            showObj = sexType == ClientData.Sex_Type.MT_MALE ? xinLangYesIDo : xinNiangYesIDo;
            UIFollow3DPosition follow = showObj.GetComponent<UIFollow3DPosition>();
            follow.targetCa = targetCa;
            follow.targetTrans = targetTrans;
            follow.offsetPos = new Vector3(0.3f, 0.05f, 0f);

            CancelInvoke("InvokeColdDownYesIDo");
            // Starting at 4, the ticks at 0, 1 and 2 seconds show 3, 2 and 1. The tick at 3
            // seconds reaches 0, hides the button and shows the bubble.
            yesIDoCDTime = 4;
            // The countdown runs whether or not the button is shown, so the bubble appears even
            // when isShowBtn is false.
            btnYesIDo.SetActive(isShowBtn);

            InvokeRepeating("InvokeColdDownYesIDo", 0, 1.0f);
        }

        private void InvokeColdDownYesIDo()
        {
            yesIDoCDTime--;
            if (yesIDoCDTime <= 0)
            {
                CancelInvoke("InvokeColdDownYesIDo");
                btnYesIDo.SetActive(false);
                ShowYesIDoDialog();
            }
            else
            {
                sb.Remove(0, sb.Length);
                sb.Append(string.Format(Localization.Get("我愿意（{0}）"), yesIDoCDTime.ToString()));
                lblYesIDo.text = sb.ToString();
            }
        }

        private void OnClickBtnYesIDo(GameObject go)
        {
            // Only the button hides; the countdown keeps running and still shows the bubble when
            // it reaches zero.
            btnYesIDo.SetActive(false);
        }

        private void ShowYesIDoDialog()
        {
            TweenScale tw = showObj.GetComponent<TweenScale>();
            // Setting value back to from before restarting makes a reused bubble replay its
            // scale-in from the start instead of appearing at full size.
            tw.value = tw.from;
            tw.ResetToBeginning();
            tw.PlayForward();
            showObj.SetActive(true);
            // The hide uses whatever showObj holds 1.5 seconds later.
            Invoke("HideYesIDoDialog", 1.5f);
        }

        private void HideYesIDoDialog()
        {
            showObj.SetActive(false);
        }

        private void OnShowMuShiAskDialog(string playerName, ClientData.Sex_Type sexType, bool isXinLang, Camera targetCa, Transform targetTrans)
        {
            UIFollow3DPosition follow = muShiDialogObj.GetComponent<UIFollow3DPosition>();
            follow.targetCa = targetCa;
            follow.targetTrans = targetTrans;
            follow.offsetPos = new Vector3(0, 0.9f, 0);

            TweenScale tw = muShiDialogObj.GetComponent<TweenScale>();
            tw.value = tw.from;
            tw.ResetToBeginning();
            tw.PlayForward();

            // isXinLang only picks the sentence key. Both keys fill {0} with
            // GetLoverColorName(playerName, sexType), and the [000000]...[-] wrappers are NGUI
            // colour tags.
            string dialogStr = isXinLang
                ? string.Format(Localization.Get("[000000]你愿意娶{0}吗？至死不渝。[-]"), MarryCommonDef.GetLoverColorName(playerName, sexType))
                : string.Format(Localization.Get("[000000]你愿意嫁{0}吗？至死不渝。[-]"), MarryCommonDef.GetLoverColorName(playerName, sexType));
            lblMushiDialog.text = dialogStr;
            muShiDialogObj.SetActive(true);
            Invoke("HideMushiDialog", 2.0f);
        }

        private void HideMushiDialog()
        {
            muShiDialogObj.SetActive(false);
        }

        private void OnShowMuShiEndDialog()
        {
            // The follow target from the last ask dialog is kept, because UIFollow3DPosition is
            // not updated here.
            TweenScale tw = muShiDialogObj.GetComponent<TweenScale>();
            tw.value = tw.from;
            tw.ResetToBeginning();
            tw.PlayForward();
            muShiDialogObj.SetActive(true);
            string dialogStr = Localization.Get("[000000]好，我以圣灵、圣父、圣子的名义宣布：新郎新娘结为夫妻。现在，新郎可以亲吻新娘了。[-]");
            lblMushiDialog.text = dialogStr;
            Invoke("HideMushiDialog", 2.0f);
        }

        private void OnShowPhotoGraph(Camera weddingCa)
        {
            // Captures the whole screen area as seen by weddingCa; OnHideWnd later destroys this
            // texture.
            txPhoto.mainTexture = CommonFunc.CaptureCamera(weddingCa, new Rect(0f, 0f, Screen.width, Screen.height));
            AudioManager.PlayAudio("photograph", eAudioChannel.Sound_UI, null);
            // The coroutine runs on UICoroutine.uiCoroutine, so it doesn't depend on this window's
            // GameObject staying active.
            UICoroutine.uiCoroutine.StartCoroutine(PlayTweener());
        }

        private IEnumerator PlayTweener()
        {
            // Waits half a second after the shutter sound before the photo animates in.
            yield return new WaitForSeconds(0.5f);
            UITweener[] tweeners = photoRoot.transform.GetComponentsInChildren<UITweener>();
            // Each tweener is reset and played forward so the photo animation restarts on every
            // capture.
            for (int i = 0; i < tweeners.Length; ++i)
            {
                tweeners[i].ResetToBeginning();
                tweeners[i].PlayForward();
            }
            photoRoot.SetActive(true);
        }

        private void OnEndWedding()
        {
            // Opens the share window for this window's UIID and then offers the way back.
            UI_CommonShareWnd.CreateUI(this.UIID, null, null, false, null, false, null);
            btnReturn.SetActive(true);
        }

        private void OnClickBtnReturn(GameObject go)
        {
            // Only broadcasts the request; this window does not close itself here.
            Messenger.Broadcast("WeddingReturnToRoom");
        }
    }
}
