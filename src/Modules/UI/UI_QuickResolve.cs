/*
 * Lists every decomposable item in a recycled grid of UI_QuickResolveRow cells, taken from
 * ClientBaby or ClientItem depending on the bool passed as window data. Items toggle their own
 * IsSelect flag and broadcast Str_ResetResolveRewardUI, which recounts the coin and red-gem
 * totals. The resolve button either sends the selected SingleIDs directly or, when a resolve
 * password exists, opens the bag's password page, which returns through "Str_OnQuickResolve". The
 * result is reported with the totals computed at selection time, after which the window closes and
 * returns to its predecessor.
 */
using System.Collections.Generic;
using System.Linq;
using ClientData;
using Common;
using Common.Messenger;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_QuickResolve : UIWndBase
    {
        /// <summary>
        /// Broadcast by each UI_QuickResolveItem click so the totals are recomputed.
        /// </summary>
        public const string Str_ResetResolveRewardUI = "Str_ResetResolveRewardUI";
        /// <summary>
        /// Static, so the source choice of the most recently shown instance is shared by all
        /// instances.
        /// </summary>
        private static bool isChildBag;

        private Dictionary<int, Dictionary<int, float>> cachedTagScroll =
            new Dictionary<int, Dictionary<int, float>>();

        private List<NGUIAssetItem> m_asset = new List<NGUIAssetItem>();

        [SerializeField] private UITexture m_TxBg;
        [SerializeField] private GameObject BtnClose;
        [SerializeField] private UIWrapContentHelper wrapContentHelper;
        [SerializeField] private GameObject CellPrefab;
        [SerializeField] private UILabel Coin;
        [SerializeField] private UILabel RedGem;

        [SerializeField] private GameObject BtnQuickResolve;

        private Common.MainImageAssetItem m_AssetBg;

        /// <summary>
        /// Row components gathered once from the wrap-content cells. OnInitItems fills row
        /// wrapIndex.
        /// </summary>
        private readonly List<UI_QuickResolveRow> quickResolveRow = new List<UI_QuickResolveRow>();
        private Dictionary<long, ClientItemData> curItemDic = new Dictionary<long, ClientItemData>();
        private uint coin;
        private uint redGem;
        /// <summary>
        /// Reused request map from SingleID to quantity, rebuilt on every QuickResolveHandler call.
        /// </summary>
        private readonly Dictionary<long, byte> dict = new Dictionary<long, byte>();

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_quickresolve;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(BtnClose).onClick = OnCloseClick;
            UIEventListener.Get(BtnQuickResolve).onClick = OnQuickResolve;
            wrapContentHelper.onInitItem = OnInitItems;
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            // ExData must be a boxed bool. True selects the baby-bag item list.
            isChildBag = (bool) wndData.ExData;
            // The background texture loads once per showing. OnHideWnd destroys it and nulls the
            // field, so the next showing loads it again.
            if (null == m_AssetBg)
            {
                m_AssetBg = new Common.MainImageAssetItem("CommonTex/",
                    "panel_bg_new_big", true, false);
                m_AssetBg.Load(() => { m_TxBg.mainTexture = m_AssetBg.TexObject; });
            }

            curItemDic.Clear();
            if (isChildBag)
            {
                curItemDic = CSingleton<ClientBaby>.Singleton.GetCanResolveItemList();
            }
            else
            {
                curItemDic = CSingleton<ClientItem>.Singleton.GetCanResolveItemList();
            }

            OnShowWndSync();
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();
            Messenger.AddListener(Str_ResetResolveRewardUI, ResetResolveRewardUI);
            Messenger.AddListener("Str_OnQuickResolve", QuickResolveHandler);
            //注册message
            Messenger<bool>.AddListener("Str_OnResolveItemResHandle", OnDecomposedMsgReturn);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger.RemoveListener(Str_ResetResolveRewardUI, ResetResolveRewardUI);
            Messenger.RemoveListener("Str_OnQuickResolve", QuickResolveHandler);
            //注销message
            Messenger<bool>.RemoveListener("Str_OnResolveItemResHandle", OnDecomposedMsgReturn);
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
            curItemDic.Clear();
            for (int i = 0, max = quickResolveRow.Count; i < max; i++)
            {
                quickResolveRow[i].HideAllItem();
            }

            if (null != m_AssetBg)
            {
                m_AssetBg.Destroy();
                m_AssetBg = null;
            }
        }

        private void OnInitItems(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            // Gives the row its index range and a list built from the dictionary's values, so row
            // contents follow the dictionary's enumeration order.
            quickResolveRow[wrapIndex].InitData(minIndex,maxIndex, curItemDic.Values.ToList());
        }

        public void OnShowWndSync()
        {
            // Cells are created and their row components gathered only on the first showing.
            if (!wrapContentHelper.WasInitPrefab)
            {
                List<GameObject> cells = wrapContentHelper.PrepareCell(CellPrefab);
                for (int i = 0, max = cells.Count; i < max; i++)
                {
                    var quickResolveRowClass = cells[i].GetComponent<UI_QuickResolveRow>();
                    if (quickResolveRowClass)
                    {
                        quickResolveRow.Add(quickResolveRowClass);
                    }
                }
            }

            ResetPanel(true);
            ResetResolveRewardUI();
        }

        private void ResetPanel(bool isResetPanel)
        {
            // The item range is the number of items. The panel is then either reset to its start
            // or only has its child positions reset.
            wrapContentHelper.SetItemRange(curItemDic.Count);
            if (isResetPanel)
            {
                wrapContentHelper.ResetPanelAndClildPos();
            }
            else
            {
                wrapContentHelper.ResetChildPositions();
            }
        }

        private void ResetResolveRewardUI()
        {
            coin = 0;
            redGem = 0;
            foreach (var data in curItemDic)
            {
                if (data.Value.IsSelect)
                {
                    if (data.Value.IsForever)
                    {
                        // Forever items carry a quoted "type,amount" pair. The first field is
                        // matched against the coin and red-gem resource types, and the second is
                        // added to that total. A non-numeric field makes uint.Parse throw, and a
                        // value without a comma fails at rater[1].
                        var rater =
                            data.Value.ConfigData.f_DecomposeProductID.Trim('"').Split(',');
                        var count = uint.Parse(rater[0]);
                        var valueOne = uint.Parse(rater[1]);
                        switch (count)
                        {
                            //分解永久获得的金币
                            case (uint) ResourceType.ResourceType_Coin:
                                coin += valueOne;
                                break;
                            //分解永久获得的紅寶石
                            case (uint) ResourceType.ResourceType_RedGem:
                                redGem += valueOne;
                                break;
                        }
                    }
                    else
                    {
                        // Each selected non-forever item adds exactly one coin.
                        coin += 1;
                    }
                }
            }

            Coin.text = "x" + coin;
            RedGem.text = "x" + redGem;
        }

        /// <summary>
        /// The result flag is not checked. A reward entry is added for each nonzero total, using
        /// the resource type values as item IDs.
        /// </summary>
        private void OnDecomposedMsgReturn(bool result)
        {
            List<RewardItemElem> ElemList = new List<RewardItemElem>();
            if (coin > 0)
            {
                RewardItemElem elem = new RewardItemElem();
                elem.m_nItemID = (uint) ResourceType.ResourceType_Coin;
                elem.m_nCount = coin;
                elem.m_nMatune = 0;
                ElemList.Add(elem);
            }

            if (redGem > 0)
            {
                RewardItemElem elem = new RewardItemElem();
                elem.m_nItemID = (uint) ResourceType.ResourceType_RedGem;
                elem.m_nCount = redGem;
                elem.m_nMatune = 0;
                ElemList.Add(elem);
            }

            // Closing first reopens the previous window. The reward window then opens on top of
            // it, with this window as its predecessor.
            OnCloseClick(null);
            UIManager.ShowUISync(UIFlag.ui_item_reward, UIID, ElemList);
            Messenger.Broadcast("OnResolveClose");
        }

        private void OnCloseClick(GameObject go)
        {
            CloseHandler(true);
        }

        /// <summary>
        /// Takes a bool so it can serve as the ClientBaby decompose callback. The argument is
        /// ignored.
        /// </summary>
        private void CloseHandler(bool unuse)
        {
            Close();
            UIManager.ShowUISync(PreUIID, null);
        }

        //分解全部
        private void OnQuickResolve(GameObject go)
        {
            if (CSingleton<ClientItem>.Singleton.HasResolvePwd)
            {
                // With a password, the selection is checked here before leaving for the password
                // page. Without one, QuickResolveHandler makes the same check itself.
                bool hasResolveItem = false;
                foreach (var data in curItemDic)
                {
                    if (data.Value.IsSelect)
                        hasResolveItem = true;
                }

                if (curItemDic.Count <= 0 || !hasResolveItem)
                {
                    UIMessageMgr.ShowMessageTips("没有可分解装备");
                    return;
                }

                //密码不为空，跳到输入分解密码界面。
                UIManager.ShowUISync(UIFlag.ui_bag, UIFlag.ui_bag_resolve, m_PreUIID, true,
                    ShowResolvePwdType.QuickResolve);
            }
            else
            {
                QuickResolveHandler();
            }
        }

        //统一处理是普通分解又还是密码分解
        private void QuickResolveHandler()
        {
            //处理分解物品，记录分解Index.
            dict.Clear();
            var hasTimeOut = false;
            foreach (var data in curItemDic)
            {
                //分解前判断是否超时
                hasTimeOut = CSingleton<ClientItem>.Singleton.IsTimeOverdue(data.Value.MatureTimestamp);
                // Each selected item adds 1 under its SingleID, and a repeated SingleID raises
                // that quantity.
                if (data.Value.IsSelect)
                {
                    if (dict.ContainsKey(data.Value.SingleID))
                    {
                        var num = dict[data.Value.SingleID];
                        num++;
                        dict[data.Value.SingleID] = num;
                    }
                    else
                    {
                        dict[data.Value.SingleID] = 1;
                    }
                }
            }

            var resolvePwd = CSingleton<ClientItem>.Singleton.ResolvePwd;
            if (dict.Count == 0)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("没有可分解装备"));
                return;
            }

            // When hasTimeOut is true, nothing is sent and the window closes so the list can be
            // reloaded.
            if (hasTimeOut)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("部分时装已过期，请重新操作"));
                OnCloseClick(null);
                return;
            }

            // Baby-bag requests pass CloseHandler as the callback. Inventory requests report back
            // through "Str_OnResolveItemResHandle", which OnDecomposedMsgReturn handles.
            if (isChildBag)
            {
                CSingleton<ClientBaby>.Singleton.BabyDecompose(dict, resolvePwd, CloseHandler);
            }
            else
            {
                CSingleton<ClientItem>.Singleton.ResolveItem(dict, resolvePwd);
            }
        }
    }
}
