/*
 * Runs a configured tutorial from a single scene object. The object loads a guide window and a
 * step table, then each frame decides which step to show, runs it and reports progress to the
 * server. At startup the server's saved progress becomes one waiting step per system ID, the
 * listening list. Update picks the first of these whose conditions hold and runs it through
 * RunStep, and TryTriggerNextStep walks on until a system has no steps left and is dropped. Break
 * rules decide where an interrupted module resumes, skip requests go to the server and their
 * replies re-enter the same path, and EndGuide tears everything down when the list empties or the
 * connection drops.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;
using Modules.UI;
using Common;
using static Common.AppInterface;
using Common.Messenger;
using ClientData;
using JallaRa.Network.Utility;
using JallaRa;
using Analysis;

public class NoviceGuide : MonoBehaviour
{
    /**Steps{*/
    private List<NoviceGuideConfig.Step> m_listeningSteps = new List<NoviceGuideConfig.Step>();
    /**Steps}*/

    /**Max Block Time {*/
    private const float MaxBlockTime = 10f;
    /**Max Block Time }*/

    /**Window {*/
    private UI_NoviceGuideWnd m_guideWindow;
    private UI_NoviceGuideSelectWnd m_guideSelectWindow;
    private UI_MsgWaitWnd m_msgWaitWnd;
    private UI_LoadingWnd m_loadingWnd;
    /// <summary>
    /// Owns the loaded UI prefab. Initialize replaces it when moving from the select window to the
    /// regular window, and EndGuide destroys it.
    /// </summary>
    private NGUIAssetItem m_asset;
    /**Window }*/

    /**Windows {*/
    private UI_NoviceGuideWnd GuideWindow { get { return m_guideWindow; } }
    private UI_NoviceGuideSelectWnd GuideSelectWindow { get { return m_guideSelectWindow; } }
    private UI_MsgWaitWnd MsgWaitWnd
    {
        get
        {
            // FindObjectOfType searches the whole scene, so the result is cached. Unity's
            // overloaded null check treats a destroyed cached window as null, so the next access
            // searches again.
            if (m_msgWaitWnd == null)
            {
                m_msgWaitWnd = FindObjectOfType<UI_MsgWaitWnd>();
            }
            return m_msgWaitWnd;
        }
    }
    /// <summary>
    /// Not cached, so every access searches the scene.
    /// </summary>
    private UI_ItemRewardWnd RewardWnd { get { return FindObjectOfType<UI_ItemRewardWnd>(); } }
    private UI_LoadingWnd LoadingWnd
    {
        get
        {
            if (m_loadingWnd == null)
            {
                m_loadingWnd = FindObjectOfType<UI_LoadingWnd>();
            }
            return m_loadingWnd;
        }
    }
    /**Windows }*/

    /**Config {*/
    private NoviceGuideConfig m_config;
    /**Config }*/

    /**Current & UnForce {*/
    public NoviceGuideConfig.Step NoviceGuideStep()
    {
        return m_currentStep;
    }
    private NoviceGuideConfig.Step m_currentStep;
    /// <summary>
    /// Free-finger hint offered when no listening step is ready. FindUnForceStep chooses it, and
    /// Update shows it at most once until RunStep clears m_unForceStepTriggered.
    /// </summary>
    private NoviceGuideConfig.Step m_unForceStep;
    /**Current & UnForce }*/

    /**Triggered {*/
    private bool m_triggered;
    private bool m_unForceStepTriggered;
    /**Triggered }*/

    /**Breaks {*/
    private List<Process> m_process;
    /**Breaks }*/

    /**Timers {*/
    private float m_breakTimer;
    private float m_blockTimer;
    /**Timers }*/

    /**Loaded Flag {*/
    private bool m_loadedConfigFinished;
    /**Loaded Flag }*/

    private bool m_showSelectWnd;

    /**Instance {*/
    private static NoviceGuide s_instance;
    public static NoviceGuide Instance { get { return s_instance; } }

    public static bool ListeningSpirit
    {
        get
        {
            if (Instance != null)
            {
                // True only when a Spirit-tagged step is waiting and no step of system 1 is
                // waiting.
                var hasSpiritStep = Instance.m_listeningSteps.Any(s => s.Tag == "Spirit");

                if (hasSpiritStep)
                {
                    return Instance.m_listeningSteps.All(s => s.SystemID != 1); ;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// True whenever any Wishing-tagged step is waiting, whether or not system 1 is.
    /// </summary>
    public static bool ListeningWishingWell
    {
        get
        {
            if (Instance != null)
            {
                return Instance.m_listeningSteps.Any(s => s.Tag == "Wishing");
            }

            return false;
        }
    }

    public static bool IsRunning
    {
        get
        {
            if (Instance != null)
            {

                // Running means a step is in progress or, failing that, a system-1 step is still
                // waiting. Waiting steps of other systems do not count.
                bool moduleNoviceGudie = Instance.m_currentStep != null;
                bool waitNoviceGuideModule = false;
                if (!moduleNoviceGudie)
                {
                    waitNoviceGuideModule = Instance.m_listeningSteps.Any(s => s.SystemID == 1);
                }
                return moduleNoviceGudie || waitNoviceGuideModule;
            }

            return false;
        }
    }
    /**Instance }*/

    /**SendMsg {*/
    public const string Str_OnSkipGuideSuc = "Str_OnSkipGuideSuc";
    /**SendMsg }*/
    public static bool TryStart(List<Process> process, bool showSelectWnd)
    {
        // Returns false only when the guide is disabled in config. An existing instance is kept,
        // the new arguments are ignored, and true is returned.
        if (!GameConfig.OpenNoviceGuide) return false;

        if (!s_instance)
        {
            GameObject go = new GameObject("NoviceGuide");
            s_instance = go.AddComponent<NoviceGuide>();
            s_instance.Initialize(process, showSelectWnd);
        }

        return true;
    }
    private static void SaveStep(int systemId, int moduleId, int stepId)
    {
        // IDs are narrowed to bytes for the message, so values above 255 wrap.
        ClientHandle.SendMsg_SaveNoviceGuideProgress((byte)systemId, (byte)moduleId, (byte)stepId);
    }
    private static string GetRandomPassword(int len)
    {
        string passStr = "";
        // Each digit comes from one random byte. Bytes of 252 and above are drawn again, leaving
        // 252 = 28 × 9 values, so byte % 9 gives the digits 0 through 8 with equal probability.
        using (var rng = new System.Security.Cryptography.RNGCryptoServiceProvider())
        {
            byte[] buffer = new byte[1];
            for (int i = 0; i < len; i++)
            {
                do
                {
                    rng.GetBytes(buffer);
                } while (buffer[0] >= 252);
                int randomNum = buffer[0] % 9;
                char num = char.Parse(randomNum.ToString());
                passStr += num.ToString();
            }
        }
        return passStr;
    }
    public static void TryEndGuide()
    {
        // Does nothing when no instance exists.
        if (s_instance)
        {
            s_instance.EndGuide();
        }
    }

    private void Initialize(List<Process> process, bool showSelectWnd)
    {
        // Both branches load a prefab asynchronously. Only once it has loaded do they reset the
        // trigger flags, store the progress list (null becomes empty) and load the step table,
        // which calls StartGuide when ready.
        m_showSelectWnd = showSelectWnd;
        if (showSelectWnd)
        {
            m_asset = new NGUIAssetItem("ui_novice_guide", "ui_novice_select_guide");
            m_asset.Load(() =>
            {
                GameObject go = m_asset.AddToUIRoot();
                m_guideSelectWindow = go.GetComponent<UI_NoviceGuideSelectWnd>();
                // The first callback re-enters Initialize in regular-window mode, which loads the
                // guide window and the step table again and turns m_showSelectWnd off. The second
                // callback asks the server to skip the system guide.
                m_guideSelectWindow.Initialize(() =>
                {
                    Initialize(process, false);
                }, () =>
                {
                    SendMsgToSkipSystemGuide();
                });
                m_triggered = false;
                m_unForceStepTriggered = false;
                m_process = process ?? new List<Process>();
                m_config = new NoviceGuideConfig();
                m_config.Initialize(StartGuide);
            });
        }
        else
        {
            m_asset = new NGUIAssetItem("ui_novice_guide", "ui_novice_guide");
            m_asset.Load(() =>
            {
                GameObject go = m_asset.AddToUIRoot();
                m_guideWindow = go.GetComponent<UI_NoviceGuideWnd>();
                m_triggered = false;
                m_unForceStepTriggered = false;
                m_process = process ?? new List<Process>();
                m_config = new NoviceGuideConfig();
                m_config.Initialize(StartGuide);
            });
        }
    }
    private void StartGuide()
    {
        // An empty table ends the guide at once, and so does an empty listening list further down.
        if (m_config.Items.Count < 1)
        {
            EndGuide();
            return;
        }
        if (m_showSelectWnd)
        {
            InitGuideAudioVolume();
        }
        // Scans system IDs from 1 up to the SystemID of the table's last item. A system with saved
        // progress resumes through its break rule: saved (2,3,4) with rule Restart waits at
        // (2,3,1). A system without progress waits at module 1 step 1, and a null result means
        // nothing is left for that system.
        for (int systemId = 1; systemId <= m_config.Items.Last().SystemID; systemId++)
        {
            if (m_listeningSteps.Any(s => s.SystemID == systemId))
            {
                Debug.LogWarning("Exist the same system id, system id: " + systemId);
                continue;
            }
            var process = m_process.FirstOrDefault(p => p.SystemId == systemId);
            NoviceGuideConfig.Step step = null;
            if (process != null)
            {
                var processStep = GetInvalidStep(process.SystemId, process.ModuleId, process.StepId);
                if (processStep != null)
                {
                    step = GetResumeStep(processStep);
                }
            }
            else
            {
                step = GetInvalidStep(systemId, 1, 1);
            }
            if (step != null)
                m_listeningSteps.Add(step);
        }
        if (m_listeningSteps.Count < 1)
        {
            EndGuide();
            return;
        }
        // Sorting and choosing the unforced step must happen before the loaded flag is set,
        // because Update reads both from the next frame on.
        SortListeningSteps();
        FindUnForceStep();
        SetCurrentStep(null);
        m_loadedConfigFinished = true;
    }
    ///设置声音
    private void InitGuideAudioVolume()
    {
        // Each channel is set through two AudioManager calls with the same value.
        AudioManager.SetAudioVolume(eAudioChannel.BGM, 0.4f);
        AudioManager.SetAudioVol(eAudioChannel.BGM, 0.4f);

        AudioManager.SetAudioVolume(eAudioChannel.Sound_Effect, 0.8f);
        AudioManager.SetAudioVol(eAudioChannel.Sound_Effect, 0.8f);

        AudioManager.SetAudioVolume(eAudioChannel.Dub, 0.8f);
        AudioManager.SetAudioVol(eAudioChannel.Dub, 0.8f);
    }
    private void SortListeningSteps()
    {
        // Sorts by FingerOrder from index 1 on, so the first entry keeps its place. StartGuide
        // guarantees at least one entry, so the range length is never negative.
        m_listeningSteps.Sort(1, m_listeningSteps.Count - 1, new ListeningStepSorter());
    }
    private void FindUnForceStep()
    {
        // No free-finger hint is offered while system 1 still waits. Otherwise the hint is step 1
        // of the module of the first listening entry whose step 1 has type FreeFinger. GetStep
        // looks it up exactly, because GetInvalidStep would skip FreeFinger steps.
        var hasSystem1Step = m_listeningSteps.Any(s => s.SystemID == 1);
        if (hasSystem1Step)
        {
            m_unForceStep = null;
            return;
        }
        for (int i = 0; i < m_listeningSteps.Count; i++)
        {
            var s = m_listeningSteps[i];
            var step = GetStep(s.SystemID, s.ModuleID, 1);
            if (step != null && step.GuideType == NoviceGuideConfig.GuideType.FreeFinger)
            {
                m_unForceStep = step;
                break;
            }
        }
    }
    private NoviceGuideConfig.Step GetResumeStep(NoviceGuideConfig.Step breakStep)
    {
        // The step's ModuleBreakRules picks the resume position. Restart goes to step 1 of the
        // same module, Resume to the first ResumeSteps entry (step 1 if the array is empty), and
        // Skip to step 1 of the next module. Any other rule throws, and the position then passes
        // through GetInvalidStep.
        if (breakStep == null) return null;

        var systemId = breakStep.SystemID;
        int moduleId, stepId;
        switch (breakStep.ModuleBreakRules)
        {
            case NoviceGuideConfig.BreakRules.Restart:
                moduleId = breakStep.ModuleID;
                stepId = 1;
                break;
            case NoviceGuideConfig.BreakRules.Resume:
                moduleId = breakStep.ModuleID;
                stepId = breakStep.ResumeSteps.Length > 0 ? breakStep.ResumeSteps[0] : 1;
                break;
            case NoviceGuideConfig.BreakRules.Skip:
                moduleId = breakStep.ModuleID + 1;
                stepId = 1;
                break;
            default:
                throw new InvalidOperationException("Unknown break rules: " + breakStep.ModuleBreakRules);
        }

        return GetInvalidStep(systemId, moduleId, stepId);
    }
    private void SetCurrentStep(NoviceGuideConfig.Step step)
    {
        m_currentStep = step;
        // Every change of step clears the triggered flag and the block timer, so a new step must
        // meet its conditions before it runs. The break timer is reset only when a step triggers.
        m_triggered = false;
        m_blockTimer = 0f;
    }
    public void Clear()
    {
        // Drops the current step without advancing, so Update chooses again from the listening
        // steps.
        SetCurrentStep(null);
    }
    public void TryTriggerNextStep()
    {
        var step = m_currentStep;
        var systemId = step.SystemID;
        var moduleId = step.ModuleID;
        // Requires m_currentStep. By default the next step is StepID + 1 in the same module.
        var stepId = step.StepID + 1;

        var breakStep = GetBreakStep(systemId, moduleId);
        // When this module's saved break step uses Resume, ResumeSteps also serves as a jump list.
        // With ResumeSteps {3, 7}, finishing step 3 goes to step 7 instead of 4. A jump applies
        // only when a positive entry follows the matching one.
        if (breakStep != null && breakStep.ModuleBreakRules == NoviceGuideConfig.BreakRules.Resume)
        {
            for (int i = 0; i < breakStep.ResumeSteps.Length; i++)
            {
                if (step.StepID == breakStep.ResumeSteps[i] && i < breakStep.ResumeSteps.Length - 1 && breakStep.ResumeSteps[i + 1] > 0)
                {
                    stepId = breakStep.ResumeSteps[i + 1];
                    break;
                }
            }
        }

        // GetInvalidStep may move to the next module or past FreeFinger steps. The analytics event
        // below reports the requested module and step, not the resolved ones.
        var nextStep = GetInvalidStep(systemId, moduleId, stepId);
        SetCurrentStep(nextStep);
        if (systemId == 1)
        {
            AnalysisManager.FireBaseStepEvent(moduleId, stepId);
        }

        // A null next step means this system's guide is finished. Its listening entry is removed,
        // the unforced hint is recomputed and the window hidden, and Update then picks another
        // waiting system or ends the guide.
        if (nextStep == null)
        {
            if (systemId == 1)
            {
                AnalysisManager.TrackCommonEvent(AnalysisEventType.COMPLETE_NOVICE_TUTORIAL);
            }
            var index = m_listeningSteps.FindIndex(s => s.SystemID == systemId);
            if (index >= 0)
            {
                m_listeningSteps.RemoveAt(index);
                if (m_unForceStep != null && m_unForceStep.SystemID == systemId)
                {
                    m_unForceStep = null;
                }
                FindUnForceStep();
            }
            UnlockScreen();
        }
    }
    private NoviceGuideConfig.Step GetBreakStep(int systemId, int moduleId)
    {
        // Matches both system and module, so progress saved in a different module of the same
        // system gives null.
        var process = m_process.FirstOrDefault(p => p.SystemId == systemId && p.ModuleId == moduleId);
        if (process == null)
            return null;
        return GetInvalidStep(process.SystemId, process.ModuleId, process.StepId);
    }
    private NoviceGuideConfig.Step GetStep(int system, int module, int step)
    {
        // Exact lookup that skips nothing, unlike GetInvalidStep.
        var index = m_config.Items.FindIndex(i => i.SystemID == system && i.ModuleID == module && i.StepID == step);
        if (index <= -1)
            return null;
        return m_config.Items[index];
    }
    private NoviceGuideConfig.Step GetInvalidStep(int system, int module, int step)
    {
        // A DoNothing step outside system 1 at exactly this position gives null. A missing
        // position falls through to step 1 of the next module, only one module ahead. A FreeFinger
        // result is passed over by recursion: with (2,1,9) missing the lookup moves to (2,2,1),
        // and if that is FreeFinger the result is whatever (2,2,2) resolves to.
        var specialStep = m_config.Items.Find(i => i.SystemID == system && i.ModuleID == module && i.StepID == step);
        if (specialStep != null && specialStep.SystemID != 1 && specialStep.GuideType == NoviceGuideConfig.GuideType.DoNothing)
        {
            return null;
        }
        var index = m_config.Items.FindIndex(i => i.SystemID == system && i.ModuleID == module && i.StepID == step);
        if (index < 0)
        {
            module++;
            step = 1;
            index = m_config.Items.FindIndex(i => i.SystemID == system && i.ModuleID == module && i.StepID == step);
        }
        if (index > -1)
        {
            var ret = m_config.Items[index];
            if (ret.GuideType == NoviceGuideConfig.GuideType.FreeFinger)
                return GetInvalidStep(system, module, step + 1);
            return ret;
        }
        return null;
    }
    void Update()
    {
        // Per-frame state machine. Nothing runs until StartGuide has finished, and a lost
        // connection ends the guide.
        if (!m_loadedConfigFinished)
            return;

        if (CSingleton<ReStartGame>.Singleton.IsDisconnection)
        {
            EndGuide();
            return;
        }

        // Waits for the window of the active mode to exist, since asset loading is asynchronous.
        if ((m_showSelectWnd && GuideSelectWindow == null) || (!m_showSelectWnd && GuideWindow == null))
            return;
        if (m_currentStep != null)
        {
            if (!m_triggered)
            {
                if (SatisfyCondition(m_currentStep))
                {
                    m_breakTimer = 0f;
                    m_triggered = true;
                    if (m_currentStep.DelaySeconds > 0f)
                    {
                        // CancelInvoke keeps a retriggered step from running twice when an earlier
                        // delay has not fired yet.
                        CancelInvoke("RunStep");
                        Invoke("RunStep", m_currentStep.DelaySeconds);
                    }
                    else
                        RunStep();
                }
                else
                {
                    // An unmet condition either skips the step outright or, after MaxBlockTime
                    // seconds, hides the window; the step keeps waiting either way.
                    if (m_currentStep.SkipWhenConditionNotSatisfy)
                    {
                        TryTriggerNextStep();
                        return;
                    }
                    m_blockTimer += Time.deltaTime;
                    if (m_blockTimer > MaxBlockTime)
                    {
                        m_blockTimer = 0f;
                        UnlockScreen();
                    }
                }
            }
            else
            {
                // Zero or less disables AutoBreak. Otherwise AutoBreak fires on every frame once
                // the triggered step has lasted longer than AutoBreakTime.
                if (m_currentStep.AutoBreakTime > 0f)
                {
                    m_breakTimer += Time.deltaTime;
                    if (m_breakTimer > m_currentStep.AutoBreakTime)
                    {
                        AutoBreak();
                    }
                }

                // If the window does not report success within MaxBlockTime, the step is marked
                // untriggered, so its conditions are checked again and it runs again.
                if (TriggeredSucceed())
                {
                    m_blockTimer = 0f;
                }
                else
                {
                    m_blockTimer += Time.deltaTime;
                    if (m_blockTimer > MaxBlockTime)
                    {
                        m_triggered = false;
                        m_blockTimer = 0f;
                    }
                }
            }
        }
        else
        {
            // With no step in progress, the first listening step in sorted order whose conditions
            // hold becomes current and runs on a later frame. Only when none is ready is the
            // free-finger hint shown, once.
            if (m_listeningSteps.Count > 0)
            {
                var triggered = false;
                for (int i = 0; i < m_listeningSteps.Count; ++i)
                {
                    var step = m_listeningSteps[i];
                    if (SatisfyCondition(step))
                    {
                        SetCurrentStep(step);
                        triggered = true;
                        break;
                    }
                }

                if (!triggered && m_unForceStep != null && !m_unForceStepTriggered && SatisfyCondition(m_unForceStep))
                {
                    if (m_showSelectWnd)
                    {
                        GuideSelectWindow.StartStep();
                    }
                    else
                    {
                        GuideWindow.StartStep(m_unForceStep);
                    }
                    m_unForceStepTriggered = true;
                }
            }
            else
            {
                EndGuide();
            }
        }
    }
    public bool Guiding()
    {
        // True when the free-finger hint is shown or any waiting step could trigger now;
        // m_currentStep is not considered.
        if (m_unForceStepTriggered) return true;

        for (int i = 0; i < m_listeningSteps.Count; ++i)
        {
            if (SatisfyCondition(m_listeningSteps[i])) return true;
        }

        return false;
    }
    private void UnlockScreen()
    {
        // Only the regular guide window is hidden; the select window is left as it is.
        if (m_guideWindow)
            m_guideWindow.Show = false;
    }
    private bool SatisfyCondition(NoviceGuideConfig.Step step)
    {
        if (step == null)
        {
            Debug.LogError("step == null");
            return false;
        }
        // No step can trigger while the message-wait or loading window is showing, which also
        // holds steps back during skip requests.
        var msgWaitWnd = MsgWaitWnd;
        if (msgWaitWnd && msgWaitWnd.Showing)
        {
            return false;
        }

        var loadingWnd = LoadingWnd;
        if (loadingWnd && loadingWnd.Showing)
        {
            return false;
        }

        for (int i = 0; i < step.Condition.Length; ++i)
        {
            var condition = step.Condition[i];
            if (!condition.Satisfy)
                return false;
        }
        // Empty steps and steps without TargetUI need no target, and TextAndEffect needs only its
        // conditions. For the other types the named object must exist and be active in the
        // hierarchy.
        if (step.GuideType != NoviceGuideConfig.GuideType.Empty && !string.IsNullOrEmpty(step.TargetUI))
        {
            var target = GameObject.Find(step.TargetUI);
            if (step.GuideType == NoviceGuideConfig.GuideType.TextAndEffect)
            {
                return true;
            }
            if (!(target ? target.activeInHierarchy : false))
            {
                return false;
            }
        }
        return true;
    }
    private void RunStep()
    {
        var step = m_currentStep;
        // Progress is saved when the step starts, before its effect happens.
        SaveProgress(step);

        GameObject go = null;
        AudioManager.Stop(eAudioChannel.Dub);
        // Display types hand the step to the window and wait for TriggeredSucceed in Update.
        // Action types do their work at once and advance with TryTriggerNextStep.
        switch (step.GuideType)
        {
            case NoviceGuideConfig.GuideType.OnlyText:
            case NoviceGuideConfig.GuideType.OnlyFinger:
            case NoviceGuideConfig.GuideType.TextAndFinger:
            case NoviceGuideConfig.GuideType.TextAndRewards:
            case NoviceGuideConfig.GuideType.TextAndEffect:
                if (m_showSelectWnd)
                {
                    GuideSelectWindow.StartStep();
                }
                else
                {
                    GuideWindow.StartStep(step);
                }
                break;
            case NoviceGuideConfig.GuideType.HideUI:
                go = GameObject.Find(step.TargetUI);
                if (go)
                    go.SetActive(false);
                TryTriggerNextStep();
                break;
            case NoviceGuideConfig.GuideType.Click:
                go = GameObject.Find(step.TargetUI);
                if (go)
                {
                    var click = UIEventListener.Get(go).onClick;
                    if (click != null)
                        click.Invoke(go);
                }
                TryTriggerNextStep();
                break;
            case NoviceGuideConfig.GuideType.SetRandomPassword:
                //清空输入框，设置一个随机的6位密码
                go = GameObject.Find(step.TargetUI);
                var uiInput = go.GetComponent<UIInput>();
                if (uiInput)
                {
                    uiInput.value = GetRandomPassword(6);
                }
                else
                {
                    Debug.LogError("UIInput is null, path: " + step.TargetUI);
                }
                TryTriggerNextStep();
                break;
            case NoviceGuideConfig.GuideType.UnlockScreen:
                UnlockScreen();
                TryTriggerNextStep();
                break;
            case NoviceGuideConfig.GuideType.DoNothing:
            {
                TryTriggerNextStep();
            }
            break;
            case NoviceGuideConfig.GuideType.ResetProgressBar:
            {
                go = GameObject.Find(step.TargetUI);
                if (go)
                {
                    var bar = go.GetComponent<UIProgressBar>();
                    if (bar)
                        bar.value = 0;
                }
            }
            TryTriggerNextStep();
            break;
            case NoviceGuideConfig.GuideType.PriviewWorld:
            {
                // Five UI branches under the camera are hidden and an input mask shown while the
                // world map moves to the theatre building. The callback restores them and only
                // then advances, so the next step waits for the move to finish.
                var Root = GameObject.Find("UI Root");
                var uiWorld = Root.transform.Find("Camera/ui_world");
                var uiWorldBtn = Root.transform.Find("Camera/ui_world_up_button");
                var uiWorldChat = Root.transform.Find("Camera/ui_world_chat_ctrl");
                var uinoviceGuide = Root.transform.Find("Camera/ui_novice_guide");
                var uiWorldTask = Root.transform.Find("Camera/ui_world_simp_task");
                uiWorld.gameObject.SetActive(false);
                uiWorldBtn.gameObject.SetActive(false);
                uiWorldChat.gameObject.SetActive(false);
                uinoviceGuide.gameObject.SetActive(false);
                uiWorldTask.gameObject.SetActive(false);
                UIMessageMgr.ShowMsgEmptyMask(true);
                Common.AppInterface.GUIModule.WorldMapCtrl.View.MoveBuildingToCenter(WorldMapView.BuildingType.Theatre, () =>
                {
                    uiWorld.gameObject.SetActive(true);
                    uiWorldBtn.gameObject.SetActive(true);
                    uiWorldChat.gameObject.SetActive(true);
                    uinoviceGuide.gameObject.SetActive(true);
                    uiWorldTask.gameObject.SetActive(true);
                    UIMessageMgr.ShowMsgEmptyMask(false);
                    TryTriggerNextStep();
                }, 2f, 1f);
            }
            break;
            case NoviceGuideConfig.GuideType.FreeFinger:
                // FreeFinger steps never become current: GetInvalidStep skips them and they appear
                // only through m_unForceStep.
                throw new InvalidOperationException("Free finger guide should not be invoked here.");
            default:
                throw new InvalidOperationException("Unknown guide type: " + step.GuideType);
        }

        // Running any step lets the free-finger hint be shown again at a later idle moment.
        m_unForceStepTriggered = false;

        if (step != null && step.ShowReward)
        {
            // The reward text is chosen by the player's sex and parsed into items for the reward
            // window.
            var rewardInfo = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex == Sex_Type.Boy ? step.BoyRewards : step.GirlRewards;
            if (!string.IsNullOrEmpty(rewardInfo))
            {
                var rewards = GameHelper.ParseRewardItems(rewardInfo);
                UIManager.ShowUISync(UIFlag.ui_item_reward, UIFlag.none, rewards, UIFlag.none);
            }
        }
    }
    private bool TriggeredSucceed()
    {
        if (m_currentStep == null)
            return false;

        if (!m_showSelectWnd)
        {
            // Only Empty and finger steps on the regular window wait for the player's action.
            // Other types, and every type in select-window mode, count as done at once.
            if (m_currentStep.GuideType == NoviceGuideConfig.GuideType.Empty ||
                m_currentStep.GuideType == NoviceGuideConfig.GuideType.OnlyFinger ||
                m_currentStep.GuideType == NoviceGuideConfig.GuideType.TextAndFinger)
            {
                return GuideWindow.TriggeredSucceed;
            }
        }
        return true;
    }
    private void SaveProgress(NoviceGuideConfig.Step step)
    {
        if (step != null)
        {
            int systemId = step.SystemID;
            int moduleId = step.ModuleID;
            int stepId = step.StepID;

            var breakStep = GetBreakStep(systemId, moduleId);
            // Sends progress only when it moves forward. That means no saved record for this
            // module, a saved record that resolved to another module, or a later step. With step 5
            // saved, steps 1 to 5 send nothing and step 6 is saved.
            if (breakStep == null || moduleId != breakStep.ModuleID || stepId > breakStep.StepID)
            {
                SaveStep(systemId, moduleId, stepId);
            }
        }
    }
    private void AutoBreak()
    {
        // The window is hidden, the UI returns to the world window, and the local progress record
        // moves to the current position so later break lookups match it. The current step's break
        // rule then picks where the guide resumes.
        if (m_guideWindow)
            m_guideWindow.Show = false;

        UIManager.GoToWorldWnd();

        var process = m_process.FirstOrDefault(p => p.SystemId == m_currentStep.SystemID);
        if (process != null)
        {
            process.ModuleId = m_currentStep.ModuleID;
            process.StepId = m_currentStep.StepID;
        }

        var resumeStep = GetResumeStep(m_currentStep);
        SetCurrentStep(resumeStep);
    }
    private void EndGuide()
    {
        if (GuideWindow)
        {
            GuideWindow.Destroy();
        }

        if (m_guideSelectWindow)
        {
            m_guideSelectWindow.Destroy();
        }

        // Unity defers Destroy to the end of the frame, so the asset release below still runs.
        Destroy(gameObject);

        if (m_asset != null)
        {
            m_asset.Destroy();
            m_asset = null;
        }
    }
    public List<GameHelper.RewardItem> GetBubbleGuideRewards()
    {
        // Uses the first table item tagged BubbleGuideRewards. Returns null when there is none or
        // when its reward text for the player's sex is empty.
        var step = m_config.Items.FirstOrDefault(s => s.Tag == "BubbleGuideRewards");
        if (step != null)
        {
            var rewardInfo = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex == Sex_Type.Boy ? step.BoyRewards : step.GirlRewards;
            if (!string.IsNullOrEmpty(rewardInfo))
            {
                var rewards = GameHelper.ParseRewards(rewardInfo);
                return rewards;
            }
        }
        return null;
    }
    public void EndSpiritGuide()
    {
        // Marks the Spirit guide as done by saving the last Spirit-tagged step as progress and
        // dropping that system's listening entry, as TryTriggerNextStep does when a system runs
        // out of steps.
        var lastSpiritStep = m_config.Items.LastOrDefault(s => s.Tag == "Spirit");
        if (lastSpiritStep != null)
        {
            SaveProgress(lastSpiritStep);

            var index = m_listeningSteps.FindIndex(s => s.SystemID == lastSpiritStep.SystemID);
            if (index >= 0)
            {
                m_listeningSteps.RemoveAt(index);
                if (m_unForceStep != null && m_unForceStep.SystemID == lastSpiritStep.SystemID)
                {
                    m_unForceStep = null;
                }
                FindUnForceStep();
            }
            UnlockScreen();
        }
    }

    public void OnSkipClickHandler()
    {
        // Requires m_currentStep; its IDs are sent as bytes.
        SendMsgToSkipGuide((byte)m_currentStep.SystemID, (byte)m_currentStep.ModuleID, (byte)m_currentStep.StepID);
    }
    
    private void SkipGuideResHandler(byte sysId, byte moduleId, byte stepId, List<RewardItemElem> rewardList)
    {
        UnlockScreen();
        // The server's position becomes a bare step holding only IDs, so TryTriggerNextStep
        // advances from there. When there are rewards, advancing waits for the reward window to
        // send ItemRewardWndClose.
        NoviceGuideConfig.Step step = new NoviceGuideConfig.Step
        {
            SystemID = sysId,
            ModuleID = moduleId,
            StepID = stepId,
        };
        m_currentStep = step;
        if (rewardList.Count > 0)
        {
            Messenger.AddListener("ItemRewardWndClose", CloseReward);
            UI_ItemRewardWnd.Create(rewardList, UIFlag.none);
        }
        else
        {
            TryTriggerNextStep();
        }

        // The player also leaves the room when the Spirit stage and its back button are both
        // present.
        GameObject spiritStageObject = GameObject.Find("DanceRoot/SpiritStage(Clone)");
        GameObject Btn_GoBack = GameObject.Find("UI Root/Camera/ui_spirit/UI_CommonCurrency/Panel_1/Anchor_TL/Btn_GoBack");
        if (spiritStageObject != null && Btn_GoBack != null)
        {
            CSingleton<ClientRoom>.Singleton.SendMsgQuitRoom();
        }
    }

    private void CloseReward()
    {
        // Removing the listener makes the handler run once per reward window. In select-window
        // mode the regular guide starts instead of advancing.
        Messenger.RemoveListener("ItemRewardWndClose", CloseReward);
        if (m_showSelectWnd)
        {
            Initialize(m_process, false);
        }
        else
        {
            TryTriggerNextStep();
        }
    }

    public void SendMsgToSkipGuide(byte systemId, byte moduleId, byte stepId)
    {
        // The wait window stays up until the reply arrives, and while it shows it blocks every
        // step's conditions.
        UIMessageMgr.ShowMsgWait(true);
        ClientHandle.SendMsg_SkipGuide(systemId, moduleId, stepId, SkipGuideRes);
    }

    private void SkipGuideRes(GameMsg_S2C_Item_SkipGuideRes res)
    {
        UIMessageMgr.ShowMsgWait(false);
        if (res.m_nMsgCode == 0u)
        {
            SkipGuideResHandler(res.m_systemId, res.m_moduleId, res.m_stepId, res.m_listSkipRewards);
        }
        else
        {
            // On failure the error is shown and the guide still advances one step.
            UnlockScreen();
            UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()), null, null);
            TryTriggerNextStep();
        }
    }

    private void SendMsgToSkipSystemGuide()
    {
        UIMessageMgr.ShowMsgWait(true);
        ClientHandle.SendMsg_SkipSystemGuide(SkipSystemRes);
    }

    private void SkipSystemRes(GameMsg_S2C_SkipSystemGuideRes res)
    {
        UIMessageMgr.ShowMsgWait(false);
        if (res.m_nMsgCode == 0u)
        {
            // Takes the server entry for the current step's system. Matching local records are
            // updated, and a new record is added only when the local list is empty. If no entry
            // matches, systemId stays 0 and nothing further happens.
            var currentId = m_currentStep.SystemID;
            var guideData = res.m_data;
            byte systemId = 0;
            byte moduleId = 0;
            byte stepId = 0;

            for (int i = 0, length = guideData.Count; i < length; i++)
            {
                if (guideData[i].m_nSystemId == currentId)
                {
                    systemId = guideData[i].m_nSystemId;
                    moduleId = guideData[i].m_nModuleId;
                    stepId = guideData[i].m_nStepId;

                    if (m_process.Count > 0)
                    {
                        for (int j = 0, len = m_process.Count; j < len; j++)
                        {
                            if (m_process[j].SystemId == currentId)
                            {
                                m_process[j].ModuleId = moduleId;
                                m_process[j].StepId = stepId;
                            }
                        }
                    }
                    else
                    {
                        m_process.Add(new Process(systemId, moduleId, stepId));
                    }
                    break;
                }
            }

            if (systemId > 0)
            {
                // All waiting steps are cleared before the skip result is handled.
                m_listeningSteps.Clear();
                SkipGuideResHandler(systemId, moduleId, stepId, res.m_RewardLsit);
            }
        }
        else
        {
            UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()), null, null);
        }
    }

    private void OnGUI()
    {
        // Debug buttons, shown only when OpenSkipNoviceGUI is set. They end the guide, save the
        // last system-1 step in the table as progress, or save the fixed step (1,4,6).
        if (GameConfig.OpenSkipNoviceGUI)
        {
            GUILayout.BeginHorizontal();
            if (GUILayout.Button(Localization.Get("中断新手指引")))
            {
                EndGuide();
            }

            if (GUILayout.Button(Localization.Get("一键完成一期新手引导")))
            {
                for (int i = m_config.Items.Count - 1; i > -1; --i)
                {
                    var step = m_config.Items[i];
                    if (step.SystemID == 1)
                    {
                        SaveProgress(step);
                        break;
                    }
                }
            }

            if (GUILayout.Button("Test"))
            {
                for (int i = m_config.Items.Count - 1; i > -1; --i)
                {
                    var step = m_config.Items[i];
                    if (step.SystemID == 1 && step.ModuleID == 4 && step.StepID == 6)
                    {
                        SaveProgress(step);
                        break;
                    }
                }
            }

            GUILayout.EndHorizontal();
        }
    }
    private class ListeningStepSorter : IComparer<NoviceGuideConfig.Step>
    {
        public int Compare(NoviceGuideConfig.Step x, NoviceGuideConfig.Step y)
        {
            // Orders ascending by FingerOrder.
            return x.FingerOrder - y.FingerOrder;
        }
    }
    /// <summary>
    /// Mutable saved-progress record for one system. AutoBreak and SkipSystemRes change its fields
    /// in place.
    /// </summary>
    public class Process
    {
        public int SystemId;
        public int ModuleId;
        public int StepId;

        public Process(int systemid, int moduleid, int stepid)
        {
            this.SystemId = systemid;
            this.ModuleId = moduleid;
            this.StepId = stepid;
        }
    }
}
