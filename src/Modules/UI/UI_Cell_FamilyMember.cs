/*
 * Shows one family slot: either an empty placeholder that offers to add a member, or a member's
 * photo, frame, name, remark, sex and kinship. Every action in the slot goes to the owning window
 * through iFamilyWnd: adding a member, editing remarks, sending presents, clicking the photo and
 * dragging it. isCouple marks the slot reserved for the partner and changes the placeholder
 * caption and how the remark is chosen. pos identifies the slot to the window. iFamilyWnd must be
 * set before the photo is dragged, because the drag handlers call it without a null check.
 */
using UnityEngine; using GameHelper = JallaRa.GameHelper;
using JallaRa.Network.Utility;
using ClientData;

namespace Modules.UI
{
    public class UI_Cell_FamilyMember : MonoBehaviour
    {
        
        public bool isCouple = false;
        /// <summary>
        /// Slot index passed back to iFamilyWnd for remark edits, presents and member clicks.
        /// </summary>
        public byte pos = 0;
        /// <summary>
        /// 头像
        /// </summary>
        [SerializeField] public UITexture txIcon;
        /// <summary>
        /// 头像相框
        /// </summary>
        [SerializeField] public UITexture txFrame;
        /// <summary>
        /// 性别
        /// </summary>
        [SerializeField] private UISprite spSex;
        /// <summary>
        /// 名字
        /// </summary>
        [SerializeField] private UILabel lblName;
        [SerializeField] private UILabel lblRemarks;
        /// <summary>
        /// 亲密度
        /// </summary>
        [SerializeField] private UILabel lblKinship;
        /// <summary>
        /// 增加按钮
        /// </summary>
        [SerializeField] private GameObject btnAddKinship;
        /// <summary>
        /// 修改备注按钮
        /// </summary>
        [SerializeField] private GameObject btnEditRemarks;
        /// <summary>
        /// 无玩家对象
        /// </summary>
        [SerializeField] private GameObject noMemberObj;
        /// <summary>
        /// 有玩家对象
        /// </summary>
        [SerializeField] private GameObject memberObj;

        private Common.MainImageAssetItem iconAsset;

        [HideInInspector]
        public ClientFamilyMember familyMember;
        public IFamily iFamilyWnd;
        void Awake()
        {
            // The empty placeholder itself acts as the add-member button.
            UIEventListener.Get(noMemberObj).onClick = OnClickAddMember;
            UIEventListener.Get(btnEditRemarks).onClick = OnClickEditRemarks;
            UIEventListener.Get(btnAddKinship).onClick = OnClickAddKinship;
            // The photo takes clicks and all three drag phases, so the window can both open a
            // member and move that member's icon.
            UIEventListener.Get(txIcon.cachedGameObject).onClick = OnClickMemberIcon;
            UIEventListener.Get(txIcon.cachedGameObject).onDragStart = OnDragStartIcon;
            UIEventListener.Get(txIcon.cachedGameObject).onDragEnd = OnDragEndIcon;
            UIEventListener.Get(txIcon.cachedGameObject).onDrag = OnDragIcon;
            
        }

        /// <summary>
        /// isSelf means the viewer owns this family; ishide forces the empty state even when a
        /// member is given.
        /// </summary>
        public void Show(bool isSelf, ClientFamilyMember member, bool ishide = false)
        {
            if(!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }
            familyMember = member;
            // With no member, or when hidden, the placeholder shows the slot caption. When isSelf
            // is false the whole slot is then deactivated, so vacant slots appear only in the
            // viewer's own family.
            if (member == null || ishide)
            {
                noMemberObj.SetActive(true);
                memberObj.SetActive(false);
                if (isCouple)
                {
                    lblRemarks.text = Localization.Get("情侣 | 伴侣");
                }
                else
                {
                    lblRemarks.text = Localization.Get("家属");
                }

                if (!isSelf)
                {
                    gameObject.SetActive(false);
                }
            }
            else
            {
                noMemberObj.SetActive(false);
                memberObj.SetActive(true);
                lblName.text = member.playerInfo.m_strName;
                UpdateRemarks();
                lblKinship.text = member.kinshipValue.ToString();
                spSex.spriteName = member.playerInfo.m_nSex == (int)Sex_Type.Boy ? "family/sex_0" : "family/sex_1";

                // The photo loads asynchronously into txIcon; the frame below loads separately
                // into txFrame.
                Common.PhotoLoadHelp.instance.LoadPhotoHeadItem(CSingleton<ClientPlayer>.Singleton.RoleInfo.SereverID, member.playerInfo.m_nRoleID, (Sex_Type)member.playerInfo.m_nSex, (_data) =>
                {
                    txIcon.mainTexture = _data.texture;
                });

                // Releases the previous frame asset before loading a new one, so repeated Show
                // calls do not hold old textures.
                CleanImageAsset();
                string iconName = ItemCommonDef.GetPlayerFrameName(member.playerInfo.m_nHeadFrame);
                iconAsset = new Common.MainImageAssetItem("ItemIcon/", iconName);
                iconAsset.Load(() =>
                {
                    txFrame.mainTexture = iconAsset.TexObject;
                });

                // Also attaches the animated frame effect under ID 549; OnDestroy unloads the
                // effect with the same ID.
                GameHelper.LoadEffect_DynamicFrame(member.playerInfo.m_nHeadFrame, txFrame, txIcon, new Vector3(-1.7f, -4f, 0f), 549);

                // Both buttons appear only in the viewer's own family; the kinship button is
                // toggled through its parent object.
                btnEditRemarks.SetActive(isSelf && !member.isCouple); //伴侣，情侣不能改备注
                btnAddKinship.transform.parent.gameObject.SetActive(isSelf);
            }   
        }

        private void CleanImageAsset()
        {
            if (iconAsset != null)
            {
                iconAsset.Destroy();
                iconAsset = null;
                txFrame.mainTexture = null;
            }
        }

        void OnDestroy()
        {
            CleanImageAsset();
            GameHelper.UnLoadEffect_DynamicFrame(549);
        }

        /// <summary>
        /// The partner slot shows one of two localized captions, depending on iFamilyWnd.IsMarried.
        /// Other slots show the member's own remark, or the default family caption when that remark
        /// is null or empty.
        /// </summary>
        public void UpdateRemarks()
        {
            if (familyMember != null)
            {
                string remarks = null;
                if (isCouple)
                {
                    remarks = iFamilyWnd.IsMarried() ? Localization.Get("伴侣") : Localization.Get("情侣");
                }
                else
                {
                    remarks = string.IsNullOrEmpty(familyMember.remarks) ? Localization.Get("家属") : familyMember.remarks;
                }
                lblRemarks.text = remarks;
            }
        }

        /// <summary>
        /// Refreshes only when roleID matches this slot's member. The value is read from
        /// familyMember, so the owner must update that object first.
        /// </summary>
        public void UpdateKinship(uint roleID)
        {
            if (familyMember != null && roleID == familyMember.roleID)
            {
                lblKinship.text = familyMember.kinshipValue.ToString();
            }
        }

        void OnClickAddMember(GameObject obj)
        {
            // Click handlers ignore input while no window is attached.
            if (iFamilyWnd != null)
            {
                iFamilyWnd.AddMember(isCouple);
            }
        }

        void OnClickEditRemarks(GameObject obj)
        {
            if (iFamilyWnd != null)
            {
                iFamilyWnd.EditRemarks(pos);
            }
        }

        void OnClickAddKinship(GameObject obj)
        {
            if (iFamilyWnd != null)
            {
                iFamilyWnd.SendPresend(pos);
            }
        }

        void OnClickMemberIcon(GameObject obj)
        {
            if (iFamilyWnd != null)
            {
                iFamilyWnd.ClickMember(pos);
            }
        }

        private void OnDragStartIcon(GameObject go)
        {
            iFamilyWnd.OnStartDragMemberIcon(this);
        }
        private void OnDragEndIcon(GameObject go)
        {
            iFamilyWnd.OnEndDragMemberIcon(this);
        }
        private void OnDragIcon(GameObject go, Vector2 delta)
        {
            iFamilyWnd.OnDragMemberIcon(this, delta);
        }
    }
}
