using System;
using System.Collections.Generic;
using UnityEngine;

namespace UIAnimation.Actions
{
	/// <summary>
	/// Plays the tween actions found on its object and below it, all started together. When the
	/// last one is done the runner goes back to Idle and raises OnFinishedAllActionsEvent (on the
	/// frame after Run at the earliest, so a handler added right after Run is still called).
	/// Pause keeps the actions where they are; the next Run resumes them.
	/// </summary>
	public class ActionRunner : MonoBehaviour
	{
		public enum RunnerStatus
		{
			Idle,
			Running,
			Paused,
		}

		public event Action OnFinishedAllActionsEvent;

		private readonly List<TweenActionBase> m_actions = new List<TweenActionBase>();
		private RunnerStatus m_status = RunnerStatus.Idle;

		public RunnerStatus Status
		{
			get { return m_status; }
		}

		//------------------------------------------------------------------------------
		public void Run()
		{
			if (m_status == RunnerStatus.Paused)
			{
				m_status = RunnerStatus.Running;
				return;
			}

			m_actions.Clear();
			m_actions.AddRange(GetComponentsInChildren<TweenActionBase>(true));
			for (int i = 0; i < m_actions.Count; i++)
			{
				m_actions[i].ResetStatus();
				m_actions[i].Prepare();
			}
			m_status = RunnerStatus.Running;
		}

		//------------------------------------------------------------------------------
		public void Pause()
		{
			if (m_status == RunnerStatus.Running)
			{
				m_status = RunnerStatus.Paused;
			}
		}

		//------------------------------------------------------------------------------
		/// <summary>
		/// Stops where the actions are, without raising the finished event.
		/// </summary>
		public void Stop()
		{
			m_status = RunnerStatus.Idle;
			m_actions.Clear();
		}

		//------------------------------------------------------------------------------
		private void Update()
		{
			if (m_status != RunnerStatus.Running)
			{
				return;
			}

			bool allDone = true;
			float deltaTime = Time.deltaTime;
			for (int i = 0; i < m_actions.Count; i++)
			{
				if (m_actions[i] != null && !m_actions[i].Step(deltaTime))
				{
					allDone = false;
				}
			}

			if (allDone)
			{
				m_status = RunnerStatus.Idle;
				m_actions.Clear();
				if (OnFinishedAllActionsEvent != null)
				{
					OnFinishedAllActionsEvent();
				}
			}
		}
	}
}
