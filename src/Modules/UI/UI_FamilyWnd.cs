/*
 * Shows one player's family: a fixed set of member slot cells keyed by position, the total kinship
 * value, and the owner's name, head photo and frame. CreateUI opens the window with a role ID, a
 * flag for whether it is the local player, and the other player's info. OnShowWnd hides every slot
 * and asks ClientFamily for the family data, and OnGetFamilyInfoRes fills the slots from the
 * reply. Later replies for remarks, deletions, gifts and position changes arrive through Messenger
 * listeners; each one updates memberList and then redraws the slot whose pos matches. Slot cells
 * keep a reference to this window and call its public methods to invite, edit, gift, open and drag
 * members.
 */
using System.Collections.Generic; using GameHelper = JallaRa.GameHelper;
using ClientData;
using Common;
using Common.Messenger;
using UnityEngine;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_FamilyWnd : UIWndBase, IFamily, ILittleRedPointable
    {
        [SerializeField] private GameObject root;
        [SerializeField] private GameObject m_DressupRoot;
        [SerializeField] private UITextureEx txBG;
        [SerializeField] private UILabel lblTotalKinship;
        [SerializeField] private GameObject btnClose;
        [SerializeField] private GameObject btnShop;
        [SerializeField] private GameObject btnQuest;
        [SerializeField] private GameObject btnHelp;

        [SerializeField] private UILabel lblSelfName;
        [SerializeField] private UITexture txSelfIcon;
        [SerializeField] private UITexture txSelfFrame;
        /// <summary>
        /// Slot cells. Each cell's pos is compared with ClientFamilyMember.pos to decide which
        /// member it draws.
        /// </summary>
        [SerializeField] private UI_Cell_FamilyMember[] memberArray;
        
        [SerializeField] private UITexture txDragIcon;
        [SerializeField] private UITexture txDragFrame;

        /// <summary>
        /// Assigned in OnShowWnd from the window's ExData. Its isHide flag only affects the slot at
        /// pos 0.
        /// </summary>
        private UIFamilyExtendData extendData;
        /// <summary>
        /// Replaced by the list from the info reply. Remark, delete and move replies then change
        /// that same list in place.
        /// </summary>
        private List<ClientFamilyMember> memberList = new List<ClientFamilyMember>();
        private uint currentSelfKinship;
        private int getPlayerInfoCount;
        private MainImageAssetItem selfFrameAsset;
        /// <summary>
        /// The cell whose icon is being dragged, or null when no drag is active. Only one drag can
        /// run at a time.
        /// </summary>
        private UI_Cell_FamilyMember dragCell;
        private bool isDrag;
        /// <summary>
        /// Scratch screen-space vector that OnDragMemberIcon reuses on each drag step.
        /// </summary>
        private Vector3 tempPos;

        /// <summary>
        /// Wraps the arguments in UIFamilyExtendData and opens the window synchronously. The preID
        /// argument is passed through as the previous window.
        /// </summary>
        public static void CreateUI(uint roleID, bool isSelf, OtherPlayerInfo info, UIFlag preID)
        {
            UIFamilyExtendData data = new UIFamilyExtendData
            {
                roleID = roleID,
                isSelf = isSelf,
                playerInfo = info
            };
            UIManager.ShowUISync(UIFlag.ui_personal_info_new,UIFlag.ui_family, preID, false, data);
        }
        protected sealed override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_family;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            // Button handlers are wired once on Awake, not each time the window is shown.
            UIEventListener.Get(btnClose).onClick = OnClickBtnClose;
            UIEventListener.Get(btnShop).onClick = OnClickBtnShop;
            UIEventListener.Get(btnQuest).onClick = OnClickBtnQuest;
            UIEventListener.Get(btnHelp).onClick = OnClickBtnHelp;
            // Stays hidden until ShowSelf finds that the window belongs to the local player.
            btnHelp.SetActive(false);
            // These anchors are looked up by hierarchy path, so renaming any of these objects
            // makes Find miss them.
            SafeArea.AddComponent(transform.Find("Panel_29/MainObj/Panel_31/Anchor_TL"), ESafeArea.Left,
                null, false, ESafeAreaOffset.All);
            SafeArea.AddComponent(transform.Find("Panel_29/MainObj/Panel_31/Anchor_RL"), ESafeArea.Right,
                null, false, ESafeAreaOffset.All);
            SafeArea.AddComponent(transform.Find("Panel_29/MainObj/Panel_31/Anchor_RB"), ESafeArea.Right,
                null, false, ESafeAreaOffset.All);
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();
            Messenger<bool, uint, List<ClientFamilyMember>>.AddListener(ClientFamily.strGetFamilyInfoRes, OnGetFamilyInfoRes);
            Messenger<uint, string>.AddListener(ClientFamily.strUpdateFamilyRemarksRes, OnUpdateFamilyRemarksRes);
            Messenger<uint>.AddListener(ClientFamily.strDeleteFamilyMemberRes, OnDeleteFamilyMemberRes);
            Messenger<uint, uint>.AddListener(ClientFamily.strSendFamilyMemberKinshipGiftRes, OnSendKinshipGiftRes);
            Messenger<uint, byte>.AddListener(ClientFamily.strUpdateFamilyMemberPosRes, OnUpdateMemberPosRes);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger<bool, uint, List<ClientFamilyMember>>.RemoveListener(ClientFamily.strGetFamilyInfoRes, OnGetFamilyInfoRes);
            Messenger<uint, string>.RemoveListener(ClientFamily.strUpdateFamilyRemarksRes, OnUpdateFamilyRemarksRes);
            Messenger<uint>.RemoveListener(ClientFamily.strDeleteFamilyMemberRes, OnDeleteFamilyMemberRes);
            Messenger<uint, uint>.RemoveListener(ClientFamily.strSendFamilyMemberKinshipGiftRes, OnSendKinshipGiftRes);
            Messenger<uint, byte>.RemoveListener(ClientFamily.strUpdateFamilyMemberPosRes, OnUpdateMemberPosRes);
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            // Stays false until a successful family info reply arrives. Without ExData there is no
            // role to show, so the window closes.
            ReadyShow = false;
            if (wndData.ExData == null)
            {
                Close();
                return;
            }   
            
            // Every slot starts hidden and is given this window as its callback target. A slot
            // becomes visible again only through Show in the reply handlers.
            for (int i = 0; i < memberArray.Length; i++)
            {
                memberArray[i].gameObject.SetActive(false);
                memberArray[i].iFamilyWnd = this;
            }
            extendData = (UIFamilyExtendData)wndData.ExData;
            // isHide is set only when another player's info came with the window. A nonzero
            // CoupleID reveals the pos 0 member, and zero hides it.
            if (extendData.playerInfo != null)
            {
                if (extendData.playerInfo.CoupleID!=0)
                    extendData.isHide = false;
                else
                {
                    extendData.isHide = true;
                }
            }
            btnShop.SetActive(extendData.isSelf);
            btnQuest.SetActive(extendData.isSelf);
            {
                // The reply comes back through strGetFamilyInfoRes to OnGetFamilyInfoRes.
                CSingleton<ClientFamily>.Singleton.SendMsgGetInfo(extendData.roleID);
            }
            txBG.SetMainTexture("UI_BG/","BG_Family",true);
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
        }

        private void OnGetFamilyInfoRes(bool isSucc, uint maxKinship, List<ClientFamilyMember> listMember)
        {
            // A failed reply closes the window instead of showing partial data.
            if (!isSucc)
            {
                Close();
                return;
            }
            // Draws an empty slot for each position that no member holds. For example, with slots
            // at pos 0–3 and members at pos 0 and 2, slots 1 and 3 get Show with a null member.
            for (int i = 0; i < memberArray.Length; i++)
            {
                bool has = false;
                for (int j = 0; j < listMember.Count; j++)
                {
                    if (memberArray[i].pos == listMember[j].pos)
                    {
                        has = true;
                        break;
                    }
                }
                if (!has)
                {
                    memberArray[i].Show(extendData.isSelf, null, false);
                }
            }
            ReadyShow = true;
            currentSelfKinship = maxKinship;
            // Keeps the reply's own list, not a copy.
            memberList = listMember;
            getPlayerInfoCount = 0;
            lblTotalKinship.text = $"{currentSelfKinship}";
            for (int i = 0; i < listMember.Count; i++)
            {
                RefreshMemberInfo(listMember[i]);
            }
            ShowSelf();
        }

        //通过网络拿回来的数据
        private void RefreshMemberInfo(ClientFamilyMember member)
        {
            // Only the first slot with a matching pos is used, and a member whose pos has no slot
            // is not drawn. Only the pos 0 slot honours isHide; every other slot is shown
            // unhidden.
            for (int i = 0; i < memberArray.Length; i++)
            {
                if (memberArray[i].pos == member.pos)
                {
                    if (memberArray[i].pos == 0)
                        memberArray[i].Show(extendData.isSelf, member, extendData.isHide);
                    else
                        memberArray[i].Show(extendData.isSelf, member, false);
                    return;
                }
            }
        }

        private void ShowSelf()
        {
            // The local player's name and role come from ClientPlayer, and another player's come
            // from playerInfo. Both photo loads pass the local player's server ID.
            if (extendData.isSelf)
            {
                btnHelp.SetActive(true);
                // Clears isHide for the local player. OnGetFamilyInfoRes has already drawn the
                // slots by the time this runs.
                extendData.isHide = false;
                
                lblSelfName.text = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleName;
                PhotoLoadHelp.instance.LoadPhotoHeadItem(CSingleton<ClientPlayer>.Singleton.RoleInfo.SereverID,
                    CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID,
                    CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex, (_data) =>
                    {
                        txSelfIcon.mainTexture = _data.texture;
                    });
            }
            else
            {
                btnHelp.SetActive(false);
                lblSelfName.text = extendData.playerInfo.Name;
                PhotoLoadHelp.instance.LoadPhotoHeadItem(CSingleton<ClientPlayer>.Singleton.RoleInfo.SereverID,
                    extendData.playerInfo.RoleID, extendData.playerInfo.RoleSex,
                    (_data) => { txSelfIcon.mainTexture = _data.texture; });
            }
            
            // For another player, this reads playerInfo.HeadFrame. The frame ID is mapped to an
            // image name under ItemIcon/, and the texture is set once the asset has loaded.
            uint id = extendData.isSelf ? CSingleton<ClientPlayer>.Singleton.RoleInfo.HeadFrame : extendData.playerInfo.HeadFrame;
            string imageName = ItemCommonDef.GetPlayerFrameName(id);
            selfFrameAsset = new MainImageAssetItem("ItemIcon/",imageName);
            selfFrameAsset.Load(()=>
            {
                txSelfFrame.mainTexture = selfFrameAsset.TexObject;
            });
            // The same 340 argument is passed to UnLoadEffect_DynamicFrame when the close button
            // is pressed.
            GameHelper.LoadEffect_DynamicFrame(id, txSelfFrame, txSelfIcon, new Vector3(-1.7f, -4f, 0f), 340);
        }
        
        private void OnClickBtnClose(GameObject go)
        {
            UIManager.HideUIWnd(UIID);
            // Runs after the window is hidden and releases the frame effect that ShowSelf loaded.
            GameHelper.UnLoadEffect_DynamicFrame(340);
        }

        private void OnClickBtnShop(GameObject go)
        {
            // The family root stays hidden while the shop is open. The shop's close callback
            // clears the exchange red point flag and shows the root again.
            root.SetActive(false);
            UI_FamilyShop.CreateUI(() =>
            {
                CSingleton<ClientFamily>.Singleton.ExchangeRedPoint = false; root.SetActive(true);
            });
        }

        private void OnClickBtnQuest(GameObject go)
        {
            // Opens the task window with tagIndex 5 selected.
            TaskExtendData data = new TaskExtendData();
            data.tagIndex = 5;
            UIManager.ShowUISync(UIFlag.ui_task, UIFlag.none, true, data);
        }

        private void OnClickBtnHelp(GameObject go)
        {
            UI_FamilyHelp.CreateWnd();
        }

        private ClientFamilyMember GetFamilyMemberData(uint roleID)
        {
            // Linear search by role ID that returns the first match, or null when the member is
            // not in memberList.
            for (int i = 0; i < memberList.Count; i++)
            {
                if (memberList[i].roleID == roleID)
                {
                    return memberList[i];
                }
            }
            return null;
        }

        private ClientFamilyMember GetFamilyMemberData(byte pos)
        {
            // Same search keyed by slot position; returns null for an empty position.
            for (int i = 0; i < memberList.Count; i++)
            {
                if (memberList[i].pos == pos)
                {
                    return memberList[i];
                }
            }
            return null;
        }

        private void OnUpdateFamilyRemarksRes(uint roleID, string remarks)
        {
            // Stores the new remark on the cached member, then has the matching slot redraw it. An
            // unknown roleID is ignored.
            ClientFamilyMember data = GetFamilyMemberData(roleID);
            if (data != null)
            {
                data.remarks = remarks;
                for (int i = 0; i < memberArray.Length; i++)
                {
                    if (memberArray[i].pos == data.pos)
                    {
                        memberArray[i].UpdateRemarks();
                        break;
                    }
                }
            }
        }

        private void OnDeleteFamilyMemberRes(uint roleID)
        {
            // Clears the member's slot to empty and drops the member from memberList. The kinship
            // total is refreshed from ClientFamily even when the role was not found.
            ClientFamilyMember data = GetFamilyMemberData(roleID);
            if (data != null)
            {
                for (int i = 0; i < memberArray.Length; i++)
                {
                    if (memberArray[i].pos == data.pos)
                    {
                        memberArray[i].Show(extendData.isSelf,null,false);
                        break;
                    }
                }
                memberList.Remove(data);
            }
            currentSelfKinship = CSingleton<ClientFamily>.Singleton.CurrentKinship;
            lblTotalKinship.text = $"{currentSelfKinship}";
        }

        public void AddMember(bool isLovers)
        {
            // Passes the lovers flag straight to the invite window.
            UI_FamilyInvite.CreateWnd(isLovers);
        }

        public void EditRemarks(byte pos)
        {
            // EditRemarks, SendPresend and ClickMember all resolve a slot position to its member
            // and do nothing when that position is empty.
            ClientFamilyMember data = GetFamilyMemberData(pos);
            if (data != null)
            {
                UI_FamilyRemarks.CreateWnd(data);
            }
        }

        public void SendPresend(byte pos)
        {
            ClientFamilyMember data = GetFamilyMemberData(pos);
            if (data != null)
            {
                // Hides the family root while the present window is open; that window's callback
                // shows the root again.
                root.SetActive(false);
                UI_FamilySendPresent.CreateUI(extendData.isSelf, data,extendData.playerInfo, () =>
                {
                    root.SetActive(true);
                });
            }
        }

        public void ClickMember(byte pos)
        {
            ClientFamilyMember data = GetFamilyMemberData(pos);
            if (data != null)
            {
                UI_FamilyMemberCard.CreateWnd(extendData.isSelf,data, extendData.playerInfo,PreUIID);
            }
        }

        public bool IsMarried()
        {
            // For the local player, ClientCouple answers. For another player, a nonzero
            // CoupleDayData counts as married.
            if (extendData.isSelf)
            {
                return CSingleton<ClientCouple>.Singleton.IsMarried;
            }

            return extendData.playerInfo.CoupleDayData!=0;
        }

        private void OnSendKinshipGiftRes(uint roleID, uint value)
        {
            // The total comes from ClientFamily, not from the reply's value argument. Every slot
            // receives the roleID and handles UpdateKinship itself.
            currentSelfKinship = CSingleton<ClientFamily>.Singleton.CurrentKinship;
            lblTotalKinship.text = $"{currentSelfKinship}";
            for (int i = 0; i < memberArray.Length; i++)
            {
                memberArray[i].UpdateKinship(roleID);
            }
        }

        public void OnStartDragMemberIcon(UI_Cell_FamilyMember member)
        {
            // A second drag that starts while another is active is ignored. The floating icon
            // copies the dragged cell's position, icon and frame textures.
            if (dragCell == null)
            {
                dragCell = member;
                isDrag = true;
                txDragIcon.cachedGameObject.SetActive(true);
                txDragIcon.cachedTransform.position = dragCell.txIcon.cachedTransform.position;
                txDragIcon.mainTexture = dragCell.txIcon.mainTexture;
                txDragFrame.mainTexture = dragCell.txFrame.mainTexture;
            }
        }

        public void OnEndDragMemberIcon(UI_Cell_FamilyMember member)
        {
            // Only the cell that started the drag can end it. The drop target is the slot cell
            // found among the parents of the hovered object.
            if (member == dragCell)
            {
                dragCell = null;
                isDrag = false;
                txDragIcon.cachedGameObject.SetActive(false);
                GameObject go = UICamera.hoveredObject;
                UI_Cell_FamilyMember cell = go ? NGUITools.FindInParents<UI_Cell_FamilyMember>(go) : null;
                // Drops on a couple slot, on the dragged cell's own position, or outside any cell
                // send nothing. Otherwise only a request is sent, and the slots change when
                // OnUpdateMemberPosRes arrives.
                if (cell != null && !cell.isCouple && cell.pos != member.pos)
                {
                    CSingleton<ClientFamily>.Singleton.SendMsgUpdateMemberPosition(member.familyMember.roleID, cell.pos);
                }
            }
        }

        public void OnDragMemberIcon(UI_Cell_FamilyMember member, Vector2 delta)
        {
            if (isDrag)
            {
                // Converts the icon to screen space, adds the pointer delta in pixels, then
                // converts back. For example, a delta of (10, -5) moves the icon 10 pixels right
                // and 5 down, and z keeps its depth.
                tempPos = UICamera.mainCamera.WorldToScreenPoint(txDragIcon.cachedTransform.position);
                tempPos.x += delta.x;
                tempPos.y += delta.y;
                txDragIcon.cachedTransform.position = UICamera.mainCamera.ScreenToWorldPoint(tempPos);
            }
        }
        
        private void OnUpdateMemberPosRes(uint roleID, byte targetPos)
        {
            // Swaps positions. The moved member takes targetPos, and any member already there
            // takes the old position.
            ClientFamilyMember memberData = GetFamilyMemberData(roleID);
            ClientFamilyMember targetData = GetFamilyMemberData(targetPos);
            byte tempPos = memberData.pos;
            memberData.pos = targetPos;
            if (targetData != null)
                targetData.pos = tempPos;

            // Redraws both affected slots. For example, when A moves from pos 2 to pos 4, which
            // holds B, slot 4 shows A and slot 2 shows B. If pos 4 was empty, targetData is null
            // and slot 2 is shown empty.
            for (int i = 0; i < memberArray.Length; i++)
            {
                if (memberArray[i].pos == targetPos)
                {
                    memberArray[i].Show(extendData.isSelf, memberData, false);
                }
                else if (memberArray[i].pos == tempPos)
                {
                    memberArray[i].Show(extendData.isSelf, targetData, false);
                }
            }
        }

        #region ILittleRedPointable 接口实现

        IEnumerable<LittleRedPoint> ILittleRedPointable.GetLittleRedPoint()
        {
            // A single red point on the shop button at offset (30, 13), lit while ClientFamily
            // reports HasExchangeIDs.
            yield return new LittleRedPoint(eFuncOpenKey.None, btnShop.GetComponent<UIWidget>(), new Vector3(30, 13),
                CSingleton<ClientFamily>.Singleton.HasExchangeIDs);
        }

        #endregion

    }
}
