/*
 * Relays every OnGUI event to the shared activity key processor.
 */
using UnityEngine;
using Dance;

public class PCActivityClickProcessUpDate : MonoBehaviour
{
    private void OnGUI()
    {
        InputManager.PCActivityClickProcess.UpDate();
    }
}
