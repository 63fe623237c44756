/*
 * Edits the chat quick-reply phrases. Init must supply the chat window and phrase list before
 * Start runs, since Start builds one input cell per phrase and wires the save, cancel and close
 * buttons. Save sends only the changed phrases, keyed by index, to ClientChat.UpdateFastInfo; on
 * success it updates the chat window and hides the panel. Cancle asks before throwing away unsaved
 * edits.
 */
namespace Modules.UI
{
    using System.Collections.Generic;
    using ClientData;
    using Common;
    using UnityEngine;

    public class UI_EditorQuickChat : MonoBehaviour
    {
        [SerializeField]
        private GameObject cellQuickReplyGo;

        [SerializeField]
        private Transform cellQuickReplyPar;

        [SerializeField]
        private GameObject saveGo;

        [SerializeField]
        private GameObject cancleGo;

        [SerializeField]
        private GameObject closeGo;

        private UI_ChatWnd chatWnd;

        private List<UI_Cell_quickReplyInput> cells = new List<UI_Cell_quickReplyInput>();

        private List<string> quickReplyContent;

        private void Start()
        {
            for (int i = 0; i < quickReplyContent.Count; i++)
            {
                // Each cell is 40 units below the last: i = 0 sits at y = -180, and i = 2 at y =
                // -260.
                GameObject go = Instantiate(cellQuickReplyGo, cellQuickReplyPar);
                go.SetActive(true);
                go.transform.localPosition = new Vector3(-40, -180 - i * 40, 0);
                cells.Add(go.GetComponent<UI_Cell_quickReplyInput>());
                cells[i].Init(quickReplyContent[i]);
            }

            UIEventListener.Get(saveGo).onClick = Save;
            UIEventListener.Get(cancleGo).onClick = Cancle;
            UIEventListener.Get(closeGo).onClick = Close;
        }

        public void Init(UI_ChatWnd chatWnd, List<string> quickReplyContent)
        {
            this.chatWnd = chatWnd;
            this.quickReplyContent = quickReplyContent;

            // On later calls, cells created earlier are refilled by index, so the new list needs
            // at least as many entries as there are cells.
            for (int i = 0; i < cells.Count; i++)
            {
                cells[i].Init(quickReplyContent[i]);
            }
        }

        public void Save(GameObject go)
        {
            Dictionary<byte, string> dic = new Dictionary<byte, string>();
            for (int i = 0; i < quickReplyContent.Count; i++)
            {
                // A single phrase at or over the maximum length stops the whole save before any
                // request is sent.
                if (cells[i].Content.Length >= ChatCommonDef.ChatEditorMaxCount)
                {
                    UIMessageMgr.ShowMessageTips("文字内容过长");
                    return;
                }
                if (quickReplyContent[i] != cells[i].Content)
                {
                    // Only edited phrases are sent, keyed by their index cast to byte; with no
                    // edits an empty map is still sent.
                    dic.Add((byte)i, cells[i].Content);
                }
            }
            JallaRa.Network.Utility.CSingleton<ClientChat>.Singleton.UpdateFastInfo(dic, data =>
            {
                // On a nonzero error code, the localized message for that code is shown and the
                // panel stays open.
                if (data.errorCode != 0)
                {
                    UIMessageMgr.ShowMessageTips(Localization.Get(data.errorCode.ToString()));
                    return;
                }
                UIMessageMgr.ShowMessageTips(Localization.Get("保存成功"));
                // The chat window receives the same map of changed phrases that the request sent.
                chatWnd.UpdateFastCell(dic);
                Close(null);
            });
        }

        public void Cancle(GameObject go)
        {
            bool isChanging = false;

            for (int i = 0; i < quickReplyContent.Count; i++)
            {
                // Any cell that differs from its stored phrase counts as an unsaved change.
                if (quickReplyContent[i] != cells[i].Content)
                {
                    isChanging = true;
                    break;
                }
            }
            if (isChanging)
            {
                // OK runs Save, which hides the panel only when the save succeeds; Cancel hides it
                // and drops the edits.
                UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("快捷回复还未保存是否保存？"),
                    () =>
                    {
                        Save(null);
                        return;
                    }, () =>
                    {
                        gameObject.SetActive(false);
                        return;
                    });
            }
            else
            {
                gameObject.SetActive(false);
            }
        }

        public void Close(GameObject go)
        {
            // Only hides the panel; the cells and their edited text stay until the next Init.
            gameObject.SetActive(false);
        }
    }
}
