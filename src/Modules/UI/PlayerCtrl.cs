/*
 * Drives a displayed character model. Each frame it turns the object to face an assigned camera
 * transform and advances the wrapped Player. It plays named animations from a string array
 * supplied through AnimationNames. PlayTranAnimation starts a repeating random pick through
 * InvokeRepeating, and PlayUnSelectAnimation plays the first name and cancels that repetition.
 */
using UnityEngine;
using NewPlayer;

namespace Modules.UI
{
    public class PlayerCtrl : MonoBehaviour
    {
        private int m_ModelIndex;
        private bool m_IsRotate = false;
        private Transform m_TragetCam = null;
        private Player m_Character;

        public int ModelIndex
        {
            get { return this.m_ModelIndex; }
            set { this.m_ModelIndex = value; }
        }

        public bool IsRotate
        {
            get { return this.m_IsRotate; }
            set { this.m_IsRotate = value; }
        }

        public Transform TragetCam 
        {
            get { return this.m_TragetCam; }
            set { this.m_TragetCam = value; }
        }

        public Player Character
        {
            get { return m_Character; }
            set { m_Character = value; }
        }


        string[] m_AnimationNames = null;

        public string[] AnimationNames
        {
            set { this.m_AnimationNames = value; }
        }

        public void PlayAnimation( bool isIdle )
        {
        }

        public void PlayUnSelectAnimation()
        {
            // AnimationNames must be assigned before this call, because the array itself is
            // indexed here before anything else is checked.
            if (this.m_AnimationNames[0] != null&& m_Character!=null )
            {
                m_Character.PlayCommonAnim( m_AnimationNames[0]);
                CancelInvoke("RandomPlayAnimation");
            }
        }


        public void PlayTranAnimation()
        {
            //待机动画
            if (m_AnimationNames!=null && m_AnimationNames[3] != null&& m_Character!=null )
            {
                RandomPlayAnimation();
                InvokeRepeating("RandomPlayAnimation", 7, 10);

            }
        }

        void RandomPlayAnimation()
        {
            // The integer overload of Random.Range excludes its upper bound, so index is only ever
            // 1 or 2.
            int index = Random.Range(1, 3);
            m_Character.PlayOnceAnim( this.m_AnimationNames[index]);
        }

        public void SetIsPlayAnimation( bool isPlayer )
        {
            // Writes the same field that the IsRotate property exposes.
            this.m_IsRotate = isPlayer;
        }

        public void LookAtTargetCam()
        {
            if (null != this.m_TragetCam)
            {
                this.transform.LookAt( m_TragetCam );
            }
        }

        void Update()
        {
            LookAtTargetCam();

            if (m_Character != null)
            {
                // The wrapped Player gets its per-frame update from this component's Update.
                m_Character.Update();
            }
             
        }
    }
}
