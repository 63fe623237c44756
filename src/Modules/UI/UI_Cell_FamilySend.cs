/*
 * Shows one family member as a selectable entry with photo, frame, name and remark, for choosing a
 * recipient. The toggle's change callback broadcasts the member's role ID through Messenger only
 * when the toggle turns on, so listeners hear new selections but not deselections. Show must run
 * before the toggle is used, because it stores the role ID. The frame image is released on each
 * Show and on destroy. The toggle listener added in Awake is removed in OnDestroy.
 */
using System.Collections.Generic;
using UnityEngine;
using JallaRa.Network.Utility;
using Common.Messenger;
using ClientData;

namespace Modules.UI
{
    public class UI_Cell_FamilySend : MonoBehaviour
    {

        /// <summary>
        /// 头像
        /// </summary>
        [SerializeField] private UITexture txIcon;
        /// <summary>
        /// 挂饰
        /// </summary>
        [SerializeField] private UITexture txFrame;
        /// <summary>
        /// 名字
        /// </summary>
        [SerializeField] private UILabel lblName;
        /// <summary>
        /// 备注
        /// </summary>
        [SerializeField] private UILabel lblRemarks;
        /// <summary>
        /// 选中
        /// </summary>
        [SerializeField] private UIToggle m_Toggle;

        private Common.MainImageAssetItem iconAsset;
        private uint m_RoleId;

        void Awake()
        {
            EventDelegate.Add(m_Toggle.onChange, OnToggleChange);
        }

        void OnDestroy()
        {
            EventDelegate.Remove(m_Toggle.onChange, OnToggleChange);
            CleanImageAsset();
        }

        private void OnToggleChange()
        {
            if (m_Toggle.value)
            {
                Messenger<uint>.Broadcast(ClientFamily.strFamilySendToggleSelect, m_RoleId);
            }
        }

        public void Show(ClientFamilyMember member)
        {
            gameObject.SetActive(true);
            lblName.text = member.playerInfo.m_strName;
            m_RoleId = member.roleID;
            string remarks = null;
            // The partner's remark is one of two captions chosen by the couple's married state.
            // Other members show their own remark, or the default family caption when it is empty.
            if (member.isCouple)
            {
                remarks = CSingleton<ClientCouple>.Singleton.IsMarried ? Localization.Get("伴侣") : Localization.Get("情侣");
            }
            else
            {
                remarks = string.IsNullOrEmpty(member.remarks) ? Localization.Get("家属") : member.remarks;
            }
            lblRemarks.text = remarks;

            // The photo loads asynchronously, so txIcon can lag behind the text fields.
            Common.PhotoLoadHelp.instance.LoadPhotoHeadItem(CSingleton<ClientPlayer>.Singleton.RoleInfo.SereverID, member.playerInfo.m_nRoleID, (Sex_Type)member.playerInfo.m_nSex, (_data) =>
            {
                txIcon.mainTexture = _data.texture;
            });

            // Releases the previous frame asset before loading the new one, so a reused entry does
            // not keep the old texture.
            CleanImageAsset();
            string iconName = ItemCommonDef.GetPlayerFrameName(member.playerInfo.m_nHeadFrame);
            iconAsset = new Common.MainImageAssetItem("ItemIcon/", iconName);
            iconAsset.Load(() =>
            {
                txFrame.mainTexture = iconAsset.TexObject;
            });
        }

        public void Hide()
        {
            gameObject.SetActive(false);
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
    }
}
