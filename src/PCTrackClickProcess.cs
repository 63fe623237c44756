/*
 * Sends keyboard input to the track dance UI. Its driver calls UpDate for each GUI event. Left and
 * right codes press and release the UI's side buttons. S and L try a drag judgement in all four
 * directions on key-down only. Repeated KeyDown events from a held key are filtered out.
 */
using System.Collections.Generic;
using Dance.MusicTool;
using Common;
using Modules.UI;
using Object = UnityEngine.Object;
using UnityEngine;

public class PCTrackProcessUpDate : MonoBehaviour
{
    private void OnGUI()
    {
      
       
          InputManager.PCTrackClickProcess.UpDate();
      
        

    }
}
public class PCTrackClickProcess
{

    private readonly Dictionary<KeyCode, KeyCode> _trackKeyMap;
    private UI_DanceTrack _uiDanceTrack;
    private KeyCode curKeyCode;
    /// <summary>
    /// Physical keys whose KeyDown has been seen and whose KeyUp has not.
    /// </summary>
    private readonly HashSet<KeyCode> _heldKeys = new HashSet<KeyCode>();
    public PCTrackClickProcess(PCInputManager inputManager)
    {
        _trackKeyMap=inputManager.GetKeymap(DanceMode.Track);
        _uiDanceTrack = Object.FindObjectOfType<UI_DanceTrack>();
        
    }
    public void UpDate()
    {
        KeyCode keyDown=Event.current.keyCode;
        EventType eventType= Event.current.type;
        if ( _trackKeyMap.TryGetValue(keyDown, out curKeyCode))
        {
            switch (eventType)
            {
                case EventType.KeyDown:
                    // HashSet.Add returns false for a key already held, so a repeat KeyDown does
                    // nothing.
                    if (!_heldKeys.Add(keyDown))
                        break;
                    switch (curKeyCode)
                    {
                      
                        case KeyCode.Q:
                        case KeyCode.LeftArrow:
                           // The button handlers are called with null in place of the sender
                           // object.
                           _uiDanceTrack.OnPressBtnLeft(null,true);
                            break;
                        case KeyCode.E:
                        case KeyCode.RightArrow:
                           _uiDanceTrack.OnPressBtnRight(null,true);
                            break;
                        case KeyCode.S:
                        case KeyCode.L:
                           // Tries each direction in the order Up, Down, Left, Right.
                           _uiDanceTrack.uiPools.JudgeNoteDrag(eTrackDirection.Up);
                            _uiDanceTrack.uiPools.JudgeNoteDrag(eTrackDirection.Down);
                            _uiDanceTrack.uiPools.JudgeNoteDrag(eTrackDirection.Left);
                            _uiDanceTrack.uiPools.JudgeNoteDrag(eTrackDirection.Right);
                            
                            break;
                    }

                    break;
                case EventType.KeyUp:
                    // The key leaves the held set, and only the left and right codes send a
                    // release.
                    _heldKeys.Remove(keyDown);
                    switch (curKeyCode)
                    {
                        
                        case KeyCode.Q:
                        case KeyCode.LeftArrow:
                            Debug.Log("OnPressBtnLeft");
                            _uiDanceTrack.OnPressBtnLeft(null,false);
                            break;
                        case KeyCode.E:
                        case KeyCode.RightArrow:
                            Debug.Log("OnPressBtnRight");
                            _uiDanceTrack.OnPressBtnRight(null,false);
                            break;
                      
                    }
                    break;
                default:
                    break;

            }
           
            
        }
    }
   
    
}
