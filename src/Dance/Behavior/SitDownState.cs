/*
 * Puts a character into a sitting pose on a configured chair. Enter turns off navigation, snaps
 * the character to the chair's BreakPoint child in certain scenes, picks an idle clip with
 * GetPlayIdleActionName and plays it once the clip has loaded. For chairs that share a
 * close-action id, GetPlayIdleActionName looks for another player already seated on a linked
 * chair. It gives both of them paired clips from the '|'-separated idle-action list and pulls them
 * together if they stand within 2 units. Exit reverses a pairing by sending the partner back to
 * actions[0] and both characters back to their BreakPoints. It then clears config and
 * chairTransform, so both must be set again before each Enter.
 */
using System.Collections.Generic;
using Common;
using UnityEngine;
using Common.Messenger;
using NewPlayer;
using UnityEngine.AI;
using Room;
using JallaRa;
using JallaRa.Network.Utility;
using ClientData;

namespace Dance.Behavior
{
    public class SitDownState : CharacterState
    {
        /// <summary>
        /// The caller sets this before Enter. When it is null, Enter skips disabling navigation and
        /// snapping, and Exit looks the chair up by furniture index instead.
        /// </summary>
        public Transform chairTransform = null;
        /// <summary>
        /// Interaction row for the chair. It must be assigned before Enter, because Enter and
        /// GetPlayIdleActionName read it straight away; Exit sets it back to null.
        /// </summary>
        public Item_t_scene_interaction config;

        public SitDownState() : base(eCharState.SitDownIng)
        {
        }


        public override void Enter()
        {
            base.Enter();
            if (null != chairTransform)
            {

                // The agent is disabled so it stops positioning the character while seated; this
                // class never turns it back on.
                var agent = PlayerCtrl.gameObject.GetComponent<NavMeshAgent>();
                if (agent != null)
                    agent.enabled = false;

                // The character is snapped to the BreakPoint only in scene 100004 or the
                // DreamIsLand scene; in other scenes it keeps its current position.
                if (CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomSceneId == 100004
                        || CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomSceneId == Config_t_scene.Singleton.GetSceneByType(SceneType.DreamIsLand).f_SceneID)
                {
                    Transform breakPoint = chairTransform.Find("BreakPoint");
                    if (null != breakPoint)
                    {
                        Vector3 pos = breakPoint.position;
                        // The character is turned to face along the BreakPoint's forward axis.
                        Quaternion rotation = Quaternion.LookRotation(breakPoint.forward);
                        PlayerCtrl.transform.SetPositionAndRotation(pos, rotation);
                    }
                }
            }
            // Only config types 0 and 5 set the controller's sitting flag; other types leave
            // IsSitDownIng unchanged.
            if (config.f_Type == 0 || config.f_Type == 5) //合并的椅子无法调整角色朝向
            {
                PlayerCtrl.IsSitDownIng = true;
            }

            // The clip is chosen before loading starts, because GetPlayIdleActionName may also
            // animate and move a partner right away.
            string actionName = GetPlayIdleActionName();
            PlayerCtrl.PrepareAnim(actionName, () =>
            {
                // The load callback can run after this state has been left, so IsEnter stops the
                // sit clip from playing on a character that has since changed state.
                if (IsEnter)
                {
                    PlayerCtrl.CharacterCrossAnim(actionName);
                    // An f_Animate value of 1 also broadcasts SwingIdleSitted with this player and
                    // the config.
                    if (config != null
                                                && 1u == config.f_Animate)
                    {
                        Messenger<Player, Item_t_scene_interaction>.Broadcast("SwingIdleSitted", PlayerCtrl, config);
                    }
                }
            });

            // ResetChairShader is broadcast on every Enter, whether or not a chair transform was
            // given.
            Messenger.Broadcast("ResetChairShader");
        }

        /// <summary>
        /// Returns the idle clip name. Outside DreamIsLand, or when f_IdleAction contains no '|',
        /// the result is f_IdleAction unchanged. Example with 'a|b|c', a partner on furniture 3 and
        /// this chair on 5: the partner plays actions[1] 'b' and this character gets actions[2]
        /// 'c'. With no partner found, the result is 'a'.
        /// </summary>
        public string GetPlayIdleActionName()
        {
            if(config.f_SceneID == Config_t_scene.Singleton.GetSceneByType(SceneType.DreamIsLand).f_SceneID)
            {
                string[] actions = config.f_IdleAction.Split('|');
                //梦想岛有多个动作
                if(actions.Length > 1)
                {
                    Room.RoomBase room = AppInterface.RoomModule.GetRoom();
                    List<RoomPlayer> ListRemotePlayers = room.ListRemotePlayers;
                    RoomPlayer LocalPlayer = room.LocalPlayer;
                    Sex_Type localplayerSex = PlayerCtrl.PlayerSex;

                    List<Item_t_scene_interaction> sameCloseActionItems = new List<Item_t_scene_interaction>();
                    // Holds the furniture indexes of the other chairs in this close-action group.
                    // The row whose f_Index equals this config is left out, so a character never
                    // pairs with its own chair.
                    List<uint> allIndex = new List<uint>();
                    RoomPlayer hasSitDownPlayer = null;
                    int idx = 0;
                    int offset = 0;
                    if(!string.IsNullOrEmpty(config.f_CloseActID))
                    {
                        sameCloseActionItems = Config_t_scene_interaction.Singleton.GetConfigByCloseActID(config.f_SceneID, config.f_CloseActID);
                        if(sameCloseActionItems != null)
                        {
                            foreach(var item in sameCloseActionItems)
                            {
                                if(item.f_Index != config.f_Index)
                                {
                                    allIndex.Add(item.f_FurnitureIndex);
                                }
                            }
                        }

                        // Only the first seated remote player found is kept; the local-player
                        // check below runs afterwards and replaces it if it matches.
                        foreach(RoomPlayer player in ListRemotePlayers)
                        {
                            if(player.IsSitDownIng
                            && player.CurrInteractedConfig != null
                           && allIndex.Contains(player.CurrInteractedConfig.f_FurnitureIndex))
                            {
                                hasSitDownPlayer = player;
                                break;
                            }
                        }
                        if(LocalPlayer.IsSitDownIng
                                && LocalPlayer.CurrInteractedConfig != null
                               && allIndex.Contains(LocalPlayer.CurrInteractedConfig.f_FurnitureIndex))
                        {
                            hasSitDownPlayer = LocalPlayer;
                        }

                        if(hasSitDownPlayer == null)
                        {
                            idx = 0;
                        }
                        else
                        {
                            // The lower furniture index decides the split. A partner on a lower
                            // index gets clip 1 and this character clip 2; otherwise it is the
                            // reverse. This path needs at least three entries in the list.
                            if(hasSitDownPlayer.CurrInteractedConfig.f_FurnitureIndex < config.f_FurnitureIndex)
                            {
                                offset = 1;
                                idx = 2;
                            }
                            else
                            {
                                offset = 2;
                                idx = 1;
                            }

                            string clipName = actions[offset];
                            hasSitDownPlayer.player.PrepareAnim(clipName, () =>
                            {
                                hasSitDownPlayer.player.CharacterCrossAnim(clipName);
                            });

                            Vector3 playerPos1 = PlayerCtrl.transform.position;
                            Vector3 playerPos2 = hasSitDownPlayer.player.transform.position;

                            // Within 2 units, both characters are moved to their midpoint; for
                            // example, (0,0,0) and (1,0,0) both become (0.5,0,0).
                            if(Vector3.Distance(playerPos1, playerPos2) <= 2)
                            {
                                Vector3 middlePos = (playerPos1 + playerPos2)/2F;
                                PlayerCtrl.transform.position = middlePos;
                                hasSitDownPlayer.player.transform.position = middlePos;
                            }
                            // The quest action is requested only when the local player is one of
                            // the pair, so pairings of two remote players seen on this client do
                            // not report it.
                            if(hasSitDownPlayer.roleId == room.LocalPlayer.roleId
                               || PlayerCtrl.RoleId == room.LocalPlayer.roleId)
                            {
                                CSingleton<ClientTask>.Singleton.SendMsgGetQuestAction(EQuestAction.EQuestAction_CloseAction, 0);
                            }
                        }

                        // idx stays 0 when no partner is seated.
                        return actions[idx];
                    }
                    else
                    {
                        // Without a close-action id, only sex decides: Boy takes actions[0], and
                        // any other sex takes actions[1].
                        idx = localplayerSex == Sex_Type.Boy ? 0 : 1;
                        return actions[idx];
                    }
                }
                else
                {
                    return config.f_IdleAction;
                }
            }
            else
            {
                return config.f_IdleAction;
            }
        }

        public override void Exit()
        {
            base.Exit();

            // The pairing is undone only for close-action chairs. The partner is found the same
            // way as in GetPlayIdleActionName.
            if(!string.IsNullOrEmpty(config.f_CloseActID))
            {
                Room.RoomBase room = AppInterface.RoomModule.GetRoom();
                List<RoomPlayer> ListRemotePlayers = room.ListRemotePlayers;
                RoomPlayer LocalPlayer = room.LocalPlayer;
                List<Item_t_scene_interaction> sameCloseActionItems = Config_t_scene_interaction.Singleton.GetConfigByCloseActID(config.f_SceneID, config.f_CloseActID);
                List<uint> allIndex = new List<uint>();
                foreach(var item in sameCloseActionItems)
                {
                    if(item.f_Index != config.f_Index)
                    {
                        allIndex.Add(item.f_FurnitureIndex);
                    }
                }

                RoomPlayer hasSitDownPlayer = null;
                foreach(RoomPlayer player in ListRemotePlayers)
                {
                    if(player.IsSitDownIng
                            && player.CurrInteractedConfig != null
                           && allIndex.Contains(player.CurrInteractedConfig.f_FurnitureIndex))
                    {
                        hasSitDownPlayer = player;
                        break;
                    }
                }
                if(LocalPlayer.IsSitDownIng
                   && LocalPlayer.CurrInteractedConfig != null
                   && allIndex.Contains(LocalPlayer.CurrInteractedConfig.f_FurnitureIndex))
                {
                    hasSitDownPlayer = LocalPlayer;
                }

                if(hasSitDownPlayer != null)
                {
                    // The partner falls back to the first clip in the list, the same one an
                    // unpaired sitter gets.
                    string[] actions = config.f_IdleAction.Split('|');

                    string sitDownPlayerAnim = actions[0];

                    Transform chairTrans = null;
                    if(chairTransform == null)
                    {
                        // With no stored chair, the transform is looked up by this config's
                        // furniture index before its BreakPoint child is taken.
                        chairTrans = AppInterface.RoomModule.GetRoom().GetChairTransformByIndex(config.f_FurnitureIndex);
                        chairTrans = chairTrans.Find("BreakPoint");
                    }
                    else
                    {
                        chairTrans = chairTransform.Find("BreakPoint");
                    }
                    // Placing this character back on its BreakPoint undoes the midpoint move made
                    // when the pair formed.
                    PlayerCtrl.transform.position = chairTrans.position;

                    Transform destTrans = AppInterface.RoomModule.GetRoom().GetChairTransformByIndex(hasSitDownPlayer.CurrInteractedConfig.f_FurnitureIndex);
                    // The partner is returned to its own chair's BreakPoint only if that chair is
                    // found.
                    if(destTrans != null)
                    {
                        hasSitDownPlayer.player.transform.position = destTrans.Find("BreakPoint").position;
                    }
                    hasSitDownPlayer.player.PrepareAnim(sitDownPlayerAnim, () =>
                        {
                            hasSitDownPlayer.player.CharacterCrossAnim(sitDownPlayerAnim);
                        });
                }
            }
            // Both are cleared on every exit, paired or not, so a reused state needs a new config
            // and chair before its next Enter.
            config = null;
            chairTransform = null;
        }
    }
}
