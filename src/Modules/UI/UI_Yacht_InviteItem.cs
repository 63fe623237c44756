/*
 * One reusable row in the party invite list. ShowUI fills the row from a PlayerInviteEnterRoom,
 * repositions the name around an optional VIP icon and starts async loads for the head photo and
 * frame textures. A 15-second cooldown counts from the time the owning window recorded for this
 * role's last invite. While it runs, the checkbox is kept unticked and a countdown label is
 * refreshed once a second in Update. Checkbox changes are reported to the owning window with the
 * role ID, and HideItem releases the textures and detaches the window.
 */
using System.Collections.Generic;
using System.Text;
using ClientData;
using Common;
using UnityEngine;

namespace Modules.UI
{
    public class UI_Yacht_InviteItem:MonoBehaviour
    {
        #region  界面引用
        [SerializeField] private UICheckBox m_CheckBox = null; //选中框
        [SerializeField] private UITexture m_PlayerHead = null; //玩家头像
        [SerializeField] private UITexture m_TxFrame = null; //玩家头像框
        [SerializeField] private UISprite m_Sex = null; //玩家性别符号
        [SerializeField] private UILabel m_PlayerName = null; //玩家名字
        [SerializeField] private UILabel m_PlayerLevel = null; //玩家等级
        [SerializeField] private UILabel m_PlayerLocal = null; //玩家位置
        [SerializeField] private UILabel m_TimeCountDownLbl = null; //冷却倒计时时间
        #endregion
        
        private bool isChoose = false;//是否选中
        private UI_Yacht_PartyInviteWnd wnd;//派对邀请界面
        private MainImageAssetItem frameAsset = null;
        private UI_VIPIcon vipIcon = null;

        public uint roleId;
        private bool isShowTimeCountDown = false;
        private bool isShowTips = false;
        
        /// <summary>
        /// Set to 1.0 when a cooldown starts, so the first Update call refreshes the label at once
        /// instead of waiting a second.
        /// </summary>
        private float timeInterval = -1;//时间间隔
        /// <summary>
        /// Cooldown length in seconds, added to the recorded invite time.
        /// </summary>
        private int totalTimeCount = 15;//总计时间
        /// <summary>
        /// Holds the seconds left, not a point in time, and Update counts it down by deltaTime.
        /// </summary>
        private float endColdDownTime;//冷却结束时间
        private float beginColdDownTime;
        private StringBuilder sb = new StringBuilder();
        
        private void Start()
        {
            m_CheckBox.onChange = CheckBoxChange;
        }
        
        /// <summary>
        /// 初始化信息
        /// </summary>
        public void ShowUI(PlayerInviteEnterRoom data,UI_Yacht_PartyInviteWnd inviteWnd)
        {
            wnd = inviteWnd;
            roleId = data.roleId;
           
            // A VIP icon shows only for a nonzero VIP level that is not hidden, and the name
            // shifts to x = -20 to make room for it; otherwise the name sits at x = -55.
            if (data.vipLv != 0 && !data.isHideVIP)
            {
                if (vipIcon == null)
                {
                    vipIcon = UI_VIPIcon.AddNewVipIcon(data.vipLv, m_PlayerName.cachedTransform, new Vector3(-24f, -2f, 0), 0.7f);
                }
                else
                {
                    vipIcon.SetVipLevel(data.vipLv);
                }
                m_PlayerName.cachedTransform.localPosition = new Vector3(-20f, 24f, 0);
            }
            else
            {
                if (vipIcon != null)
                {
                    // An existing icon is set to level 0 instead of being destroyed, so a reused
                    // row can show it again later.
                    vipIcon.SetVipLevel(0);
                }
                m_PlayerName.cachedTransform.localPosition = new Vector3(-55f, 24f, 0);
            }
            m_PlayerName.text = data.name;
            m_PlayerLevel.text = "lv." + data.level;
            m_PlayerLocal.text = data.posName;
            m_Sex.spriteName = data.sexType == Sex_Type.Boy ? "Sex_0" : "Sex_1";
            // Rows are reused, so the tick from the previous player is cleared.
            m_CheckBox.value = false;
            // This uses the cooldown state left from the previous fill; CheckColdDown at the end
            // of ShowUI recomputes it for the new role.
            m_TimeCountDownLbl.gameObject.SetActive(isShowTimeCountDown);
            // Drops the previous head texture and destroys the previous frame asset before new
            // loads start.
            ClearTxIcon();
            // The head photo arrives asynchronously, and the callback assigns it whenever the load
            // finishes.
            PhotoLoadHelp.instance.LoadPhotoHeadItem(ClientData.ClientPlayer.Singleton.RoleInfo.SereverID,data.roleId,data.sexType,(_data) =>
            {
                 m_PlayerHead.mainTexture = _data.texture;

            });
            string frameIcon = ItemCommonDef.GetPlayerFrameName(data.frameID);
            frameAsset = new MainImageAssetItem("ItemIcon/", frameIcon, true);
            frameAsset.Load(()=>{
                m_TxFrame.mainTexture = frameAsset.TexObject;
            });
            
            gameObject.SetActive(true);
            
            CheckColdDown();
		}
        
        /// <summary>
        /// Recomputes the cooldown from the window's recorded invite time and shows or hides the
        /// countdown label to match.
        /// </summary>
        public void CheckColdDown()
        {
            // With no window attached, the cooldown flag keeps its previous value.
            if (wnd != null)
            {
                beginColdDownTime = wnd.GetPlayerInvitedTime(roleId);
                // Example: invited at Time.time 100, now 106, so 100 + 15 - 106 = 9 seconds remain
                // and the countdown starts.
                endColdDownTime = beginColdDownTime + totalTimeCount - Time.time;
                if (endColdDownTime > 0)
                {
                    timeInterval = 1.0f;
                    isShowTimeCountDown = true;
                }
                else
                {
                    isShowTimeCountDown = false;
                }
            }
            m_TimeCountDownLbl.gameObject.SetActive(isShowTimeCountDown);

            if (isShowTimeCountDown)
            {
                // A row in cooldown cannot stay selected, so any tick is removed.
                if (m_CheckBox.value)
                {
                    m_CheckBox.value = false;
                }
            }
        }

        /// <summary>
        /// Detaching the window stops later checkbox changes and cooldown checks from reaching it.
        /// </summary>
        public void HideItem()
        {
            ClearTxIcon();
            wnd = null;
        }

        private void ClearTxIcon()
        {
            m_PlayerHead.mainTexture = null;
            if (frameAsset != null)
            {
                frameAsset.Destroy();
                frameAsset = null;
                m_TxFrame.mainTexture = null;
            }
        }

        private void CheckBoxChange(UICheckBox checkBox)
        {
            // During cooldown a tick is reverted before it is reported, so the window receives
            // false.
            if (isShowTimeCountDown)
            {
                if (checkBox.value)
                {
                    checkBox.value = false;
                }
            }
            
            if (wnd != null)
            {
                wnd.RefereshHadInvitedPlayerList(checkBox.value, roleId);    
            }
            
        }

        private void Update()
        {
            if (!isShowTimeCountDown)
            {
                return;
            }
            // Both counters advance by the frame time: timeInterval paces label refreshes, and
            // endColdDownTime shrinks toward zero.
            timeInterval += Time.deltaTime;
            endColdDownTime -= Time.deltaTime;

            if (timeInterval >= 1.0f)
            {
                timeInterval = 0f;
                sb.Remove(0,sb.Length);
                // Rounded up, so 8.3 seconds left shows as 9.
                sb.AppendFormat("{0}",Mathf.CeilToInt(endColdDownTime));
                m_TimeCountDownLbl.text = sb.ToString();

                // Once the recorded invite time plus 15 seconds has passed, CheckColdDown turns
                // the countdown off and hides the label.
                if (beginColdDownTime + totalTimeCount <= Time.time)
                {
                    CheckColdDown();
                }
            }
        }
    }
}
