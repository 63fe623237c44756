/*
 * Spins the object about rotationDir in world space, one full turn per roundTime seconds.
 */
using UnityEngine;

public class AutoRotation : MonoBehaviour
{
	public Vector3 rotationDir = Vector3.right;
	public float roundTime = 30;

	/// <summary>
	/// 每秒角度
	/// </summary>
	float rotationSpeed = 20;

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

	void Update()
	{
		// A roundTime of 30 gives 12 degrees per second, unaffected by Time.timeScale.
		cachedTransform.Rotate(rotationDir * (360 / roundTime) * Time.unscaledDeltaTime, Space.World);
	}
}
