/*
 * Tracks the seats of a rotating wheel, indices 60 to 77, and seats or unseats room players on
 * them. Init makes one seat record per child of the rotation root, keyed by the number in the
 * child's name. It then turns the wheel to match the time since the party started and enables
 * rotation. Seating goes through the free-seat check, and standing up acts only on an occupied
 * seat.
 */
using UnityEngine;
using System.Collections.Generic;
using JallaRa.Network.Utility;
using ClientData;
using UnityEngine.Audio;

namespace Room

{	/// <summary>
	/// 座位控制
	/// </summary>
	public class SkyWheelCtrl
	{	
		public const uint BeginIndex = 60;
		public const uint EndIndx = 77;
		/// <summary>
		/// 判断是否是天空跳
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		public static bool IsSkyWheelPos(uint index)
		{
			return index >= BeginIndex && index <= EndIndx;
		}
		Transform root;

		private AutoRotation rotationRoot;

		/// <summary>
		/// 单个天空跳
		/// </summary>
		private class OneWheel
		{
			public byte index;
			public Transform sitPos;
			public Transform caPos;
			public RoomPlayer player;
			public bool IsSitDown { get { return player != null; } }
		}
		//1号椅子的主键
		private Dictionary<uint,OneWheel> dicWheel = new Dictionary<uint, OneWheel>();

		public SkyWheelCtrl()
		{


		}

		public void Init(GameObject stage)
		{
			root = stage.transform.Find("SkyWheel");

			
			rotationRoot = root.Find("VirtualRoot/RotationRoot").GetComponent<AutoRotation>();

			for (int i = 0,imax = rotationRoot.cachedTransform.childCount; i < imax; i++)
			{
				OneWheel one = new OneWheel();
				Transform trans = rotationRoot.cachedTransform.GetChild(i);
				one.sitPos = trans.Find("SitPos");
				one.caPos = trans.Find("CaPos");
				// byte.Parse throws on a child whose name is not a whole number from 0 to 255.
				one.index = byte.Parse(trans.name);
				dicWheel[one.index] = one;
			}
			CheckSkyWheelAngle();
		}

		public void Dispose()
		{
			root = null;
		}
		/// <summary>
		/// 检查天空跳的状态同步
		/// </summary>
		void CheckSkyWheelAngle()
		{
			//改变天空跳的角度
			int curTime = (int)(CSingleton<ClientPlayer>.Singleton.SavedServerTime - CSingleton<ClientParty>.Singleton.PartyStartTime) % 60;
			// One turn per 60 seconds, running backwards: 15 s into the cycle gives 360 - 90 = 270
			// degrees. The elapsed time is cut to whole seconds before the modulo.
			float angle = 360 - curTime / 60.0f * 360;
			Vector3 localAngle = rotationRoot.cachedTransform.localRotation.eulerAngles;
			localAngle.y = angle;
			rotationRoot.cachedTransform.localRotation = Quaternion.Euler(localAngle);
			// Enabled only after the start angle has been written.
			rotationRoot.enabled = true;
		}

			
		public bool CanSitDownPlayer(uint index)
		{
			return dicWheel.ContainsKey(index) && dicWheel[index].IsSitDown == false;
		}

		public uint GetCanSitDownIndex()
		{
			// Scans upward, so the lowest free seat wins; 0 lies outside the range and means no
			// seat is free.
			for (uint i = BeginIndex; i <= EndIndx; i++)
			{
				if(CanSitDownPlayer(i))
				{
					return i;
				}
			}
			return 0;
		}


		/// <summary>
		/// 坐下
		/// </summary>
		/// <param name="index"></param>
		/// <param name="player"></param>
		public void SitDownWheel(RoomPlayer player, uint index)
		{
			if (CanSitDownPlayer(index))
			{
				dicWheel[index].player = player;
				// Passes true for even indices such as 60 and false for odd ones such as 61.
				player.SitDownWheel(dicWheel[index].sitPos,dicWheel[index].caPos,index%2 == 0);
			}
		}

		/// <summary>
		/// 站起
		/// </summary>
		/// <param name="index"></param>
		public void StandUpWheel(uint index)
		{
			// An empty or unknown seat is ignored, so a second stand-up for the same index does
			// nothing.
			if(dicWheel.ContainsKey(index) && dicWheel[index].player != null)
			{
				dicWheel[index].player.StandUpWheel();
				dicWheel[index].player = null;
			}

		}
	}
}
