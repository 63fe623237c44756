/*
 * Shows one photo slot of a player profile, using a 1-based slot index kept in m_index. InitUI
 * does work only when the slot index changes. A slot above the player's photo count is locked. A
 * slot with a photo goes to Loading and then to HasPhoto when the async load returns; any other
 * slot is empty. The cell listens through Messenger, by event name, for photo deletes and edits;
 * it registers in Awake and removes the listeners in OnDestroy. Clicks are broadcast through
 * Messenger with event names that depend on the slot state.
 */
using UnityEngine;
using ClientData;
using JallaRa.Network.Utility;
using System;
using Common;
using Common.Messenger;

namespace Modules.UI
{
    public class UI_Cell_PhotoNew : MonoBehaviour
    {
        [SerializeField]
        UISprite m_SpriteBackGroud;
        [SerializeField]
        UISprite m_SpriteState;
        [SerializeField]
        UITexture m_TextureIcon;
        [SerializeField]
        private CellPhotoType m_CellType;

        GameObject m_Obj;//缓存Obj

        /// <summary>
        /// Drives the response to a click and is also read by others through GetState.
        /// </summary>
        CellPhotoState m_photoState;

        public GameObject SelectHighLight;

        public GameObject EnlargeBtn;

        /// <summary>
        /// Still holds its initial false when Awake runs, so the background click goes to
        /// OnClickTexture until InitUI replaces that listener.
        /// </summary>
        bool isMy = false;
        // Use this for initialization
        void Awake()
        {
            if (!isMy)
                UIEventListener.Get(m_SpriteBackGroud.gameObject).onClick = OnClickTexture;
            RegisteMessage();
        }

        public GameObject cachedGameObject
        {
            get
            {
                if (null == m_Obj)
                {
                    m_Obj=gameObject;
                }

                return m_Obj;
            }
        }

        /// <summary>
        /// Each AddListener here has a matching RemoveListener call, made from OnDestroy.
        /// </summary>
        private void RegisteMessage()
        {
            Messenger<uint>.AddListener("OnPhotoDelete", OnPhotoDelete);
            Messenger<Texture, uint>.AddListener("OnPhotoEditOver", OnPhotoEditOver);
        }
        private void RemoveMessage()
        {
            Messenger<uint>.RemoveListener("OnPhotoDelete", OnPhotoDelete);
            Messenger<Texture, uint>.RemoveListener("OnPhotoEditOver", OnPhotoEditOver);
        }

        /// <summary>
        /// Loading and Lock show a tip and then reach the general OnPhotoCellClick broadcast below.
        /// A slot with a photo sends the Select event instead and returns early.
        /// </summary>
        void OnCellPhotoClick(GameObject go)
        {
            if (m_photoState == CellPhotoState.Loading)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("图片正在加载中..."));
            }
            else if (m_photoState == CellPhotoState.Lock)
            {
                // The VIP level shown in the tip is derived from this slot's index.
                UIMessageMgr.ShowMessageTips(string.Format(Localization.Get("此格子VIP{0}开启"), UnLockVipLevel(m_index)));
            }
            if (m_photoState == CellPhotoState.HasPhoto)
            {
                Messenger<UI_Cell_PhotoNew>.Broadcast("OnPhotoCellClick_Select", this);
                return;
            }
            Messenger<UI_Cell_PhotoNew>.Broadcast("OnPhotoCellClick", this);
        }
        /// <summary>
        /// In info mode, a click opens the avatar window in Avatar mode.
        /// </summary>
        void OnCellPhotoClick_Info(GameObject go)
        {
            UI_AvatarFrameWnd.Create(AvatarFrameType.Avatar);
        }
        void EnlargeBtnClick(GameObject go)
        {
            Messenger.Broadcast("OnPhotoCellClick_SelectEnlarge");
        }
        /// <summary>
        /// Converts the slot to 1-based, so _index 2 becomes m_index 3; if that is already the
        /// bound index, nothing is refreshed. Locked slots return before any load starts.
        /// </summary>
        public void InitUI(int _index, CommonPlayerInfo _roleInfo)
        {
            if (_index + 1 != m_index)
            {
                m_index = (uint)(_index + 1);
                if (m_index > _roleInfo.PhotoItemCount)
                {
                    SetLockState();
                    return;
                }
                if (_roleInfo.HasPhoto(m_index))
                {
                    m_photoState = CellPhotoState.Loading;
                    // The callback drops results for another index, because the cell may have been
                    // rebound during the load. `this != null` uses Unity's check for destroyed
                    // objects.
                    PhotoLoadHelp.instance.LoadPhotoItem(_roleInfo.SereverID, _roleInfo.RoleID, m_index, false, false, delegate (PhotoItem _data)
                    {
                        if (_data != null)
                        {
                            if (_data.index != m_index)
                            {
                                return;
                            }
                            if (this != null)
                            {
                                SetHasPhotoState();
                                SetAvartar(_data.texture);
                            }
                        }
                    });
                }
                else
                {
                    SetNullState();
                }
            }
        }
        /// <summary>
        /// Chooses the click handler by mode. Reads the role info from the other-player window if
        /// that window is showing, and from the own-profile window otherwise.
        /// </summary>
        public void InitUI(int _index,bool isInInfo = false, bool isOnUI=true)
        {
            isMy = isOnUI;
            if (isInInfo)
            {
                UIEventListener.Get(m_SpriteBackGroud.cachedGameObject).onClick = OnCellPhotoClick_Info;
            }
            else
            {
                UIEventListener.Get(m_SpriteBackGroud.cachedGameObject).onClick = OnCellPhotoClick;
            }
            if (EnlargeBtn != null)
            {
                UIEventListener.Get(EnlargeBtn).onClick = EnlargeBtnClick;
            }
            name = _index.ToString();
            CommonPlayerInfo roleInfo = null;
            if (!UIManager.IsUIShowing(UIFlag.ui_other_player_info_new))
            {
                roleInfo = UI_PersonalInfoNewWnd.roleInfo;
            }
            else
            {
                roleInfo = UI_OtherPlayerInfoNewWnd.m_RoleInfo;
            }
            // Same index logic as the other overload, but without the early return, so RefreshUI
            // also runs for locked slots.
            if (_index + 1 != m_index)
            {
                m_index = (uint)(_index + 1);
                if (m_index > roleInfo.PhotoItemCount)
                {
                    SetLockState();
                }
                else if (roleInfo.HasPhoto(m_index))
                {
                    m_photoState = CellPhotoState.Loading;
                    PhotoLoadHelp.instance.LoadPhotoItem(roleInfo.SereverID, roleInfo.RoleID, m_index, false, false, delegate (PhotoItem _data)
                    {
                        if (_data != null)
                        {
                            if (_data.index != m_index)
                            {
                                return;
                            }
                            if (this != null)
                            {
                                SetHasPhotoState();
                                SetAvartar(_data.texture);
                            }
                        }
                    });
                }
                else
                {
                    SetNullState();
                }
            }
            RefreshUI();
        }
        /// <summary>
        /// Cells without a highlight object skip this. The cell whose index equals the window's
        /// selected index lights up and is stored as the window's current avatar item.
        /// </summary>
        public void RefreshUI()
        {
            if (SelectHighLight == null)
                return;
            SelectHighLight.SetActive(UI_AvatarFrameWnd.CurSelectAvatar_Index == m_index);

            if (UI_AvatarFrameWnd.CurSelectAvatar_Index == m_index)
            {
                UI_AvatarFrameWnd.curSelectAvatar_Item = this;
            }
        }

        public void HideUI()
        {
            cachedGameObject.SetActive(false);
        }

        /// <summary>
        /// A locked slot shows the state sprite and hides the photo texture.
        /// </summary>
        void SetLockState()
        {
            m_photoState = CellPhotoState.Lock;
            m_SpriteState.cachedGameObject.SetActive(true);
            m_TextureIcon.enabled = false;
        }
        public void SetNullState()
        {
            m_photoState = CellPhotoState.Null;
            m_SpriteState.cachedGameObject.SetActive(false);
            m_TextureIcon.enabled = false;
        }

        /// <summary>
        /// Leaves the texture as it is; SetAvartar is what enables it.
        /// </summary>
        void SetHasPhotoState()
        {
            m_photoState = CellPhotoState.HasPhoto;
            if(m_SpriteState)
            m_SpriteState.cachedGameObject.SetActive(false);
        }
        public CellPhotoState GetState()
        {
            return m_photoState;
        }

        public UITexture GetTexture()
        {

            return m_TextureIcon;
        }
        public uint Index
        {
            get
            {
                return m_index;
            }
        }
        /// <summary>
        /// A null texture leaves the icon unchanged.
        /// </summary>
        public void SetAvartar(Texture data)
        {
            if (data != null)
            {
                m_TextureIcon.enabled = true;
                m_TextureIcon.mainTexture = data;
            }
        }
        /// <summary>
        /// Every cell receives the broadcast, so each handler acts only when the index matches its
        /// own slot.
        /// </summary>
        private void OnPhotoDelete(uint _index)
        {
            if (_index == m_index)
            {
                SetNullState();
            }
        }
        private void OnPhotoEditOver(Texture _texture, uint _index)
        {
            if (_index == m_index)
            {
                SetHasPhotoState();
                SetAvartar(_texture);
            }
        }

        /// <summary>
        /// The click handler set in Awake, used until InitUI installs its own.
        /// </summary>
        void OnClickTexture(GameObject go)
        {
            Messenger<UI_Cell_PhotoNew>.Broadcast("OnPhotoCellClick", this);
        }

        void OnDestroy()
        {
            RemoveMessage();
        }
        /// <summary>
        /// Walks the VIP configs in the dictionary's enumeration order and returns the first level
        /// whose photo count is greater than index - 1. For slot 4 that is the first level with
        /// f_PhotoNum &gt; 3. If no level matches, it returns the number of config entries.
        /// </summary>
        uint UnLockVipLevel(uint _data)
        {
            foreach (var item in Config_t_vip.Singleton.configDic.Values)
            {
                if (_data - 1 < item.f_PhotoNum)
                {
                    return item.f_VIP;
                }
            }
            return (uint)Config_t_vip.Singleton.configDic.Count;
        }
        /// <summary>
        /// Starts at 10000, so the first InitUI with a smaller slot index counts as a change and
        /// loads the slot.
        /// </summary>
        private uint m_index = 10000;
    }
}
