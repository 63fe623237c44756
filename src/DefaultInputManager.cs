/*
 * Fallback manager for non-Windows platforms: Init and Stop do nothing, and every mode gets a
 * fresh empty keymap, so no key is translated.
 */
using UnityEngine;
using System.Collections.Generic;

public class DefaultInputManager : InputManager
{
    public override void Init(DanceMode danceMode)
    {
    }

    public override void Stop(DanceMode paoPao)
    {
    }

    public override Dictionary<KeyCode, KeyCode> GetKeymap(DanceMode danceMode)
    {
        return new Dictionary<KeyCode, KeyCode>();
    }
}
