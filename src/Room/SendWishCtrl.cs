/*
 * Flies a wish effect straight ahead from a player and reports which character it hits. Init
 * supplies the effect and player transforms, SendWish launches the effect, and LateUpdate moves it
 * each frame, casts a short ray for characters and ends the flight on a hit or at range.
 */
using UnityEngine;
using System;
using JallaRa.Network.Utility;
using ClientData;
using Common.Messenger;

namespace Room
{
	/// <summary>
	/// 祝愿动画控制
	/// </summary>
	public class SendWishCtrl
	{
		bool isSend = false;
		float sendDistance = 12;//发射祝愿动画的距离
		int mask = 1 << (int)Common.CameraLayer.Character;
		public Transform sendTrans;
		public Transform sendPlayer;
		Vector3 target;
		Vector3 beginPos;
		Vector3 endPos;
		RaycastHit hit;
		public void Init(Transform effect,Transform player)
		{
			this.sendTrans = effect;
			this.sendPlayer = player;
		}

		public void SendWish()
		{
			sendTrans.gameObject.SetActive(true);
			this.isSend = true;
			// The direction is read once, so turning after launch does not steer the flight.
			target = sendPlayer.forward;
			beginPos = sendPlayer.position + new Vector3(0,1.3f);
			endPos = beginPos + target * sendDistance;
			sendTrans.position = beginPos;
			sendTrans.LookAt(endPos);
		}

		public void LateUpdate()
		{
			if (isSend)
			{
				//发射动画
				this.sendTrans.position = this.sendTrans.position + (target* Time.deltaTime * 15);
				// Speed is 15 units per second, so the 12-unit range takes about 0.8 s; the
				// 0.5-unit ray sees only the Character layer.
				if(Physics.Raycast(new Ray(this.sendTrans.position, target), out hit,0.5f,mask))
				{
					HitPlayer(hit);
				}
				else if(Vector3.Distance(beginPos, this.sendTrans.position) > this.sendDistance)
				{
					isSend = false;
					FlyOver();
				}
			}
		}
		/// <summary>
		/// 飞行结束（超出距离）
		/// </summary>
		void FlyOver()
		{
			sendTrans.gameObject.SetActive(false);
		}

		/// <summary>
		/// 击中玩家
		/// </summary>
		void HitPlayer(RaycastHit hit)
		{
			isSend = false;
			FlyOver();
			uint playerId = 0;
			// The hit object's name must parse as a player id; otherwise the effect stops with no
			// broadcast.
			if (UInt32.TryParse(hit.transform.name, out playerId))
			{
				Messenger<uint, Vector3>.Broadcast("str_WishHitCharacter", playerId, hit.point);
			}
		}
	}
}
