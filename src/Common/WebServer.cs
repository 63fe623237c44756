using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

namespace Common
{
    /// <summary>
    /// The game's web server calls (photos, notices, logs, reports): POSTs of form fields to
    /// "&lt;web server&gt;/&lt;module&gt;/&lt;action&gt;" and GETs of a URL, each answered through its
    /// callback once the request is done, on the main thread. The web server is the package
    /// settings' photoServer.
    /// </summary>
    public class WebServer : MonoBehaviour
    {
        private static WebServer s_instance;

        public static WebServer instance
        {
            get
            {
                if (s_instance == null)
                {
                    GameObject go = new GameObject("WebServer");
                    DontDestroyOnLoad(go);
                    s_instance = go.AddComponent<WebServer>();
                }
                return s_instance;
            }
        }

        /// <summary>
        /// The web server's address, without a trailing slash.
        /// </summary>
        public string AddressLogUrl
        {
            get
            {
                PackageInfo info = PackageConfig.Singleton.GetPackageInfo();
                string url = info != null ? info.photoServer : null;
                return string.IsNullOrEmpty(url) ? string.Empty : url.TrimEnd('/');
            }
        }

        private static WWWForm Form(Hashtable fields)
        {
            WWWForm form = new WWWForm();
            if (fields != null)
            {
                foreach (DictionaryEntry field in fields)
                    form.AddField(field.Key.ToString(), field.Value != null ? field.Value.ToString() : string.Empty);
            }
            return form;
        }

        /// <summary>
        /// POSTs the fields to action of module on the web server. With showWait the wait mask
        /// covers the screen until the answer is in.
        /// </summary>
        public void Post(string module, string action, Hashtable fields, Action<WWW> callback, bool showWait = true)
        {
            Post(AddressLogUrl + "/" + module + "/" + action, fields, callback, showWait);
        }

        /// <summary>
        /// POSTs a JSON body to "url/action"; the callback gets the answer text, or an empty string
        /// when the request failed.
        /// </summary>
        public void Post(string url, string action, string json, Action<string> callback, bool showWait = true)
        {
            byte[] body = System.Text.Encoding.UTF8.GetBytes(json ?? string.Empty);
            var headers = new System.Collections.Generic.Dictionary<string, string> { { "Content-Type", "application/json" } };
            StartCoroutine(Send(new WWW((url ?? string.Empty).TrimEnd('/') + "/" + action, body, headers),
                www => { if (callback != null) callback(string.IsNullOrEmpty(www.error) ? www.text : string.Empty); }, showWait));
        }

        /// <summary>
        /// POSTs the fields to url.
        /// </summary>
        public void Post(string url, Hashtable fields, Action<WWW> callback, bool showWait = true)
        {
            StartCoroutine(Send(new WWW(url, Form(fields)), callback, showWait));
        }

        /// <summary>
        /// POSTs the fields to path under another server's address.
        /// </summary>
        public void PostWeb(string serverUrl, string path, Hashtable fields, Action<WWW> callback, bool showWait = true)
        {
            Post(serverUrl.TrimEnd('/') + "/" + path, fields, callback, showWait);
        }

        /// <summary>
        /// POSTs the fields with the bytes as the form's "file".
        /// </summary>
        public void PostFile(string module, string action, Hashtable fields, byte[] bytes, Action<WWW> callback, bool showWait = true)
        {
            WWWForm form = Form(fields);
            form.AddBinaryData("file", bytes);
            StartCoroutine(Send(new WWW(AddressLogUrl + "/" + module + "/" + action, form), callback, showWait));
        }

        /// <summary>
        /// GETs url.
        /// </summary>
        public void GetDataByUrl(string url, Action<UnityWebRequest> callback)
        {
            StartCoroutine(Get(url, callback));
        }

        private static IEnumerator Send(WWW www, Action<WWW> callback, bool showWait)
        {
            if (showWait)
                UIMessageMgr.ShowMsgWait(true, "");
            yield return www;
            if (showWait)
                UIMessageMgr.ShowMsgWait(false, "");
            if (callback != null)
                callback(www);
        }

        private static IEnumerator Get(string url, Action<UnityWebRequest> callback)
        {
            UnityWebRequest request = UnityWebRequest.Get(url);
            yield return request.SendWebRequest();
            if (callback != null)
                callback(request);
        }
    }
}
