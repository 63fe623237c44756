/*
 * Scrolls a UITexture's UV rectangle every frame by offsetSpeed times the frame time, e.g. an x
 * speed of 0.5 shifts it by half the texture width per second.
 */
using UnityEngine;

public class UV_Animation_UITexture : MonoBehaviour
{
    public Vector2 offsetSpeed;

    private UITexture uiTex;
    private Rect temp;
    private void Awake()
    {
        uiTex = gameObject.GetComponent<UITexture>();
    }

    private void Update()
    {
        temp = uiTex.uvRect;
        temp.x += offsetSpeed.x*RealTime.deltaTime;
        temp.y += offsetSpeed.y * RealTime.deltaTime;
        uiTex.uvRect = temp;
    }
}
