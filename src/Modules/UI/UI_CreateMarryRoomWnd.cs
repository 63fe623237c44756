/*
 * Drives the window for creating a wedding room. On show it loads the wedding scene configs into a
 * content grid, shows the selected scene's name and colours the arrow buttons to show whether the
 * selection can move further. Arrow clicks step the grid's CurrSceneId within a range that runs
 * from the first config's scene ID to that ID plus totalSceneCount minus one, and slide the scroll
 * view by a fixed offset. Confirming creates the room at once for a single player. Otherwise it
 * first requests the partner's info and checks both players' levels against an unlock threshold.
 * Listeners added in OnShowWnd are removed in OnHideWnd, so the two must stay paired.
 */
using UnityEngine;
using System.Collections.Generic;
using JallaRa.Network.Utility;
using JallaRa;
using Vectrosity;
using ClientData;
using Common.Messenger;
using Common;

//创建婚房UI界面

namespace Modules.UI
{
    public class UI_CreateMarryRoomWnd : UIWndBase
    {
        /// <summary>
        /// Pixels the scroll view moves per arrow step; the panel's clip offset moves the opposite
        /// way by the same amount.
        /// </summary>
        private int m_OffsetX = 300;
        /// <summary>
        /// Holds the localized default room name until the player clicks the name input; while it
        /// is non-empty, CreateRoom uses it instead of whatever the input shows.
        /// </summary>
        private string m_DefultName = "";
        private int m_maxLength = 12;                                   //房间名称最大长度
        /// <summary>
        /// Message name that triggers SetRoomName, so other code can ask this window to refresh the
        /// displayed scene name.
        /// </summary>
        private const string refreshSceneName = "RefreshCreateRoomSceneName";
        [SerializeField]private GameObject m_CancelBtn;                 //取消按钮
        [SerializeField]private GameObject m_MakeSureBtn;               //创建按钮
        [SerializeField]private UIInput m_RoomName;                     //房间名称
        [SerializeField]private UILabel m_NameLbl;                      //显示房间名称
        [SerializeField]private UIInput m_Password;                     //房间密码
        [SerializeField]private UISprite m_LeftArrowBtn;                //左箭头按钮
        [SerializeField]private UISprite m_RightArrowBtn;               //右箭头按钮
        [SerializeField]private GameObject m_BGGrid;                    //底部背景网格
        [SerializeField]private CreateRoomContentGrid m_CreateRoomContentGrid;
        [SerializeField]private UILabel titleLbl;             
        [SerializeField]private GameObject m_ScrollView;                //ScrolView父物体
        [SerializeField]private GameObject closeBtn;     
        [SerializeField]private UILabel  roomNameLal;     
        private TweenPosition m_TweenPosition;
        private List<Item_t_scene> curModelSceneList;
        /// <summary>
        /// True while a partner-info listener is registered, so repeated confirm clicks don't add
        /// it twice and OnHideWnd knows it must remove it.
        /// </summary>
        private bool m_WaitingCoupleInfo = false;

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            Messenger<ECreateRoomRes>.AddListener(ClientRoom.str_CallbackCreateRoomFail, OnCreateRoomFial);
            Messenger.AddListener(refreshSceneName, SetRoomName);
            // The list must be loaded before InitAllItems and SetArrowColor, which both read it;
            // SetArrowColor reads element 0, so at least one wedding scene config is expected.
            curModelSceneList = Config_t_scene.Singleton.GetRoomDatasByType((int)SceneType.Wedding);
            titleLbl.text = Localization.Get("创建婚房");
            // Puts the view back at its starting position, because arrow steps during an earlier
            // showing leave it shifted.
            ResetScollViewPosition();
            m_DefultName = Localization.Get("CreateRoom_MarryName");
            m_RoomName.value = m_DefultName;
            m_NameLbl.supportEncoding = true;
            m_CreateRoomContentGrid.InitAllItems(curModelSceneList);
            SetRoomName();
            SetArrowColor();
        }
        
        /// <summary>
        /// Unregisters the handlers that OnShowWnd registered, plus the partner-info listener if a
        /// query is still pending, then releases the grid's textures.
        /// </summary>
        public override void OnHideWnd()
        {
            base.OnHideWnd();
            Messenger<ECreateRoomRes>.RemoveListener(ClientRoom.str_CallbackCreateRoomFail, OnCreateRoomFial);
            Messenger.RemoveListener(refreshSceneName, SetRoomName);
            if (m_WaitingCoupleInfo)
            {
                m_WaitingCoupleInfo = false;
                Messenger<OtherPlayerInfo>.RemoveListener("GetOtherRoleInfo", OnGetCoupleInfoRes);
            }
            m_CreateRoomContentGrid.ClearTexture();
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(m_RoomName.gameObject).onClick = ClickInputName;
            UIEventListener.Get(m_CancelBtn).onClick = ClickGoBack;
           UIEventListener.Get(m_MakeSureBtn).onClick = ClickMakeSureBtn;
            UIEventListener.Get(m_LeftArrowBtn.cachedGameObject).onClick = OnClickLeftArrowBtn;
            UIEventListener.Get(m_RightArrowBtn.cachedGameObject).onClick = OnClickRightArrowBtn;
            UIEventListener.Get(closeBtn).onClick = ClickGoBack;
            // On submit, the typed name is cut to m_maxLength characters.
            EventDelegate.Add(m_RoomName.onSubmit, OnSubmitName);
            // The tween is looked up only once and disabled so the background grid does not
            // animate on its own.
            if (null == m_TweenPosition && null != m_BGGrid)
            {
                m_TweenPosition = m_BGGrid.GetComponent<TweenPosition>();
                m_TweenPosition.enabled = false;
            }
        }

        private void OnSubmitName()
        {
            //限制输入名称为12个字符
            m_RoomName.value = CommonFunc.GetStringByLength(m_RoomName.value, m_maxLength);
        }

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_create_marry_room;
        }

        ///点击左箭头按钮
        private void OnClickLeftArrowBtn(GameObject go)
        {
            SetArrowColor();
            // Moves to the next higher scene ID. The upper bound is the first ID plus the count
            // minus one; for example, a first ID of 5 with 3 scenes gives 7. Going past it is
            // clamped back, and the view does not scroll.
            m_CreateRoomContentGrid.CurrSceneId++;
            int offestTotalSecne = 0;
            offestTotalSecne = m_CreateRoomContentGrid.totalSceneCount + (int) curModelSceneList[0].f_SceneID- 1;
            if (m_CreateRoomContentGrid.CurrSceneId > offestTotalSecne)
            {
                m_CreateRoomContentGrid.CurrSceneId = (uint)offestTotalSecne;
                return;
            }
            AdjustScollViewPosition(m_ScrollView, true);
        }

        ///点击右箭头按钮
        private void OnClickRightArrowBtn(GameObject go)
        {
            // Moves to the next lower scene ID, clamped at the first config's scene ID; a clamped
            // step does not scroll the view.
            m_CreateRoomContentGrid.CurrSceneId--;
            if (m_CreateRoomContentGrid.CurrSceneId < curModelSceneList[0].f_SceneID)
            {
                m_CreateRoomContentGrid.CurrSceneId = curModelSceneList[0].f_SceneID;
                return;
            }
            AdjustScollViewPosition(m_ScrollView, false);
        }

        /// <summary>
        /// Each arrow is white when another step is possible in its direction and black at the
        /// bound. With a first ID of 5 and 3 scenes, ID 5 gives a black right arrow and a white
        /// left one, and ID 7 gives the reverse.
        /// </summary>
        private void SetArrowColor()
        {
            int offestTotalSecne = 0;
            int minTotalSecne = 0;
            offestTotalSecne = m_CreateRoomContentGrid.totalSceneCount + (int)curModelSceneList[0].f_SceneID- 1;
            minTotalSecne = (int)curModelSceneList[0].f_SceneID;
            m_LeftArrowBtn.color = m_CreateRoomContentGrid.CurrSceneId < offestTotalSecne ? Color.white : Color.black;
            m_RightArrowBtn.color = m_CreateRoomContentGrid.CurrSceneId > minTotalSecne ? Color.white : Color.black;

        }

        ///调整左右滚动视图,isLeft向左滚动
        private void AdjustScollViewPosition(GameObject scollViewObj, bool isLeft)
        {
            SetArrowColor();
            if (null != scollViewObj)
            {
                Vector3 localPos = scollViewObj.transform.localPosition;
                UIPanel scollViewPanel = scollViewObj.GetComponent<UIPanel>();
                Vector2 clipOffset = scollViewPanel.clipOffset;
                if (isLeft)
                {
                    // The content moves left by m_OffsetX while the clip offset moves right by the
                    // same amount, so the clipping window stays in place and the next item slides
                    // into view.
                    scollViewObj.transform.localPosition = new Vector3(localPos.x - m_OffsetX, localPos.y, localPos.z);  
                    scollViewPanel.clipOffset = new Vector2(clipOffset.x + m_OffsetX, clipOffset.y);  
                }
                else
                {
                    scollViewObj.transform.localPosition = new Vector3(localPos.x + m_OffsetX, localPos.y, localPos.z); 
                    scollViewPanel.clipOffset = new Vector2(clipOffset.x - m_OffsetX, clipOffset.y); 
                }
            }
            // Refreshes the label for the newly selected scene, which also recolours the arrows.
            SetRoomName();
        }

        ///重置ScollView位置
        private void ResetScollViewPosition()
        {
            if (null != m_ScrollView)
            {
                // Fixed starting position and clip offset; arrow steps shift from here in
                // multiples of m_OffsetX.
                m_ScrollView.transform.localPosition = new Vector3(28, 88, 0);
                m_ScrollView.GetComponent<UIPanel>().clipOffset = new Vector2(-2, 0);
            }
        }

        ///点击输入名字
        private void ClickInputName(GameObject go)
        {
            // Clearing the default makes CreateRoom take the input's own value.
            m_DefultName = string.Empty;
        }

        ///点击返回
        private void ClickGoBack(GameObject go)
        {
            UIManager.HideUIWnd(UIID);
        }

        ///确定
        private void ClickMakeSureBtn(GameObject go)
        {
            //1.如果自己不是单身，则查询配偶信息
            if (!CSingleton<ClientCouple>.Singleton.Single)
            {
                // The listener is added once per pending query and removed in the callback or when
                // the window hides.
                if (!m_WaitingCoupleInfo)
                {
                    m_WaitingCoupleInfo = true;
                    Messenger<OtherPlayerInfo>.AddListener("GetOtherRoleInfo", OnGetCoupleInfoRes);
                }
                // The reply arrives as the "GetOtherRoleInfo" message, handled by
                // OnGetCoupleInfoRes, which goes on to CreateRoom if both level checks pass.
                CSingleton<ClientPlayer>.Singleton.GetOtherPlayerInfoAsync(CSingleton<ClientCouple>.Singleton.CoupleId);
            }
            else
            {
                // Single players skip the level check.
                CreateRoom();
            }
        }
        /// <summary>
        /// Unregisters itself first, so it handles one reply per pending query. It then reads the
        /// unlock level from level-lock config 306 and requires both the partner and the local
        /// player to reach it, showing a message and stopping if either falls short.
        /// </summary>
        private void OnGetCoupleInfoRes(OtherPlayerInfo info)
        {
            
            m_WaitingCoupleInfo = false;
            Messenger<OtherPlayerInfo>.RemoveListener("GetOtherRoleInfo", OnGetCoupleInfoRes);
            uint levelThreshold = Config_t_levellock.Singleton.GetConfig(306).f_UnlockLevel;
            if (info.Level < levelThreshold)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(string.Format(Localization.Get("结婚需情侣双方均达到{0}级，您的情侣还不满足条件。"), levelThreshold.ToString()));
                return;
            }
            if (CSingleton<ClientPlayer>.Singleton.RoleInfo.Level < levelThreshold)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(string.Format(Localization.Get("结婚需情侣双方均达到{0}级，您还不满足条件。"), levelThreshold.ToString()));
                return;
            }
            CreateRoom();
        }

        private void CreateRoom()
        {
            // Uses the default name while the input was never clicked, otherwise the input's
            // value.
            string name = m_DefultName.Equals(string.Empty) ? m_RoomName.value : m_DefultName;
            string password = m_Password.value;
            string sensitive = string.Empty;
            // Passes the name by ref and returns the matched word through sensitive, which is then
            // shown in the tip.
            if (FilterSensitiveWords.IsContainSensitiveWords(ref name, out sensitive))
            {
                UIMessageMgr.ShowMessageTips(string.Format(Localization.Get("ContainSensitiveWords"), sensitive));
                return;
            }
            if (FilterSensitiveWords.IsContainSensitiveWords(ref name, out sensitive))
            {
                UIMessageMgr.ShowMessageTips(string.Format(Localization.Get("ContainSensitiveWords"), sensitive));
                return;
            }
            if (name != null)
            {
                // The request carries the name, the password and the grid's current scene ID.
                GameMsg_C2S_CreateRoom cMsg = new GameMsg_C2S_CreateRoom();
                cMsg.m_info = new CreateRoomInfo();
                cMsg.m_info.m_strName = name;
                cMsg.m_info.m_strPassword = password;
                cMsg.m_info.m_nScene = (int)m_CreateRoomContentGrid.CurrSceneId;
                CSingleton<ClientRoom>.Singleton.IsEnterMarryRoom = true;
                // The wait indicator stays up until a reply arrives; OnCreateRoomFial clears it on
                // failure.
                UIMessageMgr.ShowMsgWait(true);
                CSingleton<ClientRoom>.Singleton.SendMsgCreateRoom(cMsg);
            }
        }

        private void OnCreateRoomFial(ECreateRoomRes error)
        {
            // Hides the wait indicator, then shows the localized text keyed by the enum value's
            // name.
            UIMessageMgr.ShowMsgWait(false);
            UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(error.ToString()));
        }

        private void SetRoomName()
        {
            // An unknown scene ID leaves the label unchanged, but the arrows are recoloured either
            // way.
            Item_t_scene config = Config_t_scene.Singleton.GetConfig(m_CreateRoomContentGrid.CurrSceneId);
            if (config != null)
            {
                roomNameLal.text = config.f_SceneName;
            }
            SetArrowColor();

        }

        
    }
}
