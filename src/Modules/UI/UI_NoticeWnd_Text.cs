/*
 * Shows a text notice window whose content comes from a web service backed by a local file cache.
 * On show, the cached notice file is read and hashed, or "0" is sent when no file exists, and the
 * hash is posted. A reply of "same" reuses the cached JSON, "none" leaves the window untouched,
 * and any other reply is parsed as JSON and written to the cache. The parsed fields are stored on
 * the window, and InitNoticeWnd copies three of them into labels.
 */
using System.Collections;
using UnityEngine;

namespace Modules.UI
{
    public class UI_NoticeWnd_Text : UIWndBase
    {
        [SerializeField]
        private UILabel m_Label_Title;
        [SerializeField]
        private UILabel m_Label_Content;
        [SerializeField]
        private UILabel m_Label_Content1;
        [SerializeField]
        private UIButton m_Btn_NotieClose;

        private string m_folder;

        private bool haveCloseNotice;
        public bool isOpenNoticeWnd = true;
        /// <summary>
        /// Filled from the notice JSON; only titleUp, content and content2 are shown by
        /// InitNoticeWnd.
        /// </summary>
        private string titleUp;
        private string titleMiddle;
        private string titleDown;
        private string content;
        private string content2;

        private string m_noticeContentName = "notice.txt";

        public static void Create()
        {
            UIManager.ShowUISync(Modules.UI.UIFlag.ui_login, Modules.UI.UIFlag.ui_notice_text, Modules.UI.UIFlag.none);
        }

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_notice_text;
        }

        protected override void Awake()
        {
            base.Awake();

            // The close button hides this window through UIManager using its own id.
            EventDelegate.Add(m_Btn_NotieClose.onClick, CloseClick);
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            OpenNoticeWnd();
        }
        public override void OnHideWnd()
        {
            base.OnHideWnd();
        }

        private void CloseClick()
        {
            UIManager.HideUIWnd(UIID);
        }

        private void OpenNoticeWnd()
        {
            // The cache path is fixed: for example, <persistentDataPath>/notice/1/notice.txt.
            m_folder = Application.persistentDataPath + "/notice/" + 1 + "/";
            byte[] md5_bytes = Load(m_folder, m_noticeContentName);
            // "0" is what gets sent when no cached file exists.
            string md5_str = "0";
            if (md5_bytes != null)
            {
                md5_str = Common.PhotoCreatHelp.GetMD5HashFromFile(md5_bytes);
            }
            Hashtable command = new Hashtable();
            // 公告-只请求内容
            command.Add("md5", md5_str);
            Common.WebServer.instance.Post("notice", "getnoticecontent", command, (WWW result) =>
            {
                // Any request error skips the whole update, so the labels keep their previous
                // text.
                if (string.IsNullOrEmpty(result.error))
                {
                    SimpleJSON.JSONNode jsonHashtable = null;
                    if (result.text == "same")
                    {
                        // On "same", the cached bytes read before the request are parsed as UTF-8
                        // JSON.
                        jsonHashtable = SimpleJSON.JSONNode.Parse(System.Text.Encoding.UTF8.GetString(md5_bytes));
                    }
                    else if (result.text == "none")
                    {
                        // Returns before InitNoticeWnd, so the labels are not changed.
                        return;
                    }
                    else
                    {
                        jsonHashtable = SimpleJSON.JSONNode.Parse(result.text);
                        // The raw reply is saved so that the next request hashes exactly this
                        // content.
                        Save(result.bytes, m_folder, m_noticeContentName);
                    }
                    if (jsonHashtable != null)
                    {
                        titleUp = jsonHashtable["titleup"].Value.ToString();
                        titleMiddle = jsonHashtable["titlemiddle"].Value.ToString();
                        titleDown = jsonHashtable["titledown"].Value.ToString();
                        content = jsonHashtable["content"].Value.ToString();
                        content2 = jsonHashtable["content2"].Value.ToString();

                        var s = jsonHashtable["piccontent"];
                        if (s != null)
                        {
                            SimpleJSON.JSONNode j = SimpleJSON.JSON.Parse(s);
                        }
                    }
                    InitNoticeWnd();
                }
            }, false);
        }

        private void InitNoticeWnd()
        {
            // Each label is checked for null, so a prefab without one of them still fills the
            // others.
            if (m_Label_Title != null)
            {
                m_Label_Title.text = this.titleUp;
            }
            if (m_Label_Content != null)
            {
                m_Label_Content.text = this.content;
            }
            if (m_Label_Content1 != null)
            {
                m_Label_Content1.text = this.content2;
            }
        }
        /// <summary> 加载配置文件 </summary>
        private byte[] Load(string _folder, string _name)
        {
            // Returns null when the file does not exist; otherwise it reads the whole file with
            // one Read call.
            byte[] bytes = null;
            string target = _folder + _name;
            if (System.IO.File.Exists(target))
            {
                System.IO.Stream stream = new System.IO.FileStream(target, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                stream.Seek(0, System.IO.SeekOrigin.Begin);
                bytes = new byte[stream.Length];
                stream.Read(bytes, 0, (int)stream.Length);
                stream.Close();
                stream.Dispose();
                stream = null;
            }
            return bytes;
        }
        /// <summary>保存数据</summary>
        private void Save(byte[] _bytes, string _forlder, string _name)
        {
            // Creates the folder when that path does not exist, then overwrites the file with the
            // given bytes.
            if (!System.IO.File.Exists(_forlder))
            {
                System.IO.Directory.CreateDirectory(_forlder);
            }
            System.IO.File.WriteAllBytes(_forlder + _name, _bytes);
        }

    }
}
