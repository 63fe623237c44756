using System;
using System.Collections.Generic;
using UnityEngine;
using Common;
using ClientData;
using JallaRa;
using JallaRa.Network;
using JallaRa.Network.Utility;
using Common.Messenger;

namespace Modules.UI
{
    /// <summary>
    /// Window for creating a room: the player picks a scene by stepping through a scrolling grid
    /// with two arrow buttons, names the room, sets an optional password and either a team type and
    /// music mode or a star sign, then sends a create-room request to the server.
    /// </summary>
    public class UI_CreateRoomWnd : UIWndBase
    {
        /// <summary>
        /// Options for opening the window, passed in UIWndData.ExData and cast directly in
        /// OnShowWnd, so any non-null ExData must be a Payload.
        /// </summary>
        public class Payload
        {
            public CreateRoomType createRoomType;
            /// <summary>
            /// When true, OnShowWnd jumps the grid to the last home scene and scrolls the view to
            /// match.
            /// </summary>
            public bool goToHomeWait;
        }

        [SerializeField]
        private GameObject m_CancelBtn;
        [SerializeField]
		private GameObject m_MakeSureBtn;
		[SerializeField]
        private UIInput m_RoomName;
        [SerializeField]
        private UILabel m_NameLbl;
        [SerializeField]
        private UIInput m_Password;
        [SerializeField]
        private UISprite m_LeftArrowBtn;
        [SerializeField]
        private UISprite m_RightArrowBtn;
        [SerializeField]
        private GameObject m_BGGrid;
        [SerializeField]
        private CreateRoomContentGrid m_CreateRoomContentGrid;
        [SerializeField]
        private UILabel titleLbl;
        [SerializeField]
        private GameObject m_ScrollView;

        [SerializeField]
        private GameObject closeBtn;
        [SerializeField]
        private UILabel roomNameLal;
        [SerializeField]
        private GameObject commonRoot;
        [SerializeField]
        private GameObject starRoot;
        [SerializeField]
        private UIToggle toggleCommonMode;
        [SerializeField]
        private UIToggle toggleCoupleMode;
        [SerializeField]
        private UIToggle[] toggleMusicMode;
        [SerializeField]
        private GameObject prefabStarSign;
        [SerializeField]
        private GameObject starSignCellRoot;
        [SerializeField]
        private UITextureEx panelBG;
        [SerializeField]
        private UITextureEx insideBG;
        [SerializeField]
        private UISprite midBG;
        
        /// <summary>
        /// These three lists grow together, one entry per open star sign cell built in OnShowWnd;
        /// OnHideWnd detaches the textures and destroys the loaded assets.
        /// </summary>
        private List<UIToggle> m_starSignList = new List<UIToggle>();
        private List<UITexture> m_starSignTxList = new List<UITexture>();
        private List<MainImageAssetItem> m_starSignAssetList = new List<MainImageAssetItem>();

        private TweenPosition m_tweenPosition;
        /// <summary>
        /// Distance moved per scene step: AdjustScollViewPosition shifts the scroll view's position
        /// and its panel clip offset by this amount in opposite directions.
        /// </summary>
        private int m_offsetX = 300;
        /// <summary>
        /// Holds the localized default name until the input field is clicked, which empties it;
        /// CreateRoom sends this value when it is non-empty and the typed text otherwise.
        /// </summary>
        private string m_defultName = "";
        private List<Item_t_scene> m_curModelSceneList;
        private CreateRoomType m_currRoomType = CreateRoomType.Normal;
        /// <summary>
        /// Music mode is 1-based: it matches toggle index + 1 when the toggles are set up and is
        /// parsed from a toggle's GameObject name when one is chosen.
        /// </summary>
        private int m_currentMusicMode = 1;
        private ERoomTeamType m_currentTeamType;
        private uint m_currentStarSginId = 1;

        /// <summary>
        /// Scene ids form two ranges, normal from the first list entry up to normalRoomMaxId and
        /// home from homeRoomMinId to homeRoomMaxId; the arrow handlers skip the ids that fall
        /// between the two ranges.
        /// </summary>
        private uint normalRoomMaxId;
        private uint homeRoomMinId;
        private uint homeRoomMaxId;

        /// <summary>
        /// Maximum name length applied by OnSubmitName.
        /// </summary>
        private int m_maxLength = 16;

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_create_room;
        }

        /// <summary>
        /// Registers the message listeners, reads the payload, loads the scene list for the room
        /// type, builds the mode or star sign controls and moves the grid to its starting position.
        /// </summary>
        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            bool goToHomeWait = false;
            // These listeners must stay paired with the removals in OnHideWnd, or callbacks would
            // keep reaching a hidden window.
            Messenger<ECreateRoomRes>.AddListener(ClientRoom.str_CallbackCreateRoomFail, OnCreateRoomFail);
            Messenger.AddListener("RefreshCreateRoomSceneName", SetRoomName);
            // With no payload, the room type from the previous showing is kept; before any payload
            // it is Normal.
            if (wndData != null && wndData.ExData != null)
            {
                var info = (Payload)wndData.ExData;
                m_currRoomType = info.createRoomType;
                goToHomeWait = info.goToHomeWait;
            }

            titleLbl.text = Localization.Get("创建房间");
            List<Item_t_scene> homeRoomDataList = null;
            if (m_currRoomType == CreateRoomType.Normal
                || m_currRoomType == CreateRoomType.DanceCompanyWar)
            {
                // The last entry's id is taken as the normal maximum, which relies on the list
                // being ordered by scene id.
                m_curModelSceneList = Config_t_scene.Singleton.GetRoomDatasByType((int)SceneType.Wait);
                normalRoomMaxId = m_curModelSceneList[m_curModelSceneList.Count - 1].f_SceneID;
                homeRoomDataList = Config_t_scene.Singleton.GetHomeRoomDatas();
                if (homeRoomDataList != null && homeRoomDataList.Count > 0)
                {
                    homeRoomMinId = homeRoomDataList[0].f_SceneID;
                    homeRoomMaxId = homeRoomDataList[homeRoomDataList.Count - 1].f_SceneID;
                    // Home scenes are appended after the normal ones, so the grid shows normal
                    // scenes first and home scenes after them.
                    m_curModelSceneList.AddRange(homeRoomDataList);
                }

                midBG.spriteName = "newbg_2";
            }
            else if (m_currRoomType == CreateRoomType.StarSignRoom)
            {
                // Star sign rooms use only Star scenes; homeRoomDataList stays null on this path,
                // so the fallback below always runs.
                m_curModelSceneList = Config_t_scene.Singleton.GetRoomDatasByType((int)SceneType.Star);
                m_currentStarSginId = CSingleton<ClientStarSign>.Singleton.CurrStarSignID;
                ClientStarSignData starData = CSingleton<ClientStarSign>.Singleton.GetStarSignData(CSingleton<ClientStarSign>.Singleton.CurrStarSignID);
                if (starData != null)
                {
                    string roomName = string.Format(Localization.Get("ChallengeRoom"), starData.Config.f_StarSignName);
                    titleLbl.text = roomName;
                }
                normalRoomMaxId = m_curModelSceneList[m_curModelSceneList.Count - 1].f_SceneID;

                midBG.spriteName = "newbg_3";
            }

            // With no home scenes, the home range covers the same ids as the normal range, so
            // neither arrow handler's gap check can match. Example: normal ids 1..5 give
            // homeRoomMinId 1 and homeRoomMaxId 5.
            if (homeRoomDataList == null || homeRoomDataList.Count == 0)
            {
                homeRoomMinId = m_curModelSceneList[0].f_SceneID;
                homeRoomMaxId = normalRoomMaxId;
            }
            // The scroll view is reset before the grid is filled so that scrolling for
            // goToHomeWait starts from the first cell.
            ResetScollViewPosition();
            m_defultName = Localization.Get("CreateRoom_DefaultName");
            m_RoomName.value = m_defultName;
            m_NameLbl.supportEncoding = true;
            // The grid receives the combined list; SetRoomName and SetArrowColor then read the
            // grid's CurrSceneId and scene count.
            m_CreateRoomContentGrid.InitAllItems(m_curModelSceneList);
            SetRoomName();
            SetArrowColor();

            if (m_currRoomType == CreateRoomType.Normal
                || m_currRoomType == CreateRoomType.DanceCompanyWar)
            {
                commonRoot.SetActive(true);
                starRoot.SetActive(false);
                // Team type goes back to the common mode each time the window is shown, matching
                // the toggle set on the next line.
                m_currentTeamType = ERoomTeamType.ERoomTeamType_None;
                toggleCommonMode.Set(true);
                EventDelegate.Add(toggleCommonMode.onChange, OnChangeTeamType);
                EventDelegate.Add(toggleCoupleMode.onChange, OnChangeTeamType);

                // Toggle i stands for music mode i + 1, so with the default of 1 the first toggle
                // starts on.
                for (int i = 0; i < toggleMusicMode.Length; ++i)
                {
                    if (i + 1 == m_currentMusicMode)
                    {
                        toggleMusicMode[i].Set(true);
                    }

                    EventDelegate.Add(toggleMusicMode[i].onChange, OnChangeMusicMode);
                }
            }
            else if (m_currRoomType == CreateRoomType.StarSignRoom)
            {
                commonRoot.SetActive(false);
                starRoot.SetActive(true);

                List<ClientStarSignData> listData = CSingleton<ClientStarSign>.Singleton.ListAllSign;
                bool curValueSet = false;
                // Only open star signs get a cell. Each cell is named with the sign's ID, and
                // OnChangeChooseStarSign parses that name back.
                for (int i = 0; i < listData.Count; i++)
                {
                    if (listData[i].IsOpen)
                    {
                        GameObject cell = NGUITools.AddChild(starSignCellRoot, prefabStarSign);
                        cell.SetActive(true);
                        cell.name = listData[i].ID.ToString();
                        UIToggle toggle = cell.GetComponent<UIToggle>();
                        if (toggle != null)
                        {
                            EventDelegate.Add(toggle.onChange, OnChangeChooseStarSign);
                            if (listData[i].ID == m_currentStarSginId)
                            {
                                toggle.Set(true);
                                curValueSet = true;
                            }
                            m_starSignList.Add(toggle);

                            UITexture tx = cell.GetComponent<UITexture>();
                            m_starSignTxList.Add(tx);
                            MainImageAssetItem asset = new MainImageAssetItem("StarSignImage/", string.Format("StarSign_S_{0}", listData[i].ID));
                            m_starSignAssetList.Add(asset);
                            // The texture is assigned when the asset finishes loading; tx and
                            // asset are declared inside the loop, so each callback fills its own
                            // cell.
                            asset.Load(() =>
                            {
                                tx.mainTexture = asset.TexObject;
                            });
                        }
                    }
                }

                // Reposition lays out the cells that were just added.
                UIGrid starSignCellGrid = starSignCellRoot.GetComponent<UIGrid>();
                if (starSignCellGrid != null)
                {
                    starSignCellGrid.Reposition();
                }

                // If the current star sign is not open, the first open sign is selected instead.
                if (!curValueSet && m_starSignList.Count > 0)
                {
                    m_starSignList[0].Set(true);
                }
            }
                

            panelBG.SetMainTexture("CommonTex/", "panel_bg_new");
            insideBG.SetMainTexture("UI_BG/", "bg_selectroom");

            if (goToHomeWait == true)
            {
                // Jump to the last home scene, then scroll one step per entry after the first, so
                // the view moves Count-1 scenes from the first entry.
                m_CreateRoomContentGrid.CurrSceneId = homeRoomMaxId;
                for (int i = 0; i < m_curModelSceneList.Count - 1; i++)
                {
                    AdjustScollViewPosition(m_ScrollView, true);
                }
            }
            // The couple team option is hidden for dance company war rooms.
            toggleCoupleMode.gameObject.SetActive(m_currRoomType == CreateRoomType.DanceCompanyWar ? false : true);
        }

        /// <summary>
        /// Both team toggles call this method. If both report on, the common check runs last and
        /// its value is kept.
        /// </summary>
        private void OnChangeTeamType()
        {
            if (toggleCoupleMode.value)
            {
                m_currentTeamType = ERoomTeamType.ERoomTeamType_Couple;
            }

            if (toggleCommonMode.value)
            {
                m_currentTeamType = ERoomTeamType.ERoomTeamType_None;
            }
        }

        /// <summary>
        /// Reads the new mode from the name of the toggle that is on and scales it up, and scales
        /// back down the toggle named after the old mode. Example: moving from 1 to 3, toggle "3"
        /// grows to 1.2 and toggle "1" shrinks back to 1. If a name does not parse, TryParse sets
        /// the mode to 0.
        /// </summary>
        private void OnChangeMusicMode()
        {
            string strCurrName = m_currentMusicMode.ToString();
            for (int i = 0; i < toggleMusicMode.Length; ++i)
            {
                if (toggleMusicMode[i].value)
                {
                    int.TryParse(toggleMusicMode[i].gameObject.name, out m_currentMusicMode);
                    TweenScale tween = TweenScale.Begin(toggleMusicMode[i].gameObject, 0.2f, new Vector3(1.2f, 1.2f, 1.2f));
                    tween.from = Vector3.one;
                }
                else if (toggleMusicMode[i].gameObject.name.Equals(strCurrName))
                {
                    TweenScale tween = TweenScale.Begin(toggleMusicMode[i].gameObject, 0.2f, Vector3.one);
                    tween.from = new Vector3(1.2f, 1.2f, 1.2f);
                }
            }
        }

        /// <summary>
        /// Takes the star sign id from the name of the toggle that is on and shows that sign's
        /// challenge title. A name that does not parse leaves the id at 0 and the title unchanged.
        /// </summary>
        private void OnChangeChooseStarSign()
        {
            for (int i = 0; i < m_starSignList.Count; i++)
            {
                if (m_starSignList[i].value)
                {
                    if (uint.TryParse(m_starSignList[i].gameObject.name, out m_currentStarSginId))
                    {
                        ClientStarSignData data = CSingleton<ClientStarSign>.Singleton.GetStarSignData(m_currentStarSginId);
                        if (data != null)
                        {
                            string roomName = string.Format(Localization.Get("ChallengeRoom"), data.Config.f_StarSignName);
                            titleLbl.text = roomName;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes the listeners added in OnShowWnd and releases the grid textures and the star
        /// sign images.
        /// </summary>
        public override void OnHideWnd()
        {
            base.OnHideWnd();
            Messenger<ECreateRoomRes>.RemoveListener(ClientRoom.str_CallbackCreateRoomFail, OnCreateRoomFail);
            Messenger.RemoveListener("RefreshCreateRoomSceneName", SetRoomName);
            m_CreateRoomContentGrid.ClearTexture();

            for (int i = 0; i < m_starSignTxList.Count; i++)
            {
                m_starSignTxList[i].mainTexture = null;
            }

            for (int i = 0; i < m_starSignAssetList.Count; i++)
            {
                m_starSignAssetList[i].Destroy();
            }
            m_starSignAssetList.Clear();
        }

        /// <summary>
        /// Button handlers are assigned once, on awake, while the toggle delegates are added in
        /// OnShowWnd.
        /// </summary>
        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(m_RoomName.gameObject).onClick = ClickInputName;
            UIEventListener.Get(m_CancelBtn).onClick = ClickGoBack;
            UIEventListener.Get(m_MakeSureBtn).onClick = ClickMakeSureBtn;
            UIEventListener.Get(m_LeftArrowBtn.cachedGameObject).onClick = OnClickLeftArrowBtn;
            UIEventListener.Get(m_RightArrowBtn.cachedGameObject).onClick = OnClickRightArrowBtn;
            UIEventListener.Get(closeBtn).onClick = ClickGoBack;
            EventDelegate.Add(m_RoomName.onSubmit, OnSubmitName);
            // The background tween is fetched once and kept disabled.
            if (!m_tweenPosition && m_BGGrid)
            {
                m_tweenPosition = m_BGGrid.GetComponent<TweenPosition>();
                m_tweenPosition.enabled = false;
            }
        }

        /// <summary>
        /// Trims the submitted name to m_maxLength with the shared string helper.
        /// </summary>
        private void OnSubmitName()
        {
            m_RoomName.value = Common.CommonFunc.GetStringByLength(m_RoomName.value, m_maxLength);
        }

        /// <summary>
        /// The left arrow moves to the next higher scene id. Example: normal ids 1..5 and home ids
        /// 101..103; from 5 the id becomes 6, which lies in the gap and is set to 101. Past 103 it
        /// is clamped back to 103 and the view does not scroll.
        /// </summary>
        private void OnClickLeftArrowBtn(GameObject go)
        {
            if (m_CreateRoomContentGrid.isMoving)
                return;

            // Arrow colours are updated here from the id before the step; AdjustScollViewPosition
            // updates them again after it.
            SetArrowColor();

            m_CreateRoomContentGrid.CurrSceneId++;
            if (m_CreateRoomContentGrid.CurrSceneId > normalRoomMaxId && m_CreateRoomContentGrid.CurrSceneId < homeRoomMinId)
            {
                m_CreateRoomContentGrid.CurrSceneId = homeRoomMinId;
            }

            if(m_CreateRoomContentGrid.CurrSceneId > homeRoomMaxId)
            {
                m_CreateRoomContentGrid.CurrSceneId = homeRoomMaxId;
                return;
            }
            
            AdjustScollViewPosition(m_ScrollView, true);
        }

        /// <summary>
        /// The right arrow moves to the next lower scene id. Example: from 101 the id becomes 100,
        /// which lies in the gap and is set to 5. Below the first list id it is clamped without
        /// scrolling.
        /// </summary>
        private void OnClickRightArrowBtn(GameObject go)
        {
            if (m_CreateRoomContentGrid.isMoving)
                return;

            m_CreateRoomContentGrid.CurrSceneId--;

            if (m_CreateRoomContentGrid.CurrSceneId < homeRoomMinId && m_CreateRoomContentGrid.CurrSceneId > normalRoomMaxId)
            {
                m_CreateRoomContentGrid.CurrSceneId = normalRoomMaxId;
            }

            // The two branches differ only in that the Normal and DanceCompanyWar branch refreshes
            // the arrow colours before returning at the lower end.
            if (m_currRoomType == CreateRoomType.Normal
                || m_currRoomType == CreateRoomType.DanceCompanyWar)
            {
                if (m_CreateRoomContentGrid.CurrSceneId < m_curModelSceneList[0].f_SceneID)
                {
                    m_CreateRoomContentGrid.CurrSceneId = m_curModelSceneList[0].f_SceneID;
                    SetArrowColor();
                    return;
                }
            }
            else if (m_currRoomType == CreateRoomType.StarSignRoom)
            {
                if (m_CreateRoomContentGrid.CurrSceneId < m_curModelSceneList[0].f_SceneID)
                {
                    m_CreateRoomContentGrid.CurrSceneId = m_curModelSceneList[0].f_SceneID;
                    return;
                }
            }
            
           

            AdjustScollViewPosition(m_ScrollView, false);
        }

        /// <summary>
        /// Greys out an arrow at its end of the list. The last id is worked out as first id + scene
        /// count - 1; for example, first id 1 and 8 scenes give 8. The left arrow turns black at or
        /// above it, and the right arrow at or below the first id.
        /// </summary>
        private void SetArrowColor()
        {
            int maxId = 0;
            int minId = 0;
            maxId = m_CreateRoomContentGrid.totalSceneCount + (int)m_curModelSceneList[0].f_SceneID - 1;
            minId = (int)m_curModelSceneList[0].f_SceneID;
            m_LeftArrowBtn.color = m_CreateRoomContentGrid.CurrSceneId >= maxId ? Color.black : Color.white;
            m_RightArrowBtn.color = m_CreateRoomContentGrid.CurrSceneId <= minId ? Color.black : Color.white;
        }

        /// <summary>
        /// isLeft moves the content left by m_offsetX and the clip window right by the same amount,
        /// so the panel shows the next cell. Example: position x 24 becomes -276 and clip x -2
        /// becomes 298. After moving, the scene name label is refreshed.
        /// </summary>
        private void AdjustScollViewPosition(GameObject scollViewObj, bool isLeft)
        {
            SetArrowColor();
            if(scollViewObj)
            {
                Vector3 pos = scollViewObj.transform.localPosition;
                UIPanel panel = scollViewObj.GetComponent<UIPanel>();
                Vector2 offset = panel.clipOffset;
                if (isLeft)
                {
                    scollViewObj.transform.localPosition = new Vector3(pos.x - m_offsetX, pos.y, pos.z);
                    panel.clipOffset = new Vector2(offset.x + m_offsetX, offset.y);
                }
                else
                {
                    scollViewObj.transform.localPosition = new Vector3(pos.x + m_offsetX, pos.y, pos.z);
                    panel.clipOffset = new Vector2(offset.x - m_offsetX, offset.y);
                }
            }
            SetRoomName();
        }

        /// <summary>
        /// Restores the fixed starting position and clip offset used when the window opens.
        /// </summary>
        private void ResetScollViewPosition()
        {
            if (m_ScrollView)
            {
                m_ScrollView.transform.localPosition = new Vector3(24f, 147f, 0);
                m_ScrollView.GetComponent<UIPanel>().clipOffset = new Vector2(-2, 0);
            }
        }

        /// <summary>
        /// Once the field is clicked the default is cleared, so CreateRoom uses whatever is in the
        /// input field.
        /// </summary>
        private void ClickInputName(GameObject go)
        {
            m_defultName = string.Empty;
        }

        private void ClickGoBack(GameObject go)
        {
            Close();
        }

        private void ClickMakeSureBtn(GameObject go)
        {
            CreateRoom();
        }

        /// <summary>
        /// Checks the name for sensitive words, checks entry rules for dance company war rooms,
        /// then sends either a home room request or a normal create-room request for the selected
        /// scene.
        /// </summary>
        private void CreateRoom()
        {
            string strName = !m_defultName.Equals(string.Empty) ? m_defultName : m_RoomName.value;
            string strPassword = m_Password.value;
            string sensitiveword = string.Empty;
            // If a sensitive word is found, a tip names the word and no request is sent.
            if (FilterSensitiveWords.IsContainSensitiveWords(ref strName, out sensitiveword))
            {
                UIMessageMgr.ShowMessageTips(string.Format(Localization.Get("ContainSensitiveWords"), sensitiveword));
                return;
            }

            string sensitiveword2;
            if (FilterSensitiveWords.IsContainSensitiveWords(ref strName, out sensitiveword2))
            {
                UIMessageMgr.ShowMessageTips(string.Format(Localization.Get("ContainSensitiveWords"), sensitiveword2));
                return;
            }

            // When the dance company check refuses, nothing is sent and this method shows no
            // message.
            if (m_currRoomType == CreateRoomType.DanceCompanyWar &&
                CSingleton<ClientDanceCompany>.Singleton.CanEnterDCWRoom() == false)
            {
                return;
            }

            if (strName != null)
            {
                // Home scenes go through CreateCustomRoom, which does not show the wait overlay.
                if (Config_t_scene.Singleton.IsHomeSceneById(m_CreateRoomContentGrid.CurrSceneId))
                {
                    CreateCustomRoom(strName, strPassword);
                    return;
                }

                GameMsg_C2S_CreateRoom msg = new GameMsg_C2S_CreateRoom();
                msg.m_info = new CreateRoomInfo();
                msg.m_info.m_strName = strName;
                msg.m_info.m_strPassword = strPassword;
                msg.m_info.m_nScene = (int)m_CreateRoomContentGrid.CurrSceneId;
                // m_nExtend carries the star sign id for star sign rooms and 0 otherwise. Team
                // type and music mode are filled only for Normal and DanceCompanyWar rooms.
                if (m_currRoomType == CreateRoomType.StarSignRoom)
                {
                    msg.m_info.m_nExtend = m_currentStarSginId;
                }
                else if (m_currRoomType == CreateRoomType.Normal
                      || m_currRoomType == CreateRoomType.DanceCompanyWar)
                {
                    msg.m_info.m_nExtend = 0;
                    msg.m_info.m_nTeamType = (byte)m_currentTeamType;
                    msg.m_info.m_nMusicMode = (byte)m_currentMusicMode;
                }
                CSingleton<ClientRoom>.Singleton.IsEnterMarryRoom = false;
                // The wait overlay stays up until a reply arrives; on failure OnCreateRoomFail
                // hides it.
                UIMessageMgr.ShowMsgWait(true, "");
                CSingleton<ClientRoom>.Singleton.SendMsgCreateRoom(msg);
            }
        }

        /// <summary>
        /// Builds a home room request whose m_nExtend carries the local player's role id, along
        /// with the current team type and music mode.
        /// </summary>
        private void CreateCustomRoom(string name, string pwd)
        {
            GameMsg_C2S_CreateHomeDanceRoom createRoom = new GameMsg_C2S_CreateHomeDanceRoom();
            createRoom.createRoomInfo = new CreateRoomInfo();
            createRoom.createRoomInfo.m_strName = name;
            createRoom.createRoomInfo.m_strPassword = pwd;
            createRoom.createRoomInfo.m_nScene = (int)m_CreateRoomContentGrid.CurrSceneId;
            createRoom.createRoomInfo.m_nExtend = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID;
            createRoom.createRoomInfo.m_nTeamType = (byte)m_currentTeamType;
            createRoom.createRoomInfo.m_nMusicMode = (byte)m_currentMusicMode;
            CSingleton<ClientRoom>.Singleton.IsEnterMarryRoom = false;
            CSingleton<ClientRoom>.Singleton.SendCreateHomeWaitRoom(createRoom);
        }

        /// <summary>
        /// Hides the wait overlay and shows the error's enum name, used as a localization key, in
        /// an OK-only box.
        /// </summary>
        private void OnCreateRoomFail(ECreateRoomRes error)
        {
            UIMessageMgr.ShowMsgWait(false, "");
            UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(error.ToString()));
        }

        /// <summary>
        /// Shows the selected scene's name and refreshes the arrows. It is also called by the
        /// RefreshCreateRoomSceneName message; if the id has no config, the label keeps its
        /// previous text.
        /// </summary>
        private void SetRoomName()
        {
            Item_t_scene config = Config_t_scene.Singleton.GetConfig(m_CreateRoomContentGrid.CurrSceneId);
            if (config != null)
            {
                roomNameLal.text = config.f_SceneName;
            }
            SetArrowColor();
        }
    }
}
