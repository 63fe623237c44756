/*
 * A finite state machine that picks what a Cat does each frame. Every state has a timer that
 * restarts on Enter and a hold time drawn from 5 to 10 seconds. The machine always holds Idle and
 * Walk, plus one state for each action type the cat reports. On each Update it asks the current
 * state for its next type, and on a change it exits the old state and enters the new one. It then
 * updates whichever state is current. The DouXiaoMao state walks the cat to the nearest child,
 * plays a paired animation on both, and then hands over to Walk.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Common;
using UnityEngine;
using Dance;

public abstract class CatFSMState
{
    protected Cat Cat
    {
        get;
        private set;
    }

    protected CatFSMStateType StateType
    {
        get;
        private set;
    }

    /// <summary>
    /// Reset to 0 by Enter and advanced by Update before OnUpdate runs.
    /// </summary>
    float m_timer;
    protected float Timer
    {
        get
        {
            return m_timer;
        }
    }

    protected bool ReachHoldTime
    {
        get
        {
            // Compares against the hold time drawn on the latest Enter, not against a fresh
            // HoldTime read.
            return m_timer >= m_holdTime;
        }
    }

    float m_holdTime;
    /// <summary>
    /// Gives a new random value on every read, so only Enter should read it. Overrides change how
    /// long a state lasts.
    /// </summary>
    protected virtual float HoldTime
    {
        get
        {
            return UnityEngine.Random.Range(5f, 10f);
        }
    }

    CatFSMStateMachine m_parent;
    protected CatFSMStateMachine Parent
    {
        get
        {
            return m_parent;
        }
    }

    public CatFSMState(CatFSMStateMachine parent, Cat cat, CatFSMStateType type)
    {
        m_parent = parent;
        Cat = cat;
        StateType = type;
    }

    /// <summary>
    /// The timer and hold time are set before OnEnter, so OnEnter already sees Timer at 0 and the
    /// final hold time.
    /// </summary>
    public void Enter()
    {
        m_timer = 0;
        m_holdTime = HoldTime;
        OnEnter();
    }

    public void Update()
    {
        m_timer += Time.deltaTime;
        OnUpdate();
    }

    public void Exit()
    {
        OnExit();
    }

    protected abstract void OnEnter();
    protected abstract void OnExit();
    protected abstract void OnUpdate();
    /// <summary>
    /// Returning the state's own type keeps it active. Any other type must be registered in the
    /// machine, or the dictionary lookup in Update throws.
    /// </summary>
    public abstract CatFSMStateType CheckTransition();
}


public class CatFSMStateMachine
{
    /// <summary>
    /// Compares enum values directly and hashes them as their integer value.
    /// </summary>
    class StateTypeComparer : IEqualityComparer<CatFSMStateType>
    {
        public bool Equals(CatFSMStateType x, CatFSMStateType y)
        {
            return x == y;
        }

        public int GetHashCode(CatFSMStateType obj)
        {
            return (int)obj;
        }
    }

    Dictionary<CatFSMStateType, CatFSMState> m_states;
    CatFSMStateType m_currentState;

    List<CatFSMStateType> m_actionTypes;

    /// <summary>
    /// Rejects Idle or Walk in the action list, because those two are always added below. A
    /// repeated action type makes Dictionary.Add throw, and an unknown type throws in
    /// RegisterActionType. The machine starts in Idle, with Idle's Enter already called.
    /// </summary>
    public CatFSMStateMachine(Cat cat)
    {
        m_actionTypes = cat.GetActions();
        if (m_actionTypes.Contains(CatFSMStateType.Idle) || m_actionTypes.Contains(CatFSMStateType.Walk))
        {
            throw new ArgumentException("m_actionTypes.Contains(CatFSMStateType.Idle) || m_actionTypes.Contains(CatFSMStateType.Walk)");
        }
            
        
        m_states = new Dictionary<CatFSMStateType, CatFSMState>(new StateTypeComparer());
        m_states.Add(CatFSMStateType.Idle, new CatIdleState(this, cat));
        m_states.Add(CatFSMStateType.Walk, new CatWalkState(this, cat));

        for (int i = 0; i < m_actionTypes.Count; ++i)
        {
            CatFSMStateType actionType = m_actionTypes[i];
            RegisterActionType(actionType, cat);
        }

        EnterState(CatFSMStateType.Idle);
    }

    void RegisterActionType(CatFSMStateType type, Cat cat)
    {
        switch (type)
        {
            case CatFSMStateType.Eat:
                m_states.Add(CatFSMStateType.Eat, new CatEatState(this, cat));
                break;
            case CatFSMStateType.Sleep:
                m_states.Add(CatFSMStateType.Sleep, new CatSleepState(this, cat));
                break;
            case CatFSMStateType.SitDown:
                m_states.Add(CatFSMStateType.SitDown, new CatSitDownState(this, cat));
                break;
            case CatFSMStateType.RollGround:
                m_states.Add(CatFSMStateType.RollGround, new CatRollState(this, cat));
                break;
            case CatFSMStateType.DouXiaoMao:
                m_states.Add(CatFSMStateType.DouXiaoMao, new CatDouXiaoMaoState(this, cat));
                break;
            case CatFSMStateType.Idle:
            case CatFSMStateType.Walk:
                break;
            default:
                throw new InvalidOperationException("Unknown type: " + type);
        }
    }

    void EnterState(CatFSMStateType type)
    {
        // Enter runs before the current type changes, so the old type stays current while the new
        // state sets itself up.
        m_states[type].Enter();
        m_currentState = type;
    }

    /// <summary>
    /// One tick asks for the transition, exits and enters as needed, then updates the new state in
    /// the same frame. A state's first Update therefore follows its Enter right away.
    /// </summary>
    public void Update()
    {
        CatFSMStateType nextState = m_states[m_currentState].CheckTransition();
        if (nextState != m_currentState)
        {
            m_states[m_currentState].Exit();
            EnterState(nextState);
        }

        m_states[m_currentState].Update();
    }

    public CatFSMStateType GetNextStateWhenClick()
    {
        // The integer form of Random.Range excludes the upper bound: with the default four
        // actions, the index is 0 to 3.
        int index = UnityEngine.Random.Range(0, m_actionTypes.Count);
        return m_actionTypes[index];
    }
}

public class CatDouXiaoMaoState : CatFSMState
{
    enum Stage
    {
        None,
        MoveTo,
        DouXiaoMao,
    }
    
    Baby.Baby m_child;
        
    Stage m_stage;
    
    public static string CatAnimName = "BBFJ_cat_douxiaomao";
    public static string ChildAnimName = "Child_douxiaomao";
    
    public CatDouXiaoMaoState(CatFSMStateMachine parent, Cat cat) : base(parent, cat, CatFSMStateType.DouXiaoMao)
    {

    }

    /// <summary>
    /// The stage stays None unless a child is found that is not riding a vehicle. In that case
    /// CheckTransition sends the machine straight to Walk on the next tick.
    /// </summary>
    protected override void OnEnter()
    {
        m_stage = Stage.None;
        if (Baby.BabyHouseScene.s_instance != null)
        {
            m_child = Baby.BabyHouseScene.s_instance.GetChildNearestToCat();
        }
        if(m_child != null && !m_child.IsRideOnVehicle)
        {
            m_stage = Stage.MoveTo;
            
            var childPos = m_child.gameObject.transform.position;
            var walkName = Cat.GetWalkAnimName();
            Cat.Anim.CrossFade(walkName);
            
            // On arrival the cat snaps to the child's position and rotation, and the cat and child
            // animations start together.
            Cat.MoveTo(false, childPos, () =>
            {
                Cat.transform.position = m_child.gameObject.transform.position;
                Cat.transform.rotation = m_child.gameObject.transform.rotation;
                Cat.Anim.CrossFade(CatAnimName);
                m_child.PlayOnceAnim(ChildAnimName);
                m_stage = Stage.DouXiaoMao;
            });
        }
    }

    protected override void OnUpdate()
    {
        switch (m_stage)
        {
            case Stage.MoveTo:
                // Restarts the walk animation if it ends before the cat arrives.
                if(!Cat.Anim.isPlaying)
                {
                    var walkName = Cat.GetWalkAnimName();
                    Cat.Anim.CrossFade(walkName);
                }
                break;
            case Stage.DouXiaoMao:
                // Once the cat's animation finishes, the stage becomes None and the state hands
                // over to Walk.
                if (!Cat.Anim.isPlaying)
                {
                    m_stage = Stage.None;
                }
                break;
            case Stage.None:
                break;
            default:
                throw new InvalidOperationException("Unknown stage: " + m_stage);
        }
    }

    protected override void OnExit()
    {
    }

    public override CatFSMStateType CheckTransition()
    {
        if (m_stage == Stage.None)
        {
            return CatFSMStateType.Walk;
        }
        return StateType;
    }
}
