/*
 * A reference-counted spinner that rotates m_Wait each frame and deactivates its own GameObject
 * after 45 seconds of continuous showing. ShowUI calls HideUI and then Show: from a count of 0 it
 * goes to -1, is reset to 0 and ends at 1, and a second call also ends at 1. Update runs only
 * while the object is active.
 */
using Common;
using UnityEngine;

namespace Modules.UI
{
    public class UI_MsgWaitClothWnd : MonoBehaviour
    {
        const float AutoBreakTime = 45f;

        [SerializeField]
        private GameObject m_ObjRoot = null;

        [SerializeField]
        private Transform m_Wait = null;

        [SerializeField]
        private float m_Speed = 6f;

        private int m_Count = 0;

        private float m_timer = AutoBreakTime;
        private void Update()
        {
            if (m_Count > 0)
            {
                m_timer -= Time.deltaTime;
                if (m_timer < 0)
                {
                    m_timer = AutoBreakTime;
                    m_Count = 0;
                    this.gameObject.SetActive(false);
                }
                else
                {
                    m_Wait.Rotate(Vector3.back * m_Speed);
                }
            }
            else
            {
                m_timer = AutoBreakTime;
            }
        }

        public void ShowUI(Vector3 localPos)
        {
            this.HideUI();
            Show();
            m_ObjRoot.transform.localPosition = localPos;
        }
        private void Show()
        {
            // A count at or below zero is reset before activating.
            if (m_Count <= 0)
            {
                m_Count = 0;
				this.gameObject.SetActive(true);
			}
			m_Count++;
		}
		public void HideUI()
        {
            m_Count--;
            this.gameObject.SetActive(false);
        }
    }
}
