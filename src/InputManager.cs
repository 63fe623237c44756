/*
 * Picks one input manager per run based on the runtime platform. It also holds the per-mode key
 * processors as static fields, which each mode's OnGUI component reads. The base methods are no-op
 * defaults for subclasses to override.
 */
using UnityEngine;
using System.Collections.Generic;

public class InputManager : IInputManager
{
    public static CurrentPlatform CurrentPlatform;
    private static InputManager _inputManager;

    /// <summary>
    /// Each of these is dereferenced in its component's OnGUI, so it must be assigned before that
    /// component becomes active.
    /// </summary>
    public static PCPaoPaoClickProcess PCPaoPaoClickProcess;
    public static PCGalsavanClickProcess PCGalsavanClickProcess;
    public static PCTrackClickProcess PCTrackClickProcess;
    public static PCDynamicClickProcess PCDynamicClickProcess;
    public static PCAuditionClickProcess PCAuditionClickProcess;
    public static PCBurstAuClickProcess PCBurstAuClickProcess;
    public static PCActivityClickProcess PCActivityClickProcess;
    public static PCTaiGuClickProcess PCTaiGuClickProcess;
    public static PCDanceBallClickProcess PCDanceBallClickProcess;
    /// <summary>
    /// Created on first access: the Windows editor or player gets PCInputManager, and any other
    /// platform gets DefaultInputManager. CurrentPlatform is set only by this getter, so it keeps
    /// its default until Singleton is first read.
    /// </summary>
    public static InputManager Singleton
    {
        get
        {
            if (_inputManager != null) return _inputManager;

            if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer)
            {
                CurrentPlatform = CurrentPlatform.PC;
                _inputManager = new PCInputManager();
            }
            else
            {
                CurrentPlatform = CurrentPlatform.Default;
                _inputManager = new DefaultInputManager();
            }

            return _inputManager;
        }
    }

    public virtual void Init(DanceMode danceMode)
    {
        
    }

    public virtual Dictionary<KeyCode, KeyCode> GetKeymap(DanceMode danceMode)
    {
        return new Dictionary<KeyCode, KeyCode>();
    }

    public virtual void Stop(DanceMode paoPao)
    {

    }
}
