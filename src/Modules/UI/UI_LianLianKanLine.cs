/*
 * Draws a path of one to three straight segments between board points using sprite copies of a
 * template. Each segment plays a hide animation and deactivates itself, which returns it to the
 * pool for the next path.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Modules.UI
{
    public class UI_LianLianKanLine : UI_BaseWidget
    {
        [SerializeField] private UISprite m_spriteLine;

        private List<UISprite> m_lines = new List<UISprite>();

        /// <summary>
        /// Places the sprite at the segment's midpoint, rotates it from +X to the segment
        /// direction, and sets its width to the length rounded up. Example: (0,0) to (0,160) gives
        /// centre (0,80), a 90 degree rotation and width 160.
        /// </summary>
        private void DrawLine(Vector3 start, Vector3 end)
        {
            var line = GetOrCreateLine();
            var center = (start + end) / 2f;
            var direction = end - start;
            var rotation = Quaternion.FromToRotation(Vector3.right, direction);

            line.transform.localPosition = center;
            line.transform.localRotation = rotation;
            line.width = Mathf.CeilToInt(direction.magnitude);
            line.alpha = 1f;
            line.gameObject.SetActive(true);

            var anim = line.GetComponent<BackAndForthWindow>();
            anim.Hide();
            anim.OnHide = () => { anim.gameObject.SetActive(false); };
        }

        /// <summary>
        /// Returns the first inactive pooled sprite, or clones the template as a new child.
        /// </summary>
        private UISprite GetOrCreateLine()
        {
            for (int i = 0; i < m_lines.Count; i++)
            {
                var item = m_lines[i];
                if (!item.gameObject.activeSelf)
                {
                    return item;
                }
            }

            var go = NGUITools.AddChild(gameObject, m_spriteLine.gameObject);
            var ret = go.GetComponent<UISprite>();
            m_lines.Add(ret);

            return ret;
        }

        /// <summary>
        /// Hides the template so that only the copies are visible.
        /// </summary>
        private void Start()
        {
            m_spriteLine.gameObject.SetActive(false);
        }

        /// <summary>
        /// Two to four points give one to three segments, matching paths with up to two turns.
        /// </summary>
        public void DrawLine(List<Vector3> points)
        {
            if (points.Count < 2 || points.Count > 4)
            {
                throw new System.ArgumentException("points.Count < 2 || points.Count > 4, points count is: " + points.Count);
            }

            for (int i = 0; i <= points.Count - 2; i++)
            {
                DrawLine(points[i], points[i + 1]);
            }
        }
    }
}
