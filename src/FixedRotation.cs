/*
 * Pins the object's world rotation to FixedAngle each LateUpdate, overriding any rotation
 * inherited from parents or set during Update.
 */
using UnityEngine;

public class FixedRotation : MonoBehaviour
{
	public Vector3 FixedAngle;

    Transform mTrans;

    public Transform cachedTransform
    {
        get
        {
            if (mTrans == null)
            {
                mTrans = transform;
            }
            return mTrans;
        }
    }

    void LateUpdate()
    {
        cachedTransform.rotation = Quaternion.Euler(FixedAngle);
    }
}
