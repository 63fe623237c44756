/*
 * Turns keyboard presses in audition mode into drum hits on the audition UI, handling at most one
 * key press per frame. It runs from OnGUI and reads the key from Event.current.
 */
#region 命名空间

using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Video;
using Modules.UI;
using Dance;
#endregion
public class PCAuditionClickProcess
{
    private readonly Dictionary<KeyCode, KeyCode> _auditionKeyMap;
    private KeyCode curKeyCode;
    public UI_DanceAudition UI_DanceAudition;
    /// <summary>
    /// Records the Time.time of each frame that has already handled a press, together with that
    /// press's key.
    /// </summary>
    private Dictionary<float, KeyCode> dicKey;
    
    public PCAuditionClickProcess(PCInputManager inputManager)
    {
        _auditionKeyMap = inputManager.GetKeymap(DanceMode.Audition);
        
        dicKey = new Dictionary<float, KeyCode>();
    }

    public void UpDate()
    {
        if (Input.anyKeyDown)
        {
            float time = Time.time;
            KeyCode currentKeyCode = Event.current.keyCode;
            EventType type = Event.current.type;
            // The type test comes before the frame check, so layout or repaint passes do not use
            // up the frame's slot.
            if (type != EventType.KeyDown) return;
            if (dicKey == null) dicKey = new Dictionary<float, KeyCode>();
            // Time.time is constant within a frame, so a second KeyDown in the same frame is
            // dropped even if it is another key; pressing Up and Left together sends only the
            // first event's hit.
            if (dicKey.ContainsKey(time)) return;

            dicKey.Add(time, currentKeyCode);

            if (_auditionKeyMap.TryGetValue(currentKeyCode, out curKeyCode) && type == EventType.KeyDown)
            {
                switch (curKeyCode)
                {
                    case KeyCode.UpArrow:
                        UI_DanceAudition.OnDrumDown(AuditionBeatType.Up);
                        break;
                    case KeyCode.DownArrow:
                        UI_DanceAudition.OnDrumDown(AuditionBeatType.Down);
                        break;
                    case KeyCode.LeftArrow:
                        UI_DanceAudition.OnDrumDown(AuditionBeatType.Left);
                        break;
                    case KeyCode.RightArrow:
                        UI_DanceAudition.OnDrumDown(AuditionBeatType.Right);
                        break;
                    case KeyCode.Space:
                        UI_DanceAudition.OnDrumDown(AuditionBeatType.Beat);
                        break;
                }
            }
        }

    }
}
