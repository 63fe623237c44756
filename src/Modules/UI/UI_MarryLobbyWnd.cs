/*
 * Marriage lobby window. On show it enters the server lobby, hooks vertical slide events for
 * paging, and reads the required intimacy level from config. For an unmarried player it then
 * checks the goals for hosting a wedding (having a lover, intimacy level, a usable ring) and
 * switches guide buttons to match; married players see a photo frame instead. Room lists arrive
 * per page through Messenger and fill fixed cells and a slider. Window data can request one
 * automatic room entry after the first list response. Hiding exits the lobby, unhooks the slide
 * handlers and releases the images.
 */
using ClientData;
using Common;
using Common.Messenger;
using System.Collections.Generic;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    /// <summary>
    /// 婚宴大厅
    /// </summary>
    public class UI_MarryLobbyWnd : UIWndBase, ILobbyFun
    {
        [SerializeField] private GameObject btnClose;

        [SerializeField] private UITexture txBG;

        [SerializeField] private UITexture txPhotoFrame;
        [SerializeField] private UITexture txSelfIcon;
        [SerializeField] private UITexture txPartnerIcon;
        [SerializeField] private GameObject marriedObj;
        [SerializeField] private GameObject spinsterhoodObj;
        [SerializeField] private UILabel lblSelfName;
        [SerializeField] private UILabel lblPartnerName;

        [SerializeField] private UIScrollView roomListView;
        [SerializeField] private UISlider roomSlider;
        [SerializeField] private UICheckBox emptyRooms;
        [SerializeField] private UI_Cell_MarryRoomInfo[] roomCells;

        [SerializeField] private GameObject btnCreateRoom;
        [SerializeField] private GameObject btnQuickEnter;
        [SerializeField] private GameObject btnFindRoom;

        [SerializeField] private UI_SearchRoomCtrl searchRoomCtrl;

        [SerializeField] private UI_RoomPwd uiRoomPwd;

        [SerializeField] private GameObject btnFindLovers;
        [SerializeField] private GameObject btnHoistingIntimacy;
        [SerializeField] private GameObject btnBuyRing;
        [SerializeField] private GameObject btnPutonRing;

        /// <summary>
        /// Done markers indexed 0, 1 and 2 for goals one to three, so at least three entries are
        /// needed.
        /// </summary>
        [SerializeField] private GameObject[] targetEnoughObjs;
        [SerializeField] private UILabel lblLoverLevelTarget;

        private MainImageAssetItem bgAsset;
        private MainImageAssetItem photoFrameAsset;

        /// <summary>
        /// Set when the window is opened with MarryLobbyExtendData and cleared once the delayed
        /// entry is scheduled, so only the first list response triggers it.
        /// </summary>
        private bool isAutoEnter;
        private MarryLobbyExtendData extendData;

        /// <summary>
        /// Goal 1 means a couple record exists. Goal 2 means the intimacy level reaches
        /// needLoverLevel. Goal 3 means the equipped ring has not been used for a marriage. Goal 4
        /// means no ring is worn but the bag holds an unused one. These flags are only set in the
        /// unmarried branch of OnShowWnd.
        /// </summary>
        private bool isEnoughTarget1 = false;
        private bool isEnoughTarget2 = false;
        private bool isEnoughTarget3 = false;
        private bool isEnoughTarget4 = false;

        /// <summary>
        /// True when the equipped ring has already been used. CreateNewRoom uses it to choose the
        /// buy-again message.
        /// </summary>
        private bool isEquipedUsedRing = false;

        private uint intimacyLevel = 0;
        /// <summary>
        /// Replaced by the config value on every show; 1 only applies before the first show.
        /// </summary>
        private int needLoverLevel = 1;
        private bool isFindEmptyRoom;

        /// <summary>
        /// Divisor for turning the server's total room count into a page count. It is not sent with
        /// the request.
        /// </summary>
        private ushort perPageMaxCount = 6;
        /// <summary>
        /// Zero-based page index. totalPage stays 0 until the first list response arrives.
        /// </summary>
        private int currPage;
        private int totalPage;

        #region 基础UI方法

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_marry_lobby;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();

            // Gives the password and search sub-controls a reference to this window.
            uiRoomPwd.m_LobbyWnd = this;

            searchRoomCtrl.lobbyWnd = this;

            UIEventListener.Get(btnClose).onClick = OnClickBtnClose;

            UIEventListener.Get(btnCreateRoom).onClick = OnClickBtnCreateMarryRoom;
            UIEventListener.Get(btnQuickEnter).onClick = OnClickBtnQuickEnterRoom;
            UIEventListener.Get(btnFindRoom).onClick = OnClickBtnFindRoom;

            emptyRooms.onChange = OnFindEmptyRoom;

            UIEventListener.Get(btnFindLovers).onClick = OnClickBtnGoFindLovers;
            UIEventListener.Get(btnHoistingIntimacy).onClick = OnClickBtnGoHoistingIntimacy;
            UIEventListener.Get(btnBuyRing).onClick = OnClickBtnGoBuyRing;
            UIEventListener.Get(btnPutonRing).onClick = OnClickBtnGoPutonRing;

            // The paths must match the prefab hierarchy because Transform.Find looks them up by
            // name.
            SafeArea.AddComponent(transform.Find("UI_CommonCurrency/Panel_20/Anchor_TL"), ESafeArea.Left);
            SafeArea.AddComponent(transform.Find("UI_CommonCurrency/Panel_20/Anchor_TR"), ESafeArea.Right, new List<string>() { "CurrencyRoot/Sprite_TopCurrencyBG" });
            SafeArea.AddComponent(transform.Find("Panel_17/Anchor_LC"), ESafeArea.Left);
            SafeArea.AddComponent(transform.Find("Panel_17/Anchor_RC"), ESafeArea.Right);

        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();

            // Each listener added here has to be removed in RemoveMessage with the same key and
            // handler.
            Messenger<GameMsg_S2C_GetRoomListRes>.AddListener(ClientRoom.m_StringResponceQuestLobby, RequestRoomListRes);
            Messenger<EEnterRoomRes>.AddListener(ClientRoom.str_CallbackEnterRoomFail, EnterRoomFailHandle);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();

            Messenger<GameMsg_S2C_GetRoomListRes>.RemoveListener(ClientRoom.m_StringResponceQuestLobby, RequestRoomListRes);
            Messenger<EEnterRoomRes>.RemoveListener(ClientRoom.str_CallbackEnterRoomFail, EnterRoomFailHandle);
        }

        public override void ResetUIData()
        {
            // Also hides the create-marry-room window.
            UIManager.HideUIWnd(m_UIID, UIFlag.ui_create_marry_room);
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            // The lobby is entered before the first list request at the end of this method;
            // OnHideWnd sends the matching exit.
            CSingleton<ClientRoom>.Singleton.SendMsgEnterLobby(CreateRoomType.MarryRoom);
            SlideInPage.slideDir = eSlideInPage.Vertical;
            // These handlers are added on every show and removed in OnHideWnd, so only one pair is
            // attached while the window is shown.
            SlideInPage.EvSlideUp += SlideBGUp;
            SlideInPage.EvSlideDown += SlideBGDown;

            // Int32.Parse throws if config entry 99's f_value is not an integer string.
            needLoverLevel = System.Int32.Parse(Config_t_system_config.Singleton.GetConfig(99u).f_value);
            lblLoverLevelTarget.text = string.Format(Localization.Get("情缘等级 >={0}"), needLoverLevel);

            // Cells are cleared first so old rooms do not show before the first response arrives.
            for (int i = 0, length = roomCells.Length; i < length; i++)
            {
                roomCells[i].InitRoom(null, this);
            }

            searchRoomCtrl.Hide();


            bgAsset = new MainImageAssetItem("UI_BG/", "BG_MarryLobby");
            bgAsset.Load(() =>
            {
                txBG.mainTexture = bgAsset.TexObject;
            });

            if (!CSingleton<ClientCouple>.Singleton.IsMarried)
            {
                spinsterhoodObj.SetActive(true);

                //个人头像及名字
                lblSelfName.text = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleName;
                lblSelfName.color = MarryCommonDef.GetLoversNameColor(CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex);
                PhotoLoadHelp.instance.LoadPhotoHeadItem(CSingleton<ClientPlayer>.Singleton.RoleInfo.SereverID,
                CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID, CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex, (_data) =>
                {
                    txSelfIcon.mainTexture = _data.texture;
                });

                //情侣头像及名字
                if (CSingleton<ClientCouple>.Singleton.CoupleInfo != null)
                {
                    isEnoughTarget1 = true;
                    lblPartnerName.cachedGameObject.SetActive(true);

                    uint loverRoleID = 0;
                    // Called with the local role ID to get the partner's role ID, which then
                    // supplies the name and photo.
                    CSingleton<ClientCouple>.Singleton.CoupleInfo.TryGetCoupleId(CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID, out loverRoleID);
                    string strLoverName = string.Empty;
                    CSingleton<ClientCouple>.Singleton.CoupleInfo.TryGetName(loverRoleID, out strLoverName);
                    lblPartnerName.text = strLoverName;
                    lblPartnerName.color = MarryCommonDef.GetLoversNameColor(CSingleton<ClientCouple>.Singleton.GetLoverSexType);
                    PhotoLoadHelp.instance.LoadPhotoHeadItem(CSingleton<ClientPlayer>.Singleton.RoleInfo.SereverID,
                    loverRoleID, CSingleton<ClientCouple>.Singleton.GetLoverSexType, (_data) =>
                    {
                        txPartnerIcon.mainTexture = _data.texture;
                    });

                    //情缘等级情况
                    uint o_curTotalIntimacyValue;
                    uint o_levelMaxIntimacyValue;
                    uint intimacy = (uint)CSingleton<ClientCouple>.Singleton.CoupleInfo.m_nIntimacy;
                    // Converts raw intimacy to a level; the two out values are not used here. For
                    // example, with needLoverLevel 3 and a computed level 2, goal 2 stays false.
                    intimacyLevel = UI_CoupleInfo.CalcIntimacyLevel(intimacy, out o_curTotalIntimacyValue, out o_levelMaxIntimacyValue);
                    //只需要判断，不用做任何其他提示
                    if (intimacyLevel >= needLoverLevel)
                    {
                        isEnoughTarget2 = true;
                    }
                }
                else
                {
                    lblPartnerName.cachedGameObject.SetActive(false);
                }

                //戒指情况
                List<ClientItemData> ringItemList = CSingleton<ClientItem>.Singleton.GetFilteredBagOfSpecial(ItemBagFilter_Special.Ring);

                // When a ring is worn, goal 3 starts true. It is turned off if the first equipped
                // ring found in the bag list has already been used; the loop stops at that first
                // equipped ring either way.
                if (CSingleton<ClientItem>.Singleton.IsEquipCurrTypeEquip(ItemCloth_3rdType.Ring))
                {
                    isEnoughTarget3 = true;
                    for (int i = 0; i < ringItemList.Count; i++)
                    {
                        if (ringItemList[i].IsEquiped)
                        {
                            if (CSingleton<ClientCouple>.Singleton.HasUsedRing(ringItemList[i].SingleID))
                            {
                                isEquipedUsedRing = true;
                                isEnoughTarget3 = false;
                                break;
                            }
                            else
                            {
                                break;
                            }
                        }
                    }
                }
                else
                {
                    // With no ring worn, goal 4 is set by the first bag ring not yet used in a
                    // marriage.
                    for (int i = 0; i < ringItemList.Count; i++)
                    {
                        if (!CSingleton<ClientCouple>.Singleton.HasUsedRing(ringItemList[i].SingleID))
                        {
                            isEnoughTarget4 = true;
                            break;
                        }
                    }
                }

                //目标达成UI绑定
                btnFindLovers.SetActive(!isEnoughTarget1);
                targetEnoughObjs[0].SetActive(isEnoughTarget1);

                btnHoistingIntimacy.SetActive(!isEnoughTarget2);
                targetEnoughObjs[1].SetActive(isEnoughTarget2);

                // Neither ring goal met: show the buy button. Only goal 4 met: show the put-on
                // button. Goal 3 met: hide both and show the done marker. An equipped but used
                // ring ends up on the buy path.
                btnBuyRing.SetActive(!isEnoughTarget3 && !isEnoughTarget4);
                btnPutonRing.SetActive(!isEnoughTarget3 && isEnoughTarget4);
                targetEnoughObjs[2].SetActive(isEnoughTarget3);
            }
            else
            {
                spinsterhoodObj.SetActive(false);
                photoFrameAsset = new MainImageAssetItem("UI_BG/", "BG_Marry_1");
                photoFrameAsset.Load(() =>
                {
                    txPhotoFrame.mainTexture = photoFrameAsset.TexObject;
                });
            }

            RequestRoomList();

            // A non-null ExData must be MarryLobbyExtendData. The room is entered after the first
            // list response, not here.
            if (wndData.ExData != null)
            {
                isAutoEnter = true;
                extendData = (MarryLobbyExtendData)wndData.ExData;
            }
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();

            CSingleton<ClientRoom>.Singleton.SendMsgExitLobby();

            SlideInPage.EvSlideUp -= SlideBGUp;
            SlideInPage.EvSlideDown -= SlideBGDown;

            if (bgAsset != null)
            {
                txBG.mainTexture = null;
                bgAsset.Destroy();
                bgAsset = null;
            }

            if (photoFrameAsset != null)
            {
                txPhotoFrame.mainTexture = null;
                photoFrameAsset.Destroy();
                photoFrameAsset = null;
            }

            txSelfIcon.mainTexture = null;
            txPartnerIcon.mainTexture = null;
        }

        #endregion

        #region 房间列表分页

        private void OnFindEmptyRoom(UICheckBox checkBox)
        {
            // Only the stored flag changes; no request is sent here.
            isFindEmptyRoom = checkBox.value;
        }

        private void SlideBGUp()
        {
            // Clamped at the last page (page 0 when there are none), so sliding past the end asks
            // for the last page again; the server's m_nCurPage then replaces currPage in the
            // response.
            currPage++;
            if (currPage >= totalPage)
            {
                currPage = System.Math.Max(totalPage - 1, 0);
            }
            RequestRoomList();
        }

        private void SlideBGDown()
        {
            // Clamped at 0, so sliding down on the first page asks for page 0 again.
            currPage--;
            if (currPage <= 0)
            {
                currPage = 0;
            }
            RequestRoomList();
        }

        /// <summary>
        /// Clamps currPage into 0..totalPage-1, with 0 when totalPage is 0. For example, currPage 5
        /// with 3 pages becomes 2. Before any response, totalPage is 0, so the first request is
        /// always for page 0.
        /// </summary>
        public void RequestRoomList()
        {
            //第一页
            if (currPage < 0)
            {
                currPage = 0;
            }
            //最后一页
            if (currPage >= totalPage)
            {
                currPage = System.Math.Max(totalPage - 1, 0);
            }

            CSingleton<ClientRoom>.Singleton.SendMsgGetRoomList(true, 0, (ushort)currPage);
        }

        private void RequestRoomListRes(GameMsg_S2C_GetRoomListRes msg)
        {
            // The page index in the response replaces the local one, so the server's page wins
            // over the clamped request.
            currPage = msg.m_nCurPage;

            // The page count is rounded up. For example, 13 rooms at 6 per page give ceil(2.17) =
            // 3 pages, and 0 rooms give 0 pages.
            totalPage = (int)System.Math.Ceiling(1f * msg.m_nTotalCount / perPageMaxCount);
            if (totalPage < 0)
            {
                totalPage = 0;
            }

            if (totalPage == 0)
            {
                roomSlider.value = 0;
            }
            else
            {
                // Position is (page+1)/pages. For example, zero-based page 1 of 3 gives 2/3, and
                // the last page gives 1.
                roomSlider.value = 1f * (currPage + 1) / totalPage;
            }

            int cnt = msg.m_RoomInfoList.Count;
            // Cells past the returned rooms are cleared. Returned rooms beyond the number of cells
            // are not shown.
            for (int i = 0, length = roomCells.Length; i < length; i++)
            {
                if (i < cnt)
                {
                    roomCells[i].InitRoom(msg.m_RoomInfoList[i], this);
                }
                else
                {
                    roomCells[i].InitRoom(null, this);
                }
            }
            roomListView.ResetPosition();

            if (isAutoEnter)
            {
                UIMessageMgr.ShowMsgWait(true);
                isAutoEnter = false;

                // Shows the wait indicator and delays entry by one second through
                // MonoBehaviour.Invoke. The name passed must match the method name.
                Invoke(nameof(InvokeEnterRoom), 1f);
            }
        }

        private void InvokeEnterRoom()
        {
            // The wait indicator is hidden here and shown again right away by EnterRoom, which
            // keeps it up until the server answers.
            UIMessageMgr.ShowMsgWait(false);
            EnterRoom(extendData.roomId, extendData.roomPwd);
        }

        #endregion

        #region 点击处理

        private void OnClickBtnClose(GameObject go)
        {
            UIManager.HideUIWnd(UIID);
            // If the task window opened this lobby, closing the lobby reopens the task window.
            if (PreUIID == UIFlag.ui_task)
            {
                UIManager.ShowUISync(UIFlag.ui_task);
            }
        }

        private void OnClickBtnCreateMarryRoom(GameObject go)
        {
            CreateNewRoom();
        }

        private void OnClickBtnQuickEnterRoom(GameObject go)
        {
        }

        private void OnClickBtnFindRoom(GameObject go)
        {
            searchRoomCtrl.Show();
        }


        public void EnterRoom(uint roomId, string pwd)
        {
            UIMessageMgr.ShowMsgWait(true);
            // The flag is set before the request is sent; EnterRoomFailHandle resets it when entry
            // fails.
            CSingleton<ClientRoom>.Singleton.IsEnterMarryRoom = true;
            // Gives the password control this room ID, so it knows the room if the server asks for
            // a password.
            uiRoomPwd.Prepare(roomId);
            CSingleton<ClientRoom>.Singleton.SendMsgEnterRoom(roomId, pwd);
        }

        public void CreateNewRoom()
        {
            // The married check comes first because the goal flags are only computed for unmarried
            // players. The remaining checks follow goal order, and each failure shows one message
            // and returns.
            if (CSingleton<ClientCouple>.Singleton.IsMarried)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("您已结婚，不能创建房间。"));
                return;
            }

            if (!isEnoughTarget1)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("您还未有情侣，不能创建房间。"));
                return;
            }

            if (!isEnoughTarget2)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(string.Format(Localization.Get("创建房间，需要{0}级的情缘等级。"), needLoverLevel.ToString()));
                return;
            }

            // The ring message depends on the state: a used ring offers buying, an unused bag ring
            // offers putting it on, and otherwise buying is offered. Each OK callback goes to the
            // matching bag or mall page.
            if (!isEnoughTarget3)
            {
                if (isEquipedUsedRing)
                {
                    UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("当前佩戴的戒指已经使用过，请重新购买！"),
                        () =>
                        {
                            OnClickBtnGoBuyRing(null);
                        });
                }
                else
                {
                    if (isEnoughTarget4)
                    {
                        UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("创建房间，需要佩戴戒指，是否前去佩戴？"),
                            () =>
                            {
                                OnClickBtnGoPutonRing(null);
                            });
                    }
                    else
                    {
                        UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("创建房间，需要佩戴戒指，是否前去购买？"),
                            () =>
                            {
                                OnClickBtnGoBuyRing(null);
                            });
                    }
                }
                return;
            }

            // All goals are met, so the room selection window opens on the create-marry-room page
            // with the MarryRoom type.
            UIManager.ShowUISync(UIFlag.ui_select_room, UIFlag.ui_create_marry_room, UIFlag.none, false, CreateRoomType.MarryRoom, UIFlag.none);
        }

        #endregion


        private void EnterRoomFailHandle(EEnterRoomRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            CSingleton<ClientRoom>.Singleton.IsEnterMarryRoom = false;
            // A password-required result opens the password box. Any other result is shown using
            // the enum value's name as the localization key.
            if (res == EEnterRoomRes.EEnterRoomRes_RequirePassword)
            {
                //显示密码输入框
                uiRoomPwd.gameObject.SetActive(true);
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.ToString()));
            }
        }

        private void OnClickBtnGoFindLovers(GameObject go)
        {
            // Opens personal info on the couple tab, passing this lobby's flag.
            UI_PersonalInfoNewWnd.Content wndData = new UI_PersonalInfoNewWnd.Content()
            {
                SelectedTag = UI_PersonalInfoNewWnd.TagType.Couple,
                SelectedSettingTag = UISettingCtrl.TagType.BaseSetting
            };
            UI_PersonalInfoNewWnd.Create(UIFlag.ui_marry_lobby, wndData, UIFlag.ui_marry_lobby);
        }

        private void OnClickBtnGoHoistingIntimacy(GameObject go)
        {
            if (!isEnoughTarget1)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("请先寻找情侣。"));
                return;
            }
            // Only shows a hint; it does not navigate anywhere.
            UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("情侣共舞可提升情缘等级！"));
        }

        private void OnClickBtnGoBuyRing(GameObject go)
        {
            // The same call as putting on a ring, except that the sub-page is the mall instead of
            // the bag.
            UIManager.ShowUISync(UIFlag.ui_bag, UIFlag.ui_mall, UIFlag.ui_marry_lobby, false, null, UIFlag.ui_marry_lobby);
        }

        private void OnClickBtnGoPutonRing(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_bag, UIFlag.ui_bag, UIFlag.ui_marry_lobby, false, null, UIFlag.ui_marry_lobby);
        }

        /// <summary>
        /// Passed as ExData to request one automatic entry into this room with this password.
        /// </summary>
        public class MarryLobbyExtendData
        {
            public uint roomId;
            public string roomPwd;
        }
    }
}
