/*
 * Creates a temporary GameObject carrying an AnimationPlayerBaby component and destroys it one
 * second later.
 */
using UnityEngine;

public class Hotfix2Lua
{
    public static void Init()
    {
        GameObject go = new GameObject();
        go.AddComponent<AnimationPlayerBaby>();
        Object.Destroy(go, 1);
    }
}
