/*
 * Shows the full content of one mail and lets the player go back, delete it or claim its attached
 * items. Show reads the mail from the ClientMail singleton, fills the labels, lays out a fixed
 * pool of item cells on first use and sends an "opened" message for unread mail. Delete and claim
 * only send requests. The results arrive through Messenger events, which are subscribed only while
 * the object is enabled. A delete result closes the view, and a claim result opens the reward
 * window and refreshes the cells. Hide clears the current mail and item list, so Show must run
 * again before the view is used.
 */
using System.Collections.Generic;
using UnityEngine;
using Common;
using ClientData;
using UnityEngine.UI;
using JallaRa;
using Common.Messenger;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_MailInfoView : MonoBehaviour
    {
        /// <summary>
        /// Number of cell objects created once and reused by the wrap content. The item list
        /// switches to scrolling only when the mail holds at least this many items.
        /// </summary>
        [SerializeField] private int m_ItemCellCount = 4;
        /// <summary>
        /// Spacing between cells along x, in UI units. It is also passed to the wrap content as its
        /// item size.
        /// </summary>
        [SerializeField] private int m_CellWidth = 221;
        private List<UI_Cell_MailItem> m_ListCell = new List<UI_Cell_MailItem>();
        /// <summary>
        /// References the mail's own item list after Show and is set to null by Hide. OnInitItem
        /// indexes it with the absolute value of the wrap index.
        /// </summary>
        private List<ClientItemData> m_ListItemData = new List<ClientItemData>();

        [SerializeField] UITexture m_TxIcon;
        [SerializeField] UILabel m_LabelVipLevel;
        [SerializeField] UILabel m_LabelSenderName;
        [SerializeField] UILabel m_LabelSenderLevel;
        [SerializeField] UILabel m_LabelTitle;
        [SerializeField] UILabel m_LabelContent;
        [SerializeField] UILabel m_LabelContetnHasItem;
        [SerializeField] UILabel m_LabelSendTime;

        [SerializeField] GameObject m_BtnDelete;
        [SerializeField] GameObject m_BtnGetItem;
        [SerializeField] UISprite m_SpritGetItem;
        [SerializeField] UILabel m_LabelGetItem;
        [SerializeField] GameObject m_BtnBack;

        [SerializeField] GameObject m_PrefabItem;
        [SerializeField] UIWrapContentEx m_WrapContent;
        [SerializeField] GameObject m_ItemRoot;
        [SerializeField] GameObject m_ContentRoot;
        [SerializeField] GameObject m_ContentRootHasItem;
        /// <summary>
        /// Invoked after the view hides itself, either from the back button or after a successful
        /// delete.
        /// </summary>
        public Common.Messenger.Callback callBack; // 关闭回调

        private GameObject m_Obj;
        public GameObject cachedGameObject {
            get {
                if (null == this.m_Obj) {
                    this.m_Obj = this.gameObject;
                }
                return this.m_Obj;
            }
        }

        private ClientMailData m_MailData;
        /// <summary>
        /// Ensures the cell pool and the wrap content callback are set up on the first Show only.
        /// </summary>
        bool m_IsInitPrefab = false;
        private Common.MainImageAssetItem m_IconElem;

        private void Awake()
        {		
            // UI
            UIEventListener.Get(m_BtnBack).onClick = OnClickBtnBack;
            UIEventListener.Get(m_BtnDelete).onClick = OnClickBtnDelete;
            UIEventListener.Get(m_BtnGetItem).onClick = OnClickBtnGetItem;
        }

        private void OnEnable()
        {
            // Listening only while enabled means a delete or claim result that arrives while the
            // view is hidden is not handled here.
            Messenger<bool>.AddListener("OnMailDeleteRes", OnDeleteMailRes);
            Messenger<bool,long>.AddListener("OnMailGetItemRes", OnGetItemRes);
        }

        private void OnDisable()
        {
            Messenger<bool>.RemoveListener("OnMailDeleteRes", OnDeleteMailRes);
            Messenger<bool, long>.RemoveListener("OnMailGetItemRes", OnGetItemRes);
        }

        /// <summary>
        /// Expects GetMail to return a mail for this ID, because its fields are read with no null
        /// check.
        /// </summary>
        public void Show(long mailID)
        {
            if(!m_IsInitPrefab)
            {
                m_IsInitPrefab = true;
                // Wrapping stays off while the cells are added so they keep the positions set
                // below until sorting.
                m_WrapContent.enabled = false;
                m_WrapContent.itemSize = m_CellWidth;
                m_WrapContent.onInitializeItem = OnInitItem;
                for (int i = 0, imax = m_ItemCellCount; i < imax; i++)
                {
                    GameObject go = NGUITools.AddChild(m_WrapContent.gameObject, m_PrefabItem);
                    go.SetActive(true);
                    // With the defaults the four cells are placed at x = 0, 221, 442 and 663.
                    go.transform.localPosition = new Vector3(m_CellWidth * i, 0.0f, 0.0f);
                    UI_Cell_MailItem elem = go.GetComponent<UI_Cell_MailItem>();
                    m_ListCell.Add(elem);
                }
                m_WrapContent.SortBasedOnScrollMovement();
            }
            
            m_MailData = CSingleton<ClientMail>.Singleton.GetMail(mailID);
            m_LabelVipLevel.cachedGameObject.SetActive(false);
            m_LabelTitle.text = m_MailData.Title;
            m_LabelContent.text = m_MailData.Content;
            m_LabelContetnHasItem.text = m_MailData.Content;
            m_LabelSenderName.text = m_MailData.SenderName;
            m_LabelSendTime.text = m_MailData.StrSendTime;
            // The claim sprite is tinted white only while there are unclaimed items, and black in
            // every other case.
            if (m_MailData.HasItem && !m_MailData.IsGetItem)
            {
                if (null != m_SpritGetItem)
                {
                    m_SpritGetItem.color = new Color(1.0f,1.0f,1.0f,1.0f);
                }
            }
            else
            {
                if (null != m_SpritGetItem)
                {
                    m_SpritGetItem.color = new Color(0.0f, 0.0f, 0.0f, 1.0f);
                }
            }
            
            // 初始化稀有物品
            if (m_MailData.HasItem)
            {
                m_ListItemData = m_MailData.ListItems;
                
                m_WrapContent.enabled = false;
                int itemDtaCount = m_ListItemData.Count;
                // With four cells and six items, scrolling is enabled with indices 0 down to -5,
                // and OnInitItem maps each index back to items 0 to 5. With two items, wrapping
                // stays off and only cells 0 and 1 are active.
                if (itemDtaCount >= m_ItemCellCount)
                {
                    m_WrapContent.enabled = true;
                    m_WrapContent.maxIndex = 0;
                    m_WrapContent.minIndex = -itemDtaCount + 1;

                    for (int i = 0; i < m_ListCell.Count; i++)
                    {
                        m_ListCell[i].cachedGameObject.SetActive(true);
                    }
                }
                else
                {
                    m_WrapContent.enabled = false;
                    for (int i = 0, imax = m_ListCell.Count; i < imax; i++)
                    {
                        if (i > itemDtaCount - 1)
                        {
                            m_ListCell[i].cachedGameObject.SetActive(false);
                        }
                        else
                        {
                            m_ListCell[i].cachedGameObject.SetActive(true);
                        }
                    }
                }
                
                // 是否拥有稀有物品
                m_ItemRoot.SetActive(true);
                m_ContentRootHasItem.SetActive(true);
                m_ContentRoot.SetActive(false);
                
                // Runs after the roots are activated so the panel and cells start from their reset
                // positions for this mail.
                m_WrapContent.ResetPanelAndChildPos();
                
            }
            else
            {
                m_ItemRoot.SetActive(false);
                m_ContentRootHasItem.SetActive(false);
                m_ContentRoot.SetActive(true);
            }
            cachedGameObject.SetActive(true);

            // The open notice is sent only for unread mail, so reopening a read mail sends
            // nothing.
            if (!m_MailData.IsRead)
            {
                CSingleton<ClientMail>.Singleton.SendMsgMailOpen(m_MailData.MailID);
            }

            // 邮件头像
            if(0 == m_MailData.SenderID)
            {
                m_LabelSenderLevel.cachedGameObject.SetActive(false);
                m_LabelSenderName.color = new Color32(252, 61, 61, 255);
            }
            else
            {
                m_LabelSenderLevel.cachedGameObject.SetActive(true);
                m_LabelSenderLevel.text = string.Format("Lv.{0}",m_MailData.SenderLevel.ToString());
                m_LabelSenderName.color = FriendCommonDef.GetColorBySex(m_MailData.SenderSexType);
                m_LabelSenderLevel.color = m_LabelSenderName.color;
            }
            
            ClearTxIcon();
            // The head photo loads asynchronously using the local player's server ID, and the
            // callback assigns the texture whenever it completes.
            Common.PhotoLoadHelp.instance.LoadPhotoHeadItem(CSingleton<ClientPlayer>.Singleton.RoleInfo.SereverID, m_MailData.SenderID, m_MailData.SenderSexType, delegate (PhotoItem _data) {
                m_TxIcon.mainTexture = _data.texture;
            });
        }

        /// <summary>
        /// Hides every pooled cell as well, so the next Show starts from blank cells.
        /// </summary>
        public void Hide()
        {
            cachedGameObject.SetActive(false);
            m_MailData = null;
            m_ListItemData = null;
            for (int i = 0, imax = m_ListCell.Count; i < imax; i++)
            {
                m_ListCell[i].Hide();
            }
            ClearTxIcon();
        }
        
        /// <summary>
        /// Does nothing unless an icon asset is held; otherwise it destroys the asset and clears
        /// the texture.
        /// </summary>
        private void ClearTxIcon()
        {
            // 释放icon
            if (m_IconElem != null)
            {
                m_IconElem.Destroy();
                m_IconElem = null;
                m_TxIcon.mainTexture = null;
            }
        }
        
        /// <summary>
        /// The wrap content counts indices from 0 downwards, so the absolute value gives the data
        /// index. Indices past the end of the list hide their cell instead of showing an item.
        /// </summary>
        private void OnInitItem(GameObject go, int wrapIndex, int realIndex)
        {
            int itemDataIndex = Mathf.Abs(realIndex);
            if (itemDataIndex >= m_ListItemData.Count)
            {
                m_ListCell[wrapIndex].Hide();
                return;
            }
            
            // The claimed flag is passed along so each cell can show whether its item has been
            // taken.
            m_ListCell[wrapIndex].Show(m_ListItemData[itemDataIndex], m_MailData.IsGetItem);
        }
        
        
        void OnClickBtnBack(GameObject go)
        {
            Hide();
            if (callBack != null)
            {
                callBack();
            }
        }

        void OnClickBtnDelete(GameObject go)
        {
            // A mail that still has unclaimed items cannot be deleted; the player only gets a
            // notice.
            if(!m_MailData.IsGetItem && m_MailData.HasItem)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("Mail_Delete_HasItem"));
                return;
            }
            // The delete request is sent only after the player confirms in the OK/Cancel box.
            UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("Mail_Delete_AllItem"), MsgBoxCallbackOK_DeleteAllItem);
        }

        void MsgBoxCallbackOK_DeleteAllItem()
        {
            List<long> listDel = new List<long>();
            // The delete message takes a list of IDs, so the single current ID is wrapped in a new
            // list.
            listDel.Add(m_MailData.MailID);
            CSingleton<ClientMail>.Singleton.SendMsgMailDelete(listDel);
        }

        void OnClickBtnGetItem(GameObject go)
        {
            // A mail with no items and a mail whose items are already claimed get the same notice,
            // and no request is sent.
            if (!m_MailData.HasItem)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("Mail_HasNotItem"));
                return;
            }
            
            if(m_MailData.IsGetItem)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("Mail_HasNotItem"));
                return;
            }
            
            CSingleton<ClientMail>.Singleton.SendMsgMailGetItem(m_MailData.MailID);
        }
        
        private void OnDeleteMailRes(bool isOK)
        {
            if(isOK)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("Mail_Delete_Suc"));
                // Passing null is enough because OnClickBtnBack ignores its argument; it hides the
                // view and runs callBack.
                OnClickBtnBack(null);
            }
        }
        
        private void OnGetItemRes(bool isOK,long mailID)
        {
            if (isOK)
            {
                // The mail is read again by the ID from the result rather than from m_MailData,
                // and it is skipped if it is no longer found.
                var mailInfo = CSingleton<ClientMail>.Singleton.GetMail(mailID);
                if (null != mailInfo)
                {
                    List<RewardItemElem> rewardItemList = new List<RewardItemElem>();
                    
                    for (int i = 0; i < mailInfo.ListItems.Count; i++)
                    {
                        // Copies each item's ID, count and maturity time into the element type the
                        // reward window takes.
                        RewardItemElem reInfo = new RewardItemElem();
                        reInfo.m_nItemID = mailInfo.ListItems[i].ItemID;
                        reInfo.m_nCount = mailInfo.ListItems[i].Count;
                        reInfo.m_nMatune = mailInfo.ListItems[i].MatureTimestamp;
                        rewardItemList.Add(reInfo);
                    }

                    UIManager.ShowUISync(UIFlag.ui_item_reward, UIFlag.ui_society, rewardItemList);
                }
                
                
                if (null != m_SpritGetItem)
                {
                    // Darkens the claim button and removes its label effect so it appears spent.
                    m_SpritGetItem.color = new Color(0, 0, 0, 1);
                    m_LabelGetItem.effectStyle = UILabel.Effect.None;
                }

                // Refreshes all cells so each one redraws with the updated claimed state.
                m_WrapContent.UpdateAllItem();
            }
        }
    }
}
