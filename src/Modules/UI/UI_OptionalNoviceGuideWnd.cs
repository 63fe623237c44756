/*
 * Runs an optional novice guide as a sequence of steps. Create opens the window with a list of
 * guide rows passed as ExData. OnShowWnd stores that list and starts from m_Index. Each step sizes
 * and places the dialog text, and may frame a target UI object while telling the background shader
 * which screen area to highlight. A click on the full-screen button advances to the next step;
 * after the last step, or on the close button, the dialog hides with Close as its OnHide callback.
 */
using System.Collections.Generic; using GameHelper = JallaRa.GameHelper;
using UIAnimation.Tween;
using UnityEngine;

namespace Modules.UI
{
    /// <summary>
    /// 可并行新手引导界面
    /// </summary>
    public class UI_OptionalNoviceGuideWnd : UIWndBase
    {
        [SerializeField] private UIPanel m_panel;
        [SerializeField] private UITexture m_textureBackground;
        [SerializeField] private GameObject m_objFullScreenCollider; // 用于接收点击事件的全屏碰撞体
        [SerializeField] private UISprite m_frameOfTarget; // 在目标控件外面显示带箭头的方框

        [SerializeField] private BackAndForthWindow m_objDialog; // 显示剧情的对话框
        [SerializeField] private UILabel m_labelContent; // 剧情文本

        [SerializeField] private GameObject m_buttonFullScreen;//全屏按钮
        [SerializeField] private UISprite m_TextBg;//文本背景
        [SerializeField] private UISprite m_BtnClose;//关闭按钮


        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_optional_novice_guide;
        }

        /// <summary>
        /// The data list travels to OnShowWnd as the window data's ExData.
        /// </summary>
        public static void Create(List<Item_t_novice_guide_premium> data)
        {
            UIManager.ShowUISync(UIFlag.ui_novice_guide, UIFlag.ui_optional_novice_guide, UIFlag.none, false, data, UIFlag.none);
        }
        private Vector3 m_TextPos;
        private int m_Index;//数据下标
        /// <summary>
        /// The window starts hidden at the first step, and both click handlers are wired once here.
        /// </summary>
        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            Show = false;
            m_Index = 0;
            UIEventListener.Get(m_buttonFullScreen).onClick = OnClickFullScreenButton;
            UIEventListener.Get(m_BtnClose.cachedGameObject).onClick = ClickClose;
        }
        public override void InitWndOnStart()
        {
            base.InitWndOnStart();
        }

        public override void OnShowWnd(UIWndData wndData=null)
        {
            base.OnShowWnd(wndData);
            // A step starts only when a list was passed, which Create does.
            if(wndData!=null&&wndData.ExData!=null)
            {
                List<Item_t_novice_guide_premium> data = (List<Item_t_novice_guide_premium>)wndData.ExData;
                m_currentStep = data;
                StartStep(data, m_Index);
            }
        }


        /// <summary>
        /// Hiding the window also hides the dialog and assigns Close as its OnHide callback.
        /// </summary>
        public override void OnHideWnd()
        {
            base.OnHideWnd();
            m_objDialog.Hide();
            m_objDialog.OnHide = Close;
        }
        private List<Item_t_novice_guide_premium> m_currentStep = new List<Item_t_novice_guide_premium>();
        /// <summary>
        /// Toggles both the window object and its panel together.
        /// </summary>
        public bool Show
        {
            set
            {
                gameObject.SetActive(value);
                m_panel.gameObject.SetActive(value);
            }
        }
        /// <summary>
        /// 开始一个步骤
        /// </summary>
        public void StartStep(List<Item_t_novice_guide_premium> data,int m_index)
        {
            // The panel depth is raised to 2000 each time a step starts.
            m_panel.depth = 2000;
            Show = true;
            StartStepDelay(data, m_index);
        }
        /// <summary>
        /// Reads the text position from the stored list and the size and content from data at the
        /// given index. OnShowWnd and OnClickFullScreenButton pass the stored list and m_Index, so
        /// these agree.
        /// </summary>
        private void StartStepDelay(List<Item_t_novice_guide_premium> data,int m_index)
        {
            m_buttonFullScreen.SetActive(true);
            GameHelper.Parse3DPos(m_currentStep[m_Index].f_TextPos, ref m_TextPos);
            // f_TextSize is expected to hold at least two comma-separated parts; "300,120" gives
            // width 300 and height 120. A part that fails to parse leaves that size at 0.
            string[] textSize = data[m_index].f_TextSize.Split(',');
            int m_width;
            int m_height;
            int.TryParse(textSize[0], out m_width);
            int.TryParse(textSize[1], out m_height);

            m_TextBg.width = m_width;
            m_TextBg.height = m_height;

            m_labelContent.text = Localization.Get(data[m_index].f_Content);

            // The dialog is placed at the text's x with y at -60, and the first move tween targets
            // m_TextPos. For a text position of (100, 200, 0), it starts at (100, -60, 0) and
            // moves toward (100, 200, 0).
            Vector3 m_endvec = new Vector3(m_TextPos.x, -60, 0);
            m_objDialog.transform.localPosition = m_endvec;
            TweenTransformMoveTo m_ItwennMoveTo = m_objDialog.GetComponents<TweenTransformMoveTo>()[0];
            m_ItwennMoveTo.ToPosition = m_TextPos;

            m_objDialog.Show();
            ShowFingerInUI(m_currentStep[m_Index].f_TargetUI);
        }

        private void ShowFingerInUI(string targetUI)
        {
            // Only rows with f_HightLight equal to 1 frame a target. All other rows clear the
            // highlight with a zero vector.
            if(m_currentStep[m_Index].f_HightLight==1)
            {
                var targetUIObj = GameObject.Find(targetUI);
                var widget = targetUIObj ? targetUIObj.GetComponent<UIWidget>() : null;
                // If the object is missing or has no UIWidget, the error is logged and the
                // highlight is left as it was.
                if(!targetUIObj || !widget)
                {
                    Debug.LogError("!targetUIObj： " + m_currentStep);
                    return;
                }
                var screenPos = GameObject.Find("UI Root/Camera").GetComponent<Camera>().WorldToScreenPoint(targetUIObj.transform.position);
                var nguiSize = GameHelper.NGUISize;
                var nguiPos = GameHelper.TransformScreenPosToNGUIPos(screenPos);

                m_frameOfTarget.gameObject.SetActive(true);
                m_frameOfTarget.transform.localPosition = nguiPos;
                // The frame is 20 units larger than the widget each way, so a 100x40 widget gets a
                // 120x60 frame.
                m_frameOfTarget.width = widget.width + 20;
                m_frameOfTarget.height = widget.height + 20;

                float 偏移补偿 = 20f;
                // The area is the target's screen position as a fraction of the screen, plus or
                // minus half the frame size less 20, divided by the NGUI size. It is ordered xMin,
                // xMax, yMin, yMax. For example, at x fraction 0.5 with frame width 120 and NGUI
                // width 1280, x runs from 0.46875 to 0.53125.
                var areaVec = new Vector4(
                    screenPos.x / Screen.width + (-m_frameOfTarget.width/2f + 偏移补偿) / nguiSize.x,
                    screenPos.x / Screen.width + (m_frameOfTarget.width/2f - 偏移补偿) / nguiSize.x,
                    screenPos.y / Screen.height + (-m_frameOfTarget.height/2f + 偏移补偿) / nguiSize.y,
                    screenPos.y / Screen.height + (m_frameOfTarget.height/2f - 偏移补偿) / nguiSize.y
                );
                TryHighLightPartialBackground(areaVec);
            }
            else
            {
                TryHighLightPartialBackground(Vector4.zero);
            }
        }

        /// <summary>
        /// Writes the area to both the widget's material and its draw call's dynamic material, each
        /// only when present.
        /// </summary>
        private void TryHighLightPartialBackground(Vector4 uiArea)
        {
            if (m_textureBackground)
            {
                if (m_textureBackground.material)
                {
                    m_textureBackground.material.SetVector("_HightLightArea", uiArea);
                }
                if (m_textureBackground.drawCall && m_textureBackground.drawCall.dynamicMaterial)
                {
                    m_textureBackground.drawCall.dynamicMaterial.SetVector("_HightLightArea", uiArea);
                }
            }
        }

        /// <summary>
        /// Clears the highlight and sets the tween target back to the lowered position before the
        /// next step, which sets it again.
        /// </summary>
        private void OnClickFullScreenButton(GameObject obj)
        {
            TryHighLightPartialBackground(Vector4.zero);
            Vector3 m_endvec = new Vector3(m_TextPos.x, -60, 0);
            TweenTransformMoveTo m_ItwennMoveTo=m_objDialog.GetComponents<TweenTransformMoveTo>()[0];
            m_ItwennMoveTo.ToPosition = m_endvec;
            m_objDialog.Hide();
            m_Index++;
            if(m_Index< m_currentStep.Count)
            {
                StartStepDelay(m_currentStep, m_Index);
            }
            else
            {
                m_objDialog.Hide();
                m_objDialog.OnHide=Close;
            }
        }
        /// <summary>
        /// Ends the guide the same way as the last step, whatever the current index is.
        /// </summary>
        public void ClickClose(GameObject go)
        {
            m_objDialog.Hide();
            m_objDialog.OnHide = Close;
        }

    }

}
