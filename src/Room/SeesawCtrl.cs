/*
 * Manages four seesaws on the room stage, seats 32 to 39, each with a left and a right seat. Init
 * finds each seesaw model and the move and sit points of its seats, and stores the seesaw under
 * its left seat index. SitDown and StandUp turn a seat index into a seesaw and a side, then hand
 * off to OneSeesaw. OneSeesaw records who sits on each side and picks each rider's pose from
 * whether the other side is taken. LoadAnimCallback starts the riders and the seesaw model only
 * after every occupied side has loaded its animation.
 */
using UnityEngine;
using System.Collections.Generic;
using JallaRa.Network.Utility;
using ClientData;
using Dance.Behavior;
using UnityEngine.Audio;

namespace Room

{	/// <summary>
	/// 跷跷板
	/// </summary>
	public class SeesawCtrl
	{	
		/// <summary>
		/// Seesaw n uses seat BeginIndex + 2(n-1) and the next number, so MaxSeesawCount of 4 fills
		/// exactly 32 to 39.
		/// </summary>
		public const byte BeginIndex = 32;
		public const byte EndIndx = 39;
		public const int MaxSeesawCount = 4;

		/// <summary>
		/// 判断是否是跷跷板
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		public static bool IsSkyWheelPos(byte index)
		{
			// Both ends count, so 32 and 39 are both seesaw seats.
			return index >= BeginIndex && index <= EndIndx;
		}
		//1号椅子的主键
		private Dictionary<uint,OneSeesaw> dicSeesaw = new Dictionary<uint, OneSeesaw>();

		public SeesawCtrl()
		{


		}

		/// <summary>
		/// Expects the stage to hold AniFurniture with children seesaw1 to seesaw4, and Chair with
		/// one child per seat index, each holding MovePoint and BreakPoint.
		/// </summary>
		public void Init(GameObject stage)
		{
			//实例化跷跷板
			Transform roomModelRoot = stage.transform.Find("AniFurniture");

			Transform chair = stage.transform.Find("Chair");

			for (int i = 1; i <= MaxSeesawCount; i++)
			{
				OneSeesaw one = new OneSeesaw(roomModelRoot.Find(string.Format("seesaw{0}",i.ToString())));

				//设置座位
				byte addIndex = (byte)(BeginIndex + (i - 1) * 2);
				// For i = 3 the left seat is 32 + 4 = 36 and the right seat is 37.
				one.left.index = addIndex;
				Transform pos = chair.Find(addIndex.ToString());
				one.left.movePoint = pos.Find("MovePoint");
				one.left.sitPoint = pos.Find("BreakPoint");

				addIndex += 1;
				one.right.index = addIndex;
				pos = chair.Find(addIndex.ToString());
				one.right.movePoint = pos.Find("MovePoint");
				one.right.sitPoint = pos.Find("BreakPoint");
				// Only the left index is a key, so a right seat is found later by subtracting one
				// from its index.
				dicSeesaw[one.left.index] = one;
			}

	
		}
		/// <summary>
		/// 坐下
		/// </summary>
		/// <param name="index"></param>
		/// <param name="player"></param>
		public void SitDown(RoomPlayer player, uint index)
		{
			bool isLeft = true;
			OneSeesaw seesaw = null;
			// Index 35 is not a key but 34 is, so it resolves to the right seat of the second
			// seesaw; an index that matches neither is ignored.
			if (dicSeesaw.ContainsKey(index))
			{
				seesaw = dicSeesaw[index];
			}
			else if (dicSeesaw.ContainsKey((byte)(index - 1)))
			{
				isLeft = false;
				seesaw = dicSeesaw[(byte)(index - 1)];
			}
			if (seesaw != null)

			{
				seesaw.SitDown(isLeft, player);
			}
		}

		/// <summary>
		/// 站起
		/// </summary>
		/// <param name="index"></param>
		public void StandUp(uint index)
		{
			bool isLeft = true;
			OneSeesaw seesaw = null;
			if (dicSeesaw.ContainsKey(index))
			{
				seesaw = dicSeesaw[index];
			}
			else if (dicSeesaw.ContainsKey(index - 1))
			{
				isLeft = false;
				seesaw = dicSeesaw[(byte)(index - 1)];
			}
			if (seesaw != null)
			{
				seesaw.StandUp(isLeft);
			}
			  
		}

		/// <summary>
		/// 单个座位
		/// </summary>
		public class OneBeat
		{
			public byte index;
			public Transform movePoint;
			public Transform sitPoint;
			public RoomPlayer player;//坐下的玩家
			/// <summary>
			/// Set when a player sits and cleared on stand-up; a non-null state marks this side as
			/// taking part in LoadAnimCallback.
			/// </summary>
			public SitDownSeesawState state = null;
		}
		/// <summary>
		/// 单个跷跷板
		/// </summary>
		public class OneSeesaw
		{
			public OneBeat left;
			public OneBeat right;
			//根节点
			public Transform seesawRoot;
			public Animation seesawAnim;
		
		
			public OneSeesaw(Transform root)
			{
				seesawRoot = root;
				seesawAnim = seesawRoot.GetComponent<Animation>();
				left = new OneBeat();
				right = new OneBeat();
			}

			/// <summary>
			/// Left only or nobody gives idle_2, right only gives idle_1, and both sides taken
			/// gives move.
			/// </summary>
			public string GetSeesawAnimName()
			{
				if (left.player == null)
				{
					if (right.player == null)
					{
						return "idle_2";
					}
					else
					{
						return "idle_1";
					}
				}
				else
				{
					if (right.player == null)
					{
						return "idle_2";
					}
					else
					{
						return "move";
					}
				}
			}
			/// <summary>
			/// A rider idles while the opposite seat is empty and moves once both seats are taken;
			/// suffix 02 is the left seat and 01 the right.
			/// </summary>
			public string GetPlayerAnimName(bool isLeft)
			{
				//默认左边
				if (isLeft)
				{
					//右边没人
					if (right.player == null)
					{
						return "youlun_qiaoqiaoban_daiji_02";
					}
					else
					{
						return "youlun_qiaoqiaoban_move_02";
					}
				}
				else
				{
					//左边没人
					if (left.player == null)
					{
						return "youlun_qiaoqiaoban_daiji_01";
					}
					else
					{
						return "youlun_qiaoqiaoban_move_01";
					}
				}
			}
			/// <summary>
			/// 坐下(左右换算)
			/// </summary>
			/// <param name="isLeft"></param>
			/// <param name="player"></param>
			public void SitDown(bool isLeft,RoomPlayer player)
			{
				if (isLeft)
				{
					left.player = player;
					// LoadAnimCallback is handed to the player as this seat's callback.
					left.state = left.player.SitDownSeesaw(left.sitPoint, left.movePoint, LoadAnimCallback);
                    left.state.LoadAnim(GetPlayerAnimName(true));
					// The other rider's pose changes from idle to move now that both seats are
					// taken, so its animation is reloaded.
					if (right.state != null)
					{
						right.state.LoadAnim(GetPlayerAnimName(false));
					}
				}
				else
				{
					right.player = player;
					right.state = right.player.SitDownSeesaw(right.sitPoint, right.movePoint, LoadAnimCallback);
					right.state.LoadAnim(GetPlayerAnimName(false));
					if (left.state != null)
					{
						left.state.LoadAnim(GetPlayerAnimName(true));
					}
				}
			}
			/// <summary>
			/// 站起(左右换算)
			/// </summary>
			/// <param name="isLeft"></param>
			public void StandUp(bool isLeft)
			{
				if (isLeft)
				{
					// PlayIdleAnim runs before the references are cleared; nulling state takes
					// this side out of LoadAnimCallback's checks.
					left.player.player.PlayIdleAnim();
					left.state = null;
					left.player = null;
					if (right.state != null)
					{
						// The remaining rider goes back to the idle pose because the other side is
						// now empty.
						right.state.LoadAnim(GetPlayerAnimName(false));
					}
				}
				else
				{
					right.player.player.PlayIdleAnim();
					right.state = null;
					right.player = null;
					if (left.state != null)
					{
						left.state.LoadAnim(GetPlayerAnimName(true));
					}
				}
			}
			/// <summary>
			/// 等待的动画加载完后会赶掉这里
			/// </summary>
			public void LoadAnimCallback()
			{
				// With two riders nothing plays until both report isLoadAnim, so they start
				// together; with one rider only that side is checked.
				bool  isPlay = false;
				//双方都加载完了
				if (left.state != null && right.state != null)
				{
					if (left.state.isLoadAnim && right.state.isLoadAnim)
					{
						left.state.PlayerAnim();
						right.state.PlayerAnim();
						isPlay = true;
					}
					
				}
				else if (left.state != null)
				{
					if (left.state.isLoadAnim)
					{
						left.state.PlayerAnim();
						isPlay = true;
					}
				}
				else if (right.state != null)
				{
					if (right.state.isLoadAnim)
					{
						right.state.PlayerAnim();
						isPlay = true;
					}
				}
				if(isPlay)
				{
					
					// The seesaw model follows its riders, for example idle_1 with only a right
					// rider and move with both.
					string animName = GetSeesawAnimName();
					this.seesawAnim.CrossFade(animName);	
				}
			}

		}
	}
}
