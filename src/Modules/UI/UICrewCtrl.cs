/*
 * Drives the crew summary panel. It shows a join prompt when the player belongs to no dance group,
 * otherwise the group's name, ID, leader, member count, rank, badge and announcement. Awake wires
 * the join button, the announcement input and two message listeners, and OnDestroy removes the
 * same listeners. Reset fills the labels from the dance-group singleton and starts a group search;
 * its result arrives later in SearchDanceGroupRes and sets the rank. Submitting a new announcement
 * sends it and shows a wait indicator, which DanceGroupUpdateAnnouncementRes hides before either
 * calling Reset again or showing the error.
 */
using UnityEngine;
using Common;
using ClientData;
using JallaRa;
using Common.Messenger;
using System.Collections.Generic;
using JallaRa.Network.Utility;
namespace Modules.UI
{
    public class UICrewCtrl : MonoBehaviour
    {

        [SerializeField]
        private UITexture m_TxIcon = null;
        [SerializeField]
        private UILabel m_labelLeaderName = null;
        [SerializeField]
        private UILabel m_labelCrewNum = null;
        [SerializeField]
        private UILabel m_labelCrewID = null;
        [SerializeField]
        private UILabel m_labelCrewName = null;
        [SerializeField]
        private UILabel m_labelCrewRank = null;
        [SerializeField]
        private UIInput m_inputCrewNotice = null;
        [SerializeField]
        private UILabel m_labelAnnouncement = null;
        [SerializeField]
        private GameObject m_CrewRoot = null;
        [SerializeField]
        private GameObject m_DotCrewRoot = null;
        [SerializeField]
        private UISprite m_spriteJoinCrew = null;

        public void Awake()
        {
            UIEventListener.Get(m_spriteJoinCrew.cachedGameObject).onClick = OnJoinCrewClick;

            EventDelegate.Add(m_inputCrewNotice.onSubmit, OnCrewNoticeSubmit);

            Messenger<List<DanceGroupListInfo>,int>.AddListener("SearchDanceGroupRes", SearchDanceGroupRes);
            Messenger<GameMsg_S2C_DanceGroup_UpdateAnnouncementRes>.AddListener("DanceGroupUpdateAnnouncement", DanceGroupUpdateAnnouncementRes);
        }

        public void OnDestroy()
        {
            Messenger<List<DanceGroupListInfo>, int>.RemoveListener("SearchDanceGroupRes", SearchDanceGroupRes);

            Messenger<GameMsg_S2C_DanceGroup_UpdateAnnouncementRes>.RemoveListener("DanceGroupUpdateAnnouncement", DanceGroupUpdateAnnouncementRes);
        }

        void DanceGroupUpdateAnnouncementRes(GameMsg_S2C_DanceGroup_UpdateAnnouncementRes res)
        {
            // Hides the wait indicator raised in OnCrewNoticeSubmit whatever the outcome; code 0
            // counts as success and calls Reset to show the new announcement.
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode == 0)
            {
                Reset();
            }
            else
            {
                // A non-zero code is converted to text and used directly as the localization key
                // for the error tip.
                UIMessageMgr.ShowMessageTips(Localization.Get(res.m_nMsgCode.ToString()));
            }
        }

        private void OnCrewNoticeSubmit()
        {
            string str = m_inputCrewNotice.value;
            m_inputCrewNotice.value = str;

            string findStr = string.Empty;

            if (string.IsNullOrEmpty(str))
            {
                UIMessageMgr.ShowMessageTipsById("DanceGroup_InputAnnouncement");
                return;
            }
            else if (FilterSensitiveWords.IsContainSensitiveWords(ref str,out findStr))
            {
                UIMessageMgr.ShowMessageTips(string.Format(Localization.Get("ContainSensitiveWords"),findStr));
                return;
            }

            // The wait indicator raised here stays up until the update response reaches
            // DanceGroupUpdateAnnouncementRes.
            ClientData.ClientDanceRegiment.Singleton.SendMsgDanceGroupUpdateAnnoncement(str);
            UIMessageMgr.ShowMsgWait(true);          
        }

        void SearchDanceGroupRes(List<DanceGroupListInfo> list ,int rank )
        {
            // A null or empty result leaves the rank label with whatever it showed before.
            if (list != null && list.Count > 0 )
            {
                m_labelCrewRank.text = rank.ToString();
            }
        }

        private void OnJoinCrewClick(GameObject go)
        {
            // While the feature is locked, the lock tip is shown instead of the crew list.
            if(!FuncOpenManager.Singleton.IsEnabled(eFuncOpenKey.DanceGroup))
            {
                FuncOpenManager.Singleton.PopLockTips(eFuncOpenKey.DanceGroup);
                return;
            }

            UIManager.ShowUISync(UIFlag.ui_dance_regiment, UIFlag.ui_dance_regiment_list);
        }

        public void Reset()
        {
            if (!ClientData.ClientDanceRegiment.Singleton.IsJoinDanceGroup)
            {
                m_DotCrewRoot.SetActive(true);
                m_CrewRoot.SetActive(false);
            }
            else
            {
                m_DotCrewRoot.SetActive(false);
                m_CrewRoot.SetActive(true);

                var _info = ClientData.ClientDanceRegiment.Singleton.CurrDanceGroupInfo;
                // Asynchronous; the rank label is filled later by SearchDanceGroupRes and keeps
                // its previous text until then.
                ClientData.ClientDanceRegiment.Singleton.SearchDanceGroupById(_info.BaseInfo.m_nID);

                int currentMember = ClientData.ClientDanceRegiment.Singleton.CurrMemberCount;
                string groupName = ClientData.ClientDanceRegiment.Singleton.SelfDGName;
                string groupID = ClientData.ClientDanceRegiment.Singleton.SelfDGID.ToString();
                string leaderName = ClientData.ClientDanceRegiment.Singleton.LeaderInfo.m_strName;

                m_labelCrewName.text = groupName;
                m_labelCrewID.text = groupID;
                m_labelAnnouncement.text = _info.BaseInfo.m_strAnno;
                // The leader's name itself is looked up as a localization key.
                m_labelLeaderName.text = Localization.Get(leaderName);
                m_labelCrewNum.text = currentMember.ToString();

                // A custom badge is downloaded by server ID and group ID, otherwise the default
                // badge is used; in both cases a callback sets the texture when it is ready.
                if (_info.BaseInfo.m_nIsCustomPhoto)
                {
                    Common.BadgeLoadHelp.Instance.LoadBadgeFromWeb(ClientData.ClientPlayer.Singleton.RoleInfo.SereverID, ClientData.ClientDanceRegiment.Singleton.CurrDanceGroupInfo.BaseInfo.m_nID, (_data) => {
                        m_TxIcon.mainTexture = _data.texture;
                    });
                }
                else
                {
                    Common.BadgeLoadHelp.Instance.GetDefaultBadge((_data) => {
                        m_TxIcon.mainTexture = _data;
                    });
                }

                uint roleID = ClientData.ClientPlayer.Singleton.RoleInfo.RoleID;
                // The edit field is shown only to members holding the announcement-update right;
                // others see just the label.
                if (!ClientData.ClientDanceRegiment.Singleton.HasRight(roleID, ePosJurisdiction.UpdateAnnouncement))
                {
                    m_inputCrewNotice.gameObject.SetActive(false);
                }
                else
                {
                    m_inputCrewNotice.gameObject.SetActive(true);
                }

                // The input is reseeded with the current announcement on every Reset, discarding
                // any unsent edit.
                m_inputCrewNotice.value = _info.BaseInfo.m_strAnno;
            }        
        }      
    }
}
