/*
 * Routes sprite-related server messages on the client side. RegMsgConstruct registers a CreateMsg
 * factory for each of 49 message types in the shared msgMap of the CGameClient singleton.
 * ContainsMsgProcesser claims any message id whose high byte is 0x24. DispatchMsg matches a
 * message's Type against the same 49 types, casts it to the concrete class and hands it to the one
 * public delegate field tied to that type. Other code subscribes by setting those fields. An unset
 * field drops its message without any log, while a Type with no branch is logged as a warning.
 */
namespace JallaRa.Network
{
    using JallaRa.Network.Utility;
    using UnityEngine;

    /// <summary>
    /// Holds no state beyond its handler fields and keeps nothing between calls. Every registered
    /// type has exactly one branch in DispatchMsg and exactly one field below, so the three places
    /// must be edited together. Adding a message means adding a field, an AddMsgConstructer call
    /// and an else-if branch.
    /// </summary>
    public class SpriteMsgProgresser : IMsgProcesser
    {
        /// <summary>
        /// Each field below is read by exactly one DispatchMsg branch and called with the cast
        /// message as its only argument. These are plain public delegate fields, not events. Any
        /// holder of this object can replace a handler with =, chain several with +=, or set null,
        /// which silently stops delivery of that message type.
        /// </summary>
        public JallaRa.CClientCore.PushMsgSpriteSelfSprites onPushMsgSpriteSelfSprites;
        /// <summary>
        /// Invoked for MSG_S2C_Sprite_CarrySkillTrigger. The onPushMsg prefix is shared only with
        /// the SyncSelfSprites handler above; both are dispatched exactly like the callback fields.
        /// </summary>
        public JallaRa.CClientCore.PushMsgSpriteCarrySkillTrigger onPushMsgSpriteCarrySkillTrigger;
        public JallaRa.CClientCore.MsgCallbackSpriteSummonRes onSpriteSummonResCallback;
        public JallaRa.CClientCore.MsgCallbackSpriteChangeCarriedRes onSpriteChangeCarriedResCallback;
        public JallaRa.CClientCore.MsgCallbackSpriteChangeNameRes onSpriteChangeNameResCallback;
        public JallaRa.CClientCore.MsgCallbackSpriteFeedingRes onSpriteFeedingResCallback;
        public JallaRa.CClientCore.MsgCallbackSpriteLevelUpRes onSpriteLevelUpResCallback;
        public JallaRa.CClientCore.MsgCallbackSpriteEvolveRes onSpriteEvolveResCallback;
        public JallaRa.CClientCore.MsgCallbackSpriteHatchRes onSpriteHatchResCallback;
        public JallaRa.CClientCore.MsgCallbackSpriteGetExchangeListRes onSpriteGetExchangeListResCallback;
        public JallaRa.CClientCore.MsgCallbackSpriteExchangeRefreshRes onSpriteExchangeRefreshResCallback;
        public JallaRa.CClientCore.MsgCallbackSpriteExchangeUnlockRes onSpriteExchangeUnlockResCallback;
        public JallaRa.CClientCore.MsgCallbackSpriteExchangeRes onSpriteExchangeResCallback;
        public JallaRa.CClientCore.MsgCallbackSpriteGetMagicArrayListRes onSpriteGetMagicArrayListResCallback;
        public JallaRa.CClientCore.MsgCallbackSpriteMagicArrayUnlockRes onSpriteMagicArrayUnlockResCallback;
        public JallaRa.CClientCore.MsgCallbackSpriteMagicArrayReplaceRes onSpriteMagicArrayReplaceResCallback;
        public JallaRa.CClientCore.MsgCallbackSpriteMagicArraySpeedUpRes onSpriteMagicArraySpeedUpResCallback;
        public JallaRa.CClientCore.MsgCallbackSpriteMagicArrayReceiveRes onSpriteMagicArrayReceiveResCallback;
        public JallaRa.CClientCore.MsgCallbackSpriteGetCarrySkillRewardRes onSpriteGetCarrySkillRewardResCallback;
        public JallaRa.CClientCore.MsgCallbackSpriteCatchRes onSpriteCatchResCallback;
        /// <summary>
        /// Called for MSG_S2C_Sprite_DoSlotMachineRes even though the field name drops the Res
        /// suffix. The same holds for the sports, test, destiny, star-skill and change-area fields
        /// that follow.
        /// </summary>
        public JallaRa.CClientCore.MsgCallbackSpriteDoSlotMachineRes onSpriteDoSlotMachineCallback;
        public JallaRa.CClientCore.MsgCallbackSpriteDoSportsMeeting onSpriteDoSportsMeetingCallback;
        public JallaRa.CClientCore.MsgCallbackSpriteSportsBettingRes onSpriteSportsBettingCallback;
        public JallaRa.CClientCore.MsgCallbackSpriteDoTest onSpriteDoTestCallback;
        public JallaRa.CClientCore.MsgCallbackSpriteDestinyRandom onSpriteDestinyRandomCallback;
        public JallaRa.CClientCore.MsgCallbackSpriteDestinyOpenBox onSpriteDestinyOpenBoxCallback;
        /// <summary>
        /// The handler for MSG_S2C_Sprite_ChallengeWitchRes. Its name is spelled as it stands here,
        /// so a rename must also touch the DispatchMsg branch and every subscriber.
        /// </summary>
        public JallaRa.CClientCore.MsgCallbackSpriteChallengeWithchRes onSpriteChallengeWithchResCallback;
        /// <summary>
        /// Receives GameMsg_S2C_Sprite_UseStarSkillRes objects, selected in DispatchMsg by the
        /// constant MSG_S2S_Sprite_UseStarSkillRes.
        /// </summary>
        public JallaRa.CClientCore.MsgCallbackSpriteUseStarSkill onSpriteUseStarSkillCallback;
        /// <summary>
        /// Called for MSG_S2C_Sprite_NewDoTestRes; the next field is called for
        /// MSG_S2C_Sprite_NewDoTestOpenBoxRes.
        /// </summary>
        public JallaRa.CClientCore.MsgCallbackSpiritDoNewTest onSpiritDoNewTestCallback;
        public JallaRa.CClientCore.MsgCallbackDoNewTestOpenBox onDoNewTestOpenBoxCallback;
        public JallaRa.CClientCore.MsgCallbackSpriteChangeArea onSpriteChangeAreaCallback;
        /// <summary>
        /// From here on the handlers are System.Action&lt;T&gt; typed by the concrete message
        /// class. A subscriber therefore gets the specific message type without a cast of its own.
        /// </summary>
        public System.Action<GameMsg_S2C_GetRoleSpriteTeamInfoRes> onGetRoleSpriteTeamInfoRes;
        /// <summary>
        /// Receives GameMsg_S2C_GetOtherSpriteRoleInfoRes, not a team-info message, despite the
        /// field name.
        /// </summary>
        public System.Action<GameMsg_S2C_GetOtherSpriteRoleInfoRes> onGetOtherRoleSpriteTeamInfoRes;
        public System.Action<GameMsg_S2C_BreakRoleRes> onSendBreakRoleRes;
        public System.Action<GameMsg_S2C_EditSpriteTeamRes> onSendEditSpriteTeamRes;
        public System.Action<GameMsg_S2C_ChoiceSpriteTeamRes> onSendChoiceSpriteTeamRes;
        public System.Action<GameMsg_S2C_UseSpriteItemRes> onSendUseSpriteItemRes;
        public System.Action<GameMsg_S2C_LockSpriteRes> onSendLockSpriteRes;
        public System.Action<GameMsg_S2C_LearnSpriteSkillRes> onSendLearnSpriteSkillRes;
        public System.Action<GameMsg_S2C_SpriteSkillUpLevelRes> onSendSpriteSkillUpLevelRes;
        /// <summary>
        /// Invoked for MSG_S2C_UpdateSpriteRoleInfo. This field and the two reg-prefixed fields
        /// after it are dispatched the same way as the on-prefixed ones; the prefix changes nothing
        /// in this class.
        /// </summary>
        public System.Action<GameMsg_S2C_UpdateSpriteRoleInfo> regPushUpdateSpriteTrainerInfoRes;
        public System.Action<GameMsg_S2C_Sprite_SyncBreakSkill> regPushSpriteSyncBreakSkillRes;
        public System.Action<GameMsg_S2C_Sprite_SummonSuc> regPushSpriteSummonSucRes;
        public System.Action<GameMsg_S2C_GetSpriteRolePowerInfoRes> onSendGetSpriteRolePowerInfoRes;
        /// <summary>
        /// Takes the GameMSG_-spelled hatch-sync class, which is both the last registration and the
        /// last dispatch branch.
        /// </summary>
        public System.Action<GameMSG_S2C_Sprite_SyncHatchInfo> onSpriteSyncHatchInfoRes;
        public System.Action<GameMsg_S2C_GetSpriteShopExchangeInfoRes> onGetSpriteShopExchangeInfoRes;
        public System.Action<GameMsg_S2C_SpriteShopExchangeItemRes> onSpriteShopExchangeItemRes;
        /// <summary>
        /// Handler for MSG_S2C_SpriteGatherRes; the next field handles MSG_S2C_EndGatherRes.
        /// </summary>
        public System.Action<GameMsg_S2C_SpriteGatherRes> onSendSpiritCityGatherRes;
        public System.Action<GameMsg_S2C_EndGatherRes> onSendEndSpiritCityGatherRes;

        /// <summary>
        /// Pairs each message type id with the static CreateMsg of its message class, through
        /// AddMsgConstructer on the client singleton's msgMap. Each constant and class pair written
        /// here must agree with the cast in the matching DispatchMsg branch. Otherwise the `as`
        /// cast there yields null and the handler is called with null. What msgMap does with a
        /// repeated call is decided by its own code.
        /// </summary>
        public void RegMsgConstruct()
        {
            // Each line looks up the singleton again rather than caching msgMap in a local. So all
            // 49 registrations go to whatever msgMap the singleton exposes at the moment of the
            // call.
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Sprite_SyncSelfSprites, new MsgMap.MsgConstruct(GameMsg_S2C_Sprite_SyncSelfSprites.CreateMsg));
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Sprite_SummonRes, new MsgMap.MsgConstruct(GameMsg_S2C_Sprite_SummonRes.CreateMsg));
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Sprite_ChangeCarriedRes, new MsgMap.MsgConstruct(GameMsg_S2C_Sprite_ChangeCarriedRes.CreateMsg));
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Sprite_ChangeNameRes, new MsgMap.MsgConstruct(GameMsg_S2C_Sprite_ChangeNameRes.CreateMsg));
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Sprite_FeedingRes, new MsgMap.MsgConstruct(GameMsg_S2C_Sprite_FeedingRes.CreateMsg));
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Sprite_LevelUpRes, new MsgMap.MsgConstruct(GameMsg_S2C_Sprite_LevelUpRes.CreateMsg));
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Sprite_EvolveRes, new MsgMap.MsgConstruct(GameMsg_S2C_Sprite_EvolveRes.CreateMsg));
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Sprite_HatchRes, new MsgMap.MsgConstruct(GameMsg_S2C_Sprite_HatchRes.CreateMsg));
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Sprite_GetExchangeListRes, new MsgMap.MsgConstruct(GameMsg_S2C_Sprite_GetExchangeListRes.CreateMsg));
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Sprite_ExchangeRefreshRes, new MsgMap.MsgConstruct(GameMsg_S2C_Sprite_ExchangeRefreshRes.CreateMsg));
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Sprite_ExchangeUnlockRes, new MsgMap.MsgConstruct(GameMsg_S2C_Sprite_ExchangeUnlockRes.CreateMsg));
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Sprite_ExchangeRes, new MsgMap.MsgConstruct(GameMsg_S2C_Sprite_ExchangeRes.CreateMsg));
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Sprite_GetMagicArrayListRes, new MsgMap.MsgConstruct(GameMsg_S2C_Sprite_GetMagicArrayListRes.CreateMsg));
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Sprite_MagicArrayUnlockRes, new MsgMap.MsgConstruct(GameMsg_S2C_Sprite_MagicArrayUnlockRes.CreateMsg));
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Sprite_MagicArrayReplaceRes, new MsgMap.MsgConstruct(GameMsg_S2C_Sprite_MagicArrayReplaceRes.CreateMsg));
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Sprite_MagicArraySpeedUpRes, new MsgMap.MsgConstruct(GameMsg_S2C_Sprite_MagicArraySpeedUpRes.CreateMsg));
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Sprite_MagicArrayReceiveRes, new MsgMap.MsgConstruct(GameMsg_S2C_Sprite_MagicArrayReceiveRes.CreateMsg));
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Sprite_CarrySkillTrigger, new MsgMap.MsgConstruct(GameMsg_S2C_Sprite_CarrySkillTrigger.CreateMsg));
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Sprite_GetCarrySkillRewardRes, new MsgMap.MsgConstruct(GameMsg_S2C_Sprite_GetCarrySkillRewardRes.CreateMsg));
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Sprite_CatchRes, new MsgMap.MsgConstruct(GameMsg_S2C_Sprite_CatchRes.CreateMsg));
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Sprite_DoSlotMachineRes, new MsgMap.MsgConstruct(GameMsg_S2C_Sprite_DoSlotMachineRes.CreateMsg));
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Sprite_DoSportsMeetingRes, new MsgMap.MsgConstruct(GameMsg_S2C_Sprite_DoSportsMeetingRes.CreateMsg));
            // The constant is spelled MSG_S2c_Sprite_SportsBettingRes, with a lower-case c. The
            // DispatchMsg branch uses the same spelling, so the two stay in step.
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2c_Sprite_SportsBettingRes, new MsgMap.MsgConstruct(GameMsg_S2C_Sprite_SportsBettingRes.CreateMsg));
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Sprite_DoTestRes, new MsgMap.MsgConstruct(GameMsg_S2C_Sprite_DoTestRes.CreateMsg));
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Sprite_DestinyRandomRes, new MsgMap.MsgConstruct(GameMsg_S2C_Sprite_DestinyRandomRes.CreateMsg));
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Sprite_DestinyOpenBoxRes, new MsgMap.MsgConstruct(GameMsg_S2C_Sprite_DestinyOpenBoxRes.CreateMsg));
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Sprite_ChallengeWitchRes, new MsgMap.MsgConstruct(GameMsg_S2C_Sprite_ChallengeWitchRes.CreateMsg));
            // Pairs the constant MSG_S2S_Sprite_UseStarSkillRes with the class
            // GameMsg_S2C_Sprite_UseStarSkillRes. DispatchMsg tests for this same constant, so
            // changing one requires changing the other.
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2S_Sprite_UseStarSkillRes, new MsgMap.MsgConstruct(GameMsg_S2C_Sprite_UseStarSkillRes.CreateMsg));
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Sprite_NewDoTestRes, new MsgMap.MsgConstruct(GameMsg_S2C_Sprite_NewDoTestRes.CreateMsg));
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Sprite_NewDoTestOpenBoxRes, new MsgMap.MsgConstruct(GameMsg_S2C_Sprite_NewDoTestOpenBoxRes.CreateMsg));
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Sprite_ChangeAreaRes, new MsgMap.MsgConstruct(GameMsg_S2C_Sprite_ChangeAreaRes.CreateMsg));
            // The remaining registrations use ids without the Sprite_ infix. They still have to
            // fall in the id range that ContainsMsgProcesser accepts for these messages to be
            // dispatched here.
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetRoleSpriteTeamInfoRes, new MsgMap.MsgConstruct(GameMsg_S2C_GetRoleSpriteTeamInfoRes.CreateMsg));
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetOtherSpriteRoleInfoRes, new MsgMap.MsgConstruct(GameMsg_S2C_GetOtherSpriteRoleInfoRes.CreateMsg));
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_BreakRoleRes, new MsgMap.MsgConstruct(GameMsg_S2C_BreakRoleRes.CreateMsg));
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_EditSpriteTeamRes, new MsgMap.MsgConstruct(GameMsg_S2C_EditSpriteTeamRes.CreateMsg));
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_ChoiceSpriteTeamRes, new MsgMap.MsgConstruct(GameMsg_S2C_ChoiceSpriteTeamRes.CreateMsg));
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_UseSpriteItemRes, new MsgMap.MsgConstruct(GameMsg_S2C_UseSpriteItemRes.CreateMsg));
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_LockSpriteRes, new MsgMap.MsgConstruct(GameMsg_S2C_LockSpriteRes.CreateMsg));
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_LearnSpriteSkillRes, new MsgMap.MsgConstruct(GameMsg_S2C_LearnSpriteSkillRes.CreateMsg));
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_SpriteSkillUpLevelRes, new MsgMap.MsgConstruct(GameMsg_S2C_SpriteSkillUpLevelRes.CreateMsg));
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_UpdateSpriteRoleInfo, new MsgMap.MsgConstruct(GameMsg_S2C_UpdateSpriteRoleInfo.CreateMsg));
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_SyncBreakSkill, new MsgMap.MsgConstruct(GameMsg_S2C_Sprite_SyncBreakSkill.CreateMsg));
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Sprite_SummonSuc, new MsgMap.MsgConstruct(GameMsg_S2C_Sprite_SummonSuc.CreateMsg));
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetSpriteRolePowerInfoRes, new MsgMap.MsgConstruct(GameMsg_S2C_GetSpriteRolePowerInfoRes.CreateMsg));
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetSpriteShopExchangeInfoRes, new MsgMap.MsgConstruct(GameMsg_S2C_GetSpriteShopExchangeInfoRes.CreateMsg));
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_SpriteShopExchangeItemRes, new MsgMap.MsgConstruct(GameMsg_S2C_SpriteShopExchangeItemRes.CreateMsg));
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_SpriteGatherRes, new MsgMap.MsgConstruct(GameMsg_S2C_SpriteGatherRes.CreateMsg));
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_EndGatherRes, new MsgMap.MsgConstruct(GameMsg_S2C_EndGatherRes.CreateMsg));
            // Registered last, under MSG_S2C_Sprite_SyncHatchInfo, with the GameMSG_ spelling of
            // the class name.
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Sprite_SyncHatchInfo, new MsgMap.MsgConstruct(GameMSG_S2C_Sprite_SyncHatchInfo.CreateMsg));
        }

        /// <summary>
        /// Decides from the id alone whether this processer claims a message; it never consults
        /// msgMap or the handler fields. Any id whose upper eight bits equal 0x24 is accepted,
        /// including ids that have no registration or branch here. DispatchMsg logs a warning for
        /// such messages.
        /// </summary>
        public bool ContainsMsgProcesser(ushort msgId)
        {
            // The mask keeps only the high byte of the 16-bit id. For example, 0x2401 & 0xff00
            // gives 0x2400, so it returns true; 0x24FF also gives 0x2400, so it returns true. For
            // 0x2501 the mask gives 0x2500, and for 0x0024 it gives 0x0000, so both return false.
            if ((msgId & 0xff00) == 0x2400)
            {
                return true;
            }
            // Every id outside the 0x2400 to 0x24FF block ends up here.
            return false;
        }

        /// <summary>
        /// Walks a linear else-if chain comparing msg.Type with one constant per registered type.
        /// At most one branch runs per call, and the first equal comparison wins. Each branch
        /// follows the same three steps: `as`-cast to the concrete class, check the handler field
        /// for null, then invoke the handler synchronously on the calling thread. A null msg throws
        /// NullReferenceException at the first msg.Type read, before any handler runs.
        /// </summary>
        public void DispatchMsg(GameMsgBase msg)
        {
            // The first comparison in the chain, so a SyncSelfSprites message costs one test. A
            // message matched near the end pays for every earlier failed test.
            if (GameMsgType.MSG_S2C_Sprite_SyncSelfSprites == msg.Type)
            {
                // `as` returns null instead of throwing when the object is not of this class. A
                // message whose Type says SyncSelfSprites but whose runtime class differs would
                // reach the handler as null.
                GameMsg_S2C_Sprite_SyncSelfSprites self = msg as GameMsg_S2C_Sprite_SyncSelfSprites;
                // Invoking a null delegate throws NullReferenceException, so each branch checks
                // first. With no subscriber the message is simply dropped, and unlike the final
                // else branch nothing is logged.
                if (this.onPushMsgSpriteSelfSprites != null)
                {
                    // If several handlers were chained with +=, all of them run here in order. An
                    // exception from one skips the rest and propagates out of DispatchMsg.
                    this.onPushMsgSpriteSelfSprites(self);
                }
            }
            else if (GameMsgType.MSG_S2C_Sprite_SummonRes == msg.Type)
            {
                GameMsg_S2C_Sprite_SummonRes res = msg as GameMsg_S2C_Sprite_SummonRes;
                if (this.onSpriteSummonResCallback != null)
                {
                    this.onSpriteSummonResCallback(res);
                }
            }
            else if (GameMsgType.MSG_S2C_Sprite_ChangeCarriedRes == msg.Type)
            {
                GameMsg_S2C_Sprite_ChangeCarriedRes res = msg as GameMsg_S2C_Sprite_ChangeCarriedRes;
                if (this.onSpriteChangeCarriedResCallback != null)
                {
                    this.onSpriteChangeCarriedResCallback(res);
                }
            }
            else if (GameMsgType.MSG_S2C_Sprite_ChangeNameRes == msg.Type)
            {
                GameMsg_S2C_Sprite_ChangeNameRes res = msg as GameMsg_S2C_Sprite_ChangeNameRes;
                if (this.onSpriteChangeNameResCallback != null)
                {
                    this.onSpriteChangeNameResCallback(res);
                }
            }
            else if (GameMsgType.MSG_S2C_Sprite_FeedingRes == msg.Type)
            {
                GameMsg_S2C_Sprite_FeedingRes res = msg as GameMsg_S2C_Sprite_FeedingRes;
                if (this.onSpriteFeedingResCallback != null)
                {
                    this.onSpriteFeedingResCallback(res);
                }
            }
            else if (GameMsgType.MSG_S2C_Sprite_LevelUpRes == msg.Type)
            {
                GameMsg_S2C_Sprite_LevelUpRes res = msg as GameMsg_S2C_Sprite_LevelUpRes;
                if (this.onSpriteLevelUpResCallback != null)
                {
                    this.onSpriteLevelUpResCallback(res);
                }
            }
            else if (GameMsgType.MSG_S2C_Sprite_EvolveRes == msg.Type)
            {
                GameMsg_S2C_Sprite_EvolveRes res = msg as GameMsg_S2C_Sprite_EvolveRes;
                if (this.onSpriteEvolveResCallback != null)
                {
                    this.onSpriteEvolveResCallback(res);
                }
            }
            else if (GameMsgType.MSG_S2C_Sprite_HatchRes == msg.Type)
            {
                GameMsg_S2C_Sprite_HatchRes res = msg as GameMsg_S2C_Sprite_HatchRes;
                if (this.onSpriteHatchResCallback != null)
                {
                    this.onSpriteHatchResCallback(res);
                }
            }
            else if (GameMsgType.MSG_S2C_Sprite_GetExchangeListRes == msg.Type)
            {
                GameMsg_S2C_Sprite_GetExchangeListRes res = msg as GameMsg_S2C_Sprite_GetExchangeListRes;
                if (this.onSpriteGetExchangeListResCallback != null)
                {
                    this.onSpriteGetExchangeListResCallback(res);
                }
            }
            else if (GameMsgType.MSG_S2C_Sprite_ExchangeRefreshRes == msg.Type)
            {
                GameMsg_S2C_Sprite_ExchangeRefreshRes res = msg as GameMsg_S2C_Sprite_ExchangeRefreshRes;
                if (this.onSpriteExchangeRefreshResCallback != null)
                {
                    this.onSpriteExchangeRefreshResCallback(res);
                }
            }
            else if (GameMsgType.MSG_S2C_Sprite_ExchangeUnlockRes == msg.Type)
            {
                GameMsg_S2C_Sprite_ExchangeUnlockRes res = msg as GameMsg_S2C_Sprite_ExchangeUnlockRes;
                if (this.onSpriteExchangeUnlockResCallback != null)
                {
                    this.onSpriteExchangeUnlockResCallback(res);
                }
            }
            else if (GameMsgType.MSG_S2C_Sprite_ExchangeRes == msg.Type)
            {
                GameMsg_S2C_Sprite_ExchangeRes res = msg as GameMsg_S2C_Sprite_ExchangeRes;
                if (this.onSpriteExchangeResCallback != null)
                {
                    this.onSpriteExchangeResCallback(res);
                }
            }
            else if (GameMsgType.MSG_S2C_Sprite_GetMagicArrayListRes == msg.Type)
            {
                GameMsg_S2C_Sprite_GetMagicArrayListRes res = msg as GameMsg_S2C_Sprite_GetMagicArrayListRes;
                if (this.onSpriteGetMagicArrayListResCallback != null)
                {
                    this.onSpriteGetMagicArrayListResCallback(res);
                }
            }
            else if (GameMsgType.MSG_S2C_Sprite_MagicArrayUnlockRes == msg.Type)
            {
                GameMsg_S2C_Sprite_MagicArrayUnlockRes res = msg as GameMsg_S2C_Sprite_MagicArrayUnlockRes;
                if (this.onSpriteMagicArrayUnlockResCallback != null)
                {
                    this.onSpriteMagicArrayUnlockResCallback(res);
                }
            }
            else if (GameMsgType.MSG_S2C_Sprite_MagicArrayReplaceRes == msg.Type)
            {
                GameMsg_S2C_Sprite_MagicArrayReplaceRes res = msg as GameMsg_S2C_Sprite_MagicArrayReplaceRes;
                if (this.onSpriteMagicArrayReplaceResCallback != null)
                {
                    this.onSpriteMagicArrayReplaceResCallback(res);
                }
            }
            else if (GameMsgType.MSG_S2C_Sprite_MagicArraySpeedUpRes == msg.Type)
            {
                GameMsg_S2C_Sprite_MagicArraySpeedUpRes res = msg as GameMsg_S2C_Sprite_MagicArraySpeedUpRes;
                if (this.onSpriteMagicArraySpeedUpResCallback != null)
                {
                    this.onSpriteMagicArraySpeedUpResCallback(res);
                }
            }
            else if (GameMsgType.MSG_S2C_Sprite_MagicArrayReceiveRes == msg.Type)
            {
                GameMsg_S2C_Sprite_MagicArrayReceiveRes res = msg as GameMsg_S2C_Sprite_MagicArrayReceiveRes;
                if (this.onSpriteMagicArrayReceiveResCallback != null)
                {
                    this.onSpriteMagicArrayReceiveResCallback(res);
                }
            }
            else if (GameMsgType.MSG_S2C_Sprite_CarrySkillTrigger == msg.Type)
            {
                // A pushed trigger message, handled with the same cast-check-invoke steps as the
                // responses. Its variable is named trigger rather than res, which makes no
                // difference to the result.
                GameMsg_S2C_Sprite_CarrySkillTrigger trigger = msg as GameMsg_S2C_Sprite_CarrySkillTrigger;
                if (this.onPushMsgSpriteCarrySkillTrigger != null)
                {
                    this.onPushMsgSpriteCarrySkillTrigger(trigger);
                }
            }
            else if (GameMsgType.MSG_S2C_Sprite_GetCarrySkillRewardRes == msg.Type)
            {
                GameMsg_S2C_Sprite_GetCarrySkillRewardRes res = msg as GameMsg_S2C_Sprite_GetCarrySkillRewardRes;
                if (this.onSpriteGetCarrySkillRewardResCallback != null)
                {
                    this.onSpriteGetCarrySkillRewardResCallback(res);
                }
            }
            else if (GameMsgType.MSG_S2C_Sprite_CatchRes == msg.Type)
            {
                GameMsg_S2C_Sprite_CatchRes res = msg as GameMsg_S2C_Sprite_CatchRes;
                if (this.onSpriteCatchResCallback != null)
                {
                    this.onSpriteCatchResCallback(res);
                }
            }
            else if (GameMsgType.MSG_S2C_Sprite_DoSlotMachineRes == msg.Type)
            {
                GameMsg_S2C_Sprite_DoSlotMachineRes res = msg as GameMsg_S2C_Sprite_DoSlotMachineRes;
                if (this.onSpriteDoSlotMachineCallback != null)
                {
                    this.onSpriteDoSlotMachineCallback(res);
                }
            }
            else if (GameMsgType.MSG_S2C_Sprite_DoSportsMeetingRes == msg.Type)
            {
                GameMsg_S2C_Sprite_DoSportsMeetingRes res = msg as GameMsg_S2C_Sprite_DoSportsMeetingRes;
                if (this.onSpriteDoSportsMeetingCallback != null)
                {
                    this.onSpriteDoSportsMeetingCallback(res);
                }
            }
            else if (GameMsgType.MSG_S2c_Sprite_SportsBettingRes == msg.Type)
            {
                GameMsg_S2C_Sprite_SportsBettingRes res = msg as GameMsg_S2C_Sprite_SportsBettingRes;
                if (this.onSpriteSportsBettingCallback != null)
                {
                    this.onSpriteSportsBettingCallback(res);
                }
            }
            else if (GameMsgType.MSG_S2C_Sprite_DoTestRes == msg.Type)
            {
                GameMsg_S2C_Sprite_DoTestRes res = msg as GameMsg_S2C_Sprite_DoTestRes;
                if (this.onSpriteDoTestCallback != null)
                {
                    this.onSpriteDoTestCallback(res);
                }
            }
            else if (GameMsgType.MSG_S2C_Sprite_DestinyRandomRes == msg.Type)
            {
                GameMsg_S2C_Sprite_DestinyRandomRes res = msg as GameMsg_S2C_Sprite_DestinyRandomRes;
                if (this.onSpriteDestinyRandomCallback != null)
                {
                    this.onSpriteDestinyRandomCallback(res);
                }
            }
            else if (GameMsgType.MSG_S2C_Sprite_DestinyOpenBoxRes == msg.Type)
            {
                GameMsg_S2C_Sprite_DestinyOpenBoxRes res = msg as GameMsg_S2C_Sprite_DestinyOpenBoxRes;
                if (this.onSpriteDestinyOpenBoxCallback != null)
                {
                    this.onSpriteDestinyOpenBoxCallback(res);
                }
            }
            else if (GameMsgType.MSG_S2C_Sprite_ChallengeWitchRes == msg.Type)
            {
                // The branch constant is ChallengeWitchRes, while the field it calls is spelled
                // onSpriteChallengeWithchResCallback. Both names must be kept as they stand.
                GameMsg_S2C_Sprite_ChallengeWitchRes res = msg as GameMsg_S2C_Sprite_ChallengeWitchRes;
                if (this.onSpriteChallengeWithchResCallback != null)
                {
                    this.onSpriteChallengeWithchResCallback(res);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2S_Sprite_UseStarSkillRes)
            {
                // This is the only branch written as msg.Type == constant; equality is symmetric,
                // so the order of the operands has no effect. `var` infers
                // GameMsg_S2C_Sprite_UseStarSkillRes from the `as` expression, and the branch is
                // selected by the S2S-named constant.
                var res = msg as GameMsg_S2C_Sprite_UseStarSkillRes;
                if (this.onSpriteUseStarSkillCallback != null)
                {
                    this.onSpriteUseStarSkillCallback(res);
                }
            }
            else if (GameMsgType.MSG_S2C_Sprite_NewDoTestRes == msg.Type)
            {
                GameMsg_S2C_Sprite_NewDoTestRes tReq = msg as GameMsg_S2C_Sprite_NewDoTestRes;
                if (this.onSpiritDoNewTestCallback != null)
                {
                    this.onSpiritDoNewTestCallback(tReq);
                }
            }
            else if (GameMsgType.MSG_S2C_Sprite_NewDoTestOpenBoxRes == msg.Type)
            {
                GameMsg_S2C_Sprite_NewDoTestOpenBoxRes tReq = msg as GameMsg_S2C_Sprite_NewDoTestOpenBoxRes;
                if (this.onDoNewTestOpenBoxCallback != null)
                {
                    this.onDoNewTestOpenBoxCallback(tReq);
                }
            }
            else if (GameMsgType.MSG_S2C_Sprite_ChangeAreaRes == msg.Type)
            {
                GameMsg_S2C_Sprite_ChangeAreaRes tReq = msg as GameMsg_S2C_Sprite_ChangeAreaRes;
                if (this.onSpriteChangeAreaCallback != null)
                {
                    this.onSpriteChangeAreaCallback(tReq);
                }
            }
            else if (GameMsgType.MSG_S2C_GetRoleSpriteTeamInfoRes == msg.Type)
            {
                // The remaining branches use the System.Action fields. Their dispatch is the same
                // as for the CClientCore delegate fields above.
                GameMsg_S2C_GetRoleSpriteTeamInfoRes tReq = msg as GameMsg_S2C_GetRoleSpriteTeamInfoRes;
                if (this.onGetRoleSpriteTeamInfoRes != null)
                {
                    this.onGetRoleSpriteTeamInfoRes(tReq);
                }
            }
            else if (GameMsgType.MSG_S2C_BreakRoleRes == msg.Type)
            {
                GameMsg_S2C_BreakRoleRes tReq = msg as GameMsg_S2C_BreakRoleRes;
                if (this.onSendBreakRoleRes != null)
                {
                    this.onSendBreakRoleRes(tReq);
                }
            }
            else if (GameMsgType.MSG_S2C_EditSpriteTeamRes == msg.Type)
            {
                GameMsg_S2C_EditSpriteTeamRes tReq = msg as GameMsg_S2C_EditSpriteTeamRes;
                if (this.onSendEditSpriteTeamRes != null)
                {
                    this.onSendEditSpriteTeamRes(tReq);
                }
            }
            else if (GameMsgType.MSG_S2C_ChoiceSpriteTeamRes == msg.Type)
            {
                GameMsg_S2C_ChoiceSpriteTeamRes tReq = msg as GameMsg_S2C_ChoiceSpriteTeamRes;
                if (this.onSendChoiceSpriteTeamRes != null)
                {
                    this.onSendChoiceSpriteTeamRes(tReq);
                }
            }
            else if (GameMsgType.MSG_S2C_UseSpriteItemRes == msg.Type)
            {
                GameMsg_S2C_UseSpriteItemRes tReq = msg as GameMsg_S2C_UseSpriteItemRes;
                if (this.onSendUseSpriteItemRes != null)
                {
                    this.onSendUseSpriteItemRes(tReq);
                }
            }
            else if (GameMsgType.MSG_S2C_LockSpriteRes == msg.Type)
            {
                GameMsg_S2C_LockSpriteRes tReq = msg as GameMsg_S2C_LockSpriteRes;
                if (this.onSendLockSpriteRes != null)
                {
                    this.onSendLockSpriteRes(tReq);
                }
            }
            else if (GameMsgType.MSG_S2C_LearnSpriteSkillRes == msg.Type)
            {
                GameMsg_S2C_LearnSpriteSkillRes tReq = msg as GameMsg_S2C_LearnSpriteSkillRes;
                if (this.onSendLearnSpriteSkillRes != null)
                {
                    this.onSendLearnSpriteSkillRes(tReq);
                }
            }
            else if (GameMsgType.MSG_S2C_SpriteSkillUpLevelRes == msg.Type)
            {
                GameMsg_S2C_SpriteSkillUpLevelRes tReq = msg as GameMsg_S2C_SpriteSkillUpLevelRes;
                if (this.onSendSpriteSkillUpLevelRes != null)
                {
                    this.onSendSpriteSkillUpLevelRes(tReq);
                }
            }
            else if (GameMsgType.MSG_S2C_UpdateSpriteRoleInfo == msg.Type)
            {
                // Selected by MSG_S2C_UpdateSpriteRoleInfo and delivered to
                // regPushUpdateSpriteTrainerInfoRes. Search by the constant, not by the field
                // name, when tracing this message.
                GameMsg_S2C_UpdateSpriteRoleInfo tReq = msg as GameMsg_S2C_UpdateSpriteRoleInfo;
                if (this.regPushUpdateSpriteTrainerInfoRes != null)
                {
                    this.regPushUpdateSpriteTrainerInfoRes(tReq);
                }
            }
            else if (GameMsgType.MSG_S2C_SyncBreakSkill == msg.Type)
            {
                GameMsg_S2C_Sprite_SyncBreakSkill tReq = msg as GameMsg_S2C_Sprite_SyncBreakSkill;
                if (this.regPushSpriteSyncBreakSkillRes != null)
                {
                    this.regPushSpriteSyncBreakSkillRes(tReq);
                }
            }
            else if (GameMsgType.MSG_S2C_GetSpriteShopExchangeInfoRes == msg.Type)
            {
                GameMsg_S2C_GetSpriteShopExchangeInfoRes tReq = msg as GameMsg_S2C_GetSpriteShopExchangeInfoRes;
                if (this.onGetSpriteShopExchangeInfoRes != null)
                {
                    this.onGetSpriteShopExchangeInfoRes(tReq);
                }
            }
            else if (GameMsgType.MSG_S2C_SpriteShopExchangeItemRes == msg.Type)
            {
                GameMsg_S2C_SpriteShopExchangeItemRes tReq = msg as GameMsg_S2C_SpriteShopExchangeItemRes;
                if (this.onSpriteShopExchangeItemRes != null)
                {
                    this.onSpriteShopExchangeItemRes(tReq);
                }
            }
            else if (GameMsgType.MSG_S2C_SpriteGatherRes == msg.Type)
            {
                // MSG_S2C_SpriteGatherRes goes to onSendSpiritCityGatherRes. The next branch sends
                // MSG_S2C_EndGatherRes to onSendEndSpiritCityGatherRes.
                GameMsg_S2C_SpriteGatherRes tReq = msg as GameMsg_S2C_SpriteGatherRes;
                if (this.onSendSpiritCityGatherRes != null)
                {
                    this.onSendSpiritCityGatherRes(tReq);
                }
            }
            else if (GameMsgType.MSG_S2C_EndGatherRes == msg.Type)
            {
                GameMsg_S2C_EndGatherRes tReq = msg as GameMsg_S2C_EndGatherRes;
                if (this.onSendEndSpiritCityGatherRes != null)
                {
                    this.onSendEndSpiritCityGatherRes(tReq);
                }
            }
            else if (GameMsgType.MSG_S2C_GetOtherSpriteRoleInfoRes == msg.Type)
            {
                // Registered early in RegMsgConstruct but tested as the 46th branch here. A
                // GetOtherSpriteRoleInfoRes message is therefore compared against 45 other
                // constants before it matches.
                GameMsg_S2C_GetOtherSpriteRoleInfoRes tReq = msg as GameMsg_S2C_GetOtherSpriteRoleInfoRes;
                if (this.onGetOtherRoleSpriteTeamInfoRes != null)
                {
                    this.onGetOtherRoleSpriteTeamInfoRes(tReq);
                }
            }
            else if (GameMsgType.MSG_S2C_Sprite_SummonSuc == msg.Type)
            {
                // Pushed summon-success messages reach regPushSpriteSummonSucRes. This is separate
                // from the SummonRes callback earlier in the chain.
                GameMsg_S2C_Sprite_SummonSuc tReq = msg as GameMsg_S2C_Sprite_SummonSuc;
                if (this.regPushSpriteSummonSucRes != null)
                {
                    this.regPushSpriteSummonSucRes(tReq);
                }
            }
            else if (GameMsgType.MSG_S2C_GetSpriteRolePowerInfoRes == msg.Type)
            {
                GameMsg_S2C_GetSpriteRolePowerInfoRes tReq = msg as GameMsg_S2C_GetSpriteRolePowerInfoRes;
                if (this.onSendGetSpriteRolePowerInfoRes != null)
                {
                    this.onSendGetSpriteRolePowerInfoRes(tReq);
                }
            }
            else if (GameMsgType.MSG_S2C_Sprite_SyncHatchInfo == msg.Type)
            {
                // The 49th and last branch; a hatch-sync message is compared against 48 other
                // constants before reaching it.
                GameMSG_S2C_Sprite_SyncHatchInfo tReq = msg as GameMSG_S2C_Sprite_SyncHatchInfo;
                if (this.onSpriteSyncHatchInfoRes != null)
                {
                    this.onSpriteSyncHatchInfoRes(tReq);
                }
            }
            else
            {
                // Reached only after all 49 comparisons fail. For example, an id in the 0x24 block
                // that ContainsMsgProcesser accepted but that has no branch lands here. The log
                // formats msg.Type as {0} and msg.MsgId as {1}, and the message is then discarded
                // without reaching any handler.
                CSingleton<CTrace>.Singleton.warn("SpriteMsgProgresser ingore msg, msg type = {0}, msg id = {1}", msg.Type, msg.MsgId);
            }
        }
    }
}
