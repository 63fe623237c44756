/*
 * Defines the shared lifecycle for IK corrections applied to a character during a two-person
 * action, and the config assets that attach them. GetOrCreate fetches a named config from
 * IKActionPatchList asynchronously, has it find or add the matching patch component, and calls
 * Initialize before handing the patch to the callback. Begin stores both characters and exits
 * every other patch on the same object. Execute is then called with the action state and progress,
 * and Exit undoes the patch and removes the component. Subclass hooks run in Begin and Execute
 * only when the two characters differ in scale.
 */
using System;
using Common;
using UnityEngine;
using YooAsset;

public enum IKPatchType
{
    PositionOffset,
    Kiss,
    CoupleAnim,
}

public abstract class IKActionPatch : MonoBehaviour
{
    /// <summary>
    /// 设置自定义变量
    /// </summary>
    protected abstract void OnInitialize();

    /// <summary>
    /// 开始时
    /// </summary>
    protected abstract void OnBegin();

    /// <summary>
    /// 动作执行中
    /// </summary>
    /// <param name="state"></param>
    /// <param name="normalizedTime">[0-1]</param>
    protected abstract void OnExecute(Dance.Behavior.eCharState state, float normalizedTime);

    /// <summary>
    /// 结束时
    /// </summary>
    public abstract void OnExit();

    /// <summary>
    /// IK类型
    /// </summary>
    public abstract IKPatchType Type
    {
        get;
    }

    /// <summary>
    /// 获取或创建IK类型组件
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="name"></param>
    /// <param name="callback"></param>
    public static void GetOrCreate(GameObject obj, string name, Action<IKActionPatch> callback)
    {
        // The callback receives null when no config exists under this name. The config is tested
        // with Unity's bool conversion, so a destroyed asset also yields null.
        IKActionPatchList.GetPatchConfig(name, (IKActionPatchConfig config) =>
        {
            IKActionPatch ret = null;
            if (config)
            {
                ret = config.GetOrCreate(obj);
                ret.Initialize(config, name);
            }
            callback(ret);
        });
    }

    public void Initialize(IKActionPatchConfig config, string name)
    {
        Config = config;
        Name = name;
        OnInitialize();
    }

    /// <summary>
    /// Other patch components on this object are exited, and so destroyed, first. After this call
    /// at most one patch remains on the object. OnBegin is skipped when NeedIK is false, for
    /// example when both characters have the same local scale.
    /// </summary>
    public void Begin(bool isAsker, GameObject self, GameObject target)
    {
        foreach (var c in GetComponents<IKActionPatch>())
        {
            if (c != null && c != this)
            {
                c.Exit();
            }
        }
        IsAsker = isAsker;
        Self = self;
        Target = target;
        if (NeedIK)
        {
            OnBegin();
        }
    }


    /// <summary>
    /// state: 当前动作状态
    /// normalizedTime: 动作执行度[0-1]
    /// </summary>
    public void Execute(Dance.Behavior.eCharState state, float normalizedTime)
    {
        if (NeedIK)
        {
            OnExecute(state, normalizedTime);
        }
    }

    /// <summary>
    /// OnExit runs even if OnBegin was skipped. The component is then destroyed immediately, so a
    /// later GetComponents call no longer returns it.
    /// </summary>
    public void Exit()
    {
        OnExit();
        UnityEngine.Object.DestroyImmediate(this);
    }

    protected bool IsAsker
    {
        get;
        private set;
    }

    protected GameObject Self
    {
        get;
        private set;
    }

    protected GameObject Target
    {
        get;
        private set;
    }

    protected IKActionPatchConfig Config
    {
        get;
        private set;
    }

    protected string Name
    {
        get; private set;
    }

    /// <summary>
    /// False when either character is missing or destroyed, or when both have the same local scale.
    /// </summary>
    public bool NeedIK
    {
        get
        {
            return Self && Target && Self.transform.localScale != Target.transform.localScale;
        }
    }

    /// <summary>
    /// The character with the larger x scale counts as the boy: self at 1.1 against a target at 1.0
    /// gives true. Always false when NeedIK is false.
    /// </summary>
    public bool IsBoy
    {
        get
        {
            return NeedIK && Self.transform.localScale.x > Target.transform.localScale.x;
        }
    }
}

public abstract class IKActionPatchConfig : ScriptableObject
{
    public string Tip;
    public abstract IKActionPatch GetOrCreate(GameObject obj);

    /// <summary>
    /// Returns the first existing patch on obj whose Type matches. Otherwise it adds the component
    /// class for that type, and a value outside the three known types throws
    /// InvalidOperationException.
    /// </summary>
    protected IKActionPatch GetOrCreate(GameObject obj, IKPatchType type)
    {
        foreach (var c in obj.GetComponents<IKActionPatch>())
        {
            if (c.Type == type)
            {
                return c;
            }
        }
        switch (type)
        {
            case IKPatchType.PositionOffset:
                return obj.AddComponent<IKPositionOffsetPatch>();

            case IKPatchType.Kiss:
                return obj.AddComponent<IKKissPatch>();

            case IKPatchType.CoupleAnim:
                return obj.AddComponent<IKCoupleAnimPatch>();

            default:
                throw new InvalidOperationException("Unknown type: " + type);
        }
    }
}
