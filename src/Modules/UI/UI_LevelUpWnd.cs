/*
 * Shows the player's new level. OnShowWnd takes the level from the window data, loads the line
 * texture and plays the level-up sound. OnReadShow then writes the level and starts a 5-second
 * auto-close. Closing, by click or by timer, clears the player's level-up flag and broadcasts an
 * achievement check. Hiding resets the stored levels and frees the texture.
 */
using UnityEngine;
using System.Collections;
using Common;
using Common.Messenger;
using ClientData;
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    /// <summary>
    /// Window data that carries the level to display.
    /// </summary>
    public class ExtraDataLevelUp {
        public ushort newLevel;
    }

    public sealed class UI_LevelUpWnd : UIWndBase
    {
        //---------------------------------------------------------
        //[显示文字]                                               |
        //---------------------------------------------------------
        [SerializeField] private UILabel lblLevel;
        private ExtraDataLevelUp CurrData;
        [SerializeField] private UITexture m_Tex_Line;
        [SerializeField] private UISprite m_Tex_BG;
        private MainImageAssetItem lineTexAsset;
        private MainImageAssetItem BGTex;
        /// <summary>
        /// 设置UI ID
        /// </summary>
        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_level_up;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(this.m_Tex_BG.cachedGameObject).onClick = OnClickCloseBG;
        }
        public override void OnHideWnd()
        {
            base.OnHideWnd();
            // Both stored levels go back to 0 whenever the window hides.
            CSingleton<ClientPlayer>.Singleton.OriginLevel = 0;
            CSingleton<ClientPlayer>.Singleton.NowLevel = 0;

            if (lineTexAsset != null)
            {
                lineTexAsset.Destroy();
                lineTexAsset = null;
            }
        }
        public override void OnShowWnd(UIWndData wndData)
        { 
            base.OnShowWnd(wndData);
            // Data that is missing keeps the previous CurrData. Data of another type sets it to
            // null, and then no level is shown and no timer starts.
            if (wndData != null && wndData.ExData != null) {
                this.CurrData = wndData.ExData as ExtraDataLevelUp;
            }

            // The asset is created again after OnHideWnd destroys it, so each show loads the
            // texture afresh.
            if (this.lineTexAsset == null)
            {
                this.lineTexAsset = new MainImageAssetItem("UI_BG/", "levelup_lowtex");
            }
            this.lineTexAsset.Load(()=> {
                this.m_Tex_Line.mainTexture = this.lineTexAsset.TexObject;
            });

            //玩家升级音效
            AudioManager.PlayAudio("shengji", eAudioChannel.Sound_Effect, null, -1f);
        }

        /// <summary>
        /// Captures the screen between the blur effect's start and end calls, after waiting for the
        /// end of the frame so that the whole frame is rendered. The capture then becomes the
        /// background sprite's texture.
        /// </summary>
        IEnumerator OnShowWndAnysic() {
            RapidBlurEffect.RenderStart();
            yield return new WaitForEndOfFrame();

            m_Tex_BG.mainTexture = CommonFunc.CaptureCamera(NGUITools.FindCameraForLayer(gameObject.layer), new Rect(0, 0, Screen.width, Screen.height)); ;

            RapidBlurEffect.RenderEnd();
            
        }
        //---------------------------------------------------------
        //[显示新等级]                                            |
        //---------------------------------------------------------
        public override void OnReadShow() {
            base.OnReadShow();
            if(this.CurrData != null) {
                this.lblLevel.text = this.CurrData.newLevel.ToString();
                // The window closes itself after 5 seconds, but only when there is a level to
                // show; a level-up shown again while shown restarts the 5 seconds.
                this.CancelInvoke("CloseByTimer");
                this.Invoke("CloseByTimer", 5f);
            }
        }
        private void CloseByTimer()
        {
            OnClickCloseBG(null);
        }
        /// <summary>
        /// Shared by the background click and the timer. Either way, the window closes and the same
        /// flag and message follow.
        /// </summary>
        private void OnClickCloseBG(GameObject go)
        {
            this.Close();
            CSingleton<ClientPlayer>.Singleton.IsShowingLevelUpTips = false;
            Messenger.Broadcast("CheckIsGoeNewAchievement");
        }
    }
}
