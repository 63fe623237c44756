/*
 * Turns raw touch input into gestures and distributes them. Each Update copies at most two touches
 * into TouchInfo slots that persist by fingerId. It then raycasts the UI camera, then the main
 * camera, to find the object under each finger, and classifies each phase as touch, swipe, drag,
 * press or release. Gestures go out through static delegates shared by every subscriber, and
 * through SendMessage to the hit object when its layer is in _reciveMsgLayer; static ignore
 * callbacks can hide objects or veto events by name. With two fingers down, a DoubleGesture
 * tracking midpoint, spread and angle is built and sent before that frame's single-finger events.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


namespace Node
{
    /// <summary>
    /// Per-finger state kept across frames: position, movement, time held and the objects under the
    /// finger. The orign fields are fixed when the finger first lands.
    /// </summary>
    public class TouchInfo
    {
        public int fingerId;
        public TouchPhase phase;
        public Vector2 position;
        public Vector2 deltaPosition;
        public int touchCount;
        public float deltaTime;
        public int tapCount;
        public float pressure;
        /// <summary>
        /// Set only on the frame the touch begins; compared on release to decide whether
        /// OnFingerClick is sent.
        /// </summary>
        public GameObject orignOverObj;
        /// <summary>
        /// The overObj from the previous update, used to send OnFingerRelease to an object the
        /// finger has left.
        /// </summary>
        public GameObject lastOverObj;
        public GameObject overObj;
        public bool isOverUI;
        public bool isOrignOverUI;
        public Vector3 hitPoint;
        /// <summary>
        /// Copies the slot into a new Gesture so handlers receive a snapshot while the slot keeps
        /// changing. Phase is not copied; callers set gestureType instead.
        /// </summary>
        public Gesture GetGesture()
        {
            Gesture gesture = new Gesture();
            gesture.fingerId = fingerId;
            gesture.position = position;
            gesture.deltaPosition = deltaPosition;
            gesture.touchCount = touchCount;
            gesture.tapCount = tapCount;
            gesture.pressure = pressure;
            gesture.overObj = overObj;
            gesture.lastOverObj = lastOverObj;
            gesture.orignOverObj = orignOverObj;
            gesture.isOverUI = isOverUI;
            gesture.isOrignOverUI = isOrignOverUI;
            gesture.hitPoint = hitPoint;
            gesture.deltaTime = deltaTime;
            return gesture;
        }
    }

    public class Gesture : TouchInfo
    {
        public GestureType gestureType;
        /// <summary>
        /// Passes the receiving object itself as the message argument. With DontRequireReceiver,
        /// objects lacking the method are skipped without error.
        /// </summary>
        public void SendMsg(GameObject go, string funcName)
        {
            if (go != null)
                go.SendMessage(funcName, go, SendMessageOptions.DontRequireReceiver);
        }
        public void SetVal(Gesture gesture)
        {
            fingerId = gesture.fingerId;
            position = gesture.position;
            deltaPosition = gesture.deltaPosition;
            touchCount = gesture.touchCount;
            tapCount = gesture.tapCount;
            pressure = gesture.pressure;
            overObj = gesture.overObj;
            lastOverObj = gesture.lastOverObj;
            orignOverObj = gesture.orignOverObj;
            hitPoint = gesture.hitPoint;
            gestureType = gesture.gestureType;
            isOverUI = gesture.isOverUI;
        }
    }
    /// <summary>
    /// Two-finger state. fingerId and fingerId2 hold slot indices 0 and 1 into touches, not Unity
    /// finger ids, and the old fields hold last frame's values while the delegate runs.
    /// </summary>
    public class DoubleGesture : TouchInfo
    {
        public GestureType gestureType;
        public int fingerId2;
        public float oldFingerDistance;
        public float fingerDistance;

        public Gesture gesture1;
        public Gesture gesture2;

        public Vector2 oldAngle;
        public Vector2 angle;
    }


    public class FingerTouch : MonoBehaviour
    {
        public delegate void OnSingleTouchDel(Gesture gesture);
        public delegate void OnSingleClickDel(Gesture gesture);
        public delegate void OnSingleSwipeDel(Gesture gesture);
        public delegate void OnSingleDragDel(Gesture gesture);
        public delegate void OneTouchEndDel(Gesture gesture);
        public delegate void OnSinglePressDel(Gesture gesture);
        public delegate void OnMulTouchDel(DoubleGesture doubleGesture);

        public static OnSingleClickDel OnSingleClick;
        public static OnSingleTouchDel OnSingleTouch;
        public static OnSingleSwipeDel OnSinglSwipe;
        public static OnSingleDragDel OnSingleDrag;
        public static OneTouchEndDel OnOneTouchEnd;
        public static OnSinglePressDel OnSinglePress;
        public static OnMulTouchDel OnMulTouch;

        
        /// <summary>
        /// 检查物体是否属于mask层的物体
        /// </summary>
        /// <param name="mask"></param>
        /// <param name="go"></param>
        /// <returns></returns>
        public bool CheckMask(LayerMask mask, GameObject go)
        {
            if (go == null)
                return false;
            // Tests the bit for the object's layer. For example, layer 5 with mask 32 (bit 5)
            // gives 1 and returns true; a mask of -1 accepts every layer and 0 accepts none.
            if (((mask >> go.layer) & 1) == 1)
                return true;
            return false;
        }


        /// <summary>
        /// When false, two-finger gestures are never built and fingers are reported only one by
        /// one.
        /// </summary>
        public bool _enableMutiply = true;

        [SerializeField]
        private float m_checkTouchTime = 0.1f;

        public LayerMask _twoDMask = -1;            //判断触摸是否点在ui上的层mask
        public LayerMask _dragMask = 0;             //拖拽层mask
        public LayerMask _reciveMsgLayer = -1;      //接收消息的层mask

        RaycastHit _oneFingerHit;
        Vector2 _OldInputPos = Vector2.zero;
        DoubleGesture _doubleGesture = new DoubleGesture();

        public delegate bool FingerTouchRayCastCallBack(GameObject obj);
        public delegate bool FingerTouchEventCallBack(string eventName, GameObject obj, object paramObj);


        public static bool isset;

        /// <summary>
        /// Multicast hooks: any handler returning true hides an object from raycast results
        /// (rayCastIgnoreCallBack) or cancels a named event (eventIgnoreCallBack).
        /// </summary>
        public static FingerTouchRayCastCallBack rayCastIgnoreCallBack;
        public static FingerTouchEventCallBack eventIgnoreCallBack;
        GameObject CheckIgnoreObj(GameObject obj)
        {
            if (!IsIgnoreObj(obj))
                return obj;
            return null;
        }

        bool IsIgnoreObj(GameObject obj)
        {
            if (rayCastIgnoreCallBack == null || obj == null)
                return false;
            // Each handler is called separately because invoking the multicast delegate directly
            // would return only the last handler's result. The first true wins.
            Delegate[] arrDele = rayCastIgnoreCallBack.GetInvocationList();
            foreach (Delegate curDele in arrDele)
            {
                FingerTouchRayCastCallBack fun = (FingerTouchRayCastCallBack)curDele;
                if (fun(obj))
                    return true;
            }
            return false;
        }

        bool IsIgnoreEvent(string eventName, GameObject obj, object paramObj)
        {
            if (eventIgnoreCallBack == null)
                return false;
            Delegate[] arrDele = eventIgnoreCallBack.GetInvocationList();
            foreach (Delegate curDele in arrDele)
            {
                FingerTouchEventCallBack fun = (FingerTouchEventCallBack)curDele;
                if (fun(eventName, obj, paramObj))
                    return true;
            }
            return false;
        }

        int GetTouchCount()
        {
            return Input.touchCount;
        }


        public const int MAX_FINGER = 2;
        /// <summary>
        /// Slots indexed like Input.GetTouch; temp holds last frame's slots while they are matched
        /// to the current touches.
        /// </summary>
        TouchInfo[] touches = new TouchInfo[MAX_FINGER];
        TouchInfo[] temp = new TouchInfo[MAX_FINGER];


        void ResetTouches()
        {
            for (int i = 0; i < MAX_FINGER; i++) touches[i] = null;
        }
        /// <summary>
        /// For each current touch, reuses last frame's TouchInfo with the same fingerId; otherwise
        /// it starts a new one in phase Began, whatever Unity reports. Reuse keeps deltaTime
        /// accumulating and lastOverObj meaningful, and a finger absent this frame is dropped.
        /// </summary>
        void UpdateTouches(int touchCount)
        {
            touches.CopyTo(temp, 0);
            ResetTouches();
            // Input.GetTouch with an index of 2 or more would overflow the two slots, so Update
            // passes at most MAX_FINGER.
            for (int i = 0; i < touchCount; i++)
            {
                Touch touch = Input.GetTouch(i);
                for (int j = 0; j < MAX_FINGER && touches[i] == null; j++)
                {
                    if (temp[j] != null && temp[j].fingerId == touch.fingerId)
                        touches[i] = temp[j];
                }
                if (touches[i] == null)
                {
                    touches[i] = new TouchInfo();
                    {
                        touches[i].fingerId = touch.fingerId;
                        touches[i].phase = TouchPhase.Began;
                        touches[i].deltaTime = 0f;
                    }
                }
                else
                    touches[i].phase = touch.phase;
                // Movement since the last update, scaled by 0.1, so 30 px to the right gives (3,
                // 0). It is zero on the first frame.
                touches[i].deltaPosition = touches[i].phase != TouchPhase.Began ? (touch.position - touches[i].position) * 0.1f : Vector2.zero;
                touches[i].position = touch.position;
                // Accumulates while the finger is down, so on release it is the hold time used for
                // click detection.
                touches[i].deltaTime += Time.deltaTime;
                touches[i].tapCount = touch.tapCount;
                touches[i].touchCount = touchCount;
                touches[i].pressure = touch.pressure;
                UpdateOverObj(touches[i], touches[i].phase == TouchPhase.Began);
            }
        }

        void UpdateMouseTouches(int touchId = 0)
        {
            if (Input.GetMouseButtonDown(0))
            {
                touches[touchId] = new TouchInfo();
                touches[touchId].fingerId = touchId;
                touches[touchId].phase = TouchPhase.Began;
                touches[touchId].deltaTime = 0f;
                touches[touchId].tapCount = 1;
                touches[touchId].touchCount = 1;
                touches[touchId].pressure = 1f;
                _OldInputPos = Input.mousePosition;
                touches[touchId].deltaPosition = _OldInputPos;
                touches[touchId].position = Input.mousePosition;
                UpdateOverObj(touches[touchId], true);
                touches[touchId].deltaTime = 0f;
            }
            else if (Input.GetMouseButton(0))
            {
                touches[touchId].phase = TouchPhase.Moved;
                // For example, a 10 px drag gives a delta of 2.
                touches[touchId].deltaPosition = new Vector2(Input.mousePosition.x - _OldInputPos.x, Input.mousePosition.y - _OldInputPos.y) * 0.2f;
                touches[touchId].position = Input.mousePosition;
                _OldInputPos = Input.mousePosition;
                if (touches[touchId].deltaPosition == Vector2.zero)
                {
                    touches[touchId].phase = TouchPhase.Stationary;
                }
                UpdateOverObj(touches[touchId]);
                touches[touchId].deltaTime += Time.deltaTime;
            }
            else if (Input.GetMouseButtonUp(0))
            {
                touches[touchId].phase = TouchPhase.Ended;
                touches[touchId].deltaPosition = new Vector2(Input.mousePosition.x - _OldInputPos.x, Input.mousePosition.y - _OldInputPos.y) * 0.2f;
                touches[touchId].position = Input.mousePosition;
                UpdateOverObj(touches[touchId]);
            }
        }

        /// <summary>
        /// Tries the UI hit first. Only when that misses is the scene ray cast from the main
        /// camera, limited to the Feedback layer and 1000 units.
        /// </summary>
        void UpdateOverObj(TouchInfo touchinfo, bool updateOrign = false)
        {
            bool isHit = UICamera.Raycast(new Vector3(touchinfo.position.x, touchinfo.position.y), out _oneFingerHit);

            if (!isHit)
            {
                Ray ray = CameraOperationController.MainCamera.ScreenPointToRay(new Vector3(touchinfo.position.x, touchinfo.position.y, 0));

                int mask = (1 << (int)Common.CameraLayer.Feedback);
                
                Physics.Raycast(ray.origin, ray.direction, out _oneFingerHit, 500, mask);

                isHit = Physics.Raycast(ray, out _oneFingerHit, 1000f, mask);
            }
     
            if (updateOrign)
            {
                // The origin fields change only on the first frame, so they record where the touch
                // started.
                touchinfo.orignOverObj = isHit ? _oneFingerHit.collider.gameObject : null;
            }
            touchinfo.lastOverObj = touchinfo.overObj;
            // An object rejected by rayCastIgnoreCallBack counts as nothing under the finger,
            // while hitPoint keeps the hit position.
            touchinfo.overObj = isHit ? CheckIgnoreObj(_oneFingerHit.collider.gameObject) : null;
            touchinfo.hitPoint = isHit ? _oneFingerHit.point : Vector3.zero;
            // A null overObj yields false. With the default mask of -1, any hit that isn't ignored
            // counts as UI.
            touchinfo.isOverUI = CheckMask(_twoDMask, touchinfo.overObj);
            if (updateOrign)
            {
                touchinfo.isOrignOverUI = touchinfo.isOverUI;
            }
        }

        void Update()
        {
            // Caps the count at MAX_FINGER so UpdateTouches never writes past the two slots.
            int count = Mathf.Min(GetTouchCount(), MAX_FINGER);
            UpdateTouches(count);

            if (count > 1 && _enableMutiply)
            {
                TwoFinger();
            }
            else
            {
                // Setting None makes the next two-finger frame reinitialise the DoubleGesture;
                // this is the only place it is reset.
                _doubleGesture.gestureType = GestureType.None;
            }
            for (int i = 0; i < count; i++)
            {
                OneFinger(i);
            }
        }


        void OneFinger(int i)
        {
            CreateGesture(touches[i]);
        }



        /// <summary>
        /// Ended maps to Cancel; Canceled and any other phase map to None, which only sends a
        /// pending release.
        /// </summary>
        GestureType GetGestureType(TouchPhase phase)
        {
            switch (phase)
            {
                case TouchPhase.Began:
                    return GestureType.Touch;
                case TouchPhase.Ended:
                    return GestureType.Cancel;
                case TouchPhase.Moved:
                    return GestureType.Swipe;
                case TouchPhase.Stationary:
                    return GestureType.Press;
                default:
                    return GestureType.None;
            }
        }
        Gesture CreateGestureInfo(TouchInfo touchinfo)
        {
            Gesture gesture = touchinfo.GetGesture();
            gesture.gestureType = GetGestureType(touchinfo.phase);
            // A swipe over an object in _dragMask becomes Drag. With the default mask of 0, no
            // swipe does.
            if (gesture.gestureType == GestureType.Swipe && CheckMask(_dragMask, gesture.overObj))
            {
                gesture.gestureType = GestureType.Drag;
            }
            return gesture;

        }

        void ReleaseLastObj(Gesture gesture)
        {
            // Fires only when the finger has moved off a receiving object, for example from A to B
            // or from A to nothing.
            if (CheckMask(_reciveMsgLayer, gesture.lastOverObj) && gesture.lastOverObj != gesture.overObj)
            {
                if (!IsIgnoreEvent("OnFingerRelease", gesture.lastOverObj, null))
                {
                    gesture.SendMsg(gesture.lastOverObj, "OnFingerRelease");
                }
            }
        }

        void SendMsg(Gesture gesture, string func)
        {
            ReleaseLastObj(gesture);
            if (CheckMask(_reciveMsgLayer, gesture.overObj))
                gesture.SendMsg(gesture.overObj, func);
        }



        void CreateGesture(TouchInfo touchinfo)
        {

            Gesture gesture = CreateGestureInfo(touchinfo);
            
            // The event name is built from the type, for example "OnFingerSwipe" or
            // "OnFingerCancel". A veto drops both the delegate call and the messages.
            if (IsIgnoreEvent("OnFinger" + gesture.gestureType.ToString(), gesture.overObj, null))
                return;
            switch (gesture.gestureType)
            {
                case GestureType.Touch:
                    if (OnSingleTouch != null)
                        OnSingleTouch(gesture);
                    SendMsg(gesture, "OnFingerTouch");
                    break;
                case GestureType.Swipe:
                    if (OnSinglSwipe != null)
                        OnSinglSwipe(gesture);
                    SendMsg(gesture, "OnFingerSwipe");
                    break;
                case GestureType.Drag:
                    if (OnSingleDrag != null)
                        OnSingleDrag(gesture);
                    SendMsg(gesture, "OnFingerDrag");
                    break;
                case GestureType.Cancel:
                    {
                        if (OnOneTouchEnd != null)
                            OnOneTouchEnd(gesture);

                        SendMsg(gesture, "OnFingerRelease");
                        // A hold of 0.08 s with the default 0.1 s limit counts as a click.
                        // OnSingleClick always fires, but OnFingerClick is sent only if the finger
                        // ends on the object it began on.
                        if (touchinfo.deltaTime < m_checkTouchTime)
                        {
                            if (OnSingleClick != null)
                                OnSingleClick(gesture);
                            if (gesture.orignOverObj == gesture.overObj)
                            {
                                SendMsg(gesture, "OnFingerClick");
                            }
                        }
                        
                        break;
                    }
                case GestureType.Press:
                    {
                        if (OnSinglePress != null)
                            OnSinglePress(gesture);
                        SendMsg(gesture, "OnFingerPress");
                        break;
                    }
                case GestureType.None:
                    ReleaseLastObj(gesture);
                    break;
            }


        }



        /// <summary>
        /// On the first frame of a two-finger contact (type None), it seeds the midpoint, angle and
        /// type Touch. Each frame then recomputes the midpoint, spread and direction. The type
        /// becomes Swipe once the midpoint moves and Cancel when either finger ends, with Cancel
        /// overriding Swipe.
        /// </summary>
        void TwoFinger()
        {
            if (_doubleGesture.gestureType == GestureType.None)
            {
                _doubleGesture.fingerId = 0;
                _doubleGesture.fingerId2 = 1;
                // Because oldFingerDistance starts at 0, the first callback sees the spread jump
                // from 0 to the real distance.
                _doubleGesture.oldFingerDistance = 0f;
                _doubleGesture.fingerDistance = _doubleGesture.oldFingerDistance;
                _doubleGesture.position = new Vector2((touches[_doubleGesture.fingerId].position.x + touches[_doubleGesture.fingerId2].position.x) / 2f,
                                                      (touches[_doubleGesture.fingerId].position.y + touches[_doubleGesture.fingerId2].position.y) / 2f);
                _doubleGesture.deltaPosition = Vector2.zero;
                _doubleGesture.deltaTime = 0f;
                _doubleGesture.touchCount = 2;
                _doubleGesture.gestureType = GestureType.Touch;
                Vector2 v2 = touches[_doubleGesture.fingerId].position - touches[_doubleGesture.fingerId2].position;
                _doubleGesture.oldAngle = v2.normalized;
                _doubleGesture.angle = _doubleGesture.oldAngle;
            }

            _doubleGesture.gesture1 = CreateGestureInfo(touches[_doubleGesture.fingerId]);
            _doubleGesture.gesture2 = CreateGestureInfo(touches[_doubleGesture.fingerId2]);


            _doubleGesture.deltaTime += Time.deltaTime;

            Vector2 pos = new Vector2((touches[_doubleGesture.fingerId].position.x + touches[_doubleGesture.fingerId2].position.x) / 2f,
                                      (touches[_doubleGesture.fingerId].position.y + touches[_doubleGesture.fingerId2].position.y) / 2f);

            _doubleGesture.fingerDistance = Vector2.Distance(touches[_doubleGesture.fingerId].position, touches[_doubleGesture.fingerId2].position);

            // Midpoint movement scaled by 0.1, so 20 px gives 2. It is zero on the first frame
            // because position was just seeded.
            _doubleGesture.deltaPosition = (pos - _doubleGesture.position) * 0.1f;

            _doubleGesture.position = pos;

            if (_doubleGesture.deltaPosition != Vector2.zero)
            {
                _doubleGesture.gestureType = GestureType.Swipe;
            }
            // A cancelled gesture stays Cancel while two fingers remain, since only Update's
            // non-two-finger branch resets it to None.
            if (touches[_doubleGesture.fingerId].phase == TouchPhase.Ended || touches[_doubleGesture.fingerId2].phase == TouchPhase.Ended)
            {
                _doubleGesture.gestureType = GestureType.Cancel;
            }

            _doubleGesture.angle = (touches[_doubleGesture.fingerId].position - touches[_doubleGesture.fingerId2].position).normalized;

            
            // Can be vetoed under the event name "OnMulTouch".
            if (OnMulTouch != null && !IsIgnoreEvent("OnMulTouch", null, null))
            {
                OnMulTouch(_doubleGesture);
            }

            // Saved after the callback so that next frame's handlers can compare old and new
            // values.
            _doubleGesture.oldFingerDistance = _doubleGesture.fingerDistance;
            _doubleGesture.oldAngle = _doubleGesture.angle;
        }
    }
}
