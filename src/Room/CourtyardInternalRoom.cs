/*
 * Runs the indoor courtyard room. It loads the stage, places the owner's furniture per sub-room
 * and applies floor and wall finishes, and it lets players walk, sit on interactive furniture,
 * preview a room from outside and edit its furnishing. Seats are addressed by a packed decimal id:
 * GetHomeInteractiveId builds it and IntGetHomeInteractiveObject splits it back. CheckClickChair
 * produces that id for the local player, and CustomTrigger uses it for everyone, placing players
 * on transforms under the furniture's AvatarRoot. Furniture data lives in the ClientCourtyard home
 * info and is mirrored in node and map-index caches that the two AddFurniture/RemoveFurniture
 * overloads keep in step. Decoration edits collect in m_ModelInfos and m_SpecialModel until
 * SaveRes writes them back, and removed chairs that still carry seated players are replaced by
 * hidden clones of their AvatarRoot until the last occupant stands.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using Common;
using Dance.Behavior;
using Modules.UI;
using UnityEngine;
using UnityEngine.AI;
using YooAsset;
using UYooAsset;
using ClientData;
using Common.Messenger;
using JallaRa;
using JallaRa.Network.Utility;
using Node;
using Object = UnityEngine.Object;

namespace Room
{
    /// <summary>
    /// Room subclass for the home interior. The per-room arrays built in InitData have five slots,
    /// so room ids are expected in the range 0 to 4.
    /// </summary>
    public class CourtyardInternalRoom : RoomBase
    {
        Transform _curObj;

        /// <summary>
        /// Per-player sub-slot of the last clicked seat, read from the last character of a
        /// 'Player_' parent name; 0 when the seat is not split by player.
        /// </summary>
        byte _playerIndex = 0;
        /// <summary>
        /// Sibling index of the last clicked seat under its parent. It becomes the single nodeIndex
        /// digit of the packed id, so only values 0 to 9 decode back unchanged.
        /// </summary>
        int _nodeIndex;

        #region 床上动画表情时使用参数
        /// <summary>
        /// One entry per multi-seat piece, keyed by the ModelId decoded from the seat id.
        /// AddPlayerInfo creates entries lazily, entries lose occupants as players stand or leave,
        /// and PlayAnimation reads them to choose paired idle actions.
        /// </summary>
        private readonly List<HomeBed> _homeBed = new List<HomeBed>();
        /// <summary>
        /// Where one occupant sits: the role, its RoomPlayer, the per-player slot and node index
        /// decoded from the seat id, and the full packed seat id (TempId) so QuitPlayer can replay
        /// the seat for those who remain.
        /// </summary>
        private class NodeInfo
        {
            public uint PlayerID;
            public RoomPlayer RoomPlayer;
            public int PlayerIndex;
            public int NodeIndex;
            public uint TempId;
        }
        /// <summary>
        /// Shared state of one multi-seat piece: occupants keyed by role id, the seat-root
        /// transform, and the interaction config whose '|'-separated idle actions PlayAnimation
        /// picks from.
        /// </summary>
        private class HomeBed
        {
            /// <summary>
            /// AddPlayerInfo replaces this dictionary after every insert so that enumeration
            /// follows ascending role id.
            /// </summary>
            public Dictionary<uint, NodeInfo> CurrentPlayerData = new Dictionary<uint, NodeInfo>();
            /// <summary>
            /// Child count of the seat root at the time the entry was created.
            /// </summary>
            public int NumberOfPlayers;
            public int ModelId;
            public Transform Obj;
            public Item_t_scene_interaction Item_t_scene_interaction;
        }
        #endregion

        /// <summary>
        /// Name of the child, under a furniture model's first child, that holds the seat anchors;
        /// CustomTrigger, RemoveChairModel and FindAvatarRoot all look it up by this name.
        /// </summary>
        private const string Avatarroot = "AvatarRoot";

        /// <summary>
        /// Movement handler. Any movement input first sends a stand-up request if the player is
        /// seated. If the player cannot move, or the sitting flag is still set after that request,
        /// this call returns without moving.
        /// </summary>
        protected override void ControlModel(float fl_angle, float fl_runRatio)
        {
            if (LocalPlayer.IsSitDownIng)
            {
                LocalPlayer.SendMsgStandUp();
            }

            // 没有坐下、没有坐着转圈圈的话可以走动
            if (!LocalPlayer.player.CanMove() || LocalPlayer.player.IsSitDownIng) { return; }
            // A ratio of zero or below clears the joystick flag and moves with the second argument
            // true. A positive ratio marks the joystick as in use, and ratios up to 0.1 form a
            // dead zone. For example, 0.05 sets the flag but skips ControlModelMove, while 0.5
            // moves with false.
            if (fl_runRatio <= 0)
            {
                JoyStick.isUsingJoyStick = false;
                ControlModelMove(fl_angle, true);
            }
            else
            {
                JoyStick.isUsingJoyStick = true;
                if (fl_runRatio > 0.1f)
                {
                    ControlModelMove(fl_angle, false);
                }
            }
        }

        /// <summary>
        /// Handles a click on a seat hit-object. It checks reachability, highlights the seat,
        /// derives the packed seat id from the hierarchy, asks the room info whether that slot is
        /// free and finally walks the local player there to sit.
        /// </summary>
        public override void CheckClickChair(Transform hitTrans)
        {
            if (!CheckSelfCanUseChair()) { return; }

            // The seat's breakpoint child is the walk-to target; a hit object without one is
            // ignored.
            currBreakpoint = hitTrans.Find(breakPointName);
            if (currBreakpoint == null) { return; }
            // Clicking any seat while sitting only sends a stand-up request, so a second click is
            // needed to sit elsewhere.
            if (LocalPlayer.IsSitDownIng) { LocalPlayer.SendMsgStandUp(); return; }

            #region 寻路检测是否可到达
            NavMeshPath path = new NavMeshPath();
            Vector3 pos = currBreakpoint.position;
            // The target must lie within 0.25 units of the NavMesh and the path from the player
            // must be complete; a partial path counts as unreachable.
            if (!NavMesh.SamplePosition(pos, out var hit, 0.25f, NavMesh.AllAreas) || !NavMesh.CalculatePath(LocalPlayer.player.transform.position, pos, NavMesh.AllAreas, path) || path.status != NavMeshPathStatus.PathComplete) //如果点击位置不可达，给出提示，并返回
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("无法到达当前家具"));
                return;
            }
            #endregion

            // A previously highlighted seat index is switched off before the new one is stored; 0
            // means no seat was selected.
            if (currHitPosIndex != 0)
            {
                SetChairState(currHitPosIndex, false);
            }

            // The hit object's name must be a decimal number, otherwise uint.Parse throws. The
            // number becomes the last three digits of the packed id, so names above 999 would not
            // decode back to the same value.
            currHitPosIndex = uint.Parse(hitTrans.gameObject.name);
            CheckClickChairIndex(ref currHitPosIndex);
            if (currPosIndex != currHitPosIndex || !LocalPlayer.IsSitDownIng)
            {
                SetChairState(currHitPosIndex, true);
            }

            if (!LocalPlayer.IsSitDownIng)
            {
                ChangeChairShader(hitTrans.gameObject, true);
            }
            

            // ModelInfo on an ancestor supplies the furniture node id and room index that lead the
            // packed id.
            ModelInfo info = hitTrans.GetComponentInParent<ModelInfo>();
            ushort chairId = info.m_NodeId;
            // Only the last character of a 'Player_' parent name is read, so per-player slots
            // range 0 to 9. For example, parent 'Player_1' gives slot 1, and any parent without
            // 'Player_' gives 0.
            _playerIndex = hitTrans.parent.name.Contains("Player_") ? byte.Parse(hitTrans.parent.name.Substring(hitTrans.parent.name.Length - 1, 1)) : (byte)0;
            // The seat's position among its siblings becomes the node-index digit of the packed
            // id.
            for (int i = 0, max = hitTrans.parent.childCount; i < max; i++)
            {
                if (hitTrans.parent.GetChild(i) == hitTrans)
                {
                    _nodeIndex = i;
                    break;
                }
            }
            // Worked example: node 12, room 1, node index 2 and seat index 61 give 12*100000 +
            // 1*10000 + 2*1000 + 61 = 1212061.
            uint homeInteractive = GetHomeInteractiveId(chairId, info.m_RoomIndex, (uint)_nodeIndex, currHitPosIndex);
            // A taken slot shows a tip and switches off the highlight set above before returning.
            if (!CSingleton<ClientRoom>.Singleton.CurrRoomInfo.CheckPosIsFree(homeInteractive, _playerIndex))
            {
                UIMessageMgr.ShowMessageTipsById("Room_SelectAnotherPos");
                SetChairState(currHitPosIndex, false);
                return;
            }

            // 坐椅子
            if (LocalPlayer.MoveToAndSitDown(pos, homeInteractive, _playerIndex))
            {
                // The local position is synced to others only when MoveToAndSitDown accepted the
                // request.
                SelfPlayerSyncPosition(pos);
            }
        }

        /// <summary>
        /// 在坐时同步添加进入房间时已存在的玩家数据
        /// </summary>
        /// <param name="player"></param>
        public override void KeepSitDownChair(RoomPlayer player)
        {
            // Re-seats a player who is already sitting when the room is entered, without the sit
            // animation, using the stored seat id and per-player slot. Standing players are left
            // alone. OnEndSitDownState also calls this for the role that just stood up.
            if (player.roomPlayer.isSitDown)
            {
                CustomTrigger(player.roleId, player.roomPlayer.chairIndex, true, player.roomPlayer.playerIndex);
            }
        }

        // 收到他人的家具交互
        protected override void ResObjectInterection(ObjectInterectionData data)
        {
            // Remote interaction messages take the animated path (keepSitDown false) with the
            // per-player slot the sender chose.
            CustomTrigger(data.m_RoleID, data.m_Index, playerIndex: data.m_PlayerIndex);
        }
        
        /// <summary>
        /// Registers an occupant on the multi-seat piece identified by modelId, creating the
        /// HomeBed on first use with the seat root's child count. A role already present keeps its
        /// original NodeInfo, so a second seat for the same role is not recorded.
        /// </summary>
        private void AddPlayerInfo(RoomPlayer player, Transform transformObj, int playerIndex, int nodeIndex, int modelId, Item_t_scene_interaction config, uint tempId)
        {
            var home = _homeBed.Find(x => x.ModelId == modelId);
            var info = new NodeInfo
            {
                PlayerID = player.roleId,
                RoomPlayer = player,
                NodeIndex = nodeIndex,
                PlayerIndex = playerIndex,
                TempId = tempId
            };
            if (home == null)
            {
                home = new HomeBed
                {
                    NumberOfPlayers = transformObj.childCount,
                    ModelId = modelId,
                    Obj = transformObj,
                    Item_t_scene_interaction = config,
                };
                _homeBed.Add(home);
            }

            if (!home.CurrentPlayerData.Keys.Contains(player.roleId))
            {
                home.CurrentPlayerData.Add(player.roleId, info);
            }

            //将人员按照ID排序，于PlayerIndex相对应
            var pairs = home.CurrentPlayerData.OrderBy(x => x.Key).ToDictionary(x => x.Key);
            home.CurrentPlayerData = new Dictionary<uint, NodeInfo>();
            foreach (var pair in pairs)
            {
                home.CurrentPlayerData.Add(pair.Key, pair.Value.Value);
            }
        }

        /// <summary>
        /// Listener for 'EndSitDownState'. It drops the role from every piece where its RoomPlayer
        /// no longer reports sitting, and re-seats the role if the room data still marks it seated.
        /// It then applies furniture removals that waited for stand-up and disposes of the hidden
        /// seat clone for that role.
        /// </summary>
        protected void OnEndSitDownState(uint roleId)
        {
            foreach (var homeBed in _homeBed)
            {
                // ToList copies the values so entries can be removed from the dictionary inside
                // the loop.
                foreach (var pair in homeBed.CurrentPlayerData.Values.ToList()
                             .Where(v => !v.RoomPlayer.IsSitDownIng && roleId == v.PlayerID))
                {
                    homeBed.CurrentPlayerData.Remove(pair.PlayerID);
                    KeepSitDownChair(pair.RoomPlayer);
                }
            }
            RefreshStandUpRemoveFurn();
            DestroyEmptyGameobject(roleId);
        }

        /// <summary>
        /// 播放移动动画
        /// </summary>
        private int PlayAnimation(RoomPlayer roomPlayer, HomeBed homeBed, int playerIndex)
        {
            #region 多人
            // Returns an index into the config's '|'-separated idle actions for roomPlayer, and
            // for a pair it re-seats the partner with the complementary action. Without a HomeBed,
            // or with one or three or more occupants, it returns 0 and touches nobody else.
            if (homeBed == null) { return 0; }
            switch (homeBed.CurrentPlayerData.Count)
            {
                // 1：座椅只有一个人时
                case 1:
                    return 0;

                // 2：床上最大人数最多是两个
                case 2:

                    int index = 0;
                    var enumerator = homeBed.CurrentPlayerData.GetEnumerator();

                    // count is how many occupants are sitting right now; the paired actions are
                    // chosen only when it exceeds 1.
                    int count = 0;
                    while (enumerator.MoveNext())
                    {
                        if (enumerator.Current.Value.RoomPlayer.IsSitDownIng)
                        {
                            count++;
                        }
                    }
                    // The copy keeps the shared config entry intact while f_IdleAction is narrowed
                    // for the partner.
                    var config = DeepCopy(homeBed.Item_t_scene_interaction);
                    //是否使用单人数据
                    if (config.f_IdleAction.Split('|').Length > 1)
                    {
                        //床上只有两个人时
                        if (homeBed.CurrentPlayerData.All(x => x.Value.RoomPlayer.player.PlayerSex == ClientData.Sex_Type.Boy) ||
                            homeBed.CurrentPlayerData.All(x => x.Value.RoomPlayer.player.PlayerSex == ClientData.Sex_Type.Girl))
                        {
                            // Same-sex pair with both seated: the caller gets index 1 at slot 0
                            // and index 2 otherwise, and the partner's config gets the other one.
                            // For example, a caller at slot 0 returns 1 and the partner receives
                            // action 2. With only one seated, both use action 0.
                            if (count > 1)
                            {
                                var isMore = playerIndex != 0 ? 1 : 2;
                                index = playerIndex == 0 ? 1 : 2;
                                config.f_IdleAction = config.f_IdleAction.Split('|')[isMore];
                            }
                            else
                            {
                                index = 0;
                                config.f_IdleAction = config.f_IdleAction.Split('|')[0];
                            }
                        }
                        else
                        {
                            //两人男女混合情况
                            if (count > 1)
                            {
                                // Mixed pair: ElementAt(0) is the lower role id. If that occupant
                                // is a girl, the pair uses actions 5 and 6, otherwise 3 and 4. The
                                // caller gets the first number when it is the lower id, and the
                                // partner gets the other. Example: boy first and the caller is the
                                // lower id, so the caller gets 3 and the partner gets 4.
                                if (homeBed.CurrentPlayerData.ElementAt(0).Value.RoomPlayer.player.PlayerSex == Sex_Type.Girl)
                                {
                                    index = homeBed.CurrentPlayerData.ElementAt(0).Value.PlayerID == roomPlayer.roleId ? 5 : 6;
                                    config.f_IdleAction = config.f_IdleAction.Split('|')[index == 5 ? 6 : 5];
                                }
                                else
                                {
                                    index = homeBed.CurrentPlayerData.ElementAt(0).Value.PlayerID == roomPlayer.roleId ? 3 : 4;
                                    config.f_IdleAction = config.f_IdleAction.Split('|')[index == 3 ? 4 : 3];
                                }
                            }
                            else
                            {
                                index = 0;
                                config.f_IdleAction = config.f_IdleAction.Split('|')[0];
                            }
                        }
                        // Every other occupant is re-seated on the transform found at child [slot]
                        // then [node] of the seat root. When both sit, the slot used is the
                        // caller's PlayerIndex rather than the partner's own.
                        foreach (var data in homeBed.CurrentPlayerData.Where(v => v.Key != roomPlayer.roleId).ToList())
                        {
                            var currPlayerIndex = count > 1 ? homeBed.CurrentPlayerData[roomPlayer.roleId].PlayerIndex : data.Value.PlayerIndex;

                            if (data.Value.RoomPlayer.player.IsSitDownIng)
                            {
                                config.f_IdleAction = config.f_IdleAction.Split('|')[0];
                                data.Value.RoomPlayer.KeepSitDown(homeBed.Obj.GetChild(currPlayerIndex).GetChild(data.Value.NodeIndex), config);
                            }
                            else
                            {
                                data.Value.RoomPlayer.KeepSitDown(homeBed.Obj.GetChild(currPlayerIndex).GetChild(data.Value.NodeIndex), config);
                            }
                        }
                    }

                    // Also reached with index 0 when the config lists a single action, since the
                    // pairing logic is then skipped.
                    return index;
                default:
                    return 0;
            }
            #endregion
        }

        /// <summary>
        /// 触发具有Animator组件的对象
        /// </summary>
        private void CustomTrigger(uint roleId, uint tempId, bool keepSitDown = false, byte playerIndex = 0)
        {
            // Seats roleId on the furniture addressed by the packed id tempId.
            // CheckTriggerFurniture first makes sure the furniture model exists, loading it if
            // needed, and then runs the callback. The callback resolves the anchor transform and
            // calls KeepSitDown (no animation) or ResObjectInterection (animated).
            CheckTriggerFurniture(tempId, playerIndex, (can) =>
            {
                // A failed check only logs; the player's pose is not changed.
                if (!can) { Debug.LogError($"当前家具互动参数异常：{tempId}"); return; }

                var target = GetRoomPlayer(roleId);
                // Roles without a RoomPlayer in this room are skipped silently.
                if (target == null) { return; }

                int modelId = 0;
                byte roomId = 0;
                int nodeIndex = 0;
                uint animationId = 0;
                if (!IntGetHomeInteractiveObject(tempId, ref modelId, ref roomId, ref nodeIndex, ref animationId))
                {
                    Debug.LogError($"当前家具互动参数异常：{tempId}");
                    return;
                }

                #region 绑定玩家
                // The interaction config is looked up by the current scene id and the animation
                // field of the packed id.
                var config = Config_t_scene_interaction.Singleton.GetConfig((uint)CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomSceneId, animationId);

                var obj = GetFurnitureByNodeId(roomId, (ushort)modelId);
                Transform firstPoint = null;
                Transform secondPoint = null;
                // When the furniture has no live model, the role's hidden clone of the old
                // AvatarRoot is used instead. GetRemoveChairModel creates those per-role clones
                // from the template kept by RemoveChairModel.
                if (obj == null || obj.m_ModelInfo == null)
                {
                    GetRemoveChairModel(roomId, modelId);
                    secondPoint = m_ShouldDestroyCopy[roleId].obj.transform.GetChild(0);
                }
                else
                {
                    // Normal case: the first child of AvatarRoot under the model's first child is
                    // the seat root.
                    secondPoint = obj.m_ModelInfo.transform.GetChild(0).Find(Avatarroot).GetChild(0);
                }

                // For type 5 pieces, which are the ones sent through PlayAnimation below, the seat
                // root may carry a rig. When its first child is a Bone001 or Bip001 bone root, the
                // second child holds the seats; otherwise the seat root itself does.
                if (config.f_Type == 5)
                {
                    if (secondPoint.childCount > 0)
                    {
                        firstPoint = secondPoint.GetChild(0).gameObject.name == "Bone001" || secondPoint.GetChild(0).gameObject.name == "Bip001" ? secondPoint.GetChild(1) : secondPoint;
                    }
                }
                else
                {
                    firstPoint = secondPoint;
                }

                // 收到他人家具交互序列
                if (IsPlayerNode(firstPoint))
                {
                    // Per-player seat layout: the occupant is registered on the HomeBed, and the
                    // anchor is child [playerIndex] then [nodeIndex]. For type 5, the idle action
                    // is the one PlayAnimation chose.
                    AddPlayerInfo(target, firstPoint, playerIndex, nodeIndex, modelId, config, tempId);
                    if (config.f_Type == 5)
                    {
                        config = DeepCopy(config);
                        var animation = PlayAnimation(target, _homeBed.Find(x => x.ModelId == modelId), playerIndex);
                        // The returned index selects from the full '|' list of the copied config;
                        // for example, 3 picks the fourth action.
                        config.f_IdleAction = config.f_IdleAction.Split('|')[animation];
                    }

                    var transform = firstPoint.GetChild(playerIndex).GetChild(nodeIndex);
                    if (keepSitDown)
                        target.KeepSitDown(transform, config);
                    else
                        target.ResObjectInterection(transform, config);
                }
                else
                {
                    // Single-layout seat: type 5 always takes the first action, and the anchor is
                    // child nodeIndex of the seat root.
                    if (config.f_Type == 5)
                    {
                        config = DeepCopy(config);
                        config.f_IdleAction = config.f_IdleAction.Split('|')[0];
                    }

                    var transform = firstPoint.GetChild(nodeIndex);
                    if (keepSitDown)
                        target.KeepSitDown(transform, config);
                    else
                        target.ResObjectInterection(transform, config);
                }
                #endregion

            });
        }

        /// <summary>
        /// Makes sure the furniture behind a packed seat id has a model before act runs. Every
        /// branch invokes act exactly once. It runs immediately when the node is unknown, the slot
        /// is not registered in the room info, the model already exists, or decoration mode shows
        /// that very room. Otherwise it runs only after CreateFloorFurniture finishes loading the
        /// model.
        /// </summary>
        private void CheckTriggerFurniture(uint tempId, byte playerIndex, Action<bool> act)
        {
            int modelId = 0;
            byte roomId = 0;
            int nodeIndex = 0;
            uint animationId = 0;
            bool can = IntGetHomeInteractiveObject(tempId, ref modelId, ref roomId, ref nodeIndex, ref animationId);

            if (can) //如果检查当前家具互动ID返回True
            {
                var currentFurniture = GetFurnitureByNodeId(roomId, (ushort)modelId);

                if (currentFurniture == null)
                {
                    act.Invoke(can);
                    return;
                }

                // Furniture with a registered occupant slot is added once to m_ChairFur, so
                // RefreshFurnitureShow can toggle it even when it belongs to another room.
                if (CSingleton<ClientRoom>.Singleton.CurrRoomInfo.ContainsPlayerIndex(tempId, playerIndex))
                {
                    if (!m_ChairFur.Contains(currentFurniture))
                    {
                        m_ChairFur.Add(currentFurniture);
                    }

                    if (currentFurniture.m_ModelInfo == null)
                    {
                        if (m_IsDecoration)
                        {
                            if (roomId != m_SelectRoomId)
                            {
                                CreateFloorFurniture(currentFurniture, modelId, roomId, can, act);
                            }
                            else
                            {
                                act.Invoke(can);
                            }
                        }
                        else
                        {
                            CreateFloorFurniture(currentFurniture, modelId, roomId, can, act);
                        }
                    }
                    else
                    {
                        act.Invoke(can);
                    }
                }
                else
                {
                    act.Invoke(can);
                }
            }
            else
            {
                act.Invoke(can);
            }
        }

        /// <summary>
        /// Loads a furniture model on floor map 0 with the saved rotation and stores it on the DB
        /// entry. Its collider is on only while decorating that same room, and the object stays
        /// hidden during decoration.
        /// </summary>
        private void CreateFloorFurniture(DBHomeFurniture obj, int modelId, byte roomId, bool can, Action<bool> act)
        {
            CreateFurniture(obj.m_nFurnitureID, 0, obj.m_nFurnitureVec, modelId, roomId, (modelinfo) =>
            {
                obj.m_ModelInfo = modelinfo;
                modelinfo.EnableBoxCollider(m_IsDecoration && roomId == m_SelectRoomId);
                modelinfo.gameObject.SetActive(!m_IsDecoration);
                act.Invoke(can);
            });
        }

        // 家具播放动画的路径
        public override string GetChairPathByIndex(uint index)
        {
            // Builds the scene path of the furniture that plays the seat animation. Static pieces
            // (f_Animate 0) sit directly under the stage. Animated ones (f_Animate 1) sit under
            // the registered ModelInfo's cached transform, root and offset transforms. An animated
            // piece not yet in m_ChairPath, or an unknown config, yields an empty string.
            var config = Config_t_scene_interaction.Singleton.GetConfig((uint)CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomSceneId, index);
            if (config != null)
            {
                var stage = RoomParam.m_StageName;
                if (config.f_Animate == 0) { return $"{stage}/{config.f_FurnitureName}"; }
                else
                {
                    if (1 == config.f_Animate && m_ChairPath.ContainsKey(index))
                    {
                        return $"{stage}/{m_ChairPath[index]._CacheTransform.name}/{m_ChairPath[index].m_Root.name}/{m_ChairPath[index].m_OffsetTrans.name}/{config.f_FurnitureName}";
                    }
                }
            }
            return "";
        }

        public override GameObject GetChairModel(Item_t_scene_interaction config)
        {
            // Returns the first child of the offset transform for animated chairs registered under
            // their furniture index; static or unregistered ones give null.
            if (config != null)
            {
                if (1 == config.f_Animate && m_ChairPath.ContainsKey(config.f_FurnitureIndex))
                {
                    return m_ChairPath[config.f_FurnitureIndex].m_OffsetTrans.GetChild(0).gameObject;
                }
            }
            return null;
        }

        // 判断节点是否按玩家划分（含Bone001、Bip001或Player_子节点）
        private static bool IsPlayerNode(Transform curTransform)
        {
            // A seat root counts as split by player when its parent has a Bone001 or Bip001 child,
            // or when any direct child's name contains 'Player_'. The first case is the rigged
            // layout in CustomTrigger, where the seat root is the parent's second child.
            if (curTransform.parent.Find("Bone001") != null || curTransform.parent.Find("Bip001") != null)
            {
                return true;
            }

            return curTransform.Cast<Transform>().Any(vTransform => (vTransform.gameObject.name).ToString().Contains("Player_"));
        }

        // 在这些Transform中找到最近的一个
        private int GetPathfindingTargetNode(IEnumerable curObjTransform, bool isNode = true)
        {
            // Returns the index of the child transform nearest to the local player. With isNode,
            // each child's breakpoint is reached by NavMesh, and only complete paths count. The
            // length is the sum of corner-to-corner distances in the XZ plane. Without isNode, the
            // straight XZ distance to the child itself is used. If nothing qualifies, 0 is
            // returned.
            Dictionary<int, Vector3[]> cornersByIndex = new Dictionary<int, Vector3[]>();
            int curIndex = -1;
            foreach (Transform transform in curObjTransform) //计算当前玩家到不同节点的轨迹
            {
                // curIndex advances for every child, including unreachable ones, so the dictionary
                // keys stay equal to child order.
                curIndex++;
                NavMeshPath navMeshPath = new NavMeshPath();
                if (isNode)
                {
                    if (NavMesh.CalculatePath(LocalPlayer.player.transform.position, transform.transform.Find(breakPointName).position, NavMesh.AllAreas, navMeshPath) && navMeshPath.status == NavMeshPathStatus.PathComplete)
                    {
                        cornersByIndex.Add(curIndex, navMeshPath.corners);
                    }
                }
                else
                {
                    cornersByIndex.Add(curIndex, new[] { transform.transform.position });
                }
            }
            int nearestTargetIndex = 0;
            float minDistance = float.MaxValue;
            foreach (KeyValuePair<int, Vector3[]> keyValuePair in cornersByIndex)
            {
                Vector3[] value = keyValuePair.Value;
                float distance = 0f;//路程
                // A single-corner entry (non-node mode, or a path of one corner) is measured from
                // the player's position instead.
                if (value.Length == 1)
                {
                    distance += Vector2.Distance(new Vector2(LocalPlayer.player.transform.position[0], LocalPlayer.player.transform.position[2]), new Vector2(value[0][0], value[0][2]));
                }
                else
                {
                    // Example: corners (0,0,0), (3,0,0) and (3,0,4) give 3 + 4 = 7; the Y
                    // component is ignored.
                    for (int i = 1; i < value.Length; i++)
                    {
                        Vector2 b = new Vector2(value[i][0], value[i][2]);
                        Vector2 a = new Vector2(value[i - 1][0], value[i - 1][2]);
                        distance += Vector2.Distance(a, b);
                    }
                }

                // The strict comparison keeps the earlier index when two distances tie.
                if (minDistance > distance)
                {
                    nearestTargetIndex = keyValuePair.Key;
                    minDistance = distance;
                }
            }
            return nearestTargetIndex;
        }

        /// <summary>
        /// Recursively copies every instance and static field, public or not, by reflection.
        /// Strings and value types are returned as they are, and other objects need a parameterless
        /// constructor for Activator.CreateInstance. A failure on a nested field is caught and
        /// leaves that field at its default; a failure on the top object propagates.
        /// </summary>
        private static T DeepCopy<T>(T obj)
        {
            if (obj == null) return obj;
            if (obj is string || obj.GetType().IsValueType) return obj;
            object retval = Activator.CreateInstance(obj.GetType());
            FieldInfo[] fields = obj.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic);
            foreach (FieldInfo field in fields)
            {
                try { field.SetValue(retval, DeepCopy(field.GetValue(obj))); }
                catch
                {
                    // ignored
                }
            }
            return (T)retval;
        }

        /// <summary>
        /// 点击家具变为白色
        /// </summary>
        public override void ChangeChairShader(GameObject obj, bool isClick)
        {
            // Highlights (isClick true) or un-highlights a seat through kSelectedStatus on a
            // cached material. Each GameObject gets one ChairData keyed by instance id. The
            // material comes from the nearest parent MeshRenderer, else a parent
            // SkinnedMeshRenderer, else the first renderer below the transform FindAvatarRoot
            // returns. Renderer.material yields a per-renderer instance, so the highlight does not
            // spread to other objects sharing the asset.
            if (null == obj) { return; }

            var cdKey = obj.GetInstanceID();
            ChairData cd;
            if (dicChairData.ContainsKey(cdKey))
            {
                cd = dicChairData[cdKey];
            }
            else
            {
                cd = new ChairData();
                dicChairData.Add(cdKey, cd);
                cd.obj = obj;
                MeshRenderer mr = obj.GetComponentInParent<MeshRenderer>();
                if (mr != null)
                { cd.instanceMat = mr.material; }
                else
                {
                    SkinnedMeshRenderer smr = obj.GetComponentInParent<SkinnedMeshRenderer>();
                    if (null != smr)
                    { cd.instanceMat = smr.material; }
                    else
                    {
                        mr = FindAvatarRoot(obj.transform.parent).GetComponentInChildren<MeshRenderer>();
                        if (mr != null)
                        { cd.instanceMat = mr.material; }
                        else
                        {
                            smr = FindAvatarRoot(obj.transform.parent).GetComponentInChildren<SkinnedMeshRenderer>();
                            if (null != smr)
                            { cd.instanceMat = smr.material; }
                        }
                    }
                }
                // 缓存原始材质的shader
                cd.originShader = cd.instanceMat.shader;
            }

            // isClick is recorded so ResetChairShader knows which entries to clear.
            if (isClick)
            {
                if (cd.instanceMat != null)
                {
                    cd.instanceMat.SetFloat(kSelectedStatus, 1f);
                }

                cd.isClick = true;
            }
            else
            {
                if (cd.instanceMat != null)
                {
                    cd.instanceMat.SetFloat(kSelectedStatus, 0);
                }

                cd.isClick = false;
            }
        }

        private Transform FindAvatarRoot(Transform trans)
        {
            if (trans.parent.name != Avatarroot) { FindAvatarRoot(trans.parent); }
            return trans.parent;
        }

        public override void ResetChairShader()
        {
            // Clears the highlight only on entries still flagged as clicked; all entries stay
            // cached in dicChairData.
            var chairDataList = dicChairData.Values.ToList();
            var cli = chairDataList.Where(chair => chair.isClick).ToList();
            foreach (var chair in cli)
            {
                chair.isClick = false;
                chair.instanceMat.SetFloat(kSelectedStatus, 0);
            }
            
        }
        #region homeInteractive

        /// <summary>
        /// 唯一ID 设施序列
        /// </summary>
        /// <param name="modelId">大家具序列 6位</param>
        /// <param name="roomId">房间ID 为 0</param>
        /// <param name="nodeIndex">N取值 0，1，2，3</param>
        /// <param name="animationId">交互动作序列号 3位 61</param>
        /// <returns></returns>
        private static uint GetHomeInteractiveId(uint modelId, uint roomId, uint nodeIndex, uint animationId)
        {
            // Packs decimal fields. roomId and nodeIndex must each be a single digit and
            // animationId must stay below 1000, or the fields run into one another when decoded.
            // Example: (7, 0, 3, 61) gives 700000 + 0 + 3000 + 61 = 703061. The uint arithmetic
            // wraps when modelId is above 42949.
            return modelId * 100000 + roomId * 10000 + nodeIndex * 1000 + animationId;
        }

        /// <summary>
        /// 转换家里可互动对象Id
        /// </summary>
        /// <param name="homeInteractiveId"></param>
        /// <param name="modelId"></param>
        /// <param name="roomId"></param>
        /// <param name="nodeIndex"></param>
        /// <param name="animationId"></param>
        /// <returns></returns>
        public static bool IntGetHomeInteractiveObject(uint homeInteractiveId, ref int modelId, ref byte roomId, ref int nodeIndex, ref uint animationId)
        {
            // Decodes by the decimal string. modelId is the value divided by 100000, roomId and
            // nodeIndex are the fifth- and fourth-last digits, and animationId is the last three
            // digits. Example: 703061 gives modelId 7, roomId 0, nodeIndex 3 and animationId 61.
            // Shorter ids fall back: fewer than five digits give roomId 0, fewer than four give
            // nodeIndex 0, and fewer than three use the whole number as animationId.
            var str = homeInteractiveId.ToString();
            modelId = int.Parse(str) / 100000;
            roomId = str.Length >= 5 ? byte.Parse(str.Substring(str.Length - 5, 1)) : (byte)0;
            nodeIndex = str.Length >= 4 ? int.Parse(str.Substring(str.Length - 4, 1)) : 0;
            animationId = str.Length >= 3 ? uint.Parse(str.Substring(str.Length - 3, 3)) : uint.Parse(str);
            // No input makes this return false, so the false branches of callers are not taken
            // because of this result.
            return true;
        }

        /// <summary>
        /// Returns only the leading field, which in ids built by CheckClickChair is the furniture
        /// node position.
        /// </summary>
        public int GetInteractiveModelIdById(uint homeInteractiveId)
        {
            int id = 0;
            byte roomId = 0;
            int nodeIndex = 0;
            uint animationId = 0;
            if (IntGetHomeInteractiveObject(homeInteractiveId, ref id, ref roomId, ref nodeIndex, ref animationId)) { return id; }
            else { return 0; }
        }

        /// <summary>
        /// Looks up the packed seat id the room info holds for the role and returns its leading
        /// field. SaveRes compares it with m_nFurniturePos to see whether the local player sits on
        /// a piece being saved.
        /// </summary>
        public int GetInteractiveModelIdByRoleId(uint roleId)
        {
            var id = CSingleton<ClientRoom>.Singleton.CurrRoomInfo.GetIndexById(roleId);
            return GetInteractiveModelIdById(id);
        }

        public static byte[] UIntToByteArr(uint ui)
        {
            var bytes = new byte[16];
            var a = Convert.ToString(ui, 4);
            for (var i = 0; i < a.Length; i++)
            {
                bytes[i + 16 - a.Length] = Convert.ToByte(a[i].ToString());
            }
            return bytes;
        }

        #endregion

        #region treansform

        /// <summary>
        /// Reads four bytes at offset as a little-endian int; for example, [04,03,02,01] gives
        /// 0x01020304. offset + 3 must be inside the array.
        /// </summary>
        public static int bytesToInt(byte[] src, int offset)
        {
            return src[offset] & 0xFF
                | ((src[offset + 1] & 0xFF) << 8)
                | ((src[offset + 2] & 0xFF) << 16)
                | ((src[offset + 3] & 0xFF) << 24);
        }

        /// <summary>
        /// Inverse of bytesToInt, least significant byte first; for example, 0x01020304 gives
        /// [04,03,02,01]. Negative values keep their two's-complement bytes.
        /// </summary>
        public static byte[] intToBytes(int value)
        {
            byte[] src = new byte[4]
            {
            0,
            0,
            0,
            (byte) (value >> 24 & (int) byte.MaxValue)
            };
            src[2] = (byte)(value >> 16 & (int)byte.MaxValue);
            src[1] = (byte)(value >> 8 & (int)byte.MaxValue);
            src[0] = (byte)(value & (int)byte.MaxValue);
            return src;
        }

        /// <summary>
        /// Returns 20 bytes holding five identical little-endian copies of value at offsets 0, 4,
        /// 8, 12 and 16; for example, 0x01020304 gives 04,03,02,01 five times.
        /// </summary>
        public static byte[] uintToBytes(uint value)
        {
            byte[] src = new byte[20];
            src[19] = (byte)(value >> 24 & (uint)byte.MaxValue);
            src[18] = (byte)(value >> 16 & (uint)byte.MaxValue);
            src[17] = (byte)(value >> 8 & (uint)byte.MaxValue);
            src[16] = (byte)(value & (uint)byte.MaxValue);
            src[15] = (byte)(value >> 24 & (uint)byte.MaxValue);
            src[14] = (byte)(value >> 16 & (uint)byte.MaxValue);
            src[13] = (byte)(value >> 8 & (uint)byte.MaxValue);
            src[12] = (byte)(value & (uint)byte.MaxValue);
            src[11] = (byte)(value >> 24 & (uint)byte.MaxValue);
            src[10] = (byte)(value >> 16 & (uint)byte.MaxValue);
            src[9] = (byte)(value >> 8 & (uint)byte.MaxValue);
            src[8] = (byte)(value & (uint)byte.MaxValue);
            src[7] = (byte)(value >> 24 & (uint)byte.MaxValue);
            src[6] = (byte)(value >> 16 & (uint)byte.MaxValue);
            src[5] = (byte)(value >> 8 & (uint)byte.MaxValue);
            src[4] = (byte)(value & (uint)byte.MaxValue);
            src[3] = (byte)(value >> 24 & (uint)byte.MaxValue);
            src[2] = (byte)(value >> 16 & (uint)byte.MaxValue);
            src[1] = (byte)(value >> 8 & (uint)byte.MaxValue);
            src[0] = (byte)(value & (uint)byte.MaxValue);
            return src;
        }
        #endregion

        /// <summary>
        /// Adds this room's five listeners on top of the base ones. RemoveMessage removes the same
        /// five with the same delegates, so the two lists must be kept in step.
        /// </summary>
        protected override void RegisterMessage()
        {
            base.RegisterMessage();
            Messenger<uint>.AddListener(ClientRoom.str_NotifyQuitPlayerSuc, QuitPlayer);
            Messenger.AddListener(ClientRoom.QuitRoomFun, OnQuitRoom);
            Messenger<GameMsg_S2C_QuitRoomSuc>.AddListener(ClientRoom.str_NotifyQuitRoomSucHandle, QuitRoomSuc);
            Messenger.AddListener("str_OnCourtyPlayerChangeScene", OnPlayerSceneChange);
            Messenger<uint>.AddListener("EndSitDownState", OnEndSitDownState);
        }

        protected override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger<uint>.RemoveListener(ClientRoom.str_NotifyQuitPlayerSuc, QuitPlayer);
            Messenger.RemoveListener(ClientRoom.QuitRoomFun, OnQuitRoom);
            Messenger<GameMsg_S2C_QuitRoomSuc>.RemoveListener(ClientRoom.str_NotifyQuitRoomSucHandle, QuitRoomSuc);
            Messenger.RemoveListener("str_OnCourtyPlayerChangeScene", OnPlayerSceneChange);
            Messenger<uint>.RemoveListener("EndSitDownState", OnEndSitDownState);
        }

        /// <summary>
        /// When a role leaves, finds the piece it occupied (the last match if several), removes it,
        /// and re-seats each remaining occupant without animation. Their actions are therefore
        /// recomputed with the smaller occupant count. The re-seat passes no slot, so CustomTrigger
        /// uses player index 0.
        /// </summary>
        private void QuitPlayer(uint roleId)
        {
            HomeBed homeBed = null;
            foreach (var v in _homeBed.SelectMany(homeBed => homeBed.CurrentPlayerData.Keys, (homeBed, vKey) => new { homeBed, vKey }).Where(a => a.vKey == roleId).Select(a => a.homeBed))
            {
                homeBed = v;
            }
            if (homeBed == null) { return; }
            homeBed.CurrentPlayerData.Remove(roleId);
            foreach (var value in homeBed.CurrentPlayerData.Values)
            {
                CustomTrigger(value.PlayerID, value.TempId, true);
            }
        }

        /// <summary>
        /// A non-zero quit type shows a message whose localization key is the number itself and
        /// keeps the models; zero destroys all furniture models.
        /// </summary>
        private void QuitRoomSuc(GameMsg_S2C_QuitRoomSuc msg)
        {
            if (msg.m_nQuitType != 0)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msg.m_nQuitType.ToString()));
                return;
            }
            DestroyModels();
        }

        /// <summary>
        /// Asks the courtyard to exit the home; the room module quits and the world UI loads only
        /// in its completion callback.
        /// </summary>
        private void OnQuitRoom()
        {
            CSingleton<ClientCourtyard>.Singleton.SendExitHome(() =>
            {
                AppInterface.RoomModule.QuitRoom();
                CSingleton<GameLogic>.Singleton.LoadWorldUI(true);
            });
        }

        /// <summary>
        /// Furniture entries whose models were loaded because someone sits on them, possibly
        /// outside the selected room. CreateChairFur fills this before the room's own furniture,
        /// and RefreshFurnitureShow toggles the entries outside m_SelectRoomId.
        /// </summary>
        List<DBHomeFurniture> m_ChairFur = new List<DBHomeFurniture>();
        #region 装修专用
        CourtyardInternalScene m_Scene;
        PlayerTriggerLisenter m_TriggerLisenter;
        /// <summary>
        /// m_RoomId is the room the player stands in, set by room triggers, and m_SelectRoomId is
        /// the room being edited or shown. m_OldEnterRoomId is the last trigger seen, so touching
        /// the same trigger again does nothing.
        /// </summary>
        byte m_RoomId, m_OldEnterRoomId, m_SelectRoomId;
        string[] m_RoomName;

        /// <summary>
        /// m_FurnitureTotalCount holds the owned count per item, and m_FurnitureCount holds the
        /// count still free after placed pieces are subtracted in InitData.
        /// </summary>
        Dictionary<uint, int> m_FurnitureTotalCount = null, m_FurnitureCount = null;
        /// <summary>
        /// Room id to node position to placed furniture; GetFurnitureByNodeId resolves seat ids
        /// through it.
        /// </summary>
        Dictionary<byte, Dictionary<ushort, DBHomeFurniture>> m_DicFurnitures = null;
        /// <summary>
        /// Room id to map index (position / 10000) to the furniture on that floor, wall or fixed
        /// slot; ShowWallDec uses it to hide one wall's items.
        /// </summary>
        Dictionary<byte, Dictionary<byte, List<DBHomeFurniture>>> m_DicRoomFurnitureIDList = null;
        /// <summary>
        /// AnimId to the model of an animated chair, filled in CreateFurniture's load callback.
        /// </summary>
        Dictionary<uint, ModelInfo> m_ChairPath = null;

        Object m_ObjEditor;
        Transform m_EditorTrans;
        GLMeshRender m_GlMesh;
        /// <summary>
        /// Template furniture object taken from the editor panel; CreateFurniture and
        /// CreatePosFurniture clone it for every piece.
        /// </summary>
        ModelInfo m_ModelInfo;
        ModelSetDownColor m_ModelColor;

        /// <summary>
        /// Model currently selected in the decoration UI; RefreshFurnitureShow leaves its colliders
        /// alone.
        /// </summary>
        ModelInfo m_SelectModelInfo;
        /// <summary>
        /// Per-room texture loads for floor, walls and ceiling (five slots each), kept so they can
        /// be released when replaced or on Dispose.
        /// </summary>
        List<ArtImageAssetHelp> m_FloorImage, m_WallImage, m_TopImage;
        /// <summary>
        /// Default floor and wallpaper item ids from config; m_SelectItemId is the item chosen in
        /// the UI, reset to 0 when the selection is cleared.
        /// </summary>
        uint m_DefaultFloorId, m_DefaultWallId, m_SelectItemId;
        /// <summary>
        /// Per-room item id currently applied to floor or wall, compared in CreateSpecialFurniture
        /// to skip reloading the same finish.
        /// </summary>
        List<uint> m_OldFloorItemId = null, m_OldWallItemId = null;
        /// <summary>
        /// Pending, unsaved floor and wallpaper choices for the selected room, one per type;
        /// SaveRes writes them into m_mapRoom.
        /// </summary>
        Dictionary<FurnitureType, uint> m_SpecialModel;
        /// <summary>
        /// Pending furniture edits (created, moved and removed models) for the selected room, held
        /// until SaveRes or ClearCommonModel.
        /// </summary>
        List<ModelInfo> m_ModelInfos;
        /// <summary>
        /// Highest room index unlocked at the home's level, set by MaxRoomId; room triggers above
        /// it are ignored.
        /// </summary>
        byte m_MaxRoomId;

        bool m_IsWall;

        /// <summary>
        /// Per-room floor model assets and their instances, used when a floor item has a model
        /// resource instead of a plain texture.
        /// </summary>
        List<ModelAssetItem> m_FloorModel;
        /// <summary>
        /// Room id to its four wall model assets, one per wall, created lazily by SetWallModel.
        /// </summary>
        Dictionary<byte, List<ModelAssetItem>> m_WallModel;

        List<MaterialAssetItem> m_FloorMaterial, m_WallMaterial;
        /// <summary>
        /// Rooms whose furniture has already been created once; see InitFurniture and
        /// CheckInitFurniture.
        /// </summary>
        Dictionary<byte, bool> m_InitFurniture;

        List<GameObject> m_FloorModelObj;
        Dictionary<byte, List<GameObject>> m_WallModelObj;

        /// <summary>
        /// Models of config-defined empty furniture, destroyed in Dispose.
        /// </summary>
        List<ModelInfo> m_EmptyModels;


        /// <summary>
        /// Role id to that role's hidden copy of a removed chair's AvatarRoot, plus the key of the
        /// template it came from.
        /// </summary>
        Dictionary<uint, ShouldDestroyCopyInfo> m_ShouldDestroyCopy = null;//待销毁的克隆体
        /// <summary>
        /// Key 'nodeId_roomIndex' to the template clone made when a chair was removed; it is
        /// destroyed once no role's copy refers to the key.
        /// </summary>
        Dictionary<string, GameObject> m_DestroyCopy = null;//符合条件的克隆体

        /// <summary>
        /// Seconds left before the outside trigger may end the visit; set to 5 when the stage loads
        /// and counted down in Update.
        /// </summary>
        float m_LeftLeaveTime;
        /// <summary>
        /// Lets the leave broadcast fire only once per stage load.
        /// </summary>
        bool m_BeginLeave;

        /// <summary>
        /// Decoration mode: it blocks ray clicks and invites and changes how furniture is shown and
        /// made clickable.
        /// </summary>
        bool m_IsDecoration;
        #endregion
        /// <summary>
        /// Room type is set before InitCamera and InitData. InitData reads the home info and item
        /// counts at construction, before any stage load.
        /// </summary>
        public CourtyardInternalRoom() : base(eRoomModel.CourtyardInternal)
        {
            CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomType = CreateRoomType.HomeCourtyard;
            InitCamera();
            InitData();
        }
        /// <summary>
        /// Instantiates the editor panel once and builds a draw panel per child of its 'Draw' node.
        /// Room i's first child is the floor panel and the rest are walls. The GLMeshRender is
        /// added to the main camera with these panels and starts disabled.
        /// </summary>
        private void InitCamera()
        {
            var drawPanels = new Dictionary<byte, List<DrawPanel>>();
            if (m_ObjEditor == null)
            {
                m_ObjEditor = CSingleton<LoadLocalBundle>.Singleton.LoadBundle<GameObject>("editorpanel.u", "EditorPanel");
                var obj = Object.Instantiate(m_ObjEditor, CameraOperationController.DanceRoot.transform, true) as GameObject;
                m_EditorTrans = obj.transform;
                m_EditorTrans.localPosition = Vector3.zero;
                CSingleton<LoadLocalBundle>.Singleton.UnLoad("editorpanel.u", false);
                var dTrans = m_EditorTrans.Find("Draw");
                m_ModelInfo = m_EditorTrans.Find("ModelInfo").GetComponent<ModelInfo>();
                m_ModelColor = m_EditorTrans.Find("ModelColor").GetComponent<ModelSetDownColor>();
                for (byte i = 0, max = (byte)(dTrans).transform.childCount; i < max; i++)
                {
                    var roomTrans = (dTrans).transform.GetChild(i);
                    if (!drawPanels.ContainsKey(i))
                    {
                        drawPanels.Add(i, new List<DrawPanel>());
                    }
                    // Each position child needs at least two children: the first becomes the
                    // panel's point and the second its end.
                    for (int j = 0, jMax = roomTrans.childCount; j < jMax; j++)
                    {
                        var posTrans = roomTrans.GetChild(j);
                        var drawPanel = new DrawPanel
                        {
                            _Point = posTrans.GetChild(0).transform,
                            _End = posTrans.GetChild(1).transform,
                            isWall = j > 0,
                            roomId = i
                        };
                        drawPanels[i].Add(drawPanel);
                    }
                }
            }
            if (m_GlMesh == null)
            {
                m_GlMesh = CameraOperationController.MainCamera.gameObject.AddComponent<GLMeshRender>();
                m_GlMesh.SetDrawInfos(drawPanels);
                m_GlMesh.InitInfo();
            }
            m_ModelInfo.SetGLMesh(m_GlMesh);
            m_ModelColor.SetGLMesh(m_GlMesh);
            m_GlMesh.enabled = false;
        }

        /// <summary>
        /// Allocates the caches and five per-room slots, then fills the counts. Each owned item
        /// adds to both totals, and every placed piece lowers the free count by one through
        /// AddFurniture(itemId, -1) and is cached by node through AddFurniture(roomId, furniture).
        /// Style items are not lowered. Example: 3 owned and 2 placed give total 3 and free 1.
        /// </summary>
        private void InitData()
        {
            m_ModelInfos = new List<ModelInfo>();
            m_SpecialModel = new Dictionary<FurnitureType, uint>();
            m_FurnitureTotalCount = new Dictionary<uint, int>();
            m_FurnitureCount = new Dictionary<uint, int>();
            m_DicFurnitures = new Dictionary<byte, Dictionary<ushort, DBHomeFurniture>>();
            m_DicRoomFurnitureIDList = new Dictionary<byte, Dictionary<byte, List<DBHomeFurniture>>>();
            m_ChairPath = new Dictionary<uint, ModelInfo>();
            m_InitFurniture = new Dictionary<byte, bool>();
            m_EmptyModels = new List<ModelInfo>();

            m_DefaultFloorId = GetDefault(FurnitureType.Floor);
            m_DefaultWallId = GetDefault(FurnitureType.Wallpaper);
            m_FloorImage = new List<ArtImageAssetHelp>();
            m_WallImage = new List<ArtImageAssetHelp>();
            m_TopImage = new List<ArtImageAssetHelp>();
            m_OldFloorItemId = new List<uint>();
            m_OldWallItemId = new List<uint>();

            m_FloorModel = new List<ModelAssetItem>();
            m_FloorMaterial = new List<MaterialAssetItem>();
            m_WallMaterial = new List<MaterialAssetItem>();
            m_FloorModelObj = new List<GameObject>();

            m_ShouldDestroyCopy = new Dictionary<uint, ShouldDestroyCopyInfo>();
            m_DestroyCopy = new Dictionary<string, GameObject>();

            // Five slots per list, one for each room id 0 to 4; indexing with a higher room id
            // throws.
            for (int i = 0; i < 5; i++)
            {
                m_FloorImage.Add(null);
                m_WallImage.Add(null);
                m_TopImage.Add(null);
                m_OldFloorItemId.Add(m_DefaultFloorId);
                m_OldWallItemId.Add(m_DefaultWallId);
                m_FloorModel.Add(null);
                m_FloorMaterial.Add(null);
                m_WallMaterial.Add(null);
                m_FloorModelObj.Add(null);
            }

            m_WallModel = new Dictionary<byte, List<ModelAssetItem>>();
            m_WallModelObj = new Dictionary<byte, List<GameObject>>();

            var itemDatas = CSingleton<ClientItem>.Singleton.GetFurniture();
            foreach (var itemData in itemDatas)
            {
                if (!m_FurnitureCount.ContainsKey(itemData.ItemID))
                {
                    m_FurnitureCount.Add(itemData.ItemID, (int)itemData.Count);
                }
                else
                {
                    m_FurnitureCount[itemData.ItemID] += (int)itemData.Count;
                }

                if (!m_FurnitureTotalCount.ContainsKey(itemData.ItemID))
                {
                    m_FurnitureTotalCount.Add(itemData.ItemID, (int)itemData.Count);
                }
                else
                {
                    m_FurnitureTotalCount[itemData.ItemID] += (int)itemData.Count;
                }
            }

            if (CSingleton<ClientCourtyard>.Singleton.CurHomeInfo != null)
            {
                foreach (var mapFurniture in CSingleton<ClientCourtyard>.Singleton.CurHomeInfo.m_mapFurniture)
                {
                    for (int i = 0, max = mapFurniture.Value.Count; i < max; i++)
                    {
                        AddFurniture(mapFurniture.Value[i].m_nFurnitureID, -1);
                        AddFurniture(mapFurniture.Key, mapFurniture.Value[i]); // 缓存节点的家具
                    }
                }
            }

            // RoomName also computes m_MaxRoomId when home info is present.
            RoomName();
        }

        private void AddFurniture(byte roomId, DBHomeFurniture furniture)
        {
            // Furniture of type 2 is not cached here. Other pieces are stored by node position,
            // where a repeated position replaces the earlier entry, and appended to the list for
            // map index position / 10000. For example, position 20105 goes to map index 2.
            if (Config_t_home_furniture.Singleton.GetFurnitureInfo(furniture.m_nFurnitureID).f_FurnitureType != 2)
            {
                if (!m_DicFurnitures.ContainsKey(roomId))
                {
                    m_DicFurnitures.Add(roomId, new Dictionary<ushort, DBHomeFurniture>());
                }
                if (!m_DicFurnitures[roomId].ContainsKey(furniture.m_nFurniturePos))
                {
                    m_DicFurnitures[roomId].Add(furniture.m_nFurniturePos, furniture);
                }
                else
                {
                    m_DicFurnitures[roomId][furniture.m_nFurniturePos] = furniture;
                }

                if (!m_DicRoomFurnitureIDList.ContainsKey(roomId))
                {
                    m_DicRoomFurnitureIDList.Add(roomId, new Dictionary<byte, List<DBHomeFurniture>>());
                }
                var keyValue = (byte)(furniture.m_nFurniturePos / 10000);
                if (!m_DicRoomFurnitureIDList[roomId].ContainsKey(keyValue))
                {
                    m_DicRoomFurnitureIDList[roomId].Add(keyValue, new List<DBHomeFurniture>());
                }
                m_DicRoomFurnitureIDList[roomId][keyValue].Add(furniture);
            }
        }

        public void RemoveFurniture(byte roomId, DBHomeFurniture furniture)
        {
            // Undoes AddFurniture for one entry and prunes dictionaries left empty, so a
            // ContainsKey hit elsewhere means the room still has furniture.
            if (m_DicFurnitures.ContainsKey(roomId))
            {
                if (m_DicFurnitures[roomId].ContainsKey(furniture.m_nFurniturePos))
                {
                    m_DicFurnitures[roomId].Remove(furniture.m_nFurniturePos);
                    if (m_DicFurnitures[roomId].Count == 0)
                    {
                        m_DicFurnitures.Remove(roomId);
                    }
                }
            }
            var keyValue = (byte)(furniture.m_nFurniturePos / 10000);

            if (m_DicRoomFurnitureIDList.ContainsKey(roomId))
            {
                if (m_DicRoomFurnitureIDList[roomId].ContainsKey(keyValue))
                {
                    m_DicRoomFurnitureIDList[roomId][keyValue].Remove(furniture);
                    if (m_DicRoomFurnitureIDList[roomId][keyValue].Count == 0)
                    {
                        m_DicRoomFurnitureIDList[roomId].Remove(keyValue);
                    }
                    if (m_DicRoomFurnitureIDList[roomId].Count == 0)
                    {
                        m_DicRoomFurnitureIDList.Remove(roomId);
                    }
                }
            }
        }

        public void SetIsDecoration(bool value)
        {
            // Entering decoration hides the other players, and leaving shows them again.
            m_IsDecoration = value;
            SetRoomOtherPlayerShow(!m_IsDecoration, m_IsDecoration);
            isHideOtherPlayers = m_IsDecoration;
        }

        /// <summary>
        /// Lets subclasses reach RoomBase.LoadCharacter without the spawn reset done by this
        /// class's override.
        /// </summary>
        protected void BaseLoadCharacter()
        {
            base.LoadCharacter();
        }

        protected override void LoadCharacterComplete()
        {
            base.LoadCharacterComplete();
            // A trigger listener on the local player reports the name of each room trigger it
            // enters; that name must parse as a byte room id.
            m_TriggerLisenter = GetRoomPlayer(CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID).player.gameObject.AddComponent<PlayerTriggerLisenter>();
            m_TriggerLisenter.CallTriggerEnter = (string strRoomId) =>
            {
                byte roomId = byte.Parse(strRoomId);
                // The outside trigger ends the visit only after the 5-second grace set in
                // LoadStageComplete has run out, and only once.
                if (roomId == (byte)CourtyardInternalRoomState.Outside)
                {
                    if (m_BeginLeave && m_LeftLeaveTime <= 0)
                    {
                        m_BeginLeave = false;
                        Messenger.Broadcast("str_LeaveCourtyardInternal");
                    }
                }
                else
                {
                    // Entering an unlocked room that differs from the last trigger makes it both
                    // current and selected, refreshes the room filter, and creates its furniture.
                    // The show refresh runs only when every piece reported loaded.
                    if (m_MaxRoomId >= roomId && m_OldEnterRoomId != roomId)
                    {
                        m_RoomId = roomId;
                        m_SelectRoomId = m_RoomId;
                        Messenger<string, byte>.Broadcast("str_RefreshFiltrateRoom", GetRoomName(), m_RoomId);
                        CreateAllFurniture(m_RoomId, false, (all) =>
                        {
                            if (all)
                            {
                                RefreshFurnitureShow(true, false, false, false);
                            }
                        });
                    }
                    // Updated for locked rooms too, so going back into the current room after
                    // touching a locked trigger runs the block above again.
                    m_OldEnterRoomId = roomId;
                }
            };
        }

        protected override void LoadStage()
        {
            // The scene id is stored before loading so the interaction config lookups use this
            // stage.
            StageAsset = new StageAssetItem(ModelAssetHelp.SubFolder_Courtyard, RoomParam.m_StageName);
            CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomSceneId = (int)RoomParam.m_StageID;
            StageAsset.Load(LoadStageComplete);
        }

        protected override void LoadStageComplete()
        {
            LightObject = AppInterface.RoomModule.GetRoomLight(RoomRoot, 0.8f);
            StageObject = Object.Instantiate(StageAsset.Prefab, Vector3.zero, Quaternion.identity) as GameObject;
            m_Scene = StageObject.GetComponent<CourtyardInternalScene>();
            // RefreshLockDoor needs m_Scene, so it must follow the GetComponent call above.
            RefreshLockDoor();
            StageObject.transform.parent = RoomRoot;
            StageObject.transform.localScale = Vector3.one;
            StageObject.transform.localPosition = Vector3.zero;

            // Starts the leave grace period checked by the outside trigger.
            m_LeftLeaveTime = 5.0f;
            m_BeginLeave = true;
            LoadStageCompleteEx();
            // Base completion waits for two asynchronous steps: models of seats in other rooms,
            // then the current room's furniture with all floor and wall finishes. If
            // CreateAllFurniture returns without calling back, base.LoadStageComplete is not
            // reached.
            CreateChairFur(() =>
            {
                CreateAllFurniture(m_RoomId, true, (all) =>
                {
                    RefreshFurnitureShow(true, false, false, false);
                    base.LoadStageComplete();
                });
            });
        }

        /// <summary>
        /// Hook for subclasses; it runs after the stage is placed and before any furniture loads.
        /// </summary>
        protected virtual void LoadStageCompleteEx()
        {
        }

        /// <summary>
        /// 预先创建其他房间中有玩家坐着的家具
        /// </summary>
        private void CreateChairFur(Action act)
        {
            // Collects furniture in other rooms that a player currently sits on (non-zero
            // chairIndex), matched by node position, and loads each one with colliders off. act
            // runs once, after the last load callback, or at once when there is nothing to load.
            var homeInfo = CSingleton<ClientCourtyard>.Singleton.CurHomeInfo;
            foreach (var player in GetAllRoomPlayers())
            {
                if (player.chairIndex != 0)
                {
                    int modelId = 0;
                    byte roomId = 0;
                    int nodeIndex = 0;
                    uint animationId = 0;
                    IntGetHomeInteractiveObject(player.chairIndex, ref modelId, ref roomId, ref nodeIndex, ref animationId);
                    if (roomId != m_SelectRoomId && homeInfo != null && homeInfo.m_mapFurniture.ContainsKey(roomId))
                    {
                        var chair = homeInfo.m_mapFurniture[roomId].Find(x => x.m_nFurniturePos == modelId);
                        if (chair != null && !m_ChairFur.Contains(chair))
                        {
                            m_ChairFur.Add(chair);
                        }
                    }
                }
            }

            // loadCount is captured by every callback; whichever callback decrements it to zero
            // runs act.
            int loadCount = m_ChairFur.Count;
            if (loadCount > 0)
            {
                for (int i = 0, max = m_ChairFur.Count; i < max; i++)
                {
                    var furniture = m_ChairFur[i];
                    CreateFurniture(furniture.m_nFurnitureID, 0, furniture.m_nFurnitureVec, furniture.m_nFurniturePos, furniture.m_nRoomID, (model) =>
                    {
                        furniture.m_ModelInfo = model;
                        model.EnableBoxCollider(false);
                        --loadCount;
                        if (loadCount == 0 && act != null)
                        {
                            act();
                        }
                    });
                }
                return;
            }

            if (loadCount == 0 && act != null)
            {
                act();
            }
        }

        public void RefreshLockDoor()
        {
            // Counts config rooms whose unlock level is at most the home level (0 without home
            // info) and opens that many doors. For example, unlock levels 1, 1, 3, 5, 7 at level 3
            // open 3 doors.
            byte level = CSingleton<ClientCourtyard>.Singleton.CurHomeInfo != null ? CSingleton<ClientCourtyard>.Singleton.CurHomeInfo.m_nLevel : (byte)0;
            var rooms = Config_t_home_room.Singleton.GetRooms();
            byte unlockedCount = 0;
            for (int i = 0, max = rooms.Count; i < max; i++)
            {
                if (level >= rooms[i].f_HomeLevelOfUnlock)
                {
                    unlockedCount++;
                }
            }
            m_Scene.UnlockMen(unlockedCount);
        }

        protected override void LoadOther()
        {
            // The counter is reset and the total set before the loads start, so each completion is
            // counted against the right total.
            effectLoadCount = 0;
            effectTotalCount = 3;
            SmallMaskAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_Scene_Spirit, "SpiritFX_Mask_Small");
            SmallMaskAsset.Load(LoadOtherComplete);
            BigMaskAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_Scene_Spirit, "SpiritFX_Mask_Big");
            BigMaskAsset.Load(LoadOtherComplete);
            ClickEffectAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_Scene, "Click_indicator");
            ClickEffectAsset.Load(LoadOtherComplete);
        }

        int effectTotalCount;
        int effectLoadCount;
        protected override void LoadOtherComplete()
        {
            // Only the third completion proceeds; the click indicator is then instantiated under
            // the room root and hidden.
            ++effectLoadCount;
            if (effectTotalCount != effectLoadCount) { return; }

            base.LoadOtherComplete();

            IndicatorObject = Object.Instantiate(ClickEffectAsset.Prefab) as GameObject;
            IndicatorObject.transform.parent = RoomRoot;
            IndicatorObject.transform.localScale = Vector3.one;
            IndicatorObject.SetActive(false);
        }

        protected override void LoadUI()
        {
            // The UI coroutine is started but not awaited, so LoadUIComplete, and with it
            // InitPreviewScene, runs before the panels finish showing.
            GameDefine.Mono.StartCoroutine(AsyncLoadUI());
            LoadUIComplete();
        }

        private IEnumerator AsyncLoadUI()
        {
            yield return UIManager.ShowUIAsync(UIFlag.ui_courtyard, UIFlag.ui_courtyard_Internal_main);
            yield return UIManager.ShowUIAsync(UIFlag.ui_joy_stick);
            var chatExtend = new ChatCtrlExtend
            {
                isOpenOptimize = true,
                isOpenHideBtn = true,
                setVoiceAndMailPos = true
            };
            yield return UIManager.ShowUIAsync(UIFlag.ui_world, UIFlag.ui_world_chat_ctrl, UIFlag.none, false, chatExtend);
            yield return UIManager.ShowUIAsync(UIFlag.ui_room_common);
        }

        protected override void LoadUIComplete()
        {
            base.LoadUIComplete();
            InitPreviewScene();
        }
        
        public override void SetPlayerReadyEffectState(RoleRoomState state, RoomPlayerData playerInfo)
        {
            var target = GetRoomPlayer(playerInfo.roleId);
            if (target != null)
                target.SetRoomStateEffect(state);
        }

        public override void Dispose()
        {
            // Tears down in order: the base room, the selected model, the furniture models, the GL
            // renderer and editor panel, and unused assets. It then releases per-room textures and
            // floor and wall models, empty-furniture models and seat clones, and finally tells
            // listeners the room camera mode is off. Fields are nulled, so no other member should
            // be called afterwards.
            base.Dispose();
            
            if (m_SelectModelInfo != null)
            {
                m_SelectModelInfo.Remove(true);
                m_SelectModelInfo = null;
            }
            m_SpecialModel = null;
            m_RoomName = null;

            DestroyModels();

            Object.Destroy(m_GlMesh);
            m_ObjEditor = null;

            YooAssetLoadAot.Single.UnloadAllAssets(PackageType.Raw);
            Resources.UnloadUnusedAssets();
            UnityEngine.Object.DestroyObject(m_EditorTrans.gameObject);
            for (int i = 0, max = m_FloorImage.Count; i < max; i++)
            {
                if (m_FloorImage[i] != null) { UnloadRes(m_FloorImage[i]); }
            }
            for (int i = 0, max = m_WallImage.Count; i < max; i++)
            {
                if (m_WallImage[i] != null) { UnloadRes(m_WallImage[i]); }
            }
            for (int i = 0, max = m_TopImage.Count; i < max; i++)
            {
                if (m_TopImage[i] != null) { UnloadRes(m_TopImage[i]); }
            }
            UnloadAllFloorModel();
            UnloadAllWallModel();
            m_FloorImage = null;
            m_WallImage = null;
            m_TopImage = null;
            m_FloorMaterial = null;
            m_WallMaterial = null;
            m_OldFloorItemId = null;
            m_OldWallItemId = null;
            m_TriggerLisenter = null;
            m_OldEnterRoomId = 0;
            m_Scene = null;
            m_InitFurniture = null;
            Config_t_home_furniture_suit.Singleton.ClearData();
            for (int i = 0, max = m_EmptyModels.Count; i < max; i++)
            {
                m_EmptyModels[i].UnLoad();
                UnityEngine.Object.DestroyObject(m_EmptyModels[i].gameObject);
            }
            m_EmptyModels = null;
            m_FurnitureTotalCount = null;
            m_FurnitureCount = null;
            m_DicRoomFurnitureIDList = null;
            m_DicFurnitures = null;

            m_ChairPath = null;
            DestroyAllEmptyGameobject();
            m_ChairFur.Clear();
            m_ShouldDestroyCopy = null;
            m_DestroyCopy = null;

            Messenger<bool, GameObject, float>.Broadcast("ChangeRoomCameraState", false, null, 0f);

        }

        #region 预览摄影棚
        /// <summary>
        /// Room id being previewed and its view info; curPreviewVec holds the thresholds that
        /// CheckWallShowByPreview compares against.
        /// </summary>
        byte curPreviewID;
        RoomPreviewInfo curPreviewRoomInfo;
        Vector3 curPreviewVec;
        public bool isPreviewing;
        /// <summary>
        /// Last side of each axis the camera was on, so walls are toggled only when the camera
        /// crosses a threshold.
        /// </summary>
        CourtyardCameraPreviewAxis xAxis;
        CourtyardCameraPreviewAxis zAxis;
        /// <summary>
        /// Walls whose colliders are turned off during preview and restored in ExitPreview.
        /// </summary>
        GameObject[] wallsObj = new GameObject[5];

        /// <summary>
        /// Invites are refused while previewing or decorating.
        /// </summary>
        public override bool CheckPlayerCanGetInviteForRoom()
        {
            if (isPreviewing || m_IsDecoration)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds preview data for five rooms. Each gets its floor object as centre, four default
        /// walls, a camera distance scaled by m_CourtyardOutViewRate, and a roomVector. The
        /// roomVector's x and z are the offsets beyond which a wall hides, and half of its y raises
        /// the centre. Room 1, for instance, gets 3.3 times the rate and (3.3, 3.3, 3.3). A second
        /// call throws on duplicate keys.
        /// </summary>
        private void InitPreviewScene()
        {
            for (byte i = 0; i < 5; i++)
            {
                var info = new RoomPreviewInfo();
                info.centerObj = GetScene().GetFloorObj(i);
                info.wallObjs = new GameObject[4];
                for (byte j = 0; j < 4; j++)
                {
                    info.wallObjs[j] = GetScene().GetDefaultWallObj(i, j);
                }
                viewRoomDic.Add(i, info);
            }
            //0
            viewRoomDic[0].distence = 7f * ClientCourtyard.m_CourtyardOutViewRate;
            viewRoomDic[0].roomVector = new Vector3(6, 7, 7);
            //1
            viewRoomDic[1].distence = 3.3f * ClientCourtyard.m_CourtyardOutViewRate;
            viewRoomDic[1].roomVector = new Vector3(3.3f, 3.3f, 3.3f);
            //2
            viewRoomDic[2].distence = 3.5f * ClientCourtyard.m_CourtyardOutViewRate;
            viewRoomDic[2].roomVector = new Vector3(2.3f, 3.5f, 3.4f);
            //3
            viewRoomDic[3].distence = 5f * ClientCourtyard.m_CourtyardOutViewRate;
            viewRoomDic[3].roomVector = new Vector3(4, 5, 3.5f);
            //4
            viewRoomDic[4].distence = 4.5f * ClientCourtyard.m_CourtyardOutViewRate;
            viewRoomDic[4].roomVector = new Vector3(3, 4.5f, 3.5f);
        }

        /// <summary>
        /// Filled once by InitPreviewScene for room ids 0 to 4.
        /// </summary>
        protected Dictionary<byte, RoomPreviewInfo> viewRoomDic = new Dictionary<byte, RoomPreviewInfo>();
        /// <summary>
        /// Freezes movement, hides other players, shows only the selected room, and aims the camera
        /// at its floor centre with the stored distance. It also disables colliders on its walls,
        /// tells the server the player is previewing, and refreshes furniture with editorCurRoom
        /// set so other rooms' pieces hide.
        /// </summary>
        public void EnterPreview()
        {
            IsCanMove = false;
            isHideOtherPlayers = true;
            SetRoomOtherPlayerShow(false, true);

            curPreviewID = GetSelectRoomId();
            GetScene().ShowRoom(curPreviewID, false);
            curPreviewRoomInfo = viewRoomDic[curPreviewID];
            curPreviewVec = curPreviewRoomInfo.roomVector;
       
            bool canCtrl = true;

            CameraOperationController.CanUseMinDistanceCtrl = canCtrl;   
            CameraOperationController.SetDefaltDis(1, curPreviewRoomInfo.distence);
            
            Messenger<bool, GameObject, float>.Broadcast("ChangeRoomCameraState", true, curPreviewRoomInfo.centerObj, 10f);


            // Wall indices 1 to 5 of the room are fetched; each must exist because GetComponent is
            // called without a check.
            for (byte i = 0; i < 5; i++)
            {
                wallsObj[i] = GetScene().GetWallObj(curPreviewID, (byte)(i + 1));
                wallsObj[i].GetComponent<MeshCollider>().enabled = false;
            }
            
            isPreviewing = true;
            CSingleton<ClientRoom>.Singleton.SendEnterCurActionStateForSingle(eActionRefuseState.CourtyardPreviewing);
            RefreshFurnitureShow(true, true, false, false);
        }

        /// <summary>
        /// Reverses EnterPreview. It restores movement, other players and all rooms, resets the
        /// camera distance to 16, relocks doors, re-enables wall colliders, leaves the action state
        /// and refreshes furniture in normal mode.
        /// </summary>
        public void ExitPreview()
        {
            isPreviewing = false;
            IsCanMove = true;
            isHideOtherPlayers = false;
            SetRoomOtherPlayerShow(true, false);
            GetScene().ShowRoomAll();

            CameraOperationController.CanUseMinDistanceCtrl = false;
            CameraOperationController.SetDefaltDis(1, 16);        
            Messenger<bool, GameObject, float>.Broadcast("ChangeRoomCameraState",
                false, null, 10f);
            RefreshLockDoor();
            for (int i = 0; i < wallsObj.Length; i++)
            {
                // The bool cast is Unity's object check, so destroyed walls are skipped.
                if ((bool)wallsObj[i])
                {
                    wallsObj[i].GetComponent<MeshCollider>().enabled = true;
                    wallsObj[i].SetActive(true);
                }
            }

            CSingleton<ClientRoom>.Singleton.SendExitCurActionStateForSingle();
            RefreshFurnitureShow(true, false, false, false);
        }

        private void CheckWallShowByPreview()
        {
            // Measures the camera offset from the room centre raised by half of roomVector.y.
            // Passing +x hides wall 1, -x wall 3, +z wall 0 and -z wall 2, each with its
            // furniture, and coming back inside both bounds restores the pair. Example: room 1
            // with x threshold 3.3 and a camera offset x of 4 is on the right side, so wall 1
            // hides.
            Vector3 dir = CurrentCamera.transform.position -
                          (curPreviewRoomInfo.centerObj.transform.position +
                           new Vector3(0, curPreviewVec.y / 2, 0));


            if (dir.x > curPreviewVec.x)
            {
                if (xAxis != CourtyardCameraPreviewAxis.right)
                {
                    GetScene().HideRayObj(curPreviewID, (byte)1, false);
                    ShowWallDec(curPreviewID, 1, false);
                    xAxis = CourtyardCameraPreviewAxis.right;
                }
            }
            else if (dir.x < -curPreviewVec.x)
            {
                if (xAxis != CourtyardCameraPreviewAxis.left)
                {
                    GetScene().HideRayObj(curPreviewID, (byte)3, false);
                    ShowWallDec(curPreviewID, 3, false);
                    xAxis = CourtyardCameraPreviewAxis.left;
                }
            }
            else
            {
                if (xAxis != CourtyardCameraPreviewAxis.center)
                {
                    GetScene().HideRayObj(curPreviewID, (byte)1, true);
                    GetScene().HideRayObj(curPreviewID, (byte)3, true);
                    ShowWallDec(curPreviewID, 1, true);
                    ShowWallDec(curPreviewID, 3, true);
                    xAxis = CourtyardCameraPreviewAxis.center;
                }
            }


            if (dir.z > curPreviewVec.z)
            {
                if (zAxis != CourtyardCameraPreviewAxis.right)
                {
                    GetScene().HideRayObj(curPreviewID, (byte)0, false);
                    ShowWallDec(curPreviewID, 0, false);
                    zAxis = CourtyardCameraPreviewAxis.right;
                }
            }
            else if (dir.z < -curPreviewVec.z)
            {
                if (zAxis != CourtyardCameraPreviewAxis.left)
                {
                    GetScene().HideRayObj(curPreviewID, (byte)2, false);
                    ShowWallDec(curPreviewID, (byte)2, false);
                    zAxis = CourtyardCameraPreviewAxis.left;
                }
            }
            else
            {
                if (zAxis != CourtyardCameraPreviewAxis.center)
                {
                    GetScene().HideRayObj(curPreviewID, (byte)0, true);
                    GetScene().HideRayObj(curPreviewID, (byte)2, true);
                    ShowWallDec(curPreviewID, (byte)0, true);
                    ShowWallDec(curPreviewID, (byte)2, true);
                    zAxis = CourtyardCameraPreviewAxis.center;
                }
            }

            // The ceiling is hidden again on every preview frame.
            GetScene().ShowTop(curPreviewID, false);
        }
        #endregion

        private void OnPlayerSceneChange()
        {
            // Reconciles remote players with CourtyardScenePlayer, where value 1 keeps a role in
            // this interior and 0 removes it. A known remote marked 0 is removed, and an unknown
            // role marked 1 (not the local one) is spawned at the exterior scene's configured
            // coordinates. Each change is broadcast as NotifyOtherPlayerChange.
            var coSceneInfo = CSingleton<ClientCourtyard>.Singleton.CourtyardScenePlayer;
            foreach (var item in coSceneInfo)
            {
                if (remotePlayers.ContainsKey(item.Key))
                {
                    if (item.Value == 0)
                    {
                        base.OnQuitPlayer(item.Key);
                        Messenger<uint, bool>.Broadcast("NotifyOtherPlayerChange", item.Key, false);
                    }
                }
                else
                {
                    if (item.Value == 1 && item.Key != CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID)
                    {
                        var playerdata = GetAllRoomPlayers().Find(x => x.roleId == item.Key);
                        Vector3 pos = Vector3.zero;
                        GameHelper.Parse3DPos(
                                Config_t_scene.Singleton.GetSceneByType(
                                    SceneType.CourtyardExternal).f_Coordinates,
                                ref pos);
                        playerdata.spwanPosition = pos;
                        base.OnEnterPlayer(playerdata);
                        Messenger<uint, bool>.Broadcast("NotifyOtherPlayerChange", item.Key, true);
                    }
                }
            }

            // Computed after the loop, so remotes missing from the map are removed too, while
            // those just added are in the map and stay.
            var list = remotePlayers.Where(x => !coSceneInfo.ContainsKey(x.Key)).ToList();
            for (int i = 0; i < list.Count; i++)
            {
                base.OnQuitPlayer(list[i].Key);
                Messenger<uint, bool>.Broadcast("NotifyOtherPlayerChange", list[i].Key, false);
            }
        }

        protected override List<RoomPlayerData> GetAllRoomPlayers()
        {
            // Filters the base list to roles marked 1 in CourtyardScenePlayer, plus the local
            // role, which is kept whatever the map says.
            var list = base.GetAllRoomPlayers();
            var coSceneInfo = CSingleton<ClientCourtyard>.Singleton.CourtyardScenePlayer;
            return list.FindAll(x => coSceneInfo.ContainsKey(x.roleId) && coSceneInfo[x.roleId] == 1 || x.roleId == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID);
        }

        protected override void RemotePlayerMove(uint roleId, Vector3 pos)
        {
            // Movement is applied only for roles marked 1; updates for others are dropped.
            var dir = CSingleton<ClientCourtyard>.Singleton.CourtyardScenePlayer;
            if (dir.ContainsKey(roleId) && dir[roleId] == 1)
            {
                base.RemotePlayerMove(roleId, pos);
            }
        }

        /// <summary>
        /// Unfiltered base movement, kept for subclasses.
        /// </summary>
        protected void RemotePlayerMove_Old(uint roleId, Vector3 pos)
        {
            base.RemotePlayerMove(roleId, pos);
        }

        protected override void OnEnterPlayer(RoomPlayerData playerInfo)
        {
            // Requests a fresh scene map for this home before the base entry runs.
            AppInterface.ClientHandle.SendGetCourtyardPlayerScene(
               CSingleton<ClientCourtyard>.Singleton.CurHomeID);
            base.OnEnterPlayer(playerInfo);
        }

        protected virtual void OnEnterPlayer_Old(RoomPlayerData playerInfo)
        {
            base.OnEnterPlayer(playerInfo);
        }

        protected override void OnQuitPlayer(uint roleId)
        {
            // The role is dropped from the scene map first, so the filtered player list no longer
            // includes it.
            var dir = CSingleton<ClientCourtyard>.Singleton.CourtyardScenePlayer;
            if (dir.ContainsKey(roleId))
            {
                dir.Remove(roleId);
            }
            base.OnQuitPlayer(roleId);
        }

        /// <summary>
        /// Spawn data is rewritten before the base loads the character.
        /// </summary>
        protected override void LoadCharacter()
        {
            ReSetSelfPos();
            base.LoadCharacter();
        }

        private void ReSetSelfPos()
        {
            // The local spawn comes from the interior scene's configured coordinates with a fixed
            // yaw of 160 degrees; other players keep their spawn data.
            var player = GetAllRoomPlayers().Find(x => x.roleId == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID);
            if (player != null)
            {
                Vector3 pos = Vector3.zero;
                Vector3 rot = Vector3.zero;
                GameHelper.Parse3DPos(Config_t_scene.Singleton.GetSceneByType(SceneType.CourtyardInternal).f_Coordinates, ref pos);
                player.spwanPosition = pos;
                player.spwanRotation = new Vector3(rot.x, 160, rot.z);
            }
        }

        /// <summary>
        /// 修正出生点的坐标
        /// </summary>
        protected override void BeginEnterRoom()
        {
            // The configured coordinates are room-local, so they are converted with
            // RoomRoot.TransformPoint before syncing.
            base.BeginEnterRoom();
            Vector3 pos = Vector3.zero;
            Vector3 rot = Vector3.zero;
            GameHelper.Parse3DPos(Config_t_scene.Singleton.GetSceneByType(SceneType.CourtyardInternal).f_Coordinates, ref pos);
            SelfPlayerSyncPosition(RoomRoot.TransformPoint(pos));
        }

        public Dictionary<uint, RoomPlayer> GetDicRemotePlayers
        {
            get { return remotePlayers; }
        }



        protected override void OnClickRay(Ray ray)
        {
            // Ray clicks are ignored while previewing or decorating.
            if (isPreviewing || m_IsDecoration)
            {
                return;
            }

            base.OnClickRay(ray);
        }

        public override void Update()
        {
            base.Update();
            // Counts down the leave grace and, during preview, re-evaluates every frame which
            // walls to hide.
            if (m_LeftLeaveTime > 0)
            {
                m_LeftLeaveTime -= Time.deltaTime;
            }

            if (isPreviewing)
            {
                CheckWallShowByPreview();
            }
        }
        public void InitFurniture(byte roomId)
        {
            // Marks a room's furniture as created; a second call does nothing.
            if (!m_InitFurniture.ContainsKey(roomId))
            {
                m_InitFurniture.Add(roomId, true);
            }
        }

        public bool CheckInitFurniture(byte roomId)
        {
            return m_InitFurniture.ContainsKey(roomId);
        }

        public void CreateAllFurniture(byte roomId, bool initFloorWall = false, Action<bool> loadFinishAll = null)
        {
            // Creates a room's furniture once. It returns without calling loadFinishAll when there
            // is no home info or the room was already initialised. It calls loadFinishAll with
            // false when the home has no list for the room, and with true once every listed piece
            // has a model. When initFloorWall is set, floor and wall finishes for all saved rooms
            // are applied first.
            var homeInfo = CSingleton<ClientCourtyard>.Singleton.CurHomeInfo;
            if (homeInfo == null) { return; }

            if (initFloorWall)
            {
                if (homeInfo.m_mapRoom != null)
                {
                    m_Scene.InitLoadData();
                    foreach (var pair in homeInfo.m_mapRoom)
                    {
                        // Resetting the remembered finish to the default makes
                        // CreateSpecialFurniture reload it whenever the saved finish differs from
                        // the default.
                        m_OldFloorItemId[pair.Key] = m_DefaultFloorId;
                        m_OldWallItemId[pair.Key] = m_DefaultWallId;
                        //在这里添加装修方法
                        CreateSpecialFurniture(m_Scene, FurnitureType.Floor, pair.Value.m_FloorId, pair.Key);
                        CreateSpecialFurniture(m_Scene, FurnitureType.Wallpaper, pair.Value.m_WallId, pair.Key);
                    }
                }
            }

            // The room is marked before loading starts, so a second call for it during loading
            // also returns.
            if (CheckInitFurniture(roomId)) { return; }
            InitFurniture(roomId);

            var furnitures = Config_t_home_furniture.Singleton.EmptyFurniture(roomId);
            for (int i = 0, max = furnitures.Count; i < max; i++)
            {
                // The config position string is comma-separated; its second field is the node id,
                // and node id / 10000 is the map index.
                string[] position = Config_t_home_furniture.Singleton.GetFurnitureInfo(furnitures[i]).f_FurniturePosition.Split(',');
                if (position.Length > 1)
                {
                    ushort nodeId = ushort.Parse(position[1]);
                    byte mapIndex = (byte)(nodeId / 10000);
                    // Config-defined empty pieces are not counted toward loadFinishAll.
                    CreateFurniture(furnitures[i], mapIndex, (byte)0, nodeId, roomId, (modelinfo) =>
                    {
                        m_EmptyModels.Add(modelinfo);
                    });
                }
            }
            if (homeInfo.m_mapFurniture != null && homeInfo.m_mapFurniture.ContainsKey(roomId))
            {
                // total counts pieces still to load. Already loaded ones decrement it at once, and
                // RefreshLoadAll fires when it reaches zero.
                int total = homeInfo.m_mapFurniture[roomId].Count;
                if (total > 0)
                {
                    foreach (DBHomeFurniture home in homeInfo.m_mapFurniture[roomId])
                    {
                        if (home.m_ModelInfo == null)
                        {
                            byte mapIndex = (byte)(home.m_nFurniturePos / 10000);
                            // Fixed-position pieces are created through CreatePosFurniture; the
                            // others go on their map index with the saved rotation.
                            if (mapIndex == (byte)FurnitureMap.Pos)//固定位置模型
                            {
                                CreatePosFurniture(home.m_nFurnitureID, mapIndex, home.m_nFurniturePos, roomId, (model) =>
                                {
                                    home.m_ModelInfo = model;
                                    --total;
                                    RefreshLoadAll(total, loadFinishAll);
                                });
                            }
                            else
                            {
                                CreateFurniture(home.m_nFurnitureID, mapIndex, home.m_nFurnitureVec, home.m_nFurniturePos, roomId, (model) =>
                                {
                                    home.m_ModelInfo = model;
                                    --total;
                                    RefreshLoadAll(total, loadFinishAll);
                                });
                            }
                        }
                        else
                        {
                            --total;
                            RefreshLoadAll(total, loadFinishAll);
                        }
                    }
                }
                else
                {
                    // An empty list reports true straight away through RefreshLoadAll(0).
                    RefreshLoadAll(total, loadFinishAll);
                }
            }
            else
            {
                if (loadFinishAll != null)
                {
                    loadFinishAll(false);
                }
            }
        }

        public void RefreshChangeStyle(byte roomId, List<DBBuildType> list)
        {
            // The owner changed finishes: a tip names the room, and each floor or wall entry is
            // reapplied.
            UIMessageMgr.ShowMessageTips(string.Format(Localization.Get("园主变更{0}的装修内容"), RoomName()[roomId]));
            for (int i = 0, max = list.Count; i < max; i++)
            {
                CreateSpecialFurniture(m_Scene, (FurnitureType)list[i].m_nBuildType, list[i].m_nBuildId, roomId);
            }
        }

        public void RefreshChangeFurniture(byte roomId, List<DBHomeFurniture> removeList, List<DBHomeFurniture> addList)
        {
            // A room not yet initialised only gets its data updated, while an initialised one also
            // updates models. In the selected room, a seated local player has the removal recorded
            // so it waits for stand-up, and a stand-up request is sent.
            UIMessageMgr.ShowMessageTips(string.Format(Localization.Get("园主变更{0}的装修内容"), RoomName()[roomId]));
            if (!CheckInitFurniture(roomId))
            {
                RefreshUnInitFurniture(roomId, removeList, addList);
            }
            else
            {
                RefreshInitFurniture(roomId, removeList, addList);

                //在修改物品的时候自动站起
                if (roomId == m_SelectRoomId)
                { //  如果当前修改家具属于当前房间时
                    int modelId = 0;
                    byte roomIndex = 0;
                    int nodeIndex = 0;
                    uint animationId = 0;
                    IntGetHomeInteractiveObject(LocalPlayer.SitDownChairID, ref modelId, ref roomIndex, ref nodeIndex, ref animationId);

                    if (LocalPlayer.IsSitDownIng)
                    { // 状态切换，如果在坐下变为站立
                        var info = removeList.Find(model => nodeIndex == model.m_nFurnitureID);

                        #region 实时记录每个房间被移除的家具
                        // Entries recorded here are destroyed by RefreshStandUpRemoveFurn when the
                        // stand-up event arrives.
                        if (!m_StandUpRemoveFurn.ContainsKey(roomId))
                        {
                            m_StandUpRemoveFurn.Add(roomId, new List<DBHomeFurniture>());
                        }
                        if (!m_StandUpRemoveFurn[roomId].Contains(info))
                        {
                            m_StandUpRemoveFurn[roomId].Add(info);
                        }
                        #endregion

                        LocalPlayer.SendMsgStandUp();
                    }
                }
            }
        }

        private void RefreshUnInitFurniture(byte roomId, List<DBHomeFurniture> removeList, List<DBHomeFurniture> addList)
        {
            var homeInfo = CSingleton<ClientCourtyard>.Singleton.CurHomeInfo;
            for (int i = 0, max = removeList.Count; i < max; i++)
            {
                // Removal matches by node position; a matched model is destroyed and the entry is
                // dropped from the home info and caches.
                var info = homeInfo.m_mapFurniture[roomId].Find(s => s.m_nFurniturePos == removeList[i].m_nFurniturePos);
                if (info != null)
                {
                    if (info.m_ModelInfo != null)
                    {
                        DestroyModel(info.m_ModelInfo);
                    }

                    homeInfo.m_mapFurniture[roomId].Remove(info);
                }
                RemoveFurniture(roomId, info);
            }

            // Additions go into the home info and caches only; their models are created when the
            // room is initialised.
            for (int i = 0, max = addList.Count; i < max; i++)
            {
                var info = addList[i];
                if (!homeInfo.m_mapFurniture.ContainsKey(roomId))
                {
                    homeInfo.m_mapFurniture.Add(roomId, new List<DBHomeFurniture>());
                }
                homeInfo.m_mapFurniture[roomId].Add(info);
                AddFurniture(roomId, info);
            }
        }

        private void RefreshInitFurniture(byte roomId, List<DBHomeFurniture> removeList, List<DBHomeFurniture> addList)
        {
            var homeInfo = CSingleton<ClientCourtyard>.Singleton.CurHomeInfo;
            for (int i = 0, max = removeList.Count; i < max; i++)
            {
                // Before a removed chair's model goes, RemoveChairModel keeps an invisible clone
                // of its AvatarRoot so seated players keep their anchors.
                var info = homeInfo.m_mapFurniture[roomId].Find(s => s.m_nFurniturePos == removeList[i].m_nFurniturePos);
                if (info != null)
                {
                    RemoveChairModel(info.m_ModelInfo);
                }

                // Pieces recorded in m_StandUpRemoveFurn for this room keep their model until
                // stand-up; all others are destroyed now.
                if (m_StandUpRemoveFurn.ContainsKey(roomId))
                {
                    if (!m_StandUpRemoveFurn[roomId].Contains(removeList[i]))
                    {
                        //如果是当前房间家具可以立即删除，否则需要登录时站立删除
                        RemoveFurniture(roomId, homeInfo, info);
                    }
                }
                else
                {
                    RemoveFurniture(roomId, homeInfo, info);
                }
                RemoveFurniture(roomId, info);
            }

            for (int i = 0, max = addList.Count; i < max; i++)
            {
                var info = addList[i];
                if (!homeInfo.m_mapFurniture.ContainsKey(roomId))
                {
                    homeInfo.m_mapFurniture.Add(roomId, new List<DBHomeFurniture>());
                }
                homeInfo.m_mapFurniture[roomId].Add(info);
                AddFurniture(roomId, info);

                // New pieces get models immediately, with colliders off.
                ItemCreate(info.m_nFurnitureID, info.m_nRoomID, info.m_nFurniturePos, info.m_nFurnitureVec, (model) =>
                {
                    info.m_ModelInfo = model;
                    model.EnableBoxCollider(false);
                });
            }
        }

        /// <summary>
        /// Destroys the model and drops the entry from the home list; the caches are updated by the
        /// two-argument overload.
        /// </summary>
        private void RemoveFurniture(byte roomId, HomeInfo homeInfo, DBHomeFurniture furniture)
        {
            if (furniture != null)
            {
                DestroyModel(furniture.m_ModelInfo);
                homeInfo.m_mapFurniture[roomId].Remove(furniture);
            }
        }

        /// <summary>
        ///实时记录每个房间被移除的家具
        /// </summary>
        private Dictionary<byte, List<DBHomeFurniture>> m_StandUpRemoveFurn = new Dictionary<byte, List<DBHomeFurniture>>();
        private void RefreshStandUpRemoveFurn()
        {
            // Destroys each recorded piece still present in the home list, matched by node
            // position; null records are skipped.
            var homeInfo = CSingleton<ClientCourtyard>.Singleton.CurHomeInfo;
            foreach (var item in m_StandUpRemoveFurn)
            {
                var roomId = item.Key;
                var furnitures = item.Value;
                for (int i = 0, max = furnitures.Count; i < max; i++)
                {
                    DBHomeFurniture info = null;

                    if (furnitures[i] != null)
                    {
                        info = homeInfo.m_mapFurniture[roomId].Find(s => s.m_nFurniturePos == furnitures[i].m_nFurniturePos);
                        RemoveFurniture(roomId, homeInfo, info);
                    }
                }
            }
        }

        private void RefreshLoadAll(int count, Action<bool> loadFinishAll)
        {
            // Fires only at exactly zero, so the callback runs once per countdown.
            if (count == 0 && loadFinishAll != null)
            {
                loadFinishAll(true);
            }
        }

        private void ItemCreate(uint itemCode, byte roomId, int nodeId, byte rot, Action<ModelInfo> call)
        {
            // Chooses the placement by item type. Wall items go on map index position / 10000,
            // fixed-position items go through CreatePosFurniture with no node, and everything else
            // goes on floor map 0.
            var itemInfo = Config_t_home_furniture.Singleton.GetFurnitureInfo(itemCode);
            if (IsWall(itemInfo.f_ItemID))
            {
                var mapIndex = (byte)(nodeId / 10000);
                CreateFurniture(itemCode, mapIndex, rot, nodeId, roomId, call);
            }
            else if (itemInfo.f_FurnitureType == (int)FurnitureType.Pos)
            {
                CreatePosFurniture(itemCode, (byte)FurnitureMap.Pos, -1, roomId, call);
            }
            else
            {
                CreateFurniture(itemCode, 0, rot, nodeId, roomId, call);
            }
        }

        public void RefreshFurnitureShow(bool isInit, bool editorCurRoom = false, bool editorPos = false, bool isSelect = false)
        {
            // Sets visibility and colliders from four flags. Pending models that are not fixed and
            // not selected get colliders only when editing the current room without a selection.
            // isSelect switches to the all-colliders call.
            for (int i = 0, max = m_ModelInfos.Count; i < max; i++)
            {
                if (m_ModelInfos[i] != null && !m_ModelInfos[i].m_IsFixedPos && m_ModelInfos[i] != m_SelectModelInfo)
                {
                    if (isSelect)
                    {
                        m_ModelInfos[i].EnableAllBoxColl(editorCurRoom && !isSelect);
                    }
                    else
                    {
                        m_ModelInfos[i].EnableBoxCollider(editorCurRoom && !isSelect);
                    }
                }
            }
            var homeInfo = CSingleton<ClientCourtyard>.Singleton.CurHomeInfo;
            if (homeInfo != null)
            {
                if (homeInfo.m_mapFurniture != null)
                {
                    foreach (var item in homeInfo.m_mapFurniture)
                    {
                        if (CheckInitFurniture(item.Key))
                        {
                            // In the selected room, fixed-position pieces are visible at init or
                            // when editing positions, and clickable only when editing positions
                            // without a selection. Other pieces are clickable only with all flags
                            // false. Example: the load call (true, false, false, false) shows
                            // fixed pieces and turns all colliders off.
                            if (m_SelectRoomId == item.Key)
                            {
                                for (int j = 0, max = item.Value.Count; j < max; j++)
                                {
                                    var info = item.Value[j].m_ModelInfo;
                                    if (info != null)
                                    {
                                        //固定位置的初始化是显示，当前是操作房间的物件可点击
                                        if (info.m_IsFixedPos)
                                        {
                                            info.gameObject.SetActive(isInit || editorPos);
                                            info.EnableAllBoxColl(editorPos && !isSelect);
                                        }
                                        else if (info != m_SelectModelInfo)
                                        {
                                            if (info.m_IsChair)
                                            {
                                                if (isSelect)
                                                {
                                                    info.EnableAllBoxColl(!isInit && !isSelect && !editorPos);
                                                }
                                                else
                                                {
                                                    info.EnableBoxCollider(!isInit && !isSelect && !editorPos);
                                                }
                                            }
                                            else
                                            {
                                                info.EnableAllBoxColl(!isInit && !isSelect && !editorPos);
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Other initialised rooms hide while editing the current room or
                                // selecting, and their chairs follow the same collider rule as
                                // above.
                                for (int j = 0, max = item.Value.Count; j < max; j++)
                                {
                                    var info = item.Value[j].m_ModelInfo;
                                    if (info != null)
                                    {
                                        info.gameObject.SetActive(!editorCurRoom && !isSelect);
                                        if (info.m_IsChair)
                                        {
                                            info.EnableBoxCollider(!isInit && !isSelect && !editorPos);
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Seat furniture outside the selected room follows the same visibility as
                    // other rooms' pieces.
                    for (int i = 0, iMax = m_ChairFur.Count; i < iMax; i++)
                    {
                        if (m_ChairFur[i].m_ModelInfo != null &&
                            m_ChairFur[i].m_nRoomID!=m_SelectRoomId)
                        {
                            m_ChairFur[i].m_ModelInfo.gameObject.SetActive(!editorCurRoom && !isSelect);
                        }
                    }
                }
            }
        }

        public ModelInfo CreatePosFurniture(uint itemCode, byte mapIndex, int nodeid, byte roomId, Action<ModelInfo> callbak = null)
        {
            // Clones the template under the stage and initialises it with rotation 0, mapping node
            // -1 to 65535. The ModelInfo is returned at once, and callbak receives it when
            // InitData reports completion.
            var obj = Object.Instantiate(m_ModelInfo.gameObject, StageObject.transform);
            var modelInfo = obj.transform.GetComponent<ModelInfo>();
            modelInfo.InitData(itemCode, nodeid == -1 ? (ushort)65535 : (ushort)nodeid, roomId, mapIndex, 0, (model) =>
            {
                if (callbak != null)
                {
                    callbak(model);
                }
            });
            return modelInfo;
        }

        public ModelInfo CreateFurniture(uint itemCode, byte mapIndex, byte rotate, int nodeid, byte roomId, Action<ModelInfo> callbak = null)
        {
            // Like CreatePosFurniture but with rotation. Placement is applied right after
            // InitData: SetRotate when there is no node, UpdatePos on the node otherwise.
            var obj = Object.Instantiate(m_ModelInfo.gameObject, StageObject.transform);
            var modelInfo = obj.transform.GetComponent<ModelInfo>();
            modelInfo.InitData(itemCode, nodeid == -1 ? (ushort)65535 : (ushort)nodeid, roomId, mapIndex, rotate, (model) =>
            {
                if (modelInfo.m_IsAnimChair)
                {
                    // Animated chairs are registered by AnimId so GetChairPath can find them. A
                    // duplicate AnimId replaces the earlier entry.
                    m_ChairPath[modelInfo.AnimId] = modelInfo;
                }
                if (callbak != null)
                {
                    callbak(model);
                }
            });
            if (nodeid == -1)
            {
                modelInfo.SetRotate(rotate, true);
            }
            else
            {
                modelInfo.UpdatePos(rotate, nodeid, true, false);
            }
            return modelInfo;
        }


        public void CreateSpecialFurniture(CourtyardInternalScene scene, FurnitureType type, uint itemId, byte roomId, Action<ModelInfo> act = null)
        {
            // Floor: item 0 means the default floor. Nothing reloads when the room already shows
            // that item; the UI is told to refresh instead.
            if (type == FurnitureType.Floor)
            {
                uint newItemId = itemId == 0 ? m_DefaultFloorId : itemId;
                if (m_OldFloorItemId[roomId] != newItemId)
                {
                    var item = Config_t_home_furniture.Singleton.GetFurnitureInfo(newItemId);
                    string res = item.f_Resource;
                    string modelRes = item.f_ModelResource;
                    // The room's previous texture and floor model are released before the new one
                    // loads.
                    if (m_FloorImage[roomId] != null)
                    {
                        UnloadRes(m_FloorImage[roomId]);
                    }
                    UnloadFloorModel(roomId);

                    // A model resource means a floor mesh. The material loads first, then the
                    // model named by modelRes with the room id appended (room 2 appends '2'),
                    // which gets a BoxCollider, the floor layer and the material.
                    if (!string.IsNullOrEmpty(modelRes))
                    {
                        m_FloorMaterial[roomId] = new MaterialAssetItem(ModelAssetHelp.SubFolder_Material, res);
                        m_FloorMaterial[roomId].Load(() =>
                        {
                            StringBuilder builder = new StringBuilder(modelRes);
                            builder.Append(roomId);
                            string modelName = builder.ToString();

                            m_FloorModel[roomId] = new ModelAssetItem(ModelAssetHelp.SubFolder_Furniture, modelName);
                            m_FloorModel[roomId].Load(() =>
                            {
                                GameObject modelObj = Object.Instantiate(m_FloorModel[roomId].Prefab) as GameObject;
                                if (modelObj.GetComponent<BoxCollider>() == null) { modelObj.AddComponent<BoxCollider>(); }
                                modelObj.layer = (int)CameraLayer.Floor;
                                m_FloorModelObj[roomId] = modelObj;

                                //创建独立材质并设置贴图
                                scene.SetFloorModel(roomId, modelObj.GetComponent<MeshRenderer>(), m_FloorMaterial[roomId].material);

                                if (act != null) { act(null); }
                            });
                        });
                    }
                    else
                    {
                        // Texture-only floor: the scene's floor model is cleared and texture slot
                        // 0 of the room is set.
                        scene.SetFloorModel(roomId, null, null);
                        m_FloorImage[roomId] = new ArtImageAssetHelp("courtyard/furniture", res, true, false);
                        m_FloorImage[roomId].Load(() =>
                        {
                            scene.SetMaterialTexture(roomId, 0, m_FloorImage[roomId].TexObject);
                            if (act != null) { act(null); }
                        });
                    }
                    m_OldFloorItemId[roomId] = itemId;
                }
                else
                {
                    Messenger<bool>.Broadcast("str_OnRefreshFurnitureItems", false);
                }

            }
            else if (type == FurnitureType.Wallpaper)
            {
                // Wallpaper: f_Resource may hold two names separated by '|', the first for the
                // walls and the second for the ceiling.
                uint newItemId = itemId == 0 ? m_DefaultWallId : itemId;
                var item = Config_t_home_furniture.Singleton.GetFurnitureInfo(newItemId);
                string res = item.f_Resource;
                string modelRes = item.f_ModelResource;
                if (m_OldWallItemId[roomId] != newItemId)
                {
                    var texs = res.Split('|');
                    if (m_WallImage[roomId] != null)
                    {
                        UnloadRes(m_WallImage[roomId]);
                    }
                    UnLoadWallModel(roomId);

                    if (!string.IsNullOrEmpty(modelRes))
                    {
                        m_WallMaterial[roomId] = new MaterialAssetItem(ModelAssetHelp.SubFolder_Material, texs[0]);
                        m_WallMaterial[roomId].Load(() =>
                        {
                            Material mat = m_WallMaterial[roomId].material;
                            // Four wall models per room, named modelRes + roomId + '_' + (i+1);
                            // for example, room 2 with i 0 gives the suffix '2_1'. Each asset is
                            // registered before loading so UnLoadWallModel can release it.
                            for (byte i = 0; i <= 3; i++)
                            {
                                StringBuilder builder = new StringBuilder(modelRes);
                                builder.Append(roomId);
                                builder.Append("_");
                                builder.Append(i + 1);

                                ModelAssetItem modelAsset = new ModelAssetItem(ModelAssetHelp.SubFolder_Furniture, builder.ToString());
                                SetWallModel(roomId, i, modelAsset);

                                modelAsset.Load(() =>
                                {
                                    GameObject obj = Object.Instantiate(modelAsset.Prefab) as GameObject;
                                    obj.name = builder.ToString();
                                    if (obj.GetComponent<MeshCollider>() == null) { obj.AddComponent<MeshCollider>(); }
                                    // The wall slot is read back from the last character of the
                                    // prefab name minus one, so '_3' gives slot 2.
                                    byte key = (byte)(byte.Parse(modelAsset.Prefab.name.Substring(modelAsset.Prefab.name.Length - 1)) - 1);
                                    AddWallModel(roomId, key, obj);
                                    //创建独立材质并设置贴图
                                    scene.SetWallModel(roomId, key, obj.GetComponent<MeshRenderer>(), mat);
                                });
                            }
                            // act runs once the material is loaded, while the four wall models may
                            // still be loading.
                            if (act != null) { act(null); }
                        });
                    }
                    else
                    {
                        m_WallImage[roomId] = new ArtImageAssetHelp("courtyard/furniture", texs[0], true, false);
                        m_WallImage[roomId].Load(() =>
                        {
                            // Texture-only walls clear any wall models and set texture slots 1 to
                            // 4.
                            for (byte i = 0; i < 4; i++)
                            {
                                scene.SetWallModel(roomId, i, null, null);
                            }

                            for (int i = 1; i < 5; i++)
                            {
                                scene.SetMaterialTexture(roomId, i, m_WallImage[roomId].TexObject);
                            }

                            if (act != null) { act(null); }
                        });
                    }
                    m_OldWallItemId[roomId] = itemId;
                    // Texture slot 5 takes the ceiling texture when a second name is present.
                    if (texs.Length > 1)
                    {
                        if (m_TopImage[roomId] != null)
                        {
                            UnloadRes(m_TopImage[roomId]);
                        }
                        m_TopImage[roomId] = new ArtImageAssetHelp("courtyard/furniture", texs[1], true, false);
                        m_TopImage[roomId].Load(() => { scene.SetMaterialTexture(roomId, 5, m_TopImage[roomId].TexObject); });
                    }
                }
                else
                {
                    Messenger<bool>.Broadcast("str_OnRefreshFurnitureItems", false);

                }
            }
        }
        public bool CheckPosFurniture(uint itemId, byte roomId, Action<ModelInfo> act)
        {
            // Handles fixed-position items only and returns false for any other type. A fixed item
            // is compared with pending and saved pieces at the same slot. If the same item is
            // already loaded, the UI is only refreshed. Otherwise the models at the slot are
            // destroyed and the new item is created and handed to act.
            var itemInfo = Config_t_home_furniture.Singleton.GetFurnitureInfo(itemId);
            if (itemInfo.f_FurnitureType == (byte)FurnitureType.Pos)
            {
                var homeInfo = CSingleton<ClientCourtyard>.Singleton.CurHomeInfo;
                if (homeInfo != null)
                {
                    if (homeInfo.m_mapFurniture != null)
                    {
                        if (homeInfo.m_mapFurniture.ContainsKey(m_SelectRoomId))
                        {
                            // Entries at position 50000 or above are the room's fixed-position
                            // pieces.
                            var furnitures = homeInfo.m_mapFurniture[m_SelectRoomId].FindAll(x => x.m_nFurniturePos >= 50000);
                            byte pos = GetPos(itemId);
                            var fixPosModels = m_ModelInfos.FindAll(s => (s.m_IsFixedPos && s.m_FixedPos == pos));
                            //加载新模型
                            int max = fixPosModels.Count;
                            if (max > 0)
                            {
                                for (int i = 0; i < max; i++)
                                {
                                    var furn = furnitures.Find(s => s.m_nFurnitureID == fixPosModels[i].m_ItemCode);
                                    //相同物体不进行操作
                                    if (furn != null && furn.m_nFurnitureID == itemId)
                                    {
                                        if (furn.m_ModelInfo != null)
                                        {
                                            Messenger<bool>.Broadcast("str_OnRefreshFurnitureItems", false);
                                        }
                                        else
                                        {
                                            m_ModelInfos[m_ModelInfos.IndexOf(fixPosModels[i])] = CreatePosFurniture(itemId, (byte)FurnitureMap.Pos, -1, roomId, (modelinfo) =>
                                            {
                                                furn.m_ModelInfo = modelinfo;
                                                act(modelinfo);
                                            });
                                        }
                                    }
                                    else
                                    {
                                        //移除存储的
                                        if (fixPosModels[i] != null)
                                        {
                                            DestroyModel(fixPosModels[i]);
                                            ModelInfosRemove(fixPosModels[i]);
                                        }

                                        if (max == 1)
                                        {
                                            CreatePosFurniture(itemId, (byte)FurnitureMap.Pos, -1, roomId, act);
                                        }
                                    }

                                }
                            }
                            //没有原始相同模型
                            else
                            {
                                max = furnitures.Count;
                                if (max > 0)
                                {
                                    var furn = furnitures.Find(a => GetPos(a.m_nFurnitureID) == pos);
                                    if (furn != null)
                                    {
                                        if (furn.m_nFurnitureID == itemId)
                                        {
                                            Messenger<bool>.Broadcast("str_OnRefreshFurnitureItems", false);
                                            return true;
                                        }
                                        else
                                        {
                                            DestroyModel(furn.m_ModelInfo);
                                            // The replaced saved model is recorded among the
                                            // pending edits before the new item is created.
                                            ModelInfosAdd(furn.m_ModelInfo);
                                            CreatePosFurniture(itemId, (byte)FurnitureMap.Pos, -1, roomId, act);
                                        }
                                    }
                                    else
                                    {
                                        CreatePosFurniture(itemId, (byte)FurnitureMap.Pos, -1, roomId, act);
                                    }
                                }
                                else
                                {
                                    CreatePosFurniture(itemId, (byte)FurnitureMap.Pos, -1, roomId, act);
                                }
                            }
                        }
                        else
                        {
                            CreatePosFurniture(itemId, (byte)FurnitureMap.Pos, -1, roomId, act);
                        }
                    }
                }
                return true;
            }
            return false;
        }

        public bool CheckSameFurniture(byte roomId, uint itemId)
        {
            // Tells whether itemId is already applied in the room. For floor or wallpaper, it is
            // true if the item matches a pending choice of either kind or the room's saved floor
            // or wall. For fixed-position items, it is true if a pending created model or a saved,
            // not-removed fixed model has that item code. Other types and missing home info give
            // false.
            var homeInfo = CSingleton<ClientCourtyard>.Singleton.CurHomeInfo;
            if (homeInfo != null)
            {
                var furnitureType = (FurnitureType)Config_t_home_furniture.Singleton.GetFurnitureInfo(itemId).f_FurnitureType;
                if (furnitureType == FurnitureType.Floor || furnitureType == FurnitureType.Wallpaper)
                {
                    DBHomeRoom room = null;
                    if (homeInfo.m_mapRoom != null)
                    {
                        if (homeInfo.m_mapRoom.ContainsKey(roomId))
                        {
                            room = homeInfo.m_mapRoom[roomId];
                        }
                    }


                    bool hasFloor = m_SpecialModel.ContainsKey(FurnitureType.Floor);
                    bool hasWallpaper = m_SpecialModel.ContainsKey(FurnitureType.Wallpaper);
                    if (hasFloor && m_SpecialModel[FurnitureType.Floor] == itemId)
                    { return true; }
                    else if (hasWallpaper && m_SpecialModel[FurnitureType.Wallpaper] == itemId)
                    { return true; }

                    if (room != null && (room.m_FloorId == itemId || room.m_WallId == itemId))
                    {
                        return true;
                    }

                    return false;
                }
                else if (furnitureType == FurnitureType.Pos)
                {
                    for (int i = 0, max = m_ModelInfos.Count; i < max; i++)
                    {
                        if (m_ModelInfos[i] != null && m_ModelInfos[i].modelState == ModelState.Create && m_ModelInfos[i].m_ItemCode == itemId)
                        {
                            return true;
                        }
                    }

                    if (homeInfo.m_mapFurniture.ContainsKey(roomId))
                    {
                        var data = homeInfo.m_mapFurniture[roomId].FindAll(s => s.m_ModelInfo != null && s.m_ModelInfo.m_IsFixedPos);
                        for (int i = 0, max = data.Count; i < max; i++)
                        {
                            var modelInfo = data[i].m_ModelInfo;
                            if (modelInfo.modelState != ModelState.Remove && modelInfo.m_ItemCode == itemId)
                            {
                                return true;
                            }
                        }
                    }

                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// 还原模型并赋值位置
        /// </summary>
        /// <param name="model"></param>
        public void RevertPosFurniture(ModelInfo model, uint itemId, Action<ModelInfo> act)
        {
            // The slot is the second config field, and the saved piece for it has position 50000 +
            // slot (slot 3 gives 50003); it is recreated in the selected room. Afterwards all
            // pending edits are cleared, not just this model.
            byte pos = byte.Parse(Config_t_home_furniture.Singleton.GetFurnitureInfo(itemId).f_FurniturePosition.Split(',')[1]);
            ModelInfosRemove(model);
            if (CSingleton<ClientCourtyard>.Singleton.CurHomeInfo != null)
            {
                if (CSingleton<ClientCourtyard>.Singleton.CurHomeInfo.m_mapFurniture != null)
                {
                    if (CSingleton<ClientCourtyard>.Singleton.CurHomeInfo.m_mapFurniture.ContainsKey(m_SelectRoomId))
                    {
                        DBHomeFurniture furniture = null;
                        var furnitures = CSingleton<ClientCourtyard>.Singleton.CurHomeInfo.m_mapFurniture[m_SelectRoomId];
                        for (int i = 0, max = furnitures.Count; i < max; i++)
                        {
                            if (furnitures[i].m_nFurniturePos >= 50000 && furnitures[i].m_nFurniturePos - 50000 == pos)
                            {
                                furniture = furnitures[i];
                                break;
                            }
                        }

                        if (furniture != null)
                        {
                            var mapIndex = (byte)(furniture.m_nFurniturePos / 10000);
                            CreatePosFurniture(furniture.m_nFurnitureID, mapIndex, furniture.m_nFurniturePos, m_SelectRoomId, (modelinfo) =>
                            {
                                furniture.m_ModelInfo = modelinfo;
                                if (act != null)
                                {
                                    act(modelinfo);
                                }
                            });
                        }
                    }
                }
            }
            ClearCommonModel();
        }

        private ModelAssetItem GetWallModel(byte roomId, byte mapIndex)
        {
            return m_WallModel[roomId][mapIndex];
        }

        private void SetWallModel(byte roomId, byte mapIndex, ModelAssetItem item)
        {
            // Lazily creates four empty slots per room; mapIndex must be 0 to 3.
            if (!m_WallModel.ContainsKey(roomId))
            {
                var list = new List<ModelAssetItem>();
                for (int i = 0; i < 4; i++)
                {
                    list.Add(null);
                }
                m_WallModel.Add(roomId, list);
            }
            m_WallModel[roomId][mapIndex] = item;
        }

        private void DestroyModel(ModelInfo model)
        {
            // Unloads the asset and destroys the object immediately, so the model is gone within
            // the same frame.
            if (model != null)
            {
                model.UnLoad();
                Object.DestroyImmediate(model.gameObject);
            }
        }

        private void UnloadFloorModel(byte roomId)
        {
            // Room ids outside the list are skipped; the floor instance is destroyed before its
            // asset is released.
            if (m_FloorModel.Count > roomId && m_FloorModel[roomId] != null)
            {
                if (m_FloorModelObj[roomId] != null)
                {
                    Object.DestroyImmediate(m_FloorModelObj[roomId]);
                }
                UnloadRes(m_FloorModel[roomId]);
            }
        }

        private void UnloadAllFloorModel()
        {
            // Nulls both lists afterwards, so it is meant for Dispose only.
            for (byte i = 0, max = (byte)m_FloorModel.Count; i < max; i++)
            {
                UnloadFloorModel(i);
            }
            m_FloorModel = null;
            m_FloorModelObj = null;
        }

        private void UnloadAllWallModel()
        {
            // Covers room ids 0 to 4.
            for (byte i = 0; i < 5; i++)
            {
                UnLoadWallModel(i);
            }
        }

        private void AddWallModel(byte roomId, byte mapIndex, GameObject go)
        {
            if (!m_WallModelObj.ContainsKey(roomId))
            {
                var goList = new List<GameObject>();
                for (byte i = 0; i < 4; i++) { goList.Add(null); }
                m_WallModelObj.Add(roomId, goList);
            }
            m_WallModelObj[roomId][mapIndex] = go;
        }

        private void UnLoadWallModel(byte roomId)
        {
            // Releases the room's wall assets, destroys their instances, then forgets both
            // entries.
            if (m_WallModel.ContainsKey(roomId))
            {
                var modelList = m_WallModel[roomId];
                for (int i = 0, max = modelList.Count; i < max; i++)
                {
                    if (modelList[i] != null)
                    {
                        UnloadRes(modelList[i]);
                    }
                }
                m_WallModel.Remove(roomId);
            }

            if (m_WallModelObj.ContainsKey(roomId))
            {
                for (int i = 0, max = m_WallModelObj[roomId].Count; i < max; i++)
                {
                    if (m_WallModelObj[roomId][i] != null)
                    {
                        Object.DestroyImmediate(m_WallModelObj[roomId][i]);
                    }
                }
            }
            m_WallModelObj.Remove(roomId);
        }

        private void UnloadRes(LoadingBundle item)
        {
            if (item != null)
            {
                item.Destroy();
                item = null;
            }
        }

        public void DestroyModels()
        {
            // Destroys every saved furniture model and every pending model, then clears the
            // pending list.
            var homeInfo = CSingleton<ClientCourtyard>.Singleton.CurHomeInfo;
            if (homeInfo != null)
            {
                foreach (var value in homeInfo.m_mapFurniture)
                {
                    foreach (var furniture in value.Value)
                    {
                        if (furniture.m_ModelInfo != null)
                        {
                            furniture.m_ModelInfo.UnLoad();
                            Object.DestroyObject(furniture.m_ModelInfo.gameObject);
                        }
                    }
                }
            }
            if (m_ModelInfos != null)
            {
                foreach (var item in m_ModelInfos)
                {
                    if (item != null)
                    {
                        item.UnLoad();
                        Object.DestroyObject(item.gameObject);
                    }
                }
            }
            ClearCommonModel();
        }
        public void CanMove(bool can)
        {
            IsCanMove = can;
        }

        public CourtyardInternalScene GetScene()
        {
            return m_Scene;
        }

        public string GetRoomName()
        {
            // Indexes the cached names, so RoomName must have filled m_RoomName first (InitData
            // does).
            return m_RoomName[m_RoomId];
        }

        public string GetSelectRoomName()
        {
            return m_RoomName[m_SelectRoomId];
        }

        /// <summary>
        /// 最大可开启房间
        /// </summary>
        /// <returns></returns>
        private void MaxRoomId(bool refresh = false)
        {
            // Keeps the highest index whose unlock level is at most the home level; unlock levels
            // 1, 1, 3, 5, 7 at level 3 give index 2. Without refresh nothing changes.
            if (refresh)
            {
                var level = CSingleton<ClientCourtyard>.Singleton.CurHomeInfo.m_nLevel;
                var rooms = Config_t_home_room.Singleton.GetRooms();
                for (byte i = 0, max = (byte)rooms.Count; i < max; i++)
                {
                    if (rooms[i].f_HomeLevelOfUnlock <= level)
                    {
                        m_MaxRoomId = i;
                    }
                }
            }
        }

        public string[] RoomName()
        {
            // Built once and then cached. Locked rooms get the localized unlock template filled
            // with the default name and unlock level, and a non-empty custom name from m_mapRoom
            // wins over both. Without home info every name is empty and m_MaxRoomId is not
            // computed.
            if (m_RoomName == null)
            {
                var rooms = Config_t_home_room.Singleton.GetRooms();
                m_RoomName = new string[rooms.Count];
                if (CSingleton<ClientCourtyard>.Singleton.CurHomeInfo != null)
                {
                    var names = CSingleton<ClientCourtyard>.Singleton.CurHomeInfo.m_mapRoom;
                    var level = CSingleton<ClientCourtyard>.Singleton.CurHomeInfo.m_nLevel;
                    var lenged = Localization.Get("{0}:家园{1}级解锁");
                    for (byte i = 0, max = (byte)rooms.Count; i < max; i++)
                    {
                        string realName = rooms[i].f_HomeLevelOfUnlock > level ? string.Format(lenged, rooms[i].f_DefaultRoomName, rooms[i].f_HomeLevelOfUnlock) : rooms[i].f_DefaultRoomName;
                        var strName = names.ContainsKey(i) && !string.IsNullOrEmpty(names[i].m_strRoomName) ? names[i].m_strRoomName : realName;
                        m_RoomName[i] = strName;
                    }
                    MaxRoomId(true);
                }
                else
                {
                    for (byte i = 0, max = (byte)rooms.Count; i < max; i++)
                    {
                        m_RoomName[i] = "";
                    }
                }
            }
            return m_RoomName;
        }

        public DBHomeFurniture GetFurnitureByNodeId(byte roomId, ushort nodeId)
        {
            // Returns null for unknown rooms or nodes, which CheckTriggerFurniture and
            // CustomTrigger treat as having no live piece.
            if (m_DicFurnitures.ContainsKey(roomId))
            {
                if (m_DicFurnitures[roomId].ContainsKey(nodeId))
                {
                    return m_DicFurnitures[roomId][nodeId];
                }
            }
            return null;
        }

        public void UpdateRoomName(byte roomId, string value)
        {
            m_RoomName[roomId] = value;
        }

        public uint GetSelectItemId()
        {
            return m_SelectItemId;
        }

        public ModelInfo GetSelectModel()
        {
            return m_SelectModelInfo;
        }

        public void SetSelectItemId(uint value)
        {
            m_SelectItemId = value;
        }

        /// <summary>
        /// 选择装饰物体
        /// </summary>
        /// <param name="info"></param>
        public void SetModelInfo(ModelInfo info)
        {
            // Selects info (or, with null, clears the selection and item id) and deselects the old
            // one. Old and new are broadcast before the field is replaced, so listeners get the
            // previous selection as the first argument.
            if (info != null)
            {
                info.OpenSelect(true);
            }
            else
            {
                m_SelectItemId = 0;
            }
            if (m_SelectModelInfo != null)
            {
                m_SelectModelInfo.OpenSelect(false);
            }
            Messenger<ModelInfo, ModelInfo>.Broadcast("str_OnFurnitureSelectModel", m_SelectModelInfo, info);
            m_SelectModelInfo = info;
        }

        /// <summary>
        /// 清理小地板小墙面数据
        /// </summary>
        public void ClearSpecial()
        {
            m_SpecialModel.Clear();
        }

        public void SetWall(bool value)
        {
            m_IsWall = value;
        }

        public bool IsWall()
        {
            return m_IsWall;
        }

        /// <summary>
        /// 缓存数据到服务器
        /// </summary>
        public void SaveRes()
        {
            // Commits pending edits for the selected room into the home info. Pending floor and
            // wallpaper go into m_mapRoom, and each pending model fills its DB entry (created if
            // missing) with item code, node from _lastNodeId and rotation, after which the caches
            // are refreshed. If the local player sits on that piece's previous position, a
            // stand-up is requested first.
            var homeInfo = CSingleton<ClientCourtyard>.Singleton.CurHomeInfo;
            if (m_SpecialModel.Count > 0)
            {
                if (!homeInfo.m_mapRoom.ContainsKey(m_SelectRoomId))
                {
                    homeInfo.m_mapRoom.Add(m_SelectRoomId, new DBHomeRoom());
                }
                foreach (var value in m_SpecialModel)
                {
                    if (value.Key == FurnitureType.Floor)
                    {
                        homeInfo.m_mapRoom[m_SelectRoomId].m_FloorId = value.Value;
                    }
                    else
                    {
                        homeInfo.m_mapRoom[m_SelectRoomId].m_WallId = value.Value;
                    }
                }
                // Pending finish choices are dropped once written.
                m_SpecialModel.Clear();
            }
            if (m_ModelInfos.Count > 0)
            {
                if (!homeInfo.m_mapFurniture.ContainsKey(m_SelectRoomId))
                {
                    homeInfo.m_mapFurniture.Add(m_SelectRoomId, new List<DBHomeFurniture>());
                }
                foreach (var info in m_ModelInfos)
                {
                    info.modelState = ModelState.None;
                    var furniture = homeInfo.m_mapFurniture.ContainsKey(m_SelectRoomId) ? homeInfo.m_mapFurniture[m_SelectRoomId].Find(s => s.m_ModelInfo == info) : null;
                    if (info == null)
                    {
                        if (furniture != null)
                        {
                            homeInfo.m_mapFurniture[m_SelectRoomId].Remove(furniture);
                            if (GetInteractiveModelIdByRoleId(CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleID) == furniture.m_nFurniturePos && LocalPlayer.IsSitDownIng)
                            {
                                LocalPlayer.SendMsgStandUp();
                            }
                        }
                    }
                    else
                    {
                        if (furniture == null)
                        {
                            furniture = new DBHomeFurniture();
                            homeInfo.m_mapFurniture[m_SelectRoomId].Add(furniture);
                        }

                        if (GetInteractiveModelIdByRoleId(CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleID) == furniture.m_nFurniturePos && LocalPlayer.IsSitDownIng)
                        {
                            LocalPlayer.SendMsgStandUp();
                        }
                        furniture.m_ModelInfo = info;
                        furniture.m_nRoomID = m_SelectRoomId;
                        furniture.m_nFurnitureID = info.m_ItemCode;
                        furniture.m_nFurniturePos = (ushort)info._lastNodeId;
                        info.SetNodeId(furniture.m_nFurniturePos);
                        furniture.m_nFurnitureVec = info.m_Rot;
                    }
                    AddFurniture(m_SelectRoomId, furniture);
                }
                // All pending models are cleared after saving.
                ClearCommonModel();
            }
        }

        public void OtherPlayerSave()
        {
            // Another player saved, so a seated local player is stood up.
            if (LocalPlayer.IsSitDownIng)
            {
                LocalPlayer.SendMsgStandUp();
            }
        }

        public void SetTotalFurniture(uint itemId, int count)
        {
            if (m_FurnitureTotalCount == null)
            {
                return;
            }

            // Applies the change in owned count to the free count; a stored total of 3 and a new
            // count of 5 add 2. A new item adds its whole count.
            int addCount = 0;
            if (!m_FurnitureTotalCount.ContainsKey(itemId))
            {
                addCount = count;
                m_FurnitureTotalCount.Add(itemId, count);
            }
            else
            {
                addCount = count - m_FurnitureTotalCount[itemId];
                m_FurnitureTotalCount[itemId] = count;
            }
            AddFurniture(itemId, addCount);
        }

        public void AddFurniture(uint itemId, int count = 1)
        {
            // Style items are recorded once with a positive count and not adjusted afterwards;
            // other items accumulate the count, including negative steps.
            if (m_FurnitureCount == null)
            {
                return;
            }

            if (IsStyle(itemId))
            {
                if (!m_FurnitureCount.ContainsKey(itemId))
                {
                    if (count > 0)
                    {
                        m_FurnitureCount.Add(itemId, count);
                    }
                }
            }
            else
            {
                if (!m_FurnitureCount.ContainsKey(itemId))
                {
                    m_FurnitureCount.Add(itemId, count);
                }
                else
                {
                    m_FurnitureCount[itemId] += count;
                }
            }
        }

        public Dictionary<uint, int> GetFurnitureCounts()
        {
            return m_FurnitureCount;
        }

        public int GetFurnitureCount(uint itemId)
        {
            if (!m_FurnitureCount.ContainsKey(itemId))
            {
                return 0;
            }

            return m_FurnitureCount[itemId];
        }

        public bool HasChangeCommonAndSpecial()
        {
            // True while any pending finish or model edit exists.
            return m_SpecialModel != null && m_SpecialModel.Count > 0 || m_ModelInfos != null && m_ModelInfos.Count > 0;
        }

        /// <summary>
        /// 是否自动保存一级地板墙面
        /// </summary>
        /// <returns></returns>
        public bool HasChangeFurniture()
        {
            // False when there is no home info or edits are pending. Otherwise it is true if the
            // current room (m_RoomId, not the selected one) has saved furniture, or else has a
            // saved floor or wall that is neither 0 nor the default.
            var homeInfo = CSingleton<ClientCourtyard>.Singleton.CurHomeInfo;
            if (homeInfo == null) { return false; }

            if (m_ModelInfos.Count > 0)
            {
                return false;
            }
            if (m_SpecialModel.Count > 0)
            {
                return false;
            }
            if (homeInfo.m_mapFurniture.ContainsKey(m_RoomId))
            {
                return homeInfo.m_mapFurniture[m_RoomId].Count > 0;
            }
            return homeInfo.m_mapRoom.ContainsKey(m_RoomId) &&
                   (homeInfo.m_mapRoom[m_RoomId].m_FloorId != 0 && homeInfo.m_mapRoom[m_RoomId].m_FloorId != GetDefault(FurnitureType.Floor) ||
                    homeInfo.m_mapRoom[m_RoomId].m_WallId != 0 && homeInfo.m_mapRoom[m_RoomId].m_WallId != GetDefault(FurnitureType.Wallpaper));
        }

        /// <summary>
        /// 缓存小地板小墙面数据
        /// </summary>
        /// <param name="itemId"></param>
        public void AddSpecial(uint itemId)
        {
            var type = (FurnitureType)Config_t_home_furniture.Singleton.GetFurnitureInfo(itemId).f_FurnitureType;
            AddSpecial(type, itemId);
        }

        /// <summary>
        /// 获取当前房间已保存的地板或墙面itemId
        /// </summary>
        /// <param name="type"></param>
        public uint RevertSpecial(FurnitureType type)
        {
            // A stored 0, or a missing room entry, falls back to the configured default.
            var homeInfo = CSingleton<ClientCourtyard>.Singleton.CurHomeInfo;
            if (homeInfo != null)
            {
                var dic = homeInfo.m_mapRoom;
                if (dic.ContainsKey(m_RoomId))
                {
                    if (type == FurnitureType.Floor)
                    {
                        if (dic[m_RoomId].m_FloorId == 0)
                        {
                            return GetDefault(type);
                        }
                        return dic[m_RoomId].m_FloorId;
                    }
                    else
                    {
                        if (dic[m_RoomId].m_WallId == 0)
                        {
                            return GetDefault(type);
                        }
                        return dic[m_RoomId].m_WallId;
                    }
                }
                else
                {
                    return GetDefault(type);
                }
            }
            else
            {
                return GetDefault(type);
            }
        }

        public uint GetDefault(FurnitureType type)
        {
            return Config_t_home_furniture.Singleton.GetDefaultFurniture(type).f_ItemID;
        }

        public bool IsDefault(uint itemId)
        {
            return Config_t_home_furniture.Singleton.CheckDefaultFurniture(itemId);
        }

        public void AddSpecial(FurnitureType type, uint itemId)
        {
            // Keeps one pending choice per type, and the latest call wins.
            if (m_SpecialModel.ContainsKey(type))
            {
                if (m_SpecialModel[type] != itemId)
                {
                    m_SpecialModel[type] = itemId;
                }
            }
            else
            {
                m_SpecialModel.Add(type, itemId);
            }
        }

        /// <summary>
        /// 添加还原模型数据
        /// </summary>
        /// <param name="model"></param>
        public void AddModelInfo(ModelInfo model)
        {
            // Records a decoration edit. Fixed-position models go through PosFurnitureAdd. A moved
            // model whose node and rotation match its saved entry is dropped from pending, since
            // it ends where it started, and any other change is added. Rooms without saved
            // furniture add every edit.
            var homeInfo = CSingleton<ClientCourtyard>.Singleton.CurHomeInfo;
            if (homeInfo != null)
            {
                var dic = homeInfo.m_mapFurniture;
                if (dic.ContainsKey(m_RoomId))
                {
                    if (model.m_IsFixedPos)
                    {
                        PosFurnitureAdd(model);
                    }
                    else
                    {
                        if (model.modelState == ModelState.Move)
                        {
                            var info = dic[m_RoomId].Find(s => s.m_ModelInfo == model);
                            if (info != null)
                            {
                                if (info.m_nFurniturePos != model._nodeId || info.m_nFurnitureVec != model.m_Rot)
                                {
                                    ModelInfosAdd(model);
                                }
                                else
                                {
                                    ModelInfosRemove(model);
                                }
                            }
                            else
                            {
                                ModelInfosAdd(model);
                            }
                        }
                        else
                        {
                            ModelInfosAdd(model);
                        }
                    }
                }
                else
                {
                    ModelInfosAdd(model);
                }
            }
        }

        /// <summary>
        /// 处理固定位置的加载问题
        /// </summary>
        /// <param name="model"></param>
        private void PosFurnitureAdd(ModelInfo model)
        {
            // If the selected room already has a saved fixed piece with this item, its model is
            // taken out of pending, since putting it back is no change. Otherwise the model is
            // recorded, and a newly created one is moved to the end of the list.
            var pos = GetPos(model.m_ItemCode);
            var homeInfo = CSingleton<ClientCourtyard>.Singleton.CurHomeInfo;
            if (homeInfo != null)
            {
                if (homeInfo.m_mapFurniture != null)
                {
                    if (homeInfo.m_mapFurniture.ContainsKey(m_SelectRoomId))
                    {
                        DBHomeFurniture info = homeInfo.m_mapFurniture[m_SelectRoomId].Find(s => s.m_nFurniturePos >= 50000 && s.m_nFurnitureID == model.m_ItemCode);
                        if (info != null)
                        {
                            ModelInfosRemove(info.m_ModelInfo);
                        }
                        else
                        {
                            if (model.modelState == ModelState.Create)
                            {
                                ModelInfosRemove(model);
                            }
                            ModelInfosAdd(model);
                        }
                    }
                }
            }
        }

        public void PosCancel(uint itemId)
        {
            // Cancelling a newly created fixed item removes it from pending and recreates a model
            // for each pending fixed model collected at that slot before the removal. Models in
            // other states are left as they are.
            var pos = GetPos(itemId);
            var modelInfos = m_ModelInfos.FindAll(s => s.m_IsFixedPos && s.m_FixedPos == pos);
            var model = m_ModelInfos.Find(s => s.m_IsFixedPos && s.m_FixedPos == pos && s.m_ItemCode == itemId);
            var homeInfo = CSingleton<ClientCourtyard>.Singleton.CurHomeInfo;
            if (model.modelState == ModelState.Create)
            {
                ModelInfosRemove(model);
                //加载剔除的模型
                for (int i = 0, max = modelInfos.Count; i < max; i++)
                {
                    CreatePosFurniture(modelInfos[i].m_ItemCode, (byte)FurnitureMap.Pos, -1, m_SelectRoomId, null);
                }
            }
        }

        private byte GetPos(uint itemId)
        {
            // Second comma-separated field of the config position as a byte; a string without a
            // comma makes the index throw.
            return byte.Parse(Config_t_home_furniture.Singleton.GetFurnitureInfo(itemId).f_FurniturePosition.Split(',')[1]);
        }

        /// <summary>
        /// 移除模型
        /// </summary>
        /// <param name="model"></param>
        public void RemoveModel(ModelInfo model)
        {
            // Unsaved models simply leave the pending list. For saved ones the state decides: None
            // leaves pending, Create and Move stay, and Remove keeps a seat clone for chairs and
            // records the removal.
            var homeInfo = CSingleton<ClientCourtyard>.Singleton.CurHomeInfo;
            if (homeInfo != null)
            {
                var dic = homeInfo.m_mapFurniture;
                if (dic.ContainsKey(m_SelectRoomId))
                {
                    int index = dic[m_SelectRoomId].FindIndex(s => s.m_ModelInfo == model);
                    if (index == -1)
                    {
                        ModelInfosRemove(model);
                    }
                    else
                    {
                        switch (model.modelState)
                        {
                            case ModelState.None:
                                ModelInfosRemove(model);
                                break;
                            case ModelState.Create:
                            case ModelState.Move:
                                break;
                            case ModelState.Remove:
                                RemoveChairModel(model);
                                ModelInfosAdd(model);
                                break;
                        }
                    }
                }
                else
                {
                    ModelInfosRemove(model);
                }
            }
            else
            {
                ModelInfosRemove(model);
            }
        }

        private void ModelInfosAdd(ModelInfo model)
        {
            // Keeps each model at most once; adding it again writes the same reference back in
            // place.
            if (m_ModelInfos.Contains(model))
            {
                int index = m_ModelInfos.FindIndex(s => s == model);
                m_ModelInfos[index] = model;
            }
            else
            {
                m_ModelInfos.Add(model);
            }
        }

        public void ModelInfosRemove(ModelInfo model)
        {
            if (m_ModelInfos.Contains(model))
            {
                m_ModelInfos.Remove(model);
            }
        }

        public void ClearCommonModel()
        {
            // Drops every pending model edit without touching the objects themselves.
            m_ModelInfos.Clear();
        }

        private void RemoveChairModel(ModelInfo model)
        {
            // For chairs, stores one invisible clone of the AvatarRoot per key 'nodeId_roomIndex';
            // node 10203 in room 1 gives '10203_1'. Later calls for the same key keep the first
            // clone.
            if (model != null)
            {
                if (model.m_IsChair)
                {
                    var obj = model.transform.GetChild(0).Find(Avatarroot);
                    StringBuilder builder = new StringBuilder();
                    builder.Append(model.m_NodeId);
                    builder.Append("_");
                    builder.Append(model.m_RoomIndex);

                    var keyValue = builder.ToString();

                    if (!m_DestroyCopy.ContainsKey(keyValue))
                    {
                        m_DestroyCopy.Add(keyValue, CreateEmptyGameObject(obj));
                    }
                }
            }
        }

        private void GetRemoveChairModel(byte roomId, int nodeId)
        {
            // Builds the key in the same order as RemoveChairModel. When a template exists, each
            // role the room info lists on that node gets its own copy, which CustomTrigger then
            // reads from m_ShouldDestroyCopy.
            StringBuilder builder = new StringBuilder();

            builder.Append(nodeId);
            builder.Append("_");
            builder.Append(roomId);
            string keyValue = builder.ToString();

            if (m_DestroyCopy.ContainsKey(keyValue))
            {
                var ids = CSingleton<ClientRoom>.Singleton.CurrRoomInfo.GetPosIndexRoleIds(nodeId, roomId);
                for (int i = 0, max = ids.Count; i < max; i++)
                {
                    CreateEmptyGameObject(ids[i], keyValue);
                }
            }
        }

        private void CreateEmptyGameObject(uint roleId, string keyValue)
        {
            // One copy per role; a role that already has one keeps it.
            if (!m_ShouldDestroyCopy.ContainsKey(roleId))
            {
                var info = new ShouldDestroyCopyInfo();
                var copyObj = CreateEmptyGameObject(m_DestroyCopy[keyValue].transform);
                info.obj = copyObj;
                info.keyValue = keyValue;
                m_ShouldDestroyCopy.Add(roleId, info);
            }
        }

        // 创建一个本体的克隆体
        private GameObject CreateEmptyGameObject(Transform trans)
        {
            // Keeps the hierarchy and its seat transforms while disabling renderers, box colliders
            // and particle objects. It then detaches the clone at the source's world position and
            // rotation, so it stays in place when the furniture is destroyed.
            var objCopy = Object.Instantiate(trans.gameObject);
            objCopy.name = trans.name;
            var meshRenderers = objCopy.GetComponentsInChildren<MeshRenderer>();
            foreach (var meshRenderer in meshRenderers)
            {
                meshRenderer.enabled = false;
            }

            var skinnedMeshRenderers = objCopy.GetComponentsInChildren<SkinnedMeshRenderer>();
            foreach (var skinnedMeshRenderer in skinnedMeshRenderers)
            {
                skinnedMeshRenderer.enabled = false;
            }

            var boxColliders = objCopy.GetComponentsInChildren<BoxCollider>();
            foreach (var boxCollider in boxColliders)
            {
                boxCollider.enabled = false;
            }

            var particleSystems = objCopy.GetComponentsInChildren<ParticleSystem>();
            foreach (var particleSystem in particleSystems)
            {
                particleSystem.gameObject.SetActive(false);
            }

            objCopy.transform.parent = null;
            objCopy.transform.position = trans.position;
            objCopy.transform.rotation = trans.rotation;
            objCopy.transform.localScale = trans.localScale;

            return objCopy;
        }

        // 自己离开最后一个
        private void DestroyEmptyGameobject(uint roleId)
        {
            // Clears the role's seat state in the room info and destroys its copy. The template is
            // destroyed once no other role's copy uses the same key.
            var key = "";
            CSingleton<ClientRoom>.Singleton.CurrRoomInfo.RemovePosStateByRoleId(roleId);
            if (m_ShouldDestroyCopy.ContainsKey(roleId))
            {
                key = m_ShouldDestroyCopy[roleId].keyValue;
                Object.DestroyImmediate(m_ShouldDestroyCopy[roleId].obj);
                m_ShouldDestroyCopy.Remove(roleId);
            }

            bool isRemove = true;
            foreach (var item in m_ShouldDestroyCopy)
            {
                if (item.Value.keyValue == key)
                {
                    isRemove = false;
                    break;
                }
            }

            if (isRemove && m_DestroyCopy.ContainsKey(key))
            {
                Object.DestroyImmediate(m_DestroyCopy[key]);
                m_DestroyCopy.Remove(key);
            }
        }

        // 退出房间的时候销毁所有空对象
        public void DestroyAllEmptyGameobject()
        {
            // Destroys every per-role copy and every template, used when leaving the room.
            foreach (var item in m_ShouldDestroyCopy)
            {
                Object.DestroyImmediate(item.Value.obj);
            }
            m_ShouldDestroyCopy.Clear();
            foreach (var item in m_DestroyCopy)
            {
                Object.DestroyImmediate(item.Value);
            }
            m_DestroyCopy.Clear();
        }

        public GLMeshRender GetGLMesh()
        {
            return m_GlMesh;
        }

        public ModelSetDownColor GetModelColor()
        {
            return m_ModelColor;
        }

        public List<ModelInfo> GetModels()
        {
            return m_ModelInfos;
        }

        public void ResetSelectRoomId()
        {
            m_SelectRoomId = m_RoomId;
        }

        public void SetSelectRoomId(byte roomId)
        {
            m_SelectRoomId = roomId;
        }

        public byte GetSelectRoomId()
        {
            return m_SelectRoomId;
        }

        public byte GetRoomId()
        {
            return m_RoomId;
        }

        public void RemoveModelInfo(ModelInfo model)
        {
            model.modelState = ModelState.Remove;
            RemoveModel(model);
        }

        public Dictionary<FurnitureType, uint> GetSpecialModel()
        {
            return m_SpecialModel;
        }

        /// <summary>
        /// 装修设置家具显隐 墙隐藏 地板内隐藏所有
        /// </summary>
        /// <param name="roomId"></param>
        /// <param name="wallIndex"></param>
        /// <param name="show"></param>
        public void ShowWallDec(byte roomId, byte wallIndex, bool show)
        {
            // Wall index w maps to furniture map index w + 1. The fixed-position group is hidden
            // on every call, whatever show is. Rooms without cached furniture are skipped, pending
            // models included.
            if (m_DicRoomFurnitureIDList.ContainsKey(roomId))
            {
                FurnitureSetActive(roomId, (byte)(wallIndex + 1), show);
                FurnitureSetActive(roomId, (byte)FurnitureMap.Pos, false);
            }
        }

        /// <summary>
        /// Toggles the room's saved pieces whose current map index equals wallIndex, and pending
        /// models on that map index in any room.
        /// </summary>
        private void FurnitureSetActive(byte roomId, byte wallIndex, bool show)
        {
            if (m_DicRoomFurnitureIDList[roomId].ContainsKey(wallIndex))
            {
                var furnitures = m_DicRoomFurnitureIDList[roomId][wallIndex];
                for (int i = 0, max = furnitures.Count; i < max; i++)
                {
                    if (furnitures[i].m_ModelInfo != null && furnitures[i].m_ModelInfo.m_CurMapIndex == wallIndex)
                    {
                        furnitures[i].m_ModelInfo.gameObject.SetActive(show);
                    }
                }

            }
            foreach (var item in m_ModelInfos)
            {
                if (item != null && item.m_CurMapIndex == wallIndex)
                {
                    item.gameObject.SetActive(show);
                }
            }
        }

        public bool IsSpecial(uint itemId)
        {
            // Type membership is tested by name: the FurnitureType name must also be a member name
            // of FurnitureSpecialType.
            var furType = (FurnitureType)Config_t_home_furniture.Singleton.GetFurnitureInfo(itemId).f_FurnitureType;
            return System.Enum.IsDefined(typeof(FurnitureSpecialType), furType.ToString());
        }

        /// <summary>
        /// Needs the FurnitureType name to be a member of FurnitureWall and f_FurnitureOnGround to
        /// equal 1.
        /// </summary>
        public bool IsWall(uint itemId)
        {
            Item_t_home_furniture info = Config_t_home_furniture.Singleton.GetFurnitureInfo(itemId);
            return System.Enum.IsDefined(typeof(FurnitureWall), ((FurnitureType)info.f_FurnitureType).ToString()) && info.f_FurnitureOnGround == 1;
        }

        /// <summary>
        /// True when the FurnitureType name is also a member name of FurnitureStyleType;
        /// AddFurniture then records such items only once.
        /// </summary>
        public bool IsStyle(uint itemId)
        {
            var furType = (FurnitureType)Config_t_home_furniture.Singleton.GetFurnitureInfo(itemId).f_FurnitureType;
            return System.Enum.IsDefined(typeof(FurnitureStyleType), furType.ToString());
        }
    }
}
