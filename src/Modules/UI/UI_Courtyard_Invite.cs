/*
 * An invite window that lists online players whose level is at least the courtyard open level,
 * taken from either the friend list or the idle-player list. Each list row is a recycled
 * UI_Courtyard_InviteItem cell that reports its toggle through ChooseItem into chooseRoleID.
 * OnClickInvite refuses any selected player invited less than 15 seconds ago and otherwise sends
 * the invitations. Invite times are stored in a static dictionary, so the cooldown survives
 * closing and reopening the window; it is refreshed when the RefreshInvitePlayersTimeCountDown
 * message arrives.
 */
using System.Collections.Generic;
using UnityEngine;
using ClientData;
using Common.Messenger;
using Common;
using JallaRa;
using JallaRa.Network.Utility;
using System.Text;

namespace Modules.UI
{
    public class UI_Courtyard_Invite : UIWndBase
    {

        private List<UI_Courtyard_InviteItem> cellList = new List<UI_Courtyard_InviteItem>();

        /// <summary>
        /// Maps a role ID to the Time.time of its last invite. Because it is static, every instance
        /// of the window shares it.
        /// </summary>
        private static Dictionary<uint,float> invitedPlayerTime = new Dictionary<uint, float>();

        private List<HomeFriendsInfo> m_listFriends = new List<HomeFriendsInfo>();
        [HideInInspector]
        public List<uint> chooseRoleID = new List<uint>();

        public static void Create()
        {
            UIManager.ShowUISync(UIFlag.ui_courtyard, UIFlag.ui_courtyard_invite);
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();

            UIEventListener.Get(m_Btn_Colse).onClick = (GameObject x) => 
            {
                Close(); 
            };
            UIEventListener.Get(m_Btn_Invite).onClick = OnClickInvite;

            m_TagManager.onChooseHandle += OnChangeManager;

            contentHelper.onInitItem = OnInitializeItem;
            //生成prefab
            InitItemPrefab();

            // The first list shown is friends, matching tab index 0.
            CSingleton<ClientCourtyard>.Singleton.SendGetPlayerInfo(EHomePlayerType.EHomePlayerType_Friend, ReSetData);
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            m_BG.SetMainTexture("CommonTex/", "panel_bg_new");
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();
            Messenger.AddListener("RefreshInvitePlayersTimeCountDown", OnInviteRes);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();

            Messenger.RemoveListener("RefreshInvitePlayersTimeCountDown", OnInviteRes);
        }

        private void OnInviteRes()
        {
            for (int i = 0; i < chooseRoleID.Count; i++)
            {
                // Every currently selected player gets the same invite timestamp when the server
                // signals that the cooldown should restart.
                invitedPlayerTime[chooseRoleID[i]] = Time.time;
            }
        }

        public float GetPlayerInvitedTime(uint roleID)
        {
            if (invitedPlayerTime.ContainsKey(roleID))
            {
                return invitedPlayerTime[roleID];
            }
            // A player with no record returns -15, so Time.time - (-15) is at least 15 and the
            // cooldown check passes.
            return -15;
        }
        

        [SerializeField]
        private UITextureEx m_BG;

        [SerializeField]
        private GameObject m_Btn_Colse;

        [SerializeField]
        private UI_TagManager m_TagManager;

        /// <summary>
        /// 0 means the friends tab and 1 means the idle tab; OnClickInvite uses this to choose the
        /// invite type.
        /// </summary>
        private int curState = 0;
        private void OnChangeManager(int index)
        {
            curState = index;

            if (index == 0)
            {
                CSingleton<ClientCourtyard>.Singleton.SendGetPlayerInfo(EHomePlayerType.EHomePlayerType_Friend, ReSetData);
            }
            else if (index == 1)
            {
                CSingleton<ClientCourtyard>.Singleton.SendGetPlayerInfo(EHomePlayerType.EHomePlayerType_Idle, ReSetData);
            }
        }

        [SerializeField]
        private GameObject m_Btn_Invite;

        [SerializeField]
        private UIWrapContentHelper contentHelper;
        [SerializeField]
        private GameObject m_Obj_CellPre;

        private void OnInitializeItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            // The cell at wrapIndex draws the entry at minIndex from the current filtered list.
            cellList[wrapIndex].InitData(minIndex, maxIndex, m_listFriends, this);
        }

        private void InitItemPrefab()
        {
            if (!contentHelper.WasInitPrefab)
            {
                // Cells are created only once; every cell starts hidden until the list assigns it
                // data.
                List<GameObject> goList = contentHelper.PrepareCell(m_Obj_CellPre);
                for (int i = 0, imax = goList.Count; i < imax; ++i)
                {
                    cellList.Add(goList[i].GetComponent<UI_Courtyard_InviteItem>());
                    cellList[i].HideItem();
                }
            }
        }

        private void ReSetData(GameMsg_S2C_GetHomePlayerListRes res)
        {
            m_listFriends = res.m_listIdl;
            // Keeps only online players whose level is at least the courtyard open level; the
            // count sets the scroll range.
            m_listFriends = m_listFriends.FindAll((HomeFriendsInfo x) => { return x.m_bOnline == true && x.m_nFriendLevel >= ClientCourtyard.GetCourtyardOpenLevel(); });
            contentHelper.SetItemRange(m_listFriends.Count);
            contentHelper.ResetPanelAndClildPos();
        }

        public void ChooseItem(uint roleID, bool value)
        {
            if (value)
            {
                if (!chooseRoleID.Contains(roleID))
                {
                    chooseRoleID.Add(roleID);
                }
            }
            else
            {
                if (chooseRoleID.Contains(roleID))
                {
                    chooseRoleID.Remove(roleID);
                }
            }
        }

        private void OnClickInvite(GameObject go)
        {
            if (chooseRoleID.Count <= 0)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("未选择玩家"));
                return;
            }

            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < chooseRoleID.Count; i++)
            {
                // A player invited at 100s and selected again at 110s is within 15s, so their name
                // (or role ID if not in the list) is added to the refusal message.
                if (Time.time - GetPlayerInvitedTime(chooseRoleID[i]) < 15f)
                {
                    HomeFriendsInfo info = m_listFriends.Find(x => { return x.m_nFriendRoleID == chooseRoleID[i]; });
                    builder.Append(info != null ? info.m_strFriendName : chooseRoleID[i].ToString());
                    builder.Append(",");
                }
            }

            // If any selected player is still cooling down, nothing is sent for anyone.
            if (builder.Length > 0)
            {
                builder.Append(Localization.Get("已邀请过，请稍后再试"));
                UIMessageMgr.ShowMessageBoxOnlyOK(builder.ToString());
                return;
            }

            // On the friends tab the invite type is Friend; on any other tab it is Global.
            CSingleton<ClientRoom>.Singleton.SendMsgInvitePlayers(chooseRoleID, curState == 0?InviteType.Friend: InviteType.Global);
            UIMessageMgr.ShowMessageTips(Localization.Get("发送邀请成功"));
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
        }

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_courtyard_invite;
        }

    }
}
