/*
 * Relays every OnGUI event to the shared dynamic-mode key processor.
 */
using UnityEngine;
using Dance;

public class PCDynamicProcessUpDate : MonoBehaviour
{
    private void OnGUI()
    {
        InputManager.PCDynamicClickProcess.UpDate();
    }
}
