/*
 * Moves the object in a circle around centerPos in the local XY plane. The angle advances by
 * angleSpeed radians per second, and the object keeps its current z.
 */
using UnityEngine;

namespace Modules.UI
{
    public class RoundAction : MonoBehaviour
    {

        [SerializeField]
        private float radius;
        [SerializeField]
        private float angleSpeed;
        private float tempAngle;
        Vector3 newPos;
        [SerializeField]
        Vector3 centerPos;
        [SerializeField]
        bool isRoundCenter;
        // Use this for initialization
        void Awake()
        {
            if(isRoundCenter)
            {
                // With isRoundCenter set, the starting local position becomes the centre and
                // replaces the inspector value. Otherwise the inspector value is used.
                centerPos = transform.localPosition;
            }
        }

        // Update is called once per frame
        void Update()
        {
            tempAngle += angleSpeed * Time.deltaTime;
            newPos.x = centerPos.x + Mathf.Cos(tempAngle) * radius;
            newPos.y = centerPos.y + Mathf.Sin(tempAngle) * radius;
            newPos.z = transform.localPosition.z;
            transform.localPosition = newPos;
        }
    }
}
