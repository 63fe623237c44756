/*
 * Base for guardian-angle windows: it takes the window id from the subclass's UIFlag, and wires a
 * close button that reopens a parent window. It also owns the boss model displayed through
 * bossTexCtrl. ShowBossImage destroys any existing model and creates one for the given god,
 * keeping an empty mask shown until creation finishes. OnHideWnd destroys the model when the
 * window hides.
 */
using ClientData;
using Common;
using NewPlayer;
using System.Collections;
using UnityEngine;

namespace Modules.UI
{
    public abstract class UI_GuardianAngleParentWnd : UIWndBase
    {
        [SerializeField]
        private GameObject closeBtn;

        [SerializeField]
        private UISacrificeBossTextureCtrl bossTexCtrl;

        protected abstract UIFlag UIFlag
        {
            get;
        }

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(closeBtn).onClick = OnClickCloseBtn;
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
            if (bossTexCtrl != null && bossTexCtrl.TargetBoss != null)
            {
                AppInterface.GUIModule.DestroyUISacrificeBoss(bossTexCtrl.TargetBoss.number);
                bossTexCtrl.TargetBoss = null;
            }
        }

        /// <summary>
        /// Closes first, then opens the parent window. The start and rank windows return to
        /// ui_feta, and ui_feta, ui_sacrifice and ui_pray return to ui_guardian_angle. Any other id
        /// opens nothing.
        /// </summary>
        protected virtual void OnClickCloseBtn(GameObject go)
        {
            Close();
            UIFlag uIFlag = UIFlag.none;
            if (m_UIID == UIFlag.ui_start_feta)
            {
                uIFlag = UIFlag.ui_feta;
            }
            else if (m_UIID == UIFlag.ui_feta || m_UIID == UIFlag.ui_sacrifice || m_UIID == UIFlag.ui_pray)
            {
                uIFlag = UIFlag.ui_guardian_angle;
            }
            else if (m_UIID == UIFlag.ui_feta_rank)
            {
                uIFlag = UIFlag.ui_feta;
            }
            if (uIFlag != UIFlag.none)
            {
                UIManager.ShowUISync(UIFlag.ui_guardian_angle, uIFlag, UIFlag.none, true);
            }
        }

        protected virtual IEnumerator ShowBossImage(uint godId)
        {
            UIMessageMgr.ShowMsgEmptyMask(isShow: true);
            // Waits a quarter second after raising the mask before touching the model.
            yield return new WaitForSeconds(0.25f);
            if (bossTexCtrl.TargetBoss != null)
            {
                AppInterface.GUIModule.DestroyUISacrificeBoss(bossTexCtrl.TargetBoss.number);
                bossTexCtrl.TargetBoss = null;
                // Lets one frame pass after destroying the old model before the new one is
                // requested.
                yield return null;
            }
            bool isLoad = false;
            AppInterface.GUIModule.CreateUISacrificeBoss(godId, delegate(UISacrificeBoss ub)
            {
                bossTexCtrl.TargetBoss = ub;
                isLoad = true;
            });
            // Polls once per frame until the creation callback sets TargetBoss. Only after that is
            // the mask removed.
            while (!isLoad)
            {
                yield return null;
            }
            UIMessageMgr.ShowMsgEmptyMask(isShow: false);
        }
    }
}
