/*
 * One recycled row of the invite list. ResetData fills it with a player's photo, frame, gender
 * icon, levels and VIP badge. Its toggle mirrors whether that player's role ID is in the window's
 * chooseRoleID: InitValue sets the toggle from the list, and OnToggleChange writes the toggle back
 * through ChooseItem.
 */
using System; using GameHelper = JallaRa.GameHelper;
using System.Collections.Generic;
using UnityEngine;
using Common;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_Courtyard_InviteItem : MonoBehaviour
    {
        /// <summary>
        /// The same ID is passed when loading and when unloading the dynamic frame effect.
        /// </summary>
        private const int FashionBackGroundId = 397;

        [SerializeField]
        private UITexture m_Tex_Head;

        [SerializeField]
        private UITexture m_Tex_Frame;

        [SerializeField]
        private UILabel m_Label_Name;

        [SerializeField]
        private UISprite m_Sprite_Sex;

        [SerializeField]
        private UILabel m_Label_Level;

        [SerializeField]
        private UILabel m_Label_CourtyardLevel;

        [SerializeField]
        private UIToggle toggle;

        private MainImageAssetItem frameAsset = null;
        string frameName = null;
        [SerializeField]
        private GameObject m_Obj_VIPRoot;

        private ClientData.Sex_Type gender;

        void Awake()
        {
            EventDelegate.Add(toggle.onChange, OnToggleChange);
        }

        /// <summary>
        /// Tracks whether vipPrefab currently holds a badge instance, so reuse can destroy it
        /// before making another.
        /// </summary>
        bool isCreated = false;
        UI_VIPIcon vipPrefab;
        public void InitData(int min, int max, List<JallaRa.HomeFriendsInfo> list, UI_Courtyard_Invite wnd)
        {
            // A cell whose data index is past the end of the list is hidden instead of filled.
            if (min >= list.Count)
            {
                HideItem();
            }
            else
            {
                ResetData(list[min], wnd);
            }
        }

        UI_Courtyard_Invite wnd;
        JallaRa.HomeFriendsInfo curInfo;
        void ResetData(JallaRa.HomeFriendsInfo info, UI_Courtyard_Invite _wnd)
        {
            wnd = _wnd;
            curInfo = info;
            // The previous frame asset is destroyed first, because the cell is reused for
            // different players.
            if (frameAsset != null)
            {
                frameAsset.Destroy();
                frameAsset = null;
            }
            frameName = ClientData.ItemCommonDef.GetPlayerFrameName(info.m_nFriendHeadFrame);
            frameAsset = new MainImageAssetItem("ItemIcon/", frameName);
            frameAsset.Load(() =>
            {
                m_Tex_Frame.mainTexture = frameAsset.TexObject;
            });

            GameHelper.LoadEffect_DynamicFrame(info.m_nFriendHeadFrame, m_Tex_Frame, m_Tex_Head, new Vector3(-1.7f, -4, 0), FashionBackGroundId);

            // A sex value of 1 selects girl and any other value selects boy, for both the photo
            // request and the icon.
            gender = info.m_nFriendSex == 1 ? ClientData.Sex_Type.Girl : ClientData.Sex_Type.Boy;
            m_Sprite_Sex.spriteName = info.m_nFriendSex == 1 ? "icon_female" : "icon_male";

            PhotoLoadHelp.instance.LoadPhotoHeadItem(CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.SereverID, info.m_nFriendRoleID, gender, _data =>
            {
                m_Tex_Head.mainTexture = _data.texture;
            });

            m_Label_Level.text = string.Format("Lv. {0}", info.m_nFriendLevel);
            m_Label_Name.text = info.m_strFriendName;
            m_Label_CourtyardLevel.text = string.Format("Lv. {0}", info.m_nFriendHomeLevel);
            // A badge is shown only when the VIP level is non-zero and not hidden. An existing
            // badge is replaced every time, and is removed when the new player shows none.
            if (info.m_nFriendVIPLevel != 0 && !info.m_bHideVIP)
            {
                if (!isCreated)
                {
                    vipPrefab = UI_VIPIcon.AddNewVipIcon((int)info.m_nFriendVIPLevel, m_Obj_VIPRoot.transform, Vector3.zero, 0.6f,false);
                    isCreated = true;
                }
                else
                {
                    DestroyImmediate(vipPrefab.gameObject);
                    vipPrefab = UI_VIPIcon.AddNewVipIcon((int)info.m_nFriendVIPLevel, m_Obj_VIPRoot.transform, Vector3.zero, 0.6f,false);
                }
            }
            else if(isCreated)
            {
                DestroyImmediate(vipPrefab.gameObject);
                isCreated = false;
            }
            InitValue();
        }

        /// <summary>
        /// If Set raises onChange, ChooseItem receives the same state it already holds, and its
        /// Contains checks prevent duplicates or failed removals.
        /// </summary>
        void InitValue()
        {
            if (wnd.chooseRoleID.Contains(curInfo.m_nFriendRoleID))
            {
                toggle.Set(true);
            }
            else
            {
                toggle.Set(false);
            }
        }

        void OnToggleChange()
        {
            // Toggle changes that arrive before the first ResetData assigns wnd are ignored.
            if (wnd != null)
            {
                wnd.ChooseItem(curInfo.m_nFriendRoleID, toggle.value);
            }
        }

        public void HideItem()
        {
            gameObject.SetActive(false);
        }

        void OnDestroy()
        {
            if (frameAsset != null)
            {
                frameAsset.Destroy();
                m_Tex_Head = null;
            }

            // Unloads the dynamic frame effect registered under the same ID that ResetData used.
            GameHelper.UnLoadEffect_DynamicFrame(FashionBackGroundId);
        }
    }
}
