/*
 * Preset quick-reply entry that shows a text and, when clicked, passes the label's current text to
 * the chat window's QuickReplySend. Init must run before any click, because it wires the handler
 * and stores the window.
 */
using UnityEngine;

namespace Modules.UI
{
    public class UI_Cell_quickReply: MonoBehaviour
    {
        [SerializeField] private GameObject itemGo;
        [SerializeField] private UILabel    content;

        UI_ChatWnd chatWnd;

        public string GetContent
        {
            get { return content.text; }
        }


        public void Init(UI_ChatWnd chatWnd, string str)
        {
            UIEventListener.Get(itemGo).onClick = OnClick;
            this.chatWnd                        = chatWnd;
            UpdateContent(str);
        }

        public void UpdateContent(string str)
        {
            content.text = str;
        }

        void OnClick(GameObject go)
        {
            chatWnd.QuickReplySend(content.text);
        }
    }
}
