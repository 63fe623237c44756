/*
 * Shows a popup when an owned spirit levels up. OnShowWnd reads the spirit id from the window
 * data, loads a fixed image asynchronously, shows the current level and sets the carry and gain
 * skill sprites. It also blocks closing until half a second has passed. OnReadShow runs the
 * animation runner, and OnHideWnd releases the image asset.
 */
using Common;
using ClientData;
using UnityEngine;
using UIAnimation.Actions;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public sealed class UI_SpiritLevelUpWnd : UIWndBase
    {
        #region Attributes

        [SerializeField]
        UILabel lblLevel;

        [SerializeField]
        UISprite spTakeSkill;

        [SerializeField]
        UISprite spGainSkill;

        [SerializeField]
        UITexture txImage;

        [SerializeField]
        GameObject btnClose;

        [SerializeField]
        ActionRunner runner;

        MainImageAssetItem imageAsset;
        /// <summary>
        /// Set false on each show and true by SetCanClose 0.5 s later, so taps on close in that
        /// time are ignored.
        /// </summary>
        bool canClose = false;

        #endregion


        #region Init

        protected override void SetWndFlag()
        {
            this.m_UIID = UIFlag.ui_spirit_levelup;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(btnClose).onClick = OnClickClose;
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            //获取数据
            string id = (string)wndData.ExData;
            // The cast needs ExData to be the spirit id string; any other type throws.
            ClientSpiritData data = CSingleton<ClientSpirit>.Singleton.GetOwnedSpiritData(id);

            //texture
            imageAsset = new MainImageAssetItem("SpiritImage/", "Spirit_LevelUp", true);
            // The texture is assigned only when the asynchronous load calls back.
            imageAsset.Load(() => {
                this.txImage.mainTexture = imageAsset.TexObject;
            });
            //label
            this.lblLevel.text = data.CurrentLevel.ToString();

            //sprite
            spTakeSkill.spriteName = string.Format("skill_1_{0}", data.Config.f_PortabilitySkills + 1);
            // Sprite names add one to the config value, e.g. f_GainSkill 2 gives "skill_1_3".
            spGainSkill.spriteName = string.Format("skill_1_{0}", data.Config.f_GainSkill + 1);


            canClose = false;

            // Invoke looks the method up by name, so renaming SetCanClose would stop closing from
            // ever being enabled.
            Invoke("SetCanClose", 0.5f);
        }

        public override void OnReadShow()
        {
            base.OnReadShow();
            runner.Run();
        }

        void SetCanClose()
        {
            canClose = true;
        }

       

        public override void OnHideWnd()
        {
            base.OnHideWnd();
            // Clears the texture before destroying the asset and nulls the field, so a second hide
            // skips this block.
            if (this.imageAsset != null)
            {
                this.txImage.mainTexture = null;
                imageAsset.Destroy();
                imageAsset = null;
            }

           
        }

        void OnClickClose(GameObject go)
        {
            if (!canClose)
                return;

            UIManager.HideUIWnd(m_UIID);
        }

        #endregion
    }
}
