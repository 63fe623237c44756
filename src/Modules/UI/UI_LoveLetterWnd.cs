/*
 * Shared base for love-letter windows. Subclasses supply the confirm and cancel handlers, which
 * are wired up in InitWndOnAwake, and call Reset to fill in the sender line and pick the normal or
 * special background. The special style loads an effect prefab once per window, parents it under
 * the render-queue sorter, and releases the asset in OnDestroy.
 */
using UnityEngine;
using System;
using Common;
using ClientData;
using JallaRa;

namespace Modules.UI {
    public abstract class UI_LoveLetterWnd : UI_VagueBackgroundWnd {
        [SerializeField]
        protected UILabel m_labelFrom;
        [SerializeField]
        GameObject m_btnConfirm;
        [SerializeField]
        GameObject m_btnCancel;
        [SerializeField]
        GameObject m_normalBG;
        [SerializeField]
        UIRenderQueueSorter m_specialBGParent;

        EffectAssetItem m_effectItem;
        GameObject m_effectObj;

        protected abstract void OnClickConfirm (GameObject go);
        protected abstract void OnClickCancel (GameObject go);

        public override void InitWndOnAwake () {
            base.InitWndOnAwake();
            UIEventListener.Get(m_btnConfirm).onClick = OnClickConfirm;
            UIEventListener.Get(m_btnCancel).onClick = OnClickCancel;
        }

        protected void Reset (ClientCouple.LoveLetterStyle style, string from, Sex_Type sexType) {
            // m_labelFrom is optional in the prefab; windows without a sender label skip this
            // line.
            if (m_labelFrom != null) {
                m_labelFrom.text = string.Format(Localization.Get("来自：[u]{0}"), from);
            }

            var normal = style == ClientCouple.LoveLetterStyle.Normal;
            var special = style == ClientCouple.LoveLetterStyle.Special;
            m_normalBG.SetActive(normal);
            m_specialBGParent.gameObject.SetActive(special);
            if (special) {
                // This uses Unity's overloaded null test, so the effect is created only once and
                // later special resets reuse the existing instance.
                if (!m_effectObj) {
                    var res = EffectAssetHelp.Subfolder_UI_Liwu;
                    var resname = "uifx_qingshu";
                    m_effectItem = new EffectAssetItem(res, resname);
                    m_effectItem.Load(() => {
                        m_effectObj = (GameObject)UnityEngine.Object.Instantiate(m_effectItem.Prefab);
                        // The instance is placed at the parent's origin with unit scale, and
                        // Initialize runs on the sorter only after the new child exists beneath
                        // it.
                        m_effectObj.transform.parent = m_specialBGParent.transform;
                        m_effectObj.transform.localPosition = Vector3.zero;
                        m_effectObj.transform.localScale = Vector3.one;
                        m_specialBGParent.Initialize();
                    });
                }
            }
        }

        void OnDestroy () {
            if (m_effectItem != null) {
                m_effectItem.Destroy();
                m_effectItem = null;
            }
        }
    }
}
