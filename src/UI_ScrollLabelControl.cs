/*
 * Scrolls a label leftward each frame at a fixed rate while it is wider than its panel, wrapping
 * it to the panel's right edge once fully past the left; a label that fits stays at the origin.
 */
using UnityEngine;

public class UI_ScrollLabelControl : MonoBehaviour
{
    private const float Speed = 86.8f;

    [SerializeField]
    private UIScrollView m_scroll;

    [SerializeField]
    private UIPanel m_panel;
    [SerializeField]
    private UILabel m_label;

    private void Update()
    {
        if(m_label.localSize.x > m_panel.width)
        {
            var x = m_label.cachedGameObject.transform.localPosition.x - Time.deltaTime * Speed;
            if(x < -m_label.localSize.x)
                x = m_panel.width;
            m_label.cachedGameObject.transform.localPosition = new Vector3(x, 0f);
        }
        else
        {
            m_label.cachedGameObject.transform.localPosition = Vector3.zero;
        }
    }
}
