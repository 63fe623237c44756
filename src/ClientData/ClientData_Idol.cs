/*
 * Client-side models for the idol voting and idol group features, each filled from a matching
 * server structure. Init methods chain through the base classes: ClientIdolBaseInfo copies the
 * stat fields, ClientIdolApplyBaseInfo adds the player record and online state, and
 * ClientIdolMemberInfo adds the leader flag and ban time. The group classes share a fixed cap of 4
 * members and keep m_currentMemberCount in step with their collection after each change.
 * IdolPlayerData owns a character and its overhead billboard until Dispose releases both, and
 * IdolThroneInfo ranks a champion group's members and tracks their worship counts.
 */
#region Using
using System;
using System.Collections.Generic;
using Common;
using Modules.UI;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;
#endregion


namespace ClientData
{
    //投票偶像组合数据
    public class IdolCombinationData
    {
        public byte pos;
        public uint roleId;
        public Sex_Type sexType;
        public uint modelId;
        public string roleName;
        public ushort roleLevel;
        public ushort vipLevel;
        public bool isHideVIP;
        public uint danceGroupID;
        public string danceGroupName;
        public List<ClientItemData> equip = new List<ClientItemData>();
        public uint nameColorChange;
    }

    //投票偶像 人物数据
    public class IdolPlayerData
    {
        public uint roleId;
        public string roleName;
        public ushort roleLevel;
        public ushort vipLevel;
        public bool isHideVIP;
        public Sex_Type roleSex;
        public string danceGroupName;



        /// <summary>
        /// Owned by this object: Update forwards to it and Dispose destroys it.
        /// </summary>
        public NewPlayer.Player character;

        public string postAniName;

        public uint order;
        /// <summary>
        /// Fetched from the billboard UI in ShowTopUI and returned to it through RecycleCharacterUI
        /// in Dispose.
        /// </summary>
        private UI_Billboard_CharacterTop characterTopUI;
        public ushort ringId;
        public uint nameColorChange;
        /// <summary>
        /// Needs both a camera and a character to fetch a billboard. If either is null, a billboard
        /// fetched by an earlier call is shown again with the current field values.
        /// </summary>
        public void ShowTopUI(Camera cam)
        {
            if (null != cam && null != character)
            {
                characterTopUI = AppInterface.GUIModule.BillboardUI.GetCharacterTopUI(character.BipHead, cam);
            }
            if (null != characterTopUI)
            {
                CharacterTopParam material = new CharacterTopParam(roleId, roleSex, roleName, roleLevel, vipLevel, isHideVIP,0,danceGroupName,0,ringId, nameColorChange);
                characterTopUI.Show(material);
            }
        }

        public void Update()
        {
            if(null != character)
            {
                character.Update();
            }
        }

        /// <summary>
        /// Clears both references after releasing them, so a second call does nothing.
        /// </summary>
        public void Dispose()
        {
            if (null != character)
            {
                character.Destroy();
                character = null;
            }
            if (characterTopUI != null)
            {
                Common.AppInterface.GUIModule.BillboardUI.RecycleCharacterUI(characterTopUI);
                characterTopUI = null;
            }
        }
    }

    //偶像团 申请玩家 数据
    public class ClientIdolBaseInfo
    {
        public ushort idolLevel;
        public uint fans;
        public uint feel;
        public uint beat;
        public uint technique;
        public uint shape;
        public uint charm;

        /// <summary>
        /// Copies only the stat fields; derived Init methods call this first and then add their own
        /// fields.
        /// </summary>
        public void Init(IdolBaseInfo info)
        {
            beat = info.beat;
            charm = info.charm;
            fans = info.fans;
            feel = info.feel;
            idolLevel = info.idolLevel;
            shape = info.shape;
            technique = info.technique;
        }

    }

    public class ClientIdolApplyBaseInfo : ClientIdolBaseInfo
    {
        public BasePlayerInfo playerInfo;
        public bool isOnline;
        public uint offlineTime;

        public uint roleId
        {
            get { return playerInfo.m_nRoleID; }
        }

        public string name
        {
            get { return playerInfo.m_strName; }
        }

        public Sex_Type sex
        {
            get { return (Sex_Type)playerInfo.m_nSex; }
        }


        /// <summary>
        /// Fills the stats through the base Init, then the player record. roleId, name and sex read
        /// through playerInfo, so they throw NullReferenceException before this has run.
        /// </summary>
        public void Init(IdolApplyBaseInfo info)
        {
            base.Init(info);
            playerInfo = info.playerInfo;
            isOnline = info.isOnline;
            offlineTime = info.offlineTime;
        }
    }

    public class ClientIdolRoleInfo : ClientIdolBaseInfo
    {
        public uint banTime;
        public uint groupId;

        public void Init(IdolRoleInfo info)
        {
            base.Init(info);
            groupId = info.groupId;
            banTime = info.banTime;
        }

        /// <summary>
        /// The difference is cast to int; e.g. banTime 1000 at server time 1200 gives -200 and
        /// returns false. The negative value stays in remainSecond here, whereas
        /// ClientIdolMemberInfo.IsBan resets it to 0.
        /// </summary>
        public bool IsBan(out int remainSecond)
        {
            remainSecond = (int)(banTime - CSingleton<ClientPlayer>.Singleton.SavedServerTime);
            if (remainSecond > 0)
            {
                return true;
			}else {
            	return false;
			}
        }

        /// <summary>
        /// A group id of 0 means the role has no group.
        /// </summary>
        public bool isHaveGroup
        {
            get { return groupId != 0; }
        }


    }

    public class ClientIdolMemberInfo : ClientIdolApplyBaseInfo
    {
        public uint banTime;
        
        public bool isLeader;

        public void Init(IdolMemberInfo info)
        {
            base.Init(info);
            isLeader = info.isLeader;
            banTime = info.banTime;
        }


        /// <summary>
        /// Used by RefreshMineMessage for the local player's own entry; it refreshes stats and ban
        /// time but leaves isLeader unchanged.
        /// </summary>
        public void Init(IdolRoleInfo info)
        {
            base.Init(info);
            banTime = info.banTime;
        }

        /// <summary>
        /// Same test as ClientIdolRoleInfo.IsBan, but it reports 0 remaining seconds when not
        /// banned.
        /// </summary>
        public  bool IsBan(out int remainSecond)
        {
            remainSecond = (int)(banTime - CSingleton<ClientPlayer>.Singleton.SavedServerTime);
			if (remainSecond > 0)
			{
                return true;
            }else {
                remainSecond = 0;
				return false;
			}
        }
        
    }

    public class ClientIdolBaseGroupInfo
    {
        public uint groupId;
        public string groupName;
        public bool isCustomLogo;

        /// <summary>
        /// Only derived classes update this, after they rebuild or change their member collection;
        /// playoff groups leave it at 0.
        /// </summary>
        protected int m_currentMemberCount;


        public virtual void Init(IdolGroupListInfo info)
        {
            groupId = info.groupId;
            groupName = info.groupName;
            isCustomLogo = info.isCustomLogo;
        }

        public virtual void Init(IdolGroupInfo info)
        {
            groupId = info.groupId;
            groupName = info.groupName;
            isCustomLogo = info.isCustomLogo;
        }

        /// <summary>
        /// Fixed cap of 4 members; isFull and ClientIdolGroupInfo.AddMember depend on it.
        /// </summary>
        public ushort maxMemberCount
        {
            get { return 4; }
        }

        public int currentMemberCount
        {
            get { return m_currentMemberCount; }
        }

        /// <summary>
        /// The base returns null. Playoff groups do not override it, so callers get null for them.
        /// </summary>
        public virtual List<ClientIdolMemberInfo> GetMemberList()
        {
            return null;
        }

        public bool isFull
        {
            get { return currentMemberCount >= maxMemberCount; }
        }
    }

    public class ClientIdolPlayoffGroupInfo : ClientIdolBaseGroupInfo
    {
        private EIdolBattleStage m_stage;
        private int m_index;

        public EIdolBattleStage stage
        {
            get { return m_stage; }
        }
        public int index 
        {
            get { return m_index; }
        }

        /// <summary>
        /// Playoff entries come straight from a bracket slot and never go through Init, so
        /// isCustomLogo stays false and the member count stays 0.
        /// </summary>
        public ClientIdolPlayoffGroupInfo(int index, uint id, string name, EIdolBattleStage bStage)
        {
            m_index = index;
            groupId = id;
            m_stage = bStage;
            groupName = name;
        }
    }

    public class ClientIdolGroupListInfo : ClientIdolBaseGroupInfo
    {
        public List<ClientIdolMemberInfo> memberList = new List<ClientIdolMemberInfo>();
        public bool isApply;

        /// <summary>
        /// Clears and rebuilds the member list so repeated Init calls do not pile up entries, then
        /// updates the count.
        /// </summary>
        public override void Init(IdolGroupListInfo info)
        {
            base.Init(info);
            memberList.Clear();
            for (int i = 0; i < info.memberList.Count; i++)
            {
                ClientIdolMemberInfo member = new ClientIdolMemberInfo();
                member.Init(info.memberList[i]);
                memberList.Add(member);
            }
            m_currentMemberCount = memberList.Count;
            isApply = info.isApply;
        }

        public override List<ClientIdolMemberInfo> GetMemberList()
        {
            return memberList;
        }


    }

    public class ClientIdolGroupInfo : ClientIdolBaseGroupInfo
    {
        /// <summary>
        /// Keyed by the server dictionary's keys in Init and by roleId in AddMember.
        /// </summary>
        public Dictionary< uint, ClientIdolMemberInfo> memberDic = new Dictionary<uint, ClientIdolMemberInfo>();
        public uint leaderId;


        /// <summary>
        /// Clears and rebuilds the member dictionary from the server copy, recording the leader's
        /// role id as members are read.
        /// </summary>
        public override void Init(IdolGroupInfo info)
        {
            base.Init(info);
            memberDic.Clear();
            var iter = info.memberDic.GetEnumerator();
            while (iter.MoveNext())
            {
                ClientIdolMemberInfo member = new ClientIdolMemberInfo();
                member.Init(iter.Current.Value);
                if (member.isLeader)
                {
                    leaderId = member.roleId;
                }
                memberDic.Add(iter.Current.Key, member);
                m_currentMemberCount = memberDic.Count;
            }
            
        }

        /// <summary>
        /// Builds a new list on each call, so changes to it do not touch memberDic; order follows
        /// dictionary enumeration.
        /// </summary>
        public override List<ClientIdolMemberInfo> GetMemberList()
        {
            List<ClientIdolMemberInfo> info = new List<ClientIdolMemberInfo>();
            foreach (var item in memberDic)
            {
                info.Add(item.Value);
            }
            return info;
        }

        /// <summary>
        /// Moves leadership away from the currently stored leaderId.
        /// </summary>
        public void ChangeLeader(uint newLeaderId)
        {
            ChangeLeader(leaderId, newLeaderId);
        }


        /// <summary>
        /// Does nothing unless both ids are present, so an unknown id leaves the flags and leaderId
        /// unchanged.
        /// </summary>
        public void ChangeLeader(uint oldLeaderId, uint newLeaderId)
        {
            if (memberDic.ContainsKey(oldLeaderId) && memberDic.ContainsKey(newLeaderId))
            {
                memberDic[oldLeaderId].isLeader = false;
                memberDic[newLeaderId].isLeader = true;
                leaderId = newLeaderId;
            }
        }

        //更新信息
        public void RefreshMemberMessage(IdolMemberInfo info)
        {

            // Replaces an existing entry with a newly built one; a role id not already in the
            // group is ignored, not added.
            if (memberDic.ContainsKey(info.roleId))
            {
                ClientIdolMemberInfo memberInfo = new ClientIdolMemberInfo();
                memberInfo.Init(info);
                memberDic[info.roleId] = memberInfo;
            }

        }

        /// <summary>
        /// Ignored once the group holds 4 members. Dictionary.Add throws if the role id is already
        /// present.
        /// </summary>
        public void AddMember(IdolMemberInfo info)
        {
            if (!isFull)
            {
                ClientIdolMemberInfo memberInfo = new ClientIdolMemberInfo();
                memberInfo.Init(info);
                memberDic.Add(memberInfo.roleId, memberInfo);
                m_currentMemberCount = memberDic.Count;
                
            }
        }

        /// <summary>
        /// Never removes the last member: with one member the call does nothing. Removing an absent
        /// id changes nothing but the count refresh.
        /// </summary>
        public void RemoveMember(uint roleId)
        {
            if (currentMemberCount > 1)
            {
                memberDic.Remove(roleId);
                m_currentMemberCount = memberDic.Count;
            }
        }

        /// <summary>
        /// Updates only the local player's stats in place, and only if that player is in this
        /// group.
        /// </summary>
        public void RefreshMineMessage(IdolBaseInfo info)
        {
            if(memberDic.ContainsKey(CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID))
            {
                   memberDic[CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID].Init(info);
            }
        }

        /// <summary>
        /// Role-info overload: updates the local player's stats and ban time.
        /// </summary>
        public void RefreshMineMessage(IdolRoleInfo info)
        {
            if (memberDic.ContainsKey(CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID))
            {
                memberDic[CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID].Init(info);
            }
        }

    }

    public class ClientIdolMusicInfo
    {
        private uint m_musicId;
        private Item_t_music m_musicItem;
        private Dance.eDanceGameMode m_mode;
        private EIdolBattleStage m_stage;
        private uint m_count;
        private SongLevel m_level;
        private uint m_star;


        /// <summary>
        /// Looks up the music config by id and derives the star rating from the mode, the level and
        /// that config.
        /// </summary>
        public ClientIdolMusicInfo(IdolBattleMusic music)
        {
            m_musicId = music.musicId;
            m_count = music.count;
            m_level = (SongLevel)music.musicLevel;
            m_mode = (Dance.eDanceGameMode)music.musicMode;
            m_stage = (EIdolBattleStage)music.stage;
            m_musicItem = Config_t_music.Singleton.configDic[musicId];
            m_star = Config_t_music.Singleton.GetMusicStar(m_mode, m_level, m_musicItem);
        }

        /// <summary>
        /// A non-zero count marks the song as done.
        /// </summary>
        public bool isFinish
        {
            get { return m_count != 0; }
        }

        public uint count
        {
            get { return m_count; }
        }

        public uint musicId
        {
            get { return m_musicId; }
        }

        public Dance.eDanceGameMode mode
        {
            get { return m_mode; }
        }

        public SongLevel level
        {
            get { return m_level; }
        }

        public string name
        {
            get
            {
                return m_musicItem.f_Name;
            }
        }

        public uint star
        {
            get { return m_star; }
        }

        public Item_t_music musicItem
        {
            get { return m_musicItem; }
        }

        public EIdolBattleStage stage
        {
            get { return m_stage; }
        }
    }

    public class ClientIdolExchangeItemList
    {
        public ushort alreadyRefreshCount;
        public byte freeRefreshCount;
        public List<ClientIdolExchangeItem> listItems = new List<ClientIdolExchangeItem>();

        /// <summary>
        /// Marks every entry with this exchange id as invalid, not just the first one.
        /// </summary>
        public void SetItemInVaild(ushort exchangeID)
        {
            for (int i = 0; i < listItems.Count; i++)
            {
                if (listItems[i].exchangeID == exchangeID)
                {
                    listItems[i].bValid = false;
                }
            }
        }

        public bool IsGetInfoAgain()
        {
            return false;
        }
    }

    public class ClientIdolExchangeItem
    {
        private ushort m_exchangeID;
        public bool bValid;

        private uint m_price;
        private uint m_count;
        private int m_time;
        private string m_name;
        private ClientItemData m_itemData;

        public ushort exchangeID
        {
            get { return m_exchangeID; }
        }

        public uint price
        {
            get { return m_price; }
        }

        public uint count
        {
            get { return m_count; }
        }

        public int time
        {
            get { return m_time; }
        }

        public string name
        {
            get { return m_name; }
        }

        public ClientItemData itemData
        {
            get { return m_itemData; }
        }

        /// <summary>
        /// f_ItemID is read as comma-separated item id, count and time, e.g. "1001,5,7" gives item
        /// 1001, count 5 and time 7. The price is the second field of f_MaterialItem.
        /// </summary>
        public static ClientIdolExchangeItem CreateExchangeItem(IdolExchangeInfo info)
        {
            ClientIdolExchangeItem clientItem = new ClientIdolExchangeItem();
            var config = Config_t_idolshop.Singleton.GetConfig(clientItem.exchangeID);
            clientItem.m_name = config.f_ItemName;
            string[] temp = config.f_ItemID.Split(',');
            clientItem.m_count = uint.Parse(temp[1]);
            clientItem.m_time = int.Parse(temp[2]);
            clientItem.m_itemData = ClientItemData.CreateItem(uint.Parse(temp[0]), clientItem.m_count, clientItem.m_time);
            clientItem.m_price = uint.Parse(config.f_MaterialItem.Split(',')[1]);
            return clientItem;
        }
    }

    //投票宝座 信息表
    public class IdolThroneBtnsItem
    {
        public uint roleId;
        public uint worshipCount;
        public string roleName;
    }

    //投票宝座 信息表
    public class IdolThroneInfo
    {
        public byte m_Status;
        public uint m_nWorshipID;
        public IdolGroupListInfo m_groupInfo = new IdolGroupListInfo();
        public Dictionary<uint, uint> m_dicWorshipCount = new Dictionary<uint, uint>();
        public List<IdolThroneBtnsItem> m_ListIdolThroneBtnsItem = new List<IdolThroneBtnsItem>();
        /// <summary>
        /// Maps role id to its 1-based position after sorting, so the leader is 1.
        /// </summary>
        public Dictionary<uint, int> m_DicRoleRank = new Dictionary<uint, int>();

        /// <summary>
        /// Keeps the message's own group and count dictionary rather than copies, then builds the
        /// ranked button list.
        /// </summary>
        public IdolThroneInfo(GameMsg_S2C_Idol_ChampionInfoRes msg)
        {
            m_Status = msg.m_Status;
            m_nWorshipID = msg.m_nWorshipID;
            m_groupInfo = msg.m_groupInfo;
            m_dicWorshipCount = msg.m_dicWorshipCount;
            SortChampionMemberList();
        }

        /// <summary>
        /// A worship id of 0 means no worship has been given yet.
        /// </summary>
        public bool IsWorshiped { get { return m_nWorshipID != 0; } }

        /// <summary>
        /// Increments the local count on the first matching button and ignores unknown role ids;
        /// m_dicWorshipCount is not changed.
        /// </summary>
        public void RefreshWorshipCountById(uint roleId)
        {   
            for (int i = 0, count = m_ListIdolThroneBtnsItem.Count; i < count; ++i)
            {
                if (roleId == m_ListIdolThroneBtnsItem[i].roleId)
                {
                    m_ListIdolThroneBtnsItem[i].worshipCount++;
                    return;
                }
            }
        }

        //对冠军的成员信息正排序
        public void SortChampionMemberList()
        {
            List<IdolMemberInfo> leftSortlist = m_groupInfo.memberList;
            // Puts the leader first and the rest in ascending role id order; e.g. leader 900 with
            // members 30 and 12 sorts to 900, 12, 30. The message's list is sorted in place.
            leftSortlist.Sort((a,b) => {

                if (a.isLeader && !b.isLeader)
                {
                    return -1;
                }
                if (!a.isLeader && b.isLeader)
                {
                    return 1;
                }
                if (!a.isLeader && !b.isLeader)
                {
                    return a.roleId.CompareTo(b.roleId);
                }
                return 0;
            });

            m_ListIdolThroneBtnsItem.Clear();
            for (int i = 0, count = leftSortlist.Count; i < count; ++i)
            {
                m_DicRoleRank.Add(leftSortlist[i].roleId, i + 1);
                IdolThroneBtnsItem newIdolBtn = new IdolThroneBtnsItem();
                newIdolBtn.roleId = leftSortlist[i].roleId;
                // m_dicWorshipCount must hold every member's role id, because the dictionary
                // indexer throws on a missing key.
                newIdolBtn.worshipCount = m_dicWorshipCount[leftSortlist[i].roleId];
                newIdolBtn.roleName = leftSortlist[i].name;
                m_ListIdolThroneBtnsItem.Add(newIdolBtn);
            }
        }
    }
}
