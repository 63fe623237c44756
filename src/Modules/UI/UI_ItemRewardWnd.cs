/*
 * Shows a window of reward items. It is opened through Create or ShowItemRewardWnd, or by
 * UIManager with a queued entry. On show, a coroutine on the shared UICoroutine waits briefly,
 * merges duplicate rewards and may open a share window. It then lays items out in rows of six,
 * adding one every 0.05 seconds, and only after that wires the close clicks. Hiding frees the
 * background image, broadcasts a close message and opens the oldest entry in the static
 * waitToShowList. Static NodeString and m_IsClickMask are shared between the show, the click and
 * the hide.
 */
using Common;
using Common.Messenger;
using ClientData;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using JallaRa;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    /// <summary>
    /// 福袋恭贺珍品
    /// </summary>
    public class UI_ItemRewardWnd : UI_AutoSortDepthWnd
    {

        #region Inpector
        [SerializeField]
        private Transform m_Root;
        [SerializeField]
        private GameObject m_Bg;
        [SerializeField]
        private GameObject m_btnFroGuide;
        [SerializeField]
        private UITexture m_rewardBg;
        [SerializeField]
        private UIDragScrollView m_Container;
        [SerializeField]
        private UIScrollView m_ScrollView;
        [SerializeField]
        private UITexture m_TexMask;
        [SerializeField]
        private GameObject m_BananTex;

        [SerializeField]
        private int m_CellWidth = 200;

        [SerializeField] private UILabel m_Node;
        
        #endregion

        private MainImageAssetItem m_imageAsset;//背景图

        private int maxLineCount = 6;
        private WaitForSeconds interval = new WaitForSeconds(0.05f);

        /// <summary>
        /// Pending window data, shown oldest first, one entry each time this window hides.
        /// </summary>
        public static List<object> waitToShowList = new List<object>();

        /// <summary>
        /// Is false from Awake until the player closes the window by clicking, and stays readable
        /// after the window hides.
        /// </summary>
        public static bool IsClickMask
        {
            get { return m_IsClickMask; }
        }

        public static void Create(List<RewardItemElem> itemList, UIFlag preFlag = UIFlag.none)
        {
            UIManager.ShowUISync(UIFlag.ui_item_reward, preFlag, itemList);
        }

        protected override UIFlag UIFlag
        {
            get { return UIFlag.ui_item_reward; }
        }

        private bool isShowingShare;

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();

            // Reset here, so IsClickMask reports only clicks made since this window was created.
            m_IsClickMask = false;

            m_imageAsset = new MainImageAssetItem("UI_BG/", "reward_lowbg");
            m_imageAsset.Load(() =>
            {
                m_rewardBg.mainTexture = m_imageAsset.TexObject;
            });

            InitAudio();
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            // RewardItemEx supplies the list, the corner badge and the note text. Any other ExData
            // must be a List<RewardItemElem>, or the cast throws.
            var exData = wndData.ExData as RewardItemEx;
            if (exData != null)
            {
                UICoroutine.uiCoroutine.StartCoroutine(AddRewardItem(exData.ListRewards,exData.cornerUp));
                NodeString = exData.node;
            }
            else
            {
                var items = (List<RewardItemElem>) wndData.ExData;
                UICoroutine.uiCoroutine.StartCoroutine(AddRewardItem(items));
            }

            PlayEffectAudio();
        }

        /// <summary>
        /// 生成Item
        /// </summary>
        private IEnumerator AddRewardItem(List<RewardItemElem> items,GameObject corner = null)
        {
            yield return new WaitForSeconds(0.3f);

            List<RewardItemElem> itemList = new List<RewardItemElem>();
            for (int i = 0; i < items.Count; i++)
            {
                // Entries with the same item ID and the same Matune are merged by adding counts
                // into the first one found, which is an object from the caller's list. For
                // example, A×2 and A×3 become a single A×5.
                var __item = itemList.Find(s => s.m_nItemID == items[i].m_nItemID && s.m_nMatune == items[i].m_nMatune);
                if (__item == null)
                {
                    itemList.Add(items[i]);
                }
                else
                {
                    __item.m_nCount += items[i].m_nCount;
                }
            }
            bool isShowCommonShare = false;
            for (int i = 0,imax = itemList.Count;i < imax;i++)
            {
                // The share window is a candidate only if at least one merged item has Matune 0
                // and a config whose Type1 is not 1.
                if (itemList[i].m_nMatune == 0)
                {
                    var item = Config_t_item.Singleton.GetConfig(itemList[i].m_nItemID);
                    if (item != null && item.f_Type1 != 1)
                    {
                        isShowCommonShare = true;
                        break;
                    }
                }
                
            }
            if (isShowCommonShare)
            {
                // Even then, it opens only when this window was opened from the wishing well or
                // the sand injection window. isShowingShare records this so that OnHideWnd can
                // close it.
                if (PreUIID == UIFlag.ui_wishingwell || PreUIID == UIFlag.ui_constellation_inject_sand)
                {
                    isShowingShare = true;
                    UI_CommonShareWnd.CreateUI(UIID, null);
                }
            }

            var rewardCount = itemList.Count;
            GameObject gridObj = null;

            var groupUpY = 105;
            var itemLeftX = 510;
            var groupHeight = 200;
            // For six items or fewer, a single row is used, and it is shifted so that it sits near
            // the centre. For example, with 3 items, itemLeftX = 510 - 3*510/5 = 204, so the items
            // sit at x -204, -4 and 196.
            if (rewardCount <= maxLineCount)
            {
                groupUpY = 0;
                itemLeftX -= (maxLineCount - rewardCount)*itemLeftX/5;
                m_rewardBg.height = 300;
                m_Node.transform.localPosition = new Vector3(0, -125, 0);
            }
            else
            {
                m_rewardBg.height = 600;
                m_Node.transform.localPosition = new Vector3(0, -200, 0);
            }
            
            TweenPosition.Begin(m_BananTex, 0.3f, new Vector3(0, 14f, 0));

            // Up to twelve items fit without dragging, so the drag component is off. Only for
            // larger counts are the items attached to the scroll view.
            if (rewardCount <= maxLineCount * 2)
            {
                m_Container.enabled= false;
            }

            for (int i = 0; i < rewardCount; i++)
            {
                if (i % maxLineCount == 0)
                {
                    gridObj = new GameObject();
                    gridObj.layer = CachedGameObject.layer;
                    gridObj.transform.SetParent(m_Root, false);
                    // A new row starts every six items, each 200 below the last. With more than
                    // six items, the first row sits at y 105 and the second at y -95.
                    gridObj.transform.localPosition = new Vector3(0, groupUpY - i / maxLineCount * groupHeight);
                    // From the third row on, the root slides up 20 per frame for 10 frames, 200 in
                    // all, before that row fills. upY counts the climb and is reset for the next
                    // row.
                    if (i /maxLineCount >1)
                    {
                        while (upY < groupHeight)
                        {
                            m_Root.localPosition += Vector3.up * 20;
                            upY += 20;
                            yield return null;
                        }
                        upY = 0;
                    }
                }
         
                if (gridObj != null)
                {
                    GameObject item = NGUITools.AddChild(gridObj, GoodsItemCtrl.prefab);
                    item.GetComponent<GoodsItemCtrl>().Show(ClientData.ClientItemData.CreateItem(itemList[i].m_nItemID, itemList[i].m_nCount, itemList[i].m_nMatune));
                    item.name = i.ToString();
                    item.transform.localPosition = new Vector3((i%6)*m_CellWidth - itemLeftX, 0, 0); //每行6个

                    // The corner badge is copied only onto the activity flower item with Matune
                    // -1, and only when a badge template was passed in.
                    if (corner != null && itemList[i].m_nItemID == CSingleton<ClientActivity>.Singleton.FlowerItemID && itemList[i].m_nMatune == -1)
                    {
                        var cor = Instantiate(corner, item.transform);
                        cor.transform.localPosition = new Vector3(36, 48, 0);
                        cor.SetActive(true);
                    }
                    

                    if (rewardCount > maxLineCount*2)
                    {
                        item.GetComponent<GoodsItemCtrl>().AddScrollView(m_ScrollView);
                    }

                    yield return interval;
                }
            }

            // Close clicks are wired only after every item is placed, so clicks during the
            // animation do nothing.
            UIEventListener.Get(m_Bg).onClick = OnClickBtnOK;
            UIEventListener.Get(m_btnFroGuide).onClick = OnClickBtnOK;
            UIEventListener.Get(m_Container.gameObject).onClick = OnClickBtnOK;
            AddNode();
        }

        /// <summary>
        /// 初始化语音
        /// </summary>
        void InitAudio()
        {
            AudioManager.InitAndroidAudio("getreward");
        }

        void AddNode()
        {
            m_Node.text = NodeString;
        }

        /// <summary>
        /// 领取界面，是一种特效
        /// </summary>
        void PlayEffectAudio()
        {
            AudioManager.PlayAndroidAudio("getreward");
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();

            Messenger.Broadcast("ItemRewardWndClose");

            //释放掉image数据
            m_TexMask.mainTexture = null;

            if (m_imageAsset != null)
            {
                m_imageAsset.Destroy();
                m_imageAsset = null;
            }
            if (isShowingShare)
            {
                UI_CommonShareWnd.HideUI();
            }
            isShowingShare = false;


            // The next queued reward is started from the shared coroutine runner, because this
            // window is closing.
            UICoroutine.uiCoroutine.StartCoroutine(ShowNextRewardIE());

            NodeString = "";
        }

        IEnumerator ShowNextRewardIE()
        {
            yield return 0.3f;
            if (waitToShowList.Count > 0)
            {
                UIManager.ShowUISync(UIFlag.ui_item_reward, waitToShowList[0]);
                // The entry is taken off the queue after it is shown. Each hide therefore moves
                // one step through the queue.
                waitToShowList.RemoveAt(0);
            }
        }

        private int upY;
        private static bool m_IsClickMask;
       
        private static string NodeString;
        void OnClickBtnOK(GameObject go)
        {
            Messenger.Broadcast("Str_CloseHatchRewardWnd");
            UIManager.HideUIWnd(UIID);

             m_IsClickMask = true;
        }

        public static void ShowItemRewardWnd(string strRewards,UIFlag preFlag = UIFlag.none)
        {
            // Parsed rewards are turned into RewardItemElem, with HoldTime carried as Matune. The
            // window is then opened with ui_vip as the previous window.
            var rewards = GameHelper.ParseRewards(strRewards);
            List<RewardItemElem> ls = new List<RewardItemElem>();
            for (int i = 0; i < rewards.Count; i++)
            {
                var r = rewards[i];
                RewardItemElem info = new RewardItemElem()
                {
                    m_nItemID = r.ItemID,
                    m_nCount = (ushort)r.ItemCount,
                    m_nMatune = (int)r.HoldTime,
                };
                ls.Add(info);
            }
            Create(ls, UIFlag.ui_vip);
        }
    }
}
