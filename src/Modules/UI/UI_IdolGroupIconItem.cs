/*
 * Icon for one group in the playoff bracket. Init stores the group and its bracket position,
 * compares the group's stage with the current compete type from ClientIdol to decide whether it is
 * still in the running, greys out eliminated groups, and sets the logo. Start, which runs once per
 * component, writes the name label using the item Init set before it. Clicking looks up the
 * opponent's index through the manager, caching it, and requests the battle history of the pair.
 */
using System.Collections.Generic;
using ClientData;
using Common.Messenger;
using UnityEngine;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_IdolGroupIconItem : MonoBehaviour
    {
        [SerializeField]
        private UILabel m_labelGroupName;
        
        private UITexture m_textureDefaultIcon;
        UI_IdolCompeteGroupIconManager m_manager;
        ClientData.IdolCompeteType m_competeType;
        int m_indexInItemArray;

        public ClientData.ClientIdolPlayoffGroupInfo item;

        /// <summary>
        /// Opponent index cached by matchIndex; -1 until looked up, and Init clears m_isFindMatch
        /// so a re-initialised icon looks it up again.
        /// </summary>
        int m_matchIndex = -1;
        bool m_isWin;
        bool m_isFindMatch = false;

        public void Init(int index, ClientData.ClientIdolPlayoffGroupInfo info,ClientData.IdolCompeteType type,UI_IdolCompeteGroupIconManager manager)
        {          
            m_indexInItemArray = index;
            item = info;
            m_manager = manager;
            m_competeType = type;
            // The group starts as a winner, and each compete type below marks earlier stages as
            // eliminated; for example Playoff_2 with stage Eight turns the icon grey.
            m_isWin = true;

            if (CSingleton<ClientIdol>.Singleton.competeType == ClientData.IdolCompeteType.Playoff_4 || CSingleton<ClientIdol>.Singleton.competeType == ClientData.IdolCompeteType.PlayoffEnd_4)
            {
                if (info.stage == JallaRa.EIdolBattleStage.EIdolBattleStage_Sixteen)
                {
                    m_isWin = false;
                }
            }
            if (CSingleton<ClientIdol>.Singleton.competeType == ClientData.IdolCompeteType.Playoff_2 || CSingleton<ClientIdol>.Singleton.competeType == ClientData.IdolCompeteType.PlayoffEnd_2)
            {
                if (info.stage == JallaRa.EIdolBattleStage.EIdolBattleStage_Sixteen || info.stage == JallaRa.EIdolBattleStage.EIdolBattleStage_Eight)
                {
                    m_isWin = false;
                }
            }
            if (CSingleton<ClientIdol>.Singleton.competeType == ClientData.IdolCompeteType.Playoff_1 || CSingleton<ClientIdol>.Singleton.competeType == ClientData.IdolCompeteType.PlayoffEnd_1)
            {
                if (info.stage == JallaRa.EIdolBattleStage.EIdolBattleStage_Sixteen || info.stage == JallaRa.EIdolBattleStage.EIdolBattleStage_Eight || info.stage == JallaRa.EIdolBattleStage.EIdolBattleStage_Four)
                {
                    m_isWin = false;
                }
            }
            // At PlayoffEnd only the champion stays coloured.
            if(CSingleton<ClientIdol>.Singleton.competeType == ClientData.IdolCompeteType.PlayoffEnd)
            {
                if(info.stage != JallaRa.EIdolBattleStage.EIdolBattleStage_Champion)
                {
                    m_isWin = false;
                }
            }

            // The child texture is found once and reused by later Init calls.
            if (m_textureDefaultIcon == null)
            {
                m_textureDefaultIcon = GetComponentInChildren<UITexture>();
            }
            // Custom logos get the "headicon" frame sprite; otherwise the sprite name is cleared.
            if (info.isCustomLogo)
            {
                GetComponent<UISprite>().spriteName = "headicon";
            }
            else
            { 
                GetComponent<UISprite>().spriteName = "";
            }
            CSingleton<ClientIdol>.Singleton.SetGroupLogo(m_textureDefaultIcon, info.isCustomLogo, info.groupId,true);
            if(m_isWin)
            {
                m_textureDefaultIcon.color = Color.white;
            }
            else
            {
                m_textureDefaultIcon.color = Color.gray;
            }
            m_isFindMatch = false;
            // No battle-history click is attached at PlayoffEnd.
            if (type != IdolCompeteType.PlayoffEnd)
            {
                UIEventListener.Get(gameObject).onClick = OnClickedShowBattleMessage;
            }
        }
        void Start()
        {
            if (m_labelGroupName != null)
            {
                if (item != null)
                {
                    m_labelGroupName.text = item.groupName;
                    if(m_isWin)
                    {
                        // The player's own group gets a distinct colour; other surviving groups
                        // are black and eliminated ones grey.
                        if (item.groupId == CSingleton<ClientIdol>.Singleton.mineGroupId)
                        {
                            m_labelGroupName.color = new Color(1.0f, 0.0f, 0.4f);
                        }
                        else
                        {
                            m_labelGroupName.color = Color.black;
                        }
                    }
                    else
                    {
                        m_labelGroupName.color = Color.gray;
                    }
                }
                else
                {
                    m_labelGroupName.text = "";
                }
            }
        }
        void OnDestroy()
        {
            if (m_textureDefaultIcon != null)
            {
                m_textureDefaultIcon.mainTexture = null;
            }
        }

        void OnClickedShowGroupMember(GameObject go)
        {           
            CSingleton<ClientIdol>.Singleton.SendMsgSearchGroup(item.groupId);
            // The listener is added per click, and OnSearchGroupFinish removes it first, so each
            // click handles one response.
            Messenger<bool, JallaRa.IdolGroupListInfo>.AddListener("msg_idolSearchGroupFinish", OnSearchGroupFinish);
        }

        void OnSearchGroupFinish(bool isFind, JallaRa.IdolGroupListInfo info)
        {
            Messenger<bool, JallaRa.IdolGroupListInfo>.RemoveListener("msg_idolSearchGroupFinish", OnSearchGroupFinish);
            if (isFind)
            {
                ClientData.ClientIdolGroupListInfo group = new ClientData.ClientIdolGroupListInfo();
                group.Init(info);
                // Opens the idol window on the member page, with the playoff window recorded as
                // the one to go back to, then hides the playoff window's GameObject.
                UIManager.ShowUISync(UIFlag.ui_idol, UIFlag.ui_idol_member,UIFlag.ui_idol_playoff,false,group);
                UIManager.GetUIWnd(UIFlag.ui_idol_playoff).CachedGameObject.SetActive(false);
            }
        }

        void OnClickedShowBattleMessage(GameObject go)
        {
            if(isHaveMatch)
            {
                // The history request carries this group's ID and its opponent's, plus the battle
                // stage derived from the compete type.
                List<uint> groupId = new List<uint>();
                groupId.Add(item.groupId);
                groupId.Add(CSingleton<ClientIdol>.Singleton.playoffGroupList[matchIndex].groupId);
                CSingleton<ClientIdol>.Singleton.SendMsgSearchBattleGroupMessage(groupId, CSingleton<ClientIdol>.Singleton.CompeteType2BattleStage(m_competeType));
            }
            else
            {
                UIMessageMgr.ShowMessageTipsById("IdolNoBattleMessage");
            }
        }

        /// <summary>
        /// Asks the manager once for the opponent's index in the playoff group list and caches the
        /// result.
        /// </summary>
        public int matchIndex
        {
            get 
            {
                if (!m_isFindMatch)
                {
                    m_matchIndex = m_manager.GetMatchIndex(m_competeType, m_indexInItemArray);
                    m_isFindMatch = true;
                }
                return m_matchIndex;
            }
        }
        /// <summary>
        /// True only when the opponent index points into ClientIdol's playoff group list.
        /// </summary>
        public bool isHaveMatch
        {
            get 
            {
                if (matchIndex >= 0 && matchIndex < CSingleton<ClientIdol>.Singleton.playoffGroupList.Count)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        
    }
}
