/*
 * Lets the player pick a room from a paged list. On show it records the current room type and ID,
 * prepares the pooled cells once, and requests page 0. Each response for a newer page appends its
 * rooms, re-sorts the whole list and resizes the wrap content. A momentum scroll that brings the
 * last row above downPos requests the next page while fewer than totalCount rooms are loaded.
 * Clicking a widget sets curRoomID, and OK sends a switch request; success leaves the current room
 * and enters the new stage, while failure shows a message for the code.
 */
using UnityEngine;
using System.Collections.Generic;
using JallaRa;
using ClientData;
using Common;
using Common.Messenger;

namespace Modules.UI
{
    public class UI_ChangeRoomWnd : UI_AutoSortDepthWnd
    {
        [SerializeField] UILabel 		lblRoomName;
		[SerializeField] GameObject		btnOK;
		[SerializeField] GameObject		btnCancel;
		[SerializeField] BackAndForthWindow m_anim;

        [SerializeField] UIWrapContentHelper m_WrapContentHelp;
        [SerializeField] GameObject m_CellPrefab;
		[SerializeField] Transform downPos;

        /// <summary>
        /// One widget per pooled cell, indexed by wrapIndex in OnInitializeItem.
        /// </summary>
        List<UI_ChangeRoomWidget> m_WidgetList = new List<UI_ChangeRoomWidget>();
        
        private CreateRoomType m_RoomType;
        [HideInInspector]
        public CreateRoomType RoomType = CreateRoomType.SpriteRoom;

        private List<RoomBriefInfo> m_RoomList;

        /// <summary>
        /// The selected room, which starts as the current room in OnShowWnd; pressing OK without
        /// choosing another room shows a tip instead of sending a request.
        /// </summary>
        [HideInInspector]
        public uint curRoomID = 0;
        
        /// <summary>
        /// Starts at -1 so the page 0 response passes the newer-page check.
        /// </summary>
        private int curPage = -1;
        private int totalCount = 0;

        //为了判断是否请求
        bool isGetRoomList = false;
        //为了判断最后一个显示没显示
        bool isShowLastCell = false;
		Transform lastTrans;

		public static void Create() {
			UIManager.ShowUISync(UIFlag.ui_change_line,UIFlag.ui_change_room);
		}

		#region UI_BaseWnd method
		protected override UIFlag UIFlag
		{
			get { return Modules.UI.UIFlag.ui_change_room; }
		}

		public override void InitWndOnAwake()
		{
			base.InitWndOnAwake();
			UIEventListener.Get(this.btnOK).onClick = this.OnClickBtnOK;
			UIEventListener.Get(this.btnCancel).onClick = this.OnClickCloseWnd;
			m_WrapContentHelp.onInitItem = OnInitializeItem;
		}

		public override void RegisterMessage()
		{
			base.RegisterMessage();
			// Each listener added here is removed in RemoveMessage under the same message name.
			Messenger<GameMsg_S2C_GetRoomListRes>.AddListener(ClientRoom.m_StringResponceQuestLobby, OnGetRoomListRes);
			Messenger<GameMsg_S2C_CreateRoomSuc>.AddListener(ClientRoom.m_StringCallBackCreateRoomSuc, OnSwithchRoomSuc);
			Messenger<uint>.AddListener(ClientRoom.str_CallbackSwitchRoomFail, OnSwithchRoomFail);
		}

		public override void RemoveMessage()
		{
			base.RemoveMessage();
			Messenger<GameMsg_S2C_GetRoomListRes>.RemoveListener(ClientRoom.m_StringResponceQuestLobby, OnGetRoomListRes);
			Messenger<GameMsg_S2C_CreateRoomSuc>.RemoveListener(ClientRoom.m_StringCallBackCreateRoomSuc, OnSwithchRoomSuc);
			Messenger<uint>.RemoveListener(ClientRoom.str_CallbackSwitchRoomFail, OnSwithchRoomFail);
		}

		void OnMomentumMove () {
            // A request goes out only when all of these hold: the cells are ready, a list is
            // loaded, it is shorter than totalCount, no request is pending, the last row is bound,
            // and that row sits above downPos.
            if (m_WrapContentHelp.WasInitPrefab && null != m_RoomList  
                && m_RoomList.Count < totalCount && !isGetRoomList 
                && lastTrans != null && isShowLastCell
				&& lastTrans.position.y > this.downPos.position.y)//滚到底部的时候出发
            {
                isGetRoomList = true;
				UIMessageMgr.ShowMsgWait(true, "");
				// Asks for the page after the newest one received, cast to ushort.
				ClientRoom.Singleton.SendMsgGetRoomList(true, 0, (ushort)(curPage + 1));
            }
        }
		#endregion

        #region 生命周期&自定义函数
        public override void OnShowWnd(Modules.UI.UIWndData wndData)
        {
			m_anim.transform.localScale = new Vector3(0.1f, 0.1f, 1);
            base.OnShowWnd(wndData);
            // The title is set only for the three types below; any other type keeps the existing
            // label text.
            RoomType = ClientRoom.Singleton.CurrRoomInfo.roomType;
            if (RoomType == CreateRoomType.SpriteRoom)
            {
                lblRoomName.text = Localization.Get("精灵城选择");
            }
            else if(RoomType == CreateRoomType.DanceGroupRoom || RoomType == CreateRoomType.DreamIsland)
            {
                lblRoomName.text = Localization.Get("房间选择");
            }

			curRoomID = ClientRoom.Singleton.CurrRoomInfo.roomNum;

			m_WrapContentHelp.WrapContent.CachedView.onMomentumMove = OnMomentumMove;
			// Cells are prepared once, and m_WidgetList is filled only then, so list positions
			// match wrap indices on every later show.
			if(!m_WrapContentHelp.WasInitPrefab)
			{
				List<GameObject> cells = m_WrapContentHelp.PrepareCell(m_CellPrefab);
				for(int i = 0, count = cells.Count; i < count; i ++)
				{
					UI_ChangeRoomWidget widget = cells[i].GetComponent<UI_ChangeRoomWidget>();

					if(widget)
					{
						widget.HideUI();
						m_WidgetList.Add(widget);
					}
				}
			}
			UIMessageMgr.ShowMsgWait(true, "");
			isGetRoomList = true;
			// isGetRoomList blocks scroll-triggered requests until this first response clears it.
			ClientRoom.Singleton.SendMsgGetRoomList(true, 0, 0);
        }

		void OnClickBtnOK(GameObject go)
		{
            // Compares the selection with the room the player is in now, not with the value set on
            // show.
            if (curRoomID == ClientRoom.Singleton.CurrRoomInfo.roomNum)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("您已在当前房间！"));
                return;
            }
			
			UIMessageMgr.ShowMsgWait(true, "");
			ClientRoom.Singleton.SendMsgSwitchRoom(curRoomID);
		}

		void OnClickCloseWnd(GameObject go)
		{
			CloseAfterAnim();
		}
		void CloseAfterAnim()
		{
			m_anim.Hide();
			m_anim.OnHide = Close;
		}
        #endregion

        #region 服务器消息响应
		void OnGetRoomListRes(GameMsg_S2C_GetRoomListRes res)
		{
            isGetRoomList = false;
            UIMessageMgr.ShowMsgWait(false, "");
            // A response for a page no newer than the last one only clears the pending flag and
            // the indicator; for example, after pages 0 and 1, a repeated page 1 is dropped.
            if (res.m_nCurPage > curPage)
            {
                curPage = res.m_nCurPage;
                totalCount = res.m_nTotalCount;
                if (null == m_RoomList)
                {
                    m_RoomList = new List<RoomBriefInfo>();
                }
                m_RoomList.AddRange(res.m_RoomInfoList);
				// Full rooms sort after non-full ones, then by ascending room ID. Equal IDs return
				// 0, so the order of duplicate IDs is not stable.
				m_RoomList.Sort((RoomBriefInfo a, RoomBriefInfo b) =>
				{
					//把满员的房间沉底
					bool isFullA = a.m_nCurCount == a.m_nCapacity;
					bool isFullB = b.m_nCurCount == b.m_nCapacity;
					if(isFullA && !isFullB)
					{
						return 1;
					}
					else if(!isFullA && isFullB)
					{
						return -1;
					}
					if(a.m_nRoomID < b.m_nRoomID)
					{
						return -1;
					}
					else
					{
						return a.m_nRoomID > b.m_nRoomID ? 1 : 0;
					}
				});
                m_WrapContentHelp.SetItemRange(m_RoomList.Count);
                m_WrapContentHelp.UpdateAllItem();
            }
		}

		void OnInitializeItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
		{
			// minIndex is the data index; cells past the end of the list are hidden.
			if(minIndex >= m_RoomList.Count)
			{
				m_WidgetList[wrapIndex].HideUI();
				return;
			}
			m_WidgetList[wrapIndex].ShowUI(m_RoomList[minIndex], minIndex, this);
			// isShowLastCell is overwritten on every item update, so it reflects the cell updated
			// most recently; lastTrans keeps the last row's transform for OnMomentumMove.
			if(minIndex == m_RoomList.Count - 1)
			{
				isShowLastCell = true;
				this.lastTrans = m_WidgetList[wrapIndex].CachedTransform;
			}
			else
			{
				isShowLastCell = false;
			}
		}

        public void OnClickWidget(uint roomID)
        {
            // Clicking the room that is already selected skips the refresh.
            if (curRoomID != roomID)
            {
                curRoomID = roomID;
                for (int i = 0; i < m_WidgetList.Count; i++)
                {
                    m_WidgetList[i].RefreshSelected();
                }
            }
        }
		void OnSwithchRoomSuc(GameMsg_S2C_CreateRoomSuc suc)
		{
			UIMessageMgr.ShowMsgWait(false, "");
			// The loading window is shown before the type check, so DreamIsland also gets it
			// before returning.
			UIMessageMgr.ShowLoadingWnd(0, true);

            if(ClientRoom.Singleton.CurrRoomInfo.roomType == CreateRoomType.DreamIsland)
                return;

			AppInterface.RoomModule.QuitRoom();

            Room.RoomParam param = new Room.RoomParam();
			// If the type matches none of the branches below, the room is entered as DanceGroup
			// with no stage name set.
			Room.eRoomModel curModel = Room.eRoomModel.DanceGroup;
			if (ClientRoom.Singleton.CurrRoomInfo.roomType == CreateRoomType.DanceGroupRoom)
			{
                param.m_StageName = ClientDanceRegiment.DanceGroupStageName;
				curModel = Room.eRoomModel.DanceGroup;
			}
			else if (ClientRoom.Singleton.CurrRoomInfo.roomType == CreateRoomType.SpriteRoom)
			{
				param.m_StageName = "SpiritStage";
				curModel = Room.eRoomModel.SpiritCity;
			}
			else if (ClientRoom.Singleton.CurrRoomInfo.roomType == CreateRoomType.Japan)
			{
				param.m_StageName = "JapanStage";
				param.m_StageID = 80001;
				curModel = Room.eRoomModel.Japan;
			}
			else if (ClientRoom.Singleton.CurrRoomInfo.roomType == CreateRoomType.Hawaii)
			{
				param.m_StageName = "HawaiiStage";
				param.m_StageID = 90001;
				curModel = Room.eRoomModel.Hawaii;
			}else if (ClientRoom.Singleton.CurrRoomInfo.roomType == CreateRoomType.DreamIsland)
			{
				Item_t_scene scene = Config_t_scene.Singleton.GetSceneByType(SceneType.DreamIsLand);
				param.m_StageName=scene.f_Resources;
				param.m_StageID=scene.f_SceneID;
				curModel=Room.eRoomModel.DreamIsLand;
			}
			AppInterface.RoomModule.EnterRoom(curModel, param);
		}

		void OnSwithchRoomFail(uint msgCode)
		{
			UIMessageMgr.ShowMsgWait(false, "");
            // Code 0 shows nothing; any other code is used as a localization key.
            if (msgCode != 0)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get(msgCode.ToString()));
            }
		}
		#endregion
	}
}
