/*
 * Drives one aquarium fish. It starts at a random point inside a bounded tank area, then each
 * frame it wanders along curved paths, idles facing left or right, or swims to nearby food and
 * reports eating it. Update advances a shared timer that AotoMove, FindFood and GoToEat all read
 * and reset, and the curState flag picks among automatic movement, holding still and food seeking.
 * Animation changes go through AquariumFishStateCtrl via the three Anim methods. Init must run
 * before UICtrl is assigned, because those methods use the state machine it creates.
 */
namespace Aquarium
{
    using UnityEngine;
    using JallaRa;

    public class AquariumFishCtrl : MonoBehaviour
    {
        // 状态 
        private eFishState state;
        // 状态用于机器切换状态
        private eFishChangeState curState;
        public Animation anim;
        // 状态机
        private AquariumFishStateCtrl stateCtrl;
        // 鱼的信息
        public FishInfo fishInfo;

        /// <summary>
        /// Horizontal bounds are half of 720 scaled by AquariumDef.screenRate, inset by 100 on each
        /// side; they bound both start points and move targets.
        /// </summary>
        private float xMin = -720 * Modules.UI.AquariumDef.screenRate / 2 + 100;
        private float xMax = 720 * Modules.UI.AquariumDef.screenRate / 2 - 100;
        /// <summary>
        /// Vertical bounds; FindFood also ignores any food above yMax.
        /// </summary>
        private float yMin = -260f;
        private float yMax = 260f;
        private bool isAuto = true;        // 自动随机
        private Modules.UI.UI_Aquarium_FishOpObj uiCtrl;
        private AquariumCtrl aCtrl;

        private float foodArea = 400f;
        private uint familyID;
        /// <summary>
        /// Seconds since the current action or food target began; it is the interpolation clock for
        /// moves, turns and the approach to food.
        /// </summary>
        private float timer;
        /// <summary>
        /// Length in seconds of the current action, from 4 to 9.
        /// </summary>
        private float curTimer;
        /// <summary>
        /// Time since a forced move started; while it is nonzero the forced move is not restarted.
        /// </summary>
        private float cd;
        private bool isMove;
        private Vector3 nextPosDir;
        private Vector3 nextPos;

        /// <summary>
        /// Start, control and end points of the current quadratic Bezier path.
        /// </summary>
        private Vector3 oldPos;
        private Vector3 bezierPos;
        private bool isKeepHold;

        /// <summary>
        /// Set after eating, or by StopMove(false) and ChangeNextState, to force an immediate new
        /// move and to pause food seeking until that action ends.
        /// </summary>
        private bool mustNeedMove;
        private GameObject foodObj;
        /// <summary>
        /// Distance computed for the last food checked in FindFood; GoToEat divides it by 50 to
        /// pace the approach.
        /// </summary>
        private float mool;

        public Vector3 Pos
        {
            get
            {
                return transform.localPosition;
            }
        }

        public Modules.UI.UI_Aquarium_FishOpObj UICtrl { get => uiCtrl; set => uiCtrl = value; }

        // 初始化鱼
        public void Init(AquariumCtrl ctrl, GameObject parent, FishInfo _info)
        {
            // anim must be set before stateCtrl.InitState, which copies this reference into the
            // state machine.
            anim = gameObject.GetComponent<Animation>();
            aCtrl = ctrl;
            familyID = aCtrl.familyID;
            fishInfo = _info;

            SkinnedMeshRenderer[] renders = gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
            for (int i = 0; i < renders.Length; i++)
            {
                // 取消阴影
                renders[i].receiveShadows = false;
            }
            // Scale and rotation below are local to the new parent; the start point is a random
            // integer position inside the bounds with z at 0.
            transform.parent = parent.transform;
            // 鱼缩放比例
            transform.localScale = new Vector3(150f, 150f, 150f);

            transform.localEulerAngles = new Vector3(0, 90, 0);
            transform.localPosition = GetFishModeStartPos();

            // 初始化状态机
            stateCtrl = new AquariumFishStateCtrl();
            // 初始化状态 鱼的主控制器传到状态机中
            stateCtrl.InitState(this);
            InitState();
        }

        private void InitState() {
            AquariumFishIdle idleFish = AquariumFishStateFactory.GetFishIdleState();
            stateCtrl.ChangeState(idleFish);
        }

        void Update()
        {
            // Movement and the timer run only once a UI object is attached, and that object's
            // position is synced every frame.
            if (UICtrl != null)
            { 
                timer += Time.deltaTime;
                UICtrl.SetPos(transform.localPosition);
                if (curState == eFishChangeState.AutoMove)
                {
                    AotoMove();
                }
                else if (curState == eFishChangeState.KeepHold && state != eFishState.idle)
                {
                    // Holding switches to idle once, since state then equals idle; the fish turns
                    // right or left by the sign of its last move direction.
                    state = eFishState.idle;
                    AnimIdle();
                    transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(nextPosDir.x > 0 ? Vector3.right : Vector3.left), (timer / 2));
                }
            }

            // 用于喂食
            if (aCtrl != null)
            {
                // No food is sought while held or while mustNeedMove is set, so a fish that has
                // just eaten swims off first.
                if (curState != eFishChangeState.KeepHold && !mustNeedMove)
                {
                    FindFood(aCtrl.foodObjs.Count > 0);
                }
                
            }
            
        }

        // 机器自动判断该做什么
        private void AotoMove()
        {
            // A forced move starts at once, on the first frame while cd is 0; cd then grows so the
            // move is not restarted, and it is cleared only when the action's time runs out.
            if(mustNeedMove)
            {
                if(cd == 0)
                {
                    timer = 0;
                    curTimer = GetRandomTime();
                    GetNextPos();
                    state = eFishState.move;
                    AnimMove();
                    isMove = true;
                }
                cd += Time.deltaTime;
            }
            // When the action's time ends, a new 4 to 9 second action is chosen: a move three
            // times in four, otherwise idle.
            if (timer > curTimer)
            {
                mustNeedMove = false;
                curTimer = GetRandomTime();
                timer = 0;
                cd = 0;
                isMove = GetStateRandom();
                if (isMove)
                {
                    GetNextPos();
                    state = eFishState.move;
                    AnimMove();
                }
                else
                {
                    state = eFishState.idle;
                    AnimIdle();
                }
            }
            
            if (isMove)
            {
                // With y zeroed and targets at z 0, the direction is purely horizontal, so the
                // fish faces left or right; the Slerp factor timer/3 grows each frame.
                nextPosDir.y = 0;
                transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(nextPosDir), (timer / 3));
                // 贝塞尔曲线
                Vector3 posA = Vector3.Lerp(oldPos, bezierPos, timer / curTimer);
                Vector3 posB = Vector3.Lerp(bezierPos, nextPos, timer / curTimer);
                this.transform.localPosition = Vector3.Lerp(posA, posB, timer / curTimer);

                if (timer / curTimer > 1)
                {
                    Debug.LogError(">1");
                }
                
                // The move ends on reaching the target or when time runs out; the else branch then
                // turns the fish left or right.
                if (this.transform.localPosition == nextPos || timer >= curTimer)
                {
                    isMove = false;
                    return;
                }
            }
            else
            {
                transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(nextPosDir.x > 0 ? Vector3.right : Vector3.left), (timer / 3));
            }
        }

        #region 随机盐池
        /// <summary>
        /// Integer Random.Range excludes its maximum, so this gives 4 to 9 seconds.
        /// </summary>
        private int GetRandomTime()
        {
            return Random.Range(4,10);
        }
        /// <summary>
        /// Results 1 to 3 out of 0 to 3 give true, a 3 in 4 chance to move.
        /// </summary>
        private bool GetStateRandom()
        {
            return Random.Range(0, 4) > 0;
        }
        private void GetNextPos()
        {
            int x = Random.Range((int)xMin, (int)xMax);
            int y = Random.Range((int)yMin, (int)yMax);
            // A vertical jump over 260 is cut to m = 260 - |dy|/2, with the sign of y. Example:
            // from y -200 to y 200, dy is 400, so m is 60 and y becomes 60.
            int distY = 260;
            if (Mathf.Abs(this.transform.localPosition.y - y) > distY)
            {
                float m = distY - Mathf.Abs(this.transform.localPosition.y - y) / yMax * distY / 2;
                y = (int)((this.transform.localPosition.y + y) > this.transform.localPosition.y ? m : -m);
            }
            nextPos = new Vector3(x, y, 0f);
            nextPosDir = nextPos - this.transform.localPosition;

            oldPos = this.transform.localPosition;
            // The control point starts at a corner of the box spanned by start and end, then moves
            // 65% from the midpoint toward that corner: from (0,0) to (100,200) with corner
            // (100,0), it ends at (82.5,35).
            if (Random.Range(0, 2) > 0)
            {
                bezierPos = new Vector3(nextPos.x, oldPos.y, 0f);
            }
            else
            {
                bezierPos = new Vector3(oldPos.x, nextPos.y, 0f);
            }
            bezierPos = Vector3.Lerp(Vector3.Lerp(oldPos, nextPos, 0.5f), bezierPos, 0.65f);
        }

        private Vector3 GetFishModeStartPos()
        {
            int x = Random.Range((int)xMin, (int)xMax);
            int y = Random.Range((int)yMin, (int)yMax);
            return new Vector3(x, y, 0);
        }
        #endregion

        #region 外接搽操作方法（喂食）
        /// <summary>
        /// Runs each frame while a target exists: it turns and lerps toward the food by
        /// timer/(mool/50). For example, mool 200 gives timer/4, so the fish closes the gap once 4
        /// seconds have passed since the timer reset.
        /// </summary>
        public void GoToEat()
        {
            curState = eFishChangeState.FindFood;
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(foodObj.transform.localPosition - transform.localPosition), (timer / 2));
            this.transform.localPosition = Vector3.Lerp(this.transform.localPosition, foodObj.transform.localPosition, timer / (mool/50));
            if (state != eFishState.eat) {
                AnimEat();
            }
            state = eFishState.eat;
            
            if (foodObj == null && curState == eFishChangeState.FindFood)
            {
                curState = eFishChangeState.AutoMove;
                mustNeedMove = false;
                return;
            }

            // Within 3 units the food is claimed with the player's role ID when familyID is 0,
            // otherwise with the family ID; a true result forces a new move and tells AquariumCtrl
            // the food was eaten.
            if (Vector3.Magnitude(this.transform.localPosition - foodObj.transform.localPosition) < 3f)
            { 
                if(familyID == 0)
                {
                    mustNeedMove = foodObj.GetComponent<Modules.UI.UI_Aquarium_FoodItem>().EatFood(ClientData.ClientPlayer.Singleton.RoleInfo.RoleID, fishInfo.m_nFishID);
                }
                else
                {
                    mustNeedMove = foodObj.GetComponent<Modules.UI.UI_Aquarium_FoodItem>().EatFood(familyID, fishInfo.m_nFishID);
                }
                curState = eFishChangeState.AutoMove;
                if (mustNeedMove)
                {
                    aCtrl.HaveEat(foodObj);
                }
            }
        }

        /// <summary>
        /// true holds the fish idle in place; false resumes wandering with an immediate new move,
        /// as ChangeNextState does.
        /// </summary>
        public void StopMove(bool isHold)
        {
            if (isHold)
            {
                curState = eFishChangeState.KeepHold;
                return;
            }
            curState = eFishChangeState.AutoMove;
            mustNeedMove = true;
        }

        public void ChangeNextState()
        {
            curState = eFishChangeState.AutoMove;
            mustNeedMove = true;
        }

        /// <summary>
        /// Picks the nearest food within foodArea and skips food above yMax; the timer restarts
        /// whenever the target changes, so GoToEat's approach starts from 0.
        /// </summary>
        private void FindFood(bool isFind)
        {
            if (isFind)
            {
                for (int i = 0; i < aCtrl.foodObjs.Count; i++)
                {
                    if(aCtrl.foodObjs[i].transform.localPosition.y > yMax)
                    {
                        continue;
                    }
                    mool = Vector3.Magnitude(aCtrl.foodObjs[i].transform.localPosition - this.transform.localPosition);
                    if (mool < foodArea)
                    {
                        if (foodObj == null)
                        {
                            foodObj = aCtrl.foodObjs[i];
                            timer = 0;
                        }
                        else if (mool < Vector3.Magnitude(foodObj.transform.localPosition - this.transform.localPosition)) 
                        {
                            foodObj = aCtrl.foodObjs[i];
                            timer = 0;
                        }
                    }
                }
                // A target kept from an earlier frame is still pursued even if no food checked
                // this frame was in range.
                if (foodObj != null)
                {
                    GoToEat();
                    return;
                }
                curState = eFishChangeState.AutoMove;
                return;
            }
            // With no food left, a fish that was seeking food goes back to wandering; setting
            // timer past curTimer makes AotoMove pick a new action next frame. By Unity's
            // overloaded ==, foodObj reads null here if it was never set or its object was
            // destroyed.
            if (foodObj == null && curState == eFishChangeState.FindFood)
            {
                curState = eFishChangeState.AutoMove;
                mustNeedMove = false;
                oldPos = this.transform.localPosition;
                timer = curTimer + 1;
            }
        }
        #endregion

        #region 状态机操作方法
        /// <summary>
        /// Each call takes a pooled or new state object and passes it to the state machine, which
        /// runs its OnEnter.
        /// </summary>
        public void AnimIdle()
        {
            AquariumFishIdle idleFish = AquariumFishStateFactory.GetFishIdleState();
            stateCtrl.ChangeState(idleFish);
        }

        public void AnimEat()
        {
            AquariumFishEat eatFish = AquariumFishStateFactory.GetFishEatFoodState();
            stateCtrl.ChangeState(eatFish);
        }


        public void AnimMove()
        {
            AquariumFishMove moveFish = AquariumFishStateFactory.GetFishMoveState();
            stateCtrl.ChangeState(moveFish);
        }
        #endregion

    }
}
