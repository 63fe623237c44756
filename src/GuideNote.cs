/*
 * Base behaviour shared by the guide notes: it runs the approach animation, times how long the
 * note has been running, judges a press against that time and plays the matching voice line.
 * AutoPlayAnim resets the timer and haveDone and stores one-shot callbacks, and Update adds frame
 * time. CheckIsSuccess maps the elapsed time to perfect, cool or miss. OnPlayerFinish hides the
 * note, fires the success callbacks on a non-miss and plays audio. LoadEffect instantiates effect
 * prefabs and records their assets so OnDestroy can release them.
 */
using System;
using System.Collections.Generic;
using Common;
using UnityEngine;

/// <summary>
/// Note的基类
/// </summary>
public class GuideNote : UI_BaseWidget
{
    /// <summary>
    /// 动画
    /// </summary>
    [SerializeField]
    protected UIAnimation.Actions.ActionRunner m_anim = null;

    /// <summary>
    /// 按钮的碰撞盒
    /// </summary>
    [SerializeField]
    protected Collider m_button;

    /// <summary>
    /// 隐藏时的回调
    /// </summary>
    private Action m_onHide;

    /// <summary>
    /// 动画完成时的回调
    /// </summary>
    private Action m_onAnimFinished;

    /// <summary>
    /// 玩家操作成功时的回调
    /// </summary>
    private Action m_onPlayerActionSuccess;

    /// <summary>
    /// One-shot callback set through OnClickDone and invoked on a non-miss in OnPlayerFinish.
    /// </summary>
    private Action m_onClickSuccess;

    //本次节拍的判定结果
    public eGuideNoteJudgeLevel judgeLevel;

    //当前节拍是否结束判定
    protected bool haveDone = false;

    /// <summary>
    /// Every asset passed to LoadEffect, kept so that OnDestroy can destroy each one.
    /// </summary>
    private List<EffectAssetItem> m_effectAssets = new List<EffectAssetItem>();
    
    /// <summary>
    /// 按钮是否可以点击
    /// </summary>
    public virtual bool ButtonEnable
    {
        // Setter only. GuideDoubleNote overrides it to toggle its second collider as well.
        set
        {
            m_button.enabled = value;
        }
    }

    /// <summary>
    /// 音符隐藏时的回调
    /// </summary>
    public Action OnHide
    {
        set
        {
            m_onHide = value;
        }
    }

    public Action OnClickDone
    {
        set
                 {
            m_onClickSuccess = value;
        }
    }

    //计时器
    private float timer = 0;
    
    /// <summary>
    /// The animation's finish event goes through OnPlayAnimFinished, so the stored callback runs
    /// once per PlayAnim or AutoPlayAnim.
    /// </summary>
    protected virtual void Start()
    {
        m_anim.OnFinishedAllActionsEvent += OnPlayAnimFinished;
    }


    /// <summary>
    /// 显示节拍
    /// </summary>
    public virtual void Show()
    {
        base.Show = true;
        m_anim.Stop();
    }

    //更新计时器
    public virtual void Update()
    {
        // Time elapsed since the last AutoPlayAnim, which CheckIsSuccess judges against. Nothing
        // here stops it from growing while the note waits.
        timer += Time.deltaTime;
    }
    
    /// <summary>
    /// Unlike AutoPlayAnim, this neither stops the animation first nor resets the timer or
    /// haveDone.
    /// </summary>
    public virtual void PlayAnim(Action onAnimFinished)
    {
        m_anim.Run();
        m_onAnimFinished = onAnimFinished;
    }

    public virtual void AutoPlayAnim(Action onAnimFinished, Action onPlayerActionSuccess)
    {
        // Resetting the timer starts the judging window. Resetting haveDone lets CheckHaveDone
        // report a miss if nothing is pressed.
        timer = 0;
        haveDone = false;
        
        m_anim.Stop();
        m_anim.Run();
        m_onAnimFinished = onAnimFinished;
        m_onPlayerActionSuccess = onPlayerActionSuccess;
    }
    
    /// <summary>
    /// The callback is cleared after it runs, so a second finish event does nothing until a new
    /// callback is stored.
    /// </summary>
    protected virtual void OnPlayAnimFinished()
    {
        if (m_onAnimFinished != null)
        {
            m_onAnimFinished.Invoke();
            m_onAnimFinished = null;
        }
    }

    /// <summary>
    /// m_onHide is cleared after use, so a callback set through OnHide fires on one hide only.
    /// </summary>
    protected virtual void Hide()
    {
        base.Show = false;
        if (m_onHide != null)
        {
            m_onHide.Invoke();
            m_onHide = null;
        }
    }

    /// <summary>
    /// The note is hidden and marked done before judging, whatever the result. Only a non-miss runs
    /// and clears the two success callbacks, while the voice line plays for every result.
    /// </summary>
    protected virtual eGuideNoteJudgeLevel OnPlayerFinish(eGuideNoteType noteType)
    {
        base.Show = false;
        //指示部分已经被触发
        haveDone = true;
        eGuideNoteJudgeLevel noteJudgeLevel = CheckIsSuccess(noteType);
        if (noteJudgeLevel != eGuideNoteJudgeLevel.miss)
        {
            haveDone = true;
            //播放玩家点击的成功的动画
            if (m_onPlayerActionSuccess != null)
            {
                m_onPlayerActionSuccess.Invoke();
                m_onPlayerActionSuccess = null;
            }

            //点击进行下一步操作
            if (m_onClickSuccess != null)
            {
                m_onClickSuccess.Invoke();
                m_onClickSuccess = null;
            }
        }
        PlayLevelAudio(noteJudgeLevel);
        return noteJudgeLevel;
    }

    //加载特效
    protected void LoadEffect(EffectAssetItem effect,Transform parent,Vector3 position,System.Action<GameObject> onFinished)
    {
        // A null effect is ignored and onFinished never runs, leaving the caller's field unset.
        if (effect == null)
            return;
        // The same EffectAssetItem can be loaded several times but is recorded only once.
        if (!m_effectAssets.Contains(effect))
            m_effectAssets.Add(effect);
        // The copy is created inactive and placed under parent at unit scale and at the given
        // world position, and callers decide when to show it. Fields assigned in onFinished stay
        // null until this callback runs.
        effect.Load(() =>
        {
            GameObject obj = UnityEngine.Object.Instantiate(effect.Prefab) as GameObject;
            obj.SetActive(false);
            obj.transform.parent = parent;
            obj.transform.localScale = Vector3.one;
            obj.transform.position = position;
            onFinished(obj);
        });
    }

    //检查点击按钮得到的判定结果
    protected eGuideNoteJudgeLevel CheckIsSuccess(eGuideNoteType noteType = eGuideNoteType.simple)
    {
        // Any judged press counts as done, including a miss.
        haveDone = true;
        var noteJudgeLevel = eGuideNoteJudgeLevel.miss;
        UnityEngine.Debug.Log("Time"+timer.ToString());
        switch (noteType)
        {
            case eGuideNoteType.simple:
            case eGuideNoteType.slider:
                // Example: a timer of 1.0 gives perfect, 0.5 gives cool, and 0.2 or 1.5 gives
                // miss.
                if (timer > 0.7f && timer < 1.3f)
                {
                    noteJudgeLevel = eGuideNoteJudgeLevel.perfect;
                }
                else if(timer > 1.3f || timer < 0.3f)
                {
                    noteJudgeLevel = eGuideNoteJudgeLevel.miss;
                }
                else if(timer > 0.3f && timer < 0.7f)
                {
                    noteJudgeLevel = eGuideNoteJudgeLevel.cool;
                }
                break;
            // Hold notes use the same windows as taps.
            case eGuideNoteType.longer:
                if (timer > 0.7f && timer < 1.3f)
                {
                    noteJudgeLevel = eGuideNoteJudgeLevel.perfect;
                }
                else if (timer > 1.3f || timer < 0.3f)
                {
                    noteJudgeLevel = eGuideNoteJudgeLevel.miss;
                }
                else if (timer > 0.3f && timer < 0.7f)
                {
                    noteJudgeLevel = eGuideNoteJudgeLevel.cool;
                }
                break;
            // Note types not listed above are always judged miss.
            default:
                noteJudgeLevel = eGuideNoteJudgeLevel.miss;
                break;
        }
        return noteJudgeLevel;
    }

    //播放音符的命中效果
    public void PlayLevelAudio(eGuideNoteJudgeLevel level)
    {
        // When guide audio is off, nothing plays for any level.
        if (!GameDefine.IsOpenGuideAudio)
        {
            return;
        }
        else
        {
            switch (level)
            {
                case eGuideNoteJudgeLevel.perfect:
                    AudioManager.PlayAudio("guideaudio_perfect", eAudioChannel.Dub);
                    break;
                case eGuideNoteJudgeLevel.cool:
                    AudioManager.PlayAudio("guideaudio_great", eAudioChannel.Dub);
                    break;
                case eGuideNoteJudgeLevel.miss:
                    AudioManager.PlayAudio("guideaudio_miss", eAudioChannel.Dub);
                    break;
            }
        }

    }

    private void OnDestroy()
    {
        for(int i = 0; i < m_effectAssets.Count;i++)
        {
            m_effectAssets[i].Destroy();
        }
    }
}
