/*
 * Each frame, while its NavMeshAgent exists and is enabled, the object turns to face the agent's
 * next steering corner. SetTargetLookAt turns it toward a given point on demand.
 */
using Common;
using UnityEngine;
using UnityEngine.AI;

namespace Room
{
	public class LookAt : MonoBehaviour
	{
		private void Awake()
		{
			this._navMeshAgent = base.GetComponent<NavMeshAgent>();
		}

		private void Update()
		{
			if (this._navMeshAgent != null && this._navMeshAgent.enabled)
			{
				this.QuaterLook();
			}
		}

		public void SetTargetLookAt(Vector3 targetPos)
		{
			Vector3 a = targetPos - base.transform.position;
			if (a == Vector3.one)
			{
				return;
			}
			Quaternion localRotation = Quaternion.LookRotation(a);
			base.transform.localRotation = localRotation;
		}

		private void QuaterLook()
		{
			// This is skipped when the object is already at the corner, since LookRotation of a
			// zero vector has no direction.
			Vector3 a = this._navMeshAgent.steeringTarget - base.transform.position;
			if (a == Vector3.zero)
			{
				return;
			}
			Quaternion localRotation = Quaternion.LookRotation(a);
			base.transform.localRotation = localRotation;
		}

		private NavMeshAgent _navMeshAgent;
	}
}
