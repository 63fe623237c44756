using UnityEngine;

namespace Modules.UI
{
    public class SkyModelCtrl : MonoBehaviour 
    {
        private float m_Speed = 0.5f;

        // Update is called once per frame
        void Update () 
        {
            // Rotates by 0.5 degrees per second about Y, in the negative direction, independent of
            // frame rate.
            transform.Rotate(0,-Time.deltaTime * m_Speed, 0);
        }
    }
}
