using UnityEngine;

/// <summary>
/// The boot behaviour on the root object of the first scene. It adds the hot-fix entry
/// <see cref="Main"/>, which reads the package settings, then creates, starts and ticks the
/// game's modules through <see cref="MonoHandle"/>.
/// </summary>
public class GameMain : MonoBehaviour
{
    void Awake()
    {
        gameObject.AddComponent<Main>();
    }
}
