using System;
using Common;
using Common.Messenger;
using ClientData;
using Dance; using MusicTool = Dance.MusicTool;
using UnityEngine;
using JallaRa.Network.Utility;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Modules.UI;
using JallaRa;


namespace Room{
    /// <summary>
    /// 舞会麦霸房
    /// </summary>
    public class DanceBallRoom:RoomBase,IWorldWideRoom
    {
        #region member	
        /// <summary>
        /// Gap between the two dancers of a pair. Each dancer stands half of it (0.58) to one side
        /// of the area centre along world x.
        /// </summary>
        private float DancePartyDancerDistance = 1.16f;
        /// <summary>
        /// Behaviours for the scene's world NPCs, built by InitNPC at the end of stage loading. It
        /// stays null until then, which is why CheckPlayerHeadInvite tests it.
        /// </summary>
        List<JapanNPC> listNPC;
        /// <summary>
        /// Cloth types stripped from every character in this room. LoadCharacter fills it from the
        /// first row of the ball constant config; LoadCharacterComplete, LoadNewEnterPlayerComplete
        /// and GetShowEquipCloths apply it.
        /// </summary>
        private List<ClientData.ItemCloth_3rdType> listHideCloths = new List<ClientData.ItemCloth_3rdType>();
        /// <summary>
        /// Model asset per NPC id, shared by the scene NPCs in LoadNpcPoint and the dancer copies
        /// in GetNpcDancer, so each prefab is loaded once. Dispose destroys every entry.
        /// </summary>
        private Dictionary<uint, ModelAssetItem> listNpcModelItem = new Dictionary<uint, ModelAssetItem>();
        /// <summary>
        /// Pool of inactive NPC dancer copies keyed by NPC id. DisposeNpcDancer fills it and
        /// GetNpcDancer takes from it before it creates a new copy.
        /// </summary>
        private Dictionary<uint , Queue<GameObject>> npcDancerDir = new Dictionary<uint, Queue<GameObject>>();
        public GameObject sceneRoot;
        /// <summary>
        /// Seconds accumulated since the last head-invite refresh; Update resets it to zero once it
        /// passes 0.3.
        /// </summary>
        float cutDownTime = 0;
        /// <summary>
        /// NPC dancer copy now standing in each dance area, keyed by area position.
        /// NotifyDanceBallMoveToRunArea and DisposeNpc look here to return it to the pool.
        /// </summary>
        private Dictionary<byte, GameObject> curNpcObjDir = new Dictionary<byte, GameObject>();
        /// <summary>
        /// Role ids of players now standing in a dance area, with no duplicates.
        /// CheckPlayerHeadInvite and the power-effect methods read it to hide markers and effects
        /// on dancers and, while the local player dances, on everyone.
        /// </summary>
        private List<uint> listDanceRoleIds = new List<uint>();
        private Camera danceBallCamera;
        /// <summary>
        /// Filter added to the main camera while the local player dances and destroyed when
        /// settlement arrives. Its retainTras receives the transforms of the local area's dancers.
        /// </summary>
        DanceBallCamerFilter canmeFilter;
        /// <summary>
        /// Template power effect and its asset, loaded once by LoadPowerEffect. Each player's
        /// effect is a clone of powerEffect, and LoadNpcPoint waits for powerAsset before it
        /// completes stage loading.
        /// </summary>
        EffectAssetItem powerAsset;
        GameObject powerEffect;
        DanceBallDanceGroupController danceGroupCtrl;        
        /// <summary>
        /// Dance area of the local player. It starts at 0 and is set by NotifyChangeArea and by
        /// OnBeginRoomDance when the local player is in the area's team.
        /// </summary>
        byte selfDancePos = 0;
        /// <summary>
        /// Dance area anchors keyed by the byte parsed from each child's name under the stage's
        /// DancePos object.
        /// </summary>
        private Dictionary<byte, Transform> danceAreasDir = new Dictionary<byte, Transform>();
        /// <summary>
        /// Cloned power effect per role id, created lazily the first time that role's effect is
        /// updated.
        /// </summary>
        private Dictionary<uint ,GameObject> playerPowerEffect = new Dictionary<uint, GameObject>();
        /// <summary>
        /// Number of LoadOther asset callbacks received; only the first one completes loading.
        /// </summary>
        private int loadOtherCount;
        #endregion

        #region construct

        public DanceBallRoom()
            :base(eRoomModel.DanceBallRoom)
        {
            // Only this constructor creates danceGroupCtrl; the constructor that takes a room
            // model leaves it unset.
            danceGroupCtrl = new DanceBallDanceGroupController();
        }

        public DanceBallRoom(eRoomModel model)
            :base(model)
        {}
        #endregion
        
        #region System
        protected override void RegisterMessage()
        {
            // Each AddListener below has a RemoveListener in RemoveMessage with the same message
            // name and handler, ten in each method. A new listener needs its matching removal.
            base.RegisterMessage();
            Messenger<byte>.AddListener("Str_EndDanceBall", OnEndRoomDance);
            Messenger<byte>.AddListener("Str_BeginDanceBall", OnBeginRoomDance);
            Messenger<List<byte>>.AddListener("str_CallDancePartyNotifyMoveToDance", NotifyDanceBallMoveToDance);
            Messenger<uint ,DancePartyDanceTeam ,PlayerPostion>.AddListener("str_CallDancePartyNotifyMoveToRunArea", NotifyDanceBallMoveToRunArea);
            Messenger<GameMsg_S2C_DanceParty_NotifyChangeArea>.AddListener("str_CallDancePartyNotifyChangeArea", NotifyChangeArea);
            Messenger<List<DancingResult>>.AddListener(ClientRoom.str_NotifyEndDancing, OnEndDancingSettlement);
            Messenger<List<RewardItemElem>>.AddListener("PushRoomReward", refreshRoomReward);          
            Messenger<bool>.AddListener("str_SwithDanceBallReflection",SwitchDanceBallReflection); 
            Messenger<bool>.AddListener("str_UpdateSelfPowerEffectActive",UpdateSelfPowerEffectActive);
            Messenger<uint,bool>.AddListener("str_UpdateOtherPlayerPowerEffect",UpdateOherPlayerPowerEffect);
        }

        protected override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger<byte>.RemoveListener("Str_BeginDanceBall", OnBeginRoomDance);
            Messenger<byte>.RemoveListener("Str_EndDanceBall", OnEndRoomDance);
            Messenger<List<byte>>.RemoveListener("str_CallDancePartyNotifyMoveToDance", NotifyDanceBallMoveToDance);
            Messenger<uint, DancePartyDanceTeam, PlayerPostion>.RemoveListener("str_CallDancePartyNotifyMoveToRunArea", NotifyDanceBallMoveToRunArea);
            Messenger<GameMsg_S2C_DanceParty_NotifyChangeArea>.RemoveListener("str_CallDancePartyNotifyChangeArea", NotifyChangeArea);
            Messenger<List<DancingResult>>.RemoveListener(ClientRoom.str_NotifyEndDancing, OnEndDancingSettlement);
            Messenger<List<RewardItemElem>>.RemoveListener("PushRoomReward", refreshRoomReward);            
            Messenger<bool>.RemoveListener("str_SwithDanceBallReflection", SwitchDanceBallReflection);
            Messenger<bool>.RemoveListener("str_UpdateSelfPowerEffectActive", UpdateSelfPowerEffectActive);
            Messenger<uint, bool>.RemoveListener("str_UpdateOtherPlayerPowerEffect", UpdateOherPlayerPowerEffect);
        }

        public override void Start(RoomParam param)
        {
            base.Start(param);
        }
        #endregion

        /// <summary>
        /// Returns an NPC dancer copy through res by one of three routes. It takes a pooled copy
        /// for npcID if one exists; otherwise it instantiates from the cached model; otherwise it
        /// finds the NPC config, caches a new model and instantiates once that model loads. The
        /// first two routes call res before returning; the third may call it later. A pooled copy
        /// comes back inactive and at the origin, so the caller must activate and place it, as
        /// NotifyDanceBallMoveToDance does.
        /// </summary>
        public void GetNpcDancer(uint npcID,Action<GameObject> res)
        {
            if (npcDancerDir.ContainsKey(npcID))
            {
                Queue<GameObject> queue=npcDancerDir[npcID];
                if (queue.Count > 0)
                {                    
                    GameObject old = queue.Dequeue();                  
                    res(old);
                    return;
                }
            }
            if (listNpcModelItem.ContainsKey(npcID))
            {
                ModelAssetItem model = listNpcModelItem[npcID];
                GameObject old1 = CreateNpcDancerObj(model.Prefab as GameObject);
                res(old1);
                return;           
            }
            // First config row whose f_NpcID matches. The model is added to listNpcModelItem
            // before Load, so later calls for the same NPC take the cached-model route.
            Item_t_world_npc npcConfig = Config_t_world_npc.Singleton.Array.FirstOrDefault(x => x.f_NpcID == npcID);
            ModelAssetItem model2 = new ModelAssetItem(ModelAssetHelp.SubFolder_ModelOther, npcConfig.f_Resources);
            listNpcModelItem.Add(npcConfig.f_NpcID, model2);
            model2.Load(() =>
            {               
                GameObject old2 = CreateNpcDancerObj(model2.Prefab as GameObject);
                res(old2);
            });
        }

        /// <summary>
        /// Makes a standalone NPC dancer under RoomRoot at the local origin with zero rotation. It
        /// is active, tagged NPC and set to the NPC layer on the whole hierarchy through
        /// CommonFunc.SetLayer, so ray clicks and layer-based rendering treat it like the scene
        /// NPCs.
        /// </summary>
        private GameObject CreateNpcDancerObj(GameObject old)
        {
            GameObject obj = GameObject.Instantiate(old, RoomRoot);
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localEulerAngles = Vector3.zero;
            obj.SetActive(true);
            obj.name = "NpcName";
            obj.tag = TagName.NPC;
            obj.layer = GameLayer.NPC;
            CommonFunc.SetLayer(obj, GameLayer.NPC);
            // add collider
            var cc = obj.AddComponent<CapsuleCollider>();
            cc.height = 1.8f;
            cc.radius = 0.3f;
            // Centring the 1.8-high capsule at half its height (0.9) puts its bottom at the
            // model's origin, so it covers the body from the feet up.
            cc.center = new Vector3(0, cc.height * 0.5f, 0);
            return obj;
        }

        /// <summary>
        /// Returns a dancer copy to the pool for npcID instead of destroying it. The copy is hidden
        /// and moved back to the origin so GetNpcDancer can hand it out as new; the first return
        /// for an id creates that id's queue.
        /// </summary>
        public void DisposeNpcDancer(uint npcID, GameObject npcObj)
        {
            if (npcDancerDir.ContainsKey(npcID))
            {
                Queue<GameObject> npcObjDir = npcDancerDir[npcID];
                npcObj.SetActive(false);
                npcObj.transform.localPosition = Vector3.zero;
                npcObjDir.Enqueue(npcObj);
            }
            else
            {
                Queue<GameObject> npcObjDir = new Queue<GameObject>();
                npcObj.SetActive(false);
                npcObj.transform.localPosition = Vector3.zero;
                npcObjDir.Enqueue(npcObj);
                npcDancerDir[npcID] = npcObjDir;
            }
        }

        #region properties
        public Dictionary<byte, Transform> DanceAreasDir
        {
            get { return danceAreasDir; }
        }

        public byte SelfDancePos
        {
            get
            {
                return selfDancePos;
            }
        }

        /// <summary>
        /// Team in the local player's area, but only while the server data still lists the local
        /// player in it; otherwise null.
        /// </summary>
        public DancePartyDanceTeam SelfDanceTeam
        {
            get
            {
                if (CSingleton<ClientDanceBall>.Singleton.DanceBallDancerAreaDir.ContainsKey(selfDancePos) && CSingleton<ClientDanceBall>.Singleton.DanceBallDancerAreaDir[selfDancePos].m_mapPlayer.ContainsKey(LocalPlayer.roleId))
                {                   
                    return CSingleton<ClientDanceBall>.Singleton.DanceBallDancerAreaDir[selfDancePos];
                }
                return null;
            }
        }

        MusicTool.MusicData selfDanceMusicData;
        /// <summary>
        /// Music data of the dance the local player is in. SelfBeginDanceBall sets it from the
        /// controller's allMusicData, and OnEndDancingSettlement passes it to the settlement
        /// window.
        /// </summary>
        public MusicTool.MusicData SelfDanceMusicData
        {
            get { return selfDanceMusicData; }
            set { selfDanceMusicData = value; }
        }
        #endregion

        #region load        
        /// <summary>
        /// 加载位置配置信息
        /// </summary>
        void LoadDancePosInfo()
        {
            // Each child of DancePos must be named by a number that fits a byte, such as "3".
            // byte.Parse throws on any other name, and a later child with the same number replaces
            // an earlier one.
            Transform posRoot = StageObject.transform.Find("DancePos");
            for (int i = 0; i < posRoot.childCount; i++)
            {
                var t = posRoot.GetChild(i);
                byte pos = byte.Parse(t.name);               
                danceAreasDir[pos] = t;
            }
        }
     
        /// <summary>
        /// Places each listed area's pair at its dance spots and registers them with the group
        /// controller. First, every human member of every area is added to listDanceRoleIds and has
        /// its power effect refreshed. Then, for each listed area, the two spots are computed and
        /// each member is given a side and the isLeftAnim flag by sex. Humans are placed at once;
        /// NPC dancers are placed when GetNpcDancer returns them, which may be later. An exception
        /// is logged and skips every area after the failing one.
        /// </summary>
        private void NotifyDanceBallMoveToDance(List<byte> danceBallTeams)
        {
            foreach (var item in CSingleton<ClientDanceBall>.Singleton.DanceBallDancerAreaDir)
            {
                foreach (var s in item.Value.m_mapPlayer)
                {
                    if (!s.Value.m_bNpc)
                    {
                        AddDancePlayerIds(s.Value.m_nRoleID);
                        UpdateEnterPlayerPowerEffect(s.Value.m_nRoleID);
                    }
                }
            }
            try
            {
                for (int i = 0; i < danceBallTeams.Count; i++)
                {
                    // A for-loop variable is one variable shared by all iterations, so the NPC
                    // callback below could run after i has moved on. The callback reads this
                    // per-iteration copy instead.
                    int index = i;
                    DancePartyDanceTeam team = CSingleton<ClientDanceBall>.Singleton.DanceBallDancerAreaDir[danceBallTeams[i]];
                    if (team.m_mapPlayer.Keys.ToList().Contains(CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID))
                    {
                        UpdateSelfPowerEffect();
                    }
                    // Stays true unless the team has exactly two members whose sexes differ. Key 0
                    // marks the NPC member, whose m_nRoleID is its NPC id and whose sex comes from
                    // the NPC config; other members use their room player's sextype. Example: a
                    // Boy player with a Girl NPC gives two different bytes, so isSameGender is
                    // false.
                    bool isSameGender = true;
                    Dictionary<uint, byte> genders = new Dictionary<uint, byte>();
                    if (team.m_mapPlayer.Count == 2)
                    {
                        foreach (KeyValuePair<uint, DancePartyDancePlayer> item in team.m_mapPlayer)
                        {
                            if (item.Key == 0)
                            {
                                uint musicNum = Config_t_world_npc.Singleton.GetWorldNpc(item.Value.m_nRoleID).f_NpcSex;
                                genders.Add(item.Value.m_nRoleID, (byte)musicNum);
                            }
                            else
                            {
                                var roomPlayer = GetRoomPlayer(item.Key);
                                genders.Add(item.Key, (byte)roomPlayer.roomPlayer.sextype);
                            }
                        }
                        // Equality holds regardless of dictionary order, because exactly two
                        // values are compared.
                        isSameGender = genders.Values.ToList()[0] == genders.Values.ToList()[1];
                    }
                    var pos = DanceAreasDir[danceBallTeams[i]].position;
                    // Spots sit on world x, whatever the area's rotation. Example: area centre (2,
                    // 0, 5) gives PosL (2.58, 0, 5) and PosR (1.42, 0, 5).
                    Vector3 PosL = new Vector3(pos.x + DancePartyDancerDistance / 2, pos.y, pos.z);
                    Vector3 PosR = new Vector3(pos.x - DancePartyDancerDistance / 2, pos.y, pos.z);                 
                    foreach (KeyValuePair<uint, DancePartyDancePlayer> item in team.m_mapPlayer)
                    {
                        // A null result sends the member to the NPC branch below, which treats
                        // m_nRoleID as an NPC id.
                        var playerDatal = GetRoomPlayer(item.Key);
                        bool isLeftAnim = true;
                        if (playerDatal != null)
                        {
                            // Side rules for a human dancer. In a mixed pair, a Boy takes PosL
                            // with the left animation and a Girl takes PosR. In a same-sex pair
                            // with an NPC, a Boy player takes PosR and a Girl player takes PosL.
                            // In a same-sex pair of two players, the leader takes PosL and the
                            // other takes PosR.
                            if (isSameGender)
                            {
                                if (team.m_mapPlayer.ContainsKey(0))
                                {
                                    playerDatal.player.transform.position = playerDatal.roomPlayer.sextype == ClientData.Sex_Type.Boy ? PosR : PosL;
                                    isLeftAnim = playerDatal.roomPlayer.sextype == ClientData.Sex_Type.Boy ? false : true;
                                }
                                else
                                {
                                    if (team.m_mapPlayer[item.Key].m_bLeader)
                                    {
                                        playerDatal.player.transform.position = PosL;
                                    }
                                    else
                                    {
                                        playerDatal.player.transform.position = PosR;
                                        isLeftAnim = false;
                                    }
                                }
                            }
                            else
                            {
                                if (playerDatal.roomPlayer.sextype == ClientData.Sex_Type.Boy)
                                {
                                    playerDatal.player.transform.position = PosL;
                                }
                                else
                                {
                                    playerDatal.player.transform.position = PosR;
                                    isLeftAnim = false;
                                }
                            }
                            // Each dancer faces the area centre. isLeftAnim is stored on the team
                            // data, and DancerCtrlAddPlayer runs once for each human member
                            // placed.
                            playerDatal.player.transform.LookAt(DanceAreasDir[danceBallTeams[i]]);
                            item.Value.isLeftAnim = isLeftAnim;
                            DancerCtrlAddPlayer(danceBallTeams[i]);
                        }
                        else
                        {                          
                            // NPC side rules mirror the player rules, so a same-sex pair never
                            // shares a spot. A same-sex NPC Boy goes to PosL while the player Boy
                            // goes to PosR, and in a mixed pair a Boy NPC takes PosL and a Girl
                            // NPC takes PosR.
                            GetNpcDancer(item.Value.m_nRoleID, x =>
                              {
                                  if (isSameGender)
                                  {
                                      x.transform.position = genders[item.Value.m_nRoleID] == (byte)Sex_Type.Boy ? PosL : PosR;
                                      isLeftAnim = genders[item.Value.m_nRoleID] == (byte)Sex_Type.Boy ? true : false;
                                  }
                                  else
                                  {
                                      if (genders[item.Value.m_nRoleID] == (byte)Sex_Type.Boy)
                                      {
                                          x.transform.position = PosL;
                                      }
                                      else
                                      {
                                          x.transform.position = PosR;
                                          isLeftAnim = false;
                                      }
                                  }
                                  // The copy is named by its NPC id and recorded in curNpcObjDir
                                  // for its area, so leaving the area can return it to the pool.
                                  x.name = item.Value.m_nRoleID.ToString();
                                  x.transform.LookAt(DanceAreasDir[danceBallTeams[index]]);
                                  x.SetActive(true);
                                  item.Value.isLeftAnim = isLeftAnim;
                                  DancerCtrlAddNpcPlayer(danceBallTeams[index], x);
                                  curNpcObjDir[danceBallTeams[index]] = x;
                              });
                        }                    
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.LogError("NotifyDanceBallMoveToDance error:" + ex);
            }
        }


        private void SetDancePlayerModleDir(byte pos)
        {
            // Resets the local rotation of every dancer in the area's group, using NpcObj for NPC
            // controllers and player otherwise. An area with no group yet does nothing.
            if (!danceGroupCtrl.DanceGroups.ContainsKey(pos))
            {
                return;
            }
            DanceBallRoomDancerController[] dcs = danceGroupCtrl.DanceGroups[pos];
            for (int i = 0; i < dcs.Length; i++)
            {
                if (dcs[i] != null && dcs[i].Dancer != null)
                {
                    if (dcs[i].DancePlayerType == eDanceBallPlayerType.npc && dcs[i].Dancer.NpcObj != null)
                    {
                        dcs[i].Dancer.NpcObj.transform.localEulerAngles = Vector3.forward;
                    }
                    else
                    {
                        if (dcs[i].Dancer.player != null)
                        {
                            dcs[i].Dancer.player.transform.localEulerAngles = Vector3.forward;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Takes a pair out of a dance area. A nonzero roleIds is used as a key of underLinePlayer,
        /// the original id of a dancer that ChangeUnderLineRoleID replaced with a substitute. In
        /// that case the group is only torn down when the partner is an NPC or every member is a
        /// substitute. A roleIds of 0 is a normal exit: substitutes are quit, the NPC copy is
        /// pooled and players are moved to pos, each after 2 seconds. If the local player was in
        /// the team, their UI and camera are restored.
        /// </summary>
        private void NotifyDanceBallMoveToRunArea(uint roleIds,DancePartyDanceTeam m_team ,PlayerPostion pos)
        {
            List<uint> roleIdList = m_team.m_mapPlayer.Keys.ToList();
            
            if (roleIds > 0)
            {
                // Takes every original id of a disconnected dancer out of listDanceRoleIds before
                // the effects below are refreshed.
                foreach (KeyValuePair<uint, uint> item in underLinePlayer)
                {
                    RemoveDancePlayerIds(item.Key);
                }
                foreach (KeyValuePair<uint, DancePartyDancePlayer> item in m_team.m_mapPlayer)
                {
                    if (!item.Value.m_bNpc)
                    {                       
                        UpdateEnterPlayerPowerEffect(item.Key);
                    }
                }
                // NPC pair: the NPC copy goes back to the pool at once. If roleIds is mapped, that
                // substitute is unmapped first, because OnQuitPlayer skips ids still mapped as
                // substitutes.
                if (roleIdList.Contains(0))
                {
                    if (curNpcObjDir.ContainsKey(m_team.m_nPos))
                    {
                        GameObject obj = curNpcObjDir[m_team.m_nPos];
                        DisposeNpcDancer(m_team.m_mapPlayer[0].m_nRoleID, obj);
                        curNpcObjDir.Remove(m_team.m_nPos);
                    }
                    uint npcPartnerPlayerId;
                    if (underLinePlayer.TryGetValue(roleIds, out npcPartnerPlayerId))
                    {
                        underLinePlayer.Remove(roleIds);
                        OnQuitPlayer(npcPartnerPlayerId);
                    }
                    OnRemoveDance(m_team.m_nPos);                 
                }
                else
                {                   
                    // Counts team members whose id is a current substitute. Only when all of them
                    // are (result equals the member count) is the pair dissolved here. Example:
                    // team {5, 7}, both substitutes, gives result 2, which equals 2.
                    List<uint> roleIdsList = underLinePlayer.Values.ToList<uint>();
                    int result = 0;
                    for (int i = 0; i < roleIdList.Count; i++)
                    {
                        if (roleIdsList.Contains(roleIdList[i]))
                        {
                            result++;
                        }
                    }                    
                    if (result.Equals(roleIdList.Count))
                    {
                        Debug.Log("2 player is outLine");
                        uint otherRoleId = 0;
                        uint otherPlayerID = 0;
                        uint invitePlayerId = underLinePlayer[roleIds];
                        // Finds the other disconnected dancer whose substitute is one of the first
                        // two team members, so both substitutes can be unmapped and then quit.
                        foreach (KeyValuePair<uint, uint> item in underLinePlayer)
                        {
                            if (item.Value == roleIdList[0] || item.Value == roleIdList[1])
                            {
                                if (item.Key != roleIds)
                                {
                                    otherRoleId = item.Key;
                                    otherPlayerID = item.Value;
                                }
                            }
                        }
                        underLinePlayer.Remove(roleIds);
                        underLinePlayer.Remove(otherRoleId);
                        OnQuitPlayer(otherPlayerID);
                        OnQuitPlayer(invitePlayerId);
                        OnRemoveDance(m_team.m_nPos);
                    }
                }
            }
            else if (roleIds == 0)
            {
                // Substitute ids among the team members; these are unmapped and quit rather than
                // moved.
                List<uint> otline = underLinePlayer.Values.ToList<uint>();
                for (int i = 0; i < roleIdList.Count; ++i)
                {
                    if (otline.Contains(roleIdList[i]))
                    {
                        uint roleId = 0;
                        uint playerID = 0;
                        foreach (KeyValuePair<uint, uint> item in underLinePlayer)
                        {
                            if (item.Value == roleIdList[i])
                            {
                                roleId = item.Key;
                                playerID = item.Value;
                            }
                        }
                        if (roleId > 0)
                        {
                            underLinePlayer.Remove(roleId);
                            OnQuitPlayer(playerID);
                            Debug.Log("Remove OutLinePlayer");
                        }
                    }
                    else
                    {
                        // The NPC copy and the moved players are handled 2 seconds later by
                        // coroutines on GameDefine.Mono. Every non-substitute member leaves
                        // listDanceRoleIds now.
                        if (roleIdList[i] == 0 && curNpcObjDir.ContainsKey(m_team.m_nPos))
                        { 
                            GameDefine.Mono.StartCoroutine(DisposeNpc(m_team.m_nPos, m_team.m_mapPlayer[0].m_nRoleID));                          
                        }
                        else
                        {
                            RoomPlayer rp = GetRoomPlayer(roleIdList[i]);
                            if (rp != null)
                            {
                                GameDefine.Mono.StartCoroutine(ChangePlayerPos(rp, new Vector3(pos.m_fPosX, pos.m_fPosY, pos.m_fPosZ)));
                            }
                        }
                        RemoveDancePlayerIds(roleIdList[i]);
                                                
                    }
                }
                OnRemoveDance(m_team.m_nPos);
                // When the local player's team left, the main UI is shown, the room camera returns
                // with 13f, camera control is re-enabled and the local power effect is refreshed.
                // The empty-message mask is shown and hidden around these steps.
                if (m_team.m_mapPlayer.ContainsKey(CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID))
                {
                    UIMessageMgr.ShowMsgEmptyMask(true);
                    Messenger<bool>.Broadcast("OnChangeUIDisplayState", true);
                    Messenger<bool, GameObject, float>.Broadcast("ChangeRoomCameraState", true, null, 13f);
                    CameraOperationController.CanUsed = true;
                    SetMainUIShow(true);
                    UIMessageMgr.ShowMsgEmptyMask(false);
                    UpdateSelfPowerEffect();
                }
            }

            // Drops a pending invite-animation counter for the first member that has one. The
            // return ends the method after that removal, so at most one entry is removed.
            foreach (var item in roleIdList)
            {
                if (prepareAnimCount.ContainsKey(item))
                {
                    prepareAnimCount.Remove(item);
                    return;
                }
            }            
        }       

        /// <summary>
        /// Moves a player who left an area to the server position after 2 seconds. It re-checks the
        /// player in case they left the room meanwhile. For the local player it syncs the position
        /// and clears isInvite, so OnClickRay accepts clicks again.
        /// </summary>
        private IEnumerator ChangePlayerPos(RoomPlayer player, Vector3 pos)
        {
            yield return new WaitForSeconds(2f);
            if (player != null && player.player != null)
            {             
                player.player.transform.localPosition = pos;
                if (player.roleId == this.LocalPlayer.roleId)
                {                  
                    this.SelfPlayerSyncPosition(player.player.transform.position);
                    CSingleton<ClientDanceBall>.Singleton.isInvite = false;
                }
            }
        }

        /// <summary>
        /// Pools the area's NPC copy after 2 seconds. It re-checks curNpcObjDir because another
        /// path may have pooled and removed the copy during the wait.
        /// </summary>
        private IEnumerator DisposeNpc(byte pos, uint id)
        {
            yield return new WaitForSeconds(2f);
            if (curNpcObjDir.ContainsKey(pos))
            {
                GameObject obj = curNpcObjDir[pos];
                DisposeNpcDancer(id, obj);
                curNpcObjDir.Remove(pos);
            }
        }

        private void NotifyChangeArea(GameMsg_S2C_DanceParty_NotifyChangeArea msg)
        {
            // Only entry into an area is handled. A message for a team that contains the local
            // player also marks the invite as in progress, records the area and closes any NPC
            // dialog before the pair moves.
            if (msg.m_bEnterDance)
            {
                uint myRoleId = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID;              
                Dictionary<uint,DancePartyDancePlayer> playerDir = msg.m_team.m_mapPlayer;
                bool isSelfTeam = playerDir.ContainsKey(myRoleId);
                if (isSelfTeam)
                {                    
                    // While isInvite is set, OnClickRay ignores clicks and CheckPlayerHeadInvite
                    // hides head markers.
                    CSingleton<ClientDanceBall>.Singleton.isInvite = true;
                    selfDancePos = msg.m_team.m_nPos;
                    Messenger.Broadcast("Str_OnCloseNpcDialog");
                }
                
                // Runs after the pair has moved together and picks the invite clips by sex. In an
                // NPC pair the human is the local player for the local team, otherwise the nonzero
                // key. In a player pair, m_bLeader marks who invites.
                InviteMoveToInvited(msg.m_team.m_mapPlayer, () =>
                    {
                        bool hasNpc = playerDir.ContainsKey(0);
                        if (hasNpc)
                        {
                            uint roleId = isSelfTeam ? myRoleId : msg.m_team.m_mapPlayer.Keys.ToList().Find(s => s != 0);
                            ClientData.Sex_Type sex = isSelfTeam ? LocalPlayer.player.PlayerSex : remotePlayers[roleId].player.PlayerSex;
                            uint npcID = playerDir[0].m_nRoleID;
                            // The NPC's sex comes from its config byte, cast to Sex_Type.
                            ClientData.Sex_Type npcSex = (ClientData.Sex_Type)(byte)Config_t_world_npc.Singleton.GetWorldNpc(npcID).f_NpcSex;
                            string[] inviteAnim = InivteNpcAnim(sex, npcSex, npcID);
                            PlayAnim(roleId, npcID, inviteAnim, hasNpc, isSelfTeam, msg.m_team.m_nPos);                
                        }
                        else
                        {
                            uint inviteId = 0;
                            uint invitedId = 0;
                            foreach (KeyValuePair<uint ,DancePartyDancePlayer> item in playerDir)
                            {
                               if(item.Value.m_bLeader)
                               {
                                   inviteId = item.Value.m_nRoleID;
                               }
                               else
                               {
                                   invitedId = item.Value.m_nRoleID;
                               }
                            }
                            
                            // Sex is read from the local character or from remotePlayers, so both
                            // members must be loaded in the room here.
                            ClientData.Sex_Type inviteSex = inviteId == myRoleId ? LocalPlayer.player.PlayerSex : remotePlayers[inviteId].player.PlayerSex;
                            ClientData.Sex_Type invitedSex = invitedId == myRoleId ? LocalPlayer.player.PlayerSex : remotePlayers[invitedId].player.PlayerSex;
                            string[] inviteAnim = InivtePlayerAnim(inviteSex, invitedSex);                          
                            PlayAnim(inviteId, invitedId, inviteAnim, hasNpc, isSelfTeam, msg.m_team.m_nPos);

                        }
                    });       
            }
        }

        private void AddDancePlayerIds(uint roleId)
        {
            // Keeps listDanceRoleIds free of duplicates; the remove below is likewise a no-op for
            // an absent id.
            if (!listDanceRoleIds.Contains(roleId))
            {
                listDanceRoleIds.Add(roleId);
            }
        }

        private void RemoveDancePlayerIds(uint roleId)
        {
            if (listDanceRoleIds.Contains(roleId))
            {
                listDanceRoleIds.Remove(roleId);
            }
        }

        /// <summary>
        /// Per inviter, the number of invite clips still preparing. PlayAnim starts it at 2, one
        /// per side, and BeginPlayAnim starts when it reaches 0.
        /// </summary>
        private Dictionary<uint, int> prepareAnimCount = new Dictionary<uint, int>();
        /// <summary>
        /// Per inviter, clip lengths in seconds: [0] is the inviter's clip and [1] the invitee's or
        /// NPC's. BeginPlayAnim waits for the longer one.
        /// </summary>
        private Dictionary<uint, float[]> maxFadeAnimLen = new Dictionary<uint, float[]>();

        /// <summary>
        /// 显示选择音乐界面
        /// </summary>
        private void ShowSelectMusicWnd()
        {
            // Needs SelfDancePos to be a key of DanceAreasDir, since the area anchor is read
            // before the coroutine starts.
            GameDefine.Mono.StartCoroutine(BeginSelectMusic(DanceAreasDir[SelfDancePos]));
        }

        private IEnumerator BeginSelectMusic(Transform dancePosRoot)
        {
            // The mask stays up for one frame while the camera focuses the area at 6f and the main
            // UI hides with chat kept. The music window gets the local player's m_bLeader flag,
            // read through SelfDanceTeam.
            UIMessageMgr.ShowMsgEmptyMask(true);
            yield return null;
            Messenger<bool, GameObject, float>.Broadcast("ChangeRoomCameraState", true, dancePosRoot.gameObject, 6f);
            SetMainUIShow(false, true);            
            Modules.UI.UI_DanceBall_MusicWnd.CreateWnd(SelfDanceTeam.m_mapPlayer[CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID].m_bLeader);           
            UIMessageMgr.ShowMsgEmptyMask(false);
        }

        /// <summary>
        /// 开始舞会
        /// </summary>
        /// <param name="posIndex"></param>
        private void OnBeginRoomDance(byte posIndex)
        {
            // Unknown areas are ignored. The local member starts SelfBeginDanceBall; each other
            // member, NPC included, gets its own OtherBeginDanceBall, which receives the team's
            // start time cast to int.
            if (CSingleton<ClientDanceBall>.Singleton.DanceBallDancerAreaDir.ContainsKey(posIndex))
            {
                DancePartyDanceTeam team = CSingleton<ClientDanceBall>.Singleton.DanceBallDancerAreaDir[posIndex];
                if (team.m_mapPlayer.Keys.Contains(LocalPlayer.roleId))
                {
                    selfDancePos = posIndex;
                }
                foreach (KeyValuePair<uint, DancePartyDancePlayer> item in team.m_mapPlayer)
                {
                    if (item.Key == LocalPlayer.roleId)
                    {
                        GameDefine.Mono.StartCoroutine(SelfBeginDanceBall(posIndex, DanceAreasDir[posIndex]));
                    }
                    else
                    {
                        GameDefine.Mono.StartCoroutine(OtherBeginDanceBall(
                            team.m_nMusicID,
                            posIndex,
                            item.Key,
                            item.Value.m_bNpc,
                            DanceAreasDir[posIndex],
                            (int)team.m_nStartTime
                            ));
                    }
                }
            }          
        }

        /// <summary>
        /// 结束舞会
        /// </summary>
        /// <param name="posIndex"></param>
        private void OnEndRoomDance(byte posIndex)
        {
            // Finds whether the local player is a dancer in the group for posIndex. If so, the UI
            // and camera are restored and the local area is ended; otherwise only posIndex is
            // ended. The group for posIndex must exist, since the indexer is used directly.
            DanceBallRoomDancerController endDanceCtrl = danceGroupCtrl.DanceGroups[posIndex].FirstOrDefault(x => x != null && x.RoleID == LocalPlayer.roleId);
            if (endDanceCtrl != null)
            {
                Messenger<bool>.Broadcast("OnChangeUIDisplayState", true);
                Messenger<bool, GameObject, float>.Broadcast("ChangeRoomCameraState", false, null, 13f);
                CameraOperationController.CanUsed = true;
                danceGroupCtrl.EndDance(selfDancePos);
            }
            else
            {
                danceGroupCtrl.EndDance(posIndex);
            }
        }

        private void OnRemoveDance(byte posIndex)
        {
            // The group is always removed, but the dance window closes only when this is the local
            // player's area.
            danceGroupCtrl.RemoveDanceGroup(posIndex);
            if (posIndex != selfDancePos)
            {
                return;
            }
            if(UIManager.IsUIShowing(UIFlag.ui_danceball_dancewnd))
            {
                UIManager.HideUIWnd(UIFlag.ui_danceball_dancewnd);
            }
        }

        private void DancerCtrlAddNpcPlayer(byte pos, GameObject npcMode)
        {
            // Both add methods do nothing while danceGroupCtrl is unset.
            if (danceGroupCtrl != null)
            {
                danceGroupCtrl.AddDanceGroup(pos, npcMode);
            }
        }

        private void DancerCtrlAddPlayer(byte pos)
        {
            if (danceGroupCtrl != null)
            {
                danceGroupCtrl.AddDanceGroup(pos);
            }
        }

        /// <summary>
        /// Local start of a dance. It waits until the area's group exists (created by
        /// NotifyDanceBallMoveToDance), hides the UI and locks the camera, then writes the song,
        /// level and mode into CurrRoomInfo. It starts loading the music, shows the dance UI, waits
        /// for the load and for the dance window, and then continues in OnBeginDanceBallDance.
        /// </summary>
        private IEnumerator SelfBeginDanceBall(byte pos, Transform dancePosRoot)
        {
            Messenger.Broadcast("str_CallDancePartyCloseMusicUI");
            while (!danceGroupCtrl.DanceGroups.ContainsKey(pos)) { yield return null; }            
            SetDancePlayerModleDir(pos);
            UIMessageMgr.ShowMsgEmptyMask(true);
            yield return null;            
            Messenger<bool>.Broadcast("OnChangeUIDisplayState", false);             
            CameraOperationController.CanUsed = false;
            DancePartyDanceTeam team = CSingleton<ClientDanceBall>.Singleton.DanceBallDancerAreaDir[pos];
            uint musicID = team.m_nMusicID;
            int musicDiff = team.m_nLevel;
            CSingleton<ClientRoom>.Singleton.CurrRoomInfo.chooseSongId = musicID;
            // The team's int level is narrowed to a byte before the cast to SongLevel.
            CSingleton<ClientRoom>.Singleton.CurrRoomInfo.chooseGameLevel = (SongLevel)((byte)(musicDiff));
            CSingleton<ClientRoom>.Singleton.CurrRoomInfo.chooseGameMode = eDanceGameMode.DanceBall;
            bool loadComplete = false;
            // The last callback only sets loadComplete; the wait below depends on it.
            // OnDanceMusicComplete is the music-end callback.
            danceGroupCtrl.SelfBeginDance(musicID, pos, OnDanceMusicComplete, () => { loadComplete = true; });
            yield return GameDefine.Mono.StartCoroutine(UIManager.ShowUIAsync(UIFlag.ui_dance, UIFlag.ui_dress_select));
            SetMainUIShow(false, false);
            while (!loadComplete) { yield return null; }
            SelfDanceMusicData = danceGroupCtrl.allMusicData[musicID];                     
            UI_DanceBall_DanceWnd.Create(musicID, musicDiff, this);             
            while (!UIManager.IsUIShowing(UIFlag.ui_danceball_dancewnd)) { yield return null; }
            // The listener is registered before ShowSongInfoPanel is broadcast, so an answer sent
            // during the broadcast is not missed.
            Messenger.AddListener("DanceInfoPanelAnimOver", OnBeginDanceBallDance);
            Messenger.Broadcast("ShowSongInfoPanel");
        }

        private IEnumerator OtherBeginDanceBall(uint musicID, byte pos, uint roleID, bool isNpc, Transform dancePosRoot, int startTime)
        {
            // Start of another member's dance. For an NPC member it also waits until slot 1 of the
            // group is filled, because the NPC copy may still be loading in GetNpcDancer. After
            // BeginDance completes it waits 4 seconds, and music for that area only plays when it
            // is not the local area, whose music OnBeginDanceBallDance starts.
            while (!danceGroupCtrl.DanceGroups.ContainsKey(pos)) { yield return null; }
            if (isNpc)
            {
                DanceBallRoomDancerController[] team = danceGroupCtrl.DanceGroups[pos];
                while(team[1] == null) { yield return null; }
            }
            SetDancePlayerModleDir(pos);
            bool otherComplete = false;            
            danceGroupCtrl.BeginDance(musicID, pos, roleID, () => { otherComplete = true; }, startTime);
            while (!otherComplete) { yield return null; }            
            yield return new WaitForSeconds(4f);
            if (pos != selfDancePos)
            {
                danceGroupCtrl.PlayDancingMusic(pos);
            }
        }

        public void SetMainUIShow(bool isShow,bool showChat = false)
        {
            // A missing room window is ignored. With showChat the window's SetActiveRoot(isShow,
            // true) is used; otherwise SetActiveByRoot(isShow) is used.
            UI_DanceBall_RoomWnd ui = UIManager.GetUIWnd(UIFlag.ui_dance_ball_room) as UI_DanceBall_RoomWnd;
            if (ui != null)
            {
                if (showChat)
                {
                    ui.SetActiveRoot(isShow, showChat);  
                }
                else
                {
                    ui.SetActiveByRoot(isShow);  
                }
            }
        }

        /// <summary>
        /// 开始跳舞
        /// </summary>
        private void OnBeginDanceBallDance()
        {         
            // One-shot handler: it removes its own listener, then starts the local area's music
            // and shows the dance window. It adds the camera filter and gives it every dancer
            // transform in the local player's group, using NpcObj for NPC controllers; the group
            // comes from GetMyDanceTeam rather than selfDancePos.
            UIMessageMgr.ShowMsgEmptyMask(false);
            Messenger.RemoveListener("DanceInfoPanelAnimOver", OnBeginDanceBallDance);
            Messenger.Broadcast("Str_StartPlayDanceMusic");
            danceGroupCtrl.PlayDancingMusic(selfDancePos);
            AudioManager.RePlayBGM();
            UIManager.HideUIWnd(UIFlag.ui_dress_select);
            UIManager.GetUIWnd(UIFlag.ui_danceball_dancewnd).SetActiveByRoot(true);
            canmeFilter = Camera.main.gameObject.AddComponent<DanceBallCamerFilter>();
            byte myPos = CSingleton<ClientDanceBall>.Singleton.GetMyDanceTeam().m_nPos;
            DanceBallRoomDancerController[] dcs = danceGroupCtrl.DanceGroups[myPos];
            for (int i = 0; i < dcs.Length; i++)
            {
                if (dcs[i] != null)
                {
                    if (dcs[i].DancePlayerType == eDanceBallPlayerType.npc && dcs[i].Dancer.NpcObj != null)
                    {                                                                       
                        canmeFilter.retainTras.Add(dcs[i].Dancer.NpcObj.transform);
                    }
                    else
                    {                        
                        canmeFilter.retainTras.Add(dcs[i].Dancer.player.transform);
                    }
                }
            }            
        }
     
        private void OnDanceMusicComplete()
        {
            // Only logs; SelfBeginDanceBall passes it as the music-end callback.
            Debug.Log("SelfDanceMusicIsEnd");
        }

        protected void OnEndDancingSettlement(List<DancingResult> list)
        {
            // Builds and shows the settlement. A one-entry result list means a player danced with
            // an NPC, so an NPC row is built from ClientDanceBall's NPC score, combo and judge
            // counts. Each judge level absent from NpcJudgeRank counts as 0. Every result then
            // becomes a row, and the local player's result supplies the win flag, gold,
            // experience, grade and daily values.
            GameObject.Destroy(canmeFilter);
            bool isBlueWin = false;
            uint gold = 0;
            uint exp = 0;
            uint dayliGold = 0;
            uint dayliExp = 0;
            uint dayliCouple = 0;
            ClientData.eSettlementLevel level = ClientData.eSettlementLevel.None;
            List<SettlementPlayer> playerList = new List<SettlementPlayer>();
            if (list.Count == 1)
            {
                DancePartyDanceTeam team = CSingleton<ClientDanceBall>.Singleton.SelfDanceTeam;
                if (team != null)
                {
                    int musicScore = 0;
                    foreach (KeyValuePair<uint, DancePartyDancePlayer> item in team.m_mapPlayer)
                    {
                        if (item.Key == 0)
                        {
                            musicScore = CSingleton<ClientDanceBall>.Singleton.NpcDanceScore;
                            Dictionary<MusicTool.eNoteJudgeLevel, int> judgeRank = CSingleton<ClientDanceBall>.Singleton.NpcJudgeRank;
                            DancingResult result = new DancingResult();
                            result.m_nBad = judgeRank.ContainsKey(MusicTool.eNoteJudgeLevel.Bad) ? (ushort)judgeRank[MusicTool.eNoteJudgeLevel.Bad] : (ushort)0;
                            result.m_nMiss = judgeRank.ContainsKey(MusicTool.eNoteJudgeLevel.Miss) ? (ushort)judgeRank[MusicTool.eNoteJudgeLevel.Miss] : (ushort)0;
                            result.m_nCool = judgeRank.ContainsKey(MusicTool.eNoteJudgeLevel.Cool) ? (ushort)judgeRank[MusicTool.eNoteJudgeLevel.Cool] : (ushort)0;
                            result.m_nGreat = judgeRank.ContainsKey(MusicTool.eNoteJudgeLevel.Great) ? (ushort)judgeRank[MusicTool.eNoteJudgeLevel.Great] : (ushort)0;
                            result.m_nPerfect = judgeRank.ContainsKey(MusicTool.eNoteJudgeLevel.Perfect) ? (ushort)judgeRank[MusicTool.eNoteJudgeLevel.Perfect] : (ushort)0;
                            result.m_nRoleID = 0;
                            result.m_nMark = musicScore;                           
                            result.m_nMaxCombo = (ushort)CSingleton<ClientDanceBall>.Singleton.NpcDanceCombo;
                            var data = Config_t_world_npc.Singleton.GetWorldNpc(item.Value.m_nRoleID);
                            SettlementPlayer npcPlayer = new SettlementPlayer(result, (ClientData.Sex_Type)(byte)data.f_NpcSex, data.f_NpcName);
                            npcPlayer.playerData = new RoomPlayerData();
                            npcPlayer.playerData.roleName = data.f_NpcName;
                            playerList.Add(npcPlayer);
                        }
                    }
                }
                else
                {
                    Debug.LogError("SelfTeamIsNull");
                }
            }
            // NPC score, combo and judge counts are reset after use, whatever the list size, so
            // the next NPC dance starts from zero.
            CSingleton<ClientDanceBall>.Singleton.NpcDanceScore = 0;
            CSingleton<ClientDanceBall>.Singleton.NpcDanceCombo = 0;
            CSingleton<ClientDanceBall>.Singleton.NpcJudgeRank.Clear();
            Messenger.Broadcast("DanceEndResult");
            ExpAdditionInfo expAdditionInfo = null;
            for (int i = 0, imax = list.Count; i < imax; i++)
            {
                if (list[i].m_nRoleID == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID)
                {
                    // Place 1 for the local player sets isBlueWin.
                    if (list[i].m_nPlace == 1)
                    {
                        isBlueWin = true;
                    }
                    expAdditionInfo = list[i].m_ExpAdditionInfo;
                    gold = (uint)list[i].m_nGold;
                    exp = list[i].m_nExp;
                    level = (ClientData.eSettlementLevel)list[i].m_nGrade;
                    dayliGold = list[i].m_nDailyGold;
                    dayliExp = list[i].m_nDailyExp;
                    dayliCouple = list[i].m_nDailyIntimacy;                   
                }
                RoomPlayer player = GetRoomPlayer(list[i].m_nRoleID);
                SettlementPlayer settlePlayer;
                // A player no longer in the room still gets a row, named "OutLine" with sex 0.
                if (player == null)
                {
                    settlePlayer = new SettlementPlayer(list[i], (ClientData.Sex_Type)(byte)0, "OutLine");
                    settlePlayer.playerData = new RoomPlayerData();
                    settlePlayer.playerData.roleName = "OutLine";
                }
                else
                {
                    settlePlayer = new SettlementPlayer(list[i], player.roomPlayer.sextype, player.roomPlayer.roleName);
                    settlePlayer.playerData = player.roomPlayer;
                }
                playerList.Add(settlePlayer);
            }
            // RewardList holds the merged rewards from the latest PushRoomReward.
            SettlementInfo info = new SettlementInfo(isBlueWin, level, gold, exp, RewardList, playerList);
            info.dailyExp = dayliExp;
            info.dailyGold = dayliGold;
            info.dailyCouple = dayliCouple;
            info.musicData = SelfDanceMusicData;
            info.isCoupleDance = false;
            info.m_ExpAdditionInfo = expAdditionInfo;
            UICoroutine.uiCoroutine.StartCoroutine(OpenSettlementWndWait(info));
        }

        private IEnumerator OpenSettlementWndWait(SettlementInfo info)
        {
            // The empty-message mask covers the 1.5-second pause before the settlement window
            // opens.
            UIMessageMgr.ShowMsgEmptyMask(true);
            yield return new WaitForSeconds(1.5f);
            UIMessageMgr.ShowMsgEmptyMask(false);
            UI_DanceBall_SettlementWnd.Create(info);
        }

        /// <summary>
        /// Rewards merged by item id from the latest PushRoomReward; OnEndDancingSettlement passes
        /// them to the settlement window.
        /// </summary>
        protected List<RewardItemElem> RewardList = new List<RewardItemElem>();

        /// <summary>
        /// 刷新房间奖励
        /// </summary>
        /// <param name="_rewardList"></param>
        protected void refreshRoomReward(List<RewardItemElem> _rewardList)
        {
            // Merges entries with the same item id. The first element for an id is kept and its
            // m_nCount grows, so objects in the incoming list are changed. Example: (101, 2),
            // (101, 3), (205, 1) becomes (101, 5), (205, 1).
            this.RewardList.Clear();
            Dictionary<uint,RewardItemElem> fDir = new Dictionary<uint,RewardItemElem>();
            for (int i = 0; i < _rewardList.Count; ++i )
            {                
                if (fDir.ContainsKey(_rewardList[i].m_nItemID))
                {
                    fDir[_rewardList[i].m_nItemID].m_nCount += _rewardList[i].m_nCount;
                }
                else
                {
                    fDir[_rewardList[i].m_nItemID] = _rewardList[i];
                }
            }
            RewardList.AddRange(fDir.Values);
        }

        protected void PlayEndAnim(List<DancingResult> list, bool isBlueWin = false)
        {           
        }

        public bool IsAllComplete
        {
            get
            {
                // Exposes the base class's IsAllLoadComplete.
                return IsAllLoadComplete;
            }
        }
        /// <summary>
        /// Maps the original role id of a disconnected dancer to the substitute id that
        /// GetNewPlayerID gave it. Keys are original ids; values are substitute ids.
        /// </summary>
        Dictionary<uint, uint> underLinePlayer = new Dictionary<uint, uint>();
        protected override void OnQuitPlayer(uint roleId)
        {
            Debug.Log("QuitPlayer: ID:" + roleId);
            // A quit for a substitute id still mapped here is ignored. Callers unmap the
            // substitute first, then call this so the base removal runs.
            if (!underLinePlayer.Values.ToList().Contains(roleId))
            {
                base.OnQuitPlayer(roleId);
                RemoveQuitPlayer(roleId);
            }
        }
        private void RemoveQuitPlayer(uint roleId)
        {
            // Forgets the role's power state and its effect entry.
            if (CSingleton<ClientDanceBall>.Singleton.m_mapState.ContainsKey(roleId))
            {
                CSingleton<ClientDanceBall>.Singleton.m_mapState.Remove(roleId);
            }
            if (playerPowerEffect.ContainsKey(roleId))
            {
                playerPowerEffect.Remove(roleId);
            }
        }
        /// <summary>
        /// Keeps a disconnected dancer's character in the room under a new substitute id. The
        /// mapping is stored, ClientDanceBall and the group controller are told, and the RoomPlayer
        /// is moved to the new key in remotePlayers and renamed OutLine_old_new. The mapping is
        /// stored before the null check, so it exists even when the player is not found.
        /// </summary>
        public void ChangeUnderLineRoleID(uint roleId)
        {
            uint playerId = GetNewPlayerID();
            underLinePlayer[roleId] = playerId;
            RemoveQuitPlayer(roleId);
            CSingleton<ClientDanceBall>.Singleton.ChangeUnderLinePlayerID(roleId, playerId);
            RoomPlayer roomPlayer = GetRoomPlayer(roleId);
            if (roomPlayer == null)
            {
                Debug.LogError(string.Format("ChangeUnderLineRoleID roleId :{0} ,newID:{1}", roleId, playerId));
                return;
            }
            roomPlayer.roleId = playerId;
            roomPlayer.player.RoleId = playerId;
            roomPlayer.player.transform.name = string.Format("OutLine_{0}_{1}", roleId, playerId);
            remotePlayers[playerId] = roomPlayer;
            remotePlayers.Remove(roleId);           
            AddDancePlayerIds(playerId);
            danceGroupCtrl.ChangeUnderLineDancerRoleID(roleId, playerId);
            Debug.Log(string.Format("Player:{0}is outline.new ID:{1}", roleId, playerId));
        }

        private uint GetNewPlayerID()
        {
            // Returns the smallest positive id not already used as a substitute. Example: used {1,
            // 2, 4} sorts to 1, 2, 4; i = 3 finds 4 > 3 and returns 3. Used {1, 2} returns 3, and
            // no used ids returns 1.
            List<uint> userList = underLinePlayer.Values.ToList<uint>();
            userList.Sort();
            for (int i = 1; i <= userList.Count; i++)
            {
               if (userList[i - 1] > i)
               {
                   return (uint)i;
               }
            }
            return (uint)(userList.Count + 1);
        }
        #endregion
#region base         
        protected override void LoadStage()
        {
            // Loads the scene synchronously and then finishes the stage.
            SceneAssetHelp.LoadSceneSync(SceneAssetHelp.DanceParty, (handle) =>
            {
                LoadStageComplete();
            });
        }
        protected override void LoadStageComplete()
        {                            
            // Finishes the stage in steps. It takes the "Wuhui" root object out of the loaded
            // scene, moves it into "GameMain" under a new SceneRoot, and links the reflection
            // camera to the current camera. It then loads the power effect, the dance anchors and
            // the stage cells. base.LoadStageComplete is deferred to LoadNpcPoint, so the room
            // counts the stage as loaded only after the NPCs and the power effect are ready.
            LightObject = AppInterface.RoomModule.GetRoomLight(RoomRoot, 0.8f);
            sceneRoot = new GameObject("SceneRoot");            
            sceneRoot.transform.parent = RoomRoot;
            sceneRoot.transform.localPosition = Vector3.zero;
            UnityEngine.SceneManagement.Scene scene = UnityEngine.SceneManagement.SceneManager.GetSceneByName(SceneAssetHelp.DanceParty);

            var objs = scene.GetRootGameObjects();
            for (int i = 0; i < objs.Length; i++)
            {
                if (objs[i].name.Equals("Wuhui"))
                {
                    UnityEngine.SceneManagement.SceneManager.MoveGameObjectToScene(objs[i], UnityEngine.SceneManagement.SceneManager.GetSceneByName("GameMain"));
                    objs[i].transform.parent = sceneRoot.transform;
                    StageObject = objs[i];
                    StageObject.transform.localScale = Vector3.one;
                    StageObject.transform.localPosition = Vector3.zero;
                    break;
                }              
            }           
            // The path is relative to StageObject; without that child the camera link is skipped.
            var camera = StageObject.transform.Find("Wuhui/Camera");
            if (camera != null)
            {
                camera.GetComponent<Mirror_2>().mainCamera = this.CurrentCamera;
            }
            LoadPowerEffect();
            LoadDancePosInfo();
            SetStageCell();
            GameDefine.Mono.StartCoroutine(LoadNpcPoint());
        }

        private IEnumerator LoadNpcPoint()
        {
            // NPC container 12 units back along the stage's local z. The NPC models load one at a
            // time, because the loop waits for each model to finish before starting the next.
            GameObject pos = new GameObject("NpcPos");
            pos.transform.parent = StageObject.transform;
            pos.transform.localPosition = new Vector3(0f, 0f, -12f);
            List<Item_t_world_npc> listConfigNpc = Config_t_world_npc.Singleton.GetWorldNpcListByScene(this.RoomParam.m_StageID);
            //异步加载
            for (int i = 0, iMax = listConfigNpc.Count; i < iMax; i++)
            {
                var item = listConfigNpc[i];
                ModelAssetItem model;
                if (listNpcModelItem.ContainsKey(item.f_NpcID))
                {
                    model = listNpcModelItem[item.f_NpcID];                  
                }
                else
                {
                    model = new ModelAssetItem(ModelAssetHelp.SubFolder_ModelOther, item.f_Resources);
                    listNpcModelItem.Add(item.f_NpcID, model);
       
                }
                // item and model are declared inside the loop body, so each callback uses its own
                // NPC. The pose comes from GetNpcPosAndRot, and NPCs with f_NpcSex 0 are scaled to
                // 1.1.
                model.Load(() =>
                {
                    GameObject obj = GameObject.Instantiate(model.Prefab, pos.transform) as GameObject;
                    Vector3 tempPos = Vector3.zero;
                    Vector3 tempEulerAngle = Vector3.zero;
                    GetNpcPosAndRot(item, out tempPos, out tempEulerAngle);
                    obj.transform.localPosition = tempPos;
                    obj.transform.localEulerAngles = tempEulerAngle;
                    if (item.f_NpcSex == 0)
                    {
                        obj.transform.localScale = Vector3.one * 1.1f;
                    }
                    obj.SetActive(true);
                    obj.name = item.f_Resources;
                    obj.tag = TagName.NPC;
                    obj.layer = GameLayer.NPC;
                    CommonFunc.SetLayer(obj, GameLayer.NPC);
                    // add collider
                    var cc = obj.AddComponent<CapsuleCollider>();
                    cc.height = 1.8f;
                    cc.radius = 0.3f;
                    cc.center = new Vector3(0, cc.height * 0.5f, 0);
                });
                while (!model.IsLoadComplete)
                {
                    yield return null;
                }
            }
            InitNPC(StageObject);            
            // Waits for the power effect template, because the later UpdateSelfPowerEffectActive
            // and UpdateOherPlayerPowerEffect clone powerEffect.
            while (powerAsset == null) { yield return null; }
            base.LoadStageComplete();
        }

        public void InitNPC(GameObject objStage)
        {
            // Builds a JapanNPC for each configured NPC of this stage. NPCs with f_NpcSex 0 get a
            // top UI offset of 2, matching their 1.1 scale in LoadNpcPoint.
            listNPC = new List<JapanNPC>();
            List<Item_t_world_npc> listConfigNpc = Config_t_world_npc.Singleton.GetWorldNpcListByScene(this.RoomParam.m_StageID);
            for (int i = 0, imax = listConfigNpc.Count; i < imax; i++)
            {
                Item_t_world_npc item = listConfigNpc[i];
                JapanNPC npcObj = JapanNPC.Init(StageObject, item, this);
                if(item.f_NpcSex == 0)
                {
                    npcObj.topUIOffset = 2f;
                }
                listNPC.Add(npcObj);
            }
        }
        protected override bool CheckHitFeedback(GameObject hitObj)
        {
            // An NPC-tagged hit turns the local player toward the NPC, walks them up and
            // broadcasts OnSpeakToJapanNPC. Returning true marks the click as handled.
            if (hitObj.CompareTag(TagName.NPC))
            {
                JapanNPC npc = hitObj.GetComponent<JapanNPC>();
                SelfFaceToNpc(npc);
                TryMoveToPos(npc.transform.position, () =>
                {
                    Messenger<GameObject>.Broadcast("OnSpeakToJapanNPC", npc.gameObject);
                });
                return true;
            }
            return false;
        }
        public void TrySpeakToNPC(Item_t_world_npc npcConfig)
        {
            // Same flow as clicking an NPC, starting from its config; an NPC not in listNPC is
            // ignored.
            JapanNPC npc = FindNPC(npcConfig);
            if (!npc)
            {
                return;
            }
            SelfFaceToNpc(npc);
            TryMoveToPos(npc.transform.position, () =>
            {
                Messenger<GameObject>.Broadcast("OnSpeakToJapanNPC", npc.gameObject);
            });
        }

        private void SelfFaceToNpc(JapanNPC npc)
        {
            // y is zeroed so only yaw changes and the character stays upright.
            Vector3 playerPos = this.LocalPlayer.player.transform.position;
            Vector3 dir = npc.transform.position - playerPos;
            dir.y = 0;
            this.LocalPlayer.player.transform.rotation = Quaternion.LookRotation(dir);
        }

        private void OtherFaceToNpc(uint roleId, JapanNPC npc)
        {
            // Remote-player version of SelfFaceToNpc; roleId must be in remotePlayers.
            Vector3 playerPos = this.remotePlayers[roleId].player.transform.position;
            Vector3 dir = npc.transform.position - playerPos;
            dir.y = 0;
            this.remotePlayers[roleId].player.transform.rotation = Quaternion.LookRotation(dir);
        }

        public JapanNPC FindNPC(Item_t_world_npc npcConfig)
        {
            return listNPC.Find(n => n.Config == npcConfig);
        }
        public void TryMoveToPos(Vector3 vec, System.Action finished = null)
        {
            // Farther than 2 units, the player walks to a point 1.5 units short of vec on their
            // own side, at their current height, and finished runs on arrival. The position is
            // synced only if MoveTo accepted the move. Example: player at (0, 0, 0) and vec (5, 0,
            // 0) gives target (3.5, 0, 0). Closer than that, finished runs at once.
            if (Vector3.Distance(LocalPlayer.player.transform.position, vec) > 2f)
            {
                Vector3 dirVec = (LocalPlayer.player.transform.position - vec).normalized * 1.5f;
                Vector3 vec1 = vec + dirVec;
                vec1.y = LocalPlayer.player.transform.position.y;
                bool bMove = LocalPlayer.MoveTo(vec1, finished);
                if (bMove)
                {
                    this.SelfPlayerSyncPosition(vec1);
                }
            }
            else
            {
                finished();
            }
        }
        public void AutoTryMoveToPos(Vector3 vec, float dis, System.Action finished)
        {
            // Always walks to a point dis from vec, toward the player. When the player is straight
            // above vec, the zero direction would not normalize, so a fixed diagonal is used.
            // Example: dis 0.75 on the diagonal gives an offset of about (0.53, 0, 0.53).
            Vector3 playerPos = LocalPlayer.player.transform.position;
            Vector3 to = playerPos - vec;
            Vector3 dirVec = (to.x == 0 && to.z == 0) ? new Vector3(0.01f, 0f, 0.01f).normalized * dis : to.normalized * dis;            
            Vector3 vec1 = vec + dirVec;
            vec1.y = LocalPlayer.player.transform.position.y;
            bool bMove = LocalPlayer.MoveTo(vec1, finished); 
            if (bMove)
            {
                this.SelfPlayerSyncPosition(vec1);
            }           
        }

        public void AutoInviteMoveToLeader(uint leaderId, uint invitedId, System.Action finished)
        {
            // If the local player is invited, they walk to 0.75 from the leader, then both face
            // each other and finished runs. If the local player leads, they stay put and the
            // base's playerMoveFinished hook does the facing, calls finished and clears itself.
            // Only MoveToLeader calls this, for a pair that contains the local player.
            float dis = 0.75f;
            if (invitedId == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID)
            {
                Transform leaderTrans = this.remotePlayers[leaderId].player.transform;                
                Vector3 playerPos = leaderTrans.position;               
                System.Action act = () =>
                 {                     
                     leaderTrans.LookAt(LocalPlayer.player.transform);
                     LocalPlayer.player.transform.LookAt(leaderTrans);
                     finished();
                 };
                AutoTryMoveToPos(playerPos, dis, act);
            }
            else if (leaderId == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID)
            {
                this.playerMoveFinished = () =>
                {
                    Transform invitedTrans = this.remotePlayers[invitedId].player.transform; 
                    LocalPlayer.player.transform.LookAt(invitedTrans);
                    invitedTrans.LookAt(LocalPlayer.player.transform);
                    finished();
                    this.playerMoveFinished = null;
                };
            }
        }                   

        private void GetNpcPosAndRot(Item_t_world_npc npcConfig,out Vector3 pos, out Vector3 rot)
        {
            // Fixed local pose under NpcPos for three known NPCs; any other NPC keeps zero
            // position and rotation.
            pos = Vector3.zero;
            rot = Vector3.zero;
            switch(npcConfig.f_NpcID)
            {
                case (uint)JpanNPCGame.NPC_FemalieReceptionist:
                    pos = new Vector3(9.47f, 0f, 4.35f);
                    rot = new Vector3(0f, -86.37f, 0);
                    break;
                case (uint)JpanNPCGame.NPC_MaleReceptionist:
                    pos =new Vector3(-9.78f, 0f, 4.11f);
                    rot = new Vector3(0f, 95f, 0);
                    break;
                case (uint)JpanNPCGame.NPC_YLN:
                    pos = new Vector3(-5.85f, 0f, 0f);
                    rot = new Vector3(0f, -5.16f, 0);
                    break;             
            }
        }
        protected override void InitCharacterRoomStatus()
        {
            base.InitCharacterRoomStatus();

        }
        protected override bool CheckIsInRoom()
        {
            // Always treated as being in the room.
            return true;
        }

        protected override void LoadCharacter()
        {
           // The hide list is set before base.LoadCharacter runs, and applied to the loaded
           // characters in LoadCharacterComplete.
           listHideCloths = Config_t_ball_constant.Singleton.Array[0].GetLisHideCloths();           
            base.LoadCharacter();
        }
        protected override void LoadCharacterComplete()
        {
            // Applies the hide list to every loaded character, refreshes all power effects and the
            // reflection camera, and marks the room as entered in CurrRoomInfo.
            base.LoadCharacterComplete();
            if (LocalPlayer != null)
            {
                LocalPlayer.HideClothTypes = listHideCloths;
            }
            foreach (var cur in this.remotePlayers)
            {
                cur.Value.HideClothTypes = listHideCloths;
            }
            UpdateSelfPowerEffect();
            UpdateOtherAllPowerEffect();
            SwitchDanceBallReflection(CSingleton<ClientDanceBall>.Singleton.isTurnOnDancePartyReflection);
            CSingleton<ClientRoom>.Singleton.CurrRoomInfo.isInRoom = true;
        }
        protected override void LoadNewEnterPlayerComplete(RoomPlayer roomPlayer)
        {
            // A newly entered player gets the hide list, is taken out of listDanceRoleIds and has
            // their stored power state applied.
            base.LoadNewEnterPlayerComplete(roomPlayer);
            if (remotePlayers.ContainsKey(roomPlayer.roleId))
            {
                remotePlayers[roomPlayer.roleId].HideClothTypes = listHideCloths;
            }
            RemoveDancePlayerIds(roomPlayer.roleId);
            UpdateEnterPlayerPowerEffect(roomPlayer.roleId);
        }
        protected override void OnClickRay(Ray ray)
        {
            // Clicks on the scene are ignored while an invite or cancel-invite is pending or the
            // music window is open.
            if (CSingleton<ClientDanceBall>.Singleton.isShowCancelInvite || CSingleton<ClientDanceBall>.Singleton.isInvite)
            {
                return;
            }
            if (UIManager.IsUIShowing(UIFlag.ui_dance_ball_music))
            {
                return;
            }
            base.OnClickRay(ray);
        }

        protected override bool IsShowSpirit()
        {
            return false;
        }
        protected override bool IsShowAction()
        {
            return false;
        }
        protected override List<uint> GetShowEquipCloths(List<uint> items)
        {
            // Keeps only equipped items whose f_Type2, as ItemCloth_3rdType, is not hidden here;
            // items without config are dropped. Example: [coat, hat] with the hat's type hidden
            // gives [coat].
            List<uint> result = new List<uint>();
            for (int i = 0, imax = items.Count; i < imax; i++)
            {
                Item_t_item config = Config_t_item.Singleton.GetConfig(items[i]);
                if (config != null)
                {
                    ItemCloth_3rdType type;
                    type = (ItemCloth_3rdType)(byte)config.f_Type2;
                    if (!listHideCloths.Contains(type))
                    {
                        result.Add(items[i]);
                    }
                }
            }
            return result;
        }
     
        protected override void LoadOther()
        {            
            // One asset is loaded; LoadOtherComplete acts on the first callback and ignores any
            // later one.
            loadOtherCount = 0;
            ClickEffectAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_Scene, "Click_indicator");
            ClickEffectAsset.Load(LoadOtherComplete);
        }

        protected override void LoadOtherComplete()
        {            
            loadOtherCount++;
            if (loadOtherCount == 1)
            {
                base.LoadOtherComplete();
                IndicatorObject = (GameObject.Instantiate(ClickEffectAsset.Prefab) as GameObject);
                IndicatorObject.transform.parent = RoomRoot;
                IndicatorObject.transform.localScale = Vector3.one;
                IndicatorObject.SetActive(false);
            }
        }
        protected override void LoadUI()
        {
            // base.LoadUI runs right away, without waiting for the coroutine.
            GameDefine.Mono.StartCoroutine(AsyncLoadUI());            
            base.LoadUI();
        }

        private IEnumerator AsyncLoadUI()
        {            
            // Each ShowUIAsync enumerator is stepped by hand, one step per frame. Values it yields
            // are not handed to Unity, so they only cost a frame each. The windows open in this
            // order.
            IEnumerator itor = UIManager.ShowUIAsync(UIFlag.ui_joy_stick);
            while (itor.MoveNext())
            {
                yield return null;
            }
            itor = UIManager.ShowUIAsync(UIFlag.ui_world, UIFlag.ui_chat_bubble);
            while (itor.MoveNext())
            {
                yield return null;
            }
            itor = UIManager.ShowUIAsync(UIFlag.ui_dance_ball,UIFlag.ui_dance_ball_room);
            while (itor.MoveNext())
            {
                yield return null;
            }
            itor = UIManager.ShowUIAsync(UIFlag.ui_room_common, UIFlag.ui_room_left_player_list);
            while (itor.MoveNext())
            {
                yield return null;
            }
        }

        protected override void BeginEnterRoom()
        {
            base.BeginEnterRoom();
            // Replays team notifications that ClientDanceBall buffered before the room was ready.
            if(CSingleton<ClientDanceBall>.Singleton.TempTeamDanceTeamMsg.Count > 0)
            {
                CSingleton<ClientDanceBall>.Singleton.ReNotifyDanceTeam();
            }
        }
        #endregion update logic
        public override void Update()
        {
            base.Update();
            if (danceGroupCtrl != null)
            {
                danceGroupCtrl.Update();
            }
            // The timer resets to 0 instead of subtracting 0.3, so the refresh runs about every
            // 0.3 seconds or a little more. At 60 fps it passes 0.3 on the 19th frame (about
            // 0.317).
            cutDownTime += Time.deltaTime;
            if(cutDownTime > 0.3f)
            {
                cutDownTime = 0;
                CheckPlayerHeadInvite();
            }
        }

        public override void Dispose()
        {
            // Character optimisation is switched off while the players still exist, before the
            // base dispose. Then the scene unloads, SceneRoot is destroyed along with the stage
            // and effect template, NPC model assets are destroyed, in-use NPC copies are
            // destroyed, and every collection is cleared.
            ResetAppAllPlayerShow();
            base.Dispose();
            UnityEngine.SceneManagement.Scene scene = UnityEngine.SceneManagement.SceneManager.GetSceneByName(SceneAssetHelp.DanceParty);
            UnityEngine.SceneManagement.SceneManager.UnloadSceneAsync(scene);
            if (sceneRoot != null)
            {
                GameObject.Destroy(sceneRoot);
            }
            foreach (var item in listNpcModelItem)
            {
                if (item.Value != null)
                {
                    item.Value.Destroy();
                }
            }
            listNpcModelItem.Clear();

            foreach (var item in curNpcObjDir)
            {
                if (item.Value != null)
                {
                    GameObject.DestroyImmediate(item.Value);
                }
            }
            npcDancerDir.Clear();
            curNpcObjDir.Clear();
            underLinePlayer.Clear();
            danceGroupCtrl.Dispose();
            listNPC.Clear();
            listHideCloths.Clear();
            prepareAnimCount.Clear();
            maxFadeAnimLen.Clear();
            listDanceRoleIds.Clear();
            playerPowerEffect.Clear();
            UnloadPowerEffect();
            CSingleton<ClientRoom>.Singleton.CurrRoomInfo.isInRoom = false;
        }

        private void CheckPlayerHeadInvite()
        {
            // Remote top UI shows only when neither that player nor the local player is dancing.
            // For a non-dancer, with no invite pending and nobody sitting, the head marker shows
            // within 2 units (squared distance 4). Otherwise str_DancePartyInviteRangle is
            // broadcast for them. Example: distance 1.9 gives 3.61, so it shows; 2.1 gives 4.41,
            // so it hides. The local head marker is always hidden, and NPC top UI hides while the
            // local player dances.
            bool showHead = false;
            
            bool isSelfInDance = listDanceRoleIds.Contains(CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID);
            foreach (var remotePlayer in remotePlayers)
            {
                remotePlayer.Value.ChangeTopUIRootState(!listDanceRoleIds.Contains(remotePlayer.Key) && !isSelfInDance);
                if (!listDanceRoleIds.Contains(remotePlayer.Key))
                {
                    if (!CSingleton<ClientDanceBall>.Singleton.isInvite && !remotePlayer.Value.IsSitDownIng && !LocalPlayer.IsSitDownIng)
                    {
                        showHead = Vector3.SqrMagnitude(LocalPlayer.player.transform.position - remotePlayer.Value.player.transform.position) <= 4.0f;
                        remotePlayer.Value.ShowHeadEx(EModel, showHead);
                        if (!showHead)
                        {
                            Messenger<uint>.Broadcast("str_DancePartyInviteRangle", remotePlayer.Key);
                        }
                    }
                    else
                    {
                        remotePlayer.Value.ShowHeadEx(EModel, false);
                    }
                }
            }
            if (LocalPlayer != null)
            {                
                LocalPlayer.ChangeTopUIRootState(!isSelfInDance);
                LocalPlayer.ShowHeadEx(EModel, false);
            }
            if (listNPC == null)
            {
                return;
            }
            for (int i = 0, imax = listNPC.Count; i < imax; i++)
            {
                listNPC[i].SetTopUIActive(!isSelfInDance);
            }
        }

        #region other move
        private void InviteMoveToInvited(Dictionary<uint,DancePartyDancePlayer> mapPlayer, System.Action finished)
        {
            // Brings a new pair together before the invite animation. With the local player in the
            // pair, their character goes idle and walks to the NPC or the leader, and finished
            // runs on arrival. A remote pair of two players only turns to face each other, and a
            // remote NPC pair calls finished at once.
            uint selfRoleId = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID;
            bool hasNpc = mapPlayer.ContainsKey(0);           
            if (mapPlayer.ContainsKey(selfRoleId))//自己的移动
            {
                LocalPlayer.player.ChangeIdleState();
                if (hasNpc)
                {
                    MoveToNPC(mapPlayer, finished);
                }
                else
                {
                    DancePartyDancePlayer player = mapPlayer.Values.ToList().Find(s => s.m_nRoleID != selfRoleId);
                    if (remotePlayers.ContainsKey(player.m_nRoleID))
                    {
                        remotePlayers[player.m_nRoleID].player.ChangeIdleState();
                    }
                    MoveToLeader(mapPlayer, finished);
                }
                
            }
            else
            {
                // other move                
                if (!hasNpc)
                {
                    List<DancePartyDancePlayer> player = mapPlayer.Values.ToList();
                    DancePartyDancePlayer invitePlayer = player.Find(s => s.m_bLeader);
                    DancePartyDancePlayer invitedPlayer = player.Find(s => !s.m_bLeader);
                    bool hasLeader = remotePlayers.ContainsKey(invitePlayer.m_nRoleID);
                    bool hasOther = remotePlayers.ContainsKey(invitedPlayer.m_nRoleID);
                    if (hasLeader && hasOther)
                    {
                        // The leader looks at a point 0.75 toward the invitee, and the invitee
                        // faces the leader. Example: leader (0, 0, 0), invitee (3, 0, 4) gives
                        // point (0.45, 0, 0.6).
                        Vector3 playerPos = remotePlayers[invitePlayer.m_nRoleID].player.transform.position;
                        Vector3 invitedPos = remotePlayers[invitedPlayer.m_nRoleID].player.transform.position;
                        float dis = 0.75f;
                        Vector3 to = invitedPos - playerPos;
                        Vector3 dirVec = (to.x == 0 && to.z == 0) ? new Vector3(0.01f, 0f, 0.01f).normalized * dis : to.normalized * dis;
                        Vector3 invitePos = playerPos + dirVec;
                        invitePos.y = invitedPos.y;
                        remotePlayers[invitePlayer.m_nRoleID].player.transform.LookAt(invitePos);
                        Vector3 dir = playerPos - invitePos;
                        dir.y = 0;
                        remotePlayers[invitedPlayer.m_nRoleID].player.transform.rotation = Quaternion.LookRotation(dir);
                    }
                    else
                    {
                        // If either player is missing, the error is logged and finished is not
                        // called, so no invite animation starts for that pair.
                        Debug.LogError(string.Format("InviteMoveToInvited leader : {0} hasLeader:{1}, other : {2} hasOther:{3}", invitePlayer.m_nRoleID, hasLeader, invitedPlayer.m_nRoleID, hasOther));                       
                        return;
                    }
                }
                finished();
            }
        }
        private void MoveToNPC(Dictionary<uint,DancePartyDancePlayer> mapPlayer, System.Action finished)
        {
            // Stops 0.85 from the NPC by default, closer for the two receptionists, then faces the
            // NPC before finished runs.
            uint npcRoleId = mapPlayer[0].m_nRoleID;
            Item_t_world_npc worldNpc = Config_t_world_npc.Singleton.GetWorldNpc(npcRoleId);
            JapanNPC npc = FindNPC(worldNpc);
            Vector3 pos = npc.transform.position;
            System.Action act = () =>
                {
                    SelfFaceToNpc(npc);
                    if (finished != null)
                    {
                        finished();
                    }
                };
            float dis = 0.85f;
            switch((JpanNPCGame)npc.Config.f_NpcID)
            {
                case JpanNPCGame.NPC_FemalieReceptionist:
                    dis = 0.73f;
                    break;
                case JpanNPCGame.NPC_MaleReceptionist:
                    dis = 0.75f;
                    break;              
            }
            AutoTryMoveToPos(pos, dis, act);                
        }
        private void MoveToLeader(Dictionary<uint, DancePartyDancePlayer> mapPlayer,System.Action finished)
        {

            // The leader is the inviter and the member without the flag is invited.
            List<DancePartyDancePlayer> player = mapPlayer.Values.ToList();
            DancePartyDancePlayer invitePlayer = player.Find(s => s.m_bLeader);
            DancePartyDancePlayer invitedPlayer = player.Find(s => !s.m_bLeader);

            AutoInviteMoveToLeader(invitePlayer.m_nRoleID, invitedPlayer.m_nRoleID, finished);
        }

        private string[] InivtePlayerAnim(ClientData.Sex_Type inviteSex, ClientData.Sex_Type invitedSex)
        {
            // Picks the clip array by inviter and invitee sex. Any inviter other than Boy uses the
            // girl arrays; [0] is the inviter's clip and [1] the invitee's.
            string[] result = new string[0];
            if (inviteSex == Sex_Type.Boy)
            {
                result = invitedSex == Sex_Type.Girl ? CSingleton<ClientDanceBall>.Singleton.boyInviteGirl : CSingleton<ClientDanceBall>.Singleton.boyInviteBoy;
            }
            else
            {
                result = invitedSex == Sex_Type.Girl ? CSingleton<ClientDanceBall>.Singleton.girlInviteGirl : CSingleton<ClientDanceBall>.Singleton.girlInviteBoy;
            }
            return result;
        }

        private string[] InivteNpcAnim(ClientData.Sex_Type inviteSex, ClientData.Sex_Type npcSex, uint npcId)
        {
            // [0] is the player's clip, the first element of the array matching both sexes. [1] is
            // the NPC's own clip from its table, indexed by the NPC sex byte. An NPC not listed
            // leaves "" in [1].
            string[] anim = new string[] { "", "" };
            if (inviteSex == Sex_Type.Boy)
            {
                anim[0] = npcSex == Sex_Type.Girl ? CSingleton<ClientDanceBall>.Singleton.boyInviteGirl[0] : CSingleton<ClientDanceBall>.Singleton.boyInviteBoy[0];
            }
            else
            {
                anim[0] = npcSex == Sex_Type.Girl ? CSingleton<ClientDanceBall>.Singleton.girlInviteGirl[0] : CSingleton<ClientDanceBall>.Singleton.girlInviteBoy[0];
            }
            switch ((JpanNPCGame)npcId)
            {
                case JpanNPCGame.NPC_FemalieReceptionist:
                    anim[1] = CSingleton<ClientDanceBall>.Singleton.inviteNvpu[(byte)npcSex];
                    break;
                case JpanNPCGame.NPC_MaleReceptionist:
                    anim[1] = CSingleton<ClientDanceBall>.Singleton.inviteGuanjia[(byte)npcSex];
                    break;
                case JpanNPCGame.NPC_YLN:
                    anim[1] = CSingleton<ClientDanceBall>.Singleton.inviteYoulunnan[(byte)npcSex];
                    break;
            }
            return anim;
        }

        private void PlayAnim(uint inviteRoleId, uint invitedRoleId, string[] inviteAnim, bool isNpc, bool selfTeam, byte pos)
        {
            // Both sides prepare their clips, and PrepareAnimFinish counts down from 2. A counter
            // that already exists is not reset.
            if (!prepareAnimCount.ContainsKey(inviteRoleId))
            {
                prepareAnimCount.Add(inviteRoleId, 2);
            }
            PlayerPlayAnim(inviteRoleId, inviteRoleId, inviteAnim[0], pos, () => { PrepareAnimFinish(inviteRoleId, invitedRoleId, isNpc, inviteAnim, selfTeam, pos); });
            if (isNpc)
            {
                JapanNPC npc = listNPC.Find(n => n.Config.f_NpcID == invitedRoleId);
                if (npc != null)
                {
                    npc.PrepareAnim(inviteAnim[1], ()=>{
                        AnimationClip clip = npc.Anim.GetClip(inviteAnim[1]);
                        AddMaxFadeLen(inviteRoleId, false,clip.length);
                        PrepareAnimFinish(inviteRoleId, invitedRoleId, isNpc, inviteAnim, selfTeam, pos);
                    });
                }
            }
            else
            {
                PlayerPlayAnim(inviteRoleId, invitedRoleId, inviteAnim[1], pos, () => { PrepareAnimFinish(inviteRoleId, invitedRoleId, isNpc, inviteAnim, selfTeam, pos); });
            }
        }

        private void PlayerPlayAnim(uint inviteRoleId, uint roleId, string anim, byte pos, System.Action prepareAnimFinished)
        {
            // Prepares the clip on the local or remote character. Its length goes to slot 0 when
            // this character is the inviter, else slot 1, and then the callback runs.
            if (roleId == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID)
            {
                LocalPlayer.player.PrepareAnim(anim, () => {
                    AnimationClip clip = LocalPlayer.player.CharacterAim.GetClip(anim);
                    AddMaxFadeLen(inviteRoleId, inviteRoleId == roleId, clip.length);
                    if (prepareAnimFinished != null)
                    {
                        prepareAnimFinished();
                    }                    
                });
            }
            else
            {
                remotePlayers[roleId].player.PrepareAnim(anim, ()=>{
                    AnimationClip clip = remotePlayers[roleId].player.CharacterAim.GetClip(anim);
                    AddMaxFadeLen(inviteRoleId, inviteRoleId == roleId, clip.length);

                    if (prepareAnimFinished != null)
                    {
                        prepareAnimFinished();
                    }
                });              
            }
        }

        private void PrepareAnimFinish(uint inviteId, uint invitedId, bool isNpc, string[] anim, bool selfTeam, byte pos)
        {
            // Only the second finished preparation starts BeginPlayAnim. A call for an inviter
            // with no counter, for example after the pair left its area, is ignored.
            if (prepareAnimCount.ContainsKey(inviteId))
            {
                prepareAnimCount[inviteId] -= 1;
                if(prepareAnimCount[inviteId] == 0)
                {
                    prepareAnimCount.Remove(inviteId);
                    GameDefine.Mono.StartCoroutine(BeginPlayAnim(inviteId, invitedId, isNpc, anim, selfTeam, pos));
                }
            }            
        }

        private void AddMaxFadeLen(uint inviteId, bool isInvite, float maxFadeLen)
        {
            // The first length stored for an inviter creates a two-slot array of zeros.
            if (!maxFadeAnimLen.ContainsKey(inviteId))
            {
                maxFadeAnimLen.Add(inviteId, new float[2]);
            }
            int type = isInvite ? 0 : 1;
            maxFadeAnimLen[inviteId][type] = maxFadeLen;
        }

        private IEnumerator BeginPlayAnim(uint inviteId,uint invitedId, bool isNpc,string[] anim, bool selfTeam, byte pos)
        {
            // Plays the invite clips, then moves the pair to the dance area. When the inviter is a
            // remote player paired with an NPC, no clip is played here; the coroutine only waits.
            // Each character waits while its state is "zoulu" before its clip cross-fades in.
            uint myRoleId = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID;
            bool inviteSelf = inviteId == myRoleId;
            bool invitedSelf = invitedId == myRoleId;
            bool isOtherNpc = !inviteSelf && isNpc;
            if (inviteSelf)
            {
                while (LocalPlayer.player.CurrentAnimState.name == "zoulu") { yield return null; }
                LocalPlayer.player.CharacterCrossAnim(anim[0], 0f);               
            }
            else if (!isOtherNpc)
            {
                while (remotePlayers[inviteId].player.CurrentAnimState.name == "zoulu") { yield return null; }
                remotePlayers[inviteId].player.CharacterCrossAnim(anim[0], 0f);               
            }            
            if (!isOtherNpc)
            {
                if (isNpc)
                {
                    JapanNPC npc = listNPC.Find(n => n.Config.f_NpcID == invitedId);
                    if (npc != null)
                    {                       
                        npc.Anim.Play(JapanNPC.IdleAnim);
                        npc.PlaySpeakAnim(anim[1],true);
                    }
                }
                else
                {
                    if (invitedSelf)
                    {
                        while (LocalPlayer.player.CurrentAnimState.name == "zoulu") { yield return null; }
                        LocalPlayer.player.CharacterCrossAnim(anim[1], 0f);
                    }
                    else
                    {
                        while (remotePlayers[invitedId].player.CurrentAnimState.name == "zoulu") { yield return null; }
                        remotePlayers[invitedId].player.CharacterCrossAnim(anim[1], 0f);                       
                    }
                }
            }            
            // Waits for the longer of the two clip lengths. Example: 2.4 and 3.1 wait 3.1 seconds.
            float waitFadeTime = maxFadeAnimLen[inviteId][0] > maxFadeAnimLen[inviteId][1] ? maxFadeAnimLen[inviteId][0] : maxFadeAnimLen[inviteId][1];
            yield return new WaitForSeconds(waitFadeTime);
            if (isNpc)
            {
                if (inviteSelf)
                {
                    JapanNPC npc = listNPC.Find(n => n.Config.f_NpcID == invitedId);
                    if (npc != null)
                    {
                        npc.SetDanceBall(false);
                    }
                }
            }
            // Moves only this area's pair, and opens the music window for the local team.
            List<byte> team = new List<byte>();
            team.Add(pos);
            NotifyDanceBallMoveToDance(team);
            if (selfTeam)
            {
                ShowSelectMusicWnd();
            }
        }

        public override void ChangeChairShader(GameObject obj, bool isClick)
        {
            // Uses the base class's float-based chair shader change.
            base.ChangeChairShaderFloat(obj, isClick);
        }

        private void SwitchDanceBallReflection(bool state)
        {
            // Finds the reflection camera by path once and caches it. A culling mask of -1 renders
            // every layer and 0 renders none.
            if (danceBallCamera == null)
            {
                danceBallCamera = GameObject.Find("DanceRoot/SceneRoot/Wuhui/Wuhui/Camera").GetComponent<Camera>();
            }
            if (danceBallCamera != null)
            {
                if (state)
                {
                    danceBallCamera.cullingMask = -1;
                }
                else
                {
                    danceBallCamera.cullingMask = 0;
                }
                CSingleton<ClientDanceBall>.Singleton.isTurnOnDancePartyReflection = !CSingleton<ClientDanceBall>.Singleton.isTurnOnDancePartyReflection;
            }
        }


        private void ResetAppAllPlayerShow()
        {
            // Switches optimisation off for the local player and every remote player.
            LocalPlayer.player.SwitchOptimize(false);
            foreach (KeyValuePair<uint, RoomPlayer> item in remotePlayers)
            {
                item.Value.player.SwitchOptimize(false);
            }
        }

        private void LoadPowerEffect()
        {
            // Loads the effect once under SceneRoot and keeps it inactive as a template. Players
            // get clones from NGUITools.AddChild.
            if (powerAsset == null)
            {
                GameHelper.LoadEffect(EffectAssetHelp.Subfolder_Scene, "skillfx_wuhui_001", sceneRoot.transform, (assest, obj) =>
                {
                    powerAsset = assest;
                    powerEffect = obj;
                    powerEffect.name = "skillfx_wuhui_001";
                    powerEffect.SetActive(false);                    
                });
            }            
        }

        private void UnloadPowerEffect()
        {
            GameHelper.UnLoadEffect(powerAsset, powerEffect);
        }

        private void UpdateSelfPowerEffect()
        {
            // Free uses plus the owned count of the dance-ball consume item; any nonzero total
            // shows the effect. Example: 0 free and 3 items gives 3, so it is active. Without
            // party data nothing changes.
            if (CSingleton<ClientDanceBall>.Singleton.m_party != null)
            {                
                uint freePoint = CSingleton<ClientDanceBall>.Singleton.m_party.m_nFreeNum;
                uint itemPoint = Config_t_consume.Singleton.GetConsumeItemID(Config_t_consume.eConsumeItemType.DanceBall);
                freePoint += CSingleton<ClientItem>.Singleton.GetItemAllCount(itemPoint);               
                UpdateSelfPowerEffectActive(freePoint != 0);
            }
        }
        private void UpdateSelfPowerEffectActive(bool active)
        {
            // Clones the template under the local character on first use. It is visible only when
            // active and the local player is not dancing.
            if (LocalPlayer != null)
            {
                uint selfRoleId = LocalPlayer.player.RoleId;
                if (!playerPowerEffect.ContainsKey(selfRoleId))
                {
                    GameObject obj = NGUITools.AddChild(LocalPlayer.player.gameObject, powerEffect);
                    playerPowerEffect.Add(selfRoleId, obj);
                }
                playerPowerEffect[selfRoleId].SetActive(active && !listDanceRoleIds.Contains(selfRoleId));
            }
        }

        private void UpdateOtherAllPowerEffect()
        {
            // Applies each stored remote power state; the one for a single role is below.
            Dictionary<uint, bool> state = CSingleton<ClientDanceBall>.Singleton.m_mapState;
            if (state != null)
            {
                foreach (var item in state)
                {
                    UpdateOherPlayerPowerEffect(item.Key, item.Value);
                }
            }
        }

        private void UpdateEnterPlayerPowerEffect(uint roleId)
        {  
            // A role with no stored state is left unchanged.
            Dictionary<uint, bool> state = CSingleton<ClientDanceBall>.Singleton.m_mapState;
            if (state != null && state.ContainsKey(roleId))
            {
                UpdateOherPlayerPowerEffect(roleId, state[roleId]);
            }
        }

        private void UpdateOherPlayerPowerEffect(uint roleId, bool active)
        {
            // Only remote players who are not substitutes get an effect, cloned on first use. It
            // shows only when active and neither they nor the local player is dancing.
            if (remotePlayers.ContainsKey(roleId) && LocalPlayer != null)
            {
                if (!underLinePlayer.Values.ToList().Contains(roleId))
                {
                    if (!playerPowerEffect.ContainsKey(roleId))
                    {
                        GameObject obj = NGUITools.AddChild(remotePlayers[roleId].player.gameObject, powerEffect);
                        playerPowerEffect.Add(roleId, obj);
                    }
                    if (playerPowerEffect[roleId] != null)
                    {
                        playerPowerEffect[roleId].SetActive(active && !listDanceRoleIds.Contains(roleId) && !listDanceRoleIds.Contains(LocalPlayer.player.RoleId));
                    }
                    
                }               
                
            }
        }
#endregion
    }
    
}
