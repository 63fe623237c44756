/*
 * Routes incoming game messages to the handler objects that own their ids, and drives the TCP
 * connection each frame. Init builds every C# message processer, lets each register its message
 * ids, then creates and starts the connection; InitXLuaProgresser separately sets up the Lua-side
 * processer. Each Update first drains msgQueue through ProcessMsg and then asks the connection to
 * send pending output. A dequeued message goes to the Lua processer if it claims the id, otherwise
 * to the first C# processer in registration order that does, and otherwise is logged as unhandled
 * and dropped.
 */
using System.Collections.Generic;
using JallaRa.Network.Utility;

namespace JallaRa
{

    /// <summary>
    /// Reached through CSingleton, so the processers, queue and connection held here are shared by
    /// every caller of the singleton.
    /// </summary>
    public class CGameClient : CSingleton<CGameClient>
    {

        public JallaRa.Network.MsgMap msgMap;
        /// <summary>
        /// Created only at the end of Init, so Update must not run before Init has completed.
        /// </summary>
        public JallaRa.Network.TCPConnect net;

		//每个协议对应一个
		public JallaRa.Network.LoginMsgProcesser loginProcesser;
        public JallaRa.Network.ConnectMsgProcesser connectProcesser;
        public JallaRa.Network.PlayerMsgProcesser playerProcesser;
        public JallaRa.Network.MallMsgProcesser mallProcesser;
        public JallaRa.Network.RoomMsgProcesser roomProcesser;
        public JallaRa.Network.ChatMsgProcesser chatProcesser;
        public JallaRa.Network.QuestMsgProgresser questMsgProgresser;
        public JallaRa.Network.FriendMsgProcesser friendProgresser;
        public JallaRa.Network.MailMsgProcesser mailProgresser;
        public JallaRa.Network.SyncMsgProgresser syncMsgProgresser;
        public JallaRa.Network.CheckInMsgProcesser checkInMsgProgresser;
        public JallaRa.Network.StarSignMsgProcesser starSignMsgProgresser;
        public JallaRa.Network.RankMsgProgresser rankMsgProgresser;
        public JallaRa.Network.VIPMsgProgresser vipMsgProgresser;
        public JallaRa.Network.DancePartyMsgProcesser dancePartyMsgProcesser;
        public JallaRa.Network.DanceGroupMsgProcesser danceGroupMsgProcesser;
        public JallaRa.Network.CoupleMsgProcesser coupleMsgProcesser;
        public JallaRa.Network.SpriteMsgProgresser spriteMsgProcesser;
        public JallaRa.Network.StarlightTheatreMsgProgresser starlightTheatreMsgProcesser;
        public JallaRa.Network.ActivityMsgProgresser activityMsgProcesser;
        public JallaRa.Network.ItemMsgProgresser itemMsgProcesser;
        public JallaRa.Network.IdolMsgProgresser idolMsgProcesser; // 偶像好感度协议
        public JallaRa.Network.AchievementProgresser achievementProgresser;
        public JallaRa.Network.BabyMsgProgresser babyProgresser;
        public JallaRa.Network.BlindBoxMsgProgresser blindBoxProgresser;
        public JallaRa.Network.WorldMsgProgresser worldProgresser;
        public JallaRa.Network.PartyProcesser partyProcesser;
        public JallaRa.Network.FamilyMsgProcesser familyProcesser;
        public JallaRa.Network.FishProcesser fishProcesser;
        public JallaRa.Network.DiscolorProgresser discolorProgresser;
        public JallaRa.Network.HomeMsgProcesser homeProgresser;
        public JallaRa.Network.CasualBattleProgresser casualBattleProgresser;
        public JallaRa.Network.AntiAddictionProgresser antiAddictionProgresser;
        public JallaRa.Network.SongZiShopProgresser songziProgresser;
        public JallaRa.Network.MasterProgresser masterProgresser;
        public JallaRa.Network.MiniGameFashionBattleProgresser miniGameFashionBattleProgresser;
        public JallaRa.Network.DreamIsLandProgresser dreamIsLandProgresser;
        public JallaRa.Network.FBNewFuncProgresser fbNewFuncProgresser; // FB时装大赛新功能
         public JallaRa.Network.DanceCompanyProgresser danceCompanyProgresser;
        /// <summary>
        /// Kept out of msgProcessers and checked first in ProcessMsg, so a Lua registration for an
        /// id takes precedence over any C# processer registered for the same id.
        /// </summary>
        private JallaRa.Network.IXLuaMsgProcesser xLuaMsgProcesser;

        /// <summary>
        /// Calling this again discards all existing processers and queued messages and creates a
        /// new connection, so any references held to the old processers go stale.
        /// </summary>
        public void Init()
        {
            msgMap = new JallaRa.Network.MsgMap();
            // Messages queued before this point are dropped without being dispatched.
            msgQueue.Clear();
            msgProcessers.Clear();

			//每个协议对应一个
			loginProcesser = new JallaRa.Network.LoginMsgProcesser();
            connectProcesser = new JallaRa.Network.ConnectMsgProcesser();
            mallProcesser = new JallaRa.Network.MallMsgProcesser();
            playerProcesser = new JallaRa.Network.PlayerMsgProcesser();
            chatProcesser = new JallaRa.Network.ChatMsgProcesser();
            
			//每个协议对应一个

            msgProcessers.Add(loginProcesser);
			// Insertion order is dispatch priority: ProcessMsg stops at the first processer that
			// claims an id, so if two processers registered the same id, the one added earlier
			// here receives every such message.
			msgProcessers.Add(connectProcesser);
            msgProcessers.Add(mallProcesser);
            msgProcessers.Add(playerProcesser);
            msgProcessers.Add(chatProcesser);

            roomProcesser = new JallaRa.Network.RoomMsgProcesser();
            msgProcessers.Add(roomProcesser);

            questMsgProgresser = new JallaRa.Network.QuestMsgProgresser();
            msgProcessers.Add(questMsgProgresser);

            friendProgresser = new JallaRa.Network.FriendMsgProcesser();
            msgProcessers.Add(friendProgresser);

            mailProgresser = new JallaRa.Network.MailMsgProcesser();
            msgProcessers.Add(mailProgresser);

            syncMsgProgresser = new JallaRa.Network.SyncMsgProgresser();
            msgProcessers.Add(syncMsgProgresser);

            checkInMsgProgresser = new JallaRa.Network.CheckInMsgProcesser();
            msgProcessers.Add(checkInMsgProgresser);
            
            starSignMsgProgresser = new JallaRa.Network.StarSignMsgProcesser();
            msgProcessers.Add(starSignMsgProgresser);

            rankMsgProgresser = new JallaRa.Network.RankMsgProgresser();
            msgProcessers.Add(rankMsgProgresser);

            vipMsgProgresser = new JallaRa.Network.VIPMsgProgresser();
            msgProcessers.Add(vipMsgProgresser);
            
            dancePartyMsgProcesser = new JallaRa.Network.DancePartyMsgProcesser();
            msgProcessers.Add(dancePartyMsgProcesser);
            
            danceGroupMsgProcesser = new JallaRa.Network.DanceGroupMsgProcesser();
            msgProcessers.Add(danceGroupMsgProcesser);
            
            coupleMsgProcesser = new JallaRa.Network.CoupleMsgProcesser();
            msgProcessers.Add(coupleMsgProcesser);
            
            spriteMsgProcesser = new JallaRa.Network.SpriteMsgProgresser();
            msgProcessers.Add(spriteMsgProcesser);
            
            starlightTheatreMsgProcesser = new JallaRa.Network.StarlightTheatreMsgProgresser();
            msgProcessers.Add(starlightTheatreMsgProcesser);
            
            activityMsgProcesser = new JallaRa.Network.ActivityMsgProgresser();
            msgProcessers.Add(activityMsgProcesser);

            itemMsgProcesser = new JallaRa.Network.ItemMsgProgresser();
            msgProcessers.Add(itemMsgProcesser);

            idolMsgProcesser = new JallaRa.Network.IdolMsgProgresser();
            msgProcessers.Add(idolMsgProcesser);

            achievementProgresser = new JallaRa.Network.AchievementProgresser();
            msgProcessers.Add(achievementProgresser);

            babyProgresser = new JallaRa.Network.BabyMsgProgresser();
            msgProcessers.Add(babyProgresser);

            blindBoxProgresser = new JallaRa.Network.BlindBoxMsgProgresser();
            msgProcessers.Add(blindBoxProgresser);

            worldProgresser = new JallaRa.Network.WorldMsgProgresser();
            msgProcessers.Add(worldProgresser);
            
            partyProcesser = new JallaRa.Network.PartyProcesser();
            msgProcessers.Add(partyProcesser);

            familyProcesser = new JallaRa.Network.FamilyMsgProcesser();
            msgProcessers.Add(familyProcesser);
            
            fishProcesser = new JallaRa.Network.FishProcesser();
            msgProcessers.Add(fishProcesser);
            
            discolorProgresser = new JallaRa.Network.DiscolorProgresser();
            msgProcessers.Add(discolorProgresser);
            
            homeProgresser = new JallaRa.Network.HomeMsgProcesser();
            msgProcessers.Add(homeProgresser);
            
            casualBattleProgresser = new JallaRa.Network.CasualBattleProgresser();
            msgProcessers.Add(casualBattleProgresser);
            
            antiAddictionProgresser = new JallaRa.Network.AntiAddictionProgresser();
            msgProcessers.Add(antiAddictionProgresser);
            
            songziProgresser = new JallaRa.Network.SongZiShopProgresser();
            msgProcessers.Add(songziProgresser);
            
            masterProgresser = new JallaRa.Network.MasterProgresser();
            msgProcessers.Add(masterProgresser);

            miniGameFashionBattleProgresser = new JallaRa.Network.MiniGameFashionBattleProgresser();
            msgProcessers.Add(miniGameFashionBattleProgresser);

            dreamIsLandProgresser = new JallaRa.Network.DreamIsLandProgresser();
            msgProcessers.Add(dreamIsLandProgresser);

            fbNewFuncProgresser = new JallaRa.Network.FBNewFuncProgresser();
            msgProcessers.Add(fbNewFuncProgresser);

            danceCompanyProgresser = new JallaRa.Network.DanceCompanyProgresser();
            msgProcessers.Add(danceCompanyProgresser);

            // Registration runs only after every processer exists and is in the list, so each
            // registration happens once per Init call.
            foreach (var msgProcesser in msgProcessers)
            {
                msgProcesser.RegMsgConstruct();
            }

            // The connection is created last, after all handlers are registered.
            net = new JallaRa.Network.TCPConnect();
            net.InitServerConnect();
        }

        // 初始化xlua消息
        public void InitXLuaProgresser()
        {
            // ProcessMsg dereferences this field for every message without a null check, so this
            // must run before any message is processed by Update.
            xLuaMsgProcesser = new JallaRa.Network.XLuaMsgProgresser();
            xLuaMsgProcesser.RegMsgConstruct();
        }

        /// <summary>
        /// Dispatch runs before sending, so anything a handler queues for output in this frame goes
        /// out in the same Update call.
        /// </summary>
        public void Update()
        {
			ProcessMsg();
            net.TrySendMsg();
        }

        /// <summary>
        /// Public so other code can enqueue; this class only dequeues, and ProcessMsg empties it
        /// completely on each Update.
        /// </summary>
        public Queue<JallaRa.Network.XLuaGameMsgBase> msgQueue = new Queue<JallaRa.Network.XLuaGameMsgBase>();
        private List<JallaRa.Network.IMsgProcesser> msgProcessers = new List<JallaRa.Network.IMsgProcesser>();
		/// <summary>
		/// Only meaningful within one pass of the ProcessMsg loop; it is reset for every message.
		/// </summary>
		private bool isMsgProcess = false;

        /// <summary>
        /// Handlers run synchronously on the caller's thread, one message at a time, in arrival
        /// order. A message enqueued by a handler during this loop is handled in the same call,
        /// because the loop re-checks Count each time.
        /// </summary>
        private void ProcessMsg()
        {
			while (msgQueue.Count > 0)
			{
				// Each message is removed before dispatch, so a message that no processer accepts
				// is logged and then lost, not retried.
				var _gameMsg = msgQueue.Dequeue();

				isMsgProcess = false;
                // Lua handlers are consulted first; when one matches, the C# list is not searched
                // at all.
                if (xLuaMsgProcesser.ContainsMsgProcesser(_gameMsg.MsgId))
				{
					isMsgProcess = true;
					xLuaMsgProcesser.DispatchMsg(_gameMsg);
				}
                else
				{
                    // Linear search over the registered processers: with the list order from Init,
                    // an id claimed only by the mail and sync processers would go to the mail
                    // processer, since it was added before sync.
                    for (int i = 0; i < msgProcessers.Count; i++)
                    {
						if (msgProcessers[i].ContainsMsgProcesser(_gameMsg.MsgId))
						{
							isMsgProcess = true;
							// Casting through object lets the XLua-typed message be passed to the
							// C# handler; at runtime this throws InvalidCastException if the
							// queued object is not a GameMsgBase.
							msgProcessers[i].DispatchMsg((JallaRa.Network.GameMsgBase)(object)_gameMsg);
							break;
						}
                    }
				}

				// Reached when neither the Lua processer nor any C# processer claims the id,
				// including ids registered by no one.
				if (!isMsgProcess)
				{
					CSingleton<CTrace>.Singleton.warn("can't find msg processer. msg id = {0}", _gameMsg.MsgId);
				}
			}
        }
    }
}
