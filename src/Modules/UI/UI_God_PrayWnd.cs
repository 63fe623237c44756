/*
 * Item controllers for the god prayer and sacrifice screens: currency and member-head widgets, a
 * reward preview row, a sacrifice button and a stage rank row. SacrificeItemCtrl holds the most
 * state. Clicks and long presses add items to a pending count, the count is sent through
 * UI_SacrificeWnd.SendMsgAddGodExp, and SacrificeRes clears it when the result arrives. While
 * counting, it previews the god's experience and level through the window's OnRefreshBossExp. The
 * head and rank widgets read member data from ClientDanceRegiment and load photos asynchronously,
 * setting textures in callbacks.
 */
using System.Collections.Generic;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;
using Common.Messenger;
using ClientData;
using Common;
using GameHelper = JallaRa.GameHelper; using static JallaRa.GameHelper;

namespace Modules.UI
{
    public class GodPrayMoneyCtrl : MonoBehaviour
    {
        [SerializeField] private UISprite moneySpr;
        [SerializeField] private UILabel moneyCountLbl;

        private GameObject obj;
        /// <summary>
        /// Caches gameObject on first access; the other controllers here use the same pattern.
        /// </summary>
        public GameObject cachedGameObject
        {
            get
            {
                if (null == obj)
                {
                    obj = this.gameObject;
                }

                return obj;
            }
        }

        public void Show(GodPrayMoneyExtend data)
        {
            // Null data returns without changing visibility, leaving any previous amount on
            // screen.
            if (null == data) return;
            moneySpr.spriteName = CommonClass.GetCurrencySpriteName(data.currencyType);
            moneyCountLbl.text = data.count.ToString();
            NGUITools.SetActive(cachedGameObject, true);
        }
    }


    public class PrayPlayerHead : MonoBehaviour
    {
        [SerializeField] private UITexture iconTex;
        private GameObject obj;

        public GameObject cachedGameObject
        {
            get
            {
                if (null == obj)
                {
                    obj = this.gameObject;
                }

                return obj;
            }
        }

        public void ShowInfo(uint roleId)
        {
            // Only a member of the current dance group is shown; an unknown roleId leaves the
            // head's texture and visibility as they were.
            var memberData = CSingleton<ClientDanceRegiment>.Singleton.CurrDanceGroupInfo.GetMember(roleId);
            if (null != memberData)
            {
                // The photo loads with the local player's server ID and the member's sex; the
                // texture is set in the callback once loading completes.
                PhotoLoadHelp.instance.LoadPhotoHeadItem(CSingleton<ClientPlayer>.Singleton.RoleInfo.SereverID,
                memberData.m_nRoleID,
                (Sex_Type)memberData.m_nSex,
                (PhotoItem _data) =>
                {
                    iconTex.mainTexture = _data.texture;
                });

                NGUITools.SetActive(cachedGameObject, true);
            }
        }

        public void Hide() => NGUITools.SetActive(cachedGameObject, false);
    }


    /// <summary>
    /// Data for one reward preview row: a title and the rewards listed under it.
    /// </summary>
    public class GodPrayRewardPreviewItemExtend
    {
        public List<RewardItem> rewardList = new();
        public string title = "";
    }


    public class PrayRewardPreviewItem : MonoBehaviour
    {
        [SerializeField] private UILabel titleLbl;
        [SerializeField] private UIGrid grid;

        private List<RewardItem> goodsDataList = new();
        private List<GoodsItemCtrl> goodsList = new();

        public void Show(GodPrayRewardPreviewItemExtend extend, UIScrollView view)
        {
            if (null == extend) return;
            titleLbl.text = extend.title;
            goodsDataList.Clear();
            // The row keeps a reference to the extend's list, not a copy.
            goodsDataList = extend.rewardList;
            // Only the shortfall between reward count and existing grid children is created; each
            // new cell is scaled to 0.83 and registered with the given scroll view.
            int diff = goodsDataList.Count - grid.transform.childCount;
            if (diff > 0)
            {
                for (int i = 0; i < diff; ++i)
                {
                    var item = GoodsItemCtrl.Create(grid.gameObject);
                    item.SetScale(0.83f);
                    item.AddScrollView(view);
                    goodsList.Add(item);
                }

                grid.Reposition();
                for (int i = 0, iMax = goodsDataList.Count; i < iMax; ++i)
                {
                    goodsList[i].Show(goodsDataList[i], false, false, true);
                }
            }
            
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            // Hides the tracked goods cells and empties the tracking list.
            for (int i = 0, iMax = goodsList.Count; i < iMax; ++i)
            {
                goodsList[i].Hide();
            }

            goodsList.Clear();
        }
    }


    //祭品 ItemCtrl
    public class SacrificeItemCtrl : MonoBehaviour
    {
        [SerializeField] private GameObject tipsBtn;
        [SerializeField] private GameObject sacriBtn;
        [SerializeField] private UILabel nameLbl; //名字
        [SerializeField] private UILabel countLbl; //数量
        [SerializeField] private UILabel expLbl; //添加的经验
        [SerializeField] private ePearlType pearlType;

        /// <summary>
        /// Item id chosen from pearlType in ShowInfo; used for stock lookups, tips and the send.
        /// </summary>
        private uint currItemId;
        /// <summary>
        /// True while the button is held; Update only counts while this is set.
        /// </summary>
        private bool isBeginSacrifice;
        /// <summary>
        /// False while held and true after release; a click is honored only when it is true.
        /// </summary>
        private bool isOnClick;
        /// <summary>
        /// Items counted but not yet confirmed. Update forces a release once it passes 250, which
        /// keeps it within the byte range.
        /// </summary>
        private byte sacrificeCount;
        private float pressTime;
        /// <summary>
        /// Interval before the next long-press increment; it halves after each increment.
        /// </summary>
        private float timeOfAdd = 0.8f;
        private UISprite btnSpr;
        private uint perItemAddExp; //单个物品添加的经验值
        private uint addExp; //祭品添加的总经验值
        private bool isSending; //正在提交祭品中，提交结束后即可接收服务器返回的数据
        private uint itemTotalCount; //物品总数量,根据这个数字判断祭品可以添加还是不可以
        private UI_SacrificeWnd currWnd;
        private bool isRefreshCount; //祭品后是否做完操作

        private void Start()
        {
            UIEventListener.Get(sacriBtn).onClick = OnClickBtn;
            UIEventListener.Get(sacriBtn).onPress = OnPressBtn;
            UIEventListener.Get(tipsBtn).onClick = OnClickTipBtn;
        }

        private void Update()
        {
            if (isBeginSacrifice)
            {
                if (sacrificeCount > 250)
                {
                    //使用250计数会做保险，强制验证，清空计数，循环加经验保证数值验证和取逻辑的可控

                    OnPressBtn(null, false);
                }

                // Hold acceleration: increments come after 0.8, 0.4, 0.2, 0.1, 0.05 and 0.025
                // seconds, then every 0.02 seconds, because the halved interval is floored at
                // 0.02.
                pressTime += Time.deltaTime;
                if (pressTime >= timeOfAdd)
                {
                    timeOfAdd *= 0.5f;
                    pressTime = 0;
                    SacrificeOneTime();
                    if (timeOfAdd < 0.02f)
                    {
                        timeOfAdd = 0.02f;
                    }
                }
            }
        }

        private void OnClickTipBtn(GameObject go)
        {
            ClientItemData data = ClientItemData.CreateItem(currItemId, itemTotalCount);
            UIManager.ShowUISync(UIFlag.ui_item_info, UIFlag.none, data, UIFlag.none);
        }

        private void OnClickBtn(GameObject go)
        {
            // Ignored while the button is held or while a send is awaiting its result.
            if (!isOnClick || isSending) return;
            if (null != currWnd)
            {
                // A click sacrifices a single item. The count restarts at 0, and SacrificeOneTime
                // raises it to 1 only if stock remains and no send is pending; with no stock,
                // nothing is sent.
                sacrificeCount = 0;
                SacrificeOneTime();
                if (sacrificeCount > 0)
                {
                    currWnd.SendMsgAddGodExp(currItemId, sacrificeCount);
                }
            }
        }

        //make后瞬间发送到服务器，并等待服务器返回物品正确值
        private void OnPressBtn(GameObject go, bool isPress)
        {
            isBeginSacrifice = isPress;
            //长按 计数计算
            if (isPress)
            {
                //长按开始,开始做加速运算

                timeOfAdd = 0.8f;
                pressTime = 0;
                // During a pending send the count is left as is, because SacrificeRes reports
                // sacrificeCount × perItemAddExp when the result arrives.
                if (!isSending)
                {
                    sacrificeCount = 0;
                }
                isOnClick = false;
            }
            else
            {
                isOnClick = true;
                // Release sends the accumulated count once and sets isSending until SacrificeRes
                // clears it; for example, 12 items at 50 each record an addExp of 600.
                if (sacrificeCount > 0 && !isSending)
                {
                    isSending = true;
                    currWnd.SendMsgAddGodExp(currItemId, sacrificeCount);
                    addExp = sacrificeCount * perItemAddExp;
                }
            }
        }

        //供祭加1
        private void SacrificeOneTime()
        {
            // Marks that a sacrifice started; SacrificeRes acts only when this is set.
            if (!isRefreshCount)
            {
                isRefreshCount = true;
            }

            if (isSending)
            {
                //强验证
                return;
            }

            if (itemTotalCount <= 0)
            {
                //比如仅剩2个物品，却make出了3，因此在这验证一遍，确保发出的为正确数据
                return;
            }

            // The count rises before RefresnCount recomputes remaining stock and the exp preview.
            sacrificeCount++;

            RefresnCount();
        }

        public void ShowInfo(UI_SacrificeWnd wnd)
        {
            btnSpr = sacriBtn.GetComponent<UISprite>();
            currWnd = wnd;
            // The serialized pearl type picks the item id; any other type leaves currItemId as it
            // was.
            if (pearlType == ePearlType.Black)
            {
                currItemId = 107;
            }
            else if (pearlType == ePearlType.White)
            {
                currItemId = 106;
            }
            else if (pearlType == ePearlType.Yellow)
            {
                currItemId = 108;
            }
            var itemCfg = Config_t_item.Singleton.GetConfig(currItemId);
            if (null != itemCfg)
            {
                nameLbl.text = itemCfg.f_Name;
                expLbl.text = string.Format(Localization.Get("GuardianExpVal"), itemCfg.f_Assignment);
                // Experience per item comes from the item config's f_Assignment and stays
                // unchanged if the config is missing.
                perItemAddExp = itemCfg.f_Assignment;
            }

            // Showing starts a fresh session: no pending count, clicks allowed, no send in flight.
            sacrificeCount = 0;
            addExp = 0;
            isOnClick = true;
            isSending = false;
            isRefreshCount = false;
            itemTotalCount = CSingleton<ClientItem>.Singleton.GetItemAllCount(currItemId);
            // With false, this updates only the count label and button tint, without previewing
            // god exp.
            RefresnCount(false);
        }

        private void RefresnCount(bool isRefresh = true)
        {
            // Remaining stock is the owned count minus the pending count; for example, 10 owned
            // with 3 pending shows x7.
            itemTotalCount = CSingleton<ClientItem>.Singleton.GetItemAllCount(currItemId) - sacrificeCount;
            if (itemTotalCount < 0) itemTotalCount = 0;
            countLbl.text = string.Format("x{0}", itemTotalCount);
            if (null != btnSpr)
            {
                // The button tints black when no stock remains.
                btnSpr.color = itemTotalCount > 0 ? Color.white : Color.black;
            }

            if (isRefresh)
            {
                if (null != currWnd)
                {
                    uint godId = CSingleton<ClientDanceRegiment>.Singleton.CurrDanceGroupInfo.BaseInfo.m_nGodId;
                    // The preview is current god exp plus the pending items' exp, for example 1000
                    // + 3 × 50 = 1150. It is converted to a level, capped at the god's f_LevelCap,
                    // and passed to the window.
                    uint currGodExp = CSingleton<ClientDanceRegiment>.Singleton.CurrDanceGroupInfo.BaseInfo.m_nGodExp +
                                      sacrificeCount * perItemAddExp;
                    ushort lv = Config_t_god_level.Singleton.GetLevelByExp(currGodExp);
                    if (lv > (ushort)Config_t_god.Singleton.GetConfig(godId).f_LevelCap)
                    {
                        lv = (ushort)Config_t_god.Singleton.GetConfig(godId).f_LevelCap;
                    }

                    currWnd.OnRefreshBossExp(godId, currGodExp, lv);
                }
            }
        }

        public void OnMallBuyResCallback()
        {
            //点击购买祭品后
            itemTotalCount = CSingleton<ClientItem>.Singleton.GetItemAllCount(currItemId);
            countLbl.text = string.Format("x{0}", itemTotalCount);
        }

        private bool IsEnoughResource()
        {
            return (itemTotalCount - sacrificeCount) != 0;
        }

        //祭品成功处理
        public void SacrificeRes()
        {
            // Acts only if SacrificeOneTime ran since the last show or result. It re-reads stock,
            // shows the gained exp as a tip, clears the pending count and send flag, then redraws
            // with a preview.
            if (isRefreshCount)
            {
                isRefreshCount = false;
                itemTotalCount = CSingleton<ClientItem>.Singleton.GetItemAllCount(currItemId);
                UIMessageMgr.ShowMessageTipsById(string.Format(Localization.Get("GuardianExpVal"), sacrificeCount * perItemAddExp));
                addExp = 0;
                sacrificeCount = 0;
                isSending = false;
                isOnClick = true;
                RefresnCount();
            }
        }
    }

    /// <summary>
    /// One row of the sacrifice ranking: member head, optional VIP badge, name, rank and value.
    /// </summary>
    public class StageRankItemCtrl : MonoBehaviour
    {
        [SerializeField] private UITexture iconTex;
        [SerializeField] private UITexture vipTex;
        [SerializeField] private UILabel rankLbl;
        [SerializeField] private UILabel levelLbl;
        [SerializeField] private UILabel nameLbl;
        [SerializeField] private UILabel valLbl;
        MainImageAssetItem vipAssetItem = null;

        private GameObject obj;

        public GameObject cachedGameObject
        {
            get
            {
                if (null == obj)
                {
                    obj = this.gameObject;
                }

                return obj;
            }
        }

        public void ShowInfo(SacrificeRankInfo info)
        {
            if (null == info) return;
            var memberInfo = CSingleton<ClientDanceRegiment>.Singleton.CurrDanceGroupInfo.GetMember(info.m_nRoleId);
            // A rank entry whose role is not in the current group member list is skipped.
            if (null == memberInfo) return;
            PhotoLoadHelp.instance.LoadPhotoHeadItem(CSingleton<ClientPlayer>.Singleton.RoleInfo.SereverID,
                  memberInfo.m_nRoleID,
                  (Sex_Type)memberInfo.m_nSex,
                  (PhotoItem _data) =>
                  {
                      iconTex.mainTexture = _data.texture;
                  });


            // The badge shows for members with VIP level above 0 who have not hidden it; the name
            // then sits at x 212 beside it, otherwise at x 170.
            if (memberInfo.m_nVipLev>0 && !memberInfo.m_bHideVIP) //显示Vip
            {
                // The badge asset is made anew for each show, as the rank's member may change.
                if (vipAssetItem != null)
                    vipAssetItem.Destroy();
                // The VIP level number is used as the image name inside VIPIcon/TopVip/.
                vipAssetItem = new MainImageAssetItem("VIPIcon/TopVip/",memberInfo.m_nVipLev.ToString(), true, false);
                vipAssetItem.Load(() =>
                {
                    vipTex.mainTexture = vipAssetItem.TexObject;
                });

                nameLbl.cachedTransform.localPosition = new Vector3(212, 9, 0);
            }
            else
            {
                //不显示
                nameLbl.cachedTransform.localPosition = new Vector3(170, 9, 0);
            }

            nameLbl.text = memberInfo.m_strName;
            rankLbl.text = info.m_nRank.ToString();
            valLbl.text = info.m_nValue.ToString();
            NGUITools.SetActive(cachedGameObject, true);
        }

        public void Hide()
        {
            // Destroys the VIP badge asset and clears its texture before deactivating the row.
            if (vipAssetItem != null)
            {
                vipAssetItem.Destroy();
                vipAssetItem = null;
                vipTex.mainTexture = null;
            }

            NGUITools.SetActive(cachedGameObject, false);
        }
    }
}
