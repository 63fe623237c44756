/*
 * Shows one entry in the room list. ShowUI fills the name by room type, sets the fullness bar and
 * state text, and remembers the room ID and owning window; a click passes that ID back to the
 * window. RefreshSelected toggles the selected and unselected visuals by comparing against the
 * window's curRoomID. HideUI clears the window reference, so clicks and refreshes do nothing until
 * ShowUI runs again.
 */
using UnityEngine;
using JallaRa;

namespace Modules.UI
{
	public class UI_ChangeRoomWidget : UI_BaseWidget 
	{
		[SerializeField] GameObject m_objUnselected;
		[SerializeField] GameObject m_objSelected;
		[SerializeField] UILabel m_labelName;
		[SerializeField] UILabel m_labelState;
		[SerializeField] UIProgressBar m_bar;
		[SerializeField] UISprite	m_topSpirit;
		
		private Transform cachedTrans;
		/// <summary>
		/// Caches the transform on first access.
		/// </summary>
		public Transform CachedTransform {
			get {
				if(cachedTrans == null) {
					cachedTrans = this.transform;
				}
				return cachedTrans;
			}
		}

		UI_ChangeRoomWnd changeRoomWnd;
		uint roomID;

		void Start () {
			UIEventListener.Get(this.gameObject).onClick = this.OnClickObj;
		}

		void OnClickObj (GameObject go) {
			if( changeRoomWnd != null ) {
				changeRoomWnd.OnClickWidget(this.roomID);
			}
		}

        public void ShowUI(RoomBriefInfo info, int index, UI_ChangeRoomWnd wnd)
        {
			changeRoomWnd = wnd;
			roomID = info.m_nRoomID;
			
			if (wnd.RoomType == ClientData.CreateRoomType.SpriteRoom) {
				m_labelName.text = string.Format(Localization.Get("精灵城{0}"), info.m_nRoomID.ToString());
			}
			else if(wnd.RoomType == ClientData.CreateRoomType.DreamIsland)
			{
				m_labelName.text = string.Format(Localization.Get("派对岛{0}"), info.m_nRoomID.ToString());
			}
			else {
				m_labelName.text = string.Format(Localization.Get("房间{0}"), info.m_nRoomID.ToString());
			}

			// Fill ratio as a float; for example, 30 of 40 gives 0.75. A capacity of 0 gives
			// Infinity, or NaN when the count is also 0, and both fall into the last band of
			// GetState.
			float progress = (info.m_nCurCount * 1.0f) / info.m_nCapacity;
			
			m_labelState.text = GetState(progress);
			if (m_topSpirit!=null){
				// The red sprite is used once the room is at or over capacity.
				m_topSpirit.spriteName = progress >= 1 ? "progress_red" : "progress1";
			}
			m_bar.value = progress;

			Show = true;
			RefreshSelected();
        }

		public void HideUI()
        {
			changeRoomWnd = null;
            Show = false;
        }

		/// <summary>
		/// Three bands: below 0.5, from 0.5 up to but not including 0.75, and 0.75 or above; for
		/// example, 0.75 returns the third text.
		/// </summary>
		string GetState(float progress) {
			if(progress < 0.5f) {
				return Localization.Get("畅通");
			}
			else if(progress < 0.75f) {    
				return Localization.Get("拥挤"); 
			} else {
				return Localization.Get("爆满"); 
			}
		}

		public void RefreshSelected() {
            if ( null != changeRoomWnd && Show)
            {
                m_objUnselected.SetActive(changeRoomWnd.curRoomID != roomID);
                m_objSelected.SetActive(changeRoomWnd.curRoomID == roomID);
            }
		}
	}
}
