/*
 * Turns keyboard presses in burst mode into drum hits on the burst UI, at most one per frame. It
 * reads the key from Event.current inside OnGUI.
 */
#region 命名空间

using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Video;
using Modules.UI;
using Dance;
#endregion
public class PCBurstAuClickProcess
{
    private readonly Dictionary<KeyCode, KeyCode> _burstAuKeyMap;
    private KeyCode curKeyCode;
    public UI_DanceBurstAu UI_DanceBurstAu;
    /// <summary>
    /// Keyed by the Time.time of frames that have already handled a press.
    /// </summary>
    private Dictionary<float, KeyCode> dicKey;
    
    public PCBurstAuClickProcess(PCInputManager inputManager)
    {
        _burstAuKeyMap = inputManager.GetKeymap(DanceMode.BurstAu);
        
        dicKey = new Dictionary<float, KeyCode>();
    }

    public void UpDate()
    {
        if (Input.anyKeyDown)
        {
            float time = Time.time;
            KeyCode currentKeyCode = Event.current.keyCode;
            EventType type = Event.current.type;
            if (dicKey == null) dicKey = new Dictionary<float, KeyCode>();
            if (type != EventType.KeyDown) return;
            // Time.time does not change within a frame, so any further KeyDown in that frame is
            // ignored. Non-KeyDown events returned earlier, so they do not claim the slot.
            if (dicKey.ContainsKey(time)) return;

            dicKey.Add(time, currentKeyCode);

            // Only the logical arrow keys and Space trigger a hit, but any other key down in this
            // frame has still used up the frame.
            if (_burstAuKeyMap.TryGetValue(currentKeyCode, out curKeyCode) && type == EventType.KeyDown)
            {
                switch (curKeyCode)
                {
                    case KeyCode.UpArrow:
                        UI_DanceBurstAu.OnDrumDown(AuditionBeatType.Up);
                        break;
                    case KeyCode.DownArrow:
                        UI_DanceBurstAu.OnDrumDown(AuditionBeatType.Down);
                        break;
                    case KeyCode.LeftArrow:
                        UI_DanceBurstAu.OnDrumDown(AuditionBeatType.Left);
                        break;
                    case KeyCode.RightArrow:
                        UI_DanceBurstAu.OnDrumDown(AuditionBeatType.Right);
                        break;
                    case KeyCode.Space:
                        UI_DanceBurstAu.OnDrumDown(AuditionBeatType.Beat);
                        break;
                }
            }
        }

    }
}
