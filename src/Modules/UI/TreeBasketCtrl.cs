/*
 * Lets the object be dragged sideways only. Its local x is clamped to the range -292 to 294, and y
 * and z are kept. ResetState snaps it to the left limit.
 */
using UnityEngine;

namespace Modules.UI
{
    public class TreeBasketCtrl : MonoBehaviour
    {
        float maxX = 294;
        float minX = -292;

        public void ResetState()
        {
            this.transform.localPosition = new Vector3(minX, this.transform.localPosition.y, this.transform.localPosition.z);
        }

        void OnDrag(Vector2 delta)
        {
            // For example, at x 290 a drag of +10 gives 300, which is clamped to 294.
            float posX = this.transform.localPosition.x + delta.x;
            if (posX >= maxX)
            {
                posX = maxX;
            }
            if (posX <= minX)
            {
                posX = minX;
            }

            this.transform.localPosition = new Vector3(posX, this.transform.localPosition.y, this.transform.localPosition.z);
        }
    }
}
