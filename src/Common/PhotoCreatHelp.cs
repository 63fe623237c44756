/*
 * Picks an image from the photo library or camera through NativeHandle, loads the saved file back
 * and hands it, by PhotoType, to Messenger listeners. Separately, PhotoItem loads player photos
 * from local storage or the web server. PhotoCreatHelp is a singleton component on a GameObject
 * named PhotoHelp. With each request it passes that name and the method name OnAvaterCallBack to
 * NativeHandle, so the result can come back by name to OnAvaterCallBack, which starts the
 * LoadTexture coroutine. PhotoItem builds its file path from persistentDataPath, the server ID and
 * GetTextureName. When given a hash it compares it with GetMD5HashFromFile, and it falls back to
 * the web endpoints when the file is missing or differs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using Common.Messenger;

/// <summary>
/// Chooses how LoadTexture delivers a picked image; the field defaults to Player (0) when
/// SetPhotoType is never called.
/// </summary>
public enum PhotoType
{
    Player = 0,
    Badge = 1,
    Idol = 2,
}

namespace  Common
{
   
    public class PhotoCreatHelp : MonoBehaviour
    {
        /// <summary>
        /// The GameObject name PhotoHelp used by instance is the same string handed to NativeHandle
        /// as the receiver name, so renaming one means renaming the other.
        /// </summary>
        private static  PhotoCreatHelp m_instance;

        public static PhotoCreatHelp instance
        {
            get
            {
                if (m_instance == null)
                {
                    GameObject _temp = new GameObject("PhotoHelp");
                    m_instance = _temp.AddComponent<PhotoCreatHelp>();
                }

                return m_instance;
            }
        }
    
        NativeHandle m_Native;
        /// <summary>
        /// Passed unchanged to NativeHandle with each request; stays 512 unless SetSize changes it.
        /// </summary>
        private int m_size=512;


        void Awake()
        {
            // Awake runs inside AddComponent, so m_Native exists by the time instance returns.
            MonoBehaviour.DontDestroyOnLoad(gameObject);
            m_Native =new NativeHandle();
        }

        /// <summary>
        /// Per-request state read later by LoadTexture; starting a second pick before the first
        /// result arrives overwrites it.
        /// </summary>
        private string m_imageName;
        private string m_subFolder;
        private uint m_index;
        private PhotoType photoType;

        /// <summary>
        /// The setters return this so calls can be chained. Chain them before
        /// SetAvartarFromPhotoLibrary or SetAvartarFromCamera, which start the request and so come
        /// last.
        /// </summary>
        public PhotoCreatHelp SetPhotoType(PhotoType _type)
        {
            photoType = _type;
            return this;
        }

        public PhotoCreatHelp SetIndex(uint _index)
        {
            m_index = _index;
            return this;
        }

        public PhotoCreatHelp SetSize(int _size)
        {
            m_size = _size;
            return this;
        }

        public void SetAvartarFromPhotoLibrary(string _subFolder, string _imageName)
        {
            m_imageName = _imageName;
            m_subFolder = _subFolder;

            m_Native.SetAvaterFromPhotoLibrary("PhotoHelp", "OnAvaterCallBack", _subFolder, _imageName, m_size, () =>
            {

            });
        }

        public void SetAvartarFromCamera(string _subFolder, string _imageName)
        {
            m_imageName = _imageName;
            m_subFolder = _subFolder;
            m_Native.SetAvaterFromCamera("PhotoHelp", "OnAvaterCallBack", _subFolder, _imageName, m_size);
        }

        /// <summary>
        /// strResult is compared with ENUM_AVATAR_RESULT value names; only eResult_Success starts
        /// loading the saved image.
        /// </summary>
        void OnAvaterCallBack(string strResult)
        {
            if (strResult.Equals(ENUM_AVATAR_RESULT.eResult_Success.ToString()))
            {
                StartCoroutine(LoadTexture(m_imageName));
            }
            else if (strResult.Equals(ENUM_AVATAR_RESULT.eResult_Cancel.ToString()))
            {

            }
            else if (strResult.Equals(ENUM_AVATAR_RESULT.eResult_Failed.ToString()))
            {

            }
        }

        IEnumerator LoadTexture(string name)
        {
            string url = "file://" + Application.persistentDataPath + "/" + m_subFolder + "/" + m_imageName;
            using (WWW www = new WWW(url))
            {
                yield return www;
                if (www.error == null && www.isDone)
                {
                    Texture2D texture = www.texture;                
                    // Encoded for every type but only written back to disk for Player.
                    byte[] _data = texture.EncodeToJPG();
                    if(photoType == PhotoType.Badge)
                    {
                        // Listeners receive the square crop; the uncropped texture is released.
                        Texture2D _cropped = TextureCull(texture);
                        Destroy(texture);
                        Messenger<Texture>.Broadcast("OnBadgeEditOver",_cropped);

                    }else if(photoType == PhotoType.Idol)
                    {
                        Messenger<Texture>.Broadcast("MsgEditIdolIconOver", texture);
                    }
                    else
                    {
                        // Overwrites the picked file with the re-encoded JPG, then sends the full
                        // texture with the index set by SetIndex.
                        System.IO.File.WriteAllBytes(Application.persistentDataPath + "/" + m_subFolder + "/" + m_imageName, _data);
                        Messenger<Texture, uint>.Broadcast("OnPhotoEditOver", texture, m_index);
                    }
                }
            }
        }

        //唱片保存名字
        public static string GetTextureName(uint _serverID, uint _playerID,uint _index,bool _isHeadicon = false)
        {
            // Example: server 3, player 42, index 2 gives 3_42_2.jpg; as a head icon it gives
            // 3_42_headicon.jpg and the index is ignored.
            if (_isHeadicon)
            {
                return _serverID.ToString() + "_" + _playerID.ToString() + "_headicon.jpg";
            }
            return _serverID.ToString() + "_" + _playerID.ToString() + "_"+ _index.ToString() + ".jpg";
        }
        //计算md5值
        public static string GetMD5HashFromFile(byte[] stream)
        {
            try
            {
                // Returns the MD5 as 32 lowercase hex characters, since x2 formats each of the 16
                // bytes as two digits; comparisons against it are case-sensitive.
                MD5 md5 = new MD5CryptoServiceProvider();
                byte[] retVal = md5.ComputeHash(stream);

                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < retVal.Length; i++)
                {
                    sb.Append(retVal[i].ToString("x2"));
                }
                return sb.ToString();
            }
            catch (Exception ex)
            {
                // Only the inner message is kept in the new exception.
                throw new System.Exception("GetMD5HashFromFile() fail,error:" + ex.Message);
            }
        }

        /// <summary>
        /// Crops the centered square whose side is the shorter dimension. Example: 800x600 gives
        /// size 600, x = 100 and y = 0, so columns 100 to 699 are kept. A square image keeps
        /// everything.
        /// </summary>
        private Texture2D TextureCull(Texture2D _data)
        {
            int x = 0;
            int y = 0;
            int _size = 128;
            Color[] _tempColor = null;
            if (_data.width > _data.height)
            {
                _size = _data.height;
                x = (_data.width - _data.height)/2;
                _tempColor = _data.GetPixels(x, y, _size,_size);
            }
            else
            {
                _size = _data.width;
                y = (_data.height - _data.width)/2;
                _tempColor = _data.GetPixels(x, y, _size,_size);
            }
            Texture2D _texture = new Texture2D(_size, _size);
            _texture.SetPixels(_tempColor);
            _texture.Apply();
            return _texture;
        }
    }  
    
    /// <summary>
    /// One player photo. isLoading is true while a web request is pending, and lastLoadTime records
    /// when a load started.
    /// </summary>
    public class PhotoItem
    {
        public uint serverID;
        public uint playerID;
        public uint index;
        public Texture2D texture;
        public bool isLoading;
        public bool isHeadIcon;
        public float lastLoadTime;
        public bool isLocalSave;
        public bool isBigHeadIcon;
     
        public PhotoItem(uint _serverID, uint _playerID,uint _index, bool _isHeadicon,bool _isLocalSave, bool _isBigIcon)
        {
            this.serverID = _serverID;
            this.playerID = _playerID;
            this.index = _index;
            this.isHeadIcon = _isHeadicon;           
            this.isLocalSave = _isLocalSave;
            this.isBigHeadIcon = _isBigIcon;
        }

        /// <summary>
        /// isLocalSave goes to disk first, with the network as fallback. Otherwise isHeadIcon wins
        /// over isBigHeadIcon, so an item with both flags uses downloadheadphoto.
        /// </summary>
        public void Load(System.Action<Common.PhotoItem> _callback)
        {
            lastLoadTime = Time.realtimeSinceStartup;
            if (isLocalSave)
            {
                LoadByIO(_callback);
            }
            else
            {
                if (isHeadIcon)
                {
                    LoadHeadPhotoFromWebServer(_callback);
                }
                else if (isBigHeadIcon)
                {
                    LoadBigHeadPhotoFromWebServer(_callback);
                }
                else
                {
                    LoadFromWebServer(_callback);
                }
            }         
        }

        /// <summary>
        /// Always checks the local file against _md5, whatever isLocalSave is.
        /// </summary>
        public void Load(string _md5, System.Action<Common.PhotoItem> _callback)
        {
            lastLoadTime = Time.realtimeSinceStartup;
            CompareAndDownLoad(_md5, _callback);
        }

        private void Save(byte[] _bytes)
        {           
            string rootPath = Application.persistentDataPath + "/" + serverID.ToString();
            string path = rootPath + "/" + PhotoCreatHelp.GetTextureName(serverID, playerID,index, isHeadIcon);
            // File.Exists is false for a directory, so CreateDirectory runs on every save; it
            // leaves an existing folder as it is.
            if(!System.IO.File.Exists(rootPath))
            {
                System.IO.Directory.CreateDirectory(rootPath);
            }
            System.IO.File.WriteAllBytes(path, _bytes);
        }

        private void LoadFromWebServer(System.Action<Common.PhotoItem> _callback)
        {
            lastLoadTime = Time.realtimeSinceStartup;

            Hashtable _param = new Hashtable { { "serverid", serverID }, { "playerid", playerID },{"index", index },{"textureMD5","DS" } };
            isLoading = true;
            WebServer.instance.Post("photo", "downloadphoto", _param, _www =>
            {
                isLoading = false;
                // Both false and same replies give the callback null, unlike the head loaders,
                // which pass the item back. Any other reply is taken as image data.
                if (_www.text == "false")
                {
                    if (_callback != null)
                    {
                        _callback(null);
                    }
                }
                else if(_www.text == "same")
                {
                    if (_callback != null)
                    {
                        _callback(null);
                    }
                }
                else
                {
                    texture = _www.texture;
                    if (isLocalSave)
                    {
                        Save(_www.bytes);
                    }
                    if (_callback != null)
                    {
                        _callback(this);
                    }
                }
            },false);
        }

        private void LoadHeadPhotoFromWebServer(System.Action<Common.PhotoItem> _callback)
        {           
            Hashtable _param = new Hashtable { { "serverid", serverID }, { "playerid", playerID } };
            isLoading = true;
            WebServer.instance.Post("photo", "downloadheadphoto", _param, _www =>
            {
                isLoading = false;
                // On false the item is handed back with texture unchanged, which is null when
                // reached from CompareAndDownLoad or LoadByIO.
                if (_www.text == "false")
                {
                    if (_callback != null)
                    {
                        _callback(this);
                    }
                }
                else
                {
                    texture = _www.texture;
                    if (isLocalSave)
                    {
                        Save(_www.bytes);
                    }
                    if (_callback != null)
                    {
                        _callback(this);
                    }
                }
            },false);
        }

        private void LoadBigHeadPhotoFromWebServer(System.Action<Common.PhotoItem> _callback)
        {
            Hashtable _param = new Hashtable { { "serverid", serverID }, { "playerid", playerID } };
            isLoading = true;
            Debug.Log("LoadBigHeadPhotoFromWebServer");
            WebServer.instance.Post("photo", "downloadbigheadphoto", _param, _www =>
            {
                isLoading = false;
                if (_www.text == "false")
                {
                    if (_callback != null)
                    {
                        _callback(this);
                    }
                }
                else
                {
                    // Save names the file from isHeadIcon and index, so when isHeadIcon is false a
                    // big head icon is stored under the regular-photo name.
                    texture = _www.texture;
                    if (isLocalSave)
                    {
                        Save(_www.bytes);
                    }
                    if (_callback != null)
                    {
                        _callback(this);
                    }
                }
            }, false);
        }

        public void CompareAndDownLoad(string _md5,System.Action<Common.PhotoItem> _callback)
        {
            string path;
            if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
            {
                path = Application.persistentDataPath + "/" + serverID.ToString() + "/" + PhotoCreatHelp.GetTextureName(serverID, playerID,index, isHeadIcon);
            }
            else
            {
                path = Application.persistentDataPath + "/" + serverID.ToString() + "/" + PhotoCreatHelp.GetTextureName(serverID, playerID,index, isHeadIcon);
            }

            if (System.IO.File.Exists(path))
            {
                System.IO.FileStream fs = new System.IO.FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                fs.Seek(0, System.IO.SeekOrigin.Begin);
                byte[] bytes = new byte[fs.Length];
                fs.Read(bytes, 0, (int)fs.Length);
                fs.Close();
                fs.Dispose();
                fs = null;
                //计算下载下的图片和本地的图片的MD5值比较，如果MD5相同图片相同，否则重新下载图
                if (PhotoCreatHelp.GetMD5HashFromFile(bytes) == _md5)
                {
                    // LoadImage replaces these placeholder dimensions and the format with those of
                    // the decoded image.
                    int _width = isHeadIcon ? 256 : 512;//头像专辑图片保存为 256*256
                    int _height = isHeadIcon ? 256 : 512;
                    TextureFormat _textFormat = TextureFormat.ETC_RGB4;
                    texture = new Texture2D(_width, _height, _textFormat, false);
                    texture.LoadImage(bytes);
                    texture.Apply();
                    if (_callback != null)
                    {
                        _callback(this);
                    }
                }
                else
                {
                    if (isHeadIcon)
                    {
                        LoadHeadPhotoFromWebServer(_callback);
                    }
                    else
                    {
                        LoadFromWebServer(_callback);
                    }
                }
            }
            else
            {
                // Cleared first so a false reply from the head download leaves texture null.
                texture = null;
                if (isHeadIcon)
                {
                    LoadHeadPhotoFromWebServer(_callback);
                }
                else
                {
                    LoadFromWebServer(_callback);
                }
            }
        }

        /// <summary>
        /// Reads the saved file without a hash check. On a miss it downloads instead, and when
        /// isLocalSave is set that download writes the file back for next time.
        /// </summary>
        public void LoadByIO(System.Action<Common.PhotoItem> _callback)
        {
            string path;
            if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
            {
                path = Application.persistentDataPath + "/" + serverID.ToString() + "/" + PhotoCreatHelp.GetTextureName(serverID, playerID, index, isHeadIcon);
            }
            else
            {
                path = Application.persistentDataPath + "/" + serverID.ToString() + "/" + PhotoCreatHelp.GetTextureName(serverID, playerID, index, isHeadIcon);
            }
            Debug.Log(path);
            if (System.IO.File.Exists(path))
            {
                System.IO.FileStream fs = new System.IO.FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                fs.Seek(0, System.IO.SeekOrigin.Begin);
                byte[] bytes = new byte[fs.Length];
                fs.Read(bytes, 0, (int)fs.Length);
                fs.Close();
                fs.Dispose();
                fs = null;
                int _width = isHeadIcon ? 256 : 512;//头像专辑图片保存为 256*256
                int _height = isHeadIcon ? 256 : 512;
                TextureFormat _textFormat = TextureFormat.ETC_RGB4;
                texture = new Texture2D(_width, _height, _textFormat, false);
                texture.LoadImage(bytes);
                if (_callback != null)
                {
                    _callback(this);
                }
            }
            else
            {
                texture = null;
                if (isHeadIcon)
                {
                    LoadHeadPhotoFromWebServer(_callback);
                }
                else {
                    LoadFromWebServer(_callback);
                }
                Debug.Log("dev.tester----文件不存在");
            }
        }

        /// <summary>
        /// Only drops the reference; the Texture2D object is not passed to Object.Destroy.
        /// </summary>
        public void Destroy()
        {
            texture = null;
        }
    }
}
