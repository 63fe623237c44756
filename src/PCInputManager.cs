/*
 * Sets up and tears down the keyboard handler for one dance mode at a time. Init first stops any
 * running handler. It then builds the handler for the chosen mode, stores it in the matching
 * InputManager property, and creates a GameObject whose OnGUI component calls that handler's
 * UpDate. Each handler reads its table from GetKeymap when it is built; a table maps a physical
 * key to the logical key the handler switches on. Stop destroys the driver object and clears all
 * handler properties.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Common;

public class PCInputManager : InputManager
{
    
    /// <summary>
    /// F and J map to the tap codes Q and I, S and L to the slide codes W and O, and D and K to the
    /// long-note codes E and P. DanceBall uses this table too.
    /// </summary>
    private readonly Dictionary<KeyCode, KeyCode> _paoPaoKeyMap = new Dictionary<KeyCode, KeyCode>
    {
        {KeyCode.F, KeyCode.Q},{KeyCode.D,KeyCode.E},{KeyCode.S,KeyCode.W},
        {KeyCode.J,KeyCode.I},{KeyCode.K,KeyCode.P},{KeyCode.L,KeyCode.O}
    };

   
    /// <summary>
    /// Each key maps to itself. The Galsavan handler stores this table but switches on D, F, J and
    /// K directly.
    /// </summary>
    private readonly Dictionary<KeyCode, KeyCode> _galsavanKeyMap = new Dictionary<KeyCode, KeyCode>
    {
        {KeyCode.D,KeyCode.D},{KeyCode.F,KeyCode.F},{KeyCode.J,KeyCode.J},
        {KeyCode.K,KeyCode.K}
    };
    
 
    /// <summary>
    /// D and F give the two left codes, J and K the two right codes, and S and L the drag check.
    /// </summary>
    private readonly Dictionary<KeyCode, KeyCode> _trackKeyMap = new Dictionary<KeyCode, KeyCode>
    {
        {KeyCode.D,KeyCode.Q},{KeyCode.F,KeyCode.LeftArrow},{KeyCode.J,KeyCode.E},{KeyCode.K,KeyCode.RightArrow},
        {KeyCode.S,KeyCode.S},{KeyCode.L,KeyCode.L}
      
    };
    /// <summary>
    /// Number-row and keypad keys 1, 3, 7 and 9, each mapped to itself.
    /// </summary>
    private readonly Dictionary<KeyCode, KeyCode> _dynamicKeyMap = new Dictionary<KeyCode, KeyCode>
    {
        {KeyCode.Alpha1,KeyCode.Alpha1},{KeyCode.Alpha3,KeyCode.Alpha3},
        {KeyCode.Alpha7,KeyCode.Alpha7},{KeyCode.Alpha9,KeyCode.Alpha9},
        {KeyCode.Keypad1,KeyCode.Keypad1},{KeyCode.Keypad3,KeyCode.Keypad3},
        {KeyCode.Keypad7,KeyCode.Keypad7},{KeyCode.Keypad9,KeyCode.Keypad9}
    };
    
    /// <summary>
    /// Same entries as _burstAuKeyMap: the arrows and Space, each mapped to itself.
    /// </summary>
    private readonly Dictionary<KeyCode, KeyCode> _auditionKeyMap = new Dictionary<KeyCode, KeyCode>
    {
        {KeyCode.UpArrow,KeyCode.UpArrow},{KeyCode.DownArrow,KeyCode.DownArrow},
        {KeyCode.LeftArrow,KeyCode.LeftArrow},{KeyCode.RightArrow,KeyCode.RightArrow},
        {KeyCode.Space,KeyCode.Space}
    };  
    private readonly Dictionary<KeyCode, KeyCode> _burstAuKeyMap = new Dictionary<KeyCode, KeyCode>
    {
        {KeyCode.UpArrow,KeyCode.UpArrow},{KeyCode.DownArrow,KeyCode.DownArrow},
        {KeyCode.LeftArrow,KeyCode.LeftArrow},{KeyCode.RightArrow,KeyCode.RightArrow},
        {KeyCode.Space,KeyCode.Space}
    };
    
    /// <summary>
    /// D and F give the left drum codes, and J and K the right ones.
    /// </summary>
    private readonly Dictionary<KeyCode, KeyCode> _taiGuKeyMap = new Dictionary<KeyCode, KeyCode>
    {
        {KeyCode.D,KeyCode.Q},{KeyCode.J,KeyCode.E},{KeyCode.F,KeyCode.LeftArrow},{KeyCode.K,KeyCode.RightArrow}
    };
 
    /// <summary>
    /// The driver object of the active mode. Stop uses it to tell whether any handler is running.
    /// </summary>
    private GameObject _obj;

    /// <summary>
    /// Stopping first keeps at most one driver object alive. Each handler is stored before its
    /// driver is added, so the driver's first OnGUI finds it set.
    /// </summary>
    public override void Init(DanceMode danceMode)
    {
        Stop(danceMode);
        switch (danceMode)
        {
            case DanceMode.PaoPao:
                PCPaoPaoClickProcess = new PCPaoPaoClickProcess(this);
                _obj = new GameObject("PCPaoPaoClickProcess");
                _obj.AddComponent<PCPaoPaoClickProcessUpDate>();
                break;
            case DanceMode.Galsavan:
                PCGalsavanClickProcess = new PCGalsavanClickProcess(this);
                _obj = new GameObject("PCGalsavanClickProcess");
                _obj.AddComponent<PCPaoGalsavanProcessUpDate>();
                break;
            case DanceMode.Track:
                PCTrackClickProcess = new PCTrackClickProcess(this);
                _obj = new GameObject("PCTrackClickProcess");
                _obj.AddComponent<PCTrackProcessUpDate>();
                break;
            case DanceMode.Dynamic:
                PCDynamicClickProcess = new PCDynamicClickProcess(this);
                _obj = new GameObject("PCDynamicClickProcess");
                _obj.AddComponent<PCDynamicProcessUpDate>();
                break;
            case DanceMode.Activity:
                PCActivityClickProcess = new PCActivityClickProcess(this);
                _obj = new GameObject("PCActivityClickProcess");
                _obj.AddComponent<PCActivityClickProcessUpDate>();
                break;
            case DanceMode.Audition:
                PCAuditionClickProcess = new PCAuditionClickProcess(this);
                _obj = new GameObject("PCAuditionClickProcess");
                _obj.AddComponent<PCAuditionClickProcessUpDate>();
                break;
            case DanceMode.BurstAu:
                PCBurstAuClickProcess = new PCBurstAuClickProcess(this);
                _obj = new GameObject("PCBurstAuClickProcess");
                _obj.AddComponent<PCBurstAuClickProcessUpDate>();
                break;
            case DanceMode.TaiGu:
                PCTaiGuClickProcess = new PCTaiGuClickProcess(this);
                _obj = new GameObject("PCTaiGuClickProcess");
                _obj.AddComponent<PCTaiGuClickProcessUpDate>();
                break;
            case DanceMode.DanceBall:
                PCDanceBallClickProcess = new PCDanceBallClickProcess(this);
                _obj = new GameObject("PCDanceBallClickProcess");
                _obj.AddComponent<PCDanceBallClickProcessUpDate>();
                break;
            default:
                // Stop has already removed any earlier handler by this point, so an unknown mode
                // leaves no handler running.
                throw new ArgumentOutOfRangeException(nameof(danceMode), danceMode, null);
        }
    }

    /// <summary>
    /// The mode argument is not read. All nine handler properties are cleared whatever mode was
    /// running.
    /// </summary>
    public override void Stop(DanceMode paoPao)
    {
        // A destroyed Unity object compares equal to null, and _obj is never reset. So a Stop
        // after the object is gone does nothing.
        if (_obj != null)
        {
            UnityEngine.Object.Destroy(_obj.gameObject);
            PCPaoPaoClickProcess = null;
            PCGalsavanClickProcess = null;
            PCTrackClickProcess = null;
            PCDynamicClickProcess = null;
            PCAuditionClickProcess = null;
            PCBurstAuClickProcess = null;
            PCActivityClickProcess = null;
            PCTaiGuClickProcess = null;
            PCDanceBallClickProcess = null;
        }
    }

    /// <summary>
    /// Returns the stored dictionary itself rather than a copy. DanceBall gets the PaoPao table,
    /// and Activity or any other unlisted mode throws.
    /// </summary>
    public override Dictionary<KeyCode, KeyCode> GetKeymap(DanceMode danceMode)
    {
        switch (danceMode)
        {
            case DanceMode.PaoPao:
                return _paoPaoKeyMap;
            case DanceMode.Galsavan:
                return _galsavanKeyMap;
            case DanceMode.Track:
                return _trackKeyMap;
            case DanceMode.Dynamic:
                return _dynamicKeyMap;
            case DanceMode.Audition:
                return _auditionKeyMap;
            case DanceMode.BurstAu:
                return _burstAuKeyMap;
            case DanceMode.TaiGu:
                return _taiGuKeyMap;
            case DanceMode.DanceBall:
                return _paoPaoKeyMap;
            default:
                throw new ArgumentOutOfRangeException(nameof(danceMode), danceMode, null);
        }
    }
}
