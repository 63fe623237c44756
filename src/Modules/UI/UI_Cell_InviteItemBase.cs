/*
 * One cell of an invite list. It shows a player's head, name, level, sex, VIP icon and idle or
 * busy state, and lets the user tick or invite that player. The owning UI_Invite_Base fills the
 * cell through InitData, and the toggle and invite button report back to that window through
 * ChooseItem and OnInviteSend. After an invite, the cell reads the invite time from the window and
 * runs a 15-second countdown in Update. During the countdown the toggle is cleared, selection
 * changes are ignored and the invite button is hidden. Subclasses extend the cell through its
 * empty virtual hooks.
 */
using System.Text;
using ClientData;
using UIAnimation;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    /// <summary>
    /// 用于Invite窗体格子，其他功能请自行继承
    /// </summary>
    public class UI_Cell_InviteItemBase : MonoBehaviour
    {

        [SerializeField]
        private HeadItem m_Tex_Head;
        [SerializeField]
        private UILabel m_Label_Name;
        [SerializeField]
        private UILabel m_Label_Level;
        [SerializeField]
        private UISprite m_Sprite_Sex;
        [SerializeField]
        private UIToggle toggle;
        [SerializeField]
        private UnityEngine.GameObject m_Obj_VIPRoot;
        [SerializeField]
        private UILabel timeCountDownLbl;

        [SerializeField]
        protected UnityEngine.GameObject btnInvite;
        [SerializeField]
        protected UILabel lblGameState;
        [SerializeField]
        protected UILabel lblInviteState;

        private Sex_Type gender;

        /// <summary>
        /// True while vipPrefab holds a spawned VIP icon, so that icon can be destroyed before a
        /// new one is added or when the player has no VIP level.
        /// </summary>
        private bool isCreated = false;
        private UI_VIPIcon vipPrefab;

        protected UI_Invite_Base wnd;
        protected FriendInfo playerInfo;

        protected bool isShowTimeCountDown = false;
        private bool isShowTips;
        /// <summary>
        /// Seconds since the countdown label was last redrawn; Update redraws it once this reaches
        /// 1.
        /// </summary>
        private float timeInterval = -1f;
        /// <summary>
        /// Cooldown length in seconds. It matches the 15-second check in
        /// UI_Invite_Base.OnClickInvite and the window's -15 default time.
        /// </summary>
        private int totalTimeCount = 15;
        /// <summary>
        /// Seconds of cooldown left. CheckColdDown sets it and Update lowers it every frame.
        /// </summary>
        private float endColdDownTime = 0f;
        private float beginColdDownTime = 0f;
        private EDancePartyType eDancePartyType;


        /// <summary>
        /// The toggle and button are wired before the subclass hooks run; OnDestroy undoes things
        /// in the same order through OnDestoryWnd and RemoveMessage.
        /// </summary>
        private void Awake()
        {
            if (toggle != null)
            {
                EventDelegate.Set(toggle.onChange, OnToggleChange);
            }

            if (btnInvite != null)
            {
                UIEventListener.Get(btnInvite).onClick = OnClickInvite;
            }

            OnAwakeWnd();
            RegisterMessage();
        }
        private void OnDestroy()
        {
            OnDestoryWnd();
            RemoveMessage();
        }
        protected virtual void RegisterMessage()
        {
            
        }
        protected virtual void RemoveMessage()
        {
            
        }

        protected virtual void OnAwakeWnd()
        {

        }
        protected virtual void OnDestoryWnd()
        {

        }
        protected virtual void OnClickInvite(UnityEngine.GameObject go)
        {
            // For friend invites the state is first refreshed from the client friend list, so a
            // friend who became busy after the list was built is redrawn as busy and is not
            // invited.
            if (eDancePartyType == EDancePartyType.EDancePartyType_Friend)
            {
                var updateState = CSingleton<ClientFriend>.Singleton.ListFriend.Find(s => s.RoleID == playerInfo.RoleID);
                if (updateState != null)
                {
                    if (playerInfo.State != updateState.State)
                    {
                        ResetData(updateState, wnd);
                    }
                }
            }

            // Only idle players are added to the window's selection; anyone else gets a busy tip.
            if (playerInfo.State == FriendState.Idle)
            {
                wnd.OnInviteSend(playerInfo.RoleID);
            }
            else
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("对方忙碌中，暂时无法邀请"));
            }
        }

        private void OnToggleChange()
        {
            // Changes made during a countdown are not reported, so when CheckColdDown unticks the
            // toggle the player stays in the window's selection list.
            if (wnd != null && !isShowTimeCountDown)
            {
                wnd.ChooseItem(playerInfo.RoleID, toggle.value);
            }
        }

        public void HideItem()
        {
            gameObject.SetActive(false);
        }

        public void InitData(FriendInfo friendInfo, UI_Invite_Base wnd, EDancePartyType dancePartyType)
        {
            eDancePartyType = dancePartyType;
            ResetData(friendInfo, wnd);
        }

        /// <summary>
        /// Cells are reused for different players, so every visual element is overwritten and the
        /// VIP icon is rebuilt each time.
        /// </summary>
        private void ResetData(FriendInfo info, UI_Invite_Base _wnd)
        {
            wnd = _wnd;
            playerInfo = info;
            m_Tex_Head.InitInfo(info.RoleID, info.Sex, info.frameID);
            m_Sprite_Sex.spriteName = info.Sex == Sex_Type.ST_MALE ? "Sex_0" : "Sex_1";
            m_Label_Name.text = info.Name;
            if (m_Label_Level != null)
            {
                m_Label_Level.text = string.Format("Lv.{0}", info.Level.ToString());
            }

            if (info.VipLevel != 0)
            {
                if (!isCreated)
                {
                    vipPrefab = UI_VIPIcon.AddNewVipIcon(info.VipLevel, m_Obj_VIPRoot.transform, new Vector3(0, 0, 0), 0.6f, false);
                    isCreated = true;
                }
                else
                {
                    // The old icon is destroyed at once so that only one icon sits under the VIP
                    // root before the new one is created.
                    DestroyImmediate(vipPrefab.gameObject);

                    vipPrefab = UI_VIPIcon.AddNewVipIcon(info.VipLevel, m_Obj_VIPRoot.transform, new Vector3(0, 0, 0), 0.6f, false);
                }
            }
            else
            {
                if (isCreated)
                {
                    DestroyImmediate(vipPrefab.gameObject);
                    isCreated = false;
                }
            }
            // InitValue needs wnd and playerInfo to be set first, because it reads the window's
            // selection. CheckColdDown runs before RefreshState so that the countdown flag decides
            // whether the button shows.
            InitValue();
            ResetDataEx();
            CheckColdDown();
            RefreshState();
        }

        private void InitValue()
        {
            if (toggle != null)
            {
                if (wnd.m_ListChooseRoleIDs.Contains(playerInfo.RoleID))
                {
                    toggle.Set(true);
                }
                else
                {
                    toggle.Set(false);
                }
            }
        }

        protected virtual void ResetDataEx()
        {

        }

        public virtual void RefreshState()
        {
            if (playerInfo == null)
            {
                return;
            }

            var isFree = playerInfo.State == FriendState.Idle;
            // True only when the player is idle and not cooling down. The invite button and the
            // state label are shown exclusively on this value.
            var one = !isShowTimeCountDown && isFree;
            if (btnInvite != null)
            {
                btnInvite.SetActive(one);
            }

            if (lblInviteState != null)
            {
                lblInviteState.gameObject.SetActive(!one);
                // A busy player shows the not-invitable text; an idle player who is cooling down
                // shows the already-invited text, each in its own colour.
                if (playerInfo.State != FriendState.Idle)
                {
                    lblInviteState.text = Localization.Get("不可邀请");
                    lblInviteState.color = new Color32(250, 69, 158, 255);
                }
                else
                {
                    lblInviteState.text = Localization.Get("已邀请");
                    lblInviteState.color = new Color32(114, 134, 215, 255); ;
                }
            }

            if (lblGameState != null)
            {
                lblGameState.text = isFree ? Localization.Get("空闲中") : Localization.Get("游戏中");
                lblGameState.color = isFree ? new Color32(114, 134, 215, 255) : new Color32(250, 69, 158, 255);
            }
        }

        public void CheckColdDown()
        {
            if (wnd != null && timeCountDownLbl != null)
            {
                beginColdDownTime = wnd.GetPlayerInvitedTime(playerInfo.RoleID);
                // Example: a player invited at Time.time 100, with the clock now at 108, gives 100
                // + 15 - 108 = 7 seconds left. A never-invited player gets -15 from the window, so
                // the result is -Time.time, which is not positive.
                endColdDownTime = beginColdDownTime + totalTimeCount - Time.time; //计算冷却时间

                if (endColdDownTime > 0)
                {
                    timeInterval = 1; //为保证提示的流程正常，先强制将计时置为1，让程序进入判断
                    isShowTimeCountDown = true;
                }
                else
                {
                    isShowTimeCountDown = false;
                    // Once the cooldown is over, RefreshState brings the invite button back.
                    RefreshState();
                }

                timeCountDownLbl.gameObject.SetActive(isShowTimeCountDown);

                if (isShowTimeCountDown && toggle != null)
                {
                    if (toggle.value)
                    {
                        toggle.value = false;
                    }
                }
            }
        }

        /// <summary>
        /// Reused for every redraw so that formatting the label does not allocate a new builder.
        /// </summary>
        private StringBuilder sb = new StringBuilder();
        private void Update()
        {
            if (!isShowTimeCountDown || timeCountDownLbl == null)
            {
                return;
            }
            timeInterval += Time.deltaTime;
            endColdDownTime -= Time.deltaTime;
            if (timeInterval >= 1.0f)
            {
                timeInterval = 0;
                sb.Remove(0, sb.Length);
                // Rounded up, so 6.2 seconds left reads 7, and the label shows at least 1 while
                // any time remains.
                sb.AppendFormat("{0}", Mathf.CeilToInt(endColdDownTime));
                timeCountDownLbl.text = sb.ToString();
                // The end check uses the clock rather than the decremented counter. Once it
                // passes, CheckColdDown clears the countdown and restores the button.
                if (beginColdDownTime + totalTimeCount <= Time.time)
                {
                    CheckColdDown();
                }
            }
        }
    }

}
