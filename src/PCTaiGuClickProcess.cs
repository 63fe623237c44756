/*
 * Sends keyboard presses to the left and right halves of the taiko drum on the UI_DanceTaiko found
 * when the handler is built. Its driver calls UpDate for each GUI event. A mapped KeyDown calls
 * OnPressLeft or OnPressRight with true; no release call is made.
 */
using System.Collections.Generic;
using Dance.MusicTool;
using Modules.UI;
using UnityEngine;
using Object = UnityEngine.Object;

public class PCTaiGuClickProcessUpDate : MonoBehaviour
{
    private void OnGUI()
    {
      
        InputManager.PCTaiGuClickProcess.UpDate();
   
      
        

    }
}

public class PCTaiGuClickProcess
{
    private readonly Dictionary<KeyCode, KeyCode> _taiGuKeyMap;
    public UI_DanceTaiko _uiDanceTaiko;
    private KeyCode curKeyCode;
    public PCTaiGuClickProcess(PCInputManager inputManager)
    {
        _taiGuKeyMap=inputManager.GetKeymap(DanceMode.TaiGu);
        // Finds the taiko UI once at construction, so it must already be in the scene when Init
        // runs.
        _uiDanceTaiko = Object.FindObjectOfType<UI_DanceTaiko>();
    }
    
    public void UpDate()
    {
        // Input.anyKeyDown is true only in the frame a key goes down, so KeyDown repeats from a
        // held key in later frames are ignored.
        if (Input.anyKeyDown)
        {
       
            KeyCode keyDown=Event.current.keyCode;
            EventType eventType= Event.current.type;
            if ( _taiGuKeyMap.TryGetValue(keyDown, out curKeyCode))
            {
                if (eventType == EventType.KeyDown)
                {
                    switch (curKeyCode)
                    {

                        case KeyCode.Q:
                        case KeyCode.LeftArrow:
                            _uiDanceTaiko. OnPressLeft(_uiDanceTaiko.btnLeft.gameObject,true);
                            break;
                        case KeyCode.E:
                        case KeyCode.RightArrow:
                            _uiDanceTaiko. OnPressRight(_uiDanceTaiko.btnRight.gameObject,true);
                            break;
                    }
                }
        }
            
           
           
            
        }
    }
}
