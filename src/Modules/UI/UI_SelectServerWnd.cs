/*
 * Lets the player pick one of three regional servers, each listed with its name and the first
 * saved role for that area. On a changed choice it saves the new server, clears cached assets and
 * quits. The selection is a 1-based number parsed from the clicked button's GameObject name and
 * kept in m_currentSelect. That number decides which labels are highlighted, which language the
 * title, button and tips text use, and the width and position of the selection sprite. The chosen
 * server is stored in PlayerPrefs under "PlayerSavePackageEnum". It is read when the window is
 * shown and written only after the player accepts the restart prompt.
 */
using Common;
using JallaRa.Network;
using Utility = JallaRa.Network.Utility;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UYooAsset;
using YooAsset;

namespace Modules.UI
{
    public class UI_SelectServerWnd : UIWndBase
    {
        Action<int> m_OnSelect;

        /// <summary>
        /// The server buttons. Each button's GameObject name must parse to its 1-based position,
        /// because OnClickSelectServer uses that number to index both label lists.
        /// </summary>
        [SerializeField] List<GameObject> m_serverList = new List<GameObject>();
        [SerializeField] List<UILabel> m_serverNameLabelList = new List<UILabel>();
        [SerializeField] List<UILabel> m_playerNameLabelList = new List<UILabel>();
        [SerializeField] UILabel m_labelTitle;
        [SerializeField] UILabel m_labelSureBtn;
        [SerializeField] UILabel m_labelTips;
        [SerializeField] GameObject m_btnConfirm;
        [SerializeField] GameObject m_btnClose;
        [SerializeField] UISprite m_selectImg;

        /// <summary>
        /// The 1-based index of the highlighted server. It is 0 until the first selection, and 0
        /// means no label colors need restoring.
        /// </summary>
        int m_currentSelect;
        Language m_currentSelectLanguage;
        /// <summary>
        /// The server number saved in PlayerPrefs, read on show. It is 0 when nothing has been
        /// saved.
        /// </summary>
        int m_oldSelect;


        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_selectserverwnd;
        }

        public override void InitWndOnAwake()
        {
            UIEventListener.Get(m_btnClose).onClick = OnClickClose;
            UIEventListener.Get(m_btnConfirm).onClick = OnClickConfirm;
            for(int i = 0; i < m_serverList.Count; i++)
            {
                // All server buttons share one handler, which tells them apart by GameObject name.
                UIEventListener.Get(m_serverList[i]).onClick = OnClickSelectServer;
            }
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            m_oldSelect = PlayerPrefs.GetInt("PlayerSavePackageEnum", 0);
            // Turns the saved 1-based number into a list index. A saved 2 gives index 1, while 0
            // (nothing saved) also gives index 0, so the first button is selected by default.
            int index = m_oldSelect > 0 ? m_oldSelect - 1 : m_oldSelect;
            SetNameLabel();
            // Runs the click handler directly, so the initial highlight, language and texts are
            // set up exactly as by a real click.
            OnClickSelectServer(m_serverList[index]);

            SetPlayerNameLabel();
        }

        private void SetNameLabel()
        {
            for (int i = 0; i < m_serverNameLabelList.Count; i++)
            {
                switch (i)
                {
                    case 0:
                        m_serverNameLabelList[i].text = "Indonesia";
                        break;
                    case 1:
                        m_serverNameLabelList[i].text = "ประเทศไทย";
                        break;
                    case 2:
                        m_serverNameLabelList[i].text = "Southeast Asia";
                        break;
                }
            }
        }

        private void SetPlayerNameLabel()
        {
            for (int i = 0; i < m_playerNameLabelList.Count; i++)
            {
                // Areas are numbered from 1, so label i shows area i + 1. Only the first saved
                // account of an area appears, as "Lv.level" above the role name, and an area with
                // no accounts gets an empty label.
                List<ClientData.Account> list = Utility.CSingleton<ClientData.ClientLogin>.Singleton.GetSavedAccountListByArea(i + 1);                
                if (list.Count > 0)
                {                    
                    ClientData.Account account = list[0];
                    m_playerNameLabelList[i].text = string.Format("Lv.{0}\n{1}", account.roleLevel, account.roleName);
                }
                else
                {
                    m_playerNameLabelList[i].text = "";
                }
            }
        }

        private void OnClickSelectServer(GameObject go)
        {
            // Gives the previous choice's two labels the unselected color before the new index is
            // read. This is skipped while nothing has been selected yet.
            if(m_currentSelect != 0)
            {
                m_serverNameLabelList[m_currentSelect - 1].color = new Color(163.0f/255.0f, 211.0f / 255.0f, 254.0f / 255.0f);
                m_playerNameLabelList[m_currentSelect - 1].color = new Color(163.0f / 255.0f, 211.0f / 255.0f, 254.0f / 255.0f);
            }
            // The new index comes from the clicked button's name, and the same number then indexes
            // the labels and chooses the language below.
            int.TryParse(go.name, out m_currentSelect);
            m_serverNameLabelList[m_currentSelect - 1].color = new Color(250.0f / 255.0f, 191.0f / 255.0f, 133.0f / 255.0f);
            m_playerNameLabelList[m_currentSelect - 1].color = new Color(250.0f / 255.0f, 191.0f / 255.0f, 133.0f / 255.0f);
            // For example, clicking button "3" picks Language.id and widens the highlight to 668,
            // while buttons 1 and 2 use a width of 240.
            switch (m_currentSelect)
            {
                case 1:
                    m_currentSelectLanguage = Language.th;
                    m_selectImg.width = 240;
                    break;
                case 2:
                    m_currentSelectLanguage = Language.sg;
                    m_selectImg.width = 240;
                    break;
                case 3:
                    m_currentSelectLanguage = Language.id;
                    m_selectImg.width = 668;
                    break;
            }
            // Moves the highlight sprite onto the clicked button's local position, so the sprite
            // and the buttons need a shared parent space.
            m_selectImg.transform.localPosition = go.transform.localPosition;
            InitTipsInfo();
        }

        private void InitTipsInfo()
        {
            m_labelTitle.text = TitleStr();
            m_labelSureBtn.text = GetSureStr();
            m_labelTips.text = GetTipsStr();
        }

        /// <summary>
        /// Every listed language gets the same English title. Any other language keeps the default
        /// string.
        /// </summary>
        public string TitleStr()
        {
            var strEnd = "选择服务器";
            switch (m_currentSelectLanguage)
            {
                case Language.sg:
                    strEnd = "Choose Server";
                    break;
                case Language.th:
                    strEnd = "Choose Server";
                    break;
                case Language.id:
                    strEnd = "Choose Server";
                    break;
                default:
                    break;
            }
            return strEnd;
        }
        /// <summary>
        /// Returns the tips text for the selected language, or the default string when the language
        /// matches no case.
        /// </summary>
        public string GetTipsStr()
        {
            var strEnd = "不同服务器数据不互通";
            switch (m_currentSelectLanguage)
            {
                case Language.sg:
                    strEnd = "ข้อมูลระหว่างเซิร์ฟเวอร์ที่แตกต่างกันไม่สามารถเชื่อมต่อกันได้";
                    break;
                case Language.th:
                    strEnd = "Data dari server yang berbeda tidak dapat dioperasikan";
                    break;
                case Language.id:
                    strEnd = "Data from different servers is not interoperable";
                    break;
                default:
                    break;
            }
            return strEnd;
        }

        public string GetSureStr()
        {
            var strEnd = "确定";
            switch (m_currentSelectLanguage)
            {
                case Language.sg:
                    strEnd = "ตกลง";
                    break;
                case Language.th:
                    strEnd = "OK";
                    break;
                case Language.id:
                    strEnd = "Confirm";
                    break;
                default:
                    break;
            }
            return strEnd;
        }
        /// <summary>
        /// Picking the server that is already saved just closes the window. Any other choice first
        /// asks the player to accept a restart.
        /// </summary>
        private void OnClickConfirm(GameObject go)
        {
            if (m_oldSelect != m_currentSelect)
            {
                UIMessageMgr.ShowMessageBoxOKCancel(
                    Localization.Get("切换服务器需重启，请在退出游戏后重新打开游戏哦。"),
                    () =>
                    {
                        // Inside the OK callback the new server is saved and the "Language" key is
                        // removed. A language matching the server is written, and the YooAsset
                        // cache is cleared. Only after the clear finishes does the coroutine
                        // delete the package manifests and quit the application.
                        PlayerPrefs.SetInt("PlayerSavePackageEnum", m_currentSelect);
                        PlayerPrefs.DeleteKey("Language");
                        SetDeflautLanguage();
                        Utility.CSingleton<YooAssetMgr>.Singleton.ClearAllCache(()=> {
                            StartCoroutine(DelectVersion(()=> {
                                Debug.Log("ClearAllCache finished");
                                Application.Quit();
                            }));                         
                        });
                    });
            }
            else
            {
                Close();
            }
        }

        /// <summary>
        /// Deletes the cached manifests of four asset packages, one package per frame, then runs
        /// the callback. A null callback simply ends the coroutine.
        /// </summary>
        private System.Collections.IEnumerator DelectVersion(Action back)
        {
            string packageName = "MainPackage";
            DeletePackageVersion(packageName);
            yield return null;

            string packageNameArt = "ArtPackage";
            DeletePackageVersion(packageNameArt);
            yield return null;

            string packageNameMusic = "MusicPackage";
            DeletePackageVersion(packageNameMusic);
            yield return null;

            string packageNameMainArt = "MainArtPackage";
            DeletePackageVersion(packageNameMainArt);
            yield return null;

            if (back != null) back();
        }

        public void DeletePackageVersion(string packageName = "MainPackage")
        {
            // The package is destroyed before the folder check, so this happens even when there is
            // no manifest folder under persistentDataPath/yoo/<package>/ManifestFiles/.
            YooAssets.DestroyPackage(packageName);
            string saveFolder = System.IO.Path.Combine(
                Application.persistentDataPath,"yoo/" + packageName + "/ManifestFiles/");
            if (!System.IO.Directory.Exists(saveFolder))
            {
                Debug.LogWarning($"文件夹不存在: {saveFolder}");
                return;
            }
            try
            {
                foreach (var file in System.IO.Directory.GetFiles(saveFolder))
                {
                    // Each file and each subfolder has its own try block, so a failed delete is
                    // logged and the rest are still removed. The outer catch covers errors while
                    // listing the folder.
                    try
                    {
                        System.IO.File.Delete(file);
                        Debug.Log($"已删除文件: {file}");
                    }
                    catch (System.Exception ex)
                    {
                        Debug.LogWarning($"无法删除文件 {file}: {ex.Message}");
                    }
                }

                foreach (var subFolder in System.IO.Directory.GetDirectories(saveFolder))
                {
                    try
                    {
                        System.IO.Directory.Delete(subFolder, true);
                        Debug.Log($"已删除文件夹: {subFolder}");
                    }
                    catch (System.Exception ex)
                    {
                        Debug.LogWarning($"无法删除文件夹 {subFolder}: {ex.Message}");
                    }
                }
            }
            catch (System.Exception ex)
            {
                Debug.LogError($"清理文件夹失败 {saveFolder}: {ex.Message}");
            }
        }

        private void DelayQuitGame()
        {
            Application.Quit();
        }

        private void OnClickClose(GameObject go)
        {
            Close();
        }

        private void SetDeflautLanguage()
        {
            // A selection outside 1 to 3 leaves default(Language), the enum's zero value.
            var state = default(Language);
            switch (m_currentSelect)
            {
                case 1:
                    state = Language.th;
                    break;
                case 2:
                    state = Language.sg;
                    break;
                case 3:
                    state = Language.id;
                    break;
                default:
                    break;
            }
            // The language is stored as its enum name, and PlayerPrefs.Save writes it out before
            // the application quits.
            PlayerPrefs.SetString("Dance520_Language", state.ToString());
            PlayerPrefs.Save();
        }
    }
}
