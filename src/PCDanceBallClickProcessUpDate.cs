/*
 * Relays every OnGUI event to the shared dance ball key processor.
 */
using UnityEngine;
using Dance;

public class PCDanceBallClickProcessUpDate : MonoBehaviour
{
    private void OnGUI()
    {
        InputManager.PCDanceBallClickProcess.UpDate();
    }
}
