/*
 * Relays every OnGUI event to the shared audition key processor.
 */
using UnityEngine;
using Dance;

public class PCAuditionClickProcessUpDate : MonoBehaviour
{
    private void OnGUI()
    {
        InputManager.PCAuditionClickProcess.UpDate();
    }
}
