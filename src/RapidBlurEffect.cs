using UnityEngine;

/// <summary>
/// Blurs the 3D scene behind a full-screen window: RenderStart turns the blur on for the main
/// camera (adding the effect to it the first time), RenderEnd turns it off again. Calls nest, so
/// the blur stays on until every RenderStart has had its RenderEnd.
/// </summary>
public class RapidBlurEffect : MonoBehaviour
{
    public float blurSpread = 0.5f;
    public int downSampleNum = 2;
    public int blurIterations = 3;

    private static int requestCount;

    public static bool IsBlurring
    {
        get { return requestCount > 0; }
    }

    public static void RenderStart()
    {
        requestCount++;
        Apply();
    }

    public static void RenderEnd()
    {
        if (requestCount > 0)
        {
            requestCount--;
        }
        Apply();
    }

    private static void Apply()
    {
        Camera cam = Camera.main;
        if (cam == null)
        {
            return;
        }
        RapidBlurEffect effect = cam.GetComponent<RapidBlurEffect>();
        if (effect == null)
        {
            if (requestCount == 0)
            {
                return;
            }
            effect = cam.gameObject.AddComponent<RapidBlurEffect>();
        }
        effect.enabled = requestCount > 0;
    }
}
