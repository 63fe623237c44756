/*
 * Declares one call that maps keys to keys for a given dance mode.
 */
using System.Collections.Generic;
using UnityEngine;

public interface IInputManager
{
    Dictionary<KeyCode, KeyCode> GetKeymap(DanceMode danceMode);
}
