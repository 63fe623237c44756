/*
 * Sets a UI camera's orthographic size so a 1280x720 reference layout is never cut at the sides.
 * The size is 1 when the screen is at least that wide relative to its height, and otherwise the
 * ratio of the height factor to the width factor.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UIAdjustCamera : MonoBehaviour
{
    [SerializeField]
    float m_AspectWidth = 1280;
    [SerializeField]
    float m_AspectHeight = 720;
    [SerializeField]
    bool runOnlyOnce = true;
    private Camera m_Camera;

    void Start()
    {
        m_Camera = gameObject.GetComponent<Camera>();
        Update();
    }

    void AdjustOrthographicSize()
    {
        float screenWidth = Screen.width;
        float screenHeight = Screen.height;

        float widthRatio = screenWidth / m_AspectWidth;
        float heightRatio = screenHeight / m_AspectHeight;

        if (widthRatio < heightRatio)
        {
            // For a 720x1280 screen, the width ratio is 0.5625 and the height ratio about 1.78,
            // giving a size of about 3.16.
            m_Camera.orthographicSize = heightRatio / widthRatio;
        }
        else
        {
            m_Camera.orthographicSize = 1;
        }
    }

    void Update()
    {
        AdjustOrthographicSize();

        // In play mode with runOnlyOnce set, it stops after the first adjustment. In the editor it
        // keeps updating through ExecuteInEditMode.
        if (runOnlyOnce && Application.isPlaying)
        {
            enabled = false;
        }
    }
}
