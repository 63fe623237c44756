/*
 * Downloads and caches news content for the client in two forms. The home notice is one JSON text
 * plus four images; each is fetched by posting the local file's MD5, so the server can answer
 * "same" (use the cached copy), "none", or new data, which is then saved under persistentDataPath.
 * The board or mall showcase is a list that DownloadNoticeBillboardImage fetches into m_Newsflash.
 * InitFolderBillboard or InitFolderMall then registers each entry in its config table and fills
 * its texture either by download or from disk. m_newflashType is set by the list request and picks
 * the folder that later image calls use, so the list has to be fetched first.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using Common;
using System.Text;
using SimpleJSON;
using System.Linq;
using JallaRa.Network.Utility;
using Common.Messenger;

namespace ClientData 
{
    /// <summary>
    /// 新闻栏客户端目录
    /// {persistentDataPath}/newsflash/
    ///     notice/
    ///         1/ ~ 4/
    ///             notice.txt, notice.png
    ///     billboard/
    ///         *.png
    ///     mall/
    ///         *.png
    /// </summary>
    public class ClientNotice : CSingleton<ClientNotice>
    {
        #region 变量
        /// <summary>
        /// 公告栏标题数据最大数量
        /// </summary>
        public const int MaxCount = 4;

        /// <summary>
        /// 公告栏文字标题数据
        /// </summary>
        public string titleUp;
        /// <summary>
        /// titleMiddle, titleDown and content are filled from the notice JSON in
        /// DownloadNoticeContent's callback.
        /// </summary>
        public string titleMiddle;
        public string titleDown;
        public string content;

        /// <summary>
        /// 图片索引对应表情状态：ID(textureNotice) -> Label(m_TexLabel) -> m_folder
        /// </summary>
        public Texture2D[] textureNotice = new Texture2D[MaxCount];
        /// <summary>
        /// m_TexLabel[i] takes the i-th piccontent entry; an entry equal to "null" leaves that
        /// slot's previous value.
        /// </summary>
        public string[] m_TexLabel = new string[MaxCount];

        /// <summary>
        /// 公告栏保存标题栏对应配置
        /// </summary>
        private string[] m_folder = new string[MaxCount];
        /// <summary>
        /// Sent as the "order" form field so the server knows which of the four notice images is
        /// requested.
        /// </summary>
        private string[] m_TexID = new string[MaxCount];

        /// <summary>
        /// 配置文件/图片文件名称
        /// </summary>
        string m_noticeContentName = "notice.txt";
        string m_noticeImageName = "notice.png";

        bool m_IsReady;

        /// <summary>
        /// Entries from the last list reply, sorted and renumbered 0..n-1; InitFolderBillboard and
        /// InitFolderMall read from it.
        /// </summary>
        List<NewsflashItem> m_Newsflash = new List<NewsflashItem>();

        // 服务器请求的新闻栏类型
        // 0:首页公告栏
        // 其他:商城橱窗
        private byte m_newflashType;

        // 新闻栏图片下载完毕
        [HideInInspector]
        public bool downloadHaveDone = false;
        #endregion

        #region 数据操控
        #region 初始化
        /// <summary>
        /// 公告栏
        /// </summary>
        private ClientNotice()
        {
            // Subscribes so that a successful role creation clears the notice and removes the
            // listener.
            RegisterMessage();

            // Notice folders are numbered from 1: slot 0 maps to ".../newsflash/notice/1/" and
            // slot 3 to ".../notice/4/". Every folder path ends with a separator because files are
            // later addressed by plain concatenation of folder and name.
            for (int i = 0; i < MaxCount; i++)
            {
                StringBuilder sb = new StringBuilder(Application.persistentDataPath);
                sb.AppendFormat("/newsflash/notice/{0}/", i + 1);
                m_folder[i] = sb.ToString();
            }

            StringBuilder billboard = new StringBuilder(Application.persistentDataPath);
            billboard.AppendFormat("/newsflash/billboard/");
            m_folderBillboard = billboard.ToString();

            StringBuilder mall = new StringBuilder(Application.persistentDataPath);
            mall.AppendFormat("/newsflash/mall/");
            m_folderMall = mall.ToString();

            m_TexID[0] = "first";
            m_TexID[1] = "second";
            m_TexID[2] = "third";
            m_TexID[3] = "fourth";
        }
        #endregion

        #region 公告栏
        private void RegisterMessage()
        {
            Messenger.AddListener("OnCreateRoleSuc", CreateRoleSucceedHandle);
        }

        private void RemoveMessage()
        {
            Messenger.RemoveListener("OnCreateRoleSuc", CreateRoleSucceedHandle);
        }

        // 分两块下载一块是content，另一块是image
        public void DownloadNotice(Action<bool> isOK)
        {
            // Both requests run at once and share isOK, so the callback can be invoked from either
            // path.
            DownloadNoticeContent(isOK);
            DownloadNoticeImage(isOK);
        }

        // 下载公告栏内容
        // 本地内容的md5与服务器相同时使用本地记录，否则使用服务器内容并保存到本地
        private void DownloadNoticeContent(Action<bool> isOK)
        {
            // 本地记录加载

            byte[] _local = Load(m_folder[0], m_noticeContentName);
            // "0" is sent when there is no cached file, so the server has no hash to match and
            // returns new content.
            string md5 = "0";
            if (_local != null)
            {
                md5 = PhotoCreatHelp.GetMD5HashFromFile(_local);
            }

            Hashtable hash = new Hashtable();
            hash.Add("md5", md5);
            Hashtable formData = hash;

            WebServer.instance.Post("notice", "getnoticecontent", formData,
                delegate (WWW result) {
                    if (string.IsNullOrEmpty(result.error))
                    {
                        JSONNode jsonData = null;
                        // "same" means the cached bytes still match, so they are parsed instead of
                        // the response; "none" leaves every field untouched and calls nothing.
                        if (result.text == "same")
                        {
                            jsonData = JSON.Parse(Encoding.UTF8.GetString(_local));
                        }
                        else if (result.text == "none")
                        {
                            return;
                        }
                        else
                        {
                            jsonData = JSON.Parse(result.text);
                            // Only new content is written to disk, and it goes into the first
                            // notice folder.
                            Save(result.bytes, m_folder[0], m_noticeContentName);
                        }

                        if (jsonData != null)
                        {
                            titleUp = jsonData["titleup"].Value.ToString();
                            titleMiddle = jsonData["titlemiddle"].Value.ToString();
                            titleDown = jsonData["titledown"].Value.ToString();
                            content = jsonData["content"].Value.ToString();
                            string content2 = jsonData["content2"].Value.ToString();
                            JSONNode picContent = jsonData["piccontent"];
                            if (picContent != null)
                            {
                                // piccontent holds JSON text, so it is parsed a second time to get
                                // the per-slot labels.
                                JSONNode jsonContent = JSON.Parse(picContent);

                                // Labels are matched to slots by their position in the array.
                                for (int i = 0; i < jsonContent.Count; i++)
                                {
                                    string value = jsonContent[i].Value.ToString();
                                    if (value == "null")
                                    {
                                        continue;
                                    }
                                    else
                                    {
                                        m_TexLabel[i] = value;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // A request error passes false to isOK; a successful parse does not call
                        // isOK from this path.
                        if (isOK != null)
                        {
                            isOK(false);
                        }
                    }
                }, false
            );
        }

        // 下载公告栏表情
        private void DownloadNoticeImage(Action<bool> isOK)
        {
            int count = 0;
            for (int i = 0; i < MaxCount; i++)
            {
                // A copy of the loop variable for the callback, so each reply writes to its own
                // slot.
                int index = i;

                byte[] _local = Load(m_folder[index], m_noticeImageName);
                string md5 = "0";
                if (_local != null)
                {
                    md5 = PhotoCreatHelp.GetMD5HashFromFile(_local);
                }
                Hashtable hash1 = new Hashtable();
                hash1.Add("md5", md5);
                hash1.Add("order", m_TexID[index]);
                Hashtable formData = hash1;

                WebServer.instance.Post("notice", "getnoticeimage", formData,
                    delegate (WWW result)
                    {
                        if (string.IsNullOrEmpty(result.error))
                        {
                            Texture2D image;
                            if (result.text == "same")
                            {
                                // For "same", the cached bytes are decoded; LoadImage resizes the
                                // 720x400 starting texture to the image's own dimensions.
                                image = new Texture2D(720, 400);
                                image.LoadImage(_local);
                                textureNotice[index] = image;
                            }
                            else if (result.text == "none")
                            {
                                // "none" reports false but does not return, so it still counts
                                // toward the four replies below.
                                if (isOK != null)
                                {
                                    isOK(false);
                                }
                            }
                            else
                            {
                                textureNotice[index] = result.texture;
                                Save(result.bytes, m_folder[index], m_noticeImageName);
                            }
                            // count is shared by the four callbacks. isOK(true) and
                            // downloadHaveDone follow once four replies have passed the error
                            // check, in any order; an error reply never increments it.
                            if (++count == 4) { if (isOK != null) isOK(true); downloadHaveDone = true; }
                        }
                        else
                        {
                            Debug.Log(result.error);
                            if (isOK != null)
                            {
                                isOK(false);
                            }
                        }
                    }, false
                );
            }
        }
        #endregion
        #endregion

        #region 橱窗资源

        /// <summary>
        /// Base URL for the newsflash API, taken from the package config.
        /// </summary>
        private string GetPhotoServer()
        {
            return PackageConfig.Singleton.GetPackageInfo().photoServer;
        }


        /// <summary>
        /// 橱窗客户端目录
        /// </summary>
        string m_folderBillboard;

        string m_folderMall;

        /// <summary>
        /// Any non-zero type uses the mall folder; 0 uses the billboard folder.
        /// </summary>
        string GetNewflashFolder()
        {
            if (m_newflashType != 0) return m_folderMall;
            else return m_folderBillboard;
        }
        // 下载新闻栏服务器配置
        public void DownloadNoticeBillboardImage(byte reqType, Action<bool> act)
        {
            // Stored before the request, so folder lookups during and after this call follow
            // reqType.
            m_newflashType = reqType;

            string relativePath = string.Format("{0}/api/v1/newsflash/getNewsflash?type={1}&serverid={2}",
                GetPhotoServer(), reqType, ClientServer.Singleton.GetSelectServer().id);
            WebServer.instance.GetDataByUrl(relativePath,
                delegate (UnityWebRequest newsflash)
                {
                    if (string.IsNullOrEmpty(newsflash.error))
                    {
                        string data = newsflash.downloadHandler.text;
                        if (!string.IsNullOrEmpty(data))
                        {
                            
                            try
                            {
                                JSONNode msg = JSON.Parse(data);
                                // A non-zero code ends handling without calling act; msg is read
                                // but not passed on.
                                if (int.Parse(msg["code"]) != 0)
                                {
                                    string strMsg = msg["msg"];
                                }
                                else
                                {
                                    m_Newsflash.Clear();
                                    JSONArray arryList = msg["list"].AsArray;
                                    for (int i = 0, count = arryList.Count; i < count; i++)
                                    {
                                        // These Parse calls throw on a missing or non-numeric
                                        // field; the catch below logs it, and act is not called.
                                        ushort f_skip = ushort.Parse(arryList[i]["skip"]);
                                        string f_Webpage = arryList[i]["Webpage"].Value;
                                        ushort f_Link = ushort.Parse(arryList[i]["Link"]);
                                        uint f_ChooseID = uint.Parse(arryList[i]["ChooseID"]);
                                        ushort f_SpiritType = ushort.Parse(arryList[i]["SpiritType"]);
                                        uint f_ActivityID = uint.Parse(arryList[i]["ActivityID"]);
                                        string f_UpTime = arryList[i]["UpTime"].Value;
                                        string f_DownTime = arryList[i]["DownTime"].Value;
                                        string f_Label = arryList[i]["Label"].Value;
                                        uint f_NewsflashID = uint.Parse(arryList[i]["sorts"]);
                                        string f_AdvertisingText = arryList[i]["AdvertisingText"].Value;
                                        string f_AdvertisingPicture = arryList[i]["AdvertisingPicture"].Value;

                                        NewsflashItem newsflashItem = new NewsflashItem
                                        {
                                            f_NewsflashID = f_NewsflashID,
                                            f_Label = f_Label,
                                            f_AdvertisingPicture = f_AdvertisingPicture,
                                            f_Link = f_Link,
                                            f_ChooseID = f_ChooseID,
                                            f_SpiritType = f_SpiritType,
                                            f_ActivityID = f_ActivityID,
                                            f_skip = f_skip,
                                            f_Webpage = f_Webpage,
                                            f_UpTime = f_UpTime,
                                            f_DownTime = f_DownTime,
                                            f_AdvertisingText = f_AdvertisingText,
                                            f_AdvertisingPicShow = f_AdvertisingPicture
                                        };
                                        m_Newsflash.Add(newsflashItem);
                                    }
                                    // Entries are sorted by the server's "sorts" value, then their
                                    // IDs are replaced by positions. Example: sorts 5, 2 and 9 are
                                    // ordered 2, 5, 9 and become IDs 0, 1, 2. These are the keys
                                    // used later in the config tables.
                                    m_Newsflash.Sort((NewsflashItem s1, NewsflashItem s2) => { return s1.f_NewsflashID.CompareTo(s2.f_NewsflashID); });
                                    for (int i = 0, count = m_Newsflash.Count; i < count; i++)
                                    {
                                        m_Newsflash[i].f_NewsflashID = (uint)i;
                                    }
                                    // The saved name list is kept per type, so board and mall
                                    // caches are tracked separately.
                                    string newsflashAllName = reqType == 0 ? "newsflashAllName" : "newsflashMallAllName";
                                    string allnewname = PlayerPrefs.GetString(newsflashAllName, "");

                                    // Collects distinct picture names; f_AdvertisingPicShow was
                                    // filled from the same field, so each name is added once.
                                    List<string> allit = new List<string>();
                                    foreach (NewsflashItem it in m_Newsflash)
                                    {
                                        if (!string.IsNullOrEmpty(it.f_AdvertisingPicture) && !allit.Contains(it.f_AdvertisingPicture))
                                        {
                                            allit.Add(it.f_AdvertisingPicture);
                                        }

                                        if (!string.IsNullOrEmpty(it.f_AdvertisingPicShow) && !allit.Contains(it.f_AdvertisingPicShow))
                                        {
                                            allit.Add(it.f_AdvertisingPicShow);
                                        }
                                    }

                                    // 有新图片或本地缺少图片时，清理全部本地图片资源
                                    bool hasnew = false;

                                    List<string> namelist = new List<string>();
                                    // The cache counts as stale if any current name is missing
                                    // from the saved list or its file is missing from disk; names
                                    // found only in the saved list don't trigger it. An empty
                                    // saved list always counts as stale.
                                    if (!string.IsNullOrEmpty(allnewname))
                                    {
                                        namelist = allnewname.Split('|').ToList<string>();
                                        string _folder = GetNewflashFolder();
                                        for (int i = 0, count = allit.Count; i < count; i++)
                                        {
                                            bool exist = ClientNotice.Singleton.Exists(_folder, allit[i]);
                                            if (!namelist.Contains(allit[i]) || !exist)
                                            {
                                                hasnew = true;
                                                break;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        hasnew = true;
                                    }

                                    if (hasnew)
                                    {
                                        // Joins the names with '|' and no trailing separator, so
                                        // ["a.png","b.png"] becomes "a.png|b.png", which matches
                                        // the Split above.
                                        StringBuilder sb = new StringBuilder();
                                        for (int i = 0, count = allit.Count; i < count; i++)
                                        {
                                            if (i + 1 == count)
                                            {
                                                sb.Append(allit[i]);
                                            }
                                            else
                                            {
                                                sb.AppendFormat("{0}|", allit[i]);
                                            }
                                        }
                                        PlayerPrefs.SetString(newsflashAllName, sb.ToString());
                                        //清掉文件夹内所有文件
                                        string folder = GetNewflashFolder();
                                        // The whole folder for this type is removed, so every
                                        // image for it has to be downloaded again.
                                        DeleteDirectory(folder);
                                    }

                                    if (act != null)
                                    {
                                        // act receives whether the cache was cleared, that is,
                                        // whether images need downloading.
                                        act(hasnew);
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                Debug.LogError(string.Format("The newsflashBillboard has error: {0}", ex.Message));
                            }
                        }
                    }
                    else
                    {
                        Debug.Log("Get newsflashBillboard failed, error: " + newsflash.error);
                    }
                });
        }

        /// <summary>
        /// Subfolders are deleted first, then the folder itself; a missing folder is ignored.
        /// </summary>
        private void DeleteDirectory(string path)
        {
            DirectoryInfo dir = new DirectoryInfo(path);
            //判断文件夹是否存在
            if (dir.Exists)
            {
                //删除子文件夹
                DirectoryInfo[] diri = dir.GetDirectories();
                foreach (DirectoryInfo it in diri)
                {
                    it.Delete(true);
                }

                //删除文件夹
                dir.Delete(true);
            }
        }

        //下载服务器配置中图片资源
        public void InitFolderBillboard(bool needDownloadImage, Action finishDownload)
        {
            // finishDownload runs when this counter reaches zero, or at once for an empty list.
            int downloadCount = m_Newsflash.Count;
            if (downloadCount == 0) LoadFinished(downloadCount, finishDownload);
            // Each entry is added to Config_t_newsflash under its renumbered ID before its image
            // is handled.
            foreach (NewsflashItem item in m_Newsflash)
            {
                Item_t_newsflash info = new Item_t_newsflash
                {
                    f_NewsflashID = item.f_NewsflashID,
                    f_Label_old = item.f_Label,
                    f_AdvertisingPicture = item.f_AdvertisingPicture,
                    f_Link = item.f_Link,
                    f_ChooseID = item.f_ChooseID,
                    f_SpiritType = item.f_SpiritType,
                    f_ActivityID = item.f_ActivityID,
                    f_skip = item.f_skip,
                    f_Webpage = item.f_Webpage,
                    f_UpTime = item.f_UpTime,
                    f_DownTime = item.f_DownTime,
                    f_AdvertisingText_old = item.f_AdvertisingText
                };
                Config_t_newsflash.Singleton.AddConfig(item.f_NewsflashID, info);

                if (needDownloadImage)
                {
                    bool isBigTex = true;
                    // The lambda captures downloadCount, so every reply decrements the same
                    // counter. Null textures from a failed or "none" download also count.
                    DownloadNewsflashImage(item.f_AdvertisingPicture, isBigTex, (Texture2D tex, bool isBig) =>
                    {
                        Config_t_newsflash.Singleton.AddTexture(item.f_NewsflashID, tex);
                        downloadCount--;
                        LoadFinished(downloadCount, finishDownload);
                    });
                }
                else
                {
                    // Without a download, the image is read from the billboard folder, but only
                    // when the config has no big texture for this ID yet. Either way the item is
                    // counted off at once.
                    if (!Config_t_newsflash.Singleton.ContainsBigTex(item.f_NewsflashID))
                    {
                        byte[] _local = Load(m_folderBillboard, item.f_AdvertisingPicture);
                        Texture2D image = CreateTexture(_local);
                        Config_t_newsflash.Singleton.AddTexture(item.f_NewsflashID, image);
                    }
                    downloadCount--;
                    LoadFinished(downloadCount, finishDownload);
                }
            }
        }

        // 下载商城橱窗
        public void InitFolderMall(bool needDownloadImage, Action finishDownload)
        {
            // Same flow as InitFolderBillboard, but for the mall table. With no entries the loop
            // never runs, so finishDownload is not called.
            int downloadCount = m_Newsflash.Count;
            foreach (NewsflashItem item in m_Newsflash)
            {
                Item_t_mall_billboard info = new Item_t_mall_billboard
                {
                    f_BillboardID = item.f_NewsflashID,
                    f_AdvertisingPicture = item.f_AdvertisingPicture,
                    f_Link = item.f_Link,
                    f_ChooseID = item.f_ChooseID,
                    f_SpiritType = item.f_SpiritType,
                    f_UpTime = item.f_UpTime,
                    f_DownTime = item.f_DownTime,
                };
                Config_t_mall_billboard.Singleton.AddConfig(item.f_NewsflashID, info);

                if (needDownloadImage)
                {
                    DownloadNewsflashImage(item.f_AdvertisingPicture, true, (Texture2D tex, bool isBig) =>
                    {
                        Config_t_mall_billboard.Singleton.AddTexture(item.f_NewsflashID, tex);
                        downloadCount--;
                        LoadFinished(downloadCount, finishDownload);
                    });
                }
                else
                {
                    // Reads from the mall folder and skips IDs that already hold a texture.
                    if (!Config_t_mall_billboard.Singleton.ContainsTex(item.f_NewsflashID))
                    {
                        byte[] _local = Load(m_folderMall, item.f_AdvertisingPicture);
                        Texture2D image = CreateTexture(_local);
                        Config_t_mall_billboard.Singleton.AddTexture(item.f_NewsflashID, image);
                    }
                    downloadCount--;
                    LoadFinished(downloadCount, finishDownload);
                }
            }
        }

        // 完成下载
        private void LoadFinished(int downloadCount, Action finishDownload)
        {
            // Called on every decrement, but acts only when the count is exactly zero.
            if (downloadCount == 0)
            {
                if (finishDownload != null)
                {
                    finishDownload();
                }
            }
        }

        /// <summary>
        /// 下载新闻栏表情
        /// </summary>
        /// <param name="fileName">图片名</param>
        /// <param name="isBigTex">是否为大图</param>
        /// <param name="tex">返回texture的回调</param>
        public void DownloadNewsflashImage(string fileName, bool isBigTex, Action<Texture2D, bool> tex)
        {
            // The folder follows m_newflashType from the last list request.
            string folder = GetNewflashFolder();
            byte[] _local = Load(folder, fileName);
            string md5 = "0";
            if (_local != null)
            {
                // Hashes the cached file with XQMD5 here, while the notice downloads use
                // PhotoCreatHelp.
                md5 = XQMD5.GetMD5HashFromFile(_local);
            }
            Hashtable hash1 = new Hashtable();
            hash1.Add("md5", md5);
            hash1.Add("filename", fileName);
            Hashtable formData = hash1;

            string url2 = GetPhotoServer() + "/api/v1/newsflash/getimage";
            WebServer.instance.Post(url2, formData, delegate (WWW result)
            {
                if (string.IsNullOrEmpty(result.error))
                {
                    if (result.text == "same")
                    {
                        // "same" decodes the cached bytes; "none" and request errors give the
                        // callback null.
                        Texture2D image = CreateTexture(_local);
                        if (tex != null)
                        {
                            tex(image, isBigTex);
                        }
                    }
                    else if (result.text == "none")
                    {
                        if (tex != null)
                        {
                            tex(null, isBigTex);
                        }
                    }
                    else
                    {
                        if (tex != null)
                        {
                            tex(result.texture, isBigTex);
                        }
                        // The new image is passed on before it is saved under the same file name.
                        Save(result.bytes, folder, fileName);
                    }
                }
                else
                {
                    Debug.Log(result.error);
                    if (tex != null)
                    {
                        tex(null, isBigTex);
                    }
                }
            });
        }

        private Texture2D CreateTexture(byte[] _local)
        {
            // Starts as an 864x492 ETC_RGB4 texture without mipmaps; LoadImage then resizes it to
            // the image's own dimensions.
            TextureFormat format = TextureFormat.ETC_RGB4;
            Texture2D image = new Texture2D(864, 492, format, false);
            image.LoadImage(_local);
            return image;
        }
        #endregion

        #region 公用函数
        /// <summary>
        /// Rejects empty names and names whose combined path resolves outside the folder. Example:
        /// folder ".../mall/" with "../x.png" resolves to ".../newsflash/x.png" and fails.
        /// </summary>
        private static bool IsInsideFolder(string _folder, string _name)
        {
            if (string.IsNullOrEmpty(_name))
            {
                return false;
            }
            string baseFull = Path.GetFullPath(string.IsNullOrEmpty(_folder) ? "." : _folder);
            // The trailing separator keeps a sibling such as ".../mall2/a.png" from passing a
            // ".../mall" prefix check.
            if (!baseFull.EndsWith(Path.DirectorySeparatorChar.ToString()) && !baseFull.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
            {
                baseFull += Path.DirectorySeparatorChar;
            }
            // Folder and name are concatenated directly, the same way Save, Exists and Load build
            // their paths.
            string full = Path.GetFullPath(_folder + _name);
            return full.StartsWith(baseFull, StringComparison.Ordinal);
        }

        private void Save(byte[] _bytes, string _forlder, string _name)
        {
            if (!IsInsideFolder(_forlder, _name))
            {
                Debug.LogError("Invalid newsflash file name: " + _name);
                return;
            }
            if (!File.Exists(_forlder))
            {
                // CreateDirectory also creates any missing parents and does nothing if the folder
                // already exists.
                Directory.CreateDirectory(_forlder);
            }
            File.WriteAllBytes(_forlder + _name, _bytes);
        }

        public bool Exists(string _folder, string _name)
        {
            if (!IsInsideFolder(_folder, _name))
            {
                return false;
            }
            return File.Exists(_folder + _name);
        }

        /// <summary>
        /// Returns null for a rejected name or a missing file; callers read null as no cache and
        /// send md5 "0".
        /// </summary>
        public byte[] Load(string _folder, string _name)
        {
            byte[] bytes = null;
            if (!IsInsideFolder(_folder, _name))
            {
                return bytes;
            }
            string path = _folder + _name;
            if (File.Exists(path))
            {
                // Reads the whole file into one array sized from its length.
                FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read);
                stream.Seek(0, SeekOrigin.Begin);
                bytes = new byte[stream.Length];
                stream.Read(bytes, 0, (int)stream.Length);
                stream.Close();
                stream.Dispose();
                stream = null;
            }
            return bytes;
        }

        void CreateRoleSucceedHandle()
        {
            // Clear runs first, then the listener is removed, so this handler runs at most once
            // per subscription.
            Clear();
            RemoveMessage();
        }

        /// <summary>
        /// Only content and the notice textures are released; titles and labels keep their values.
        /// </summary>
        public void Clear()
        {
            content = null;
            for (int i = 0; i < textureNotice.Length; i++)
            {
                UnityEngine.Object.Destroy(textureNotice[i]);
            }
        }
        #endregion
    }

    /// <summary>
    /// One parsed entry from the list reply; f_NewsflashID holds the "sorts" value until it is
    /// replaced by the entry's position.
    /// </summary>
    public class NewsflashItem
    {
        public uint f_NewsflashID;
        public string f_Label;
        public string f_AdvertisingPicture;
        public ushort f_Link;
        public uint f_ChooseID;
        public ushort f_SpiritType;
        public uint f_ActivityID;
        public ushort f_skip;
        public string f_Webpage;
        public string f_UpTime;
        public string f_DownTime;
        public string f_AdvertisingPicShow;
        public string f_AdvertisingText;
    }
}
