/*
 * Sends home and friend-home requests to the server and stores the callbacks and push handlers
 * that go with them on the shared CGameClient singleton. Each request method first writes the
 * caller's callback into one field of homeProgresser, then hands the message to the client's net
 * object. The RegNotify methods and HomeAnnounce only write a field and send nothing, so they
 * serve messages the server sends on its own. Each field holds a single delegate, so for every
 * message kind the most recent caller's handler is the one stored.
 */
using JallaRa.Network.Utility;
using JallaRa.Network;
using System;

namespace JallaRa
{
    public partial class CClientCore : CSingletonBase<CClientCore>
    {
        #region 朋友家园
        #region 朋友互动
        /// <summary>
        /// The callback is stored before SendMessage so it is already in place when the reply is
        /// handled. If this is called twice with callbacks A and B before a reply comes, the slot
        /// holds only B, and A can no longer be reached from here.
        /// </summary>
        public void SendSubmitOrder(GameMsg_C2S_SubmitOrder msg, System.Action<GameMsg_S2C_SubmitOrderRes> handle)
        {
            CSingleton<CGameClient>.Singleton.homeProgresser.submitOrderRes = handle;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }


        /// <summary>
        /// Helping with another player's order has its own slot, separate from submitOrderRes, so
        /// an own submit and a helped submit can be pending with different callbacks.
        /// </summary>
        public void SendHelpSubmitOrder(GameMsg_C2S_HelpSubmitOrder msg, System.Action<GameMsg_S2C_HelpSubmitOrderRes> handle)
        {
            CSingleton<CGameClient>.Singleton.homeProgresser.helpSubmitOrder = handle;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }


        public void SendDeleteOrder(GameMsg_C2S_DeleteOrder msg, System.Action<GameMsg_S2C_DeleteOrderRes> handle)
        {
            CSingleton<CGameClient>.Singleton.homeProgresser.deleteOrderRes = handle;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        public void SendBuyOrderNumber(GameMsg_C2S_BuyOrderNumber msg, System.Action<GameMsg_S2C_BuyOrderNumberRes> handle)
        {
            CSingleton<CGameClient>.Singleton.homeProgresser.buyOrderNumberRes = handle;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        /// <summary>
        /// Looking up another player's orders uses getOtherOrderInfoRes, not any of the own-order
        /// slots above.
        /// </summary>
        public void SendGetOtherOrderInfo(GameMsg_C2S_GetOtherOrderInfo msg, System.Action<GameMsg_S2C_GetOtherOrderInfoRes> handle)
        {
            CSingleton<CGameClient>.Singleton.homeProgresser.getOtherOrderInfoRes = handle;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        public void SendHomeSynthesize(GameMsg_C2S_HomeSynthesize msg, System.Action<GameMsg_S2C_HomeSynthesizeRes> handle)
        {
            CSingleton<CGameClient>.Singleton.homeProgresser.homeSynthesizeRes = handle;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// The request and reply types are GetHomePlayerList, and the reply callback goes into the
        /// sendGetPlayerList field.
        /// </summary>
        public void SendGetCourtyardPlayerList(GameMsg_C2S_GetHomePlayerList msg, System.Action<GameMsg_S2C_GetHomePlayerListRes> handle)
        {
            CSingleton<CGameClient>.Singleton.homeProgresser.sendGetPlayerList = handle;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }  

        public void SendWaterPlant(GameMsg_C2S_WaterPlant msg, System.Action<GameMsg_S2C_WaterPlantRes> handle)
        {
            CSingleton<CGameClient>.Singleton.homeProgresser.waterPlant = handle;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        public void SendCheckVisit(GameMsg_C2S_CheckHomeVisit msg, System.Action<GameMsg_S2C_CheckHomeVisitRes> handle)
        {
            CSingleton<CGameClient>.Singleton.homeProgresser.checkHomeCanVisit = handle;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        /// <summary>
        /// The one-click variants use their own fields (sendOneClickDelPlant,
        /// sendOneClickWaterPlant), so a one-click request does not replace the callback of a
        /// single-plant request such as waterPlant.
        /// </summary>
        public void SendOneClickDelPlant(GameMsg_C2S_OneClickDelCrops msg, System.Action<GameMsg_S2C_OneClickDelCropsRes> handle)
        {
            CSingleton<CGameClient>.Singleton.homeProgresser.sendOneClickDelPlant = handle;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        public void SendOneClickWaterPlant(GameMsg_C2S_OneClickWaterEvent msg, System.Action<GameMsg_S2C_OneClickWaterEventRes> handle)
        {
            CSingleton<CGameClient>.Singleton.homeProgresser.sendOneClickWaterPlant = handle;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }


        /// <summary>
        /// No callback is stored here, so no handler for a reply to this message is set by this
        /// method.
        /// </summary>
        public void SendChangeHomeShowState(GameMsg_C2S_ChangeHomeShowState msg)
        {
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        #endregion
        #region 朋友拜访
        public void SendChangeHomeScene(GameMsg_C2S_ChangeHomeType msg, System.Action<GameMsg_S2C_ChangeHomeTypeRes> handle)
        {
            CSingleton<CGameClient>.Singleton.homeProgresser.sendChangeHomeScene = handle;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// Builds the request from the target role id alone. Its reply type,
        /// GameMsg_S2C_GetHomeTypeRes, matches the handler stored by RegNotifyCourtyardPlayerScene,
        /// so register that handler first to have it in place when the reply arrives.
        /// </summary>
        public void SendGetCourtyardPlayerScene(uint id)
        {

            GameMsg_C2S_GetHomeType msg = new GameMsg_C2S_GetHomeType();
            msg.m_nHomeRoleID = id;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        /// <summary>
        /// Only stores the handler and sends nothing. Passing null empties the slot.
        /// </summary>
        public void RegNotifyCourtyardPlayerScene(System.Action<GameMsg_S2C_GetHomeTypeRes> handle)
        {
            CSingleton<CGameClient>.Singleton.homeProgresser.regNotifyCourtyardPlayerScene = handle;
        }

        /// <summary>
        /// The pet-state check follows the usual order: the callback is stored, then the message is
        /// sent.
        /// </summary>
        public void CheckPetState(GameMsg_C2S_CheckPetState msg, System.Action<GameMsg_S2C_CheckPetStateRes> handle)
        {
            CSingleton<CGameClient>.Singleton.homeProgresser.CheckPetStateRes = handle;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// Only registers a handler for GameMsg_S2C_HomeAnnounce; no request is sent.
        /// </summary>
        public void HomeAnnounce(System.Action<GameMsg_S2C_HomeAnnounce> handle)
        {
            CSingleton<CGameClient>.Singleton.homeProgresser.homeAnnounce = handle;
        }
        #endregion
        #region 助力点
        public void RegNotifyUpdateHelpPointRes(System.Action<GameMsg_S2C_UpdateHelpPoint> handle)
        {
            CSingleton<CGameClient>.Singleton.homeProgresser.updateHelpPoint = handle;
        }
        /// <summary>
        /// The request carries no data from the caller, so the method builds an empty message
        /// itself instead of taking one as a parameter.
        /// </summary>
        public void GetHelpPointRewardInfo(System.Action<GameMsg_S2C_GetHelpPointRewardInfoRes> handle)
        {
            CSingleton<CGameClient>.Singleton.homeProgresser.getHelpPointRewardInfoRes = handle;
            GameMsg_C2S_GetHelpPointRewardInfo msg = new GameMsg_C2S_GetHelpPointRewardInfo();
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// rechargeId goes straight into the message constructor; the method does not check it.
        /// </summary>
        public void GetHelpPointReward(uint rechargeId, System.Action<GameMsg_S2C_GetHelpPointRewardRes> handle)
        {
            CSingleton<CGameClient>.Singleton.homeProgresser.getHelpPointRewardRes = handle;
            GameMsg_C2S_GetHelpPointReward msg = new GameMsg_C2S_GetHelpPointReward(rechargeId);
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// Helping to water another home uses sendHelpWaterPlant, separate from the own-home
        /// waterPlant slot, and its one-click form below has a slot of its own again.
        /// </summary>
        public void SendHelpWaterPlant(GameMsg_C2S_HelpWaterPlant msg, System.Action<GameMsg_S2C_HelpWaterPlantRes> handle)
        {
            CSingleton<CGameClient>.Singleton.homeProgresser.sendHelpWaterPlant = handle;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        public void SendHelpWaterOneClickPlant(GameMsg_C2S_OneClickHelpWaterEvent msg, System.Action<GameMsg_S2C_OneClickHelpWaterEventRes> handle)
        {
            CSingleton<CGameClient>.Singleton.homeProgresser.sendHelpWaterOneClickPlant = handle;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        #endregion
        #region 宠物相关
        /// <summary>
        /// Sent without a callback. The handler for GameMsg_S2C_BroadcastLoadFinish is registered
        /// separately through RegNotifyLoadFinishPetAction.
        /// </summary>
        public void SendLoadFinishPet(GameMsg_C2S_LoadFinish msg)
        {
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        public void RegNotifyLoadFinishPetAction(System.Action<GameMsg_S2C_BroadcastLoadFinish> handle)
        {
            CSingleton<CGameClient>.Singleton.homeProgresser.regNotifgLoadFinish = handle;
        }

        public void RegNotifyUpdateCurHomePetRes(System.Action<GameMsg_S2C_UpdatePetInfo> handle)
        {
            CSingleton<CGameClient>.Singleton.homeProgresser.updateCurHomePet = handle;
        }
        #endregion

        /// <summary>
        /// Replaces any handler stored earlier; there is no separate unregister call, so pass null
        /// to clear it.
        /// </summary>
        public void RegNotifyUpdateHomeMagnificence(System.Action<GameMsg_S2C_UpdateHomeMagnificence> handle)
        {
            CSingleton<CGameClient>.Singleton.homeProgresser.updateHomeMagnificence = handle;
        }

        #endregion
    }
}
