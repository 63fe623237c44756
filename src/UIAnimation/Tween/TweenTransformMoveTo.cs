/*
 * Animates localPosition toward a serialized target as a TweenActionBase, keeping the start point
 * of each play apart from the reset point.
 */
using UIAnimation.Actions;
using UnityEngine;

namespace UIAnimation.Tween
{
	/// <summary>
	/// Moves the transform's local position from where it is at Prepare to ToPosition.
	/// </summary>
	public class TweenTransformMoveTo : TweenActionBase
	{
		[SerializeField]
		private Vector3 m_toPosition;

		private Vector3 m_fromPosition;
		private Vector3 m_originalPosition;

		public Vector3 ToPosition
		{
			get { return m_toPosition; }
			set { m_toPosition = value; }
		}

		protected override void Awake()
		{
			base.Awake();
			// Taken once, so ResetStatus returns here even if later plays started elsewhere.
			m_originalPosition = transform.localPosition;
		}

		public override void ResetStatus()
		{
			base.ResetStatus();
			transform.localPosition = m_originalPosition;
		}

		public override void Prepare()
		{
			base.Prepare();
			// Captured at each Prepare, so a second play starts where the first ended. Example:
			// from (0, 0, 0) to (10, 0, 0) at 0.5 gives (5, 0, 0).
			m_fromPosition = transform.localPosition;
		}

		protected override void Lerp(float normalizedTime)
		{
			transform.localPosition = Vector3.LerpUnclamped(m_fromPosition, m_toPosition, normalizedTime);
		}
	}
}
