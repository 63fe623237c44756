/*
 * Drives a four-slider color editor whose sliders H, S, U and V map straight onto a Color's r, g,
 * b and a channels. Show activates the object, wires each slider's onChange and each plus/minus
 * button pair, and makes the sliders continuous; Destroy unhooks the same twelve handlers. A
 * button press nudges its slider by 0.01. Each slider change then updates that slider's label and
 * packs all four slider values into a Color passed to changleColorBack. SetValue and SetData write
 * slider values from outside, and SetInteractive enables or greys out all controls together.
 */
using System;
using UnityEngine;

namespace Modules.UI
{
    public class UI_Cell_DisColorItem : MonoBehaviour
    {
        [SerializeField]
        private UISlider m_SliderH;
        [SerializeField]
        private UIButton m_AddBtnH;
        [SerializeField]
        private UIButton m_ReduceBtnH;
        [SerializeField]
        private UILabel m_lbalelH;
        [SerializeField]
        private UISlider m_SliderS;
        [SerializeField]
        private UIButton m_AddBtnS;
        [SerializeField]
        private UIButton m_ReduceBtnS;
        [SerializeField]
        private UILabel m_lbalelS;
        [SerializeField]
        private UISlider m_SliderU;
        [SerializeField]
        private UIButton m_AddBtnU;
        [SerializeField]
        private UIButton m_ReduceBtnU;
        [SerializeField]
        private UILabel m_lbalelU;
        [SerializeField]
        private UISlider m_SliderV;
        [SerializeField]
        private UIButton m_AddBtnV;
        [SerializeField]
        private UIButton m_ReduceBtnV;
        [SerializeField]
        private UILabel m_lbalelV;

        /// <summary>
        /// Receives the packed color after any slider change; while it is null, changes only update
        /// the labels.
        /// </summary>
        public Action<Color> changleColorBack;
        private GameObject m_Obj;

        /// <summary>
        /// Caches gameObject on first access so Show and Hide reuse one reference.
        /// </summary>
        public GameObject cachedGameObject
        {
            get
            {
                if (m_Obj == null) { m_Obj = this.gameObject; }
                return m_Obj;
            }
        }

        /// <summary>
        /// Sets the enabled flag of all twelve controls and tints them white when interactive,
        /// black when not; sliders get their UISprite color, buttons their UIButton defaultColor.
        /// </summary>
        public void SetInteractive(bool interactive)
        {
            Color color = Color.black;
            if (interactive) color = Color.white;
            m_SliderH.enabled = interactive;
            m_SliderH.GetComponent<UISprite>().color = color;
            m_AddBtnH.enabled = interactive;
            m_AddBtnH.GetComponent<UIButton>().defaultColor = color;
            m_ReduceBtnH.enabled = interactive;
            m_ReduceBtnH.GetComponent<UIButton>().defaultColor = color;
            m_SliderS.enabled = interactive;
            m_SliderS.GetComponent<UISprite>().color = color;
            m_AddBtnS.enabled = interactive;
            m_AddBtnS.GetComponent<UIButton>().defaultColor = color;
            m_ReduceBtnS.enabled = interactive;
            m_ReduceBtnS.GetComponent<UIButton>().defaultColor = color;
            m_SliderU.enabled = interactive;
            m_SliderU.GetComponent<UISprite>().color = color;
            m_AddBtnU.enabled = interactive;
            m_AddBtnU.GetComponent<UIButton>().defaultColor = color;
            m_ReduceBtnU.enabled = interactive;
            m_ReduceBtnU.GetComponent<UIButton>().defaultColor = color;
            m_SliderV.enabled = interactive;
            m_SliderV.GetComponent<UISprite>().color = color;
            m_AddBtnV.enabled = interactive;
            m_AddBtnV.GetComponent<UIButton>().defaultColor = color;
            m_ReduceBtnV.enabled = interactive;
            m_ReduceBtnV.GetComponent<UIButton>().defaultColor = color;
        }

        /// <summary>
        /// Handlers are registered here rather than at startup, so the cell only reacts to its
        /// controls after Show; Destroy removes exactly this set.
        /// </summary>
        public void Show()
        {
            cachedGameObject.SetActive(true);
            EventDelegate.Add(m_SliderH.onChange, SliderHChange);
            EventDelegate.Add(m_AddBtnH.onClick, BtnAddH);
            EventDelegate.Add(m_ReduceBtnH.onClick, BtnReduceH);
            EventDelegate.Add(m_SliderS.onChange, SliderSChange);
            EventDelegate.Add(m_AddBtnS.onClick, BtnAddS);
            EventDelegate.Add(m_ReduceBtnS.onClick, BtnReduceS);
            EventDelegate.Add(m_SliderU.onChange, SliderUChange);
            EventDelegate.Add(m_AddBtnU.onClick, BtnAddU);
            EventDelegate.Add(m_ReduceBtnU.onClick, BtnReduceU);
            EventDelegate.Add(m_SliderV.onChange, SliderVChange);
            EventDelegate.Add(m_AddBtnV.onClick, BtnAddV);
            EventDelegate.Add(m_ReduceBtnV.onClick, BtnReduceV);

            // In NGUI a numberOfSteps of 0 makes a slider continuous, so the 0.01 button
            // increments are not snapped to steps.
            m_SliderH.numberOfSteps = 0;
            m_SliderS.numberOfSteps = 0;
            m_SliderU.numberOfSteps = 0;
            m_SliderV.numberOfSteps = 0;
        }

        /// <summary>
        /// Mirror of the registrations in Show; each Remove must name the same list and method that
        /// Show added.
        /// </summary>
        void Destroy()
        {
            EventDelegate.Remove(m_SliderH.onChange, SliderHChange);
            EventDelegate.Remove(m_AddBtnH.onClick, BtnAddH);
            EventDelegate.Remove(m_ReduceBtnH.onClick, BtnReduceH);
            EventDelegate.Remove(m_SliderS.onChange, SliderSChange);
            EventDelegate.Remove(m_AddBtnS.onClick, BtnAddS);
            EventDelegate.Remove(m_ReduceBtnS.onClick, BtnReduceS);
            EventDelegate.Remove(m_SliderU.onChange, SliderUChange);
            EventDelegate.Remove(m_AddBtnU.onClick, BtnAddU);
            EventDelegate.Remove(m_ReduceBtnU.onClick, BtnReduceU);
            EventDelegate.Remove(m_SliderV.onChange, SliderVChange);
            EventDelegate.Remove(m_AddBtnV.onClick, BtnAddV);
            EventDelegate.Remove(m_ReduceBtnV.onClick, BtnReduceV);
        }

        public void Hide()
        {
            cachedGameObject.SetActive(false);
        }

        /// <summary>
        /// Arguments go straight into the sliders in the order r to H, g to S, b to U, a to V; NGUI
        /// sliders hold values in the range 0 to 1.
        /// </summary>
        public void SetValue(float r, float g, float b, float a)
        {
            m_SliderH.value = r;
            m_SliderS.value = g;
            m_SliderU.value = b;
            m_SliderV.value = a;
        }

        #region childH
        /// <summary>
        /// The label shows the value scaled to 0..359 and truncated, e.g. 0.5 gives 179 (179.5 cut
        /// down) and 1 gives 359; the new color is then reported.
        /// </summary>
        void SliderHChange()
        {
            m_lbalelH.text = ((int)(m_SliderH.value * 359)).ToString();
            ChangeColor();
        }

        /// <summary>
        /// One press moves the slider by 0.01, so 100 presses cover the whole range; the slider's
        /// own onChange then updates the label and the color.
        /// </summary>
        void BtnAddH()
        {
            m_SliderH.value += 0.01f;
        }

        void BtnReduceH()
        {
            m_SliderH.value -= 0.01f;
        }
        #endregion

        #region childS

        void SliderSChange()
        {
            // Uses the same 0..359 scaling as H, although this slider feeds the green channel.
            m_lbalelS.text = ((int)(m_SliderS.value * 359)).ToString();
            ChangeColor();
        }

        void BtnAddS()
        {
            m_SliderS.value += 0.01f;
        }

        void BtnReduceS()
        {
            m_SliderS.value -= 0.01f;
        }
        #endregion

        #region childU

        void SliderUChange()
        {
            // Blue channel; its label uses the same 0..359 truncation.
            m_lbalelU.text = ((int)(m_SliderU.value * 359)).ToString();
            ChangeColor();
        }

        void BtnAddU()
        {
            m_SliderU.value += 0.01f;

        }

        void BtnReduceU()
        {
            m_SliderU.value -= 0.01f;

        }
        #endregion

        #region childV
        void SliderVChange()
        {
            // Alpha channel; its label uses the same truncation, e.g. 0.25 gives 89.
            m_lbalelV.text = ((int)(m_SliderV.value * 359)).ToString();
            ChangeColor();
        }

        void BtnAddV()
        {
            m_SliderV.value += 0.01f;

        }

        void BtnReduceV()
        {
            m_SliderV.value -= 0.01f;
        }
        #endregion

        /// <summary>
        /// Every slider change ends here, so the listener always receives all four channels, not
        /// just the one that moved.
        /// </summary>
        void ChangeColor()
        {
            if (changleColorBack != null)
            {
                changleColorBack(PackColor());
            }
        }

        /// <summary>
        /// Builds the color from the current slider values, e.g. sliders at 1, 0.5, 0 and 1 give an
        /// opaque Color(1, 0.5, 0, 1).
        /// </summary>
        public Color PackColor()
        {
            return new Color(m_SliderH.value, m_SliderS.value, m_SliderU.value, m_SliderV.value);
        }
        /// <summary>
        /// Same mapping as SetValue, but taken from a Color; if Show has registered the handlers,
        /// assigning slider values can raise onChange, which updates the labels and calls
        /// changleColorBack.
        /// </summary>
        public void SetData(Color color)
        {
            m_SliderH.value = color.r;
            m_SliderS.value = color.g;
            m_SliderU.value = color.b;
            m_SliderV.value = color.a;
        }
    }
}
