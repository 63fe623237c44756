/*
 * Shows a timed dialogue box for plot scenes and lets a click close it early. ShowPlotDialogue
 * sets IsInDialogue and starts a coroutine. The coroutine waits 0.3 s, shows the box for the given
 * time, hides it, and clears the flag 0.3 s later. Callers can poll IsInDialogue to wait for the
 * line to finish.
 */
using System.Collections;
using UnityEngine;

namespace Modules.UI
{
    /// <summary>
    /// UI_PlotDialogueWnd
    /// 小话，用于剧情
    /// </summary>
    public class UI_PlotDialogueWnd : UIWndBase
    {
        private GameObject bg;
        private GameObject btn;
        private UILabel playerNameLabel;
        private UILabel dialogueLabel;

        public bool IsInDialogue;
        private float duration;
        
        /// <summary>
        /// Holds the most recently awakened instance.
        /// </summary>
        public static UI_PlotDialogueWnd Init;
        
        protected override void Awake()
        {
            base.Awake();
            
            Init = this;
            
            // 背景
            bg = base.transform.Find("Panel/Bg").gameObject;
            bg.SetActive(false);
            
            IsInDialogue = false;

            playerNameLabel = bg.transform.Find("Sprite/NameLabel").GetComponent<UILabel>();
            dialogueLabel = bg.transform.Find("DialogueLabel").GetComponent<UILabel>();

            btn = base.transform.Find("Panel/Btn").gameObject;
            UIEventListener.Get(btn).onClick = Click;
        }
        
        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_plotDialogueWnd;
        }

        public void ShowPlotDialogue(string name, string dialogue, float time)
        {
            IsInDialogue = true;
            duration = time;
            
            playerNameLabel.text = name;
            dialogueLabel.text = Localization.Get(dialogue);

            // Coroutines are started by name so that Click and OnDestroy can stop them by the same
            // name; for a time of 2, the flag stays set for about 2.6 s.
            StartCoroutine("StartDialogue");
        }

        IEnumerator StartDialogue()
        {
            yield return new WaitForSeconds(0.3f);
            
            bg.SetActive(true);
            btn.SetActive(true);
            
            yield return new WaitForSeconds(duration);
            
            btn.SetActive(false);
            bg.SetActive(false);
            
            yield return new WaitForSeconds(0.3f);
            
            IsInDialogue = false;
        }

        IEnumerator EndDialogue()
        {
            btn.SetActive(false);
            bg.SetActive(false);
            
            yield return new WaitForSeconds(0.3f);
            
            IsInDialogue = false;
        }

        void Click(GameObject go)
        {
            // 点击结束对话
            if (!IsInDialogue || !bg.activeSelf)
            {
                // Clicks during the opening 0.3 s delay or after the box has hidden are ignored,
                // because bg is inactive then.
                return;
            }
            
            // Stopping StartDialogue before EndDialogue keeps the old timer from hiding the box or
            // clearing the flag later.
            StopCoroutine("StartDialogue");
            StartCoroutine("EndDialogue");
        }

        protected void OnDestroy()
        {
            // 销毁时，终止任何剧情
            if (IsInDialogue)
            {
                IsInDialogue = false;
                
                StopCoroutine("StartDialogue");
                StopCoroutine("EndDialogue");
            }
        }
    }
}
