/*
 * Plays animName once. When the clip's length has elapsed, it calls onAnimEnd if one is set and
 * then returns to idle.
 */
using System;
using ClientData;
using UnityEngine;

namespace Dance.Behavior
{
	public class PlantBoZhongState : CharacterState
	{
		public string animName = "";

		public Action onAnimEnd;

		private AnimationState animState = null;

		private float fadeLength = 0f;

		private float endTime;

		public PlantBoZhongState() : base(eCharState.PlantBoZhong)
		{
		}
		public override void Enter()
		{
			base.Enter();

			PlayerCtrl.PrepareAnim(animName, () =>
			{
				if (IsEnter)
				{
					animState = PlayerCtrl.CharacterCrossAnim(animName, 0);
					// animState is set only once the clip has loaded, so Update cannot end the
					// state before playback starts.
					endTime = Time.time + animState.length - fadeLength;
				}
			});
		}
		public override void Update()
		{
			base.Update();
			if (animState != null && Time.time >= endTime)
			{
				if (onAnimEnd != null)
				{
					onAnimEnd();
				}

				IdleState state = CharacterStateFactory.GetIdleState();
				PlayerCtrl.stateController.ChangeState(state);
			}
		}
	}
}
