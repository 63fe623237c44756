/*
 * Turns a touch held on an on-screen stick into a movement direction and strength, and broadcasts
 * them to listeners through the static Ev_JsCont event. OnPress(true) arms the stick. Update then
 * claims the first touch that falls inside the collider's screen rectangle, and on each later
 * frame moves the knob toward that touch. The knob is clamped to a circle whose radius is half the
 * collider's width. Releasing the stick clears the claim, sends a stop event and recentres the
 * knob.
 */
using UnityEngine;
using System;

namespace Modules.UI
{
    public class JoyStick : MonoBehaviour
    {
        /// <summary>
        /// Screen-space area in which a new touch can claim the stick; it is centred on ve2_center
        /// and uses the collider's size as pixels.
        /// </summary>
        private Rect rect_Joystick;
        private Transform tra_pre;
        private Transform tra_tail;
        /// <summary>
        /// Screen position of the stick's centre; it stays zero until Update first computes it.
        /// </summary>
        private Vector2 ve2_center;
        private Vector3 ve3_preRegin;
        private bool bool_InJoy;
        private BoxCollider boxCol_js;
        private bool isUpdate;

        public static event JsControlModel Ev_JsCont;
        public static bool isUsingJoyStick = false;
        public static bool bool_canMove = true;

        public delegate void JsControlModel(float fl_angle, float fl_runRatio);
        /// <summary>
        /// Position in Input.touches of the claimed touch, or -1 while no touch is claimed.
        /// </summary>
        int int_touchIndex = -1;
        /// <summary>
        /// Offset in screen pixels from the centre to the claimed touch; Axis2Angle reads it.
        /// </summary>
        Vector2 ve2_move = Vector2.zero;

        void Start()
        {
            tra_pre = transform.Find("Spr_Pre").transform;
            tra_tail = transform.Find("Spr_Tail").transform;
            boxCol_js = transform.GetComponent<BoxCollider>();
            ve3_preRegin = tra_pre.position;
        }

        void Update()
        {
            // While movement is disabled, a stop event (angle 0, ratio -1) is sent on every frame,
            // and no touch is read.
            if (!bool_canMove){
                Ev_JsCont(0.0f, -1.0f);//彻底不让player动
                return;
            }
                // The centre and rectangle are worked out only once, on the first frame they are
                // needed. If the centre lands exactly on screen (0,0), they are recomputed every
                // frame.
                if (ve2_center == Vector2.zero)
                {
                    ve2_center = UICamera.currentCamera.WorldToScreenPoint(transform.position);//中心点，世界坐标转屏幕坐标

                    if (null != boxCol_js)
                    {
                        rect_Joystick = new Rect(ve2_center.x - boxCol_js.size.x / 2, ve2_center.y - boxCol_js.size.y / 2, boxCol_js.size.x, boxCol_js.size.y);//创建矩形区域
                    }
                }
                if (bool_InJoy)
                {
                    // Touches are scanned in list order, so when two touches are in the rectangle,
                    // the lower index claims the stick.
                    for (int i = 0; i < Input.touchCount; i++)
                    {
                        Touch touch = Input.GetTouch(i);
                        SetTouchIndex(touch, i);
                        if (int_touchIndex == i)
                        {
                            TouchControlJoys(touch, i);
                        }
                    }
                }
            
        }

        void OnPress(bool bool_down)
        {
            // Releasing clears the claim, so the next press can be taken by a different touch.
            bool_InJoy = bool_down;
            if (!bool_down)//放开
            {
                int_touchIndex = -1;
            //玩家静止动作
                Ev_JsCont(0.0f, -1.0f);
            //摇杆恢复原位
                tra_pre.localPosition = Vector3.zero;
            }
        }

        void SetTouchIndex(Touch touch, int int_index)
        {
            if (-1 == int_touchIndex)
            {
                // A touch can claim the stick only while nothing else holds it, so later touches
                // cannot take it over.
                if (rect_Joystick.Contains(touch.position))//判断触摸是否在矩形区域
                {
                    int_touchIndex = int_index;
                }
            }
        }

        void TouchControlJoys(Touch touch, int int_index) {//控制方向键  | 触摸控制杆
            Vector2 ve2_dis = touch.position;
            ve2_move = ve2_dis - ve2_center;//计算向量
            float fl_angle = Axis2Angle(false);//角度
            ControlSpr(ve2_center, touch, fl_angle);
        }
        //重要
        void ControlSpr(Vector2 ve2_center, Touch touch, float fl_angle) {
            // Ratio example: a collider 200 wide gives a radius of 100. A touch 50 pixels from the
            // centre gives a run ratio of 0.5, and the knob sits under the finger.
            float fl_dis = Mathf.Sqrt(ve2_move.x * ve2_move.x + ve2_move.y * ve2_move.y);
            Vector3 ve3_regin = Vector3.zero;
            if (fl_dis < boxCol_js.size.x / 2) {//触摸在碰撞盒范围内
                float fl_trueX = 0;
                float fl_trueY = 0;
                float fl_runRatio = fl_dis / (boxCol_js.size.x / 2);
                fl_trueX = touch.position.x;//跳杆跟随点跳
                fl_trueY = touch.position.y;
                float fl_dirAngle = Axis2Angle();
                Ev_JsCont(fl_dirAngle, fl_runRatio);
                ve3_regin = UICamera.currentCamera.ScreenToWorldPoint(new Vector3(fl_trueX, fl_trueY, 0));
            } else {//触摸超出范围，杆子停在边缘
                float fl_trueX = ve2_center.x + Mathf.Sin(fl_angle) * (boxCol_js.size.x / 2);
                float fl_trueY = ve2_center.y + Mathf.Cos(fl_angle) * (boxCol_js.size.x / 2);
                ve3_regin = UICamera.currentCamera.ScreenToWorldPoint(new Vector3(fl_trueX, fl_trueY, 0));
              //杆子不随点动，死在了四边，传入的却是已经明确的 “方向” 和 “angle” ，有别于前者。
                float fl_runRatio = 1;
                float fl_dirAngle = Axis2Angle();
                Ev_JsCont(fl_dirAngle, fl_runRatio);
            }
           
            tra_pre.position = ve3_regin;
            //小箭头的翻转!
            tra_tail.transform.Rotate(0, 0, -Axis2Angle() * Time.deltaTime, Space.Self);
        }
        
        //得到向量对应角度
        public float Axis2Angle(bool inDegree = true) {
            // Atan2 is called with x first, so 0 points up the screen and angles grow clockwise.
            // For example, (10,0) gives 90 degrees and (0,-10) gives 180 degrees.
            float angle = Mathf.Atan2(ve2_move.x, ve2_move.y);//反正切
            if (inDegree)
            {
                return angle * Mathf.Rad2Deg;
            }
            else
            {
                return angle;
            }
        }
    }
}
