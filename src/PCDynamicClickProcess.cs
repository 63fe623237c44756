/*
 * Turns number-key presses in dynamic mode into diagonal arrow hits on the dynamic dance UI. It
 * reads the key from Event.current inside OnGUI.
 */
#region 命名空间

using System.Collections.Generic;
using UnityEngine;
using Modules.UI;
using Dance;

#endregion

public class PCDynamicClickProcess
{
    private readonly Dictionary<KeyCode, KeyCode> _dynamicKeyMap;
    private KeyCode curKeyCode;
    private UI_DanceDynamic UI_DanceDynamic;

    public PCDynamicClickProcess(PCInputManager inputManager)
    {
        _dynamicKeyMap = inputManager.GetKeymap(DanceMode.Dynamic);
        // Looked up once, at construction, so the UI must already be in the scene by then; an
        // instance created later is not picked up.
        UI_DanceDynamic = GameObject.FindObjectOfType<UI_DanceDynamic>();
    }

    public void UpDate()
    {
        if (Input.anyKeyDown)
        {
            KeyCode currentKeyCode = Event.current.keyCode;
            EventType type = Event.current.type;

            if (_dynamicKeyMap.TryGetValue(currentKeyCode, out curKeyCode) && type == EventType.KeyDown)
            {
                // The digits follow the numeric keypad layout: 1 and 3 are the lower corners and 7
                // and 9 the upper ones, so 7 sends LeftUp. Top-row and keypad digits act alike.
                switch (curKeyCode)
                {
                    case KeyCode.Alpha1:
                    case KeyCode.Keypad1:
                        UI_DanceDynamic.OnDrumDown(eDynamicArrowDir.LeftDown);
                        break;

                    case KeyCode.Alpha3:
                    case KeyCode.Keypad3:
                        UI_DanceDynamic.OnDrumDown(eDynamicArrowDir.RightDown);
                        break;

                    case KeyCode.Alpha7:
                    case KeyCode.Keypad7:
                        UI_DanceDynamic.OnDrumDown(eDynamicArrowDir.LeftUp);
                        break;

                    case KeyCode.Alpha9:
                    case KeyCode.Keypad9:
                        UI_DanceDynamic.OnDrumDown(eDynamicArrowDir.RightUp);
                        break;
                }
            }
        }

    }


}
