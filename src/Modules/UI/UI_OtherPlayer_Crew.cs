/*
 * Shows the dance group of another player and lets the local player apply to join it. Reset
 * decides whether the group section and join button are visible. It bases this on the viewed
 * player's group id, the local membership flag and the groups already applied to, then asks the
 * group singleton to look that group up by id. The lookup answer comes back through the
 * "SearchDanceGroupRes" message, which fills the labels, caches the group record and its member
 * cap, and loads the badge. A join click checks the cached record and sends an apply request; the
 * "ApplyDanceGroupRes" reply then hides the button or enters the group room.
 */
using System.Collections.Generic;
using ClientData;
using Common;
using Common.Messenger;
using UnityEngine;

/// <summary>
/// 角色个人信息界面.
/// </summary>
namespace Modules.UI
{
	/// <summary>
	/// 角色个人信息界面
	/// </summary>
	public class UI_OtherPlayer_Crew : MonoBehaviour
	{

		[SerializeField]
		private UITexture m_TxIcon;	//头像
		[SerializeField]
		private UILabel m_labelLeaderName;		//战队队长
		[SerializeField]
		private UILabel m_labelCrewNum;		//数量
		[SerializeField]
		private UILabel m_labelCrewID;      //id
		[SerializeField]
		private UILabel m_labelCrewName; //名字
		[SerializeField]
		private UILabel m_labelCrewRank; //等级
		[SerializeField]
		private UILabel m_labelAnnouncement;    //广告

		//activesRoot
		[SerializeField]
		private GameObject m_CrewRoot;

		//join button
		[SerializeField]
		private UISprite m_spriteJoinCrew;
        /// <summary>
        /// Read by the badge loader in SearchDanceGroupRes for the server id and group id, so it
        /// must be set by Reset before the search reply arrives.
        /// </summary>
        private ClientData.OtherPlayerInfo m_PlayerInfo;
		/// <summary>
		/// First entry of the latest search reply; it stays null until a reply comes, and join
		/// clicks do nothing until then.
		/// </summary>
		private JallaRa.DanceGroupListInfo CurrData;
		/// <summary>
		/// Member cap for CurrData's level, used by the full-group check in OnJoinCrewClick.
		/// </summary>
		private uint CurrMaxTotalCount;
		/// <summary>
		/// 绑定事件
		/// </summary>
		public void Awake()
		{
			UIEventListener.Get(m_spriteJoinCrew.cachedGameObject).onClick = OnJoinCrewClick;
			// Both listeners are string-keyed messages; OnDestroy removes the same pair with the
			// same handlers.
			Messenger<List<JallaRa.DanceGroupListInfo>, int>.AddListener("SearchDanceGroupRes", SearchDanceGroupRes);
			Messenger<JallaRa.GameMsg_S2C_DanceGroup_ApplyRes , JallaRa.DanceGroupListInfo >.AddListener( "ApplyDanceGroupRes",ApplyDanceGroupRes);
		}

		/// <summary>
		/// Message code 0 is success: apply type 1 means the application was sent, so the button
		/// hides; type 0 means the player joined directly, so the group room is entered. Any other
		/// code is shown as a tip looked up by its number as a string. The wait indicator raised in
		/// OnJoinCrewClick is lowered for any non-null message.
		/// </summary>
		private void ApplyDanceGroupRes(JallaRa . GameMsg_S2C_DanceGroup_ApplyRes msg ,JallaRa . DanceGroupListInfo info)
		{ 
			if(msg != null)
			{
				if (msg.m_nMsgCode == 0)
				{
					if(info != null)
					{
						if (info.m_nApplyType == 1)		// 申请入团
						{ 
							m_spriteJoinCrew.cachedGameObject.SetActive(false);
							UIMessageMgr.ShowMessageTips(Localization.Get("申请加入成功"));
						}
						else if(info.m_nApplyType == 0)   // 直接加入团
						{
							EnterDanceGroupRoom();
						}
					}

				}
				else
				{
					UIMessageMgr.ShowMessageTipsById(msg.m_nMsgCode.ToString());
				}
				UIMessageMgr.ShowMsgWait(false);
            }

        }

        /// <summary>
        /// Enters the room in the DanceGroup model on the stage named by ClientDanceRegiment.
        /// </summary>
        private void EnterDanceGroupRoom()
        {
			Room.RoomParam param = new Room.RoomParam();
			param.m_StageName = ClientDanceRegiment.DanceGroupStageName;
			
                AppInterface.RoomModule.EnterRoom(Room.eRoomModel.DanceGroup, param);
            

        }
        /// <summary>
        /// 解绑
        /// </summary>
        public void OnDestroy()
		{
			Messenger<List<JallaRa.DanceGroupListInfo>, int>.RemoveListener("SearchDanceGroupRes", SearchDanceGroupRes);
			Messenger<JallaRa.GameMsg_S2C_DanceGroup_ApplyRes, JallaRa.DanceGroupListInfo>.RemoveListener("ApplyDanceGroupRes", ApplyDanceGroupRes);
		}

		/// <summary>
		/// 重置界面信息
		/// </summary>
		/// <param name="info"></param>
		public void Reset(OtherPlayerInfo info)
        {
            m_PlayerInfo = info;
                // A group id of 0 means the viewed player has no group, which also hides the whole
                // group section.
                bool hasCrew = info.BaseInfo.m_nDanceGroupId != 0;
                // Membership of the local player, not of the viewed one.
                bool isJoin = JallaRa.Network.Utility.CSingleton<ClientDanceRegiment>.Singleton.IsJoinDanceGroup;
                m_CrewRoot.SetActive(hasCrew);
                //没有团且没入团的显示按钮
                if (isJoin == false && hasCrew)
                {
                    m_spriteJoinCrew.cachedGameObject.SetActive(true);
                }
                else
                {
                    m_spriteJoinCrew.cachedGameObject.SetActive(false);
                }

            if (hasCrew)
            {
            List<JallaRa.DanceGroupListInfo> list =   JallaRa.Network.Utility.CSingleton<ClientDanceRegiment>.Singleton.SelfApplyGroupList;
            
                // Overrides the visibility chosen above: if the viewed group is among the local
                // player's pending applications, the button is hidden again.
                for (int i = 0, icnt = list.Count; i < icnt; i++)
                {
                    if (list[i].m_nDanceGroupID == info.BaseInfo.m_nDanceGroupId)
                    {
                        //申请过的战队不再显示按钮
                        m_spriteJoinCrew.cachedGameObject.SetActive(false);
                        break;
                    }
                }
                // The result comes back later through SearchDanceGroupRes; until then the labels
                // keep whatever the previous Reset showed.
                JallaRa.Network.Utility.CSingleton<ClientDanceRegiment>.Singleton.SearchDanceGroupById(info.BaseInfo.m_nDanceGroupId);
            }
        }

        /// <summary>
        /// Only the first entry is used; a null or empty list leaves the labels and CurrData
        /// untouched. The rank is shown as received.
        /// </summary>
        private void SearchDanceGroupRes(List<JallaRa.DanceGroupListInfo> list, int rank)
        {
            if (list != null)
            {
                if (list.Count > 0)
                {
                    CurrData = list[0];
                    CurrMaxTotalCount = JallaRa.Network.Utility.CSingleton<ClientDanceRegiment>.Singleton.GetMemberCountUpperLimitByLevel(list[0].m_nLevel);

                    m_labelCrewRank.text = rank.ToString();
                    m_labelCrewID.text = list[0].m_nDanceGroupID.ToString();
                    m_labelCrewName.text = list[0].m_strName;

                    m_labelCrewNum.text = list[0].m_nMemberCount.ToString();

                    m_labelLeaderName.text = list[0].m_strLeaderName;

                    m_labelAnnouncement.text = list[0].m_strAnnouncement;

					//头像
					{ 
						// A custom badge is fetched from the web by server id and group id,
						// otherwise the default badge is used; either callback sets the texture
						// when its load finishes.
						if (list[0].m_nIsCustomPhoto) {
							BadgeLoadHelp.Instance.LoadBadgeFromWeb (m_PlayerInfo.SereverID, m_PlayerInfo.BaseInfo.m_nDanceGroupId, (BadgeItem _data) => {
								this.m_TxIcon.mainTexture = _data.texture;
							});
						}
						else {
							BadgeLoadHelp.Instance.GetDefaultBadge ((Texture2D _data) => {
								this.m_TxIcon.mainTexture = _data;
							});
						}
					}
                }
            }
        }
        /// <summary>
        /// Checks run in order (full group, level, apply limit) and the first failure shows its tip
        /// and stops. For example, 50 members against a cap of 50 fails the first check.
        /// </summary>
        private void OnJoinCrewClick(GameObject go)
        {
            if (CurrData != null)
            {
                if (CurrData.m_nMemberCount >= (ushort)CurrMaxTotalCount)
                {
                    UIMessageMgr.ShowMessageTipsById("DanceGroup_MemberFull");
                    return;
                }

                if (JallaRa.Network.Utility.CSingleton<ClientPlayer>.Singleton.RoleInfo.Level < CurrData.m_nApplyLevel)
                {
                    UIMessageMgr.ShowMessageTipsById("DanceGroup_NotEnoughApplyLv");
                    return;
                }

                if (JallaRa.Network.Utility.CSingleton<ClientDanceRegiment>.Singleton.CanApply == false)
                {
                    UIMessageMgr.ShowMessageTipsById("DanceGroup_ApplyLimit");
                    return;
                }
                JallaRa.Network.Utility.CSingleton<ClientDanceRegiment>.Singleton.ApplyDanceGroup(CurrData);
                // Lowered again in ApplyDanceGroupRes when the reply arrives.
                UIMessageMgr.ShowMsgWait(true);
            }
        }
        public void Dispose()
        {

        }
    }

}
