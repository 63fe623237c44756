/*
 * Turns the tap note into a swipe: the press and release positions and times replace the click,
 * and a quick rightward swipe is passed to the inherited OnClickButton for normal judging.
 */
using UnityEngine;

/// <summary>
/// 滑动音符
/// </summary>
public class GuideSlideNote : GuideSingleNote
{
    private Vector3 m_startPos;
    private float m_startTime;

    protected override void RegisterButtonEvent()
    {
        UIEventListener.Get(m_button.gameObject).onPress = OnPress;
    }

    private void OnPress(GameObject go, bool state)
    {
        //大于0.5秒就认定不往右滑了
        if (state)
        {
            m_startPos = Input.mousePosition;
            m_startTime = Time.time;
        }
        else
        {
            var endPos = Input.mousePosition;
            //起点到终点
            var disPos = endPos - m_startPos;
            var disTime = Time.time - m_startTime;
            // Example: on a 1280 px wide screen, a 120 px rightward drag gives 0.09375, above
            // 0.078125. Vertical drift is measured against screen height in the same way, and a
            // release after 0.5 s or more is ignored.
            if (disTime < 0.5f)//0.5秒以内从左往右划
            {
                var endX = disPos.x / Screen.width;
                var endY = disPos.y / Screen.height;
                if (endX > 0.078125f && Mathf.Abs(endY) < 0.06944445f)//只能从左向右划
                {
                    OnClickButton(go);
                }
            }
        }
    }
}
