/*
 * Makes its GameObject a trigger volume and passes every trigger enter and exit, after logging the
 * other collider's name, to the fashion battle controller reached through the app interface.
 * SetBoxCenterAndSiz adds any missing collider and rigidbody, then sets the box's center and size
 * and marks it as a trigger.
 */
using UnityEngine;

namespace Modules.UI
{
    public class FashionBattleBox : MonoBehaviour
    {
        BoxCollider m_boxCollider;
        Rigidbody m_rigidbody;
        // Start is called before the first frame update
        void Start()
        {
            // If SetBoxCenterAndSiz already ran, the collider exists and Start adds no second one.
            if (m_boxCollider == null)
            {
                m_boxCollider = gameObject.AddComponent<BoxCollider>();
            }
        }
        void OnTriggerEnter(Collider other)
        {
            Debug.Log("OnTriggerEnter  " + other.name);
            Common.AppInterface.GUIModule.FashionBattleCtrl.OnTriggerEnter(other);
        }
        private void OnTriggerExit(Collider other)
        {
            Debug.Log("OnTriggerExit  " + other.name);
            Common.AppInterface.GUIModule.FashionBattleCtrl.OnTriggerExit(other);
        }

        public void SetBoxCenterAndSiz(Vector3 pos, Vector3 size)
        {
            if (m_boxCollider == null)
            {
                m_boxCollider = gameObject.AddComponent<BoxCollider>();
            }
            if (m_rigidbody == null)
            {
                m_rigidbody = gameObject.AddComponent<Rigidbody>();
                // Unity sends trigger events only when one of the two colliders has a Rigidbody,
                // and kinematic stops physics from moving the box.
                m_rigidbody.isKinematic = true;
            }
            m_boxCollider.center = pos;
            m_boxCollider.size = size;
            m_boxCollider.isTrigger = true;
        }

    }
}
