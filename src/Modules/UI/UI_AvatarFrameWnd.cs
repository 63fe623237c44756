/*
 * Runs a two-tab window where the player picks a profile photo or a head frame, previews it and
 * applies it. Create stores the tab to open in a static field and shows the window. InitWndOnAwake
 * wires the buttons and messenger listeners, splits all frames into static and dynamic lists and
 * finds the equipped frame; OnShowWnd then opens the tab and loads the current photo and frame.
 * Filter buttons and search all go through ScreenAvatarFrameDatas, which rebuilds the list the
 * scroll view reads. Static selection fields are shared with the cells, and OnCloseClick removes
 * the listeners and clears them.
 */
using UnityEngine;
using System;
using Common;
using ClientData;
using System.Collections;
using Common.Messenger;
using System.Collections.Generic;
using Vectrosity;
using JallaRa;
using JallaRa.Network;
using JallaRa.Network.Utility;


namespace Modules.UI
{
    public class UI_AvatarFrameWnd : UIWndBase
    {
        /// <summary>
        /// Filled once in InitWndOnAwake: default frames and frames whose config has no effect go
        /// to the static list, all others to the dynamic list.
        /// </summary>
        private List<HeadFramData> Static_AvatarFrameDatas = new List<HeadFramData>();
        private List<HeadFramData> Dynamic_AvatarFrameDatas = new List<HeadFramData>();
        /// <summary>
        /// Sprite names for the selected and unselected look of the All, Have and NotHave filter
        /// buttons.
        /// </summary>
        private string SelectStr = "toggle_2";
        private string NotSelectStr = "toggle_1";

        /// <summary>
        /// Static so Create can set it before the window instance exists; OnShowWnd reads it, and
        /// the two tab handlers overwrite it when the player switches tabs.
        /// </summary>
        private static AvatarFrameType curType;
        /// <summary>
        /// Filter state read by SetScreenBtn and ScreenAvatarFrameDatas; it holds the enum default
        /// until a filter button is pressed.
        /// </summary>
        private HaveFrameType curHaveFrameType;
        private StaticDynamicFrameType curStaticDynamicType;
        #region 主界面

        public GameObject CloseBtn;
        public GameObject AvatarBtn;
        public UISprite AvatarBtnSprite;
        public UILabel AvatarBtnLabel;
        public GameObject AvatarFrameBtn;
        public UISprite AvatarFrameBtnSprite;
        public UILabel AvatarFrameBtnLabel;
        public GameObject SetAvatarOrFrameBtn; // 设置头像 || 设置头像框
        public UILabel SetAvatarOrFrameBtnLabel;

        public UITexture AvatarTexture; // 预览
        public UITexture AvatarFrameTexture;
        public GameObject EnabledBg; // 当前设置装备
        public UILabel EnabledLabel;
        
        public GameObject Node_Avatar;
        public GameObject AvatarItem;
        public GameObject DelAvatarBtn;
        public SuperScrollListWrapper SuperScrollList_Avatar;
        /// <summary>
        /// Lets Init_Avatar spawn the photo list on its first run and only resize it after that.
        /// </summary>
        private bool isFirst_SetAvatar = true;

        public GameObject Node_AvatarFrame;
        public GameObject StaticBtn;
        public GameObject StaticSelect;
        public UILabel StaticSelectLabel;
        public GameObject DynamicBtn;
        public GameObject DynamicSelect;
        public UILabel DynamicSelectLabel;
        public GameObject AllBtn;
        public UISprite AllBtnSprite;
        public GameObject HaveBtn;
        public UISprite HaveBtnSprite;
        public GameObject NotHaveBtn;
        public UISprite NotHaveBtnSprite;
        public UIInput Input;
        public GameObject BtnSearch;
        public GameObject BtnSearchClear;
        /// <summary>
        /// Length that OnSearchSubmit cuts the search text to.
        /// </summary>
        private int m_SearchMaxLength = 12;
        private Color selectColor = new Color(0.71764705f, 0.32941177f, 0.03529412f);
        private Color notSelectColor = new Color(1, 1, 1);
        private Color stateNotSelectColor = new Color(0.6901961f, 0.81960785f, 1);
        public SuperScrollListWrapper SuperScrollList_Frame;
        public GameObject AvatarFrameItem;

        public GameObject PanelEnlarge;
        public UITexture EnlargeUITexture;
        public GameObject CloseEnlargeBtn;
        #endregion
        /// <summary>
        /// Starts as the full frame list from ClientPlayer; each ScreenAvatarFrameDatas call
        /// replaces it with a new filtered and sorted list, which OnItemRefresh_AvatarFrame indexes
        /// by row.
        /// </summary>
        private List<HeadFramData> avatarFrameDatas;
        private bool isFirst_SetAvatarFrame = true;
        /// <summary>
        /// The equipped frame, set in InitWndOnAwake and again in ChangeFrameSuc; the screening
        /// inserts it into the other category's list so it stays visible on both tabs.
        /// </summary>
        private HeadFramData curUseFrameData;
        /// <summary>
        /// Frame shown in the preview; LoadEffect reads it to choose the frame offset and the
        /// effect to attach.
        /// </summary>
        private HeadFramData curSelectFrameData;
        /// <summary>
        /// Row count of avatarFrameDatas, handed to the frame scroll list on spawn or resize.
        /// </summary>
        private int FrameNum = 0;
        private string searchStr;

        /// <summary>
        /// Sets the static tab before showing the window, so OnShowWnd opens that tab.
        /// </summary>
        public static void Create(AvatarFrameType type = AvatarFrameType.Avatar)
        {
            curType = type;
            UIManager.ShowUISync(UIFlag.ui_personal_info_new, UIFlag.ui_avatar_frame, UIFlag.none, false, null, UIFlag.none);
        }

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_avatar_frame;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();

            // Reset on each awake so both scroll lists are spawned again rather than resized.
            isFirst_SetAvatar = true;
            isFirst_SetAvatarFrame = true;
            UIEventListener.Get(CloseBtn).onClick = OnCloseClick;
            UIEventListener.Get(AvatarBtn).onClick = Init_Avatar;
            UIEventListener.Get(AvatarFrameBtn).onClick = Init_AvatarFrame;
            UIEventListener.Get(SetAvatarOrFrameBtn).onClick = Set_AvatarOrFrame;
            UIEventListener.Get(DelAvatarBtn).onClick = DeleteAvatarClick;
            UIEventListener.Get(CloseEnlargeBtn).onClick = CloseEnlarge;


            UIEventListener.Get(StaticBtn).onClick = StaticFrame;
            UIEventListener.Get(DynamicBtn).onClick = DynamicFrame;
            UIEventListener.Get(AllBtn).onClick = AllFrame;
            UIEventListener.Get(HaveBtn).onClick = HaveFrame;
            UIEventListener.Get(NotHaveBtn).onClick = NotHaveFrame;
            UIEventListener.Get(BtnSearch).onClick = OnClickSearch;
            UIEventListener.Get(BtnSearchClear).onClick = OnClickSearchClear;
            // Typing only toggles the clear button; filtering starts from the search button.
            EventDelegate.Set(Input.onChange, OnSearchChange);
            EventDelegate.Set(Input.onSubmit, OnSearchSubmit);
            // Photo cells and the frame-change reply reach this window as messenger events;
            // OnCloseClick removes these same three listeners.
            Messenger<UI_Cell_PhotoNew>.AddListener("OnPhotoCellClick_Select", OnPhotoCellClick);
            Messenger.AddListener("OnPhotoCellClick_SelectEnlarge", OnPhotoCellEnlarge);
            Messenger.AddListener("OnChangeHeadFrameSuc", ChangeFrameSuc);
            // Photo index 0 is the no-selection value; Set_Avatar and DeleteAvatarClick refuse to
            // act on it.
            CurSelectAvatar_Index = 0;
            // Selected and equipped ids start equal, so the frame tab first shows the enabled
            // badge; id 0 stands for the default frame.
            CurrUseFrame_ItemId = UI_PersonalInfoNewWnd.roleInfo.HeadFrame;
            CurrSelectFrame_ItemID = CurrUseFrame_ItemId;
            avatarFrameDatas = CSingleton<ClientPlayer>.Singleton.AllHeadFrame;
            for (int i = 0; i < avatarFrameDatas.Count; i++)
            {
                // Example: a default frame always goes to the static list, even if its config
                // names an effect.
                if (avatarFrameDatas[i].isDefault|| string.IsNullOrEmpty(avatarFrameDatas[i].m_HeadframeConfig.f_Effect))
                {
                    Static_AvatarFrameDatas.Add(avatarFrameDatas[i]);
                }
                else
                {
                    Dynamic_AvatarFrameDatas.Add(avatarFrameDatas[i]);
                }
                // A frame is in use when it is the default and the id is 0, or when it is not the
                // default and its item id matches; the search filter and the sort use the same
                // test.
                if ((CurrUseFrame_ItemId == 0 && avatarFrameDatas[i].isDefault) || (!avatarFrameDatas[i].isDefault && CurrUseFrame_ItemId == avatarFrameDatas[i].m_ItemConfig.f_ItemID))
                {
                    curUseFrameData = avatarFrameDatas[i];
                    curSelectFrameData = avatarFrameDatas[i];
                }
            }
            // Each scroll list binds rows to cells through these callbacks whenever it spawns or
            // resizes.
            SuperScrollList_Avatar.SetRefreshCallback(OnItemRefresh_Avatar);
            SuperScrollList_Frame.SetRefreshCallback(OnItemRefresh_AvatarFrame);
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            // Any other curType value leaves both tabs untouched.
            if (curType == AvatarFrameType.Avatar)
            {
                Init_Avatar(null);
            }
            else if (curType == AvatarFrameType.AvatarFrame)
            {
                Init_AvatarFrame(null);
            }
            // Loads photo index 0 of the player; OnHeadIconChange sets both preview textures and
            // reattaches the frame effect.
            roleInfo = CSingleton<ClientPlayer>.Singleton.RoleInfo;
            PhotoLoadHelp.instance.LoadPhotoItem(roleInfo.SereverID, roleInfo.RoleID, 0, true, true, OnHeadIconChange);

            // Id 0 maps to the built-in default frame icon; any other id takes the icon name from
            // its item config.
            string path = CurrUseFrame_ItemId == 0 ? "head_frame_default" : Config_t_item.Singleton.GetConfig(CurrUseFrame_ItemId).f_IconName;
            MainImageAssetItem m_HeadFrameImage = new MainImageAssetItem("ItemIcon/", path, true,false);
            // LoadEffect runs only once the frame texture has arrived, so the effect is placed on
            // the loaded frame.
            m_HeadFrameImage.Load(() =>
            {
                AvatarFrameTexture.mainTexture = m_HeadFrameImage.TexObject;
                LoadEffect();
            });
        }

        void LoadEffect()
        {
            // The default frame gets a small fixed offset while other frames sit at the origin;
            // old children are destroyed first so effects never stack.
            AvatarFrameTexture.transform.localPosition = curSelectFrameData.isDefault ? new Vector3(0.7f, 4f, 0f) : Vector3.zero;
            NGUITools.DestroyChildren(AvatarFrameTexture.transform);

            // Item id 0 requests the default frame's effect; the same 353 is passed to
            // UnLoadEffect_DynamicFrame in OnCloseClick.
            GameHelper.LoadEffect_DynamicFrame(curSelectFrameData.isDefault ? 0 : curSelectFrameData.m_ItemConfig.f_ItemID, AvatarFrameTexture, AvatarTexture, Vector3.zero, 353);
        }

        #region Search 
        void OnSearchSubmit()
        {
            string curWord = "";
            string inputValue = Input.value;
            // The check takes the text by ref and returns the matched word through curWord; on a
            // match the box is emptied, otherwise the text is cut to m_SearchMaxLength.
            if (FilterSensitiveWords.IsContainSensitiveWords(ref inputValue, out curWord))
            {
                UIMessageMgr.ShowMessageTips(string.Format(Localization.Get("ContainSensitiveWords"), curWord));
                Input.value = "";
            }
            else
            {
                Input.value = CommonFunc.GetStringByLength(Input.value, m_SearchMaxLength);
            }
            BtnSearchClear.SetActive(!string.IsNullOrEmpty(Input.value));
        }

        void OnSearchChange()
        {
            BtnSearchClear.SetActive(!string.IsNullOrEmpty(Input.value));
        }

        private void OnClickSearch(GameObject go)
        {
            // searchStr is set only here and in OnClickSearchClear, so typing alone never changes
            // the filter.
            searchStr = Input.value;
            if (string.IsNullOrEmpty(searchStr))
            {
                // An empty box shows a tip and leaves the current list as it is.
                UIMessageMgr.ShowMessageTips(Localization.Get("请输入搜索内容"));
                return;
            }
            ScreenAvatarFrameDatas();
            BtnSearchClear.SetActive(!string.IsNullOrEmpty(Input.value));
        }

        private void OnClickSearchClear(GameObject go)
        {
            Input.value = "";
            searchStr = "";
            BtnSearchClear.SetActive(false);
            // Rerunning with an empty term brings back the list under only the tab and ownership
            // filters.
            ScreenAvatarFrameDatas();
        }
        #endregion

        /// <summary>
        /// Mirrors curStaticDynamicType and curHaveFrameType onto the tab highlights, label colours
        /// and filter sprites.
        /// </summary>
        void SetScreenBtn()
        {
            StaticSelect.SetActive(curStaticDynamicType == StaticDynamicFrameType.Static);
            StaticSelectLabel.color = curStaticDynamicType == StaticDynamicFrameType.Static ? selectColor : stateNotSelectColor;
            DynamicSelect.SetActive(curStaticDynamicType == StaticDynamicFrameType.Dynamic);
            DynamicSelectLabel.color = curStaticDynamicType == StaticDynamicFrameType.Dynamic ? selectColor : stateNotSelectColor;
            AllBtnSprite.spriteName = curHaveFrameType == HaveFrameType.All ? SelectStr : NotSelectStr;
            HaveBtnSprite.spriteName = curHaveFrameType == HaveFrameType.Have ? SelectStr : NotSelectStr;
            NotHaveBtnSprite.spriteName = curHaveFrameType == HaveFrameType.NotHave ? SelectStr : NotSelectStr;
        }

        // 筛选数据
        void ScreenAvatarFrameDatas()
        {
            SetScreenBtn();
            // A copy is taken so the inserts below never change the stored static or dynamic list.
            List<HeadFramData> datas = curStaticDynamicType == StaticDynamicFrameType.Static ? Static_AvatarFrameDatas : Dynamic_AvatarFrameDatas;

            List<HeadFramData> datas_show = new List<HeadFramData>();
            for (int i = 0; i < datas.Count; i++)
            {
                datas_show.Add(datas[i]);
            }
            // Example: the equipped frame has an effect and the Static tab is open, so it is
            // inserted at index 0 of the static copy.
            if (curStaticDynamicType == StaticDynamicFrameType.Dynamic)
            {
                if (curUseFrameData.isDefault || string.IsNullOrEmpty(curUseFrameData.m_HeadframeConfig.f_Effect))
                {
                    datas_show.Insert(0, curUseFrameData);
                }
            }
            else if (curStaticDynamicType == StaticDynamicFrameType.Static)
            {
                if (!curUseFrameData.isDefault && !string.IsNullOrEmpty(curUseFrameData.m_HeadframeConfig.f_Effect))
                {
                    datas_show.Insert(0, curUseFrameData);
                }
            }

            // Have keeps owned frames (m_Have 1) and the default; NotHave keeps frames with m_Have
            // 0 and then puts the equipped frame back at the front.
            if (curHaveFrameType == HaveFrameType.Have)
            {
                avatarFrameDatas = datas_show.FindAll((HeadFramData a)=> {
                    if (a.m_Have == 1 || a.isDefault)
                    {
                        return true;
                    }
                    return false;
                });
            }
            else if (curHaveFrameType == HaveFrameType.NotHave)
            {
                avatarFrameDatas = datas_show.FindAll((HeadFramData a)=> {
                    if (a.m_Have == 0)
                    {
                        return true;
                    }
                    return false;
                });
                avatarFrameDatas.Insert(0, curUseFrameData);
            }
            else
            {
                avatarFrameDatas = datas_show;
            }

            // The search matches item names, matches the default frame by its localized name, and
            // always keeps the equipped frame.
            if(!string.IsNullOrEmpty(searchStr))
                avatarFrameDatas = avatarFrameDatas.FindAll((HeadFramData s) =>
                {
                    if (!s.isDefault && s.m_ItemConfig != null && s.m_ItemConfig.f_Name.Contains(searchStr)) return true;
                    else if (s.isDefault && Localization.Get("默认头像框").Contains(searchStr)) return true;
                    else if ((CurrUseFrame_ItemId == 0 && s.isDefault) || (!s.isDefault && CurrUseFrame_ItemId == s.m_ItemConfig.f_ItemID))
                    {
                        return true;
                    }
                    return false;
                });
            // Taken before sorting, which does not change the count.
            FrameNum = avatarFrameDatas.Count;
            // The equipped frame sorts first, then owned before not owned; with equal m_Have and
            // equal m_type, the default comes first, then higher f_FirstOrder. Example:
            // f_FirstOrder 5 for a and 9 for b gives 9 - 5 = 4, so b comes first. Pairs with equal
            // m_Have but different m_type compare as equal.
            avatarFrameDatas.Sort((HeadFramData a, HeadFramData b) =>
            {
                bool aUse = (CurrUseFrame_ItemId == 0 && a.isDefault) || (!a.isDefault && CurrUseFrame_ItemId == a.m_ItemConfig.f_ItemID);
                bool bUse = (CurrUseFrame_ItemId == 0 && b.isDefault) || (!b.isDefault && CurrUseFrame_ItemId == b.m_ItemConfig.f_ItemID);
                if (aUse || bUse) return aUse == bUse ? 0 : (aUse ? -1 : 1);
                int compare = (int)(b.m_Have - a.m_Have);
                if (compare == 0)
                {
                    if (b.m_type == a.m_type)
                    {
                        if (a.isDefault && !b.isDefault) return -1;
                        if (!a.isDefault && b.isDefault) return 1;
                        int compareId = (int)(b.m_HeadframeConfig.f_FirstOrder - a.m_HeadframeConfig.f_FirstOrder);
                        return compareId;
                    }
                    return compare;
                }
                return compare;
            });

            RefreshFrameList();
        }

        private void RefreshFrameList()
        {
            // The first call spawns cells from AvatarFrameItem; later calls resize, and the
            // refresh callback binds rows to the new avatarFrameDatas.
            if (isFirst_SetAvatarFrame)
            {
                SuperScrollList_Frame.SpawnNewList(AvatarFrameItem, FrameNum);
                isFirst_SetAvatarFrame = false;
            }
            else
            {
                SuperScrollList_Frame.Resize(FrameNum);
            }
        }

        /// <summary>
        /// Each filter button only changes its own state field and reruns the full screening, so
        /// searchStr and the other filter still apply.
        /// </summary>
        private void StaticFrame(GameObject go)
        {
            curStaticDynamicType = StaticDynamicFrameType.Static;
            ScreenAvatarFrameDatas();
        }

        private void DynamicFrame(GameObject go)
        {
            curStaticDynamicType = StaticDynamicFrameType.Dynamic;
            ScreenAvatarFrameDatas();
        }

        private void AllFrame(GameObject go)
        {
            curHaveFrameType = HaveFrameType.All;
            ScreenAvatarFrameDatas();
        }

        private void HaveFrame(GameObject go)
        {
            curHaveFrameType = HaveFrameType.Have;
            ScreenAvatarFrameDatas();
        }

        private void NotHaveFrame(GameObject go)
        {
            curHaveFrameType = HaveFrameType.NotHave;
            ScreenAvatarFrameDatas();
        }

        /// <summary>
        /// Shared callback for photo loads: fills the preview and enlarged textures, then
        /// reattaches the frame effect over the new photo.
        /// </summary>
        void OnHeadIconChange(PhotoItem _data)
        {
            AvatarTexture.mainTexture = _data.texture;
            EnlargeUITexture.mainTexture = _data.texture;
            LoadEffect();
        }

        private void OnItemRefresh_Avatar(GameObject go, int index)
        {
            if (index < 0 || index > showNumAvatar)
            {
                return;
            }
            go.GetComponent<UI_Cell_PhotoNew>().InitUI(index, false);
            go.SetActive(true);
        }

        private void OnItemRefresh_AvatarFrame(GameObject go, int index)
        {
            if (index < 0 || index > FrameNum)
            {
                return;
            }
            // The cell receives this window along with its frame data.
            go.GetComponent<UI_Cell_HeadFrame>().InitUI(avatarFrameDatas[index], this);
            go.SetActive(true);
        }
        #region 玩家头像
        private void Init_Avatar(GameObject go)
        {
            curType = AvatarFrameType.Avatar;
            Node_Avatar.SetActive(true);
            Node_AvatarFrame.SetActive(false);
            AvatarBtnSprite.spriteName = "tabsSelect";
            AvatarBtnLabel.color = selectColor;
            AvatarFrameBtnSprite.spriteName = "unchecked";
            AvatarFrameBtnLabel.color = notSelectColor;
            SetAvatarOrFrameBtnLabel.text = Localization.Get("设置头像");
            EnabledLabel.text = Localization.Get("头像已启用");
            SetAvatarOrFrameBtn.SetActive(true);
            EnabledBg.SetActive(false);

            // One extra cell is shown unless the VIP photo count has reached
            // ClientVIP.MaxPhotoCount; e.g. with 3 photos allowed and a higher maximum,
            // showNumAvatar is 4.
            int photoNum = (int)CSingleton<ClientVIP>.Singleton.Config.f_PhotoNum;
            showNumAvatar = photoNum < ClientVIP.MaxPhotoCount ? photoNum + 1 : photoNum;
        
            // The same spawn-once, resize-later pattern as RefreshFrameList.
            if (isFirst_SetAvatar)
            {
                SuperScrollList_Avatar.SpawnNewList(AvatarItem, showNumAvatar);
                isFirst_SetAvatar = false;
            }
            else
            {
                SuperScrollList_Avatar.Resize(showNumAvatar);
            }
        }

        /// <summary>
        /// Dispatches on curType, which the two tab handlers keep in step with the visible tab.
        /// </summary>
        void Set_AvatarOrFrame(GameObject go)
        {
            if (curType == AvatarFrameType.Avatar)
            {
                Set_Avatar();
            }
            else if (curType == AvatarFrameType.AvatarFrame)
            {
                Set_Frame();
            }
        }
        void Set_Avatar()
        {
            if (CurSelectAvatar_Index == 0)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("未选择头像"));
                return;
            }
            Hashtable _ht = new Hashtable();

            _ht.Add("serverid", UI_PersonalInfoNewWnd.roleInfo.SereverID);
            _ht.Add("playerid", UI_PersonalInfoNewWnd.roleInfo.RoleID);
            _ht.Add("index", CurSelectAvatar_Index);
            // If the chosen photo is already cached, its texture is copied to the cached head-icon
            // item, broadcast and reported as a head-image quest action; the server request below
            // is sent in either case.
            PhotoItem localPhotoItem = PhotoLoadHelp.instance.list.Find((PhotoItem p) => { return p.serverID == CSingleton<ClientPlayer>.Singleton.RoleInfo.SereverID && p.playerID == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID && p.index == CurSelectAvatar_Index; });
            if (localPhotoItem != null)
            {
                PhotoItem iconPhotoItem = PhotoLoadHelp.instance.list.Find((PhotoItem p) => { return p.serverID == CSingleton<ClientPlayer>.Singleton.RoleInfo.SereverID && p.playerID == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID && p.isHeadIcon; });
                iconPhotoItem.texture = localPhotoItem.texture;

                Messenger<PhotoItem>.Broadcast("OnHeadIconChange", iconPhotoItem);
                CSingleton<ClientTask>.Singleton.SendMsgGetQuestAction(EQuestAction.EQuestAction_ChangeHeadImage, 0);
            }

            // The success tip is shown from the post callback, after the request completes.
            WebServer.instance.Post("photo", "setheadicon", _ht, (WWW result) =>
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("头像设置成功"));
            });
        }

        RoleInfoData roleInfo;
        int showNumAvatar = 0;

        public static uint CurSelectAvatar_Index;
        public static UI_Cell_PhotoNew curSelectAvatar_Item;
        /// <summary>
        /// Stores the slot index, refreshes the previously selected cell and then the new one, and
        /// previews that slot's photo through OnHeadIconChange.
        /// </summary>
        void OnPhotoCellClick(UI_Cell_PhotoNew cellItem)
        {
            if (cellItem)
            {
                CurSelectAvatar_Index = cellItem.Index;
                if (curSelectAvatar_Item != null)
                {
                    curSelectAvatar_Item.RefreshUI();
                }
                curSelectAvatar_Item = cellItem;
                curSelectAvatar_Item.RefreshUI();
                SetAvatarOrFrameBtn.SetActive(true);

                PhotoLoadHelp.instance.LoadPhotoItem(roleInfo.SereverID, roleInfo.RoleID, CurSelectAvatar_Index, false, false, OnHeadIconChange);
            }
        }

        /// <summary>
        /// Deletes the photo through PhotoLoadHelp and from the role data, resets the selection to
        /// 0, blanks the cell and reloads photo index 0 for the preview.
        /// </summary>
        void DeleteAvatarClick(GameObject go)
        {
            if (CurSelectAvatar_Index == 0 || curSelectAvatar_Item == null)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("未选择头像"));
                return;
            }
            PhotoLoadHelp.instance.DeletePhotoItem(UI_PersonalInfoNewWnd.roleInfo.SereverID, UI_PersonalInfoNewWnd.roleInfo.RoleID, CurSelectAvatar_Index, true, null);
            UI_PersonalInfoNewWnd.roleInfo.DeletePhoto(CurSelectAvatar_Index);
            CurSelectAvatar_Index = 0;
            curSelectAvatar_Item.SetNullState();
            curSelectAvatar_Item.RefreshUI();
            PhotoLoadHelp.instance.LoadPhotoItem(roleInfo.SereverID, roleInfo.RoleID, 0, true, true, OnHeadIconChange);
        }

        /// <summary>
        /// Triggered by the enlarge message from a photo cell; the enlarged texture is already kept
        /// current by OnHeadIconChange.
        /// </summary>
        void OnPhotoCellEnlarge()
        {
            PanelEnlarge.SetActive(true);
        }

        void CloseEnlarge(GameObject go)
        {
            PanelEnlarge.SetActive(false);
        }
        #endregion
        #region  玩家头像框
        /// <summary>
        /// The list is screened before the tab is shown; the equip button is hidden and the enabled
        /// badge shown when the selected frame is already equipped.
        /// </summary>
        private void Init_AvatarFrame(GameObject go)
        {
            ScreenAvatarFrameDatas();
            curType = AvatarFrameType.AvatarFrame;
            Node_Avatar.SetActive(false);
            Node_AvatarFrame.SetActive(true);
            AvatarBtnSprite.spriteName = "unchecked";
            AvatarBtnLabel.color = notSelectColor;
            AvatarFrameBtnSprite.spriteName = "tabsSelect";
            AvatarFrameBtnLabel.color = selectColor;
            SetAvatarOrFrameBtnLabel.text = Localization.Get("装备");
            EnabledLabel.text = Localization.Get("头像框已启用");
            if (CurrSelectFrame_ItemID == CurrUseFrame_ItemId)
            {
                SetAvatarOrFrameBtn.SetActive(false);
                EnabledBg.SetActive(true);
            }
            else
            {
                SetAvatarOrFrameBtn.SetActive(true);
                EnabledBg.SetActive(false);
            }
        }

        /// <summary>
        /// Static cell references cleared in OnCloseClick, since statics outlive this window.
        /// </summary>
        public static UI_Cell_HeadFrame CurrUseFrame_Item;

        public static UI_Cell_HeadFrame CurrSelectFrame_Item;
        public static uint CurrUseFrame_ItemId; //当前使用的id
        public static uint CurrSelectFrame_ItemID;//当前选择的id
        bool curSelectFrame_isUnLock = true;
        /// <summary>
        /// Refreshes the previously selected cell and then the new one, and adopts the new cell's
        /// data as the preview frame. It then shows the equip button, the enabled badge or the
        /// locked badge, and sets the preview texture and effect.
        /// </summary>
        public void SelectFrame(UI_Cell_HeadFrame frameItem, Texture2D texture2D, bool isUnLock)
        {
            if (CurrSelectFrame_Item != null)
            {
                CurrSelectFrame_Item.RefreshUI();
            }
            CurrSelectFrame_Item = frameItem;
            CurrSelectFrame_Item.RefreshUI();

            curSelectFrameData = CurrSelectFrame_Item.Data;

            if (isUnLock)
            {
                if (CurrSelectFrame_ItemID == CurrUseFrame_ItemId)
                {
                    SetAvatarOrFrameBtn.SetActive(false);
                    EnabledBg.SetActive(true);
                    EnabledLabel.text = Localization.Get("头像框已启用");
                }
                else
                {
                    SetAvatarOrFrameBtn.SetActive(true);
                    EnabledBg.SetActive(false);
                }
            }
            else
            {
                SetAvatarOrFrameBtn.SetActive(false);
                EnabledBg.SetActive(true);
                EnabledLabel.text = Localization.Get("头像框未解锁");
            }
            // Kept so Set_Frame can refuse to send a locked frame.
            curSelectFrame_isUnLock = isUnLock;

            AvatarFrameTexture.mainTexture = texture2D;
            LoadEffect();
        }

        /// <summary>
        /// Snapshot of the requested frame, so ChangeFrameSuc applies what was sent even if the
        /// player selects another frame before the reply.
        /// </summary>
        uint SendMsgChangeFrame_ItemID;
        UI_Cell_HeadFrame SendMsgChangeFrame_Item;
        void Set_Frame()
        {
            if (!curSelectFrame_isUnLock)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("头像框暂未解锁"));
            }
            else
            {
                SendMsgChangeFrame_ItemID = CurrSelectFrame_ItemID;
                SendMsgChangeFrame_Item = CurrSelectFrame_Item;
                CSingleton<ClientPlayer>.Singleton.SendMsgChangeHeadFrame(CurrSelectFrame_ItemID);
            }
        }

        /// <summary>
        /// Runs on the OnChangeHeadFrameSuc message: it makes the sent frame the equipped one,
        /// refreshes the old and new cells, and updates curUseFrameData so later screenings keep
        /// the new frame visible.
        /// </summary>
        void ChangeFrameSuc()
        {
            CurrUseFrame_ItemId = SendMsgChangeFrame_ItemID;

            if (CurrUseFrame_Item != null)
            {
                CurrUseFrame_Item.RefreshUI();
            }
            CurrUseFrame_Item = SendMsgChangeFrame_Item;
            CurrUseFrame_Item.RefreshUI();
            SetAvatarOrFrameBtn.SetActive(false);
            EnabledBg.SetActive(true);
            EnabledLabel.text = Localization.Get("头像框已启用");
            curUseFrameData = CurrUseFrame_Item.Data;
        }
        #endregion

        /// <summary>
        /// Removes the listeners added in InitWndOnAwake, clears the static cell references and
        /// unloads the effect by the same id LoadEffect used, then closes.
        /// </summary>
        public void OnCloseClick(GameObject go)
        {
            Messenger<UI_Cell_PhotoNew>.RemoveListener("OnPhotoCellClick_Select", OnPhotoCellClick);
            Messenger.RemoveListener("OnPhotoCellClick_SelectEnlarge", OnPhotoCellEnlarge);
            Messenger.RemoveListener("OnChangeHeadFrameSuc", ChangeFrameSuc);

            CurrUseFrame_Item = null;
            CurrSelectFrame_Item = null;
            SendMsgChangeFrame_Item = null;

            GameHelper.UnLoadEffect_DynamicFrame(353);

            Close();
        }
    }
}
