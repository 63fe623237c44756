/*
 * Forwards each string-carrying call to whichever of the three callbacks is assigned, tagged with
 * this component's index so one handler can tell several animated objects apart; an unassigned
 * callback is simply skipped.
 */
using System;
using UnityEngine;

public class SportsAnimationEvent : MonoBehaviour
{
    public int index;
    public Action<int, string> AnimationBeginCallback;
    public Action<int, string> AnimationEndCallback;
    public Action<int, string> AnimationRuningCallback;

    private void OnAnimBegin(string str)
    {

        if (AnimationBeginCallback != null)
            AnimationBeginCallback(index, str);

    }

    private void OnAnimEnd(string str)
    {
        if (AnimationEndCallback != null)
            AnimationEndCallback(index, str);

    }

    private void OnAnimRuningEvent(string str)
    {
        if (AnimationRuningCallback != null)
            AnimationRuningCallback(index, str);
    }
}
