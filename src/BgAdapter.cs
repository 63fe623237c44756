/*
 * Sizes a UI texture once at Start from a 1280x720 design size and the current screen shape.
 */
using System;
using UnityEngine;

public class BgAdapter : MonoBehaviour
{
    public UITexture uiTexture;

    void Start()
    {
        float designWidth = 1280f;
        float designHeight = 720f;
        float scaleX = Screen.width / designWidth;
        float scaleY = Screen.height / designHeight;
        // This is the larger axis scale divided by the smaller, so it is never below 1: a
        // 1280x1080 screen gives 1 and 1.5, so the texture becomes 1920x1080.
        float scale = scaleX > scaleY ? scaleX / scaleY : scaleY / scaleX;
        uiTexture.width = (int)Math.Ceiling(designWidth * scale);
        uiTexture.height = (int)Math.Ceiling(designHeight * scale);
    }
}
