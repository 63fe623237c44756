/*
 * A window where the player names and creates a dance group. On show it subscribes to the
 * "CreateDanceGroupRes" message and starts a coroutine that captures the camera image as the
 * backdrop and fills in the creation price. On hide it unsubscribes and destroys the captured
 * texture. The OK button checks the price currency, filters the entered name and sends the create
 * request behind a wait indicator. The response handler then either enters the dance group room or
 * shows a tip, and clears the indicator.
 */
using Common;
using Common.Messenger;
using ClientData;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public sealed class UI_CreateDanceRegimentWnd : UIWndBase
    {
        [SerializeField]
        private GameObject closeBtn;
        [SerializeField]
        private UITexture texBG;
        [SerializeField]
        private GameObject cancelBtn;
        [SerializeField]
        private GameObject okBtn;
        [SerializeField]
        private UIInput inPut;
        [SerializeField]
        private UILabel priceLbl;

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_create_dance_regiment;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(closeBtn).onClick = ClickCloseBtn;
            UIEventListener.Get(cancelBtn).onClick = ClickCancelBtn;
            UIEventListener.Get(okBtn).onClick = ClickOkBtn;
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
            // Removing the listener here balances the AddListener in OnShowWnd, so the response
            // handler is registered only while the window is shown.
            Messenger<GameMsg_S2C_DanceGroup_CreateRes>.RemoveListener("CreateDanceGroupRes", CreateDanceGroupRes);
            // Each show assigns a new backdrop texture, so the previous one is destroyed and the
            // reference cleared here.
            if (texBG.mainTexture != null)
            {
                UnityEngine.Object.Destroy(texBG.mainTexture);
                texBG.mainTexture = null;
            }
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            Messenger<GameMsg_S2C_DanceGroup_CreateRes>.AddListener("CreateDanceGroupRes", CreateDanceGroupRes);
            UICoroutine.uiCoroutine.StartCoroutine(ShowBlurEffect());
        }

        private System.Collections.IEnumerator ShowBlurEffect()
        {
            RapidBlurEffect.RenderStart();
            // WaitForEndOfFrame resumes after the frame has rendered, so the capture between
            // RapidBlurEffect.RenderStart and RenderEnd sees the finished frame.
            yield return new UnityEngine.WaitForEndOfFrame();
            texBG.mainTexture = CommonFunc.CaptureCamera(NGUITools.FindCameraForLayer(gameObject.layer),
                new Rect(0, 0, UnityEngine.Screen.width, UnityEngine.Screen.height));
            RapidBlurEffect.RenderEnd();
            // The raw f_Value string of the price config gets an "x" prefix, so "100" is shown as
            // "x100".
            string countLimit = string.Format("x{0}", CommonFunc.GetSundryConfigByType(SundryType.CreateDGPrice).f_Value);
            NGUtil.SetLblText(priceLbl, countLimit, false);
        }

        private void ClickCloseBtn(GameObject go)
        {
            Close();
        }

        private void ClickCancelBtn(GameObject go)
        {
            UIManager.HideUIWnd(UIID);
        }

        private void ClickOkBtn(GameObject go)
        {
            // The price is parsed from the same config the label shows. With no config item, the
            // currency check is skipped and creation goes on. If parsing fails, an error is logged
            // and creation stops. If CheckCurrencyEnoughAndTurnBuy returns false, creation also
            // stops.
            Item_t_sundry item = CommonFunc.GetSundryConfigByType(SundryType.CreateDGPrice);
            uint needSpend = 0;
            if (item != null)
            {
                if (uint.TryParse(item.f_Value, out needSpend))
                {
                    if (!CSingleton<ClientPlayer>.Singleton.CheckCurrencyEnoughAndTurnBuy((MallCurrencyType)item.f_CurrencyType, needSpend))
                    {
                        return;
                    }
                }
                else
                {
                    UnityEngine.Debug.LogError("string to int is error!!!");
                    return;
                }
            }
            string bfFilter = inPut.value;
            // aftFilter starts as a copy of the input and receives the emoji-filtered name by ref.
            string aftFilter = inPut.value;
            string sensitive = string.Empty;
            CommonFunc.FilterEmoji(bfFilter, ref aftFilter);
            // If nothing is left after filtering, for example when the input was empty, the player
            // is asked for a name.
            if (string.IsNullOrEmpty(aftFilter))
            {
                UIMessageMgr.ShowMessageTipsById("DanceGroup_CreateName");
                return;
            }
            // The check may rewrite aftFilter and reports the matched word in sensitive, which is
            // inserted into the tip.
            if (FilterSensitiveWords.IsContainSensitiveWords(ref aftFilter, out sensitive))
            {
                UIMessageMgr.ShowMessageTips(string.Format(Localization.Get("ContainSensitiveWords"), sensitive));
                return;
            }
            CSingleton<ClientDanceRegiment>.Singleton.CreateDanceGroup(aftFilter);
            // The wait indicator stays up until CreateDanceGroupRes clears it.
            UIMessageMgr.ShowMsgWait(true);

        }

        private void CreateDanceGroupRes(GameMsg_S2C_DanceGroup_CreateRes msg)
        {
            // Code 0 means success; any other code is used as a message tip id.
            if (msg.m_nMsgCode.Equals(0))
            {
                EnterDanceGroupRoom();
            }
            else
            {
                UIMessageMgr.ShowMessageTipsById(msg.m_nMsgCode.ToString());
            }
            // The wait indicator is cleared on both the success and the failure path.
            UIMessageMgr.ShowMsgWait(false);
        }

        private void EnterDanceGroupRoom()
        {

            Room.RoomParam enterParam = new Room.RoomParam();
            enterParam.m_StageName = ClientDanceRegiment.DanceGroupStageName;
            // The DanceGroup room model is entered with the stage name from ClientDanceRegiment
            // and a fixed stage ID.
            enterParam.m_StageID = 60001u;
            Common.AppInterface.RoomModule.EnterRoom(Room.eRoomModel.DanceGroup, enterParam);
        }
    }
}
