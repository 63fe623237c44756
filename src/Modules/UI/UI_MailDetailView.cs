/*
 * Detail panel of the mail tab. ShowUI looks up a mail by id, shows its content, arrow sprite,
 * claim button state and attachment cells, and sends an open request if the mail is unread. The
 * delete and claim buttons send requests through ClientMail, and the results come back through
 * messages that are handled only while the panel is enabled. A successful claim shows a reward
 * window and refreshes the cells, the button and the owning UI_Society_Mail; a successful delete
 * runs callBack; and an open result refreshes the owner's mail list. The attachment cells are
 * created once and reused for every mail.
 */
using System.Collections.Generic;
using Common;
using UnityEngine;
using ClientData;
using Common.Messenger;
using JallaRa;
using JallaRa.Network.Utility;


namespace Modules.UI
{
    public class UI_MailDetailView : MonoBehaviour
    {
        [SerializeField] private UISprite m_SprViewBg;

        [SerializeField] private GameObject m_GoodsRoot;

        [SerializeField] private GameObject m_PrefabItem;

        [SerializeField] private UIGrid m_GridGoods;

        [SerializeField] private UILabel m_LabelContent;

        [SerializeField] private GameObject m_BtnDelete;

        [SerializeField] private GameObject m_BtnGetGoods;

        [SerializeField] private UISprite m_SpritGetItem;

        [SerializeField] private UILabel m_LabelGetItem;

        [SerializeField] private UISprite m_SprArrow;

        [SerializeField] private UIPanel m_PanelContent;

        [SerializeField] private UIPanel m_PanelItem;

        [SerializeField] private UIScrollView scrollView;

        /// <summary>
        /// Serialized default only; ShowUI overwrites it with 20 before the cells are created.
        /// </summary>
        [SerializeField] private int m_ItemCellCount = 4;


        /// <summary>
        /// Reused attachment cells, filled once by ShowUI and afterwards only shown or hidden.
        /// </summary>
        private List<GoodsItemCtrl> m_ListCell = new List<GoodsItemCtrl>();

        /// <summary>
        /// Invoked by OnDeleteMailRes after a successful delete, when it is not null.
        /// </summary>
        public Callback callBack = null;

        private GameObject obj;

        public GameObject CachedGameObject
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


        /// <summary>
        /// Set once the cells exist, so later ShowUI calls reuse them instead of adding more.
        /// </summary>
        private bool m_IsInitPrefab;

        private ClientMailData m_MailData;

        private List<ClientItemData> m_ItemDataList;

        /// <summary>
        /// Owning mail view, stored by ShowUI and refreshed after claim and open results.
        /// </summary>
        private UI_Society_Mail m_MailView;

        private static string system_MailBg = "mail/system_content_bg";
        private static string common_MailBg = "mail/common_content_bg";
        private static string system_Arrow = "mail/arrow_system";
        private static string common_Arrow = "mail/arrow_common";


        private void OnEnable()
        {
            // Listeners follow OnEnable and OnDisable, so results that arrive while the panel is
            // inactive are not handled here.
            Messenger<bool>.AddListener("OnMailDeleteRes", OnDeleteMailRes);
            Messenger<bool, long>.AddListener("OnMailGetItemRes", OnGetItemRes);
            Messenger<bool>.AddListener("OnMailOpenRes", OnMailOpenRes);
        }

        private void OnDisable()
        {
            Messenger<bool>.RemoveListener("OnMailDeleteRes", OnDeleteMailRes);
            Messenger<bool, long>.RemoveListener("OnMailGetItemRes", OnGetItemRes);
            Messenger<bool>.RemoveListener("OnMailOpenRes", OnMailOpenRes);
        }

        void Awake()
        {
            UIEventListener.Get(m_BtnDelete).onClick = OnClickBtnDelete;
            UIEventListener.Get(m_BtnGetGoods).onClick = OnClickBtnGetItem;
        }

        public void ShowUI(long mailID, UI_Society_Mail view)
        {
            // Sets 20 cells before the one-time creation below. Changing the value after the first
            // ShowUI does not change the number of cells.
            m_ItemCellCount = 20;

            m_MailData = CSingleton<ClientMail>.Singleton.GetMail(mailID);

            m_MailView = view;

            if (null != m_MailData)
            {
                #region 道具信息

                if (!m_IsInitPrefab)
                {
                    m_IsInitPrefab = true;
                    for (int i = 0; i < m_ItemCellCount; i++)
                    {
                        // Cells come from the shared GoodsItemCtrl prefab and are added under the
                        // grid. A child without that component stays in the grid but is not
                        // tracked.
                        GoodsItemCtrl script = NGUITools
                            .AddChild(m_GridGoods.gameObject, GoodsItemCtrl.prefab).GetComponent<GoodsItemCtrl>();

                        if (null != script)
                        {
                            m_ListCell.Add(script);
                            script.SetScale(GoodsItemCtrl.minScale);
                            script.AddScrollView(scrollView);
                        }
                    }
                }

                #endregion

                #region 信件内容

                // A sender id of 0 selects the system arrow sprite; any other id selects the
                // common one.
                if (m_MailData.SenderID == 0)
                {
                    m_SprArrow.spriteName = system_Arrow;
                }
                else
                {
                    m_SprArrow.spriteName = common_Arrow;
                }

                m_LabelContent.text = m_MailData.Content;

                // The claim button gets its active colors only when the mail has items that are
                // not yet claimed; otherwise GetButtonState dims it. The color change needs
                // m_SpritGetItem assigned, and m_LabelGetItem must then be assigned too.
                if (m_MailData.HasItem && !m_MailData.IsGetItem)
                {
                    if (null != m_SpritGetItem)
                    {
                        m_SpritGetItem.color = new Color(1, 1, 1, 1);
                        m_LabelGetItem.color = new Color(170 / 255f, 98 / 255f, 13 / 255f, 1);
                    }
                }
                else
                {
                    GetButtonState();
                }

                if (m_MailData.HasItem)
                {
                    RefreshGoodsStatus();
                    m_GoodsRoot.SetActive(true);
                }
                else
                {
                    m_GoodsRoot.SetActive(false);
                }

                #endregion
            }

            // Runs whether or not the mail was found; with no mail, the panel is shown without its
            // content being updated.
            m_PanelContent.Refresh();
            m_PanelItem.Refresh();

            CachedGameObject.SetActive(true);

            // Only an unread mail sends the open request; OnMailOpenRes then refreshes the owner's
            // list.
            if (null != m_MailData && !m_MailData.IsRead)
            {
                CSingleton<ClientMail>.Singleton.SendMsgMailOpen(m_MailData.MailID);
            }
        }

        /// <summary>
        /// Sets the look for a mail that is claimed or has no items: black sprite and white label.
        /// </summary>
        public void GetButtonState()
        {
            if (null != m_SpritGetItem)
            {
                m_SpritGetItem.color = new Color(0, 0, 0, 1);
                m_LabelGetItem.color = new Color(1, 1, 1, 1);
            }
        }

        /// <summary>
        /// 简化了 不区分system 与 common处理是一致的
        /// </summary>
        public void RefreshGoodsStatus()
        {
            if (null != m_ListCell)
            {
                Clear();

                #region stack item list

                // Merges attachments by ItemID. The first entry of each id is cloned, and later
                // entries add their Count to that clone, so A×2, B×1, A×3 becomes A×5, B×1 in
                // first-seen order.
                List<ClientItemData> _stackItemData = new List<ClientItemData>();

                for (int i = 0, count = m_MailData.ListItems.Count; i < count; i++)
                {
                    ClientItemData _itemData = _stackItemData.Find(s => s.ItemID == m_MailData.ListItems[i].ItemID);
                    if (null == _itemData)
                    {
                        _stackItemData.Add(m_MailData.ListItems[i].Clone());
                    }
                    else
                    {
                        _itemData.Count += m_MailData.ListItems[i].Count;
                    }
                }

                #endregion

                m_ItemDataList = _stackItemData;

                // Shows only as many items as there are cells, so with 20 cells a 21st distinct
                // item is not displayed. Cells beyond the item count stay hidden from the Clear
                // above.
                for (int i = 0, count = Mathf.Min(m_ListCell.Count, m_ItemDataList.Count); i < count; i++)
                {
                    // Each cell receives its merged item together with the mail's claimed flag.
                    m_ListCell[i].Show(m_ItemDataList[i], m_MailData.IsGetItem);
                }

                m_GridGoods.repositionNow = true;

                // Notifies any MailEvent listeners with false after every refresh.
                CSingleton<ClientMail>.Singleton.MailEvent?.Invoke(false);
            }
        }

        public bool IsOpening => CachedGameObject.activeSelf;

        public void Hide()
        {
            Clear();
            CachedGameObject.SetActive(false);
        }

        /// <summary>
        /// Hides every cell without destroying it, so the cells can be reused.
        /// </summary>
        private void Clear()
        {
            if (null != m_ListCell)
            {
                for (int i = 0, count = m_ListCell.Count; i < count; i++)
                {
                    m_ListCell[i].Hide();
                }
            }
        }

        #region 按钮点击事件

        void OnClickBtnDelete(GameObject go)
        {
            // Deletion is refused while the mail still has unclaimed items; otherwise the user
            // must confirm first.
            if (!m_MailData.IsGetItem && m_MailData.HasItem)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("Mail_Delete_HasItem"));
                return;
            }

            UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("Mail_Delete_AllItem"),
                MsgBoxCallbackOK_DeleteAllItem);
        }

        void MsgBoxCallbackOK_DeleteAllItem()
        {
            // The delete request takes a list of ids; only the open mail is sent.
            List<long> mailID = new List<long>();
            mailID.Add(m_MailData.MailID);
            CSingleton<ClientMail>.Singleton.SendMsgMailDelete(mailID);
        }

        void OnClickBtnGetItem(GameObject go)
        {
            // A mail without items and an already claimed mail both show the same Mail_HasNotItem
            // message.
            if (!m_MailData.HasItem)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("Mail_HasNotItem"));
                return;
            }

            if (m_MailData.IsGetItem)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("Mail_HasNotItem"));
                return;
            }

            CSingleton<ClientMail>.Singleton.SendMsgMailGetItem(m_MailData.MailID);
        }

        #endregion

        private void OnDeleteMailRes(bool isOK)
        {
            if (isOK)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("Mail_Delete_Suc"));
                // What happens after deletion is left to callBack; the panel does not hide itself
                // here.
                if (callBack != null)
                {
                    callBack();
                }
            }
        }

        void OnGetItemRes(bool isOK, long mailID)
        {
            if (isOK)
            {
                // The mail is looked up by the id in the result, not taken from m_MailData. The
                // reward list uses the unmerged items, each with its count and maturity time.
                ClientMailData data = CSingleton<ClientMail>.Singleton.GetMail(mailID);
                if (data != null)
                {
                    List<RewardItemElem> _reward = new List<RewardItemElem>();
                    for (int i = 0; i < data.ListItems.Count; i++)
                    {
                        RewardItemElem _tmpReward = new RewardItemElem()
                        {
                            m_nItemID = data.ListItems[i].ItemID,
                            m_nCount = data.ListItems[i].Count,
                            m_nMatune = data.ListItems[i].MatureTimestamp
                        };
                        _reward.Add(_tmpReward);
                    }

                    UIManager.ShowUISync(UIFlag.ui_item_reward, UIFlag.ui_society, _reward);
                }

                // Runs even when the lookup above returns null.
                GetButtonState();
                RefreshGoodsStatus();
                m_MailView.RefreshGetAll();
            }
        }

        void OnMailOpenRes(bool result)
        {
            // Refreshes the owner's list with false; nothing happens if ShowUI has not stored an
            // owner yet.
            if (null != m_MailView)
            {
                m_MailView.RefreshMailList(false);
            }
        }
    }
}
