/*
 * A selectable difficulty entry for a quick-chat window. A click on its background reports the
 * stored difficulty to that window, and RefreshDiff highlights the entry whose value matches the
 * current selection. InitInfo must run before any click.
 */
using Common;
using UnityEngine;

namespace Modules.UI
{
    public class UI_Cell_DanceBall_DiffSong : MonoBehaviour
    {
        [SerializeField]
        private UISprite selectBg;
        [SerializeField]
        private UILabel lblDiff;

        byte diff;
        UI_DanceBall_QuickChatWnd wnd;
        void Awake()
        {
            UIEventListener.Get(selectBg.gameObject).onClick = OnClickBg;
        }
        void OnClickBg(GameObject go)
        {
            wnd.SelectDiff(diff);
        }
        public void InitInfo(byte diff, UI_DanceBall_QuickChatWnd wnd)
        {
            this.wnd = wnd;
            this.diff = diff;
            // A difficulty of 0 shows a localized label instead of the digit.
            lblDiff.text = (diff == 0 ? Localization.Get("任意") : diff.ToString());
        }
        public void RefreshDiff(int diff)
        {
            this.selectBg.alpha = this.diff == diff ? 1f : 0.1f;
            this.lblDiff.color = this.diff == diff ? new Color32(81, 138, 216, 255) : new Color32(255, 255, 255, 255);
        }
    }
}
