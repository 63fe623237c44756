using UnityEngine;

namespace UIAnimation.Actions
{
	/// <summary>
	/// One timed action of an ActionRunner: after m_delay seconds it calls Lerp with the time
	/// normalized over m_duration, then OnActionIsDone once.
	/// </summary>
	public abstract class TweenActionBase : MonoBehaviour
	{
		[SerializeField]
		protected float m_delay = 0.0f;

		[SerializeField]
		protected float m_duration = 1.0f;

		private float m_elapsed;
		private bool  m_isDone;

		public float DurationSeconds
		{
			get { return m_duration; }
			set { m_duration = value; }
		}

		public bool IsDone
		{
			get { return m_isDone; }
		}

		//------------------------------------------------------------------------------
		protected virtual void Awake()
		{
		}

		//------------------------------------------------------------------------------
		/// <summary>
		/// Puts the target back as it was before the first run.
		/// </summary>
		public virtual void ResetStatus()
		{
			m_elapsed = 0.0f;
			m_isDone  = false;
		}

		//------------------------------------------------------------------------------
		/// <summary>
		/// Called when the runner starts the action, before the first Lerp.
		/// </summary>
		public virtual void Prepare()
		{
			m_elapsed = 0.0f;
			m_isDone  = false;
		}

		//------------------------------------------------------------------------------
		/// <summary>
		/// Advances the action; returns true once it is done.
		/// </summary>
		public bool Step(float deltaTime)
		{
			if (m_isDone)
			{
				return true;
			}

			m_elapsed += deltaTime;
			float t = m_elapsed - m_delay;
			if (t < 0.0f)
			{
				return false;
			}

			if (m_duration <= 0.0f || t >= m_duration)
			{
				Lerp(1.0f);
				m_isDone = true;
				OnActionIsDone();
				return true;
			}

			Lerp(t / m_duration);
			return false;
		}

		//------------------------------------------------------------------------------
		protected abstract void Lerp(float normalizedTime);

		//------------------------------------------------------------------------------
		protected virtual void OnActionIsDone()
		{
		}
	}
}
