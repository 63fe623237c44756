/*
 * Plays a UI sound when the selected trigger happens: the object is enabled or disabled, pressed,
 * released or clicked. It does this by broadcasting the chosen sound type on the message
 * PlayUIButtonSound.
 */
using UnityEngine;
using Common;
using Common.Messenger;

public class UI_Sound : MonoBehaviour {

    public enum Trigger
    {
        OnClick,
        OnPress,
        OnRelease,
        OnEnable, // 当UI显示的时候
        OnDisable, // 当UI消失的时候
    }
    
    public Trigger trigger;
    public eUISoundType soundType;
    private void OnEnable()
    {
        if (trigger == Trigger.OnEnable)
            Play();
    }

    private void OnDisable()
    {
        if (trigger == Trigger.OnDisable)
            Play();
    }

    void OnPress(bool isPressed)
    {
        // One handler serves both the press and the release triggers, and isPressed tells them
        // apart.
        if ((isPressed && trigger == Trigger.OnPress) ||
            (!isPressed && trigger == Trigger.OnRelease))
            Play();
    }

    void OnClick()
    {
        if (trigger == Trigger.OnClick)
            Play();
    }
    
    public void Play()
    {
        Messenger<eUISoundType>.Broadcast("PlayUIButtonSound", soundType);
    }
}
