/*
 * Keeps a camera from clipping through walls as it follows a pivot. Each LateUpdate it casts a ray
 * from this object toward and past the pivot and finds the nearest solid hit outside the ignored
 * layers. It turns that hit into a distance along the pivot's local z axis, smooths and clamps it,
 * and places the camera that far along the ray direction from the pivot. SetTarget must supply the
 * pivot and camera first.
 */
using UnityEngine;

namespace Node
{
    public class EditorCameraControll : MonoBehaviour
    {
        /// <summary>
        /// The Obstacles, Ground and Character layers are ignored by default, so hits on them never
        /// shorten the camera distance.
        /// </summary>
        [SerializeField] private float m_ClosetDsitance = -2f;            //相机最近距离
        [SerializeField] private LayerMask m_IgnoreMask = (1 << (int)Common.CameraLayer.Obstacles) | (1 << (int)Common.CameraLayer.Ground) | (1 << (int)Common.CameraLayer.Character);//忽略掉的射线ray 的层
        [SerializeField] private float m_OrignDistance = 2f;    //相机最远距离
        [SerializeField] private float m_ClipMoveTime = 0.05f;    //相机贴近墙壁时，镜头拉近的时间
        [SerializeField] private float m_ReturnTime = 0.4f;    //相机复原时间
        [SerializeField] private Vector3 m_DefaultCamOffset = new Vector3(0f, 0.1f, 0f);

        private Ray m_Ray;      //用来做障碍检测的射线
        private RaycastHit[] m_Hits; //射线碰撞的结果集
        private Transform m_Cam;//camera绑定的target ，相机所见即为远目标 这里为摄像机的根节点
        private Transform m_Pivot;//camera绑定的target ，相机所见即为远目标 这里为骨骼人
        private float m_MoveVelocity; //相机平滑移动时的速度
        private float m_CurrentDis; // 相机和人物的实际距离
        private System.Collections.Generic.List<GameObject> m_Walls;

        private Vector3 m_LastPos;
        private Vector3 m_LastForward;
        private float m_LastTarDis;

        /// <summary>
        /// Tests one bit of the mask: layer 8 is ignored when bit 8 (value 256) of m_IgnoreMask is
        /// set.
        /// </summary>
        private bool CheckLayer(int layer)
        {
            //当前起作用的  目前是屏蔽ray忽视任务层，防左侧贴墙穿帮
            return (((int)m_IgnoreMask >> layer) & 1) == 1;
        }

        void Start()
        {

        }


        void OnDestroy()
        {
        }

        public void SetTarget(Transform pivot, Transform camera)
        {
            m_Pivot = pivot;
            m_Cam = camera;
        }

        /// <summary>
        /// ray and hits are passed by value, so the new values assigned here stay local to this
        /// call.
        /// </summary>
        private float CreateRay(Ray ray, RaycastHit[] hits, Vector3 rayOrign, Vector3 forward, float maxDistance)
        {
            ray = new Ray(rayOrign, forward);
            Debug.DrawRay(ray.origin, forward * maxDistance, Color.green);
            hits = Physics.RaycastAll(ray, maxDistance);
            //根据射线命中的信息 计算距离存储到列表里
            bool isInsert = false;
            float distan = float.PositiveInfinity;
            float targetDistance = 0;
            for (int i = 0; i < hits.Length; i++)
            {
                //是否命中忽略层之外的层级 
                if (hits[i].distance < distan && !hits[i].collider.isTrigger && !CheckLayer(hits[i].collider.gameObject.layer))
                {
                    distan = hits[i].distance;
                    // The hit point is moved into pivot space and its z is negated, so a hit 1.5
                    // units behind the pivot gives 1.5.
                    targetDistance = -m_Pivot.InverseTransformPoint(hits[i].point).z;
                    isInsert = true;
                }
            }
            if (isInsert)
            {
                Debug.DrawRay(ray.origin, forward * Mathf.Abs(targetDistance), Color.red);
            }
            // Returns 0 when nothing valid is hit.
            return targetDistance;
        }

        /// <summary>
        /// m_Pivot and m_Cam must be set by SetTarget before this runs.
        /// </summary>
        private void LateUpdate()
        {
            Vector3 tarPos = m_Pivot.position - transform.position;
            Vector3 forward = tarPos.normalized;
            // The raycast is skipped when this object has neither moved nor changed direction
            // since the last frame, and the previous distance is reused.
            float tarDis = (m_LastPos == transform.position && m_LastForward == forward) ? m_LastTarDis : CreateRay(m_Ray, m_Hits, transform.position, forward, tarPos.magnitude + m_OrignDistance);
            m_LastPos = transform.position;
            m_LastForward = forward;
            m_LastTarDis = tarDis;
            // Shrinking uses the short m_ClipMoveTime and growing uses m_ReturnTime. Going from 2
            // to 0.5 eases in about 0.05 s, while going back out takes about 0.4 s.
            m_CurrentDis = Mathf.SmoothDamp(m_CurrentDis, tarDis, ref m_MoveVelocity,

                    m_CurrentDis > tarDis ?
                    m_ClipMoveTime : m_ReturnTime);//后边是平滑时间 前边是相机恢复原位速度比贴近墙边的快

            // The distance stays between -2 and 2 with the defaults, whatever the ray reports.
            m_CurrentDis = Mathf.Clamp(m_CurrentDis, m_ClosetDsitance, m_OrignDistance);//相机最近距离不能靠近墙壁太近
            //设置运行相机的位置
            m_Cam.position = m_DefaultCamOffset + (forward * m_CurrentDis) + m_Pivot.position;
            //同步一次相机的旋转角，在FOLLOW方式进行旋转角度时，会用到
            m_Cam.localRotation = m_Pivot.localRotation;

        }
    }
}
