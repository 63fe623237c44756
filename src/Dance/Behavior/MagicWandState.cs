/*
 * Waits out the length of the named clip, then returns to idle and selects the cloth group
 * groupId.
 */
using ClientData;
using UnityEngine;

namespace Dance.Behavior
{
	public class MagicWandState : CharacterState
	{
		public string animName = "";

		public byte groupId;

		private AnimationState animState = null;

		private bool isPlayIdle = false;

		private float fadeLength = 0f;

		private float endTime;

		public MagicWandState() : base(eCharState.UseMagicWand)
		{


		}
		public override void Enter()
		{
			base.Enter();

			animState = PlayerCtrl.CharacterAim[animName];
			if(animState != null)
			{
				// With fadeLength 0 the end is simply entry time plus clip length. If the clip is
				// missing, the state never ends by itself.
				endTime = Time.time + animState.length - fadeLength;
			}
		}
		public override void Update()
		{
			base.Update();
			if( animState != null && Time.time >= endTime){

				IdleState state = CharacterStateFactory.GetIdleState ();
				PlayerCtrl.stateController.ChangeState (state);

				JallaRa.Network.Utility.CSingleton<ClientClothGroups>.Singleton.SelectClothGroup(groupId);

			}
		}
	}
}
