/*
 * Lets the player type a room number and, if it parses as an unsigned integer, asks the lobby
 * window to enter that room; cancel and close both hide the panel.
 */
using UnityEngine;

namespace Modules.UI
{
    public class UI_SearchRoomCtrl : MonoBehaviour
	{
		[SerializeField] GameObject cancelBtn;
		[SerializeField] GameObject okBtn;
		[SerializeField] GameObject closeBtn;
		[SerializeField] UIInput input;

		public ILobbyFun lobbyWnd;
		void Start()
		{
			UIEventListener.Get(cancelBtn).onClick = OnClickCancelBtn;
			UIEventListener.Get(okBtn).onClick = OnClickOkBtn;
			UIEventListener.Get(closeBtn).onClick = OnClickCancelBtn;
		}

		void OnClickOkBtn(GameObject go)
		{
            if (null != input)
            {
	            if (!string.IsNullOrEmpty(input.value)) 
	            { 
					uint roomidText = 0;
					// Text like "1234" parses and is sent with an empty second argument, then the
					// field is cleared; "-5" or "12a" fails and shows a tip instead.
					if (uint.TryParse(input.value, out roomidText)) 
					{ 
						lobbyWnd.EnterRoom(roomidText, "");
						input.value = "";
					}
					else 
					{
						UIMessageMgr.ShowMessageTips(Localization.Get("InputCorrectRoomNum"));
					}
				}
				else
				{
					UIMessageMgr.ShowMessageTips(Localization.Get("InputRoomNum"));
				}
            }
        }

		void OnClickCancelBtn(GameObject go)
		{
			Hide();
		}

		public GameObject CachedGameObject
        {
			get { return this.gameObject; }
		}
		public void  Show()
		{
			CachedGameObject.SetActive(true);
		}

		public void  Hide()
        {
			CachedGameObject.SetActive(false);
		}

    }
}
