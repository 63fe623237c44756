/*
 * Shows the reward window after role creation. It opens through UIManager with the reward list as
 * extra data, waits 2.3 seconds, merges duplicate items, and adds one cell every 0.05 seconds in
 * rows of up to six. From the third row on, the root slides up in 20-unit steps before each new
 * row. Above twelve items, the cells join a scroll view. Click handlers are attached only after
 * every cell is placed, and a static flag records that the window was closed by a click.
 */
using Common;
using Modules.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using JallaRa;

namespace Modules.UI
{
    public class UI_CreatReward : UI_AutoSortDepthWnd
    {
        [SerializeField]
        private Transform m_Root;
        [SerializeField]
        private GameObject m_Bg;
        [SerializeField]
        private int m_CellWidth = 200;
        [SerializeField] private UITexture m_rewardBg;
        [SerializeField] private UIDragScrollView m_Container;
        [SerializeField] private UIScrollView m_ScrollView;

        /// <summary>
        /// A single WaitForSeconds instance is reused for every item delay.
        /// </summary>
        private WaitForSeconds interval = new WaitForSeconds(0.05f);
        private MainImageAssetItem m_imageAsset;

        /// <summary>
        /// Static, so it is cleared on each window awake and set when the window is closed by
        /// click; other code reads it through IsClickMask.
        /// </summary>
        private static bool m_IsClickMask;
        public static bool IsClickMask { get { return m_IsClickMask; } }

        private int maxLineCount = 6;

        public static void Create(List<RewardItemElem> itemList , UIFlag preFlag=UIFlag.none)
        {
            // The item list travels as the window's extra data, and AddRewardItem casts it back to
            // List<RewardItemElem>.
            UIManager.ShowUISync(UIFlag.ui_create_role_new, UIFlag.ui_createrole_reward, preFlag, false, itemList, UIFlag.none);
        }

        protected override UIFlag UIFlag
        {
            get
            {
                return UIFlag.ui_createrole_reward;
            }
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            m_IsClickMask = false;
            InitAudio();
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            this.gameObject.transform.localScale=new Vector3(0, 1, 1);
            base.OnShowWnd(wndData);
            // The layout coroutine runs on UICoroutine.uiCoroutine, not on this window.
            UICoroutine.uiCoroutine.StartCoroutine(AddRewardItem(wndData));
        }

        IEnumerator AddRewardItem(UIWndData wndData)
        {
            yield return new WaitForSeconds(2.3f);
            PlayEffectAudio();
            List<RewardItemElem> items = (List<RewardItemElem>)wndData.ExData;
            List<RewardItemElem> itemList = new List<RewardItemElem>();
            for (int i = 0, length = items.Count; i < length; i++)
            {
                // Entries with the same item id and the same m_nMatune merge into the first one
                // found. That entry is the instance from the input list, so its count in the
                // caller's list grows too.
                RewardItemElem rw = itemList.Find(s => s.m_nItemID == items[i].m_nItemID&&s.m_nMatune==items[i].m_nMatune);
                if (rw == null)
                {
                    itemList.Add(items[i]);
                }
                else
                {
                    rw.m_nCount += items[i].m_nCount;
                }
            }
            int rewardCount = itemList.Count;
            GameObject gridObj=null;
            int groupUpY = 105;
            int itemLeftX = 210;
            int groupHeight = 200;
            if (rewardCount<=maxLineCount)
            {
                groupUpY = 0;
                // With six or fewer items the row is centred by shrinking the left offset. For 4
                // items: 210 - 2*210/5 = 126.
                itemLeftX = itemLeftX - (maxLineCount - rewardCount) * itemLeftX / 5;
            }
            // Up to twelve items fit without dragging, so the drag container is disabled.
            if (rewardCount<=12)
            {
                m_Container.enabled = false;
            }
            for (int i = 0; i < rewardCount; i++)
            {
                if (i % maxLineCount == 0)
                {
                    gridObj = new GameObject();
                    gridObj.layer = this.CachedGameObject.layer;
                    gridObj.transform.SetParent(m_Root, false);
                    // Row k sits at groupUpY - k*200; with 7–12 items the two rows sit at 105 and
                    // -95.
                    gridObj.transform.localPosition = new Vector3(0, groupUpY - (i / maxLineCount * groupHeight));
                    // From the third row on, the root rises 200 units in ten 20-unit steps, one
                    // per frame, before the row is filled. upY is a field, so it is reset to 0
                    // after each slide.
                    if (i/maxLineCount>1)
                    {
                        while (upY<groupHeight)
                        {
                            m_Root.localPosition += Vector3.up * 20;
                            upY += 20;
                            yield return null;
                        }
                        upY = 0;
                    }
                }
                if (gridObj!=null)
                {
                    GameObject go = NGUITools.AddChild(gridObj, GoodsItemCtrl.prefab);
                    go.GetComponent<GoodsItemCtrl>().ShowCreatRole(ClientData.ClientItemData.CreateItem(itemList[i].m_nItemID,
                        itemList[i].m_nCount, itemList[i].m_nMatune), m_CellWidth, GoodsItemCtrl.goodItemStyle.Default);
                    go.name = i.ToString();
                    // The column index uses the literal 6, the same value as maxLineCount.
                    go.transform.localPosition = new Vector3((i % 6) * m_CellWidth - itemLeftX, 0);
                    if (rewardCount>12)
                    {
                        
                        go.GetComponent<GoodsItemCtrl>().AddScrollView(m_ScrollView);
                    }
                    yield return interval;
                    
                }
            }
            // Attached only after the loop, so the window cannot be closed by click while items
            // are still appearing.
            UIEventListener.Get(m_Bg).onClick = OnClickBtnOK;
            UIEventListener.Get(m_Container.gameObject).onClick = OnClickBtnOK;
        }


        int upY = 0;

        private void InitAudio()
        {
            AudioManager.InitAndroidAudio("getreward");
            
        }
        private void PlayEffectAudio()
        {
            AudioManager.PlayAndroidAudio("getreward", eAudioChannel.Sound_Effect);
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
            Common.Messenger.Messenger.Broadcast("ItemRewardWndClose");
            if (m_imageAsset != null)
            {
                m_imageAsset.Destroy();
                m_imageAsset = null;
            }
        }

        private void OnClickBtnOK(GameObject go)
        {
            UIManager.HideUIWnd( UIFlag.ui_createrole_reward );
            m_IsClickMask = true;
        }

        /// <summary>
        /// Turns a reward string parsed by GameHelper into RewardItemElem entries and opens the
        /// window with UIFlag.ui_vip as the previous window.
        /// </summary>
        public static void ShowItemRewardWnd(string strRewards, UIFlag preFlag = UIFlag.none)
        {
            List<GameHelper.RewardItem> rwList = GameHelper.ParseRewards(strRewards);
            List<RewardItemElem> list = new List<RewardItemElem>();

            for (int i = 0; i < rwList.Count; i++)
            {
                GameHelper.RewardItem rw = rwList[i];
                RewardItemElem elem = new RewardItemElem();
                elem.m_nItemID = rw.ItemID;
                // The ushort cast keeps only the low 16 bits, so a count of 65536 becomes 0.
                elem.m_nCount = (ushort)rw.ItemCount;
                elem.m_nMatune = (int)rw.HoldTime;
                list.Add(elem);
            }
            Create(list, UIFlag.ui_vip);
        }

    }
}
