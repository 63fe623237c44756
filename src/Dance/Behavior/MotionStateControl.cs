/*
 * Decides which of the walk, run and fly motion names fall back to defaults. Callers run
 * initMotionBoolState, then checkMotionDefault for each equipped item type, then
 * settleMotionDefault. That last call writes the default name for every motion that no item
 * claimed.
 */
using ClientData;
using NewPlayer;
using JallaRa.Network.Utility;
using WeddingSite;

namespace Dance.Behavior
{
	public class MotionStateControl
	{
		public NewPlayer.Player PlayerCtrl;
		public WeddingCharacter weddingCharCtrl;

		private bool isWalkDefault;
		private bool isRunDefault;
		private bool isFlyDefault;

		public string Motion_Walk;
		public string Motion_Run;
		public string Motion_Fly;

		public bool isShowTrackParticle = true; 

		/// <summary>
		/// Each constructor sets only its own owner and leaves the other owner field null.
		/// </summary>
		public MotionStateControl(NewPlayer.Player player)
		{
			PlayerCtrl = player;
			
		}

		 

		public MotionStateControl(WeddingSite.WeddingCharacter player)
		{
			weddingCharCtrl = player; 
		}

		public void RegisterMessage()
		{
		 
		}

		public void initMotionBoolState()
		{

			isWalkDefault = true;
			isRunDefault = true;
			isFlyDefault = true;

		}

		public void checkMotionDefault(ItemCloth_3rdType stype)
		{

			// These are independent ifs; a type matching none of the three changes nothing.
			if (stype == ItemCloth_3rdType.Motion_Walk)
			{
				isWalkDefault = false;
			}

			if (stype == ItemCloth_3rdType.Motion_Run)
			{
				isRunDefault = false;
			}

			if(stype == ItemCloth_3rdType.Motion_Fly )
			{
				isFlyDefault = false;
			}


		}

		public void settleMotionDefault()
		{

			if (isWalkDefault)
			{
				setMotionDefaultAnimName(ItemCloth_3rdType.Motion_Walk);
			}

			if (isRunDefault)
			{
				setMotionDefaultAnimName(ItemCloth_3rdType.Motion_Run);
			}

			if(isFlyDefault)
			{
				setMotionDefaultAnimName(ItemCloth_3rdType.Motion_Fly);
			}
		

		}

		/// <summary>
		/// Only the matching name is written; the other motion names keep their values.
		/// </summary>
		public void setMotionDefaultAnimName(ItemCloth_3rdType stype)
		{

			if (stype == ItemCloth_3rdType.Motion_Walk)
			{
				Motion_Walk = "zoulu";
			}

			if (stype == ItemCloth_3rdType.Motion_Run)
			{
				Motion_Run = "paobu";
			}

			if(stype == ItemCloth_3rdType.Motion_Fly )
			{
				Motion_Fly = "zoulu_fly";
			}


		}
	}
}
