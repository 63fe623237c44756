/*
 * Handles the touch overlay above one seat: Awake attaches NGUI event listeners to three sprites,
 * and Init supplies the config and the callbacks those listeners forward to. Clicking the seat
 * button broadcasts the seat index through the messenger, dragging reports the horizontal delta
 * scaled by RotateSpeedRate, and clicking the drink sprite hides it before reporting. Each report
 * carries ChairIndex.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

namespace Modules.UI
{
	public class UI_Billboard_ChairTopUI : MonoBehaviour
    {
        /// <summary>
        /// Static, so shared by every seat: a drag of 10 pixels in x reaches the drag callback as
        /// 10 * 0.5 = 5.
        /// </summary>
        public static float RotateSpeedRate = 0.5f;

		[SerializeField] private Transform m_chairRoot;
		[SerializeField] private UISprite m_btnChair;
		[SerializeField] private UISprite m_dragSprite;
		[SerializeField] private UISprite m_drinkSprite;

		public Item_t_scene_interaction m_config;

		private uint m_chairIndex;

		private GameObject m_Obj;

		UIFollow3DPosition followPos;

		private Action<uint, float> m_dragBack;
		private Action<uint> m_dragEnd;
		private Action<uint> m_drinkBack;

		public uint ChairIndex
		{
			get 
			{
				// Zero counts as unset, so each read retries parsing the object's name until it
				// gives a non-zero value; a name such as "3" yields 3, and one that does not parse
				// leaves 0.
				if (m_chairIndex == 0) uint.TryParse(transform.name, out m_chairIndex);
				return m_chairIndex; 
			}
			set { m_chairIndex = value; }
		}

		public GameObject cachedGameObject
		{
			get
			{
				if (m_Obj == null) m_Obj = gameObject;
				return m_Obj;
			}
		}

		public UIFollow3DPosition FollowPos
		{
			get
			{
				if (followPos == null)
				{
					followPos = cachedGameObject.GetComponent<UIFollow3DPosition>();
					followPos.isAutoScale = true;
				}
				return followPos;
			}
		}

		private void Awake()
		{
			UIEventListener.Get(m_btnChair.gameObject).onClick = OnClickChair;
			UIEventListener.Get(m_dragSprite.gameObject).onDrag = OnDragChair;
			UIEventListener.Get(m_dragSprite.gameObject).onDragEnd = OnDragChairEnd;
			UIEventListener.Get(m_drinkSprite.gameObject).onClick = OnClickDrink;
		}

		private void OnClickChair(GameObject go)
		{
			Common.Messenger.Messenger<uint>.Broadcast("OnClickDreamIslandChairUI", ChairIndex);
		}

		public void Init(Item_t_scene_interaction config, Action<uint, float> dragBack, Action<uint> dragEnd, Action<uint> drinkBack)
		{
			// A null config returns early and keeps the earlier config and callbacks.
			if (config == null)
			{
				return;
			}
			m_config = config;
			m_btnChair.spriteName = config.f_TopUiSprite;
			m_dragBack = dragBack;
			m_dragEnd = dragEnd;
			m_drinkBack = drinkBack;
		}

		public void OnDragChair(GameObject go, Vector2 delta)
		{
			m_dragBack?.Invoke(ChairIndex, delta.x * RotateSpeedRate);
		}

		public void OnDragChairEnd(GameObject go)
		{
			m_dragEnd?.Invoke(ChairIndex);
		}

		public void OnClickDrink(GameObject go)
		{
			SetDrinkWaterShow(false);
			m_drinkBack?.Invoke(ChairIndex);
		}

		public void SetDragSpriteShow(bool isShow)
		{
			m_dragSprite.gameObject.SetActive(isShow);
		}

		public void SetChairTipShow(bool isShow)
		{
			m_btnChair.gameObject.SetActive(isShow);
			// Showing the button also activates the whole overlay; hiding it leaves the overlay as
			// it is.
			if(isShow)
			{
				cachedGameObject.SetActive(true);
			}
		}

		public void SetTopUIShow(bool isShow)
		{
			cachedGameObject.SetActive(isShow);
		}

		public void Hide()
		{
			cachedGameObject.SetActive(false);
		}

		public void SetDrinkWaterShow(bool isShow)
		{
			m_drinkSprite.gameObject.SetActive(isShow);
		}
	}
}
