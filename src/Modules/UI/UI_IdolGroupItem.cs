/*
 * List entry for one group in the idol group browser. Init shows the group's ID, name, member
 * seats by sex, member count and apply marker, and makes the entry visible. Clicks are broadcast
 * through Messenger, either to show the group's members or to ask the listener to apply to the
 * group; handlers are attached in Start.
 */
using ClientData;
using UnityEngine;
using Common.Messenger;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_IdolGroupItem : MonoBehaviour
    {
        [SerializeField]
        private UILabel m_labelId;
        [SerializeField]
        private UILabel m_labelName;
        [SerializeField]
        private GameObject m_btnDetail;
        [SerializeField]
        private UISprite[] m_spiritMemberArray;
        [SerializeField]
        private GameObject m_applySignal;
        [SerializeField]
        private UILabel m_labelCount;

        private ClientData.ClientIdolGroupListInfo m_item;
        public ClientData.ClientIdolGroupListInfo item
        {
            get
            {
                return m_item;
            }
        }

        private GameObject m_cacheGameObject;
        /// <summary>
        /// Looks up the GameObject on first use and caches it.
        /// </summary>
        public GameObject cacheGameObject
        {
            get
            {
                if (m_cacheGameObject == null)
                {
                    m_cacheGameObject = gameObject;
                }
                return m_cacheGameObject;
            }
        }

        void Start()
        {
            UIEventListener.Get(cacheGameObject).onClick = OnClickItem;
            UIEventListener.Get(m_btnDetail).onClick = OnClickShowGroupMember;
        }

        public void Init(ClientIdolGroupListInfo item)
        {
            m_item = item;
            m_labelId.text = m_item.groupId.ToString();
            m_labelName.text = m_item.groupName;
            // Runs over every seat: the first currentMemberCount seats get a sex icon and the rest
            // are blank, so max 5 with 3 members gives 3 icons and 2 blanks. The sprite array
            // needs at least maxMemberCount entries.
            for (int i = 0; i < m_item.maxMemberCount; i++)
            {
                if (i < m_item.currentMemberCount)
                {
                    if (m_item.memberList[i].sex == Sex_Type.Sex_Type_Male)
                    {
                        m_spiritMemberArray[i].spriteName = "idol_man";
                    }
                    else
                    {
                        m_spiritMemberArray[i].spriteName = "idol_feman";
                    }
                }
                else
                {
                    m_spiritMemberArray[i].spriteName = "seat_blank";
                }
            }
            // Shown as current/max, for example "3/5".
            m_labelCount.text = m_item.currentMemberCount.ToString() + "/" + m_item.maxMemberCount.ToString();
            if (m_item.isApply)
            {
                m_applySignal.SetActive(true);
            }
            else
            {
                m_applySignal.SetActive(false);
            }
            cacheGameObject.SetActive(true);
        }

        public void Hide()
        {
            cacheGameObject.SetActive(false);
        }
        void OnClickItem(GameObject go)
        {
            // A player already in a group only ever gets the details view here.
            if (CSingleton<ClientIdol>.Singleton.IsHadGroup)  // 如果有战队的话，点击小组不管做什么操作都是查看小组详情
            {
                OnClickShowGroupMember(null);                
                return;
            }

            // A full group is refused unless the player has already applied to it, in which case
            // the click goes through.
            if (m_item.currentMemberCount >= m_item.maxMemberCount && !m_item.isApply)
            {
                UIMessageMgr.ShowMessageTipsById("IdolFullCantApply");
                return;
            }

            // The listener receives this entry, so it can read its item and call RefreshApplySign
            // afterwards.
            Messenger<UI_IdolGroupItem>.Broadcast("msg_idolGroupItemClickedToApply", this);
        }

        void OnClickShowGroupMember(GameObject go)
        {
            Messenger<ClientIdolGroupListInfo>.Broadcast("msg_idolShowGroupMember", m_item);
        }

        /// <summary>
        /// Updates both the stored flag and the marker, so the data matches what is shown.
        /// </summary>
        public void RefreshApplySign(bool isApply)
        {
            m_item.isApply = isApply;
            if (isApply)
            {
                m_applySignal.SetActive(true);
            }
            else
            {
                m_applySignal.SetActive(false);
            }
        }
    }
}
