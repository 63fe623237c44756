/*
 * Drives a hold note. Pressing judges the timing, then starts the bar animation, the hold effect
 * and a looping sound. When the bar finishes it calls Hide, which marks the hold complete, stops
 * the loop and replays the judged result with audio. Releasing before Hide has set m_pressFinished
 * runs OnReStart, which invokes OnFaild and plays the miss effect and voice. curLevel carries the
 * judgement from press to Hide, and isKeepHold shows whether a finger is down.
 */
using System;
using Common;
using UIAnimation.Actions;
using UnityEngine;

/// <summary>
/// 长条音符
/// </summary>
public class GuideLongNote : GuideNote
{
    /// <summary>
    /// 表现条
    /// </summary>
    [SerializeField]
    private ActionRunner m_animPressing;

    //按住特效
    private GameObject m_effectPressed;
    //命中特效
    private GameObject m_effectBoom;
    //perfect特效
    private GameObject m_effectPerfect;
    //cool特效
    private GameObject m_effectCool;
    //miss特效
    private GameObject m_effectMiss;
    /// <summary>
    /// Looping sound of the current hold. CleanLongEffAudio stops it and sets it to null, so later
    /// calls do nothing.
    /// </summary>
    private AudioSource LongEffAudio;
    //长按音符的结算数据
    private eGuideNoteJudgeLevel curLevel;

    /// <summary>
    /// Invoked by OnReStart each time a hold ends as a failure.
    /// </summary>
    public Action OnFaild;
    //手指是否按住
    public bool isKeepHold = false;
    //表现条是否已经播放完毕
    private bool m_pressFinished = false;

    private void CleanLongEffAudio()
    {
        if (LongEffAudio != null)
        {
            LongEffAudio.loop = false;
            LongEffAudio.Stop();
            LongEffAudio = null;
        }
    }

    protected override void Start()
    {
        base.Start();
        UIEventListener.Get(m_button.gameObject).onPress = OnPressButton;
        // Completing the bar animation ends a successful hold by calling this class's Hide
        // override.
        m_animPressing.OnFinishedAllActionsEvent += Hide;
        LoadEffect();
    }

    private void LoadEffect()
    {
        //按住
        var effect = new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_Note_Hold");
        // Only the first child of the hold effect is left active. The effect is parented to this
        // note and stays hidden until a press.
        LoadEffect(effect, transform, transform.position, obj =>
        {
            for (var i = 0; i < obj.transform.childCount; i++)
            {
                obj.transform.GetChild(i).gameObject.SetActive(i == 0);
            }
            m_effectPressed = obj;
        });

        //命中
        var effect1 = new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_Note_Boom_common");
        LoadEffect(effect1, transform.parent, transform.position, obj =>
        {
            m_effectBoom = obj;
        });

        //perfect
        var effect2 = new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_Note_Perfect");
        LoadEffect(effect2, transform.parent, transform.position, obj =>
        {
            m_effectPerfect = obj;
        });

        //cool
        var effect4 = new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_Note_Cool");
        LoadEffect(effect4, transform.parent, transform.position, obj =>
        {
            m_effectCool = obj;
        });

        //miss
        var effect5 = new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_Note_Miss");
        LoadEffect(effect5, transform.parent, transform.position, obj =>
        {
            m_effectMiss = obj;
        });
    }

    //按住的时候持续长按节拍的结算判断
    private void OnPressButton(GameObject go, bool state)
    {
        if (state)
        {
            // The judgement is taken at press time from the base timer and kept in curLevel for
            // Hide. The effect plays now without audio, so the voice sounds only once, at the end.
            curLevel = CheckIsSuccess(eGuideNoteType.longer);
            PlayLevelEffect(curLevel, false);
            // Reset before running the bar, so a release during this hold counts as early until
            // the animation finishes.
            m_pressFinished = false;
            m_animPressing.Run();
            m_effectPressed.SetActive(true);
            LongEffAudio = AudioManager.PlayLoopEffAudio("long_normal");
            isKeepHold = true;
        }
        else
        {
            // Any release ends the hold. It calls OnReStart, which plays miss, only when the bar
            // had not finished yet.
            CleanLongEffAudio();
            m_animPressing.Stop();
            m_effectPressed.SetActive(false);
            if (!m_pressFinished)
                OnReStart();
            isKeepHold = false;
        }
    }

    /// <summary>
    /// Turns off the four result effects; the hold effect is handled by the press handler and Show
    /// instead.
    /// </summary>
    public void HideEffect()
    {
        m_effectBoom.gameObject.SetActive(false);
        m_effectPerfect.gameObject.SetActive(false);
        m_effectCool.gameObject.SetActive(false);
        m_effectMiss.gameObject.SetActive(false);
    }


    
    //松手播放失败特效
    public void OnReStart()
    {
        if (OnFaild != null)
            OnFaild();
        // Miss is played regardless of curLevel, so an early release overrides a perfect or cool
        // judgement made at press time.
        m_effectMiss.gameObject.SetActive(false);
        m_effectMiss.gameObject.SetActive(true);
        PlayLevelAudio(eGuideNoteJudgeLevel.miss);
    }

    public override void Show()
    {
        base.Show();
        m_animPressing.Stop();
        // The hold effect may not be loaded yet when Show runs, hence the check before using it.
        if (m_effectPressed)
        {
            m_effectPressed.SetActive(false);
        }
    }

    //长按音符松手播放结算效果
    public bool CheckHaveDone()
    {
        //長押しはノーツ判定終わった後もモーションを呼ぶのでこの関数でノーツ判定したかどうかをチェック
        if (!haveDone)
        {
            m_effectMiss.gameObject.SetActive(false);
            m_effectMiss.gameObject.SetActive(true);
        }
        // haveDone is set by CheckIsSuccess on a press, so this returns false only when no press
        // was judged since AutoPlayAnim reset it.
        return haveDone;
    }

    protected override void Hide()
    {
        base.Hide();
        // Marking the hold finished makes the release that follows skip OnReStart and its miss.
        m_pressFinished = true;
        CleanLongEffAudio();
        AudioManager.PlayAudio("long_normal_end", eAudioChannel.Sound_Effect);
        PlayLevelEffect(curLevel);
    }

    /// <summary>
    /// Perfect and cool restart their label effect plus the common hit effect, while miss restarts
    /// only the miss effect. Any other level shows nothing but still reaches PlayLevelAudio when
    /// isPlayAudio is true.
    /// </summary>
    protected void PlayLevelEffect(eGuideNoteJudgeLevel cur,bool isPlayAudio = true)
    {
        switch (cur)
        {
            case eGuideNoteJudgeLevel.perfect:
                m_effectPerfect.gameObject.SetActive(false);
                m_effectPerfect.gameObject.SetActive(true);
                m_effectBoom.gameObject.SetActive(false);
                m_effectBoom.gameObject.SetActive(true);
                break;
            case eGuideNoteJudgeLevel.cool:
                m_effectCool.gameObject.SetActive(false);
                m_effectCool.gameObject.SetActive(true);
                m_effectBoom.gameObject.SetActive(false);
                m_effectBoom.gameObject.SetActive(true);
                break;
            case eGuideNoteJudgeLevel.miss:
                m_effectMiss.gameObject.SetActive(false);
                m_effectMiss.gameObject.SetActive(true);
                break;
        }

        if (isPlayAudio)
        {
            PlayLevelAudio(cur);
        }
    }

    
}
