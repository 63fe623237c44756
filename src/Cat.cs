/*
 * Spawns a cat model that wanders a rectangular ground area on a NavMesh, driven each frame by a
 * state machine. Create loads the model asynchronously, instantiates it, adds the component and
 * runs Initialize. Initialize adds a collider and a disabled NavMeshAgent, then builds the state
 * machine. The states call MoveTo, RandomMove or RunToBowl, which enable the agent and store a
 * one-shot arrival callback. Update ticks the state machine, turns the cat toward the agent's next
 * corner and fires that callback when the cat is close. The subclass keeps this movement but swaps
 * the model, the animation names and the action list.
 */
using System;
using System.Collections.Generic;
using Common;
using UnityEngine;
using UnityEngine.AI;
using Dance;
using Baby;


public class BabyHouseCat : Cat
{
    /// <summary>
    /// Loads the model, instantiates it and initializes it with a null bowl, so RunToBowl does
    /// nothing here and RotateToBowl returns false. onCreated runs only after Initialize, inside
    /// the load callback.
    /// </summary>
    public static void Create(Transform parent, Transform rangeGround, Action<BabyHouseCat> onCreated)
    {
        var asset = new ModelAssetItem(ModelAssetHelp.SubFolder_ModelOther, "bbfj_cat");
        asset.Load(() =>
        {
            GameObject instance = (GameObject)GameObject.Instantiate(asset.Prefab);
            instance.name = "Cat";
            BabyHouseCat cat = instance.AddComponent<BabyHouseCat>();
            cat.Initialize(parent, rangeGround, null, asset);
            if (onCreated != null)
            {
                onCreated(cat);
            }
        });
    }
    
    public override string GetIdleAnimName()
    {
        return "BBFJ_cat_daiji";
    }

    public override string GetWalkAnimName()
    {
        return "BBFJ_cat_zoulu";
    }

    /// <summary>
    /// Only DouXiaoMao is offered, so on a click the state machine can pick nothing else.
    /// </summary>
    public override List<CatFSMStateType> GetActions()
    {
        var actions = new List<CatFSMStateType>();
        actions.Add(CatFSMStateType.DouXiaoMao);
        return actions;
    }
}

public class Cat : MonoBehaviour
{
    /// <summary>
    /// hideIndex both names the instance and picks the child to hide: an index of 2 gives "Cat2"
    /// and deactivates child "KFB_2".
    /// </summary>
    public static void Create(int hideIndex, Transform parent, Transform rangeGround, Transform bowl,
        Action<Cat> onCreated)
    {
        var asset = new ModelAssetItem(ModelAssetHelp.SubFolder_ModelOther, "cat");
        asset.Load(() =>
        {
            GameObject instance = (GameObject)GameObject.Instantiate(asset.Prefab);
            instance.name = "Cat" + hideIndex;
            instance.transform.Find(string.Format("KFB_{0}", hideIndex)).gameObject.SetActive(false);
            Cat cat = instance.AddComponent<Cat>();
            cat.Initialize(parent, rangeGround, bowl, asset);
            if (onCreated != null)
            {
                onCreated(cat);
            }
        });
    }

    /// <summary>
    /// NavMeshAgent speeds in units per second. MoveTo picks one of them.
    /// </summary>
    const float WalkSpeed = 0.3f;
    const float RunSpeed = 3;

    ModelAssetItem m_asset;
    Animation m_anim;
    /// <summary>
    /// Looked up lazily and cached. The Unity null check also fetches the component again if the
    /// cached one was destroyed.
    /// </summary>
    public Animation Anim
    {
        get
        {
            if (!m_anim)
            {
                m_anim = GetComponent<Animation>();
            }
            return m_anim;
        }
    }

    /// <summary>
    /// The arrival callback for the latest MoveTo. OnReach clears it after one call, and a new
    /// MoveTo replaces any callback still pending.
    /// </summary>
    System.Action m_onReach;
    Transform m_rangeGround;

    protected CatFSMStateMachine m_stateMachine;

    Transform m_bowl;
    NavMeshAgent m_catAgent;
    Quaternion m_rotate;

    public virtual string GetIdleAnimName()
    {
        return "daiji";
    }
    
    public virtual string GetWalkAnimName()
    {
        return "zoulu";
    }

    /// <summary>
    /// The state machine reads this list once, in its constructor, as the pool for clicks. It must
    /// not contain Idle or Walk, because the constructor throws if it does.
    /// </summary>
    public virtual List<CatFSMStateType> GetActions()
    {
        var actions = new List<CatFSMStateType>();
        actions.Add(CatFSMStateType.Eat);
        actions.Add(CatFSMStateType.Sleep);
        actions.Add(CatFSMStateType.SitDown);
        actions.Add(CatFSMStateType.RollGround);
        return actions;
    }
    
    public void Destroy()
    {
        GameObject.Destroy(gameObject);
    }
    /// <summary>
    /// Releases the loaded model asset when the object is destroyed, whether by Destroy above or by
    /// anything else.
    /// </summary>
    void OnDestroy()
    {
        if (m_asset != null)
        {
            m_asset.Destroy();
            m_asset = null;
        }
    }

    /// <summary>
    /// Must run before the first Update, which uses m_stateMachine and m_catAgent. m_rangeGround is
    /// assigned first because GetRandomPos reads it for the spawn position.
    /// </summary>
    protected void Initialize(Transform parent, Transform ground, Transform bowl, ModelAssetItem asset)
    {
        m_rangeGround = ground;
        m_asset = asset;
        m_bowl = bowl;
        
        transform.parent = parent;
        transform.localScale = Vector3.one;
        transform.position = GetRandomPos();

        CapsuleCollider capsuleCollider = gameObject.AddComponent<CapsuleCollider>();
        capsuleCollider.radius = 0.2f;
        capsuleCollider.height = 0.5f;
        capsuleCollider.center = new Vector3(0, 0.25f, 0);
        
        gameObject.layer = (int)CameraLayer.Feedback;
        name = TagName.Cat;

        m_catAgent = gameObject.AddComponent<NavMeshAgent>();
        m_catAgent.updateRotation = false; // 如果要自定义朝向必须把这个关掉
        m_catAgent.acceleration = 40; //加速度控制转弯生硬
        m_catAgent.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance; //更多方面控制转弯生硬
        // The agent stays off until MoveTo needs it. StopMove turns it off again.
        m_catAgent.enabled = false;
        
        // The state machine is built last, after the fields it may use are set. Its constructor
        // enters Idle immediately.
        m_stateMachine = new CatFSMStateMachine(this);
    }

    void Update()
    {
        // Transitions and state logic run before this frame's facing and arrival checks.
        m_stateMachine.Update();

        if (m_catAgent.enabled)
        {
            //设置猫咪朝向
            if (Vector3.Distance(m_catAgent.steeringTarget, transform.position) != 0)
            {
                m_rotate = Quaternion.LookRotation(m_catAgent.steeringTarget - transform.position, Vector3.up);
                // With t = 0.7 from the target toward the current rotation, each frame closes
                // about 30% of the remaining angle. This smooths the turn, since the agent's own
                // rotation is turned off.
                transform.rotation = Quaternion.Slerp(m_rotate, transform.rotation, 0.7f);
            }

            // A zero distance is skipped. Arrival fires once the agent reports a nonzero distance
            // under 0.1, and OnReach then clears the callback so it fires only once.
            if (m_catAgent.remainingDistance != 0 && m_catAgent.remainingDistance < 0.1f)
            {
                OnReach();
            }
        }
    }

    /// <summary>
    /// Turns the agent on each time, because StopMove and Initialize leave it off. It then sets the
    /// speed and destination and replaces any earlier pending callback.
    /// </summary>
    public void MoveTo(bool run, Vector3 pos, System.Action onReach)
    {
        m_catAgent.enabled = true;
        m_catAgent.speed = run ? RunSpeed : WalkSpeed;
        m_catAgent.SetDestination(pos);
        m_onReach = onReach;
    }

    public void RandomMove(bool run, System.Action onReach)
    {
        Vector3 pos = GetRandomPos();
        MoveTo(run, pos, onReach);
    }

    /// <summary>
    /// Without a bowl nothing moves and onReach is never called.
    /// </summary>
    public void RunToBowl(System.Action onReach)
    {
        if (m_bowl)
        {
            MoveTo(true, m_bowl.position, onReach);
        }
    }

    /// <summary>
    /// Meant to be called every frame. It returns true once the cat faces along the bowl's forward,
    /// and false while still turning or when there is no bowl.
    /// </summary>
    public bool RotateToBowl()
    {
        if (m_bowl && RotateDelta(m_bowl.forward))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 旋转；
    /// </summary>
    bool RotateDelta(Vector3 direction)
    {
        // Turning happens only about the vertical axis. A direction that is flat zero counts as
        // already facing.
        direction.y = 0;
        if (direction == Vector3.zero)
        {
            return true;
        }

        Quaternion r1 = Quaternion.LookRotation(direction);
        float angle = Quaternion.Angle(r1, transform.rotation);
        //最短旋转距离/角度 是否有出现除数为0 的计算错误
        float percent = Mathf.Clamp01(720 * Time.deltaTime / angle);
        transform.rotation = Quaternion.Lerp(transform.rotation, r1, percent);
        return percent == 1;
    }

    /// <summary>
    /// Leaves m_onReach as it is. The next MoveTo overwrites it.
    /// </summary>
    public void StopMove()
    {
        if (m_catAgent.enabled)
        {
            m_catAgent.isStopped = true;
            m_catAgent.enabled = false;
        }
    }

    void OnReach()
    {
        if (m_onReach != null)
        {
            m_onReach();
            m_onReach = null;
        }
    }

    /// <summary>
    /// Treats the ground's local scale as the area's size, centered on its position. A scale x of 4
    /// gives an x offset between -2 and 2. y is forced to 0.
    /// </summary>
    Vector3 GetRandomPos()
    {
        float areaX = m_rangeGround.transform.localScale.x;
        float areaZ = m_rangeGround.transform.localScale.z;
        float xPos = UnityEngine.Random.Range(0f, areaX) - areaX / 2;
        float zPos = UnityEngine.Random.Range(0f, areaZ) - areaZ / 2;
        var pos = new Vector3(xPos, 0, zPos);
        var randPos = m_rangeGround.transform.position + pos;
        randPos.y = 0;
        return randPos;
    }
}
