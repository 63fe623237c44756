/*
 * Shows the player's baby travel photos six to a page, fetching each page from ClientBaby and
 * filling the fixed item slots from the response. Opening the window loads three background
 * textures, reads the photo ids remembered from the last visit to page one, and requests page one.
 * OnGetAlbumSuc then sets the page count, the current page and the arrow buttons, and marks
 * first-page photos not seen before as new. Clicking a photo opens a share panel that can capture
 * and share the screen or delete the photo, and a delete reloads the current page. Hiding the
 * window releases the textures and clears the slots.
 */
using UnityEngine;
using Common;
using ClientData;
using JallaRa;
using JallaRa.Network.Utility;
using Analysis;
using System.Collections.Generic;
using Common.Messenger;

namespace Modules.UI
{
    public class UI_BabyAlbumWnd : UIWndBase
    {
        [SerializeField]
        private GameObject m_backBtn;

        [SerializeField]
        private UITexture m_bg;

        [SerializeField]
        private UI_Baby_AlbumItem[] m_uiItemArray;

        /// <summary>
        /// Photos per page; it is also the page size sent to GetAlbum and the number of PlayerPrefs
        /// keys used to remember first-page ids.
        /// </summary>
        private static byte m_perPageCount=6;

        [SerializeField]
        private GameObject m_nextBtn;
        [SerializeField]
        private GameObject m_preBtn;
        [SerializeField]
        private UILabel m_pageLabel;

        /// <summary>
        /// Photo ids from page one that count as already seen: filled from PlayerPrefs on show, and
        /// grown when a first-page photo is clicked.
        /// </summary>
        private List<int> m_oldPhotoIdList = new List<int>();

        [SerializeField]
        private GameObject m_noHint;

        //分享面板
        [SerializeField]
        private GameObject m_sharePanel;
        [SerializeField]
        private UITexture m_shareBg;
        [SerializeField]
        private UITexture m_shareLogo;
        [SerializeField]
        private UISprite m_shareBorder;
        [SerializeField]
        private UISprite m_shareLevel;
        [SerializeField]
        private UITexture m_sharePhoto;
        [SerializeField]
        private UITexture m_shareBaby;
        [SerializeField]
        private UI_CurrencyItem[] m_currencyItems;
        [SerializeField]
        private GameObject m_shareTip;
        [SerializeField]
        private GameObject m_shareBtn;

        [SerializeField]
        private GameObject m_deleteBtn;

        [SerializeField]
        private UI_Baby_ShareCamera m_camera;

        private MainImageAssetItem m_bgAssetImage;
        private MainImageAssetItem m_shareAssetImage;
        private MainImageAssetItem m_logoAssetImage;
        
        //页面信息
        private uint m_curPage;
        private uint m_maxPhotoCount;
        private uint m_allPage;

        /// <summary>
        /// Id of the photo whose share panel was last opened; the delete button sends it.
        /// </summary>
        private uint m_selectId;

        public static void Create()
        {
            UIManager.ShowUISync(UIFlag.ui_baby_house, UIFlag.ui_baby_album, UIFlag.none, false, null);
        }
        

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_baby_album;
        }

        public override void InitWndOnStart()
        {
            base.InitWndOnStart();

            UIEventListener.Get(m_sharePanel).onClick = HideSharePanel;
            UIEventListener.Get(m_nextBtn).onClick = NextPage;
            UIEventListener.Get(m_preBtn).onClick = PrePage;
            UIEventListener.Get(m_backBtn).onClick = go => Close();
            // Delete acts on m_selectId, so it only names a photo after one has been clicked.
            UIEventListener.Get(m_deleteBtn).onClick = go => CSingleton<ClientBaby>.Singleton.DeletePhoto(m_selectId, OnDeletePhoto);
            UIEventListener.Get(m_shareBtn).onClick = go =>
            {
                //截屏
                m_shareBtn.SetActive(false);
                // The buttons and reward tip are hidden before the capture so they do not appear
                // in the shared picture, and restored in the capture callback; the tip comes back
                // only while today's first share is still unclaimed.
                m_deleteBtn.SetActive(false);
                m_shareTip.SetActive(false);

                // The captured rectangle starts at the screen origin and is 100 pixels narrower
                // and 60 pixels shorter than the screen.
                StartCoroutine(m_camera.CaptureCamera(new Rect(0, 0, Screen.width - 100, Screen.height - 60), () =>
                {
                    m_shareBtn.SetActive(true);
                    m_deleteBtn.SetActive(true);
                    if(CSingleton<ClientBaby>.Singleton.isFirstShareToday)
                    {
                        m_shareTip.SetActive(true);
                    }
                    // Hands the share SDK the BabyShare.png path under persistentDataPath with a
                    // null callback, so SharedSuceess runs as soon as this call returns, with no
                    // share result passed back.
                    DraritoSDKManager.Singleton.share(GameConfig.ShareType.Real, Application.persistentDataPath + "/BabyShare.png", null);

                    Analysis.AnalysisManager.TrackCommonEvent(Analysis.AnalysisEventType.LEVEL_UP);

                    SharedSuceess();
                }));
            };

            // Keeps the top-left currency anchor clear of the left screen inset.
            SafeArea.AddComponent(transform.Find("UI_CommonCurrency/Panel_15/Anchor_TL"), ESafeArea.Left);
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            for (int i = 0; i < m_uiItemArray.Length; i ++ )
            {
                // The click callback is set again on every show.
                m_uiItemArray[i].photoClickCallback = OnPhotoClickCallback;
            }

            m_bgAssetImage = new MainImageAssetItem("Baby/", "albumBg", false, false);
            m_bgAssetImage.Load(() =>
            {
                m_bg.mainTexture = m_bgAssetImage.TexObject;
            });

            m_shareAssetImage = new MainImageAssetItem("Baby/", "shareBg", false, false);
            m_shareAssetImage.Load(() =>
            {
                m_shareBg.mainTexture = m_shareAssetImage.TexObject;
            });

            m_logoAssetImage = new MainImageAssetItem("Baby/", "LOGO", false, false);
            m_logoAssetImage.Load(() =>
            {
                m_shareLogo.mainTexture = m_logoAssetImage.TexObject;
            });

            // Album capacity comes from the first row of the baby constant table and is used only
            // as the denominator of the capacity label.
            m_maxPhotoCount = Config_t_baby_constant.Singleton.Array[0].f_AlbumCapacity;
            
            m_oldPhotoIdList.Clear();
            for (int i = 0; i < m_perPageCount; i ++)
            {
                // Reads the ids saved under babyAblum_0 to babyAblum_5 on the last page-one visit;
                // a missing key reads as 0.
                m_oldPhotoIdList.Add(PlayerPrefs.GetInt("babyAblum_" + i.ToString(), 0));
            }

            // Clears the new-photo flag as soon as the album is opened.
            CSingleton<ClientBaby>.Singleton.isHasNewPhoto = false;
            GetPhotoMsg(1);
        }

        private void OnGetAlbumSuc(GameMsg_S2C_BabyTravelPhotoRes res)
        {
            UIMessageMgr.ShowMsgWait(false);

            if (res.count > 0)
            {
                // Rounds up: 13 photos give (12 / 6) + 1 = 3 pages, 12 give (11 / 6) + 1 = 2.
                m_allPage = (uint)((res.count - 1) / m_perPageCount + 1);
                m_pageLabel.text = string.Format(Localization.Get("相册容量：{0}/{1}"), res.count, m_maxPhotoCount);
                m_pageLabel.cachedGameObject.SetActive(true);
            }
            else
            {
                // An empty album still counts as one page, so both arrows end up hidden.
                m_allPage = 1;
                m_noHint.SetActive(true);
                m_pageLabel.cachedGameObject.SetActive(false);
            }
            // The response page is zero-based; adding 1 gives the number UpdatePreAndNextBtn
            // expects. This must run before the loop, because the loop and isNewPhoto test
            // m_curPage.
            UpdatePreAndNextBtn((uint)(res.page + 1));
            
            // Slots are indexed by position in the response, so the response must hold no more
            // photos than m_uiItemArray has slots.
            for (int i = 0; i < res.photoList.Count; i ++) 
            {
                m_uiItemArray[i].Init(res.photoList[i], isNewPhoto(res.photoList[i].photoId));

                if (m_curPage == 1)
                {
                    // Overwrites the remembered ids with this visit's page one, so on the next
                    // opening these photos no longer count as new; m_oldPhotoIdList keeps the
                    // values loaded on show.
                    PlayerPrefs.SetInt("babyAblum_" + i.ToString(), (int)res.photoList[i].photoId);
                }
            }
        }

        /// <summary>
        /// Only page-one photos can be new: a photo is new when its id is absent from
        /// m_oldPhotoIdList, and every photo on later pages returns false.
        /// </summary>
        private bool isNewPhoto(uint photoId)
        {
            if (m_curPage == 1)
            {
                foreach (var item in m_oldPhotoIdList)
                {
                    if (item == photoId)
                    {
                        return false;
                    }
                }
                return true;
            }
            return false;
        }

        private void AddOldPhoto(int id)
        {
            m_oldPhotoIdList.Add(id);
        }

        /// <summary>
        /// Fills the share panel from the clicked slot. When today's first share is unclaimed, the
        /// reward from facebook config 1 is shown in m_currencyItems, which must have a slot per
        /// reward. Quality 2 picks the SSR art, 1 the SR art, any other value R. The baby image
        /// keeps the slot's scale while its x and y offsets are multiplied by 1.71.
        /// </summary>
        private void OnPhotoClickCallback(UI_Baby_AlbumItem uiItem)
        {
            m_selectId = uiItem.photoId;
            if (CSingleton<ClientBaby>.Singleton.isFirstShareToday)
            {
                m_shareTip.SetActive(true);
                var itemList = GameHelper.ParseRewards(Config_t_facebook.Singleton.GetConfig(1).f_RewardID);
                for (int i = 0; i < itemList.Count; i ++)
                {
                    m_currencyItems[i].Show(itemList[i]);
                }
            }
            else
            {
                m_shareTip.SetActive(false);
            }

            if(uiItem.config.f_Quality == 2)
            {
                m_shareLevel.spriteName = "SSR";
                m_shareBorder.spriteName = "SSR_border";
            }
            else if(uiItem.config.f_Quality == 1)
            {
                m_shareLevel.spriteName = "SR";
                m_shareBorder.spriteName = "SR_border";
            }
            else
            {
                m_shareLevel.spriteName = "R";
                m_shareBorder.spriteName = "R_border";
            }

            m_sharePanel.SetActive(true);
            m_sharePhoto.mainTexture = uiItem.photoImage;
            m_shareBaby.mainTexture = uiItem.babyImage;
            m_shareBaby.transform.localScale = new Vector3(uiItem.scale, uiItem.scale);
            m_shareBaby.transform.localPosition = new Vector3(uiItem.x * 1.71f , uiItem.y * 1.71f);

            // On page one a clicked photo joins m_oldPhotoIdList, so it stops counting as new if
            // page one is refilled during this visit.
            if (m_curPage == 1)
            {
                AddOldPhoto((int)m_selectId);
            }
        }
        
        /// <summary>
        /// The photo and baby textures belong to the clicked slot, so they are only unset here, not
        /// destroyed.
        /// </summary>
        private void HideSharePanel(GameObject go)
        {
            m_sharePanel.SetActive(false);
            m_sharePhoto.mainTexture = null;
            m_shareBaby.mainTexture = null;
        }

        /// <summary>
        /// Always shows the success tip and closes the panel; the reward request goes out only when
        /// today's first share is unclaimed, and the reward list it returns opens the item reward
        /// window.
        /// </summary>
        private void SharedSuceess()
        {
            UIMessageMgr.ShowMessageTips(Localization.Get("分享成功"));
            if (CSingleton<ClientBaby>.Singleton.isFirstShareToday)
            {
                CSingleton<ClientBaby>.Singleton.SharePhoto(list =>
                {
                    UIManager.ShowUISync(UIFlag.ui_item_reward, list);
                });
            }
            HideSharePanel(null);
        }
        
        private void NextPage(GameObject go)
        {
            GetPhotoMsg(m_curPage + 1);
        }

        private void PrePage(GameObject go)
        {
            GetPhotoMsg(m_curPage - 1);
        }

        /// <summary>
        /// Converts the one-based page to the zero-based index GetAlbum takes: asking for page 3
        /// sends 2. Slots are cleared first so a shorter page leaves no stale photos.
        /// </summary>
        private void GetPhotoMsg(uint page)
        {
            CleanPhoto();
            CSingleton<ClientBaby>.Singleton.GetAlbum(page - 1, m_perPageCount, OnGetAlbumSuc);
        }

        /// <summary>
        /// Clamps the page into 1..m_allPage and shows only the arrows that lead somewhere: with 3
        /// pages, page 1 shows only next, 2 shows both, and 3 shows only previous; with one page
        /// both are hidden.
        /// </summary>
        private void UpdatePreAndNextBtn(uint page)
        {
            if(m_allPage == 1)
            {
                m_curPage = 1;
                m_preBtn.SetActive(false);
                m_nextBtn.SetActive(false);
                return;
            }

            if(page <= 1)
            {
                m_curPage = 1;
                m_preBtn.SetActive(false);
                m_nextBtn.SetActive(true);
                return;
            }

            if(page >= m_allPage)
            {
                m_curPage = m_allPage;
                m_preBtn.SetActive(true);
                m_nextBtn.SetActive(false);
                return;
            }

            m_curPage = page;
            m_preBtn.SetActive(true);
            m_nextBtn.SetActive(true);
        }

        /// <summary>
        /// Code 0 means success: the panel closes and the same page is fetched again, and
        /// UpdatePreAndNextBtn clamps m_curPage if the page count shrank. Any other code is shown
        /// as a raw number.
        /// </summary>
        private void OnDeletePhoto(GameMsg_S2C_DeleteBabyTravelPhotoRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.code == 0)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("照片删除成功"));
                HideSharePanel(null);
                GetPhotoMsg(m_curPage);
                return;
            }
            UIMessageMgr.ShowMessageTips(res.code.ToString());
        }

        private void CleanPhoto()
        {
            for (int i = 0; i < m_uiItemArray.Length; i ++)
            {
                m_uiItemArray[i].Clean();
                m_uiItemArray[i].gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Each loaded texture asset is destroyed and its texture unset, then the slots are
        /// cleared; because the fields are nulled, a second hide skips the asset steps.
        /// </summary>
        public override void OnHideWnd()
        {
            base.OnHideWnd();

            if (m_bgAssetImage != null)
            {
                m_bgAssetImage.Destroy();
                m_bgAssetImage = null;

                m_bg.mainTexture = null;
            }

            if (m_shareAssetImage != null)
            {
                m_shareAssetImage.Destroy();
                m_shareAssetImage = null;

                m_shareBg.mainTexture = null;
            }

            if (m_logoAssetImage != null)
            {
                m_logoAssetImage.Destroy();
                m_logoAssetImage = null;

                m_shareLogo.mainTexture = null;
            }
            
            CleanPhoto();
        }
    }
}
