/*
 * Each LateUpdate copies the target's world position plus offsetPos onto just the axes whose flag
 * is set and leaves the other axes as they are. It then optionally turns to face lookAtTrans.
 * LateUpdate runs after all Update calls, so the target has already moved this frame.
 */
using UnityEngine;

public class FollowPosition : MonoBehaviour
{
	public Transform targetTrans;

	public Transform lookAtTrans;

	public Vector3 offsetPos;

	public bool x;

	public bool y;

	public bool z;

	private Transform selfTrans;

	private Vector3 targetPos;

	private Vector3 curPos;

	private void Start()
	{
		// Cached in Start, so LateUpdate depends on Start having run.
		this.selfTrans = base.transform;
	}

	private void LateUpdate()
	{
		if (this.targetTrans != null)
		{
			this.targetPos = this.targetTrans.position;
			this.curPos = this.selfTrans.position;
			if (this.x)
			{
				this.curPos.x = this.targetPos.x + this.offsetPos.x;
			}
			if (this.y)
			{
				this.curPos.y = this.targetPos.y + this.offsetPos.y;
			}
			if (this.z)
			{
				this.curPos.z = this.targetPos.z + this.offsetPos.z;
			}
			this.selfTrans.position = this.curPos;
		}
		if (this.lookAtTrans != null)
		{
			this.selfTrans.LookAt(this.lookAtTrans.position);
		}
	}
}
