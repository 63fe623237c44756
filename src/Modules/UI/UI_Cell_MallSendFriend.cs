/*
 * A friend row in the gift-sending list. Show stores the friend's role ID and the send window,
 * colours the name by sex, sets the checkbox from the window's selection, and starts loading the
 * frame texture and head photo. Checkbox changes report this role ID to the window, or 0 when
 * unchecked. UpdateSelectedState re-reads the window's selection.
 */
using Common;
using UnityEngine;
using JallaRa.Network.Utility;
using ClientData;

namespace Modules.UI
{
    /// <summary>
    /// 赠送列表格子
    /// </summary>
    public class UI_Cell_MallSendFriend : MonoBehaviour
    {

        private GameObject m_Obj;

        public GameObject cachedGameObject
        {
            get
            {
                if (m_Obj == null)
                {
                    m_Obj = gameObject;
                }

                return m_Obj;
            }
        }

        [SerializeField]
        private UICheckBox m_CheckBox;
        [SerializeField]
        private UILabel m_LabelName;
        [SerializeField]
        private UITexture m_TxIcon;
        [SerializeField]
        private UITexture m_TxFrame;

        /// <summary>
        /// Null before Show and after Hide, which stops checkbox changes from reaching the window.
        /// </summary>
        private UI_MallSendWnd m_SendWnd;
        private uint m_RoleID;

        private MainImageAssetItem frameAsset;

        private void Awake()
        {
            m_CheckBox.onChange = OnCheckBoxChange;
        }

        /// <summary>
        /// 显示UI
        /// </summary>
        /// <param name="info"></param>
        public void Show(FriendInfo info, UI_MallSendWnd wnd)
        {
            m_RoleID = info.RoleID;
            m_SendWnd = wnd;
            m_LabelName.text = info.Name;
            m_LabelName.color = FriendCommonDef.GetColorBySex(info.Sex);
            m_CheckBox.Set(wnd.IsSelected(info.RoleID), false);

            // Releases the previous frame asset and clears both textures before a reused row loads
            // new ones.
            ClearTxIcon();

            string frameName = ItemCommonDef.GetPlayerFrameName(info.frameID);
            // The load callback reads the frameAsset field when it runs, not the value at this
            // line.
            frameAsset = new MainImageAssetItem("ItemIcon/",frameName);
            frameAsset.Load(() =>
            {
                m_TxFrame.mainTexture = frameAsset.TexObject;
            });

            // The head photo is requested with the local player's server ID and the friend's role
            // ID and sex.
            PhotoLoadHelp.instance.LoadPhotoHeadItem(CSingleton<ClientPlayer>.Singleton.RoleInfo.SereverID,
                info.RoleID,info.Sex,(_data)=>{
                    m_TxIcon.mainTexture = _data.texture;
                });
        }

        /// <summary>
        /// 隐藏Ui
        /// </summary>
        public void Hide()
        {
            // Only unbinds and clears textures; the GameObject's active state is left unchanged.
            m_SendWnd = null;
            ClearTxIcon();
        }

        private void ClearTxIcon()
        {
            m_TxIcon.mainTexture = null;
            m_TxFrame.mainTexture = null;
            if (frameAsset != null)
            {
                frameAsset.Destroy();
                frameAsset = null;
            }
        }

        private void OnCheckBoxChange(UICheckBox box)
        {
            if (m_SendWnd != null)
            {
                // Unchecking reports 0 instead of the role ID.
                m_SendWnd.SetSelectedRoleID(box.value ? m_RoleID : 0);
            }
        }

        /// <summary>
        /// 更新button选择状态
        /// </summary>
        public void UpdateSelectedState()
        {
            if (m_SendWnd != null)
            {
                // Does nothing for a row that has not been shown, or has been hidden.
                m_CheckBox.Set(m_SendWnd.IsSelected(m_RoleID), false);
            }
        }
    }
}
