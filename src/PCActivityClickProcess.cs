/*
 * Turns keyboard presses in activity mode into drum hits on the challenge UI. Its UpDate runs from
 * OnGUI, where Event.current holds the key event.
 */
#region 命名空间

using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Video;
using Modules.UI;
using Dance;
#endregion
public class PCActivityClickProcess
{
    private readonly Dictionary<KeyCode, KeyCode> _activityKeyMap;
    private KeyCode curKeyCode;
    public UI_DanceAuditionChallengeWitch UI_DanceAuditionChallengeWitch;

    public PCActivityClickProcess(PCInputManager inputManager)
    {
        // The keymap translates a physical key into the logical key that the switch below tests;
        // keys not in the map are ignored.
        _activityKeyMap = inputManager.GetKeymap(DanceMode.Activity);
    }

    public void UpDate()
    {
        if (Input.anyKeyDown)
        {
            // Input.anyKeyDown stays true for the whole frame while OnGUI runs once per event, so
            // the KeyDown type test keeps a press from also being handled on layout or repaint
            // passes.
            KeyCode currentKeyCode = Event.current.keyCode;
            EventType type = Event.current.type;

            if (_activityKeyMap.TryGetValue(currentKeyCode, out curKeyCode) && type == EventType.KeyDown)
            {
                switch (curKeyCode)
                {
                    case KeyCode.UpArrow:
                        UI_DanceAuditionChallengeWitch.OnDrumDown(AuditionBeatType.Up);
                        break;
                    case KeyCode.DownArrow:
                        UI_DanceAuditionChallengeWitch.OnDrumDown(AuditionBeatType.Down);
                        break;
                    case KeyCode.LeftArrow:
                        UI_DanceAuditionChallengeWitch.OnDrumDown(AuditionBeatType.Left);
                        break;
                    case KeyCode.RightArrow:
                        UI_DanceAuditionChallengeWitch.OnDrumDown(AuditionBeatType.Right);
                        break;
                    case KeyCode.Space:
                        UI_DanceAuditionChallengeWitch.OnDrumDown(AuditionBeatType.Beat);
                        break;
                }
            }
        }

    }
}
