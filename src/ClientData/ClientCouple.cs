/*
 * Client-side cache and request layer for couple features, kept as one singleton. RegisterMessage
 * wires server pushes into handlers that update the cached couple info, love letters, couple
 * actions, diary, meet-matching state and ring state, then notify listeners through string-keyed
 * Messenger broadcasts. Most outgoing requests show a wait indicator that their reply callback
 * hides before it broadcasts the server's result code. The CoupleInfo setter is where becoming or
 * leaving a couple is announced, and ClearCouple resets the related state. Update drives a
 * per-frame meet cooldown countdown seeded by CalTotlaTime, while diary posts and reads go over
 * HTTP to the package's photo server instead of the game connection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Common;
using Common.Messenger;
using UnityEngine;
using UnityEngine.Networking;
using JallaRa;
using JallaRa.Network.Utility;

namespace ClientData
{
    public class ClientCouple : CSingleton<ClientCouple>, IClentDataProcesser
    {
        /// <summary>
        /// Event keys for Messenger broadcasts. The ones used below are sent with the argument
        /// types shown at each Broadcast call, so a listener has to register with those same types.
        /// </summary>
        public static string CheckLoveLetter = "CheckLoveLetter";

        public static string str_LoverCreateWeedingRoom = "LoverCreateWeedingRoom";

        public static string str_ApplyForDivorceRes = "ApplyForDivorceRes";

        public static string str_CoupleCheckInRes = "CoupleCheckInRes";

        public static string str_CoupleMakeUpCheckInRes = "CoupleMakeUpCheckInRes";

        public static string str_CouplePublishRes = "CouplePublishRes";

        public static string str_LoveTreeReawrdRes = "LoveTreeReawrdRes";

        public static string str_RingLevelUpRes = "RingLevelUpRes";

        public static string str_UseRingEffectRes = "UseRingEffectRes";

		public static string str_UseRingRes = "UseRingRes";

        public static string str_OpenNewRingEffectRes = "OpenNewRingEffectRes";

        public static string str_KeepRingLevelRes = "KeepRingLevelRes";

        public static string str_RingNotifyEquipEffect = "RingNotifyEquipEffect";

        public static string str_UpdateEquipedRingEffect = "UpdateEquipedRingEffect";

        public static string str_UpdateEquipedRing = "UpdateEquipedRing";

        public static string str_UpdateCoupleStar = "UpdateCoupleStar";

		/// <summary>
		/// Holds at most one callback in practice, because ListenCoupleActionDone assigns it with =
		/// rather than adding to it.
		/// </summary>
		public event Action CoupleAcionDone;

		/// <summary>
		/// Builds a new list on every read, so changing the result does not touch m_coupleActions.
		/// An empty list means either no action is marked used or no sync has arrived yet.
		/// </summary>
		public List<uint> UsedCoupleActions
		{
			get
			{
				List<uint> list = new List<uint>();
				for (int i = 0; i < m_coupleActions.Count; i++)
				{
					CoupleAction coupleAction = m_coupleActions[i];
					if (coupleAction.m_bUsed)
					{
						list.Add(coupleAction.m_nID);
					}
				}
				return list;
			}
		}

		/// <summary>
		/// Replaces any earlier listener. If the action list is already loaded, the callback runs
		/// at once. Otherwise it runs when the first sync arrives, and again after every later
		/// sync.
		/// </summary>
		public void ListenCoupleActionDone(Action done)
		{
			CoupleAcionDone = done;
            this.CheckCoupleActionDone();
        }

        private void CheckCoupleActionDone()
        {
            // Both conditions are needed. Without the loaded flag, a listener registered early
            // would be told that actions are ready while the list is still empty.
            if (coupleActionLoaded && CoupleAcionDone != null)
            {
                CoupleAcionDone();
            }
        }

        void IClentDataProcesser.RegisterMessage()
        {
            // Registering the handlers is also where the login flag is raised, so the flag turns
            // true as soon as this processor is registered.
            GameDefineAot.IsLogined = true;
            AppInterface.ClientHandle.RegMsg_Couple_PushCoupleInfo(delegate (GameMSG_S2C_PushCoupleInfo r)
            {
                CoupleInfo = r.m_coupleInfo;
            });
            AppInterface.ClientHandle.RegMsg_Couple_LoveLetterReply(delegate (GameMSG_S2C_LoveLetterReply r)
            {
                // A non-empty error string is treated as a localization key and shown as a tip. In
                // that case the accept and refuse branches are skipped.
                if (!string.IsNullOrEmpty(r.m_replyLoveLetter.m_strError))
                {
                    UIMessageMgr.ShowMessageTips(Localization.Get(r.m_replyLoveLetter.m_strError));
                }
                else
                {
                    string coupleName = null;
                    // The partner's name is read from the couple info carried in the reply,
                    // because CoupleInfo has not been assigned yet at this point. If the lookup
                    // fails, coupleName stays null, and string.Format then inserts nothing for it.
                    TryGetCoupleName(RoleId, r.m_replyLoveLetter.m_CoupleInfo, out coupleName);
                    if (r.m_replyLoveLetter.m_bAccept)
                    {
                        Modules.UI.UI_BecomeLoversWnd.Create();
                        // Assigning through the property fires the single-to-couple transition in
                        // the setter. The diary and publish count are then reset so that no data
                        // from an earlier partner is left.
                        CoupleInfo = r.m_replyLoveLetter.m_CoupleInfo;
                        this.m_CoupleDiary = new CoupleDiary();
                        this.m_PublishCount = 0u;
                        ResetUI();
                        CSingleton<ClientBaby>.Singleton.GetBabies(null);
                    }
                    else
                    {
                        UIMessageMgr.ShowMessageBoxOnlyOK(string.Format(Localization.Get("{0}拒绝与你结为情侣."), coupleName));
                    }
                }
            });
            AppInterface.ClientHandle.RegMsg_Couple_NotifySeparated(delegate (GameMsg_S2C_NotifydHasBeenSeparated r)
            {
                Messenger<bool>.Broadcast(MessengerEventDef.Baby_IsCanCarryInRoom, false);
                UIMessageMgr.ShowMessageBoxOnlyOK(string.Format(Localization.Get("你被{0}分手了"), r.m_strSeparatedBy));
                ClearCouple();
            });
            AppInterface.ClientHandle.RegMsg_Couple_ReceiveCoupleRequest(delegate (GameMsg_S2C_ReceiveCoupleRequest r)
            {
                LoveLetterStyle style = LoveLetterStyle.Normal;
                // Confession type 0 maps to Normal and 1 maps to Special. Any other value also
                // falls back to Normal and is logged, so an unknown type still produces a letter.
                switch (r.m_nConfessionType)
                {
                    default:
                        style = LoveLetterStyle.Normal;
                        Debug.Log("Unknown LoveLetterStyle: " + r.m_nConfessionType);
                        break;
                    case 0:
                        style = LoveLetterStyle.Normal;
                        break;
                    case 1:
                        style = LoveLetterStyle.Special;
                        break;
                }
                LoveLetter letter = new LoveLetter(r.m_nSenderID, r.m_nSex, r.m_strSenderName, r.m_strConfession, style);
                // Letters are appended without checking the sender, so two requests from the same
                // sender give two entries until they are removed with ClearLoveLetter or
                // ClearAllLoveLetters.
                m_loveLetters.Add(letter);
                Messenger.Broadcast(CheckLoveLetter);
            });
            AppInterface.ClientHandle.RegMsg_Couple_UpdateCoupleIntimacy(delegate (GameMSG_S2C_UpdateCoupleIntimacy r)
            {
                // Intimacy is stored only while a couple exists, but the player-info refresh is
                // broadcast in either case.
                if (CoupleInfo != null)
                {
                    CoupleInfo.m_nIntimacy = (int)r.m_nIntimacy;
                }
                ResetUI();
            });
            AppInterface.ClientHandle.RegMsg_Couple_UpdateCoupleName(delegate (GameMSG_S2C_UpdateCoupleName r)
            {
                if (CoupleInfo != null)
                {
                    // The name field of the partner's slot is overwritten.
                    if (CoupleId == CoupleInfo.m_nMaleID)
                    {
                        CoupleInfo.m_strMaleName = r.m_strNewName;
                    }
                    else
                    {
                        CoupleInfo.m_strFemaleName = r.m_strNewName;
                    }
                }
                ResetUI();
            });
            AppInterface.ClientHandle.RegMsg_Couple_NotifyChangeLoveDeclaration(delegate (GameMSG_S2C_NotifyChangeLoveDeclaration r)
            {
                if (CoupleInfo != null)
                {
                    // The declaration goes to whichever slot's role id matches the sender. If the
                    // id matches neither slot, nothing changes, but the UI is still refreshed.
                    if (r.m_nRoleID == CoupleInfo.m_nMaleID)
                    {
                        CoupleInfo.m_strMaleDeclaration = r.m_strLoveDeclaration;
                    }
                    else if (r.m_nRoleID == CoupleInfo.m_nFemaleID)
                    {
                        CoupleInfo.m_strFemaleDeclaration = r.m_strLoveDeclaration;
                    }
                }
                ResetUI();
            });
            AppInterface.ClientHandle.RegMsg_NotifyCreateWeddingRoom(delegate (GameMsg_S2C_NotifyCreateWeddingRoom r)
            {
                // The room id and password are stored before the broadcast so that listeners can
                // read them back through LoversCreateRoomID and LoversCreateRoomPwd.
                LoversCreateRoomID = r.m_nRoomID;
                LoversCreateRoomPwd = r.m_strPassword;
                Messenger.Broadcast(str_LoverCreateWeedingRoom);
            });
            AppInterface.ClientHandle.RegMsg_NotifyDivorced(delegate (GameMsg_S2C_NotifyDivorced r)
            {
                uint coupleId = 0u;
                if (CoupleInfo != null)
                {
                    string empty = string.Empty;
                    // The partner's id and name are looked up before ClearCouple runs below. After
                    // that call CoupleInfo is null and the name could no longer be found.
                    CoupleInfo.TryGetCoupleId(CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID, out coupleId);
                    CoupleInfo.TryGetName(coupleId, out empty);
                    UIMessageMgr.ShowMessageTips(string.Format(Localization.Get("{0}解除了与您的伴侣关系，别太伤心，失去一棵树前面还有一片森林。"), empty));
                }
                // ClearCouple comes before the church, ring and task refresh broadcasts, so their
                // listeners already see the player as single.
                ClearCouple();
                Messenger.Broadcast("RefreshChurchMapData");
                Messenger.Broadcast("RefreshRoomRing");
                CSingleton<ClientTask>.Singleton.ClearCoupleQuestDatas();
                Messenger.Broadcast("RefreshTasnkWndTagStatus");
            });

			AppInterface.ClientHandle.RegMsg_Couple_PushUsedRing(OnPushUsedRingHandle);
			AppInterface.ClientHandle.RegMsg_SyncCoupleAction(delegate (GameMsg_S2C_CoupleAction_Sync r)
			{
				// Merges by action id. Known ids get their used flag and expiry overwritten,
				// unknown ids are appended, and local entries missing from the message are kept.
				// For example, local {1,2} merged with incoming {2,3} gives {1,2,3}, with id 2
				// updated.
				for (int i = 0; i < r.m_listActions.Count; i++)
				{
					CoupleAction newA = r.m_listActions[i];
					CoupleAction coupleAction = m_coupleActions.Find((CoupleAction a) => a.m_nID == newA.m_nID);
					if (coupleAction != null)
					{
						coupleAction.m_bUsed = newA.m_bUsed;
						coupleAction.m_nExpiredTime = newA.m_nExpiredTime;
					}
					else
					{
						m_coupleActions.Add(newA);
					}
				}
				// Setting the flag before CheckCoupleActionDone is what allows a listener that is
				// already waiting to be called now.
				coupleActionLoaded = true;
                CheckCoupleActionDone();
                Messenger.Broadcast("RefreshSelectCoupleCardsWnd");
				Messenger.Broadcast("RefreshCoupleCards");
			});
			AppInterface.ClientHandle.RegMsg_RemoveCoupleAction(delegate (GameMsg_S2C_CoupleAction_Remove r)
			{
				// Ids that are not in the local list are skipped. Only the first entry that
				// matches each id is removed.
				for (int i = 0; i < r.m_setIDs.Count; i++)
				{
					uint removeId = r.m_setIDs[i];
					CoupleAction coupleAction = m_coupleActions.Find((CoupleAction a) => a.m_nID == removeId);
					if (coupleAction != null)
					{
						m_coupleActions.Remove(coupleAction);
					}
				}
				Messenger.Broadcast("RefreshSelectCoupleCardsWnd");
				Messenger.Broadcast("RefreshCoupleCards");
			});

			AppInterface.ClientHandle.RegMsgCoupleDiarySynInfo(delegate (GameMsg_S2C_CoupleDiary_SynInfo r)
			{
				// The diary object is replaced as a whole with the server's copy, rather than
				// being merged field by field.
				m_PublishCount = r.m_nPublishCount;
				m_CoupleDiary = r.m_coupleDairy;
			});
			AppInterface.ClientHandle.RegMsg_NotifyCoupleDiary_CheckIn(delegate (GameMsg_S2C_CoupleDiary_CheckInRes r)
			{
				// Local diary fields are updated only for code 0. The reply is still broadcast for
				// every code, so listeners receive failures too. This relies on m_CoupleDiary and
				// m_coupleInfo already being set.
				if (r.m_nMsgCode == 0)
				{
					m_CoupleDiary.m_nCheckInCount = r.m_nCheckInCount;
					m_CoupleDiary.m_nAccumIntimacy = r.m_nAccumIntimacy;
					// Each partner has a separate check-in time slot, chosen by whether the role
					// in the reply is the male member of the couple.
					if (m_coupleInfo.IsMale(r.m_nRoleID))
					{
						m_CoupleDiary.m_nMaleCheckInTime = r.m_bCheckInTime;
					}
					else
					{
						m_CoupleDiary.m_nFemaleCheckInTime = r.m_bCheckInTime;
					}
				}
				Messenger<GameMsg_S2C_CoupleDiary_CheckInRes>.Broadcast(str_CoupleCheckInRes, r);
			});
			AppInterface.ClientHandle.RegMsg_NotifyCoupleDiary_MakeUpCheckIn(delegate (GameMsg_S2C_CoupleDiary_MakeUpCheckInRes r)
			{
				if (r.m_nMsgCode == 0)
				{
					m_CoupleDiary.m_nCheckInCount = r.m_nCheckInCount;
					m_CoupleDiary.m_nAccumIntimacy = r.m_nAccumIntimacy;
					// The make-up count is replaced by the server's remaining count, not
					// decremented locally.
					m_CoupleDiary.m_nMakeUpCheckInCount = r.m_nRemainingMakeupCnt;
				}
				Messenger<GameMsg_S2C_CoupleDiary_MakeUpCheckInRes>.Broadcast(str_CoupleMakeUpCheckInRes, r);
			});

			AppInterface.ClientHandle.RegMsg_Meet_Sync(RegMsg_Meet_Sync);
			AppInterface.ClientHandle.RegMsg_Meet_NotifyEndMatch(RegMsg_Meet_NotifyEndMatch);
			AppInterface.ClientHandle.RegMsg_Meet_NotifyQuestFinished(RegMsg_Meet_NotifyQuestFinished);
			AppInterface.ClientHandle.RegMsg_Meet_NotifyNewQuest(RegMsg_Meet_NotifyNewQuest);
			AppInterface.ClientHandle.RegMsg_Meet_NotifyBeLiked(RegMsg_Meet_NotifyBeLiked);
			AppInterface.ClientHandle.RegMsg_Meet_NotifyMeetRes(RegMsg_Meet_NotifyMeetRes);

			AppInterface.ClientHandle.RegistRingSyncInfo(RegistRingSyncInfo);
			AppInterface.ClientHandle.RegistRingNotifyEquipEffect(RegistRingNotifyEquipEffect);
			AppInterface.ClientHandle.RegistUpdateEquipedRing(RegistUpdateEquipedRing);
			AppInterface.ClientHandle.RegistUpdateEquipedRingEffect(RegistUpdateEquipedRingEffect);
			AppInterface.ClientHandle.RegistRingNotifyStarChange(RegistRingNotifyStarChange);
		}

		private void OnPushUsedRingHandle(GameMsg_S2C_SyncUsedRing msg)
		{
			// Entries are upserted by item id, so a later push overwrites an earlier one for the
			// same ring. Rings are never removed here, only by ClearData.
			for (int i = 0; i < msg.m_listRing.Count; i++)
			{
				m_UsedRingDic[msg.m_listRing[i].m_nItemID] = msg.m_listRing[i];
			}
		}

		/// <summary>
		/// The reply goes to OnApplyForDivorceRes, which hides the wait indicator whatever the
		/// result is.
		/// </summary>
		public void SendMsgApplyForDivorce()
		{
			UIMessageMgr.ShowMsgWait(true, "");
			new GameMsg_C2S_ApplyForDivorce();
			AppInterface.ClientHandle.SendMsg_ApplyForDivorce(OnApplyForDivorceRes);
		}

		private void OnApplyForDivorceRes(GameMsg_S2C_ApplyForDivorceRes res)
		{
			UIMessageMgr.ShowMsgWait(false, "");
			// Only result 0 clears the couple and ring state and broadcasts. For any other result
			// the wait indicator is hidden and nothing else happens, so the value broadcast is
			// always 0.
			if (res.m_nRes == 0)
			{
				ClearCouple();
				CSingleton<ClientCouple>.Singleton.ringManager.Clean();
				Messenger<uint>.Broadcast(str_ApplyForDivorceRes, res.m_nRes);
			}
		}

        /// <summary>
        /// Set by the first couple-action sync and not reset anywhere in this class. It gates the
        /// done callback.
        /// </summary>
        bool coupleActionLoaded = false;

        private void ResetUI()
        {
            Messenger.Broadcast("RefreshPlayerInfo");
        }

		void IClentDataProcesser.RemoveMessage()
		{
			AppInterface.ClientHandle.UnregMsg_Couple_All();
		}

		/// <summary>
		/// Only the used-ring cache is cleared here. Couple info, letters, actions and meet state
		/// are left as they are.
		/// </summary>
		void IClentDataProcesser.ClearData()
		{
			m_UsedRingDic.Clear();
		}

		void IClentDataProcesser.Update()
		{
			// Runs every frame, through IClentDataProcesser.Update, to advance the meet cooldown
			// countdown.
			CalMeetCDTime();
		}

        public CoupleAction GetCoupleAction(uint id)
        {
            return m_coupleActions.Find((CoupleAction ca) => ca.m_nID == id);
        }

        /// <summary>
        /// A two-step lookup: first the partner's id from the owner's id, then that partner's name.
        /// It returns false when the couple info is null or when either step fails, and coupleName
        /// is null whenever it returns early on null info.
        /// </summary>
        public static bool TryGetCoupleName(uint ownerID, CCoupleInfo coupleInfo, out string coupleName)
        {
            coupleName = null;
            if (coupleInfo == null)
            {
                return false;
            }
            uint coupleId = 0u;
            if (coupleInfo.TryGetCoupleId(ownerID, out coupleId) && coupleInfo.TryGetName(coupleId, out coupleName))
            {
                return true;
            }
            return false;
        }

        List<LoveLetter> m_loveLetters = new List<LoveLetter>();

        /// <summary>
        /// Removal is by reference, so the caller has to pass an instance taken from LoveLetters. A
        /// null argument is ignored and sends no broadcast.
        /// </summary>
        public void ClearLoveLetter(LoveLetter letter)
        {
            if (letter != null)
            {
                m_loveLetters.Remove(letter);
                Messenger.Broadcast(CheckLoveLetter);
            }
        }

        public void ClearAllLoveLetters()
        {
            m_loveLetters.Clear();
            Messenger.Broadcast(CheckLoveLetter);
        }

        public void ClearCouple()
        {
            // Setting the property to null fires the couple-to-single transition in the setter,
            // but only if a couple was cached before.
            CoupleInfo = null;
            m_CoupleDiary = null;
            ResetUI();
            // Meet auto mode is set back to true, and MeetChangeStateRes is broadcast with code 0,
            // so that meet listeners refresh as they would after a successful change.
            meetInfo.m_bAuto = true;
            Messenger<uint>.Broadcast("MeetChangeStateRes", 0u);
        }

        public bool Single
        {
            get
            {
                return CoupleInfo == null;
            }
        }

        CCoupleInfo m_coupleInfo;

        public CCoupleInfo CoupleInfo
        {
            get
            {
                return m_coupleInfo;
            }
            // Only a change between null and non-null announces BecomeOrBreakCouple. Replacing one
            // non-null info with another, as the push handler can do, sends no event. On either
            // transition the partner's cached player info is dropped, so that it is fetched again.
            private set
            {
                CCoupleInfo coupleInfo = m_coupleInfo;
                CCoupleInfo coupleInfo2 = value;
                m_coupleInfo = value;
                if (coupleInfo == null && coupleInfo2 != null)
                {
                    uint coupleId = 0u;
                    if (coupleInfo2.TryGetCoupleId(CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID, out coupleId))
                    {
                        CSingleton<ClientPlayer>.Singleton.ClearOtherPlayerInfoCache(coupleId);
                    }
                    Messenger.Broadcast("BecomeOrBreakCouple");
                }
                else if (coupleInfo != null && coupleInfo2 == null)
                {
                    uint coupleId2 = 0u;
                    // The old value is used here because the new value is null and no longer holds
                    // the partner's id.
                    if (coupleInfo.TryGetCoupleId(CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID, out coupleId2))
                    {
                        CSingleton<ClientPlayer>.Singleton.ClearOtherPlayerInfoCache(coupleId2);
                    }
                    Messenger.Broadcast("BecomeOrBreakCouple");
                }
            }
        }

        public List<LoveLetter> LoveLetters
        {
            get
            {
                return m_loveLetters;
            }
        }

        public uint CoupleId
        {
            get
            {
                // With no couple the result is 0. Otherwise it is whatever TryGetCoupleId writes,
                // because its success flag is ignored here.
                if (CoupleInfo != null)
                {
                    uint coupleId = 0u;
                    uint roleID = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID;
                    CoupleInfo.TryGetCoupleId(roleID, out coupleId);
                    return coupleId;
                }
                return 0u;
            }
        }

        public uint RoleId
        {
            get
            {
                return CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID;
            }
        }

        public string CoupleName
        {
            get
            {
                string coupleName = null;
                if (TryGetCoupleName(RoleId, CoupleInfo, out coupleName))
                {
                    return coupleName;
                }
                return "";
            }
        }

        public bool IsMarried
        {
            get
            {
                // Being a couple is not enough: only a non-zero marriage date counts as married.
                if (CoupleInfo != null && CoupleInfo.m_nMarriageDate != 0)
                {
                    return true;
                }
                return false;
            }
        }

        public Sex_Type GetLoverSexType
        {
            get
            {
                if (CoupleInfo != null)
                {
                    // A couple-sex value of 0 gives the sex opposite to the player's (Girl gives
                    // Boy, and any other sex gives Girl). A non-zero value gives the player's own
                    // sex. With no couple the result is Boy.
                    if (CoupleInfo.m_nCoupleSex == 0)
                    {
                        if (CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex == Sex_Type.Girl)
                        {
                            return Sex_Type.Boy;
                        }
                        return Sex_Type.Girl;
                    }
                    return CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex;
                }
                return Sex_Type.Boy;
            }
        }

		public string GetLoversName
		{
			get
			{
				string result = string.Empty;
				if (CoupleInfo != null)
				{
					uint coupleId = 0u;
					// Both lookups ignore their success flags, so the result is whatever
					// TryGetName leaves in result, or empty when there is no couple.
					CoupleInfo.TryGetCoupleId(CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID, out coupleId);
					CoupleInfo.TryGetName(coupleId, out result);
				}
				return result;
			}
		}

		public string WeddingDay
		{
			get
			{
				if (IsMarried)
				{
					// The stored integer date is converted and formatted with zero padding, so
					// month 3 and day 7 become 03 and 07 inside the localized year-month-day
					// pattern. Single or unmarried players get an empty string.
					DateTime dateTime = CommonFunc.ConvertIntDateTime(CoupleInfo.m_nMarriageDate);
					return string.Format(Localization.Get("{0} 年 {1} 月 {2} 日"), dateTime.Year.ToString("D4"), dateTime.Month.ToString("D2"), dateTime.Day.ToString("D2"));
				}
				return string.Empty;
			}
		}

		public void SetWeddingDay(uint data)
		{
			// Does nothing while single, and sends no UI refresh after the change.
			if (CoupleInfo != null)
			{
				CoupleInfo.m_nMarriageDate = data;
			}
		}

		public uint LoversCreateRoomID
		{
			get;
			set;
		}

		public string LoversCreateRoomPwd
		{
			get;
			set;
		}

		public bool HasUsedRing(long itemId)
		{
			// A ring counts as used only if the server has reported it and the item with that
			// unique id is still in the inventory. A cached entry for a ring that has left the
			// inventory returns false.
			return m_UsedRingDic.ContainsKey(itemId) && CSingleton<ClientItem>.Singleton.GetItemBySingleID(itemId) != null;
		}
		public CoupleUsedRing GetUsedRing(long itemId)
		{
			if (m_UsedRingDic.ContainsKey(itemId))
			{
				return m_UsedRingDic[itemId];
			}
			return null;
		}

		public enum LoveLetterStyle
		{
			Normal,
			Special
		}

        public class LoveLetter
        {
            public uint SenderId;

            public Sex_Type SexType;

            public string SenderName;

            public string Content;

            public LoveLetterStyle Style;

            public LoveLetter(uint senderId, Byte sexType, string senderName, string content, LoveLetterStyle style)
            {
                SenderId = senderId;
                // The raw byte from the message is cast directly to the enum, with no range check.
                SexType = (Sex_Type)sexType;
                SenderName = senderName;
                Content = content;
                Style = style;
            }
        }

        /// <summary>
        /// Keyed by the ring item's unique id. Filled by OnPushUsedRingHandle and emptied only by
        /// ClearData.
        /// </summary>
        private Dictionary<long, CoupleUsedRing> m_UsedRingDic = new Dictionary<long, CoupleUsedRing>();

        List<CoupleAction> m_coupleActions = new List<CoupleAction>();

        public void ChangeCoupleActionState(uint actionId, bool use)
        {
            UIMessageMgr.ShowMsgWait(true, "");
            AppInterface.ClientHandle.SendMsg_ChangeCoupleActionState(actionId, use, delegate (GameMsg_S2C_CoupleAction_ChangeStateRes r)
            {
                UIMessageMgr.ShowMsgWait(false, "");
                // For a non-zero code, the code's number text is used as the localization key for
                // an OK box, and the method returns before any local change or refresh.
                if (r.m_nMsgCode != 0)
                {
                    UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(r.m_nMsgCode.ToString()));
                    return;
                }
                // The local flag changes only after the server confirms, and only if the action is
                // already cached. An unknown id still triggers the refresh broadcasts.
                CoupleAction coupleAction = GetCoupleAction(actionId);
                if (coupleAction != null)
                {
                    coupleAction.m_bUsed = use;
                }
                Messenger.Broadcast("RefreshSelectCoupleCardsWnd");
                Messenger.Broadcast("RefreshCoupleCards");
            });
        }

        uint m_PublishCount;

        public uint PublishCount
        {
            get
            {
                return m_PublishCount;
            }
        }

        CoupleDiary m_CoupleDiary;

        public CoupleDiary CoupleDiary
        {
            get
            {
                return m_CoupleDiary;
            }
        }

        public void MeetBecomeLoverInitDairyData()
        {
            // Existing diary data is kept. A new empty diary and a zero publish count are created
            // only when none exists yet, for example after a meet match turns into a couple.
            if (m_CoupleDiary == null)
            {
                m_PublishCount = 0u;
                m_CoupleDiary = new CoupleDiary();
            }
        }

        /// <summary>
        /// No wait indicator is shown. The result arrives through the check-in handler registered
        /// in RegisterMessage, which updates the diary and broadcasts str_CoupleCheckInRes.
        /// </summary>
        public void SendMsgCoupleCheckIn()
        {
            AppInterface.ClientHandle.SendMsg_CoupleDiary_CheckIn();
        }

        public void SendMsgCoupleMakeUpCheckIn(uint count)
        {
            AppInterface.ClientHandle.SendMsg_CoupleDiary_MakeUpCheckIn(count);
        }

        private void OnCoupleCheckInRes(GameMsg_S2C_CoupleDiary_CheckInRes msg)
        {
            UIMessageMgr.ShowMsgWait(false, "");
        }

        public void SendMsgCouplePublish()
        {
            UIMessageMgr.ShowMsgWait(true, "");
            AppInterface.ClientHandle.SendMsg_CoupleDiary_Publish(OnCouplePublishRes);
        }

        private void OnCouplePublishRes(GameMsg_S2C_CoupleDiary_PublishRes msg)
        {
            UIMessageMgr.ShowMsgWait(false, "");
            // The publish count is updated only on success, but the result code is broadcast in
            // every case.
            if (msg.m_nMsgCode == 0)
            {
                m_PublishCount = msg.m_nPublishCount;
            }
            Messenger<uint>.Broadcast(str_CouplePublishRes, msg.m_nMsgCode);
        }

        /// <summary>
        /// Requires CoupleInfo to be set, because its database index is sent as the couple key. The
        /// author id and the last saved server time are sent along with the text.
        /// </summary>
        public void PostOneLoverDiary(string content, Action<string> onReturn)
        {
            UIMessageMgr.ShowMsgWait(true, "");
            Hashtable hashtable = new Hashtable();
            hashtable.Add("serverid", CSingleton<ClientPlayer>.Singleton.RoleInfo.SereverID);
            hashtable.Add("coupleid", CoupleInfo.m_nDBIndexID);
            hashtable.Add("author", CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID);
            hashtable.Add("content", content);
            hashtable.Add("writetime", CSingleton<ClientPlayer>.Singleton.SavedServerTime);
            Hashtable postDatas = hashtable;
            string url = PackageConfig.Singleton.GetPackageInfo().photoServer + "/api/v1/diary";
            WebServer.instance.Post(url, postDatas, delegate (WWW result)
            {
                string strErrorMsg = result.error;
                // A transport error is logged and passed on as is. When there is no transport
                // error, a non-zero code in the JSON body replaces it with the body's msg text. On
                // success the callback gets a null or empty string.
                if (string.IsNullOrEmpty(result.error))
                {
                    SimpleJSON.JSONNode jSONNode = SimpleJSON.JSON.Parse(result.text);
                    int num = int.Parse(jSONNode["code"]);
                    if (num != 0)
                    {
                        strErrorMsg = jSONNode["msg"];
                    }
                }
                else
                {
                    Debug.LogError(result.error);
                }
                // The callback runs before the wait indicator is hidden, so a window it opens
                // appears while the indicator is still shown.
                onReturn?.Invoke(strErrorMsg);
                UIMessageMgr.ShowMsgWait(false, "");
            });
        }

        public void GetLoverDiaryContent(uint coupledid, int page, Action<string, List<LoverDiaryContent>, int> onReturn)
        {
            System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
            stringBuilder.Append(PackageConfig.Singleton.GetPackageInfo().photoServer);
            // The page size is fixed at 10. For example, server 5, couple 77 and page 2 request
            // /api/v1/diary/5/77?page=2&size=10 on the photo server.
            stringBuilder.AppendFormat("/api/v1/diary/{0}/{1}?page={2}&size={3}",
                CSingleton<ClientPlayer>.Singleton.RoleInfo.SereverID, coupledid, page, 10);
            WebServer.instance.GetDataByUrl(stringBuilder.ToString(),
                delegate (UnityWebRequest result)
                {
                    List<LoverDiaryContent> diaris = new List<LoverDiaryContent>();
                    string strError = result.error;
                    int totalPages = 0;
                    if (string.IsNullOrEmpty(result.error))
                    {
                        SimpleJSON.JSONNode jSONNode = SimpleJSON.JSON.Parse(result.downloadHandler.text);
                        int num = int.Parse(jSONNode["code"]);
                        // totalPages is read before the code is checked, so a failed reply can
                        // still report a page count.
                        totalPages = int.Parse(jSONNode["totalPages"]);
                        if (num == 0)
                        {
                            SimpleJSON.JSONNode dataArray = jSONNode["list"];
                            int count = dataArray.Count;
                            for (int i = 0; i < count; ++i)
                            {
                                LoverDiaryContent content = new LoverDiaryContent();
                                content.roleId = uint.Parse(dataArray[i]["author"]);
                                content.content = dataArray[i]["content"];
                                // createdAt is parsed as an integer timestamp and converted with
                                // the same helper used for the wedding date.
                                content.writTime = CommonFunc.ConvertIntDateTime(int.Parse(dataArray[i]["createdAt"]));
                                diaris.Add(content);
                            }
                        }
                        else
                        {
                            strError = jSONNode["msg"];
                        }
                    }
                    // After any error the callback gets an empty list and, for transport errors, 0
                    // pages. No wait indicator is shown for this request.
                    onReturn?.Invoke(strError, diaris, totalPages);
                }
            );
        }

		private MeetInfo meetInfo = new MeetInfo();

		public bool isEnterMeetRoomFromOtherStage;

		public const float QuitRoomWaitTime = 2f;

		/// <summary>
		/// Seconds left in the meet cooldown. Set by CalTotlaTime and counted down in
		/// CalMeetCDTime.
		/// </summary>
		public int totalTime;

		/// <summary>
		/// Frame time collected toward the next one-second step of totalTime.
		/// </summary>
		public float interval;

		public MeetInfo CurrMeetInfo
		{
			get
			{
				return meetInfo;
			}
		}

		private void RegMsg_Meet_Sync(GameMsg_S2C_Meet_Sync msg)
		{
			// The state is captured before RefreshInfo overwrites it, because the broadcast
			// decision below compares old and new.
			EMeetState nState = CurrMeetInfo.m_nState;
			meetInfo.RefreshInfo(msg.meetInfo);
			CalTotlaTime();
			// In effect SyncMeetInfo is skipped only when the new state is Init and the old state
			// was Meeting. For example, Meeting to Init is silent, while InCD to Init or Init to
			// Init still broadcasts.
			if ((nState != EMeetState.EMeetState_Meeting && CurrMeetInfo.m_nState != EMeetState.EMeetState_InCD) || CurrMeetInfo.m_nState != EMeetState.EMeetState_Init)
			{
				Messenger.Broadcast("SyncMeetInfo");
			}
		}

		public void SendMsg_MeetChangeSex(GameMsg_C2S_Meet_ChangeSex msg)
		{
			AppInterface.ClientHandle.SendMsg_MeetChangeSex(msg, MeetChangeSexRes);
		}

		private void MeetChangeSexRes(GameMsg_S2C_Meet_ChangeSexRes res)
		{
			// Each meet setting reply changes local state only for code 0, but always broadcasts
			// the code so the UI can react to failures.
			if (res.m_nMsgCode == 0)
			{
				meetInfo.m_nLimitSex = res.m_nSex;
			}
			Messenger<uint>.Broadcast("MeetChangeSexRes", res.m_nMsgCode);
		}

		public void SendMsg_MeetChangeState(GameMsg_C2S_Meet_ChangeAuto msg)
		{
			AppInterface.ClientHandle.SendMsg_MeetChangeAuto(msg, MeetChangeStateRes);
		}

		private void MeetChangeStateRes(GameMsg_S2C_Meet_ChangeAutoRes res)
		{
			if (res.m_nMsgCode == 0)
			{
				meetInfo.m_bAuto = res.m_nAuto;
			}
			Messenger<uint>.Broadcast("MeetChangeStateRes", res.m_nMsgCode);
		}

		public void SendMsg_Meet_Match()
		{
			AppInterface.ClientHandle.SendMsg_Meet_Match(delegate (GameMsg_S2C_Meet_MatchRes res)
			{
				Messenger<uint>.Broadcast("MeetMatchRes", res.m_nMsgCode);
			});
		}

		public void SendMsg_Meet_MatchCacel()
		{
			AppInterface.ClientHandle.SendMsg_Meet_CancelMatch(delegate (GameMsg_S2C_Meet_CancelRes res)
			{
				// The cooldown end time, the countdown and the InCD state are applied whatever the
				// reply's code is, and the code is then passed on to listeners.
				CurrMeetInfo.m_nCDTime = res.m_nCDTime;
				CalTotlaTime();
				CurrMeetInfo.m_nState = EMeetState.EMeetState_InCD;
				Messenger<uint>.Broadcast("CacelMatchRes", res.m_nMsgCode);
			});
		}

		public void SendMsg_MeetGiveUp()
		{
			AppInterface.ClientHandle.SendMsg_MeetGiveUp(delegate (GameMsg_S2C_Meet_GiveUpRes res)
			{
				// The local meet is ended before the result is broadcast, for every result code.
				EndMeet();
				Messenger<uint>.Broadcast("MeetGiveUpRes", res.m_nMsgCode);
			});
		}

		private void RegMsg_Meet_NotifyEndMatch(GameMsg_S2C_Meet_NotifyEndMatch msg)
		{
			EndMeet();
			Messenger.Broadcast("EndCurrMeet");
		}

		private void RegMsg_Meet_NotifyQuestFinished(GameMsg_S2C_Meet_NotifyQuestFinished msg)
		{
			meetInfo.m_bFinished = true;
			// The quest is marked finished in all cases. Only when every quest is finished does
			// the state move on to Selecting.
			if (msg.m_bAllFinish)
			{
				meetInfo.m_nState = EMeetState.EMeetState_Selecting;
			}
		}

		private void RegMsg_Meet_NotifyNewQuest(GameMsg_S2C_Meet_NotifyNewQuest msg)
		{
			meetInfo.m_bFinished = false;
			meetInfo.RefreshQuestId(msg.m_nQuestId);
			Messenger.Broadcast("RefreshMeetTaskInfo");
		}

		public void SendMsg_Meet_Like()
		{
			AppInterface.ClientHandle.SendMsg_Meet_Like(delegate (GameMsg_S2C_Meet_LikeRes res)
			{
				Messenger<GameMsg_S2C_Meet_LikeRes>.Broadcast("MeetLikeRes", res);
			});
		}

		private void RegMsg_Meet_NotifyBeLiked(GameMsg_S2C_Meet_NotifyBeLiked msg)
		{
			// Without a current match the notice is ignored. Otherwise the liked role is set to
			// the matched role, since the message's own fields are not read.
			if (CurrMeetInfo.HadMatch())
			{
				CurrMeetInfo.m_nLikedRole = CurrMeetInfo.m_nMatchRole;
				Messenger.Broadcast("MeetNotifyBeLiked");
			}
		}

		private void RegMsg_Meet_NotifyMeetRes(GameMsg_S2C_Meet_NotifyMeetRes msg)
		{
			// The meet is ended for every result. When it ended in becoming a couple, the diary is
			// prepared first, so listeners find a diary object when NotifyMeetRes arrives.
			EndMeet();
			if (msg.m_nRes == EMeetRes.EMeetRes_BeCouple)
			{
				MeetBecomeLoverInitDairyData();
			}
			Messenger<GameMsg_S2C_Meet_NotifyMeetRes>.Broadcast("NotifyMeetRes", msg);
		}

		private void EndMeet()
		{
			CurrMeetInfo.EndMeet();
		}

		private void CalTotlaTime()
		{
			interval = 0f;
			// The cooldown end timestamp minus the last saved server time, in seconds. For
			// example, an end of 1000 with server time 940 gives 60. A past end time gives zero or
			// a negative value, which stops the countdown at once.
			totalTime = (int)CurrMeetInfo.m_nCDTime - CSingleton<ClientPlayer>.Singleton.SavedServerTime;
		}

		private void CalMeetCDTime()
		{
			if (totalTime <= 0)
			{
				return;
			}
			interval += Time.deltaTime;
			// When the accumulator reaches one second it is reset to zero, not reduced by one, so
			// any time beyond the second is dropped.
			if (interval >= 1f)
			{
				totalTime--;
				interval = 0f;
			}
			if (totalTime <= 0)
			{
				// At zero, a cooldown or meeting state falls back to Init and auto mode is turned
				// off. Any other state is kept as it is.
				if (CurrMeetInfo.m_nState == EMeetState.EMeetState_InCD || CurrMeetInfo.m_nState == EMeetState.EMeetState_Meeting)
				{
					CurrMeetInfo.m_nState = EMeetState.EMeetState_Init;
				}
				CurrMeetInfo.m_bAuto = false;
				totalTime = 0;
				interval = 0f;
			}
		}

		public bool ShowMeetRedPoint()
		{
			return false;
		}

		public uint LoveTreeCoinCount
		{
			get
			{
				return CSingleton<ClientItem>.Singleton.GetItemAllCount(Config_t_consume.Singleton.GetConsumeItemID(Config_t_consume.eConsumeItemType.LoveTreeCoin));
			}
		}

		public void SendMsgWatering(uint count)
		{
			UIMessageMgr.ShowMsgWait(true, "");
			GameMsg_C2S_WaterMarryTree gameMsg_C2S_WaterMarryTree = new GameMsg_C2S_WaterMarryTree();
			// The count is cast to a byte, so values above 255 wrap. For example, 256 is sent as 0
			// and 300 as 44.
			gameMsg_C2S_WaterMarryTree.count = (byte)count;
			AppInterface.ClientHandle.SendMsgWatering(gameMsg_C2S_WaterMarryTree, SendMsgWateringCallback);
		}

		private void SendMsgWateringCallback(GameMsg_S2C_WaterMarryTreeRes res)
		{
			UIMessageMgr.ShowMsgWait(false, "");
			Messenger<uint, List<RewardItemElem>>.Broadcast(str_LoveTreeReawrdRes, res.code, res.rewardList);
		}

		public uint GetLoveTreeRewardDropId()
		{
            // When the marry-tree table has exactly one row, its drop id is returned. Any other
            // row count returns the fixed fallback.
            if (Config_t_marry_tree.Singleton.Array.Length == 1)
            {
				return Config_t_marry_tree.Singleton.Array[0].f_DropID;
            }
			return 25;
		}

		private bool m_isUsedRing;

		private bool m_isUsedRingEffect;

		public string coupleName;

		public uint divorceTime;

		public bool requestDivorce;

		/// <summary>
		/// Holds the equipped ring, the equipped effect and the couple star level. It is filled by
		/// RegistRingSyncInfo and cleaned after a successful divorce.
		/// </summary>
		public RingManager ringManager = new RingManager();

		private RingBaseInfo ringBaseInfo = new RingBaseInfo();

		public bool isUsedRing
		{
			get
			{
				return m_isUsedRing;
			}
		}
		public bool isUsedRingEffect
		{
			get
			{
				return m_isUsedRingEffect;
			}
		}
		public RingBaseInfo RingBaseInfo
		{
			get
			{
				return ringBaseInfo;
			}
		}

		public void SendMsgRingEquip(uint ringId)
		{
			UIMessageMgr.ShowMsgWait(true, "");
			GameMsg_C2S_Ring_Equip toSend = new GameMsg_C2S_Ring_Equip();
			// Ring and effect ids are cast to a byte in the same way, so only the low 8 bits reach
			// the server.
			toSend.m_nRingID = (byte)ringId;
			AppInterface.ClientHandle.SendMsgRingEquip(toSend, SendMsgRingEquipCallback);
		}

		private void SendMsgRingEquipCallback(GameMsg_S2C_Ring_EquipRes res)
		{
			UIMessageMgr.ShowMsgWait(false, "");
			Messenger<uint>.Broadcast(str_UseRingRes, res.m_nMsgCode);
		}

		public void SendMsgRingLevelUp(uint ringId)
		{
			UIMessageMgr.ShowMsgWait(true, "");
			GameMsg_C2S_Ring_LevelUp toSend = new GameMsg_C2S_Ring_LevelUp();
			toSend.m_nRingID = (byte)ringId;
			AppInterface.ClientHandle.SendMsgRingLevelUp(toSend, SendMsgRingLevelUpCallback);
		}

		private void SendMsgRingLevelUpCallback(GameMsg_S2C_Ring_LevelUpRes res)
		{
			UIMessageMgr.ShowMsgWait(false, "");
			Messenger<uint>.Broadcast(str_RingLevelUpRes, res.m_nMsgCode);
		}

		public void SendMsgRingEquipEffect(uint ringEffectId)
		{
			UIMessageMgr.ShowMsgWait(true, "");
			GameMsg_C2S_Ring_EquipEffect toSend = new GameMsg_C2S_Ring_EquipEffect();
			toSend.m_nEffectID = (byte)ringEffectId;
			AppInterface.ClientHandle.SendMsgRingEquipEffect(toSend, SendMsgRingEquipEffectCallback);
		}

		private void SendMsgRingEquipEffectCallback(GameMsg_S2C_Ring_EquipEffectRes res)
		{
			UIMessageMgr.ShowMsgWait(false, "");
			// Both the code and the effect id from the reply are passed on, so listeners can tell
			// which effect the result belongs to.
			Messenger<uint, uint>.Broadcast(str_UseRingEffectRes, res.m_nMsgCode, res.effectId);
		}

		public void SendMsgRingKeepLevel(bool isKeepLevel)
		{
			UIMessageMgr.ShowMsgWait(true, "");
			GameMsg_C2S_Ring_KeepLevel toSend = new GameMsg_C2S_Ring_KeepLevel();
			toSend.m_bKeepLevel = isKeepLevel;
			AppInterface.ClientHandle.SendMsgRingKeepLevel(toSend, SendMsgRingKeepLevelCallback);
		}

		private void SendMsgRingKeepLevelCallback(GameMsg_S2C_Ring_KeepLevelRes res)
		{
			UIMessageMgr.ShowMsgWait(false, "");
			Messenger<uint>.Broadcast(str_KeepRingLevelRes, res.m_nMsgCode);
		}

		private void RegistRingSyncInfo(GameMsg_S2C_Ring_SyncInfo res)
		{
			// The partner's name, the divorce time and the divorce-request flag come from the ring
			// sync, separately from CoupleInfo, and the ring manager is rebuilt from the same
			// message.
			coupleName = res.m_ringInfo.m_strCoupleName;
			divorceTime = res.m_ringInfo.m_nDivorceTime;
			requestDivorce = res.m_ringInfo.m_bRequestDivorce;
			ringManager.InitRingDic(res.m_ringInfo.m_nEquipRingID,
									res.m_ringInfo.m_nEquipEffectID,
									res.m_ringInfo.m_nCoupleRingStar,
									res.m_ringInfo.m_setRingID);
		}

		private void RegistUpdateEquipedRing(GameMsg_S2C_UpdateEquipedRing res)
		{
			// Only relayed to listeners with the role id and ring id. The local ring manager is
			// not changed.
			Messenger<uint, uint>.Broadcast(str_UpdateEquipedRing, res.m_nRoleID, res.m_nRingID);
		}

		private void RegistUpdateEquipedRingEffect(GameMsg_S2C_UpdateEquipedRingEffect res)
		{
			Messenger<uint, uint>.Broadcast(str_UpdateEquipedRingEffect, res.m_nRoleID, res.m_nRingEffectID);
		}

		private void RegistRingNotifyStarChange(GameMsg_S2C_Ring_NotifyStarChange res)
		{
			// The star level is stored before the broadcast so that listeners read the new value.
			ringManager.SetCoupleRingStar(res.m_nCoupleRingStar);
			Messenger.Broadcast(str_UpdateCoupleStar);
		}

		private void RegistRingNotifyEquipEffect(GameMsg_S2C_Ring_NotifyEquipEffect res)
		{
			// The partner's effect choice is applied locally and broadcast. A tip then follows:
			// effect id 0 selects the first message and any other id selects the second.
			ringManager.UseEffect(res.m_nEffectID);
			Messenger<uint>.Broadcast(str_RingNotifyEquipEffect, res.m_nEffectID);
			if (res.m_nEffectID == 0)
			{
				UIMessageMgr.ShowMessageTipsById("您的伴侣卸下了原特效");
			}
			else
			{
				UIMessageMgr.ShowMessageTipsById("您的伴侣启用了新的特效");
			}
		}
	}
}
