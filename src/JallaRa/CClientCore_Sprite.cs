/*
 * Forwards sprite requests to the server and records where the replies and pushed messages should
 * land on the shared game client's spriteMsgProcesser. Most methods store a callback in a
 * dedicated processor slot and then pass the caller-built message to CGameClient.Singleton.net.
 * Some senders store nothing and only transmit. Two of them, the new-test box opening and the area
 * change, have a separate Reg method that fills the matching callback slot. RegPush methods only
 * set handlers for pushed messages and send nothing. Older calls take delegate types nested in
 * CClientCore, and later ones take Action<T> of the reply message.
 */
using System;
using UnityEngine;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public partial class CClientCore : CSingletonBase<CClientCore>
    {
        /// <summary>
        /// The callback is stored before the send, so it is already in place when the reply is
        /// dispatched. Each later call with another handle replaces it in onSpriteHatchResCallback.
        /// </summary>
        public void SendMsgSpriteHatch(GameMsg_C2S_Sprite_Hatch msg, CClientCore.MsgCallbackSpriteHatchRes handle)
        {
            CGameClient.Singleton.spriteMsgProcesser.onSpriteHatchResCallback = handle;
            CGameClient.Singleton.net.SendMessage(msg);
        }
        /// <summary>
        /// Sends the exchange-list request without setting any callback slot, so the processor's
        /// callbacks are left as they were.
        /// </summary>
        public void SendMsgSpriteGetExchangeList(GameMsg_C2S_Sprite_GetExchangeList msg)
        {
            CGameClient.Singleton.net.SendMessage(msg);
        }
        /// <summary>
        /// Refresh, unlock and exchange each use their own slot, so a pending refresh callback is
        /// not overwritten by an unlock or exchange request.
        /// </summary>
        public void SendMsgSpriteExchangeRefresh(GameMsg_C2S_Sprite_ExchangeRefresh msg,CClientCore.MsgCallbackSpriteExchangeRefreshRes handle)
        {
            CGameClient.Singleton.spriteMsgProcesser.onSpriteExchangeRefreshResCallback = handle;
			CGameClient.Singleton.net.SendMessage (msg);
        }
        public void SendMsgSpriteExchangeUnlock(GameMsg_C2S_Sprite_ExchangeUnlock msg, CClientCore.MsgCallbackSpriteExchangeUnlockRes handle)
        {
            CGameClient.Singleton.spriteMsgProcesser.onSpriteExchangeUnlockResCallback = handle;
            CGameClient.Singleton.net.SendMessage(msg);
        }
        public void SendMsgSpriteExchange(GameMsg_C2S_Sprite_Exchange msg, CClientCore.MsgCallbackSpriteExchangeRes handle)
        {
            CGameClient.Singleton.spriteMsgProcesser.onSpriteExchangeResCallback = handle;
            CGameClient.Singleton.net.SendMessage(msg);
        }
        /// <summary>
        /// Like the exchange list, the magic array list request carries no callback and changes no
        /// processor state.
        /// </summary>
        public void SendMsgSpriteGetMagicArrayList(GameMsg_C2S_Sprite_GetMagicArrayList msg)
        {
            CGameClient.Singleton.net.SendMessage(msg);
        }
        /// <summary>
        /// The four magic array operations (unlock, replace, speed up and receive) each set a
        /// separate callback slot before sending.
        /// </summary>
        public void SendMsgSpriteMagicArrayUnlock(GameMsg_C2S_Sprite_MagicArrayUnlock msg, CClientCore.MsgCallbackSpriteMagicArrayUnlockRes handle)
        {
            CGameClient.Singleton.spriteMsgProcesser.onSpriteMagicArrayUnlockResCallback = handle;
            CGameClient.Singleton.net.SendMessage(msg);
        }
        public void SendMsgSpriteMagicArrayReplace(GameMsg_C2S_Sprite_MagicArrayReplace msg, CClientCore.MsgCallbackSpriteMagicArrayReplaceRes handle)
        {
            CGameClient.Singleton.spriteMsgProcesser.onSpriteMagicArrayReplaceResCallback = handle;
            CGameClient.Singleton.net.SendMessage(msg);
        }
        public void SendMsgSpriteMagicArraySpeedUp(GameMsg_C2S_Sprite_MagicArraySpeedUp msg, CClientCore.MsgCallbackSpriteMagicArraySpeedUpRes handle)
        {
            CGameClient.Singleton.spriteMsgProcesser.onSpriteMagicArraySpeedUpResCallback = handle;
            CGameClient.Singleton.net.SendMessage(msg);
        }
        public void SendMsgSpriteMagicArrayReceive(GameMsg_C2S_Sprite_MagicArrayReceive msg, CClientCore.MsgCallbackSpriteMagicArrayReceiveRes handle)
        {
            CGameClient.Singleton.spriteMsgProcesser.onSpriteMagicArrayReceiveResCallback = handle;
            CGameClient.Singleton.net.SendMessage(msg);
        }
        /// <summary>
        /// Only transmits, and nothing on the processor is set for the carry skill reward reply.
        /// </summary>
        public void SendMsgSpriteGetCarrySkillReward(GameMsg_C2S_Sprite_GetCarrySkillReward msg)
        {
            CGameClient.Singleton.net.SendMessage(msg);
        }
        /// <summary>
        /// Stores the catch callback first. Ending a catch goes through SendMsgSpriteEndCatching,
        /// which sets no callback.
        /// </summary>
        public void SendMsgSpriteCatch(GameMsg_C2S_Sprite_Catch msg, CClientCore.MsgCallbackSpriteCatchRes res)
        {
            CGameClient.Singleton.spriteMsgProcesser.onSpriteCatchResCallback = res;
            CGameClient.Singleton.net.SendMessage(msg);
        }
        /// <summary>
        /// Slot machine, sports meeting and sports betting follow the same store-then-send order,
        /// with one slot per request type.
        /// </summary>
        public void SendMsgSpriteDoSlotMachine(GameMsg_C2S_Sprite_DoSlotMachine msg,CClientCore.MsgCallbackSpriteDoSlotMachineRes res)
        {
            CGameClient.Singleton.spriteMsgProcesser.onSpriteDoSlotMachineCallback = res;
            CGameClient.Singleton.net.SendMessage(msg);
        }
        public void SendMsgSpriteDoSportsMeeting(GameMsg_C2S_Sprite_DoSportsMeeting msg,CClientCore.MsgCallbackSpriteDoSportsMeeting res)
        {
            CGameClient.Singleton.spriteMsgProcesser.onSpriteDoSportsMeetingCallback = res;
            CGameClient.Singleton.net.SendMessage(msg);
        }
        public void SendMsgSpriteSportsBetting(GameMsg_C2S_Sprite_SportsBetting msg,CClientCore.MsgCallbackSpriteSportsBettingRes res)
        {
            CGameClient.Singleton.spriteMsgProcesser.onSpriteSportsBettingCallback = res;
            CGameClient.Singleton.net.SendMessage(msg);
        }
        public void SendMsgSpriteDoTest(GameMsg_C2S_Sprite_DoTest msg, CClientCore.MsgCallbackSpriteDoTest res)
        {
            CGameClient.Singleton.spriteMsgProcesser.onSpriteDoTestCallback = res;
            CGameClient.Singleton.net.SendMessage(msg);
        }
        public void SendMsgSpriteDestinyRandom(GameMsg_C2S_Sprite_DestinyRandom msg, CClientCore.MsgCallbackSpriteDestinyRandom res)
        {
            CGameClient.Singleton.spriteMsgProcesser.onSpriteDestinyRandomCallback = res;
            CGameClient.Singleton.net.SendMessage(msg);
        }
        public void SendMsgSpriteDestinyOpenBox(GameMsg_C2S_Sprite_DestinyOpenBox msg, CClientCore.MsgCallbackSpriteDestinyOpenBox res)
        {
            CGameClient.Singleton.spriteMsgProcesser.onSpriteDestinyOpenBoxCallback = res;
            CGameClient.Singleton.net.SendMessage(msg);
        }
        /// <summary>
        /// The handle goes into onSpriteChallengeWithchResCallback. Sending the challenge result
        /// uses SendMsgSpriteChallengeWitchResult, which stores no callback.
        /// </summary>
        public void SendMsgSpriteChallengeWitch(GameMsg_C2S_Sprite_ChallengeWitch msg, CClientCore.MsgCallbackSpriteChallengeWithchRes res)
        {
            CGameClient.Singleton.spriteMsgProcesser.onSpriteChallengeWithchResCallback = res;
            CGameClient.Singleton.net.SendMessage(msg);
        }
        public void SendMsgSpriteChallengeWitchResult(GameMsg_C2S_Sprite_ChallengeWitchResult msg)
        {
            CGameClient.Singleton.net.SendMessage(msg);
        }
        public void SendMsgSpriteEndCatching(GameMsg_C2S_Sprite_EndCatching msg)
        {
            CGameClient.Singleton.net.SendMessage(msg);
        }
        public void SendMsgSpriteUseStarSkill(GameMsg_C2S_Sprite_UseStarSkill msg, CClientCore.MsgCallbackSpriteUseStarSkill res)
        {
            CGameClient.Singleton.spriteMsgProcesser.onSpriteUseStarSkillCallback = res;
            CGameClient.Singleton.net.SendMessage(msg);
        }
        /// <summary>
        /// Starts the new test and stores its callback. Opening its box is split between
        /// SendMsgDoNewTestOpenBox and RegMsgDoNewTestOpenBox.
        /// </summary>
        public void SendMsgSpiritDoNewTest(GameMsg_C2S_Sprite_NewDoTest msg, CClientCore.MsgCallbackSpiritDoNewTest res)
        {
            CGameClient.Singleton.spriteMsgProcesser.onSpiritDoNewTestCallback = res;
            CGameClient.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// Takes no callback. The reply slot onDoNewTestOpenBoxCallback is set only by
        /// RegMsgDoNewTestOpenBox, so a caller that wants the result registers there before
        /// sending.
        /// </summary>
        public void SendMsgDoNewTestOpenBox(GameMsg_C2S_Sprite_NewDoTestOpenBox msg)
        {
            CGameClient.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// Only assigns the slot and sends nothing, and assigning null clears it.
        /// </summary>
        public void RegMsgDoNewTestOpenBox(MsgCallbackDoNewTestOpenBox res)
        {
            CGameClient.Singleton.spriteMsgProcesser.onDoNewTestOpenBoxCallback = res;
        }

        /// <summary>
        /// Uses the same split as the box opening: this method sends, and RegMsgSpriteChangeArea
        /// sets onSpriteChangeAreaCallback.
        /// </summary>
        public void SendMsgSpriteChangeArea(GameMsg_C2S_Sprite_ChangeArea msg)
        {
            CGameClient.Singleton.net.SendMessage(msg);
        }

        public void RegMsgSpriteChangeArea(MsgCallbackSpriteChangeArea res)
        {
            CGameClient.Singleton.spriteMsgProcesser.onSpriteChangeAreaCallback = res;
        }

        /// <summary>
        /// From here on, callbacks are Action&lt;T&gt; of the specific reply type, stored in their
        /// own onGet or onSend slots before the message goes out.
        /// </summary>
        public void SendGetRoleSpriteTeamInfo(GameMsg_C2S_GetRoleSpriteTeamInfo msg, Action<GameMsg_S2C_GetRoleSpriteTeamInfoRes> res)
        {
            CGameClient.Singleton.spriteMsgProcesser.onGetRoleSpriteTeamInfoRes = res;
            CGameClient.Singleton.net.SendMessage(msg);
        }
        /// <summary>
        /// Uses onGetOtherRoleSpriteTeamInfoRes, apart from the slot for the player's own team
        /// info, so both requests can be outstanding with separate callbacks.
        /// </summary>
        public void SendGetOtherRoleSpriteTeamInfo(GameMsg_C2S_GetOtherSpriteRoleInfo msg, Action<GameMsg_S2C_GetOtherSpriteRoleInfoRes> res)
        {
            CGameClient.Singleton.spriteMsgProcesser.onGetOtherRoleSpriteTeamInfoRes = res;
            CGameClient.Singleton.net.SendMessage(msg);
        }
        public void SendBreakRole(GameMsg_C2S_BreakRole msg, Action<GameMsg_S2C_BreakRoleRes> res)
        {
            CGameClient.Singleton.spriteMsgProcesser.onSendBreakRoleRes = res;
            CGameClient.Singleton.net.SendMessage(msg);
        }
        /// <summary>
        /// Edit and choice of sprite teams store separate callbacks, so an edit reply and a choice
        /// reply reach different handlers.
        /// </summary>
        public void SendEditSpriteTeam(GameMsg_C2S_EditSpriteTeam msg, Action<GameMsg_S2C_EditSpriteTeamRes> res)
        {
            CGameClient.Singleton.spriteMsgProcesser.onSendEditSpriteTeamRes = res;
            CGameClient.Singleton.net.SendMessage(msg);
        }
        public void SendChoiceSpriteTeam(GameMsg_C2S_ChoiceSpriteTeam msg, Action<GameMsg_S2C_ChoiceSpriteTeamRes> res)
        {
            CGameClient.Singleton.spriteMsgProcesser.onSendChoiceSpriteTeamRes = res;
            CGameClient.Singleton.net.SendMessage(msg);
        }
        public void SendUseSpriteItem(GameMsg_C2S_UseSpriteItem msg, Action<GameMsg_S2C_UseSpriteItemRes> res)
        {
            CGameClient.Singleton.spriteMsgProcesser.onSendUseSpriteItemRes = res;
            CGameClient.Singleton.net.SendMessage(msg);
        }
        public void SendLockSprite(GameMsg_C2S_LockSprite msg, Action<GameMsg_S2C_LockSpriteRes> res)
        {
            CGameClient.Singleton.spriteMsgProcesser.onSendLockSpriteRes = res;
            CGameClient.Singleton.net.SendMessage(msg);
        }
        public void SendLearnSpriteSkill(GameMsg_C2S_LearnSpriteSkill msg, Action<GameMsg_S2C_LearnSpriteSkillRes> res)
        {
            CGameClient.Singleton.spriteMsgProcesser.onSendLearnSpriteSkillRes = res;
            CGameClient.Singleton.net.SendMessage(msg);
        }
        public void SendSpriteSkillUpLevel(GameMsg_C2S_SpriteSkillUpLevel msg, Action<GameMsg_S2C_SpriteSkillUpLevelRes> res)
        {
            CGameClient.Singleton.spriteMsgProcesser.onSendSpriteSkillUpLevelRes = res;
            CGameClient.Singleton.net.SendMessage(msg);
        }
        /// <summary>
        /// RegPush methods set a push handler and send nothing. Each new call replaces the previous
        /// handler, and passing null clears it.
        /// </summary>
        public void RegPushSpriteTrainerInfo(Action<GameMsg_S2C_UpdateSpriteRoleInfo> res)
        {
            CGameClient.Singleton.spriteMsgProcesser.regPushUpdateSpriteTrainerInfoRes = res;
        }

        public void RegPushSpriteSyncBreakSkill(Action<GameMsg_S2C_Sprite_SyncBreakSkill> res)
        {
            CGameClient.Singleton.spriteMsgProcesser.regPushSpriteSyncBreakSkillRes = res;
        }

        public void RegPushSpriteSummonSuc(System.Action<GameMsg_S2C_Sprite_SummonSuc> res)
        {
            CGameClient.Singleton.spriteMsgProcesser.regPushSpriteSummonSucRes = res;
        }

        public void SendGetSpriteRolePowerInfo(GameMsg_C2S_GetSpriteRolePowerInfo msg, Action<GameMsg_S2C_GetSpriteRolePowerInfoRes> res)
        {
            CGameClient.Singleton.spriteMsgProcesser.onSendGetSpriteRolePowerInfoRes = res;
            CGameClient.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// Registers the hatch-sync push handler. Its slot uses the on prefix like the request
        /// callbacks, not the regPush prefix of the other push handlers.
        /// </summary>
        public void RegPushSpriteSyncHatchInfoRes(Action<GameMSG_S2C_Sprite_SyncHatchInfo> res)
        {
            CGameClient.Singleton.spriteMsgProcesser.onSpriteSyncHatchInfoRes = res;
        }
        /// <summary>
        /// Starting and ending a city gather use separate slots, so the end request's callback does
        /// not replace a start callback that is still waiting.
        /// </summary>
        public void SendSpiritCityGather(GameMsg_C2S_SpriteGather msg, Action<GameMsg_S2C_SpriteGatherRes> res)
        {
            CGameClient.Singleton.spriteMsgProcesser.onSendSpiritCityGatherRes = res;
            CGameClient.Singleton.net.SendMessage(msg);
        }
        public void SendEndSpiritCityGather(GameMsg_C2S_EndGather msg, Action<GameMsg_S2C_EndGatherRes> res)
        {
            CGameClient.Singleton.spriteMsgProcesser.onSendEndSpiritCityGatherRes = res;
            CGameClient.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// The shop's exchange-info query and its item exchange each store their own callback
        /// before sending the caller-built message.
        /// </summary>
        public void Send_GetSpriteShopExchangeInfo(GameMsg_C2S_GetSpriteShopExchangeInfo msg, Action<GameMsg_S2C_GetSpriteShopExchangeInfoRes> res)
        {
            CGameClient.Singleton.spriteMsgProcesser.onGetSpriteShopExchangeInfoRes = res;
            CGameClient.Singleton.net.SendMessage(msg);
        }

        public void Send_SpriteShopExchangeItem(GameMsg_C2S_SpriteShopExchangeItem msg, Action<GameMsg_S2C_SpriteShopExchangeItemRes> res)
        {
            CGameClient.Singleton.spriteMsgProcesser.onSpriteShopExchangeItemRes = res;
            CGameClient.Singleton.net.SendMessage(msg);
        }
    }
}
