/*
 * Lists the player's family members as rows, either for visiting their aquariums or for giving
 * them a fish. Showing the window requests the family list for the player's own role ID. The reply
 * builds one UI_Aquarium_FamilyItem per member and also requests the members' aquarium data. In
 * visit mode, a one-shot listener passes that data to the rows as gift markers, and a visit reply
 * opens the other player's aquarium window. In give mode, a give reply refreshes the given state
 * of every row.
 */
using System.Collections.Generic;
using ClientData;
using Common.Messenger;
using UnityEngine;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    /// <summary>
    /// 鱼缸-家属房间界面
    /// </summary>
    public class UI_Aquarium_Family : UIWndBase
    {
        #region var

        private uint PlayerID;
        private List<ClientFamilyMember> familyList = new List<ClientFamilyMember>();

        private List<UI_Aquarium_FamilyItem> familyItems = new List<UI_Aquarium_FamilyItem>();

        #region 赠送数据

        private bool isVisit;
        private uint fishID;
        /// <summary>
        /// Role IDs that have already been given a fish, read from ClientFish; rows use it to show
        /// the given label in place of the send button.
        /// </summary>
        public List<uint> sendList = new List<uint>();

        #endregion

        #endregion

        #region transform

        [SerializeField] private GameObject m_Btn_Close;
        [SerializeField] private GameObject m_Pre_Family;

        [SerializeField] private UIGrid m_Obj_Grid;

        #endregion

        #region 事件

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(m_Btn_Close).onClick = OnCloseClick;
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            InitShow(wndData);
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();
            Messenger.AddListener("str_OnAquariumVisit", OnVisitRes);
            Messenger.AddListener("str_OnAquariumSendFish", OnSendRes);
            Messenger<bool, uint, List<ClientFamilyMember>>.AddListener(ClientFamily.strGetFamilyInfoRes,
                GetFamilyListRes);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger.RemoveListener("str_OnAquariumVisit", OnVisitRes);
            Messenger.RemoveListener("str_OnAquariumSendFish", OnSendRes);
            Messenger<bool, uint, List<ClientFamilyMember>>.RemoveListener(ClientFamily.strGetFamilyInfoRes,
                GetFamilyListRes);
        }

        #endregion

        #region 使用事件

        private void InitShow(UIWndData wndData)
        {
            // A fish ID passed as ExData selects give mode, and it must be a boxed uint for the
            // unboxing cast to succeed. Without ExData the window is in visit mode.
            if (wndData != null && wndData.ExData != null)
            {
                isVisit = false;
                fishID = (uint) wndData.ExData;
            }
            else
            {
                isVisit = true;
                // OnGetFamilysInfo removes this listener after its first call, so only the first
                // aquarium-data reply per show updates the gift markers; give mode never
                // subscribes.
                Messenger.AddListener("str_OnAquariumGetFamilyInfo", OnGetFamilysInfo);
            }

            sendList = CSingleton<ClientFish>.Singleton.sendList;

            PlayerID = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID;
            CSingleton<ClientFamily>.Singleton.SendMsgGetInfo(PlayerID);
        }

        private void GetFamilyListRes(bool suc, uint s, List<ClientFamilyMember> list)
        {
            // A failed reply leaves the previous rows in place.
            if (suc)
            {
                familyList = list;
                ShowFriendList();
            }
        }

        private void ShowFriendList()
        {
            // Aquarium data is requested each time the list is rebuilt; its reply is the message
            // OnGetFamilysInfo listens for.
            CSingleton<ClientFish>.Singleton.SendGetFamilysAquarium();
            // Rows from an earlier family info reply are removed before a new set is built.
            for (int i = 0; i < familyItems.Count; i++)
            {
                familyItems[i].transform.SetParent(null);
                Destroy(familyItems[i].gameObject);
            }
            familyItems.Clear();
            for (int i = 0; i < familyList.Count; i++)
            {
                GameObject FriendObj = Instantiate(m_Pre_Family);
                FriendObj.transform.SetParent(m_Obj_Grid.transform);
                FriendObj.transform.localScale = Vector3.one;
                FriendObj.SetActive(true);
                UI_Aquarium_FamilyItem FriendItem = FriendObj.GetComponent<UI_Aquarium_FamilyItem>();
                familyItems.Add(FriendItem);
                if (isVisit)
                {
                    FriendItem.InitVisitShow(familyList[i]);
                }
                else
                {
                    // The last argument tells the row whether this member has already been given a
                    // fish.
                    FriendItem.InitSendShow(familyList[i], fishID, sendList.Contains(familyList[i].roleID));
                }
            }

            // Lays out the rows once all of them are parented to the grid.
            m_Obj_Grid.Reposition();
        }

        private void OnVisitRes()
        {
            //处理信息
            JallaRa.OtherRolerFish fishInfo = CSingleton<ClientFish>.Singleton.otherRolerFish;
            // otherRolerFish is read after the visit reply and handed to the other-aquarium window
            // as its data.
            UIManager.ShowUISync(UIFlag.ui_aquarium, UIFlag.ui_aquarium_other, UIFlag.none, false, fishInfo);
        }

        private void OnSendRes()
        {
            // Read again so this window and the rows see the list after the give reply.
            sendList = CSingleton<ClientFish>.Singleton.sendList;
            for (int i = 0; i < familyItems.Count; i++)
            {
                familyItems[i].UpdateInfo();
            }

            // Lets other listeners refresh their fish display after a give.
            Messenger.Broadcast("str_OnAquariumUpdateFishHourse");
        }

        private void OnGetFamilysInfo()
        {
            Messenger.RemoveListener("str_OnAquariumGetFamilyInfo", OnGetFamilysInfo);
            for (int i = 0; i < familyItems.Count; i++)
            {
                familyItems[i].UpdateGiftInfo();
            }
        }

        private void OnCloseClick(GameObject go)
        {
            Close();
        }

        #endregion

        #region 工具

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_aquarium_family;
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
            // Frees each row's frame image; the rows themselves are destroyed only when
            // ShowFriendList rebuilds the list.
            for (int i = 0; i < familyItems.Count; i++)
            {
                familyItems[i].DestroyItem();
            }
        }

        #endregion
    }
}
