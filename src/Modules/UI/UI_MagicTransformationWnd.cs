/*
 * Shows the cloth-group (transformation theme) window. On show it loads two background textures,
 * broadcasts EnterClothGroups and spawns a preview of the player in the currently equipped cloth.
 * It then fills each theme widget from the group list sorted by groupID. Theme widgets call back
 * through IHandler to select a group or rename it; a rename is checked against existing names,
 * sent to ClientClothGroups, and applied when UpdateClothNameRes comes back.
 * EnterChangeClothGroups and ExitChangeClothGroups hide the window and drop the preview, then
 * restore both, and hiding the window destroys the preview, its camera and the textures before
 * broadcasting ExitClothGroups.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;
using JallaRa;
using JallaRa.Network;
using JallaRa.Network.Utility;

using NewPlayer;
using ClientData;
using System;
using Common.Messenger;
using Common;

using LitJson;

namespace Modules.UI
{
    public sealed class UI_MagicTransformationWnd : UIWndBase, UI_MagicTransformationThemeWight.IHandler
    {
        /// <summary>
        /// The List constructor copies the ClientClothGroups values once, when the window object is
        /// created. InitName sorts this copy in place and pairs it by index with clothGroupList, so
        /// it needs at least as many entries as there are widgets.
        /// </summary>
        List<ClientClothGroupData> groupsDataList = new List<ClientClothGroupData>(CSingleton<ClientClothGroups>.Singleton.ClothGroups.Values);

        /// <summary>
        /// byte.MaxValue marks no selection. InitName resets to it, so the next SelectGroup call
        /// with any id below 255 refreshes the widgets.
        /// </summary>
        private byte curSelectGroupID = byte.MaxValue;

        [SerializeField]
        private GameObject m_buttonClose;

        [SerializeField]
        private UICharacterTextureCtrl m_CharacterCtrl;//角色控制组件

        [SerializeField]
        private UITexture m_textureBackground;//左侧背景图

        [SerializeField]
        private UITexture m_textureBase;//右侧背景图

        [SerializeField]
        private List<UI_MagicTransformationThemeWight> clothGroupList;//主题方案索引列表

        private UIPlayer selfCharacter;

        private MainImageAssetItem m_imageAsset;

        private MainImageAssetItem m_Elem;

        /// <summary>
        /// Created in InitWndOnAwake and reset through InitData when the change-cloth-groups flow
        /// exits.
        /// </summary>
        public BagFittingClothesLogic m_FittingClothes;

        public override void InitWndOnStart()
        {
            base.InitWndOnStart();
            UIEventListener.Get(m_buttonClose).onClick = OnClickClose;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            m_FittingClothes = new BagFittingClothesLogic();
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();
            // Each AddListener here is paired in RemoveMessage with a RemoveListener of the same
            // message name and type arguments, so the two lists have to change together.
            Messenger<byte, String>.AddListener("UpdateClothNameRes", OnUpdateClothGroupNameRes);//修改服装方案名称
            Messenger.AddListener("EnterChangeClothGroups", OnEnterChangeClothGroupsHandle);
            Messenger.AddListener("ExitChangeClothGroups", OnExitChangeClothGroupsHandle);
            Messenger<bool>.AddListener("UnLockClothGroupRes", OnUnLockClothGroupResHandle);
            Messenger<byte, string>.AddListener("ClothGroupChangeName", ChangeName);
            Messenger<bool, List<uint>>.AddListener("SelectClothGroupRes", OnSelectClothGroupRes);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger<byte, String>.RemoveListener("UpdateClothNameRes", OnUpdateClothGroupNameRes);//修改服装方案名称
            Messenger.RemoveListener("EnterChangeClothGroups", OnEnterChangeClothGroupsHandle);
            Messenger.RemoveListener("ExitChangeClothGroups", OnExitChangeClothGroupsHandle);
            Messenger<bool>.RemoveListener("UnLockClothGroupRes", OnUnLockClothGroupResHandle);
            Messenger<byte, string>.RemoveListener("ClothGroupChangeName", ChangeName);
            Messenger<bool, List<uint>>.RemoveListener("SelectClothGroupRes", OnSelectClothGroupRes);
        }

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_magic_translation_theatre;
        }

        /// <summary>
        /// Closing returns to the bag window instead of only hiding this one.
        /// </summary>
        private void OnClickClose(GameObject go)
        {
            UIManager.HideUIWnd(UIID);
            UIManager.ShowUISync(UIFlag.ui_bag);
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            var wnd = (UI_BagWnd)UIManager.GetUIWnd(UIFlag.ui_bag);

            // Both backgrounds load asynchronously and their textures are assigned in the load
            // callbacks; DestroyAsset releases the items on hide.
            m_imageAsset = new MainImageAssetItem("UI_BG/", "BG_Transformation", false, false);
            m_imageAsset.Load(delegate ()
            {
                m_textureBackground.mainTexture = m_imageAsset.TexObject;
            });

            m_Elem = new MainImageAssetItem("UI_BG/", "BG_Transform_Base", false, false);
            m_Elem.Load(delegate ()
            {
                m_textureBase.mainTexture = m_Elem.TexObject;
            });

            Messenger.Broadcast("EnterClothGroups");

            //显示
            GameDefine.Mono.StartCoroutine(OnShowWndAsync());
        }

        /// <summary>
        /// Spawns the preview character in the equipped cloth with the leading spirit and waits
        /// frame by frame until the load callback sets isLoad. InitName therefore runs only after
        /// the preview exists.
        /// </summary>
        IEnumerator OnShowWndAsync()
        {
            bool isLoad = false;

            // 切换服装方案时，生成玩家角色对象
            AppInterface.GUIModule.ShowUIPlayer(CSingleton<ClientPlayer>.Singleton.RoleInfo.ModelID, CSingleton<ClientClothGroups>.Singleton.GetCurrentEquipedCloth(), (UIPlayer result) =>
            {
                isLoad = true;
                selfCharacter = result;
                // The preview gets its own camera before it is bound to the character control;
                // OnHideWnd destroys that camera.
                selfCharacter.CreateRoleCamera();

                m_CharacterCtrl.TargetPlayer = selfCharacter;
            }, CSingleton<ClientSpirit>.Singleton.LeadingSpirit, false, true, true);

            while (!isLoad)
            {
                yield return null;
            }

            InitName();
        }

        /// <summary>
        /// While the change-cloth-groups flow runs, this window is deactivated and its preview
        /// destroyed. TargetPlayer is cleared first, so the control never points at a destroyed
        /// character.
        /// </summary>
        void OnEnterChangeClothGroupsHandle()
        {
            CachedGameObject.SetActive(false);

            //删除时装模型
            m_CharacterCtrl.TargetPlayer = null;//解除绑定不需要判断npc对象是否存在
            if (selfCharacter != null)
            {
                AppInterface.GUIModule.PlayerManager.DestroyUICharacter(selfCharacter.number);
                selfCharacter = null;
            }
        }

        /// <summary>
        /// Reverses OnEnterChangeClothGroupsHandle: it reactivates the window, resets the fitting
        /// data, and rebuilds the preview and widget names through OnShowWndAsync.
        /// </summary>
        void OnExitChangeClothGroupsHandle()
        {
            CachedGameObject.SetActive(true);

            //初始化试穿数据
            m_FittingClothes.InitData();

            //添加时装模型
            UICoroutine.uiCoroutine.StartCoroutine(OnShowWndAsync());
        }

        void OnSelectClothGroupRes(bool res, List<uint> items)
        {
            // Only a successful reply with no item list reapplies the equipped outfit; skipped
            // while no preview character is loaded.
            if(res == true && items == null && selfCharacter != null)
            {
                //没有ID传入默认穿戴当前服
                selfCharacter.ChangeAllCostumes(CSingleton<ClientClothGroups>.Singleton.GetCurrentEquipedCloth(),true);
            }
        }

        /// <summary>
        /// Sorts the group copy by groupID and hands widget i the i-th group, e.g. groups stored as
        /// ids 2,0,1 reach widgets 0,1,2 as ids 0,1,2. It also clears the selection, and it runs
        /// after load, after a rejected or accepted rename, and after an unlock.
        /// </summary>
        void InitName()
        {
            groupsDataList.Sort((ClientClothGroupData a, ClientClothGroupData b) => { return a.groupID.CompareTo(b.groupID); });
            for (int i = 0, nCount = clothGroupList.Count; i < nCount; i++)
            {
                clothGroupList[i].OnShow(groupsDataList[i], i, this);
            }
            curSelectGroupID = byte.MaxValue;
        }

        /// <summary>
        /// 选择服装方案
        /// 主题方案索引点击回调
        /// </summary>
        /// <param name="id">服装方案 id</param>
        public void SelectGroup(byte id)
        {
            // A repeated click on the already selected group does nothing. Otherwise every widget
            // gets the new id so it can set its own selected state.
            if (curSelectGroupID != id)
            {
                curSelectGroupID = id;   //记录当前选着的方案

                //刷新选中方案状态
                for (int i = 0, nCount = clothGroupList.Count; i < nCount; i++)
                {
                    clothGroupList[i].UpdateSelectState(curSelectGroupID);
                }
            }
        }

        /// <summary>
        /// 切换名称
        /// </summary>
        /// <param name="id">服装方案 id</param>
        /// <param name="newName">输入的名称</param>
        public void ChangeName(byte id, string newName)
        {
            // A name equal to any group's current name is rejected, including the group being
            // renamed. On rejection InitName reloads the stored names into the widgets. An
            // accepted name is only sent to ClientClothGroups, and the shown name changes when
            // UpdateClothNameRes arrives.
            bool result = true;
            for (int i = 0; i < groupsDataList.Count; i++)
            {
                if (newName == groupsDataList[i].groupName)
                {
                    UIMessageMgr.ShowMessageTips(Localization.Get("与其他变身格重名了"));
                    result = false;
                    InitName();
                    break;
                }
            }

            if (result)
            {
                CSingleton<ClientClothGroups>.Singleton.UpDateClothGroupName(newName, id);
            }
        }

        private void OnUpdateClothGroupNameRes(byte groupID, string groupName)
        {
            // Each widget receives the id and name and applies them only if they match its own
            // group; InitName then re-applies the sorted group data.
            for (int i = 0, nCount = clothGroupList.Count; i < nCount; i++)
            {
                clothGroupList[i].UpdateGroupName(groupID, groupName);
                InitName();
            }
        }

        //刷新服装列表
        public void OnUnLockClothGroupResHandle(bool result)
        {
            // Only a successful unlock redraws the widgets; a failed one leaves them unchanged.
            if(result)
            {           
                InitName();
            }
        }

        private void DestroyAsset()
        {
            // Each item is set to null after Destroy, so a later call skips it.
            if (m_imageAsset != null)
            {
                m_imageAsset.Destroy();
                m_imageAsset = null;
            }

            if (m_Elem != null)
            {
                m_Elem.Destroy();
                m_Elem = null;
            }
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();

            // The preview exists only after OnShowWndAsync's load callback has run, so hiding the
            // window before the load finishes skips this block.
            if(selfCharacter!=null)
            {
                AppInterface.GUIModule.PlayerManager.DestroyUICharacter(selfCharacter.number);
                selfCharacter.DestroyRoleCamera();
                GameHelper.HideSelfCharacter(m_CharacterCtrl);
                selfCharacter = null;
            }

            m_CharacterCtrl.TargetPlayer = null;//解除绑定不需要判断npc对象是否存在

            //清理内存
            DestroyAsset();

            Messenger.Broadcast("ExitClothGroups");
        }

        void UI_MagicTransformationThemeWight.IHandler.OnClickInput(UI_MagicTransformationThemeWight w, byte groupID)
        {
            SelectGroup(groupID);
        }

        void UI_MagicTransformationThemeWight.IHandler.OnSelect(UI_MagicTransformationThemeWight w, bool status, UIInput uiInput)
        {
            //失去焦点且输入了不同的名称时提交修改
            if (w.CurGroupName != null && !status && !string.IsNullOrEmpty(uiInput.value) && !uiInput.value.Equals(w.CurGroupName))
            {
                ChangeName(w.GroupID, uiInput.value);
                // The input is deselected only when a changed name was submitted.
                uiInput.isSelected = false;
            }
        }

        void UI_MagicTransformationThemeWight.IHandler.ChangeGroupName(byte id, string newName)
        {
            ChangeName(id, newName);
        }
    }
}
