/*
 * Shows a single spirit reveal. Create passes a spirit config ID as ExData, and OnShowWnd stores
 * it. OnReadShow hides the spirit panel and starts a coroutine that loads the UI spirit model,
 * plays an effect, shows the spirit's name and closes on a tap. Container taps only set
 * isContinue, which the coroutine polls. Closing destroys the spirit model before hiding the
 * window.
 */
#region Using Declarations
using System.Collections.Generic;
using Common;
using GameHelper = JallaRa.GameHelper; using static JallaRa.GameHelper;
using UnityEngine;
using Modules;
using ClientData;
using Common.Messenger;
using JallaRa.Network.Utility;
using JallaRa;
using System.Collections;
#endregion

namespace Modules.UI
{
    public class UI_Spirit_SummonEvolution : UIWndBase
    {
        [UnityEngine.SerializeField]
        GameObject container;
        [UnityEngine.SerializeField]
        private UITextureEx bg, title;
        [UnityEngine.SerializeField]
        private UITextureEx name_Bg;
        [UnityEngine.SerializeField]
        GameObject root_Spirit;
        [UnityEngine.SerializeField]
        private UILabel m_spiritName;
        [UnityEngine.SerializeField]
        private UISpiritTextureCtrl infoTextureCtrl;
        [UnityEngine.SerializeField]
        private GameObject effectOne;
        [UnityEngine.SerializeField]
        private GameObject m_LabelHint;
        GameObject m_GameObjectTwo;
        EffectAssetItem m_EffectAssetItem_Two;

        bool isContinue;
        private BtnShare btnShare;
        uint spiritConfigID;

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_spirit_summonEvolution;
        }
        public static void Create(uint spiritConfigID)
        {
            // The ID is boxed into ExData and unboxed again in OnShowWnd.
            UIManager.ShowUISync(UIFlag.ui_spirit, UIFlag.ui_spirit_summonEvolution, UIFlag.none, false, spiritConfigID, UIFlag.none);
        }
        protected override void Awake()
        {
            base.Awake();
            UIEventListener.Get(container).onClick = OnClickScreen;
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            // An unboxing cast, so ExData must hold exactly a boxed uint; any other type throws
            // InvalidCastException.
            spiritConfigID = (uint)wndData.ExData;
        }
        public override void OnReadShow()
        {
            base.OnReadShow();
            // The panel stays hidden until the coroutine has loaded the model and the effect
            // window has passed.
            HideRootSpirit();
            StartCoroutine(startShowing());
        }

        void OnClickScreen(GameObject go)
        {
            isContinue = true;
        }

        IEnumerator startShowing()
        {
            bg.gameObject.SetActive(true);
            bg.SetMainTexture("UI_BG/", "BG_SpiritOrdealReward");
            name_Bg.SetMainTexture("SpiritImage/", "BG_SpiritName");
            title.SetMainTexture("Activity/TextureBg/", "title_SpiritHatch", true, true);
            var spiritID = spiritConfigID;
            isContinue = false;
            var isLoad = false;
            // The coroutine waits with no time limit for the creation callback to deliver the
            // model.
            AppInterface.GUIModule.CreateUISpirit(spiritID, (sp) =>
            {
                infoTextureCtrl.TargetSpirit = sp;
                isLoad = true;
            });
            while (!isLoad)
            {
                yield return null;
            }
            m_EffectAssetItem_Two = new EffectAssetItem(EffectAssetHelp.Subfolder_UI, "uifx_fuhua_002");
            // This load is not awaited, so the effect window below is timed from now even if the
            // prefab arrives later.
            m_EffectAssetItem_Two.Load(() =>
            {
                m_GameObjectTwo = NGUITools.AddChild(effectOne, m_EffectAssetItem_Two.Prefab as GameObject);
                m_GameObjectTwo.AddComponent<UIParticlesEffectAutoSort>();
            });
            float time = 0f;
            // Waits up to 4.5 seconds or until a tap; a tap also destroys the effect, and releases
            // its load so that one still on its way adds no effect afterwards.
            while (time <= 4.5f && !isContinue)
            {
                time += Time.deltaTime;
                yield return null;
            }
            if (isContinue)
            {
                m_EffectAssetItem_Two.Destroy();
                GameObject.Destroy(m_GameObjectTwo);
            }
            // Resetting here keeps the tap that skipped the effect from also closing the window.
            isContinue = false;
            ShowRootSpirit(spiritID);
            // The name stays on screen until a tap, after which the window closes.
            while (!isContinue)
            {
                yield return null;
            }
            isContinue = false;
            CloseWnd();
        }
        private void ShowRootSpirit(uint ID)
        {
            root_Spirit.SetActive(true);
            infoTextureCtrl.gameObject.SetActive(true);
            var configSpirit = Config_t_spirit.Singleton;
            m_spiritName.text = configSpirit.GetConfigById(ID).f_SpiritName;
        }
        private void HideRootSpirit()
        {
            root_Spirit.SetActive(false);
            infoTextureCtrl.gameObject.SetActive(false);
        }
        /// <summary>
        /// The model is released before the window is hidden, so none is left behind when the
        /// window closes.
        /// </summary>
        private void CloseWnd()
        {
            if (infoTextureCtrl.TargetSpirit != null)
            {
                AppInterface.GUIModule.DestroyUISpirit(infoTextureCtrl.TargetSpirit.number);
                infoTextureCtrl.TargetSpirit = null;
            }
            UIManager.HideUIWnd(m_UIID);
        }
    }
}
