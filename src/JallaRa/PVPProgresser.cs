/*
 * Routes incoming PVP server messages to game code through public callback fields. RegMsgConstruct
 * registers a factory for each message id in the shared msgMap of the CPVPGameClient singleton.
 * ContainsMsgProcesser claims every id whose high byte is 0x80. DispatchMsg switches on the
 * message's Type, casts the message to its class and invokes the matching callback if one is
 * assigned. The callbacks fall into a 1v1 group and a sprite (立绘) group, and each group is cleared
 * by its own Remove method. The factories must be registered before these ids arrive, and
 * subscribers must assign their callbacks before dispatch, because unassigned callbacks are
 * skipped without notice.
 */
using System;
using Network.Core.Network;
using JallaRa.Network;
using JallaRa.Network.Utility;
using static Common.AppInterface;

namespace JallaRa
{
    /// <summary>
    /// All state lives in the delegate fields below, and nothing here locks them. They are plain
    /// public fields, not events, so a subscriber that assigns with = replaces every earlier
    /// handler, while += adds to the existing chain.
    /// </summary>
    public class PVPProgresser : Network.IMsgProcesser
    {
        #region Reg 1v1 PVP消息

        /// <summary>
        /// First of the six 1v1 callbacks, which run through StartToDance. RemovePVPReg resets
        /// exactly these six to null.
        /// </summary>
        public System.Action<GameMsg_P2C_PVP_GameLoginRes> LoginRes = null;             //登陆PVP服务器回应
        public System.Action<GameMsg_P2C_PVP_GameFinish> GameFinish = null;          //服务器要求结束游戏
        /// <summary>
        /// Fired for message id MSG_P2C_PVP_SyncRoundScore. The id says Score while the class and
        /// field say Mark, but RegMsgConstruct and DispatchMsg pair them as one message.
        /// </summary>
        public System.Action<GameMsg_P2C_SyncRoundMark> SyncRoundMark = null;                //结算同步
        public System.Action<GameMsg_P2C_PVP_SyncRobot> SyncRobot = null;                //同步对方玩家数据
        public System.Action<GameMsg_P2C_PVP_StartGame> StartGame = null;                //开始游戏命令 
        public System.Action<GameMsg_P2C_PVP_StartToDancing> StartToDance = null;        //服务器开始舞蹈命令    updataJs.js
        #endregion
        #region Reg 1v1 PVP立绘回调
        /// <summary>
        /// First of the 28 sprite callbacks, which run through OnPVPSpriteSyncBossMpChange at the
        /// end of this region. RemovePVPSprite resets every one of them to null.
        /// </summary>
        public System.Action<GameMsg_P2C_PVP_Sprite_GameLoginRes> OnPVPSpriteGameLoginRes = null;             //登陆PVP服务器回应
        public System.Action<GameMsg_P2C_PVP_Sprite_StartGame> OnPVPSpriteStartGame = null;                //开始游戏命令 
        public System.Action<GameMsg_P2C_PVP_Sprite_StartToBattle> OnPVPSpriteStartToBattle = null;        //服务器玩家准备PVP战斗 updataJs.js
        #region 战斗阶段
        /// <summary>
        /// The message type is named C2P, yet its id is registered in RegMsgConstruct and handled
        /// in DispatchMsg like the P2C messages, so it reaches this callback through the same path.
        /// </summary>
        public System.Action<GameMsg_C2P_PVP_SpriteReborn> OnPVPSpriteReborn = null;
        public System.Action<MSG_P2C_PVP_Sprite_RebornRes> OnPVPSpriteRebornRes = null;
        public System.Action<GameMsg_P2C_PVP_Sprite_RoleShowTimeStartRes> OnPVPSpriteRoleShowTimeStartRes = null;               //玩家执行自己播放SHOWTIME以后服务器调用DragonWorld.DragonOperationAPI.PVPSprite_RoleShowTimeStartRes来通知小妖精执行动画；
        /// <summary>
        /// For both this and the next field, the existing comment says the response also covers the
        /// local player's own request, so handlers see their own changes through the same callback
        /// as everyone else's.
        /// </summary>
        public System.Action<GameMsg_P2C_PVP_Sprite_SetGameSpeedRes> OnPVPSpriteSetGameSpeedRes = null;                           //本玩家设置游戏速度返回调用DragonWorld.DragonOperationAPI.PVPSprite_SetGameSpeedRes(number speed, number result) speed设置的速度 result 设置结果,为了C#代码能够统一同时也响应自己设置游戏速度
        public System.Action<GameMsg_P2C_PVP_Sprite_AutoGameRes> OnPVPSpriteAutoGameRes = null;                                    //本玩家设置游戏自动返回调用DragonWorld.DragonOperationAPI.PVPSprite_AutoGameRes(number bAuto, number result) 参数bAuto 0手动 1自动，，为了C#代码能够统一同时也响应自己自动游戏

        public System.Action<GameMsg_P2C_PVP_Sprite_SyncWarRankNpc> OnPVPSpriteSyncWarRankNpc = null;               //初始化战斗NPC汇报
        public System.Action<GameMsg_P2C_PVP_Sprite_SyncWarRank> OnPVPSpriteSyncWarRank = null;                     //初始化自己的战斗等级
        /// <summary>
        /// Fired for id MSG_P2C_PVP_Sprite_SyncSyncTeamRole, whose doubled "Sync" does not appear
        /// in the class name.
        /// </summary>
        public System.Action<GameMsg_P2C_PVP_Sprite_SyncTeamRole> OnPVPSpriteSyncTeamRole = null;               //初始化自己的4个技能ID和5个成阵队员的Icon
        public System.Action<GameMsg_P2C_PVP_Sprite_SyncDelBuff> OnPVPSpriteSyncDelBuff = null;                     //同步delBuff DragonWorld.DragonOperationAPI.PVPSprite_SyncDelBuff(uint sessionid, int buffid)  sessionid 角色UID buffid 无意义的ID;
        public System.Action<GameMsg_P2C_PVP_Sprite_SyncAddBuff> OnPVPSpriteSyncAddBuff = null;                              //同步addBuff DragonWorld.DragonOperationAPI.PVPSprite_SyncAddBuff(uint sessionid, int buffid)  sessionid 角色UID buffid 无意义的ID;

        #region 攻击事件
        public System.Action<GameMsg_P2C_PVP_Sprite_SyncRoleDoSkillAtk> OnSpriteSyncRoleDoSkillAtk = null;               //设置某个角色执行攻击
        public System.Action<GameMsg_P2C_PVP_Sprite_SyncStartAtk> OnSpriteSyncStartAtk = null;                                //发动攻击
        #endregion

        /// <summary>
        /// Receives the BossShowTimeStart message even though the field name leaves out "Boss".
        /// When tracing, search by the message class rather than the field name.
        /// </summary>
        public System.Action<GameMsg_P2C_PVP_Sprite_SyncBossShowTimeStart> OnPVPSpriteSyncShowTimeStart = null;//服务器广播BOSS秀开始
        public System.Action<GameMsg_P2C_PVP_Sprite_SyncRoleShowTimeEnd> OnPVPSpriteRoleShowTimeEnd = null;//服务器广播玩家秀结束
        public System.Action<GameMsg_P2C_PVP_Sprite_SyncSetGameSpeed> OnPVPSpriteSyncGameSpeed = null;//服务器广播玩家的游戏速度 DragonWorld.DragonOperationAPI.PVPSprite_SyncSetGameSpeed(number speed) speed设置的速度;
        public System.Action<GameMsg_P2C_PVP_Sprite_SyncAutoGame> OnPVPSpriteSyncAutoGame = null;//服务器广播玩家是否为自动游戏 DragonWorld.DragonOperationAPI.PVPSprite_SyncAutoGame(number bAuto) 参数bAuto 0手动 1自动;
        #endregion
        #region 立绘战斗结束
        public System.Action<GameMsg_P2C_PVP_Sprite_SyncGameEnd> OnPVPSpriteSyncGameEnd = null;//服务器发送游戏结束同步返回调用DragonWorld.DragonOperationAPI.PVPSprite_SyncGameEnd() 无参数;
        public System.Action<GameMsg_P2C_PVP_Sprite_GameFinish> OnPVPSpriteGameFinish = null;//服务器发送游戏资源释放返回DragonWorld.DragonOperationAPI.PVPSprite_GameFinish() 无参数;
        public System.Action<GameMsg_P2C_PVP_Sprite_SyncExitGame> OnPVPSpriteSyncExitGame = null;//服务器发送退出游戏返回调用DragonWorld.DragonOperationAPI.PVPSprite_SyncGameRes(number type) type 0 主动退出 1 被动退出，跟随导致的退出不会收到这个通知;
        #endregion
        #region 自动挡
        public System.Action<GameMsg_P2C_PVP_Sprite_SyncAutoGameShowtimeStart> OnPVPSpriteSyncAutoGameShowtimeStart = null;   //服务器广播自动游戏Showtime开始
        public System.Action<GameMsg_P2C_PVP_Sprite_SyncBossShowTimeEnd> OnPVPSpriteSyncBossShowTimeEnd = null;  //服务器广播自动游戏Showtime结束
        /// <summary>
        /// These three fields are each paired in DispatchMsg with their own id and class
        /// (RoleReplyBlood, BossReplayBlood, BossMpChange), so they fire independently of one
        /// another even though their trailing comments read alike.
        /// </summary>
        public System.Action<GameMsg_P2C_PVP_Sprite_SyncRoleReplyBlood> OnPVPSpriteSyncRoleReplyBlood = null;       //同步血量DragonWorld.DragonOperationAPI.PVPSprite_SyncRoleReplyBlood(uint sessionid, number hp, number mp)  sessionid 角色UID hp剩余血量 mp剩余怒气;
        public System.Action<GameMsg_P2C_PVP_Sprite_SyncAssistSkill> OnPVPSpriteSyncAssistSkill = null;                        //同步辅助技能DragonWorld.DragonOperationAPI.PVPSprite_SyncAssistSkill(uint sessionid, number subtype) sessionid 角色UID subtype 辅助技能类型;
        public System.Action<GameMsg_P2C_PVP_Sprite_SyncBossReplayBlood> OnPVPSpriteSyncBossReplayBlood = null;               //同步血量DragonWorld.DragonOperationAPI.PVPSprite_SyncRoleReplyBlood(uint sessionid, number hp, number mp)  sessionid 角色UID hp剩余血量 mp剩余怒气;
        public System.Action<GameMsg_P2C_PVP_Sprite_SyncBossMpChange> OnPVPSpriteSyncBossMpChange = null;                      //同步血量DragonWorld.DragonOperationAPI.PVPSprite_SyncRoleReplyBlood(uint sessionid, number hp, number mp)  sessionid 角色UID hp剩余血量 mp剩余怒气;
        #endregion
        #endregion

        /// <summary>
        /// Pairs each GameMsgType with the static CreateMsg factory of its message class in the
        /// CPVPGameClient singleton's msgMap, 35 pairs in all. Every id that DispatchMsg switches
        /// on appears here. To add a message, add a pair here, a case in DispatchMsg, a callback
        /// field, and a reset line in the matching Remove method.
        /// </summary>
        public void RegMsgConstruct()
        {
            // The first six pairs are the 1v1 messages that feed LoginRes through StartToDance.
            CSingleton<CPVPGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_P2C_PVP_GameLoginRes, GameMsg_P2C_PVP_GameLoginRes.CreateMsg);
            CSingleton<CPVPGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_P2C_PVP_GameFinish, GameMsg_P2C_PVP_GameFinish.CreateMsg);
            // The RoundScore id is built as a GameMsg_P2C_SyncRoundMark, the same class that
            // DispatchMsg casts to for this id.
            CSingleton<CPVPGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_P2C_PVP_SyncRoundScore, GameMsg_P2C_SyncRoundMark.CreateMsg);
            CSingleton<CPVPGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_P2C_PVP_SyncRobot, GameMsg_P2C_PVP_SyncRobot.CreateMsg);
            CSingleton<CPVPGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_P2C_PVP_StartGame, GameMsg_P2C_PVP_StartGame.CreateMsg);
            CSingleton<CPVPGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_P2C_PVP_StartToDancing, GameMsg_P2C_PVP_StartToDancing.CreateMsg);
            // Ping is registered with a factory here, but DispatchMsg has no case for it, so a
            // Ping passed there falls through the switch with no effect.
            CSingleton<CPVPGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_P2C_PVP_Ping, GameMsg_MSG_P2C_PVP_Ping.CreateMsg);
            CSingleton<CPVPGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_P2C_PVP_Sprite_GameLoginRes, GameMsg_P2C_PVP_Sprite_GameLoginRes.CreateMsg);
            CSingleton<CPVPGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_P2C_PVP_Sprite_StartGame, GameMsg_P2C_PVP_Sprite_StartGame.CreateMsg);
            CSingleton<CPVPGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_P2C_PVP_Sprite_StartToBattle, GameMsg_P2C_PVP_Sprite_StartToBattle.CreateMsg);
            // A C2P-named id is registered alongside the server messages, so it can be constructed
            // and dispatched on this client.
            CSingleton<CPVPGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_C2P_PVP_Sprite_Reborn, GameMsg_C2P_PVP_SpriteReborn.CreateMsg);
            CSingleton<CPVPGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_P2C_PVP_Sprite_RebornRes, MSG_P2C_PVP_Sprite_RebornRes.CreateMsg);
          

            // These five pairs cover the sprite setup and buff messages, dispatched in the 战斗
            // region of DispatchMsg.
            CSingleton<CPVPGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_P2C_PVP_Sprite_SyncWarRankNpc, GameMsg_P2C_PVP_Sprite_SyncWarRankNpc.CreateMsg);
            CSingleton<CPVPGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_P2C_PVP_Sprite_SyncWarRank, GameMsg_P2C_PVP_Sprite_SyncWarRank.CreateMsg);
            CSingleton<CPVPGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_P2C_PVP_Sprite_SyncSyncTeamRole, GameMsg_P2C_PVP_Sprite_SyncTeamRole.CreateMsg);
            CSingleton<CPVPGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_P2C_PVP_Sprite_SyncDelBuff, GameMsg_P2C_PVP_Sprite_SyncDelBuff.CreateMsg);
            CSingleton<CPVPGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_P2C_PVP_Sprite_SyncAddBuff, GameMsg_P2C_PVP_Sprite_SyncAddBuff.CreateMsg);

            // These sixteen pairs span show-time, speed, auto-play, game-end and blood/MP sync
            // messages. Their cases in DispatchMsg are spread over several regions rather than
            // following this order.
            CSingleton<CPVPGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_P2C_PVP_Sprite_SyncBossShowTimeStart, GameMsg_P2C_PVP_Sprite_SyncBossShowTimeStart.CreateMsg);
            CSingleton<CPVPGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_P2C_PVP_Sprite_SyncRoleShowTimeEnd, GameMsg_P2C_PVP_Sprite_SyncRoleShowTimeEnd.CreateMsg);
            CSingleton<CPVPGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_P2C_PVP_Sprite_SyncSetGameSpeed, GameMsg_P2C_PVP_Sprite_SyncSetGameSpeed.CreateMsg);
            CSingleton<CPVPGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_P2C_PVP_Sprite_SyncAutoGame, GameMsg_P2C_PVP_Sprite_SyncAutoGame.CreateMsg);
            CSingleton<CPVPGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_P2C_PVP_Sprite_SyncGameEnd, GameMsg_P2C_PVP_Sprite_SyncGameEnd.CreateMsg);
            CSingleton<CPVPGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_P2C_PVP_Sprite_GameFinish, GameMsg_P2C_PVP_Sprite_GameFinish.CreateMsg);
            CSingleton<CPVPGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_P2C_PVP_Sprite_SyncExitGame, GameMsg_P2C_PVP_Sprite_SyncExitGame.CreateMsg);
            CSingleton<CPVPGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_P2C_PVP_Sprite_RoleShowTimeStartRes, GameMsg_P2C_PVP_Sprite_RoleShowTimeStartRes.CreateMsg);
            CSingleton<CPVPGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_P2C_PVP_Sprite_SetGameSpeedRes, GameMsg_P2C_PVP_Sprite_SetGameSpeedRes.CreateMsg);
            CSingleton<CPVPGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_P2C_PVP_Sprite_AutoGameRes, GameMsg_P2C_PVP_Sprite_AutoGameRes.CreateMsg);
            CSingleton<CPVPGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_P2C_PVP_Sprite_SyncAutoGameShowtimeStart, GameMsg_P2C_PVP_Sprite_SyncAutoGameShowtimeStart.CreateMsg);
            CSingleton<CPVPGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_P2C_PVP_Sprite_SyncBossShowTimeEnd, GameMsg_P2C_PVP_Sprite_SyncBossShowTimeEnd.CreateMsg);
            CSingleton<CPVPGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_P2C_PVP_Sprite_SyncRoleReplyBlood, GameMsg_P2C_PVP_Sprite_SyncRoleReplyBlood.CreateMsg);
            CSingleton<CPVPGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_P2C_PVP_Sprite_SyncAssistSkill, GameMsg_P2C_PVP_Sprite_SyncAssistSkill.CreateMsg);
            CSingleton<CPVPGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_P2C_PVP_Sprite_SyncBossReplayBlood, GameMsg_P2C_PVP_Sprite_SyncBossReplayBlood.CreateMsg);
            CSingleton<CPVPGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_P2C_PVP_Sprite_SyncBossMpChange, GameMsg_P2C_PVP_Sprite_SyncBossMpChange.CreateMsg);
            
             #region 攻击事件
            // The two attack messages, dispatched in the 战斗中攻击 region.
            CSingleton<CPVPGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_P2C_PVP_Sprite_SyncRoleDoSkillAtk, GameMsg_P2C_PVP_Sprite_SyncRoleDoSkillAtk.CreateMsg);
            CSingleton<CPVPGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_P2C_PVP_Sprite_SyncStartAtk, GameMsg_P2C_PVP_Sprite_SyncStartAtk.CreateMsg);
            #endregion
        }

        /// <summary>
        /// Decides whether this processor handles an id by looking only at its high byte. Example:
        /// 0x8005 &amp; 0xFF00 = 0x8000, so it returns true. 0x8105 gives 0x8100 and 0x0080 gives
        /// 0x0000, so both return false. It does not consult the switch, so any id from 0x8000 to
        /// 0x80FF is claimed even if DispatchMsg has no case for it.
        /// </summary>
        public bool ContainsMsgProcesser(ushort msgId)
        {
            if ((msgId & 0xFF00) == 0x8000)
                return true;
            return false;
        }

        /// <summary>
        /// Chooses the case by msg.Type, not by the object's runtime class. Each case casts with
        /// "as", so if the class does not match the Type, the callback receives null, and handlers
        /// should allow for that. A null msg throws at msg.Type. Callbacks run synchronously inside
        /// this call, so an exception from a handler propagates to the caller.
        /// </summary>
        public void DispatchMsg(GameMsgBase msg)
        {
            // There is no default branch, so any Type without a case passes through silently.
            switch (msg.Type)
            {
                // Every case follows the same pattern: cast, test the field for null, then invoke.
                // The braces give each case its own scope, so names such as msg1 can be reused
                // from case to case.
                case GameMsgType.MSG_P2C_PVP_GameLoginRes:
                {
                    GameMsg_P2C_PVP_GameLoginRes login_res = msg as GameMsg_P2C_PVP_GameLoginRes;
                    if (LoginRes != null)
                        LoginRes(login_res);
                }
                break;
                // This is the only case that acts directly instead of invoking a callback. It
                // tells PVPClientHandle to disconnect, and it does so whatever callbacks are
                // assigned, including after RemovePVPReg.
                case GameMsgType.MSG_P2C_PVP_GameFinish:        //服务器要求结束游戏
                {
                    PVPClientHandle.DisConnect();
                }
                break;
                // The RoundScore id is routed to the SyncRoundMark callback.
                case GameMsgType.MSG_P2C_PVP_SyncRoundScore:    //结算数据
                {
                    GameMsg_P2C_SyncRoundMark msgSyncMark = msg as GameMsg_P2C_SyncRoundMark;
                    if (SyncRoundMark != null)
                        SyncRoundMark(msgSyncMark);
                }
                break;
                case GameMsgType.MSG_P2C_PVP_SyncRobot:         // 同步血量
                {
                    GameMsg_P2C_PVP_SyncRobot syncRobot = msg as GameMsg_P2C_PVP_SyncRobot;
                    if (null != SyncRobot)
                        SyncRobot(syncRobot);
                }break;
                // The remaining 1v1 cases differ only in the message class and the callback they
                // use.
                case GameMsgType.MSG_P2C_PVP_StartGame:         // 开始战斗
                {
                    GameMsg_P2C_PVP_StartGame startGameCmd = msg as GameMsg_P2C_PVP_StartGame;
                    if (null != StartGame)
                        StartGame(startGameCmd);
                }
                break;
                case GameMsgType.MSG_P2C_PVP_StartToDancing:        //服务器开始舞蹈命令    updataJs.js
                {
                    GameMsg_P2C_PVP_StartToDancing StartToDancingCmd = msg as GameMsg_P2C_PVP_StartToDancing;
                    if (null != StartToDance)
                        StartToDance(StartToDancingCmd);
                }
                break;
                #region PVP 立绘消息



                // From here on, each case serves the sprite group of callbacks that
                // RemovePVPSprite clears.
                case GameMsgType.MSG_P2C_PVP_Sprite_GameLoginRes:   //向立绘返回登录游戏命令
                {
                    GameMsg_P2C_PVP_Sprite_GameLoginRes msgres = msg as GameMsg_P2C_PVP_Sprite_GameLoginRes;
                    if (OnPVPSpriteGameLoginRes != null)
                        OnPVPSpriteGameLoginRes(msgres);
                }break;
                case GameMsgType.MSG_P2C_PVP_Sprite_StartGame:   //通知开始游戏命令
                {
                    GameMsg_P2C_PVP_Sprite_StartGame msg1 = msg as GameMsg_P2C_PVP_Sprite_StartGame;
                    if (OnPVPSpriteStartGame != null)
                        OnPVPSpriteStartGame(msg1);
                }
                break;
                #region 战斗
                // The existing comment says this message carries the battle time in seconds. The
                // field is read by the subscriber, not here.
                case GameMsgType.MSG_P2C_PVP_Sprite_StartToBattle:   //服务器玩家准备PVP战斗 updataJs.js 	DragonWorld.DragonOperationAPI.PVPSprite_StartToBattle(number time)// 战斗时间(秒)
                {
                    GameMsg_P2C_PVP_Sprite_StartToBattle msg1 = msg as GameMsg_P2C_PVP_Sprite_StartToBattle;
                    if (OnPVPSpriteStartToBattle != null)
                        OnPVPSpriteStartToBattle(msg1);
                }
                break;
                #region 复活功能

                // Client-to-server-named reborn messages are dispatched here like any server
                // message, to OnPVPSpriteReborn.
                case GameMsgType.MSG_C2P_PVP_Sprite_Reborn:
                {
                    GameMsg_C2P_PVP_SpriteReborn msg1 = msg as GameMsg_C2P_PVP_SpriteReborn;
                    if (OnPVPSpriteReborn != null)
                        OnPVPSpriteReborn(msg1);
                }
                break;
                // This response to the reborn message goes to a different callback,
                // OnPVPSpriteRebornRes, whose class lacks the GameMsg_ prefix.
                case GameMsgType.MSG_P2C_PVP_Sprite_RebornRes:
                {
                    MSG_P2C_PVP_Sprite_RebornRes msg1 = msg as MSG_P2C_PVP_Sprite_RebornRes;
                    if (OnPVPSpriteRebornRes != null)
                        OnPVPSpriteRebornRes(msg1);
                }
                break;
                #endregion


                // The Res cases below answer the local player's own actions.
                case GameMsgType.MSG_P2C_PVP_Sprite_RoleShowTimeStartRes:       //玩家执行自己播放SHOWTIME以后服务器调用DragonWorld.DragonOperationAPI.PVPSprite_RoleShowTimeStartRes来通知小妖精执行动画；
                {
                    GameMsg_P2C_PVP_Sprite_RoleShowTimeStartRes msg1 = msg as GameMsg_P2C_PVP_Sprite_RoleShowTimeStartRes;
                    if (OnPVPSpriteRoleShowTimeStartRes != null)
                        OnPVPSpriteRoleShowTimeStartRes(msg1);
                }
                break;
                // According to the existing comment, this fires for the player's own speed change
                // as well, which keeps the C# side uniform.
                case GameMsgType.MSG_P2C_PVP_Sprite_SetGameSpeedRes://本玩家设置游戏速度返回调用DragonWorld.DragonOperationAPI.PVPSprite_SetGameSpeedRes(number speed, number result) speed设置的速度 result 设置结果,为了C#代码能够统一同时也响应自己设置游戏速度
                {
                    GameMsg_P2C_PVP_Sprite_SetGameSpeedRes msgsetspeed = msg as GameMsg_P2C_PVP_Sprite_SetGameSpeedRes;
                    if (OnPVPSpriteSetGameSpeedRes != null)
                        OnPVPSpriteSetGameSpeedRes(msgsetspeed);
                }
                break;
                case GameMsgType.MSG_P2C_PVP_Sprite_AutoGameRes://本玩家设置游戏自动返回调用DragonWorld.DragonOperationAPI.PVPSprite_AutoGameRes(number bAuto, number result) 参数bAuto 0手动 1自动，，为了C#代码能够统一同时也响应自己自动游戏
                {
                    GameMsg_P2C_PVP_Sprite_AutoGameRes msgAutoGame = msg as GameMsg_P2C_PVP_Sprite_AutoGameRes;
                    if (OnPVPSpriteAutoGameRes != null)
                        OnPVPSpriteAutoGameRes(msgAutoGame);
                }
                break;



                // The next three cases carry setup data for the battle: NPCs, own rank, and team
                // skills and icons.
                case GameMsgType.MSG_P2C_PVP_Sprite_SyncWarRankNpc:   //初始化战斗NPC汇报
                {
                    GameMsg_P2C_PVP_Sprite_SyncWarRankNpc msg1 = msg as GameMsg_P2C_PVP_Sprite_SyncWarRankNpc;
                    if (OnPVPSpriteSyncWarRankNpc != null)
                        OnPVPSpriteSyncWarRankNpc(msg1);
                }
                break;
                case GameMsgType.MSG_P2C_PVP_Sprite_SyncWarRank://初始化自己的战斗等级
                {
                    GameMsg_P2C_PVP_Sprite_SyncWarRank msg1 = msg as GameMsg_P2C_PVP_Sprite_SyncWarRank;
                    if (OnPVPSpriteSyncWarRank != null)
                        OnPVPSpriteSyncWarRank(msg1);
                }
                break;
                // The id's doubled "Sync" does not appear in the class or callback name.
                case GameMsgType.MSG_P2C_PVP_Sprite_SyncSyncTeamRole://初始化自己的4个技能ID和5个成阵队员的Icon
                {
                    GameMsg_P2C_PVP_Sprite_SyncTeamRole msg1 = msg as GameMsg_P2C_PVP_Sprite_SyncTeamRole;
                    if (OnPVPSpriteSyncTeamRole != null)
                        OnPVPSpriteSyncTeamRole(msg1);
                }
                break;
                // Buff removal and addition arrive as separate ids with separate callbacks, so a
                // handler for one never sees the other.
                case GameMsgType.MSG_P2C_PVP_Sprite_SyncDelBuff://同步delBuff DragonWorld.DragonOperationAPI.PVPSprite_SyncDelBuff(uint sessionid, int buffid)  sessionid 角色UID buffid 无意义的ID;
                {
                    GameMsg_P2C_PVP_Sprite_SyncDelBuff msg1 = msg as GameMsg_P2C_PVP_Sprite_SyncDelBuff;
                    if (OnPVPSpriteSyncDelBuff != null)
                        OnPVPSpriteSyncDelBuff(msg1);
                }
                break;
                case GameMsgType.MSG_P2C_PVP_Sprite_SyncAddBuff://同步addBuff DragonWorld.DragonOperationAPI.PVPSprite_SyncAddBuff(uint sessionid, int buffid)  sessionid 角色UID buffid 无意义的ID;
                {
                    GameMsg_P2C_PVP_Sprite_SyncAddBuff msg1 = msg as GameMsg_P2C_PVP_Sprite_SyncAddBuff;
                    if (OnPVPSpriteSyncAddBuff != null)
                        OnPVPSpriteSyncAddBuff(msg1);
                }
                break;
                // The BossShowTimeStart message fires OnPVPSpriteSyncShowTimeStart, whose name
                // leaves out "Boss".
                case GameMsgType.MSG_P2C_PVP_Sprite_SyncBossShowTimeStart:   //服务器广播BOSS秀开始
                {
                    GameMsg_P2C_PVP_Sprite_SyncBossShowTimeStart msg1 = msg as GameMsg_P2C_PVP_Sprite_SyncBossShowTimeStart;
                    if (OnPVPSpriteSyncShowTimeStart != null)
                        OnPVPSpriteSyncShowTimeStart(msg1);
                }
                break;
                case GameMsgType.MSG_P2C_PVP_Sprite_SyncRoleShowTimeEnd://服务器广播玩家秀结束
                {
                    GameMsg_P2C_PVP_Sprite_SyncRoleShowTimeEnd msg1 = msg as GameMsg_P2C_PVP_Sprite_SyncRoleShowTimeEnd;
                    if (OnPVPSpriteRoleShowTimeEnd != null)
                        OnPVPSpriteRoleShowTimeEnd(msg1);
                }
                break;
                // The speed and auto-play broadcasts below are the server's notices to all
                // players, unlike the Res cases above, which answer the local request.
                case GameMsgType.MSG_P2C_PVP_Sprite_SyncSetGameSpeed://服务器广播玩家的游戏速度 DragonWorld.DragonOperationAPI.PVPSprite_SyncSetGameSpeed(number speed) speed设置的速度;
                {
                    GameMsg_P2C_PVP_Sprite_SyncSetGameSpeed msgspeed = msg as GameMsg_P2C_PVP_Sprite_SyncSetGameSpeed;
                    if (OnPVPSpriteSyncGameSpeed != null)
                        OnPVPSpriteSyncGameSpeed(msgspeed);
                }
                break;
                case GameMsgType.MSG_P2C_PVP_Sprite_SyncAutoGame://服务器广播玩家是否为自动游戏 DragonWorld.DragonOperationAPI.PVPSprite_SyncAutoGame(number bAuto) 参数bAuto 0手动 1自动;
                {
                    GameMsg_P2C_PVP_Sprite_SyncAutoGame msgAutoGame = msg as GameMsg_P2C_PVP_Sprite_SyncAutoGame;
                    if (OnPVPSpriteSyncAutoGame != null)
                        OnPVPSpriteSyncAutoGame(msgAutoGame);
                }
                break;
                #endregion
                #region 战斗中攻击
                // The two attack messages go to callbacks named OnSprite..., without the PVP
                // prefix their fields have elsewhere.
                case GameMsgType.MSG_P2C_PVP_Sprite_SyncRoleDoSkillAtk:   //设置某个角色执行攻击
                {
                    GameMsg_P2C_PVP_Sprite_SyncRoleDoSkillAtk msg1 = msg as GameMsg_P2C_PVP_Sprite_SyncRoleDoSkillAtk;
                    if (OnSpriteSyncRoleDoSkillAtk != null)
                        OnSpriteSyncRoleDoSkillAtk(msg1);
                }
                break;
                case GameMsgType.MSG_P2C_PVP_Sprite_SyncStartAtk://发动攻击
                {
                    GameMsg_P2C_PVP_Sprite_SyncStartAtk msg1 = msg as GameMsg_P2C_PVP_Sprite_SyncStartAtk;
                    if (OnSpriteSyncStartAtk != null)
                        OnSpriteSyncStartAtk(msg1);
                }
                break;
                #endregion
                #region 立绘战斗结束
                // The three end-of-battle cases each invoke their own callback and do not touch
                // the connection, unlike the 1v1 GameFinish case.
                case GameMsgType.MSG_P2C_PVP_Sprite_SyncGameEnd://服务器发送游戏结束同步返回调用DragonWorld.DragonOperationAPI.PVPSprite_SyncGameEnd() 无参数;
                {
                    GameMsg_P2C_PVP_Sprite_SyncGameEnd msg1 = msg as GameMsg_P2C_PVP_Sprite_SyncGameEnd;
                    if (OnPVPSpriteSyncGameEnd != null)
                        OnPVPSpriteSyncGameEnd(msg1);
                }
                break;
                case GameMsgType.MSG_P2C_PVP_Sprite_GameFinish://服务器发送游戏资源释放返回DragonWorld.DragonOperationAPI.PVPSprite_GameFinish() 无参数;
                {
                    GameMsg_P2C_PVP_Sprite_GameFinish msg1 = msg as GameMsg_P2C_PVP_Sprite_GameFinish;
                    if (OnPVPSpriteGameFinish != null)
                        OnPVPSpriteGameFinish(msg1);
                }
                break;
                // The existing comment distinguishes active (0) from passive (1) exits carried by
                // the message. Exits caused by following another player do not produce this
                // message.
                case GameMsgType.MSG_P2C_PVP_Sprite_SyncExitGame://服务器发送退出游戏返回调用DragonWorld.DragonOperationAPI.PVPSprite_SyncGameRes(number type) type 0 主动退出 1 被动退出，跟随导致的退出不会收到这个通知;
                {
                    GameMsg_P2C_PVP_Sprite_SyncExitGame msg1 = msg as GameMsg_P2C_PVP_Sprite_SyncExitGame;
                    if (OnPVPSpriteSyncExitGame != null)
                        OnPVPSpriteSyncExitGame(msg1);
                }
                break;
                #endregion
                #region 自动挡

                // The auto-play region starts here. Its first two cases bracket an automatic
                // show-time with start and end messages.
                case GameMsgType.MSG_P2C_PVP_Sprite_SyncAutoGameShowtimeStart:   //服务器广播自动游戏Showtime开始
                {
                    GameMsg_P2C_PVP_Sprite_SyncAutoGameShowtimeStart msg1 = msg as GameMsg_P2C_PVP_Sprite_SyncAutoGameShowtimeStart;
                    if (OnPVPSpriteSyncAutoGameShowtimeStart != null)
                        OnPVPSpriteSyncAutoGameShowtimeStart(msg1);
                }
                break;
                // The id and class say BossShowTimeEnd, while the field comment calls it the
                // auto-play show-time end.
                case GameMsgType.MSG_P2C_PVP_Sprite_SyncBossShowTimeEnd://服务器广播自动游戏Showtime结束
                {
                    GameMsg_P2C_PVP_Sprite_SyncBossShowTimeEnd msg1 = msg as GameMsg_P2C_PVP_Sprite_SyncBossShowTimeEnd;
                    if (OnPVPSpriteSyncBossShowTimeEnd != null)
                        OnPVPSpriteSyncBossShowTimeEnd(msg1);
                }
                break;
                // Role blood, boss blood and boss MP changes each have their own case, so one
                // subscriber does not receive the others' updates.
                case GameMsgType.MSG_P2C_PVP_Sprite_SyncRoleReplyBlood://同步血量
                {
                    GameMsg_P2C_PVP_Sprite_SyncRoleReplyBlood msg1 = msg as GameMsg_P2C_PVP_Sprite_SyncRoleReplyBlood;
                    if (OnPVPSpriteSyncRoleReplyBlood != null)
                        OnPVPSpriteSyncRoleReplyBlood(msg1);
                }
                break;
                case GameMsgType.MSG_P2C_PVP_Sprite_SyncAssistSkill:
                {
                    GameMsg_P2C_PVP_Sprite_SyncAssistSkill msg1 = msg as GameMsg_P2C_PVP_Sprite_SyncAssistSkill;
                    if (OnPVPSpriteSyncAssistSkill != null)
                        OnPVPSpriteSyncAssistSkill(msg1);
                }
                    break;
                case GameMsgType.MSG_P2C_PVP_Sprite_SyncBossReplayBlood://同步血量
                {
                    GameMsg_P2C_PVP_Sprite_SyncBossReplayBlood msg1 = msg as GameMsg_P2C_PVP_Sprite_SyncBossReplayBlood;
                    if (OnPVPSpriteSyncBossReplayBlood != null)
                        OnPVPSpriteSyncBossReplayBlood(msg1);
                }
                break;
                // The last case in the switch. New ids need a case added before the region ends.
                case GameMsgType.MSG_P2C_PVP_Sprite_SyncBossMpChange://同步怒气
                {
                    GameMsg_P2C_PVP_Sprite_SyncBossMpChange msg1 = msg as GameMsg_P2C_PVP_Sprite_SyncBossMpChange;
                    if (OnPVPSpriteSyncBossMpChange != null)
                        OnPVPSpriteSyncBossMpChange(msg1);
                }
                break;
                #endregion

                #endregion
            }
        }

        /// <summary>
        /// Assigning null drops every subscriber of each 1v1 callback, including the whole chain
        /// built with +=. Afterwards DispatchMsg skips those messages, though the GameFinish case
        /// still disconnects. Sprite callbacks are left untouched.
        /// </summary>
        public void RemovePVPReg()
        {
            LoginRes = null;
            GameFinish = null;
            SyncRoundMark = null;
            SyncRobot = null;
            StartGame = null;
            StartToDance = null;
        }
        /// <summary>
        /// Resets all 28 sprite callbacks and leaves the 1v1 group alone. To detach everything,
        /// call both Remove methods. Any new sprite field must be added here, or its subscriber
        /// stays attached.
        /// </summary>
        public void RemovePVPSprite()
        {
            OnPVPSpriteGameLoginRes = null;
            OnPVPSpriteStartGame = null;
            OnPVPSpriteStartToBattle = null;
            OnPVPSpriteReborn = null;
            OnPVPSpriteRebornRes = null;
            OnPVPSpriteRoleShowTimeStartRes = null;
            OnPVPSpriteSetGameSpeedRes = null;
            OnPVPSpriteAutoGameRes = null;
            OnPVPSpriteSyncWarRankNpc = null;
            OnPVPSpriteSyncWarRank = null;
            OnPVPSpriteSyncTeamRole = null;
            OnPVPSpriteSyncDelBuff = null;
            OnPVPSpriteSyncAddBuff = null;
            OnPVPSpriteSyncShowTimeStart = null;
            OnPVPSpriteRoleShowTimeEnd = null;
            OnPVPSpriteSyncGameSpeed = null;
            OnPVPSpriteSyncAutoGame = null;
            OnPVPSpriteSyncGameEnd = null;
            OnPVPSpriteGameFinish = null;
            OnPVPSpriteSyncExitGame = null;
            OnPVPSpriteSyncAutoGameShowtimeStart = null;
            OnPVPSpriteSyncBossShowTimeEnd = null;
            OnPVPSpriteSyncRoleReplyBlood = null;
            OnPVPSpriteSyncAssistSkill = null;
            OnPVPSpriteSyncBossReplayBlood = null;
            OnPVPSpriteSyncBossMpChange = null;
            OnSpriteSyncRoleDoSkillAtk = null;
            OnSpriteSyncStartAtk = null;
        }
    }
}
