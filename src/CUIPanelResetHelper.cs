/*
 * Moves a panel's clip offset and local position together: back to inspector-set initial values,
 * or to a given offset with x position mirrored.
 */
using UnityEngine;

public class CUIPanelResetHelper : MonoBehaviour
{
    [SerializeField]
    private UIPanel panel;

    [SerializeField]
    private Vector2 initPanelClipOffset = Vector2.zero;
    [SerializeField]
    private Vector3 initPanelLocalPos = Vector3.zero;
    public void ResetScroll()
    {
        panel.clipOffset = initPanelClipOffset;
        panel.transform.localPosition = initPanelLocalPos;
    }

    public void SetPanelClipOff(Vector2 vec2)
    {
        panel.clipOffset = vec2;
        // Position x is the negated offset x and y is always 0, so the clip offset and the panel
        // shift in opposite directions.
        panel.transform.localPosition = new Vector3(-vec2.x, 0, 0);
    }
}
