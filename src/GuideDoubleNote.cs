/*
 * Drives a guide note made of two targets that counts as hit when both are pressed at nearly the
 * same moment. Each collider's press handler stores Time.time on press and clears it on release.
 * Update compares the two times every frame. When both are set and less than 0.1 s apart,
 * OnClickDouble hides the note, clears the times and plays the double-hit and perfect effects. A
 * plain click on either target only replays the two common hit effects. Effects are requested in
 * Start through the base LoadEffect, so their fields stay null until each load callback runs.
 */
using Common;
using UnityEngine;

/// <summary>
/// 双黄音符
/// </summary>
public class GuideDoubleNote : GuideNote
{
    /// <summary>
    /// 圆
    /// </summary>
    [SerializeField]
    private UISprite m_spriteCircle;

    //音符1
    [SerializeField]
    private GameObject m_note1;
    //音符1的锚点
    [SerializeField]
    private Transform m_lightPos1;
    
    //音符2
    [SerializeField]
    private GameObject m_note2;
    //音符2的锚点
    [SerializeField]
    private Transform m_lightPos2;

    /// <summary>
    /// 双击的按钮
    /// </summary>
    [SerializeField]
    private Collider m_button2;

    //连线和命中提示
    private GameObject m_effectShark;
    //点击note1命中
    private GameObject m_effectBoomCommon1;
    //点击note2命中
    private GameObject m_effectBoomCommon2;
    //双频特效
    private GameObject m_effectBoomBlue1;
    //双频特效
    private GameObject m_effectBoomBlue2;
    //perfect特效
    private GameObject m_effectPerfect;

    /// <summary>
    /// Time.time of the current press on the first target, or null while it is not held. It is
    /// cleared by release, by OnClickDouble and by Show.
    /// </summary>
    private float? m_pressNote1Time;
    private float? m_pressNote2Time;

    public GameObject Note1 => m_note1;
    public GameObject Note2 => m_note2;

    /// <summary>
    /// Enables or disables both colliders together, so the second target cannot stay clickable when
    /// m_button is disabled.
    /// </summary>
    public override bool ButtonEnable
    {
        set
        {
            base.ButtonEnable = value;
            m_button2.enabled = value;
        }
    }
    
    protected override void Start()
    {
        base.Start();
        // Both colliders share one click handler, while each gets its own press handler so the two
        // press times are tracked separately.
        UIEventListener.Get(m_button.gameObject).onClick = OnClickButton;
        UIEventListener.Get(m_button2.gameObject).onClick = OnClickButton;
        UIEventListener.Get(m_button.gameObject).onPress = OnPressButton1;
        UIEventListener.Get(m_button2.gameObject).onPress = OnPressButton2;
        LoadEffect();
    }

    /// <summary>
    /// Replays both common hit effects whichever target was clicked, with no timing judgement.
    /// Turning an effect off and then on restarts it even if it is already showing.
    /// </summary>
    private void OnClickButton(GameObject go)
    {
        m_effectBoomCommon1.SetActive(false);
        m_effectBoomCommon1.SetActive(true);
        
        m_effectBoomCommon2.SetActive(false);
        m_effectBoomCommon2.SetActive(true);
    }

    /// <summary>
    /// A release clears the time, so a held finger keeps its original press time and a new press
    /// gets a fresh one.
    /// </summary>
    private void OnPressButton1(GameObject go, bool pressed)
    {
        if (pressed)
        {
            m_pressNote1Time = Time.time;
        }
        else
        {
            m_pressNote1Time = null;
        }
    }
    
    private void OnPressButton2(GameObject go, bool pressed)
    {
        if (pressed)
        {
            m_pressNote2Time = Time.time;
        }
        else
        {
            m_pressNote2Time = null;
        }
    }

    /// <summary>
    /// Runs once per matched pair, because clearing both times stops Update from calling it again
    /// on the next frame. It shows the perfect effect without calling CheckIsSuccess.
    /// </summary>
    private void OnClickDouble()
    {
        Hide();
        
        m_pressNote1Time = null;
        m_pressNote2Time = null;

        AudioManager.PlayAudio("single_normal", eAudioChannel.Sound_Effect);
        m_effectBoomBlue1.gameObject.SetActive(false);
        m_effectBoomBlue1.gameObject.SetActive(true);
        m_effectBoomBlue2.gameObject.SetActive(false);
        m_effectBoomBlue2.gameObject.SetActive(true);
        
        m_effectPerfect.gameObject.SetActive(false);
        m_effectPerfect.gameObject.SetActive(true);
    }

    private void LoadEffect()
    {
        //连线或者提示命中
        var effect = new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "Note_Light");
        // The linking effect keeps only its first child active. It is parented to this note and
        // drawn relative to m_spriteCircle, with an offset of -1, through UIRenderQueueSorter.
        LoadEffect(effect, transform, transform.position, obj =>
        {
            for (var i = 0; i < obj.transform.childCount; i++)
            {
                obj.transform.GetChild(i).gameObject.SetActive(i == 0);
            }
            m_effectShark = obj;
            m_effectShark.SetActive(true);
            var go = m_effectShark.AddComponent<UIRenderQueueSorter>();
            go.Initialize();
            go.Source = m_spriteCircle;
            go.Offset = -1;

            // Every UVChainLightning under the effect is pointed from m_lightPos1 to m_lightPos2,
            // so it spans the two targets.
            var items = m_effectShark.GetComponentsInChildren<UVChainLightning>();
            for (var i = 0; i < items.Length; i++)
            {
                items[i].start = m_lightPos1;
                items[i].target = m_lightPos2;
            }
        });
        
        
        //点击命中
        var effect1 = new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_Note_Boom_common");
        // One EffectAssetItem instance serves both targets. The base list records it once for
        // destruction, and each load callback places its own copy at one note's position.
        LoadEffect(effect1, transform, m_note1.transform.position, obj =>
        {
            m_effectBoomCommon1 = obj;
        });
        LoadEffect(effect1, transform, m_note2.transform.position, obj =>
        {
            m_effectBoomCommon2 = obj;
        });
        //双音符命中
        var effect3 = new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_Note_Boom_common");
        // These copies go under the parent transform rather than under this note.
        LoadEffect(effect3, transform.parent, m_note1.transform.position, obj =>
        {
            m_effectBoomBlue1 = obj;
        });
        LoadEffect(effect3, transform.parent, m_note2.transform.position, obj =>
        {
            m_effectBoomBlue2 = obj;
        });

        var effect2 = new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_Note_Perfect");
        LoadEffect(effect2, transform.parent, transform.position, obj =>
        {
            m_effectPerfect = obj;
        });
    }

    private void Update()
    {
        // Example: presses at 2.00 s and 2.05 s differ by 0.05 and trigger the double hit, but
        // 2.00 s and 2.15 s do not. Held times never change, so that pair cannot match until one
        // target is released and pressed again.
        if (m_pressNote1Time != null && m_pressNote2Time != null && Mathf.Abs((float)m_pressNote1Time - (float)m_pressNote2Time) < 0.1f)
        {
            OnClickDouble();
        }
    }

    public override void Show()
    {
        base.Show();
        // Clearing the press times on each show stops a press held from an earlier showing from
        // matching a new one.
        m_pressNote1Time = null;
        m_pressNote2Time = null;
    }
}
