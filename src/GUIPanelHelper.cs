using UnityEngine;

public class GUIPanelHelper : MonoBehaviour
{
    [SerializeField]
    private UIPanel panel;

    private Vector2 originPos = Vector2.zero;
    private Vector2 originClipOff = Vector2.zero;
    private bool hasOrigin = false;

    public void RefreshPosition(Vector2 newPos, Vector2 newClipOff)
    {
        // Restoring first means the saved origin is the untouched state, not an earlier override.
        // Before any refresh there is no saved origin, so nothing is restored.
        if (hasOrigin)
            ResetPosition();

        if(null != panel)
        {
            // Only x and y are kept. Restoring sets z to 0.
            originPos = panel.transform.localPosition;
            originClipOff = panel.clipOffset;
            hasOrigin = true;

            panel.transform.localPosition = newPos;
            panel.clipOffset = newClipOff;
        }
    }

    public void ResetPosition()
    {
        if (null != panel)
        {
            panel.clipOffset = originClipOff;
            panel.transform.localPosition = originPos;
        }
    }
}
