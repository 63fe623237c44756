/*
 * Base component for step objects: StartState records the invite type, SetStep stores the current
 * step, and the other hooks are empty virtuals.
 */
using UnityEngine;

public class IFireworkBase : MonoBehaviour
{
    protected JallaRa.EDreamIslandInviteType m_selectInviteType;

    protected IFireworkBase CurStep;

    protected void SetStep(IFireworkBase type)
    {
        CurStep = type;
    }

    public virtual void StartState(JallaRa.EDreamIslandInviteType type)
    {
        m_selectInviteType = type;
    }

    public virtual void UpdateState()
    {

    }
    public virtual void ResetState()
    {

    }


}
