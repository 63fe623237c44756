/*
 * Orbits a pivot object around a target chosen by SetTarget, driven by the FingerTouch delegates
 * that the base class subscribes to. Single-finger moves set the target yaw (m_MouseX) and pitch
 * (MouseY), and pinches change m_Distance. Each LateUpdate eases m_RotX toward m_MouseX, then
 * moves the pivot's rotation and position toward the resulting orbit. When a drag has moved the
 * pivot and it comes to rest, or when a finger lifts, CheckQiang casts a ray from the pivot toward
 * the target and broadcasts a mapped index on a matching hit. SetTarget must run before the first
 * drag, because CheckQiang and the positioning read the pivot it stores.
 */
using UnityEngine;
using Common.Messenger;

namespace Node{
    /// <summary>
    /// control game camera rotation offset distance and so on
    /// </summary>
    public class EditorCameraSetting : FingetTouchBehaviour
    {
        #region Editor variable
        /// <summary>
        /// Orbit radius. Pinches move it within m_MinDis..m_MaxDis, and each SetTarget call
        /// replaces m_MaxDis.
        /// </summary>
        [SerializeField]
        private float m_Distance = 20f;
        /// <summary>
        /// Serves as the Lerp rate for the pivot rotation and, multiplied by frame time, as the
        /// SmoothDamp time for yaw.
        /// </summary>
        private float m_Smooth = 3;
        /// <summary>
        /// Yaw used to build the rotation. It is eased toward m_MouseX every frame, shifted by
        /// SetTarget's rot and reset to 180 on disable.
        /// </summary>
        private float m_RotX = 180;
        private Vector3 m_Offset = Vector3.zero;
        private float moveOffset = 0.05f;
        
        //Care Care！MaxmoseX and MaxmoseY must equals to ClampAngle(value, 15f, 60f)
        private float m_MouseX = 180;
        /// <summary>
        /// Target pitch. It is only written through MouseY, which keeps it between 15 and 60.
        /// </summary>
        private float m_MouseY = 60;

        /// <summary>
        /// Pinch zoom rate in units per second; at 60 fps one pinch frame changes m_Distance by
        /// about 10 * 0.0167 = 0.17.
        /// </summary>
        private float m_ScaleSpeed = 10;
        private float m_MinDis = 12f;
        private float m_MaxDis = 26f;

        #endregion


        public float MouseX
        {
            get
            {
                return m_MouseX;
            }

            set
            {
                m_MouseX = value;
            }
        }

        public float MouseY
        {
            get
            {
                return m_MouseY;
            }

            set
            {
                // Pitch is clamped so the camera stays between 15 and 60 degrees; for example, 70
                // becomes 60 and -10 becomes 15.
                m_MouseY = ClampAngle(value,15,60);
            }
        }

        /// <summary>
        /// Folds the angle into -360..360 by whole turns, then clamps it; with min 15 and max 60,
        /// 420 becomes 60 and 380 becomes 20.
        /// </summary>
        private float ClampAngle(float angle, float min, float max)
        {
            
            while(angle < -360 || angle > 360){
                if(angle < -360){
                    angle += 360;
                }
                if(angle > 360){
                    angle -= 360;
                }
            }
            return Mathf.Clamp(angle,min,max);
        }
        
        #region record offset
        [SerializeField]
        private float[] m_WallTargetOffset;
        #endregion

        // Use this for initialization
        void Awake()
        {
            // Per-room height offsets indexed by SetTarget's roomIndex. With five entries, only
            // indices 0 to 4 are valid and any other index throws.
            m_WallTargetOffset = new float[] { 2.7f, .5f, .5f, .5f, .5f };
        }

        protected override void Enable()
        {
            // Seeds the target rotation from the current pitch and yaw so the rotation has a
            // defined value before the first LateUpdate.
            ChangeMode();
        }


        protected override void Disable() 
        {
            // Restores the default yaw so that a later SetTarget adds its rot to 180 again.
            m_RotX = 180;
        }


        void LateUpdate()
        {
            UpdatePos();
        }

        /// <summary>
        /// The object this component actually moves and rotates. SetTarget supplies it, and
        /// UpdatePos and CheckQiang both require it.
        /// </summary>
        private GameObject m_Pivot;
        private Quaternion m_Que;

        private bool m_IsWall;

        private Transform m_Target;

        /// <summary>
        /// A point half the orbit distance below the pivot, compared frame to frame to detect when
        /// the pivot has stopped moving.
        /// </summary>
        private Vector3 m_OriginPos;
        private Vector3 m_OldOriginPos;
        /// <summary>
        /// Set by a rotating drag and cleared once the pivot settles, so CheckQiang runs once when
        /// the camera comes to rest after that drag.
        /// </summary>
        private bool m_BeginOriginMove;

        /// <summary>
        /// Aim point for CheckQiang's ray, one unit above the target, fixed when SetTarget runs.
        /// </summary>
        private Vector3 m_TagPos;
        #region Mouse Processe

        /// <summary>
        /// Counts consecutive move events that are not over the model. Rotation starts only after
        /// more than five, so brief movement right after a touch does not turn the camera.
        /// </summary>
        private int m_NullOverCount;
        /// <summary>
        /// Vertical offset subtracted from the pivot position to get CheckQiang's ray origin.
        /// </summary>
        private Vector3 m_OffsetPos;

        /// <summary>
        /// True while the current touch began on an object tagged Model; cleared when the finger
        /// lifts.
        /// </summary>
        private bool m_IsClickModel;
        #region
        protected override void OnSingleTouch(Gesture gesture)
        {
            // Ignores touches over UI, touches with extra fingers down, and every touch while
            // FingerTouch.isset is set.
            if (gesture.isOverUI || gesture.isOrignOverUI || Input.touchCount > 1 || FingerTouch.isset)
                return;

            if (gesture.overObj!=null && gesture.overObj.CompareTag("Model")) 
            {
                m_IsClickModel = true;
            }
        }

        protected override void OnSingleMove(Gesture gesture)
        {
            if (gesture.isOverUI || gesture.isOrignOverUI || Input.touchCount > 1 || FingerTouch.isset)
            {
                return;
            }

            bool clickOnMode = false;
            // While a touch that began on the model keeps moving over it, the counter is reset and
            // the camera does not rotate.
            if (m_IsClickModel && gesture.overObj!=null && gesture.overObj.CompareTag("Model")) 
            {
                m_NullOverCount = 0;
                clickOnMode = true;
            }
            else 
            {
                m_NullOverCount++;
            }

            // For example, on the sixth move off the model a horizontal delta of 3 adds 6 degrees
            // of yaw. A vertical delta of 3 subtracts 3*2*2/3 = 4 from pitch, but only when the
            // touch did not begin on the model.
            if (m_NullOverCount > 5)
            {
                m_MouseX += gesture.deltaPosition.x*2f;
                if (!clickOnMode)
                {
                    if (!m_IsClickModel)
                    {
                        MouseY -= gesture.deltaPosition.y * 2f * 2f / 3f;
                    }
                }

                CheckQiang();
                m_BeginOriginMove = true;
            }
        }

        protected override void OnMiltiMove(DoubleGesture gesture)
        {
            // Needs two live touches and reads the raw Input touches rather than the gesture's
            // slots.
            if (gesture.isOverUI || gesture.isOrignOverUI ||Input.touchCount < 2 || FingerTouch.isset)
                return;

            Touch oneTouch = Input.GetTouch(0);
            Touch twoTouch = Input.GetTouch(1);

            Vector3 newpos1 = oneTouch.position;
            Vector3 newpos2 = twoTouch.position;

            float lerpSpeed = m_ScaleSpeed * Time.deltaTime;
            // Skipped when no earlier finger pair has been stored. Spreading the fingers shortens
            // m_Distance, and pinching them together lengthens it.
            if (m_OldTouch0.HasValue && m_OldTouch1.HasValue)
            {
                if (IsEnlarge(m_OldTouch0.Value, m_OldTouch1.Value, newpos1, newpos2))
                {
                    m_Distance -= lerpSpeed;
                }
                else
                {
                    m_Distance += lerpSpeed;
                }
                m_Distance = Mathf.Clamp(m_Distance,m_MinDis,m_MaxDis);
            }

            m_OldTouch0 = (Vector2)newpos1;
            m_OldTouch1 = (Vector2)newpos2;
        }
        System.Nullable<Vector2> m_OldTouch0;
        System.Nullable<Vector2> m_OldTouch1;

        protected override void OnOneTouchEnd(Gesture gesture)
        {
            m_IsClickModel = false;
            m_NullOverCount = 0;
            // Every lifted finger triggers a wall check from the camera's current pose.
            CheckQiang();
        }
        #endregion
        #endregion
        /// <summary>
        /// Casts from the pivot minus m_OffsetPos toward m_TagPos, over exactly the distance
        /// between them and against layer bit 2 only. For a hit whose collider name contains
        /// "_qiang", the last character is parsed as a byte (which throws if it is not a digit).
        /// The mapped index is then broadcast under "str_OnEditorCameraRot" with 0 as the float.
        /// </summary>
        public void CheckQiang()
        {
            Vector3 m_RayPos = m_Pivot.transform.position - m_OffsetPos;

            Vector3 m_Dir = m_TagPos - m_RayPos;

            float m_RayDis = m_Dir.magnitude;
            m_Dir = m_Dir.normalized;
            
            Ray ray = new Ray(m_RayPos, m_Dir);

            RaycastHit hit;
            int layerMask = 1 << 2;
            
            Debug.DrawLine(m_TagPos, m_RayPos, Color.red);
            if (Physics.Raycast(ray, out hit, m_RayDis, layerMask) && hit.collider.name.Contains("_qiang"))
            {
                byte hideQiangIndex = byte.Parse(hit.collider.name.Substring(hit.collider.name.Length - 1, 1));
                Messenger<byte, float>.Broadcast("str_OnEditorCameraRot", GetMapIndex(hideQiangIndex), 0.0f);
            }
            
        }
        /// <summary>
        /// 获取现实地图的编号：1^3,2^4,3^1,4^2
        /// </summary>
        /// <param name="hideMapIndex"></param>
        /// <returns></returns>
        private byte GetMapIndex(byte hideMapIndex) 
        {
            // Swaps 1 with 3 and 2 with 4, so a name ending in 1 broadcasts 3. Any other input
            // returns 0.
            byte showMapIndex = 0;
            switch (hideMapIndex)
            {
                case 1:
                    showMapIndex = 3;
                    break;
                case 2:
                    showMapIndex = 4;
                    break;
                case 3:
                    showMapIndex = 1;
                    break;
                case 4:
                    showMapIndex = 2;
                    break;
            }
            return showMapIndex;
        }

        private void ChangeMode()
        {
            m_Que = Quaternion.Euler(MouseY, m_RotX, 0);
        }

        /// <summary>
        /// Stores the target and pivot, sets the zoom limit and adds rot to the current yaw. For
        /// walls, the target Transform is raised by the room's offset and the ray-origin offset
        /// matches it; otherwise the origin sits 8 units below the pivot. m_TagPos is taken after
        /// that shift.
        /// </summary>
        public void SetTarget(Transform trans, GameObject pivot, bool isWall , float maxDis, float rot, byte roomIndex)
        {
            m_Target = trans;
            m_Pivot = pivot;
            m_MaxDis = maxDis;

            m_IsWall = isWall;
            
            m_RotX += rot;

            if (isWall)
            {
                m_OffsetPos = new Vector3(0f, m_WallTargetOffset[roomIndex], 0f);

                // This moves the caller's Transform itself, so each wall call raises it again.
                m_Target.position += new Vector3(0, m_WallTargetOffset[roomIndex], 0);
            }
            else
            {
                m_OffsetPos = new Vector3(0f, 8f, 0f);
            }
            
            m_TagPos = m_Target.position + Vector3.up*1f;
        }

        /// <summary>
        /// update Destination
        /// </summary>
        private void UpdatePos()
        {
            if (m_Target == null)
                return;

            float ts = 0f;

            // ts starts at zero on every call, so no velocity carries between frames. The smooth
            // time is m_Smooth scaled by the frame time.
            m_RotX = Mathf.SmoothDamp(m_RotX, m_MouseX, ref ts, m_Smooth*Time.deltaTime);
            m_Que = Quaternion.Euler(MouseY, m_RotX, 0);

            nowDis = m_Distance;
            nowOffset = m_Offset;

            UpdatePos(m_Que, m_Target.position, nowDis, nowOffset);
            
        }

        float nowDis;
        Vector3 nowOffset;

        /// <summary>
        /// Eases the pivot rotation toward targetQue by a fraction Time.deltaTime*m_Smooth each
        /// frame (about 0.05 at 60 fps). It then places the pivot dis units behind targetPos along
        /// that rotation, plus off; an identity rotation with zero off and dis 20 gives targetPos +
        /// (0,0,-20).
        /// </summary>
        private void UpdatePos(Quaternion targetQue,Vector3 targetPos,float dis, Vector3 off)
        {
            Quaternion rotation = Quaternion.Lerp(m_Pivot.transform.rotation, targetQue, Time.deltaTime * m_Smooth);
            Vector3 position = rotation * new Vector3(off.x, off.y, off.z - dis) + targetPos;

            m_Pivot.transform.rotation = rotation;
            m_Pivot.transform.position = position;

            m_OldOriginPos = m_OriginPos;
            m_OriginPos = position + Vector3.down*(m_Distance/2f);

            // Unity's Vector3 equality is approximate, so this passes once per-frame movement
            // becomes negligible. Only then does a pending drag trigger CheckQiang.
            if (m_OldOriginPos == m_OriginPos)
            {
                if (m_BeginOriginMove) 
                {
                    m_BeginOriginMove = false;
                    CheckQiang();
                }
            }
        }

        private float changTime;

        /// <summary>
        /// Compares squared finger spreads, so no square root is needed. It returns true when the
        /// fingers moved apart, for example from a 100 px gap to 120 px.
        /// </summary>
        bool IsEnlarge(Vector3 oldP1, Vector3 oldP2, Vector3 newP1, Vector3 newP2)
        {
            float oldx, oldy, newx, newy;
            oldx = oldP1.x - oldP2.x;
            oldy = oldP1.y - oldP2.y;
            newx = newP1.x - newP2.x;
            newy = newP1.y - newP2.y;

            float oldDis, newDis;
            oldDis = oldx * oldx + oldy * oldy;
            newDis = newx * newx + newy * newy;
            return oldDis < newDis;
        }
    }
}
