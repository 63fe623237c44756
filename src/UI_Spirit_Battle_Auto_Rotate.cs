/*
 * Spins its object about Z at 36 × Speed degrees per second (default 108).
 */
using UnityEngine;

/// <summary>
/// UI 旋转
/// </summary>
public class UI_Spirit_Battle_Auto_Rotate : MonoBehaviour
{
    public float Speed = 3.0f;

    void Update()
    {
        transform.Rotate(0, 0, 36 * Speed * Time.deltaTime);
    }
}
