/*
 * Runs a swipeable carousel of blind-box banners with a dot per page. The first Show builds a page
 * for each config row that is active at the current server time, loading its picture and adding a
 * matching dot. A one-shot 3-second timer centers the next page. Centering runs OnCenter, which
 * lights the matching dot and starts the timer again, while dragging stops it. Clicking a page
 * recovers its config row from the object name and opens the buy window for the linked series.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Common;
using ClientData;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_BliendBox_Billboard : MonoBehaviour
    {
        [SerializeField]
        private UIScrollView scrollView;
        [SerializeField]
        private UICenterOnChild centerOnChild;

        [SerializeField]
        private GameObject root;
        [SerializeField]
        private UITexture prefabTx;
        [SerializeField]
        private UICheckBox prefabCheckBox;
        [SerializeField]
        private UICenterGrid pointGrid;
        [SerializeField]
        private UI_BlindBoxWnd m_Wnd;

        /// <summary>
        /// Owned by this component and destroyed in OnDestroy.
        /// </summary>
        private List<MainImageAssetItem> assetList = new List<MainImageAssetItem>();

        /// <summary>
        /// Order matches creation order, so an entry's index is its page number and matches
        /// pointList.
        /// </summary>
        private List<UITexture> texList = new List<UITexture>();

        private bool isShow = false;
        /// <summary>
        /// Pages are built only once. Later Show calls just reactivate the root and restart the
        /// timer.
        /// </summary>
        private bool isInit = false;

        private List<UICheckBox> pointList = new List<UICheckBox>();
        int nowIndex = 0;
        
        private void Start()
        {
            centerOnChild.onCenter = OnCenter;
            scrollView.onDragStarted += OnViewDragStarted;
        }

        public void Show()
        {
            if (!isShow)
            {
                isShow = true;
                root.SetActive(true);

                if (!isInit)
                {
                    isInit = true;
                    Item_t_blindbox_billboard[] _array = Config_t_blindbox_billboard.Singleton.Array;

                    DateTime nowTime = CSingleton<ClientPlayer>.Singleton.CurDtServerTime;
                    int activeCount = 0;
                    for (int i = 0; i < _array.Length; i++)
                    {
                        // A row with no up time is always shown, and its down time is then never
                        // checked. Otherwise it is shown when upTime <= now < downTime. For
                        // example, with up time 10:00 and down time 12:00, a banner appears at
                        // 10:00 and is gone at 12:00.
                        if (!string.IsNullOrEmpty(_array[i].f_UpTime))
                        {
                            DateTime upTime = DateTime.Parse(_array[i].f_UpTime);
                            if (nowTime < upTime)
                            {
                                continue;
                            }

                            if (!string.IsNullOrEmpty(_array[i].f_DownTime))
                            {
                                DateTime downTime = DateTime.Parse(_array[i].f_DownTime);
                                if (nowTime >= downTime)
                                {
                                    continue;
                                }
                            }
                        }

                        // activeCount counts only shown rows, so pages and dots stay numbered
                        // 0..n-1 even when config rows are skipped.
                        GameObject go = NGUITools.AddChild(centerOnChild.gameObject, prefabTx.cachedGameObject);
                        go.SetActive(true);
                        // Name is displayed index followed by config index, e.g. "02" for the
                        // first shown banner from row 2. The displayed index is the banner's place
                        // in texList, and the config index is the rest of the name after it.
                        go.name = activeCount.ToString() + i.ToString();
                        var assetItem = new MainImageAssetItem("MallRecommedTx", _array[i].f_AdvertisingPicture, true, false);
                        assetList.Add(assetItem);
                        UITexture tx = go.GetComponent<UITexture>();
                        assetItem.Load(() =>
                        {
                            tx.mainTexture = assetItem.TexObject;
                        });
                        texList.Add(tx);
                        UIEventListener.Get(go).onClick = OnClickTextureJump;

                        // One dot per page, created in the same pass so the dots line up with
                        // texList.
                        go = NGUITools.AddChild(pointGrid.cachedGameObject, prefabCheckBox.gameObject);
                        go.SetActive(true);
                        activeCount += 1;
                    }
                    centerOnChild.GetComponent<UIGrid>().Reposition();
                    pointGrid.Reposition();
                    // The dot grid is disabled after one layout pass so later changes do not move
                    // the dots.
                    pointGrid.enabled = false;

                    Transform trans = pointGrid.transform;
                    // Only active children become dots. The child at index 0 starts checked and
                    // every other child starts unchecked.
                    for (int j = 0, len = trans.childCount; j < len; j++)
                    {
                        Transform child = trans.GetChild(j);
                        if (child && child.gameObject.activeSelf)
                        {
                            UICheckBox checkBox = child.GetComponent<UICheckBox>();
                            pointList.Add(checkBox);
                            if(j == 0)
                            {
                                checkBox.startsActive = true;
                            }
                            else
                            {
                                checkBox.startsActive = false;
                            }
                        }
                    }
                }
                //开始轮播
                BeginTimer();
            }
        }

        public void Hide()
        {
            if (isShow)
            {
                isShow = false;
                root.SetActive(false);
                //停止轮播
                StopTimer();
            }
        }

        /// <summary>
        /// An object not found in texList resets nowIndex to 0 and does not restart the timer.
        /// </summary>
        private void OnCenter(GameObject go)
        {
            nowIndex = 0;
            // The banner's place in texList is the displayed page, used to light the matching dot
            // and restart the 3-second rotation.
            int page = texList.IndexOf(go.GetComponent<UITexture>());
            if (page >= 0)
            {
                nowIndex = page;
                if (nowIndex < pointList.Count)
                {
                    pointList[nowIndex].Set(true, false);
                }
                BeginTimer();
            }
        }

        private void OnDestroy()
        {
            for (int i = 0; i < assetList.Count; i++)
            {
                assetList[i].Destroy();
            }
            assetList.Clear();

            StopTimer();
        }

        /// <summary>
        /// At most one pending auto-advance. BeginTimer removes any old timer before adding a new
        /// one.
        /// </summary>
        private Timer autoTimer;

        private void StopTimer()
        {
            if (null != autoTimer)
            {
                TimerManager.Remove(autoTimer);
                autoTimer = null;
            }
        }

        private void BeginTimer()
        {
            StopTimer();
            autoTimer = TimerManager.AddTimerReturn(3, OnAutoChangeTexture);
        }

        private void OnAutoChangeTexture()
        {
            // The timer has fired, so the reference is dropped. The next timer comes from OnCenter
            // once the new page is centered.
            autoTimer = null;
            int changeIndex = nowIndex + 1;

            if (texList.Count == 0)
            {
                return;
            }

            // Wraps to the first page. For example, with 4 banners and nowIndex 3, changeIndex
            // becomes 4, which equals Count, so it becomes 0.
            if (changeIndex == texList.Count)
            {
                changeIndex = 0;
            }
            
            centerOnChild.CenterOn(texList[changeIndex].cachedTransform);
        }

        /// <summary>
        /// Rotation resumes only when a page is centered again through OnCenter.
        /// </summary>
        private void OnViewDragStarted()
        {
            StopTimer();
        }

        private void OnClickTextureJump(GameObject go)
        {
            int index = 0;
            // The name after the displayed page's digits is the config row used for the jump.
            int page = texList.IndexOf(go.GetComponent<UITexture>());
            // For example, the object named "112" is at page 1; dropping one character leaves
            // "12", which is config row 12.
            if (page >= 0 && int.TryParse(go.name.Substring(page.ToString().Length), out index))
            {
                FunJump(index);
            }
        }

        /// <summary>
        /// An out-of-range index or an f_Link of 0 does nothing. Otherwise f_Link is the series id,
        /// and that series' gender byte is cast to Sex_Type for the buy window.
        /// </summary>
        private void FunJump(int index)
        {
            if (index >= 0 && index < Config_t_blindbox_billboard.Singleton.Array.Length)
            {
                Item_t_blindbox_billboard item = Config_t_blindbox_billboard.Singleton.Array[index];
                if (item.f_Link != 0)
                {
                    var m_BliendBuyExtend = new BliendBuyExtend();
                    m_BliendBuyExtend.m_SeriesID = item.f_Link;
                    Item_t_blindbox_series _series = Config_t_blindbox_series.Singleton.GetConfig(item.f_Link);
                    m_BliendBuyExtend.m_Sex = (Sex_Type)_series.f_Gender;
                    UI_BlindBoxBuyWnd.Create(m_BliendBuyExtend);
                }
            }
        }
    }
}
