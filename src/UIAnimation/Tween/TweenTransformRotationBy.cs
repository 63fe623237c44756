/*
 * Turns the object's local euler angles by a fixed delta over a tween. Awake saves the starting
 * rotation for ResetStatus, Prepare reads the angles to start from, and Lerp adds the delta scaled
 * by normalized time.
 */
using UIAnimation.Actions;
using UnityEngine;

namespace UIAnimation.Tween
{
	/// <summary>
	/// Turns the transform's local euler angles by DeltaVec3 from where they are at Prepare.
	/// </summary>
	public class TweenTransformRotationBy : TweenActionBase
	{
		[SerializeField]
		private Vector3 m_deltaVec3;

		private Vector3 m_fromAngles;
		private Quaternion m_originalRotation;

		public Vector3 DeltaVec3
		{
			get { return m_deltaVec3; }
			set { m_deltaVec3 = value; }
		}

		protected override void Awake()
		{
			base.Awake();
			m_originalRotation = transform.localRotation;
		}

		public override void ResetStatus()
		{
			base.ResetStatus();
			transform.localRotation = m_originalRotation;
		}

		public override void Prepare()
		{
			base.Prepare();
			m_fromAngles = transform.localEulerAngles;
		}

		protected override void Lerp(float normalizedTime)
		{
			// With from (0,10,0), delta (0,90,0) and time 0.5, this sets (0,55,0).
			transform.localEulerAngles = m_fromAngles + m_deltaVec3 * normalizedTime;
		}
	}
}
