/*
 * Relays every OnGUI event to the shared burst-mode key processor.
 */
using UnityEngine;
using Dance;

public class PCBurstAuClickProcessUpDate : MonoBehaviour
{
    private void OnGUI()
    {
        InputManager.PCBurstAuClickProcess.UpDate();
    }
}
