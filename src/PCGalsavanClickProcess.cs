/*
 * Turns presses of D, F, J and K into judgements on lanes 1 to 4 of the Galsavan note controller.
 * A MonoBehaviour passes each OnGUI event to UpDate on the process held by InputManager. The first
 * KeyDown of a lane key asks TestClick to judge it at the current BGM time, and the out flag it
 * returns says whether a hold follows. While that flag stays set, a coroutine reports the hold
 * every frame through TestKeepPress. After key-up clears the flag, the coroutine sends
 * TestUnPress.
 */
using System.Collections.Generic;
using Dance.MusicTool;
using Modules.UI;
using UnityEngine;

public class PCPaoGalsavanProcessUpDate : MonoBehaviour
{
    /// <summary>
    /// OnGUI can run several times a frame, once per GUI event, so every key event reaches UpDate.
    /// PCInputManager.Init sets the InputManager property before it adds this component.
    /// </summary>
    private void OnGUI()
    {
      
     
        InputManager.PCGalsavanClickProcess.UpDate();
  
      
        

    }
}

/// <summary>
/// GALSAVAN handler. Keys D, F, J and K are hard-coded to lanes 1 to 4, and _galsavanKeyMap is not consulted
/// when dispatching.
/// </summary>
public class PCGalsavanClickProcess
{
    private List<UI_Note_GALSAVAN> NodeList;
    /// <summary>
    /// Holds the keys whose KeyDown has been seen and whose KeyUp has not. Repeated KeyDown events
    /// from a held key are dropped, so TestClick runs once per press.
    /// </summary>
    private List<KeyCode> down = new List<KeyCode>();
    private readonly Dictionary<KeyCode, KeyCode> _galsavanKeyMap;
    private KeyCode curKeyCode;
    GALSAVANNoteController _noteCtrl;
    /// <summary>
    /// These are per-lane hold flags: D writes KeyQDown for lane 1, and so on to K and KeyRDown for
    /// lane 4. TestTouch loops while its flag is true, and key-up clears it.
    /// </summary>
    bool KeyQDown;
    bool KeyWDown;
    bool KeyEDown;
    bool KeyRDown;
    /// <summary>
    /// Set when a lane's TestTouch coroutine starts, so that only one starts per hold. Key-up
    /// clears it.
    /// </summary>
    bool KeyQKeep;
    bool KeyWKeep;
    bool KeyEKeep;
    bool KeyRKeep;
    Coroutine CoroutineQ;
    Coroutine CoroutineW;
    Coroutine CoroutineE;
    Coroutine CoroutineR;
    public PCGalsavanClickProcess(PCInputManager inputManager)
    {
        _galsavanKeyMap=inputManager.GetKeymap(DanceMode.Galsavan);
        NodeList = new List<UI_Note_GALSAVAN>();
        _noteCtrl = GALSAVANNoteController.Instance;
    }

    public void AddNode(UI_Note_GALSAVAN uiNoteGalsavan)
    {
        NodeList.Add(uiNoteGalsavan);
    }
    public void RemoveNode(UI_Note_GALSAVAN uiNoteGalsavan)
    {
        NodeList.Remove(uiNoteGalsavan);
    }

    /// <summary>
    /// Steps once per frame. Each step reads the lane flag and still calls TestKeepPress, so the
    /// step that sees the flag cleared reports one more hold before TestUnPress. A keyNum outside 1
    /// to 4 would leave down true forever.
    /// </summary>
    System.Collections.IEnumerator TestTouch(int keyNum)
    {
        bool down = true;
        string nodeTab = "";
        while (down)
        {
            switch (keyNum)
            {
                case 1:
                    down = KeyQDown;
                    break;
                case 2:
                    down = KeyWDown;
                    break;
                case 3:
                    down = KeyEDown;
                    break;
                case 4:
                    down = KeyRDown;
                    break;
                default:
                    break;
            }
            float audioTime = Common.AudioManager.GetAudioTime(Common.eAudioChannel.BGM);
            _noteCtrl.TestKeepPress(keyNum, audioTime, ref nodeTab);
            yield return null;
        }
        // The release is stamped with the BGM audio time, like the hold and click checks.
        _noteCtrl.TestUnPress(Common.AudioManager.GetAudioTime(Common.eAudioChannel.BGM), keyNum);
    }

    public void UpDate()
    {
        // Event.current is the GUI event now being handled. Only KeyDown and KeyUp change the down
        // list, but the hold checks below run for every event.
        KeyCode keyDown = Event.current.keyCode;
        EventType eventType = Event.current.type;
        switch (eventType)
        {
            case EventType.KeyDown:
                // Returning here also skips the hold checks below for this event.
                if (down.Contains(keyDown)) return;
                down.Add(keyDown);
                float audioTime = Common.AudioManager.GetAudioTime(Common.eAudioChannel.BGM);
                switch (keyDown)
                {
                    case KeyCode.D:
                        _noteCtrl.TestClick(1, audioTime, out KeyQDown);
                        break;
                    case KeyCode.F:
                        _noteCtrl.TestClick(2, audioTime, out KeyWDown);
                        break;
                    case KeyCode.J:
                        _noteCtrl.TestClick(3, audioTime, out KeyEDown);
                        break;
                    case KeyCode.K:
                        _noteCtrl.TestClick(4, audioTime, out KeyRDown);
                        break;

                }
                break;
            case EventType.KeyUp:
                down.Remove(keyDown);
                break;

        }
        // Input.GetKey reads the frame's key state, not the event. Together with the flags, it
        // starts the hold coroutine on GameDefine.Mono once TestClick reports a hold.
        if (Input.GetKey(KeyCode.D) && KeyQDown && !KeyQKeep)
        {
            CoroutineQ = GameDefine.Mono.StartCoroutine(TestTouch(1));
            KeyQKeep = true;
        }
        if (Input.GetKey(KeyCode.F) && KeyWDown && !KeyWKeep)
        {
            CoroutineQ = GameDefine.Mono.StartCoroutine(TestTouch(2));
            KeyWKeep = true;
        }
        if (Input.GetKey(KeyCode.J) && KeyEDown && !KeyEKeep)
        {
            CoroutineQ = GameDefine.Mono.StartCoroutine(TestTouch(3));
            KeyEKeep = true;
        }
        if (Input.GetKey(KeyCode.K) && KeyRDown && !KeyRKeep)
        {
            CoroutineQ = GameDefine.Mono.StartCoroutine(TestTouch(4));
            KeyRKeep = true;
        }
        // GetKeyUp stays true for the whole frame of release, so this block can run for several
        // events in that frame. Clearing KeyQDown ends the TestTouch loop, and clearing KeyQKeep
        // lets the next hold start anew.
        if (Input.GetKeyUp(KeyCode.D))
        {
            KeyQKeep = false;
            KeyQDown = false;
        }
       
        if (Input.GetKeyUp(KeyCode.F))
        {
            KeyWKeep = false;
            KeyWDown = false;
        }
       
        if (Input.GetKeyUp(KeyCode.J))
        {
            KeyEKeep = false;
            KeyEDown = false;
        }
       
        if (Input.GetKeyUp(KeyCode.K))
        {
            KeyRKeep = false;
            KeyRDown = false;
        }
        
    }
}
