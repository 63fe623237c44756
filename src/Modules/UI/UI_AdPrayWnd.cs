/*
 * Shows a prompt to watch a video ad for a reward. It displays the ad's description, the reward
 * name and how many VIP ad skips remain. Create passes the AdDataInfo through the window data, and
 * OnShowWnd reads it back. Confirming plays the video through the SDK; a successful result sends
 * the reward request, and the window closes when the server's reward reply arrives.
 */
using UnityEngine;
using JallaRa;
using ClientData;

namespace Modules.UI
{
    public class UI_AdPrayWnd : UIWndBase
    {
        [SerializeField] UITextureEx m_TexBg;
        [SerializeField] GameObject m_BtnClose;
        [SerializeField] UILabel m_Contents;
        [SerializeField] GameObject m_BtnConfirm;
        [SerializeField] UICheckBox m_Check;
        [SerializeField] UILabel m_LblVipLeftTime;
        [SerializeField] UILabel m_LblReward;

        AdDataInfo m_AdDataInfo  = null;

        public static void Create(AdDataInfo adDataInfo)
        {
            UIManager.ShowUISync(UIFlag.ui_ad, UIFlag.ui_ad_pray, UIFlag.none,false,adDataInfo);
        }
        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_ad_pray;
        }
        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();

            UIEventListener.Get(m_BtnClose).onClick = OnClickClose;
            UIEventListener.Get(m_BtnConfirm).onClick = OnClickConfirm;
        }
        public override void RegisterMessage()
        {
            base.RegisterMessage();

            Common.Messenger.Messenger<GameMsg_S2C_GetActivityADRewardRes>.AddListener("Str_GetActivityADRewardRes",ADRewardRes);
        }
        public override void RemoveMessage()
        {
            base.RemoveMessage();

            Common.Messenger.Messenger<GameMsg_S2C_GetActivityADRewardRes>.RemoveListener("Str_GetActivityADRewardRes", ADRewardRes);
        }
        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            // Set from the window data on every show, so each opening reflects the AdDataInfo
            // given to Create.
            m_AdDataInfo = (AdDataInfo)wndData.ExData;

            m_TexBg.SetMainTexture("CommonTex/", "panel_bg_new");
            m_Contents.text = m_AdDataInfo.m_AdConfig.m_strDesc;
            m_Check.gameObject.SetActive(true);
            
            m_LblVipLeftTime.text = string.Format(Localization.Get("VIP特权免广告({0}次)"), m_AdDataInfo.m_nVIPLeft.ToString());
            m_LblReward.text = m_AdDataInfo.m_AdConfig.m_strName;
        }
        public override void OnHideWnd()
        {
            base.OnHideWnd();
        }

        private void OnClickClose(GameObject go)
        {
            Close();
        }
        private void OnClickConfirm(GameObject go)
        {
            UIMessageMgr.ShowMsgWait(true);
            // The ad type number is cast to EADType, and its enum name is passed to the SDK as the
            // ad identifier.
            DraritoSDKManager.Singleton.ShowVideoAds(((EADType)m_AdDataInfo.m_nType).ToString());
            DraritoSDKManager.Singleton.ListenAdVideoShow(result =>
            {
                if (result)
                {
                    // The VIP skip flag is true only when the checkbox is ticked and skips remain.
                    // With the box ticked but m_nVIPLeft at 0, the flag is false.
                    JallaRa.Network.Utility.CSingleton<ClientData.ClientActivity>.Singleton.SendGetActivityADReward(m_AdDataInfo.m_AdConfig.m_nID, m_Check.value && m_AdDataInfo.m_nVIPLeft>0, UI_AdWnd.m_Option);
                }
                // Clears the listener after the first result, so a later ad callback cannot send a
                // second request.
                DraritoSDKManager.Singleton.ListenAdVideoShow(null);
                UIMessageMgr.ShowMsgWait(false);
            });
        }

        private void ADRewardRes(GameMsg_S2C_GetActivityADRewardRes msg)
        {
            // Closes on any reward reply; the message contents are not checked.
            Close();
        }
    }
}
