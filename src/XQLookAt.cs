/*
 * Turns this object once toward a target: on the next LateUpdate after Looking is set with a
 * target assigned, it faces the target's position, using the target's up vector.
 */
using UnityEngine;

public class XQLookAt : MonoBehaviour
{
    [SerializeField]
    private Transform mLookTarget;

    private bool mIsLooking = true;

    public bool Looking
    {
        set { mIsLooking = value; }
    }

    public Transform LookTarget
    {
        set { mLookTarget = value; }
    }

    void LateUpdate()
    {
        if (mIsLooking && mLookTarget != null)
        {
            // The flag is cleared before turning, so the object turns once and stays put until
            // Looking is set to true again.
            mIsLooking = false;
            this.transform.LookAt(mLookTarget.position,mLookTarget.up);
        }
    }
}
