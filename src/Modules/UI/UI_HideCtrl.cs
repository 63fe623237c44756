/*
 * Slides a UI element away or back when the global "OnChangeUIDisplayState" message arrives, and
 * can hide it while the room is in flight. The start position is captured in Awake. A hide moves
 * the element moveLenght units from that position in the chosen direction, either at once or with
 * a 0.2-second position tween, and a show returns it to the start.
 */
using Common;
using Common.Messenger;
using UnityEngine;

namespace Modules.UI
{
	public class UI_HideCtrl : MonoBehaviour
	{
		private GameObject mObj;
		public GameObject cachedGameObject
		{
			get
			{
				if (mObj == null)
				{
					mObj = base.gameObject;
				}
				return mObj;
			}
		}

		[SerializeField]
		private UI_HideCtrl.eHideDirection hideDirection;
		private enum eHideDirection
		{
			Up,
			Down,
			Left,
			Right,
		}

		[SerializeField]
		//移动的长度
		private float moveLenght = 1000;

		[SerializeField]
		private bool IsImmediately;
		[SerializeField]
		//是否通过飞行控制
		private bool IsByFlightControl; 

		private void Awake()
		{
			Messenger<bool>.AddListener("OnChangeUIDisplayState", OnChangeState);
			// Captured only once, so every show returns to this position and repeated hides do not
			// add up their offsets.
			beginPos = transform.localPosition;
			if (IsByFlightControl)
			{
				Messenger<bool>.AddListener(ClientData.ClientRoom.str_ChangeFlightStateUI, OnChangeRoomFlightState);
			}
		}

		private void OnDestroy()
		{
			Messenger<bool>.RemoveListener("OnChangeUIDisplayState", OnChangeState);
			// Mirrors the registration in Awake, which also depends on IsByFlightControl.
			if (IsByFlightControl)
			{
				Messenger<bool>.RemoveListener(ClientData.ClientRoom.str_ChangeFlightStateUI, OnChangeRoomFlightState);
			}
		}

		private Vector3 beginPos;
		private Vector3 targetPos;
		private TweenPosition tp;
		void OnChangeState(bool isDisplay)
		{
			targetPos = beginPos;
			if (isDisplay == false)
			{
				switch (hideDirection)
				{
					case eHideDirection.Up:
						targetPos.y += moveLenght;
						break;
					case eHideDirection.Down:
						targetPos.y -= moveLenght;
						break;
					case eHideDirection.Left:
						targetPos.x -= moveLenght;
						break;
					case eHideDirection.Right:
						targetPos.x += moveLenght;
						break;
				}
			}
			if (IsImmediately)
			{
				transform.localPosition = targetPos;
				return;
			}
			tp = TweenPosition.Begin(gameObject, 0.2f, targetPos);
		}


		void OnChangeRoomFlightState(bool isFlighting)
		{
            cachedGameObject.SetActive(!isFlighting);
		}
	}
}
