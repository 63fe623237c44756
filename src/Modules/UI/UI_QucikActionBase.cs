/*
 * Base window for a radial quick-action popup about one room player. OnShowWnd takes the
 * RoomPlayerData from the window data through the overridable OnShowWndEx, loads that player's
 * frame and portrait, lays out one button per quick action on a circle, and requests the player's
 * full info. The window becomes ReadyShow only when the "GetOtherRoleInfo" reply arrives. Clicking
 * the background runs the reverse animation, whose finish event calls HidePanel to close the
 * window. OnHideWnd releases the frame, hides and forgets the buttons, and unhooks the finish
 * event.
 */
using UnityEngine;
using Common;
using System.Collections.Generic;
using Common.Messenger;
using ClientData;
using UIAnimation.Actions;
using JallaRa.Network.Utility;
using JallaRa;
namespace Modules.UI
{
    class UI_QucikActionBase : UIWndBase
    {
        [SerializeField] GameObject m_BgBtn;
        [SerializeField] UITexture texIocn;
        [SerializeField] UITexture texFrame;
        [SerializeField] ActionRunner forwardAR;
        [SerializeField] ActionRunner reverseAR;
        [SerializeField] protected GameObject itemParentObj;
        [SerializeField] GameObject itemObj;
        [SerializeField] private Transform root;
        /// <summary>
        /// Once false, HideGameWnd actually closes the window.
        /// </summary>
        protected bool m_IsShow = true;
        protected RoomPlayerData m_PlayerData;
        protected List<QuickActionBtnItemCtrl> quickActionItemList = new List<QuickActionBtnItemCtrl>();
        private MainImageAssetItem frameAsset;

        public override void OnReadShow()
        {
            base.OnReadShow();
            // The root starts at zero scale so the forward animation grows it from nothing.
            root.localScale = Vector3.zero;
            if (forwardAR)
            {
                forwardAR.Run();
            }
        }

        /// <summary>
        /// Stops both animation runners when the object is disabled, so neither keeps running on an
        /// inactive window.
        /// </summary>
        void OnDisable()
        {
            if (forwardAR)
            {
                forwardAR.Stop();
            }

            if (reverseAR)
            {
                reverseAR.Stop();
            }
        }

        protected override void Awake()
        {
            base.Awake();
        }
        
        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            // Subscribed on every show and removed in OnHideWnd, so each show holds exactly one
            // subscription.
            reverseAR.OnFinishedAllActionsEvent += HidePanel;
            OnShowWndEx(wndData);
            if (m_PlayerData != null)
            {
                var framePath = ItemCommonDef.GetPlayerFrameName(m_PlayerData.FrameID);
                frameAsset = new MainImageAssetItem("ItemIcon/", framePath);
                // The texture is assigned in the callback once the asynchronous load finishes.
                // frameAsset is kept so OnHideWnd can destroy it.
                frameAsset.Load(() =>
                {
                    texFrame.mainTexture = frameAsset.TexObject;
                });
                //动态边框
                GameHelper.LoadEffect_DynamicFrame(m_PlayerData.FrameID, texFrame, texIocn, new Vector3(-1.3f, -1.7f, 0f), 39);
                PhotoLoadHelp.instance.LoadPhotoHeadItem(CSingleton<ClientPlayer>.Singleton.RoleInfo.SereverID, m_PlayerData.roleId, m_PlayerData.sextype,
                    (PhotoItem _data) => { texIocn.mainTexture = _data.texture; });
            }
            ShowItems();
            // Stays false until OnGetPlayerInfoRes handles the info reply requested on the next
            // line.
            ReadyShow = false;
            CSingleton<ClientPlayer>.Singleton.GetOtherPlayerInfoAsync(m_PlayerData.roleId);
        }

        /// <summary>
        /// Subclasses may override this to read other data. ExData that is not a RoomPlayerData
        /// leaves m_PlayerData null through the as cast.
        /// </summary>
        protected virtual void OnShowWndEx(UIWndData wndData)
        {
            if (wndData.ExData != null)
            {
                m_PlayerData = wndData.ExData as ClientData.RoomPlayerData;
            }
        }

        /// <summary>
        /// Any "GetOtherRoleInfo" message marks the window ready. The payload is not compared with
        /// m_PlayerData.
        /// </summary>
        void OnGetPlayerInfoRes(ClientData.OtherPlayerInfo player)
        {
            ReadyShow = true;
        }
   
        public override void OnHideWnd()
        {
            base.OnHideWnd();
            m_IsShow = false;
            if (frameAsset != null)
            {
                frameAsset.Destroy();
                frameAsset = null;
            }

            texFrame.mainTexture = null;
            texIocn.mainTexture = null;
            // Buttons are hidden and the list is cleared, because ShowItems builds new buttons
            // only when the list is empty.
            for (int i = 0, length = quickActionItemList.Count; i < length; i++)
            {
                quickActionItemList[i].Hide();
            }
            quickActionItemList.Clear();
            reverseAR.OnFinishedAllActionsEvent -= HidePanel;
            // Releases the dynamic frame effect loaded under the same id, 39, in OnShowWnd.
            GameHelper.UnLoadEffect_DynamicFrame(39);
        }
        
        public override void RegisterMessage() {
            base.RegisterMessage();
            Messenger<OtherPlayerInfo>.AddListener("GetOtherRoleInfo", OnGetPlayerInfoRes);
            Messenger.AddListener("RoomHideQuickOperationPanel", HidePanel);
            Messenger.AddListener(ClientRoom.str_NotifyChangeRoomHostSucHandle, OnChangeRoomHostSuc);
            Messenger<EChangeRoomHostRes>.AddListener(ClientRoom.str_CallbackChangeRoomHostFail, OnChangeRoomHostFail);
            Messenger<RoomPlayerData>.AddListener("Str_OnFriendApplyClick", AddFriend);
        }
        
        public override void RemoveMessage() {
            base.RemoveMessage();
            Messenger<OtherPlayerInfo>.RemoveListener("GetOtherRoleInfo", OnGetPlayerInfoRes);
            Messenger.RemoveListener("RoomHideQuickOperationPanel", HidePanel);
            Messenger.RemoveListener(ClientRoom.str_NotifyChangeRoomHostSucHandle, OnChangeRoomHostSuc);
            Messenger<EChangeRoomHostRes>.RemoveListener(ClientRoom.str_CallbackChangeRoomHostFail, OnChangeRoomHostFail);
            Messenger<RoomPlayerData>.RemoveListener("Str_OnFriendApplyClick", AddFriend);
        }

        /// <summary>
        /// Closes only when m_IsShow is false, which HidePanel guarantees.
        /// </summary>
        private void HideGameWnd()
        {
            if (!m_IsShow)
            {
                UIManager.HideUIWnd(UIID);
            }
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(m_BgBtn).onClick = OnCickBgBtn;
        }
        
        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_quick_action;
        }

        /// <summary>
        /// Builds buttons once per show, spaced 360/count degrees apart on a 180-unit circle. A
        /// count of 0 is treated as 1 to avoid dividing by zero. With 4 actions the step is 90°,
        /// giving (180,0), (0,180), (-180,0), (0,-180). A skipped Track entry does not advance i,
        /// but the step still uses the full count, so 4 types with Track skipped give buttons at
        /// 0°, 90° and 180°.
        /// </summary>
        private void ShowItems()
        {
            if (quickActionItemList.Count == 0)
            {
                List<QuickActionType> actionTypes = CSingleton<ClientRoom>.Singleton.GetQuickOperationList();
                float raduis = 180f;
                Vector3 centerPos = Vector3.zero;
                var itemCount = actionTypes.Count == 0 ? 1 : actionTypes.Count;
                float singleAngle = (360f / itemCount) * Mathf.Deg2Rad;
                int i = 0;
                foreach (var item in actionTypes)
                {
                    // 如果检查模式下 不显示追踪按钮
                    if (!GameDefine.IsTrackOpen && item == QuickActionType.Track)
                    {
                        continue;
                    }
                    GameObject tempGo = itemParentObj.AddChild(itemObj);
                    tempGo.name = item.ToString().ToLowerInvariant();
                    var btnCtrl = tempGo.GetComponent<QuickActionBtnItemCtrl>();
                    float xX = raduis * Mathf.Cos(singleAngle * i);
                    float yY = raduis * Mathf.Sin(singleAngle * i);
                    Vector3 pos = new Vector3(xX, yY, 0) + centerPos;
                    btnCtrl.InitInfo(m_PlayerData, item, pos);
                    quickActionItemList.Add(btnCtrl);
                    i++;
                }
                // Hook for subclasses, run after the buttons exist.
                SetQuickActionItem();
            }
        }

        protected virtual void SetQuickActionItem()
        {

        }
        
        /// <summary>
        /// Starts the closing animation only. The window is hidden when that animation's finish
        /// event calls HidePanel.
        /// </summary>
        private void OnCickBgBtn(GameObject go)
        {
            if (null != reverseAR)
            {
                reverseAR.Run();
            }
        }
        
        /// <summary>
        /// Clears m_IsShow first so HideGameWnd goes on to close the window.
        /// </summary>
        protected void HidePanel()
        {
            m_IsShow = false;
            HideGameWnd();
        }

        /// <summary>
        /// Called by the marry room when a player leaves. It closes only when the window is active
        /// and showing that role.
        /// </summary>
        public void QuitPlayerIsHideQuickWndByPos(uint delID)
        {
            if (gameObject.activeSelf && m_PlayerData != null && m_PlayerData.roleId == delID)
            {
                HidePanel();
            }
        }

        public void AddFriend(ClientData.RoomPlayerData player)
        {
            CSingleton<ClientFriend>.Singleton.FriendApply(player.roleId, player.sextype, player.roleName);
        }
        
        /// <summary>
        /// The wait indicator stays up until OnChangeRoomHostSuc or OnChangeRoomHostFail removes
        /// it.
        /// </summary>
        public void SendChangeRoomHost(short newHostPos)
        {
            UIMessageMgr.ShowMsgWait(true);
            CSingleton<ClientRoom>.Singleton.SendMsgChangeRoomHost(newHostPos);
        }
        
        public void OnChangeRoomHostSuc()
        {
            UIMessageMgr.ShowMsgWait(false);
            UIManager.HideUIWnd(m_UIID);
        }

        /// <summary>
        /// Hides the window in every case, but shows a message only for codes other than Success.
        /// </summary>
        public void OnChangeRoomHostFail(EChangeRoomHostRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            UIManager.HideUIWnd(m_UIID);
            if (res != EChangeRoomHostRes.EChangeRoomHostRes_Success)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.ToString()));
            }
        }
    }
}
