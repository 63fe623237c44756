/*
 * Fills one playoff history entry: the group's name and id, total charm and score, its logo, a
 * debuff icon when the group is on a win streak, and up to four member slots with name, charm,
 * score and head photo. Init only turns member slots on, and Hide clears every texture and turns
 * all four slots off. A reused entry therefore needs Hide before Init for a group with fewer
 * members. Member photos arrive through callbacks after Init returns.
 */
using ClientData;
using Common;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_IdolGroupPlayoffMessage : MonoBehaviour
    {
        [SerializeField] private UITexture m_textureGroup;
        [SerializeField] private UILabel m_labelGroupName;
        [SerializeField] private UILabel m_labelGroupCharm;
        [SerializeField] private UILabel m_labelGroupCall;
        [SerializeField] private UISprite m_btnDebuff;

        [SerializeField] private GameObject m_member1;
        [SerializeField] private UITexture m_textureMember1;
        [SerializeField] private UILabel m_labelMemberName1;
        [SerializeField] private UILabel m_labelMemberCharm1;
        [SerializeField] private UILabel m_labelMemberCall1;

        [SerializeField] private GameObject m_member2;
        [SerializeField] private UITexture m_textureMember2;
        [SerializeField] private UILabel m_labelMemberName2;
        [SerializeField] private UILabel m_labelMemberCharm2;
        [SerializeField] private UILabel m_labelMemberCall2;

        [SerializeField] private GameObject m_member3;
        [SerializeField] private UITexture m_textureMember3;
        [SerializeField] private UILabel m_labelMemberName3;
        [SerializeField] private UILabel m_labelMemberCharm3;
        [SerializeField] private UILabel m_labelMemberCall3;

        [SerializeField] private GameObject m_member4;
        [SerializeField] private UITexture m_textureMember4;
        [SerializeField] private UILabel m_labelMemberName4;
        [SerializeField] private UILabel m_labelMemberCharm4;
        [SerializeField] private UILabel m_labelMemberCall4;
        
        private IdolBattleHistory m_item;
        /// <summary>
        /// Kept from the last Init so that the debuff button can ask for tips about that group.
        /// </summary>
        private uint groupID;

        private void Awake()
        {
            // The click is bound to the sprite's GameObject, and it works only while Init has left
            // that object active.
            UIEventListener.Get(this.m_btnDebuff.cachedGameObject).onClick = OnClickShowDebuffTips;
        }

        public void Init(IdolBattleHistory info)
        {
            this.groupID = info.groupId;
            // Shows the name followed by the id in brackets, e.g. "Stars (ID:1024)".
            m_labelGroupName.text = ($"{info.groupName} (ID:{info.groupId})");
            m_labelGroupCharm.text = (string.Format(Localization.Get("IdolAllCharmScore"), info.totalCharm));
            m_labelGroupCall.text = (string.Format(Localization.Get("IdolAllCallScore"), info.totalScore));
            CSingleton<ClientIdol>.Singleton.SetGroupLogo(m_textureGroup, info.isCustomLogo, info.groupId, true);
            // IsConsecutiveWin writes the sprite name through the ref argument; the empty start
            // value is used only when it returns false, and then the button is hidden.
            var debuffIconName = string.Empty;
            if (CSingleton<ClientIdol>.Singleton.IsConsecutiveWin(info.groupId, ref debuffIconName))
            {
                this.m_btnDebuff.cachedGameObject.SetActive(true);
                this.m_btnDebuff.spriteName = debuffIconName;
            }
            else
            {
                this.m_btnDebuff.cachedGameObject.SetActive(false);
            }
            
            // Indexes 0 to 3 fill slots 1 to 4; any member from index 4 on is skipped, and slots
            // with no member keep whatever state they had.
            for (int i = 0; i < info.memberList.Count; i++)
            {
                if (i == 0)
                {
                    m_member1.SetActive(true);
                    m_labelMemberName1.text = (info.memberList[i].name);
                    m_labelMemberCharm1.text = (string.Format(Localization.Get("IdolCharm"), info.memberList[i].charm));
                    m_labelMemberCall1.text = (string.Format(Localization.Get("IdolCall"), info.memberList[i].score));
                    // The head photo loads asynchronously with the local player's server id and
                    // the member's role id and sex, and the texture is set when the callback runs.
                    PhotoLoadHelp.instance.LoadPhotoHeadItem(CSingleton<ClientPlayer>.Singleton.RoleInfo.SereverID, info.memberList[i].roleId, (Sex_Type)info.memberList[i].sex, (PhotoItem data) =>
                        {
                            m_textureMember1.mainTexture = data.texture;
                        });
                }

                if (i == 1)
                {
                    m_member2.SetActive(true);
                    m_labelMemberName2.text = (info.memberList[i].name);
                    m_labelMemberCharm2.text = (string.Format(Localization.Get("IdolCharm"), info.memberList[i].charm));
                    m_labelMemberCall2.text = (string.Format(Localization.Get("IdolCall"), info.memberList[i].score));
                    PhotoLoadHelp.instance.LoadPhotoHeadItem(CSingleton<ClientPlayer>.Singleton.RoleInfo.SereverID, info.memberList[i].roleId, (Sex_Type)info.memberList[i].sex, (PhotoItem data) =>
                    {
                        m_textureMember2.mainTexture = data.texture;
                    });
                }
                
                if (i == 2)
                {
                    m_member3.SetActive(true);
                    m_labelMemberName3.text = (info.memberList[i].name);
                    m_labelMemberCharm3.text = (string.Format(Localization.Get("IdolCharm"), info.memberList[i].charm));
                    m_labelMemberCall3.text = (string.Format(Localization.Get("IdolCall"), info.memberList[i].score));
                    PhotoLoadHelp.instance.LoadPhotoHeadItem(CSingleton<ClientPlayer>.Singleton.RoleInfo.SereverID, info.memberList[i].roleId, (Sex_Type)info.memberList[i].sex, (PhotoItem data) =>
                    {
                        m_textureMember3.mainTexture = data.texture;
                    });
                }
                
                if (i == 3)
                {
                    m_member4.SetActive(true);
                    m_labelMemberName4.text = (info.memberList[i].name);
                    m_labelMemberCharm4.text = (string.Format(Localization.Get("IdolCharm"), info.memberList[i].charm));
                    m_labelMemberCall4.text = (string.Format(Localization.Get("IdolCall"), info.memberList[i].score));
                    PhotoLoadHelp.instance.LoadPhotoHeadItem(CSingleton<ClientPlayer>.Singleton.RoleInfo.SereverID, info.memberList[i].roleId, (Sex_Type)info.memberList[i].sex, (PhotoItem data) =>
                    {
                        m_textureMember4.mainTexture = data.texture;
                    });
                }
            }
        }

        /// <summary>
        /// Clears all textures and turns off all four member slots so that the next Init starts
        /// empty; the group labels and the debuff button are left as they are.
        /// </summary>
        public void Hide()
        {
            m_textureGroup.mainTexture = null;
            m_textureMember1.mainTexture = null;
            m_textureMember2.mainTexture = null;
            m_textureMember3.mainTexture = null;
            m_textureMember4.mainTexture = null;
            m_member1.SetActive(false);
            m_member2.SetActive(false);
            m_member3.SetActive(false);
            m_member4.SetActive(false);
        }

        /// <summary>
        /// Uses the group id saved by the last Init.
        /// </summary>
        private void OnClickShowDebuffTips(GameObject go)
        {
            CSingleton<ClientIdol>.Singleton.ShowDebuffTipsUI(this.groupID);
        }
    }
}
