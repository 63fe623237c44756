/*
 * Runs the resource download window. Show instantiates it under the NGUI root, and Init asks
 * YooAssetMgr for the download size; a repeating UpdateUI tick every 0.1 s then renders the state
 * set by that callback and by the buttons. States go from None to CheckSuccess (size found,
 * waiting for OK) or DownloadFinished (nothing to fetch), then to DownloadBundle after OK, then to
 * DownloadFinished, where Finish destroys the window and calls the handler. While
 * LoadDllUI.IsLoadDll is set, progress goes to LoadDllUI instead of this slider. Starting a
 * download also opens a notice panel that is cached on disk and refreshed from the web server by
 * MD5.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Common;
using UnityEngine;
using UYooAsset;

namespace Modules.UI
{
    /// <summary>
    /// 下载资源
    /// </summary>
    public class UI_DownloadBundleWnd : MonoBehaviour
    {
        /// <summary>
        /// Receives the outcome: OnFinished from Finish and OnCancel from the cancel button, each
        /// called right after Close.
        /// </summary>
        public interface IHandler
        {
            void OnFinished();
            void OnCancel();
        }

        [SerializeField] private UITexture m_textureBg;
        [SerializeField] private UISlider m_slider;
        [SerializeField] private UILabel m_labelProgress;
        [SerializeField] private UILabel m_tip;
        [SerializeField] private Transform m_thumb;
        [SerializeField] private GameObject m_btnRepairClient;
        [SerializeField] private GameObject m_btnNotice;

        [SerializeField] private GameObject m_msgObj;
        [SerializeField] private UILabel m_content;
        [SerializeField] private GameObject m_btnOk;
        [SerializeField] private GameObject m_btnCancel;

        private IHandler m_handler;
        private ModelAssetItem m_dabaiAsset;
        private bool m_isDownload;
        private long m_downloadSize;
        private int m_recordProcessPercent = 0;

        /// <summary>
        /// Written by the size callback, OnClickOK and UpdateUI; UpdateUI does nothing while it is
        /// None.
        /// </summary>
        private DownloadState downloadState;
        private int totalDownloadCount;
        private long totalDownloadSize;

        public static void Show(IHandler handler, bool downloadAll)
        {
            var worldRoot = NGUIAssetItem.NGUIRoot;

            // The prefab is loaded from the local bundle and instantiated, and the bundle is
            // unloaded right after the instance exists.
            var obj = GameObject.Instantiate(JallaRa.Network.Utility.CSingleton<LoadLocalBundle>.Singleton.LoadBundle<GameObject>("ui_download_bundle.u", "ui_download_bundle"), worldRoot.transform);
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = Vector3.one;
            var wnd = obj.GetComponent<UI_DownloadBundleWnd>();
            // Init runs straight after instantiation, before this component's Start.
            wnd.Init(handler, downloadAll);
            
            JallaRa.Network.Utility.CSingleton<LoadLocalBundle>.Singleton.UnLoad("ui_download_bundle.u");
        }

        private void Start()
        {
            UIEventListener.Get(m_btnOk).onClick = OnClickOK;
            UIEventListener.Get(m_btnCancel).onClick = OnClickCancel;
            UIEventListener.Get(m_btnNotice).onClick = OnClickNotice;
            m_dabaiAsset = new Common.ModelAssetItem(ModelAssetHelp.SubFolder_Stage, "dabai_loading");
            m_dabaiAsset.Load(() =>
            {
                var obj = GameObject.Instantiate(m_dabaiAsset.Prefab, m_thumb) as GameObject;
                obj.transform.localScale = new Vector3(1, 1, 1);
                // The loading model sits at a fixed offset under the slider thumb, and its
                // renderQueue is set one above the slider background's so that it draws on top.
                obj.transform.localPosition = new Vector3(-60, 76, 0);
                var model = obj.GetComponentInChildren<MeshRenderer>();
                if (model != null)
                {
                    model.material.renderQueue = m_slider.backgroundWidget.material.renderQueue + 1;
                }
            });

            UIEventListener.Get(m_btnRepairClient).onClick = OnClickRepairClient;
            UI_AutoSortDepthWnd.DepthIncrease(transform, UIFlag.none);
            ResetPercent();
            // Start hides the slider after ResetPercent; outside DLL-loading mode it reappears
            // only when Reset gets a progress value above 0.
            m_slider.gameObject.SetActive(false);
            
            // This is the notice cache folder under persistent data; Load and Save pair it with
            // notice.txt.
            m_folder = Application.persistentDataPath + "/notice/1/";
            m_NoticeWnd.SetActive(false);
            EventDelegate.Add(m_Btn_NotieClose.onClick, NoticeCloseClick);
            StartCoroutine(waitShow());
        }

        private IEnumerator waitShow()
        {
            // The button labels are localized after a 0.1 s delay.
            yield return new WaitForSeconds(0.1f);
            this.transform.Find("Panel/BtnRepairClient/Label").GetComponent<UILabel>().text = LocalizeScript.RepairClient();
            this.transform.Find("Panel/BtnNotice/Label").GetComponent<UILabel>().text = LocalizeScript.UpdateNotice();
        }

        private void OnClickRepairClient(GameObject go)
        {
            var repairMsg = LocalizeScript.SureRepairClient();
            UI_SystemMessageBoxWnd.Show("", repairMsg, () =>
                {
                    // On confirm, all cached assets are cleared and the application quits once
                    // clearing completes; the null second callback means cancelling does nothing.
                    YooAssetMgr.Singleton.ClearAllCache(() =>
                    {
                        Debug.Log("ClearAllCache finished");
                        Application.Quit();
                    });
                },
                null);
        }
        
        private void OnClickNotice(GameObject go)
        {
            m_NoticeWnd.SetActive(true);
        }

        private void Init(IHandler handler, bool downloadAll)
        {
            m_handler = handler;
            ResetPercent();

            downloadState = DownloadState.None;
            // The callback turns the result into a state: a positive size needs a confirmed
            // download, and zero or less means the next UpdateUI tick finishes straight away.
            YooAssetMgr.Singleton.StartTotalSize(downloadAll, (count, size) =>
            {
                totalDownloadCount = count;
                totalDownloadSize = size;
                if (totalDownloadSize > 0)
                {
                    downloadState = DownloadState.CheckSuccess;
                }
                else
                {
                    downloadState = DownloadState.DownloadFinished;
                }
            });
            // The IsInvoking check keeps a second Init from starting a second repeating tick.
            if (!IsInvoking("UpdateUI"))
            {
                InvokeRepeating("UpdateUI", 0.0f, 0.1f);
            }

            // Only download-all mode shows the blurred screenshot background and the cancel
            // button; otherwise the repair button is shown instead.
            m_textureBg.gameObject.SetActive(downloadAll);
            if (downloadAll)
            {
                m_textureBg.mainTexture = UI_VagueBackgroundWnd.GetVagueScreenShot(gameObject);
            }

            m_btnCancel.SetActive(downloadAll);
            m_btnRepairClient.SetActive(!downloadAll);
        }

        private void ResetPercent()
        {
            // In DLL-loading mode this window never shows its own slider, and it clears the tip.
            if (LoadDllUI.IsLoadDll)
            {
                m_slider.gameObject.SetActive(false);
                m_tip.text = "";
                return;
            }

            m_slider.gameObject.SetActive(true);
            m_slider.value = 0;
            m_labelProgress.text = "0%";
        }

        private void CheckLoaderStage()
        {
            LoadDllUI.ShowProgressRoot(false);
        }

        private void UpdateUI()
        {
            var tip = "";
            var msg = "";

            switch (downloadState)
            {
                case DownloadState.CheckSuccess:
                    // Example: 1,572,864 bytes gives 1536 KB and 1.5 MB. 1536 % 1024 is not 0 and
                    // the two-digit fraction 50 ends in 0, so the one-decimal format prints
                    // "1.5MB". 5,242,880 bytes gives 5120 KB, a whole multiple of 1024, so "5MB"
                    // is printed. 512,000 bytes gives about 0.49 MB, so the KB branch prints
                    // "500KB".
                    float sizeKB = Mathf.Max(totalDownloadSize / 1024f, 0.01f);
                    float sizeM = Mathf.Max(sizeKB / 1024f, 0.01f);
                    if (sizeM > 1)
                    {
                        // Truncates the KB value to two decimals before the MB value and the
                        // digits used to pick the format are derived from it.
                        sizeKB = (int) (sizeKB * 100) * 0.01f;
                        sizeM = sizeKB / 1024f;
                        var sizeMPoint = (int) ((sizeM - (int) sizeM) * 100);
                        var size = sizeKB % 1024 == 0 ? "{0:f0}MB" : sizeMPoint % 10 == 0  ? "{0:f1}MB" : "{0:f2}MB";
                        msg = string.Format(LocalizeScript.CheckNewRes() + size, sizeM);
                    }
                    else
                    {
                        msg = string.Format(LocalizeScript.CheckNewRes() + "{0:f0}KB", sizeKB);
                    }
                    tip = LocalizeScript.CheckFinish();
                    // This branch runs on every tick until OK is pressed, redrawing the size
                    // message; Reset with 0 keeps the slider hidden.
                    ResetPercent();
                    Reset(msg, tip, 0);
                    break;
                
                case DownloadState.DownloadBundle:
                    var currentDownloadSize = 0L;
                    // DownloadProgress returns the fraction done and writes out the bytes fetched
                    // so far.
                    var process = YooAssetMgr.Singleton.DownloadProgress(out currentDownloadSize);
                    // A null message hides the message box while downloading.
                    msg = null;
                    
                    tip = string.Format(LocalizeScript.Downloading() + "{0:f0}KB / {1:f0}KB ", currentDownloadSize / 1024f, totalDownloadSize / 1024f);
                    Reset(msg, tip, process);
                    // Finishes once the downloaded byte count reaches the total or the reported
                    // progress is complete.
                    if (currentDownloadSize >= totalDownloadSize || process >= 1f)
                    {
                        downloadState = DownloadState.DownloadFinished;
                    }
                    break;
                
                case DownloadState.DownloadFinished:
                    Finish();
                    break;
            }
        }

        private void Reset(string msg, string tip, float? barValue = null)
        {
            // In DLL-loading mode, the value is mapped into 0.1 to 1 for LoadDllUI, e.g. 0.5
            // becomes 0.1 + 0.5 × 0.9 = 0.55. A null or zero value sends nothing, and this
            // window's own widgets are left untouched.
            if (LoadDllUI.IsLoadDll)
            {
                if (barValue != null && barValue > 0)
                {
                    var start = 0.1f;
                    barValue = start + barValue * (1 - start);
                    LoadDllUI.Reset(msg, tip, barValue.Value);
                }
                return;
            }

            // Calls the two-argument overload to update the message and tip before the slider.
            Reset(msg, tip);
            var isProcess = barValue != null && barValue > 0;
            m_slider.gameObject.SetActive(isProcess);
            if (isProcess)
            {
                m_slider.value = barValue.Value;
                // P2 prints a percentage with two decimals, e.g. 0.4567 as about 45.67 %, with
                // spacing that depends on culture.
                m_labelProgress.text = barValue.Value.ToString("P2");
            }
        }

        private void Reset(string msg, string tip)
        {
            // An empty or null string hides its widget instead of clearing its text.
            var isMsgShow = !string.IsNullOrEmpty(msg);
            m_msgObj.SetActive(isMsgShow);
            if (isMsgShow)
            {
                m_content.text = msg;
            }

            var isTipShow = !string.IsNullOrEmpty(tip);
            m_tip.gameObject.SetActive(isTipShow);
            if (isTipShow)
            {
                m_tip.text = tip;
            }
        }

        private void OnDownloadSucceed()
        {
            Finish();
        }

        private void OnDestroy()
        {
            if (m_dabaiAsset != null)
            {
                m_dabaiAsset.Destroy();
            }
            
            // Stops the repeating tick so that no further UpdateUI call runs for this window.
            CancelInvoke("UpdateUI");
        }
        
        private void OnClickOK(GameObject go)
        {
            m_msgObj.SetActive(false);
            // OK in CheckSuccess starts the download and opens the notice, and in DownloadFinished
            // it finishes; in any other state it only hides the message box.
            switch (downloadState)
            {
                    case DownloadState.CheckSuccess:
                        YooAssetMgr.Singleton.StartDownload();
                        downloadState = DownloadState.DownloadBundle;
                        OpenNoticeWnd();
                        break;
                    
                    case DownloadState.DownloadFinished:
                        Finish();
                        break;
            }
        }

        #region 公告相关
        
        /// <summary>
        /// 开启公告界面
        /// </summary>
        public bool isOpenNoticeWnd = true;
        /// <summary>
        /// 点击关闭公告了
        /// </summary>
        private bool haveCloseNotice;
        private string m_noticeContentName = "notice.txt";

        /// <summary>
        /// 开启公告界面
        /// </summary>
        private void OpenNoticeWnd()
        {
            // The notice opens only when enabled, not closed by the user before, and not already
            // showing.
            if (isOpenNoticeWnd && !haveCloseNotice)
            {
                if (m_NoticeWnd.activeSelf)
                {
                    return;
                }
                var contentByte = Load(m_folder, m_noticeContentName);
                // The MD5 of the cached file lets the server answer "same"; "0" is sent when there
                // is no cached file.
                var md5 = "0";
                if (contentByte != null)
                {
                    md5 = PhotoCreatHelp.GetMD5HashFromFile(contentByte);
                }

                Hashtable ht = new Hashtable();
                ht.Add("md5", md5);
                WebServer.instance.Post("notice", "getnoticecontent", ht, (result) =>
                {
                    // Any request error leaves the notice panel closed.
                    if (string.IsNullOrEmpty(result.error))
                    {
                        SimpleJSON.JSONNode jsonResult = null;
                        // On "same", the cached bytes are parsed; on "none", nothing is shown. Any
                        // other text is taken as the new notice, which is parsed and written over
                        // the cache.
                        if (result.text == "same")
                        {
                            jsonResult = SimpleJSON.JSON.Parse(System.Text.Encoding.UTF8.GetString(contentByte));
                        }
                        else
                        {
                            if (result.text == "none")
                            {
                                return;
                            }

                            jsonResult = SimpleJSON.JSON.Parse(result.text);
                            Save(result.bytes, m_folder, m_noticeContentName);
                        }

                        if (jsonResult != null)
                        {
                            // Of these, only titleup, content and content2 reach the labels in
                            // InitNoticeWnd.
                            titleUp = jsonResult["titleup"].Value.ToString();
                            titleMiddle = jsonResult["titlemiddle"].Value.ToString();
                            titleDown = jsonResult["titledown"].Value.ToString();
                            content = jsonResult["content"].Value.ToString();
                            content2 = jsonResult["content2"].Value.ToString();
                            var picContent = jsonResult["piccontent"];
                            if (picContent != null)
                            {
                                var picJson = SimpleJSON.JSON.Parse(picContent);
                            }
                        }

                        InitNoticeWnd();
                    }
                }, false);
            }
        }

        private void InitNoticeWnd()
        {
            if (m_NoticeWnd != null)
            {
                m_NoticeWnd.SetActive(true);
            }

            if (m_Label_Title != null)
            {
                m_Label_Title.text = titleUp;
            }

            if (m_Label_Content != null)
            {
                m_Label_Content.text = content;
            }

            if (m_Label_Content1 != null)
            {
                m_Label_Content1.text = content2;
            }
        }

        private void NoticeCloseClick()
        {
            m_NoticeWnd.SetActive(false);
            // Once this is set, OpenNoticeWnd no longer opens the notice for this window.
            haveCloseNotice = true;
        }

        /// <summary>
        /// Returns null when the file does not exist, which OpenNoticeWnd treats as having no
        /// cache.
        /// </summary>
        private byte[] Load(string _folder, string _name)
        {
            byte[] data = null;
            var path = _folder + _name;
            if (File.Exists(path))
            {
                FileStream fs = new FileStream(path, FileMode.Open, System.IO.FileAccess.Read);
                fs.Seek(0, SeekOrigin.Begin);
                data = new byte[fs.Length];
                fs.Read(data, 0, (int)fs.Length);
                fs.Close();
                fs.Dispose();
                fs = null;
            }
            return data;
        }

        private void Save(byte[] _bytes, string _forlder, string _name)
        {
            if (!File.Exists(_forlder))
            {
                Directory.CreateDirectory(_forlder);
            }

            // Overwrites any existing notice file.
            File.WriteAllBytes(_forlder + _name, _bytes);
        }

        [SerializeField] private GameObject m_NoticeWnd;

        [SerializeField] private UILabel m_Label_Title;
        [SerializeField] private UILabel m_Label_Content;
        [SerializeField] private UILabel m_Label_Content1;
        [SerializeField] private UIButton m_Btn_NotieClose;
        private string m_folder;
        private string titleUp;
        private string titleMiddle;
        private string titleDown;
        private string content;
        private string content2;

        #endregion
        
        private void Close()
        {
            UnityEngine.GameObject.Destroy(gameObject);
        }

        private void OnClickCancel(GameObject go)
        {
            // Destroy takes effect at the end of the frame, so the handler still runs within this
            // call.
            Close();
            m_handler.OnCancel();
        }

        private void Finish()
        {
            Close();
            m_handler.OnFinished();
            // The success event is tracked after the handler runs, also when there was nothing to
            // download.
            Analysis.AnalysisManager.TrackCommonEvent(Analysis.AnalysisEventType.DOWNLOAD_SUCCESS);
        }
    }
}
