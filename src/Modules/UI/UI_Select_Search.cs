/*
 * A panel that reads a room number typed by the player and asks the room-selection window to join
 * it. The type passed to Show decides whether the regular or the yacht entry is used. Start makes
 * the cancel and close buttons both hide the panel.
 */
using ClientData;
using UnityEngine;

namespace Modules.UI
{
    public class UI_Select_Search : MonoBehaviour
    {
        [SerializeField]
        private GameObject cancelBtn;

        [SerializeField]
        private GameObject okBtn;

        /// <summary>
        /// 右上角关闭按钮；Close the button for the top right corner.
        /// </summary>
        [SerializeField]
        private GameObject closeBtn;
        [SerializeField]
        private UIInput input;
        [SerializeField]
        private UITextureEx texBg;
        [SerializeField]
        public IRoomFun selectWnd;
        /// <summary>
        /// Set only by Show; the OK handler reads it to pick the entry method.
        /// </summary>
        private CreateRoomType roomType;

        void Start() {
            texBg.SetMainTexture("CommonTex/", "panel_bg_new");
            UIEventListener.Get(cancelBtn).onClick = OnClickCancelBtn;
            UIEventListener.Get(okBtn).onClick = OnClickOkBtn;
            UIEventListener.Get(closeBtn).onClick = OnClickCancelBtn;
        }

        private void OnClickOkBtn(GameObject go)
        {
            if (null != input)
            {
                if (input.value != null)
                {
                    uint uRoomId = 0;
                    // For example, "123" parses to 123 and joins. An empty string, "abc", "-5" or
                    // anything above uint.MaxValue fails and shows the correct-number tip instead.
                    if (uint.TryParse(input.value, out uRoomId))
                    {
                        // Star-sign and normal rooms share EnterRoom; every other type goes
                        // through EnterYachtRoom.
                        if (roomType == CreateRoomType.StarSignRoom || roomType == CreateRoomType.Normal)
                        {
                            selectWnd.EnterRoom(uRoomId);
                        }
                        else
                        {
                            selectWnd.EnterYachtRoom(uRoomId);
                        }
                        // Clears the field after a request is sent; the panel itself stays open.
                        input.value = "";
                        return;
                    }
                    else
                    {
                        UIMessageMgr.ShowMessageTips(Localization.Get("InputCorrectRoomNum"));
                        return;
                    }
                }
                // Reached only when the input value is null.
                UIMessageMgr.ShowMessageTips(Localization.Get("InputRoomNum"));
            }
        }

        private void OnClickCancelBtn(GameObject go)
        {
            Hide();
        }

        public GameObject CachedGameObject
        {
            get
            {
                return this.gameObject;
            }
        }

        public void Show(CreateRoomType type)
        {
            CachedGameObject.SetActive(true);
            roomType = type;
        }

        public void Hide()
        {
            CachedGameObject.SetActive(false);
        }

    }
}
