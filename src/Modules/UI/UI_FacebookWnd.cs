/*
 * Runs the Facebook window, which has close, share and like buttons and a background texture
 * loaded on show and released on hide. A successful SDK share sends the reward request to the
 * server and sets the local shared-today flag. The server's reply shows a tip. Whether the shared
 * panel or the not-shared panel with its reward list is visible comes from the shared-today flag,
 * read when the window is ready and again on each "OnFacebookSharedTodayHandle" message.
 */
using System.Collections.Generic;
using Common;
using UnityEngine;
using ClientData;
using UnityEngine.UI;
using JallaRa;
using JallaRa.Network.Utility;
using UnityEngine.EventSystems;
using JallaRa.Network;
using Common.Messenger;

namespace Modules.UI
{
    public sealed class UI_FacebookWnd : UIWndBase
    {
        [SerializeField] 
        UIButton m_BtnCloseShare;

        [SerializeField] 
        UIButton m_BtnShare;

        [SerializeField] 
        UIButton m_BtnLike;
        
        [SerializeField]
        GameObject m_GoShared;

        [SerializeField]
        GameObject m_GoNotShared;

        [SerializeField]
        UI_CurrencyItem[] m_CurrencyItems;

        [SerializeField]
        UITexture m_Texture;

        MainImageAssetItem imageAssetNormalItem;

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_facebook;
        }

        public override void InitWndOnAwake()
        {
            EventDelegate.Add(m_BtnCloseShare.onClick, MainCloseClick);
            EventDelegate.Add(m_BtnShare.onClick, ShareClick);
            EventDelegate.Add(m_BtnLike.onClick, LikeClick);
            // The response handler is registered once on awake and shows the same tip for any
            // response it gets.
            Common.AppInterface.ClientHandle.GetFacebookShareRewardRes(OnGetFacebookShareRewardRes);
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            // The null check stops a second load while the item exists. OnHideWnd nulls it, so
            // each new showing loads the texture again. The texture is assigned only when the load
            // callback runs.
            if (imageAssetNormalItem == null)
            {
                imageAssetNormalItem = new MainImageAssetItem("UI_BG/", "facebookshare");
                imageAssetNormalItem.Load(() => {
                    this.m_Texture.mainTexture = imageAssetNormalItem.TexObject;
                });

            }
        }

        public override void OnReadShow()
        {
            base.OnReadShow();
            // Reading the flag on each ready keeps the panels current even if no message came
            // while the window was hidden.
            ShowRewards(CSingleton<ClientFacebook>.Singleton.GetIsSharedToday());
        }

        void MainCloseClick()
        {
            UIManager.HideUIWnd(UIID);
        }

        public override void RegisterMessage()
        {
            Messenger<bool>.AddListener("OnFacebookSharedTodayHandle", OnFacebookSharedTodyChange);
        }

        public override void RemoveMessage()
        {
            Messenger<bool>.RemoveListener("OnFacebookSharedTodayHandle", OnFacebookSharedTodyChange);
        }

        void LikeClick()
        {
            DraritoSDKManager.Singleton.OpenURL(PackageConfig.Singleton.GetPackageInfo().facebookPage);
        }

        void ShareClick()
        {
            DraritoSDKManager.Singleton.share(GameConfig.ShareType.Facebook, PackageConfig.Singleton.GetPackageInfo().facebookShareImage, sharedSuceess);
        }

        void sharedSuceess()
        {
            Common.AppInterface.ClientHandle.SendMsg_Activity_GetFacebookShareReward();
            // The local flag is set as soon as the request is sent, before any server reply
            // arrives.
            CSingleton<ClientFacebook>.Singleton.SetIsSharedToday(true);
        }

        private void InitCallback()
        {

        }

        void OnGetFacebookShareRewardRes(GameMsg_S2C_GetFacebookShareRewardRes res)
        {
            UIMessageMgr.ShowMessageTips(global::Localization.Get("分享成功，分享奖励已发放！"));
        }
        void OnFacebookSharedTodyChange(bool _data)
        {
            ShowRewards(_data);
        }

        void ShowRewards(bool _data)
        {
            if (_data)
            {
                m_GoShared.SetActive(true);
                m_GoNotShared.SetActive(false);
            }
            else
            {
                m_GoShared.SetActive(false);
                m_GoNotShared.SetActive(true);

                // Rewards go into m_CurrencyItems by index, so the array must hold at least as
                // many items as the config lists. For example, three rewards fill items 0 to 2,
                // and any further items keep whatever they showed before.
                List<GameHelper.RewardItem> configs = GameHelper.ParseRewards(Config_t_facebook.Singleton.GetConfig(1).f_RewardID);
                for (int i =0; i < configs.Count; i++)
                {
                    m_CurrencyItems[i].Show(configs[i]);
                }
            }
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
            if (imageAssetNormalItem != null)
            {
                imageAssetNormalItem.Destroy();
                imageAssetNormalItem = null;
            }

            // Dropping the texture reference after the asset item is destroyed leaves the widget
            // with no texture until the next load.
            this.m_Texture.mainTexture = null;
        }
    }
}
