/*
 * Drives a tap note. A click on its collider is judged by the base OnPlayerFinish. A perfect or
 * cool result is answered with the hit effect, its label effect and a tap sound; a miss gets the
 * miss effect and a base hide. Start loads the four result effects, then registers input through a
 * virtual method so a subclass can swap the gesture. CheckHaveDone lets the caller show a miss for
 * a note that was never pressed.
 */
using Common;
using UnityEngine;

/// <summary>
/// 单个音符
/// </summary>
public class GuideSingleNote : GuideNote
{
    /// <summary>
    /// 表现星星
    /// </summary>
    [SerializeField]
    private GameObject m_star;

    //命中特效
    private GameObject m_effectBoomCommon;
    //perfect特效
    private GameObject m_effectPerfect;
    //miss特效
    private GameObject m_effectMiss;
    //cool特效
    private GameObject m_effectCool;

    /// <summary>
    /// 是否显示表现星星
    /// </summary>
    public bool ShowStar
    {
        set
        {
            m_star.SetActive(value);
        }
    }

    protected override void Start()
    {
        base.Start();
        LoadEffect();
        RegisterButtonEvent();
    }

    /// <summary>
    /// Called from Start after the effects are requested. GuideSlideNote overrides it to use press
    /// and release instead of click.
    /// </summary>
    protected virtual void RegisterButtonEvent()
    {
        UIEventListener.Get(m_button.gameObject).onClick = OnClickButton;
    }

    //检查是否按下按钮，未按下则播放miss效果
    public bool CheckHaveDone()
    {
        if (!haveDone)
        {
            m_effectMiss.gameObject.SetActive(false);
            m_effectMiss.gameObject.SetActive(true);
        }
        return haveDone;
    }

    /// <summary>
    /// OnPlayerFinish already hides the note and plays the voice line, and this adds the visual
    /// effects. On a miss, base.Hide also runs and fires the one-shot OnHide callback, which a
    /// non-miss does not trigger here.
    /// </summary>
    protected void OnClickButton(GameObject go)
    {
        var judgeRes = OnPlayerFinish(eGuideNoteType.simple);
        if (judgeRes == eGuideNoteJudgeLevel.miss)
        {
            m_effectMiss.gameObject.SetActive(false);
            m_effectMiss.gameObject.SetActive(true);
            base.Hide();
        }
        else if (judgeRes == eGuideNoteJudgeLevel.perfect)
        {
            m_effectBoomCommon.gameObject.SetActive(false);
            m_effectBoomCommon.gameObject.SetActive(true);
            
            m_effectPerfect.gameObject.SetActive(false);
            m_effectPerfect.gameObject.SetActive(true);
            
            AudioManager.PlayAudio("single_normal", eAudioChannel.Sound_Effect);
        }
        else if (judgeRes == eGuideNoteJudgeLevel.cool)
        {
            m_effectBoomCommon.gameObject.SetActive(false);
            m_effectBoomCommon.gameObject.SetActive(true);
            
            m_effectCool.gameObject.SetActive(false);
            m_effectCool.gameObject.SetActive(true);
            
            AudioManager.PlayAudio("single_normal", eAudioChannel.Sound_Effect);
        }
    }

    /// <summary>
    /// Switches off all four result effects at once.
    /// </summary>
    public void HideEffect()
    {
        m_effectBoomCommon.gameObject.SetActive(false);
        m_effectPerfect.gameObject.SetActive(false);
        m_effectCool.gameObject.SetActive(false);
        m_effectMiss.gameObject.SetActive(false);
    }

    private void LoadEffect()
    {
        //点击命中
        var effect = new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_Note_Boom_common");
        // All four effects go under the parent transform at this note's position, so they are not
        // children of the note.
        LoadEffect(effect, transform.parent, transform.position, obj =>
        {
            m_effectBoomCommon = obj;
        });
        //perfect
        var effect1 = new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_Note_Perfect");
        LoadEffect(effect1, transform.parent, transform.position, obj =>
        {
            m_effectPerfect = obj;
        });
        //cool
        var effect2 = new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_Note_Cool");
        LoadEffect(effect2, transform.parent, transform.position, obj =>
        {
            m_effectCool = obj;
        });
        //miss
        var effect3 = new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_Note_Miss");
        LoadEffect(effect3, transform.parent, transform.position, obj =>
        {
            m_effectMiss = obj;
        });
    }

    private void Hide()
    {
        gameObject.SetActive(false);
    }
}
