/*
 * Receives server-to-client messages for the home feature and passes each one to whatever callback
 * other client code has stored in the matching public field. RegMsgConstruct pairs each message
 * type id with its class's CreateMsg factory in CGameClient.Singleton.msgMap. ContainsMsgProcesser
 * claims ids by their high byte. DispatchMsg switches on msg.Type, casts the message to the class
 * paired with that id and invokes the callback when one is set. The callback fields are the only
 * state: they start null, and a message whose field is still null is dropped silently. Adding a
 * message means keeping a field, a registration and a case in agreement.
 */
using System;
using JallaRa;
using static JallaRa.CClientCore;
using UnityEngine;
using JallaRa.Network;
using JallaRa.Network.Utility;
using UnityEngine.Profiling;

namespace JallaRa.Network
{
    /// <summary>
    /// There is no constructor and no other state, so every callback below is null until outside
    /// code assigns it. RegMsgConstruct writes only to the shared msgMap and never to a field of
    /// this object.
    /// </summary>
    public class HomeMsgProcesser:IMsgProcesser
    {
        /// <summary>
        /// These three use named delegate types instead of Action&lt;T&gt;, but DispatchMsg treats
        /// them the same way: it null-checks the field and invokes it with one message. That
        /// message is a GameMsg_S2C_HomeLevelUpRes here, a GameMsg_S2C_ChangeHomeNameRes for
        /// GetHomeChangeNameRes and a GameMsg_S2C_ChangeHomeVisitRes for GetHomeCanVisitRes.
        /// </summary>
        public MsgHomeLevelUpRes GetHomeLevelUpRes = null;
        public MsgHomeChangeName GetHomeChangeNameRes = null;
        public  MsgHomeChangeCanVisit GetHomeCanVisitRes = null;  
        /// <summary>
        /// Every callback is a public delegate. Assigning with = replaces all handlers already
        /// attached, and += adds one that runs after the earlier ones. Removing the last handler
        /// with -= sets the field back to null, which makes DispatchMsg skip the message.
        /// </summary>
        public  Action<GameMsg_S2C_ChangeHomeBuildingNameRes> ChangeHomeBuildingNameRes = null;
        /// <summary>
        /// This is an auto-property rather than a field. It still starts null, and the
        /// MSG_S2C_ChangeHomeSpriteShowRes case reads and invokes it exactly as the other cases use
        /// their fields.
        /// </summary>
        public Action<GameMsg_S2C_ChangeHomeSpriteShowRes> ChangeHomeSpriteShow { get; set; }
        public  Action<GameMsg_S2C_ChangeBuildTypeRes> ChangeHomeBuildingTypeRes = null;
        public  Action<GameMsg_S2C_ChangeFurnitureRes> ChangeHomeChangeFurnitureRes = null;
        /// <summary>
        /// Planting, fertilizing and collecting each have a single form and a one-click form that
        /// arrive under different ids, for example MSG_S2C_PlantRes and MSG_S2C_OneClick_PlantRes.
        /// A screen offering both forms needs a handler on both fields.
        /// </summary>
        public  Action<GameMsg_S2C_PlantRes> SendPlantRes = null;
        public  Action<GameMsg_S2C_OneClick_PlantRes> SendOneClick_PlantRes = null;
        public  Action<GameMsg_S2C_FertilizeRes> SendFertilize_PlantRes = null; 
        public  Action<GameMsg_S2C_OneClick_FertilizeRes> SendOneClick_Fertilize_PlantRes = null;
        /// <summary>
        /// SendOneClick_CollectPlantsRes is fed by the id MSG_S2C_OneClick_CollectRes, whose name
        /// drops the word Plants, so a search on the field's wording alone will not find the id.
        /// </summary>
        public  Action<GameMsg_S2C_CollectPlantsRes> SendCollectPlantsRes = null;
        public  Action<GameMsg_S2C_OneClick_CollectPlantsRes> SendOneClick_CollectPlantsRes = null; 
        /// <summary>
        /// SendRomeVisitRes receives MSG_S2C_RoomVisitRes. SendPlantVisitRes receives
        /// MSG_S2C_FeildVisitRes, built as GameMsg_S2C_FieldVisiterRes, so the field, id and class
        /// names all differ here.
        /// </summary>
        public  Action<GameMsg_S2C_HomeVisitRes> SendHomeVisitRes = null;
        public  Action<GameMsg_S2C_RoomVisitRes> SendRomeVisitRes = null;
        public  Action<GameMsg_S2C_FieldVisiterRes> SendPlantVisitRes = null;
        /// <summary>
        /// SendClickFertilizerOtherRes is invoked for MSG_S2C_HelpOneFertilizerRes and
        /// SendOneClickFertilizerOtherRes for MSG_S2C_HelpFertilizerRes. The field names follow the
        /// Visit message classes, not the Help ids.
        /// </summary>
        public Action<GameMsg_S2C_VisitFertilizerRes> SendClickFertilizerOtherRes = null; 
        public  Action<GameMsg_S2C_VisitOneClickFertilizer> SendOneClickFertilizerOtherRes = null; 
        /// <summary>
        /// SendGetHomeVisitInfoRes receives GameMsg_S2C_GetHomeVisitInfoRes. The two regNotify
        /// fields that follow are fed by MSG_S2C_UpdateDailyInfoRes and MSG_S2C_UpdateVisitInfoRes.
        /// </summary>
        public Action<GameMsg_S2C_GetHomeVisitInfoRes> SendGetHomeVisitInfoRes =null;
        public Action<GameMsg_S2C_UpdateDailyInfoRes> regNotifyUpdateDailyInfo = null;

        public Action<GameMsg_S2C_UpdateVisitInfoRes> regNotifyUpdateVisitInfo = null;

        /// <summary>
        /// Buy and sell results arrive under separate ids and go to separate fields, and nothing in
        /// this class links one to the other.
        /// </summary>
        public  Action<GameMsg_S2C_HomeBuyItemsRes> SendHomeBuyItems = null;
        public  Action<GameMsg_S2C_HomeSellItemsRes> SendHomeSellItems = null;

        public  Action<GameMsg_S2C_ExitHomeRes> SendExitHomeRes = null;
        /// <summary>
        /// This is invoked for MSG_S2C_UpdateHomeName, which is distinct from
        /// MSG_S2C_ChangeHomeNameRes handled by GetHomeChangeNameRes. A handler interested in both
        /// needs to subscribe to both fields.
        /// </summary>
        public Action<GameMsg_S2C_UpdateHomeName> regNotifyUpdateHomeName =null; 

        
        /// <summary>
        /// This auto-property is fed by MSG_S2C_ChangePetShowRes. Its message class is
        /// GameMsg_S2C_ChangeHomePetShowRes even though the id lacks the word Home.
        /// </summary>
        public Action<GameMsg_S2C_ChangeHomePetShowRes> changeHomePetShowRes { get; set; }
        /// <summary>
        /// The four regNotifyUpdate callbacks here take room visit, room build style, furniture and
        /// farmland updates, each from the id with the same wording.
        /// </summary>
        public Action<GameMsg_S2C_UpdateRoomVisit> regNotifyUpdateRoomVisit = null;

        public Action<GameMsg_S2C_UpdateRoomBuildStyle> regNotifyUpdateRoomBuildStyle = null;

        public Action<GameMsg_S2C_UpdateFurnitures> regNotifyUpdateFurnitures = null;

        public Action<GameMsg_S2C_UpdateFarmlands> regNotifyUpdateFarmlands = null;

        /// <summary>
        /// sendCreateHomeWaitRoom is fed by MSG_S2C_CreateHomeRoomRes, whose message class is
        /// GameMsg_S2C_CreateHomeDanceRoomRes. The enter and quick-enter fields follow the same
        /// pairing of a Room id with a DanceRoom class.
        /// </summary>
        public Action<GameMsg_S2C_CreateHomeDanceRoomRes> sendCreateHomeWaitRoom = null;
        public Action<GameMsg_S2C_EnterHomeDanceRoomRes> enterHomeDanceRoom = null;
        /// <summary>
        /// sendDelPlant takes a single deletion result. The one-click deletion result arrives
        /// separately through sendOneClickDelPlant.
        /// </summary>
        public Action<GameMsg_S2C_DelCropsRes> sendDelPlant = null ; 
        /// <summary>
        /// regNotifyUpdateHomeLevel receives MSG_S2C_UpdateHomeLevel, which is a different id from
        /// the MSG_S2C_HomeLevelUpRes passed to GetHomeLevelUpRes.
        /// </summary>
        public Action<GameMsg_S2C_UpdateHomeLevel> regNotifyUpdateHomeLevel = null;
        /// <summary>
        /// This is fed by MSG_S2C_QuickEnterHomeRoomRes and receives a
        /// GameMsg_S2C_QuickEnterHomeDanceRoomRes.
        /// </summary>
        public Action<GameMsg_S2C_QuickEnterHomeDanceRoomRes> quickEnhterHomeDanceRoom = null;
        public Action<GameMsg_S2C_HomeVoteRes> homeVoteRes = null;//点赞
        /// <summary>
        /// In the pet callbacks, changeHomePetNameRes is fed by MSG_S2C_ChangePetNameRes and
        /// getHomePetListRes by MSG_S2C_GetPetListRes. The word Home in the field and class names
        /// is absent from those ids.
        /// </summary>
        public Action<GameMsg_S2C_HomePetBuyRes> homePetBuyRes = null;
        public Action<GameMsg_S2C_ChangeHomePetNameRes> changeHomePetNameRes = null;

        public Action<GameMsg_S2C_GetHomePetListRes> getHomePetListRes = null;
        public Action<GameMsg_S2C_GetPetDropInfoRes> getPetDropInfoRes = null;
        public Action<GameMsg_S2C_PetDailyRewardRes> petDailyRewardRes = null;
        //商城
        public Action<GameMsg_S2C_GetHomePurchaseShopInfoRes> getHomePurchaseShopInfoRes = null;
        /// <summary>
        /// getHomePurchaseShopInfoRes above is fed by MSG_S2C_GetHomePurchaseRes, while this field
        /// receives MSG_S2C_HomePurchaseShopItemRes.
        /// </summary>
        public Action<GameMsg_S2C_HomePurchaseShopItemRes> homePurchaseShopItemRes = null;//商行里面的物品物品


        //订单
        public Action<GameMsg_S2C_GetOrderInfoRes> getOrderInfoRes = null;//获取订单数据
        /// <summary>
        /// updateOrder is invoked for MSG_S2C_UpdateOrderInfo with a GameMsg_S2C_UpdateOrder. The
        /// other order callbacks with a dispatch case take ids worded like their classes.
        /// </summary>
        public Action<GameMsg_S2C_UpdateOrder> updateOrder = null;
        public Action<GameMsg_S2C_SubmitOrderRes> submitOrderRes = null;
        public Action<GameMsg_S2C_HelpOrderRes> helpOrderRes = null;
        public Action<GameMsg_S2C_BroadcastHelpOrder> broadcastHelpOrder = null;
        /// <summary>
        /// helpOneOrderRes is fed by MSG_S2C_HelpOneOrderRes. broadcastHelpOneOrder is fed by
        /// MSG_S2C_BroadcastHelpOneOrderRes, whose class drops the Res suffix.
        /// </summary>
        public Action<GameMsg_S2C_HelpOneOrderRes> helpOneOrderRes = null;
        public Action<GameMsg_S2C_BroadcastHelpOneOrder> broadcastHelpOneOrder = null;
        /// <summary>
        /// helpSubmitOrder and getHelpPlayerList receive MSG_S2C_HelpSubmitOrderRes and
        /// MSG_S2C_GetHelpPlayerListRes. Their field names omit the Res suffix that the classes
        /// carry.
        /// </summary>
        public Action<GameMsg_S2C_HelpSubmitOrderRes> helpSubmitOrder = null;
        public Action<GameMsg_S2C_GetHelpPlayerListRes> getHelpPlayerList = null;
        public Action<GameMsg_S2C_DeleteOrderRes> deleteOrderRes = null;
        public Action<GameMsg_S2C_BuyOrderNumberRes> buyOrderNumberRes = null;

        /// <summary>
        /// This is invoked for MSG_S2C_GetOtherOrderInfoRes. Its dispatch case shares a line with
        /// the synthesizer case that follows it.
        /// </summary>
        public Action<GameMsg_S2C_GetOtherOrderInfoRes> getOtherOrderInfoRes = null;

        //合成机
        public Action<GameMsg_S2C_HomeSynthesizeRes> homeSynthesizeRes = null;

        //拜访
        public Action<GameMsg_S2C_GetHomePlayerListRes> sendGetPlayerList = null;
        /// <summary>
        /// waterPlant and sendOneClickWaterPlant receive single and one-click watering results
        /// under separate ids.
        /// </summary>
        public Action<GameMsg_S2C_WaterPlantRes> waterPlant = null;
        /// <summary>
        /// checkHomeCanVisit receives MSG_S2C_CheckHomeVisitRes. It is separate from
        /// GetHomeCanVisitRes, which takes MSG_S2C_ChangeHomeVisitRes.
        /// </summary>
        public Action<GameMsg_S2C_CheckHomeVisitRes> checkHomeCanVisit = null; 
        /// <summary>
        /// This is fed by MSG_S2C_ChangeHomeShowState with a GameMsg_S2C_ChangeHomeShowState. The
        /// word Pet in the field name appears in neither the id nor the class.
        /// </summary>
        public Action<GameMsg_S2C_ChangeHomeShowState> regNotifyChangeHomePetState = null;
        public Action<GameMsg_S2C_OneClickDelCropsRes> sendOneClickDelPlant = null;
        public Action<GameMsg_S2C_OneClickWaterEventRes> sendOneClickWaterPlant = null;
        /// <summary>
        /// sendChangeHomeScene receives MSG_S2C_ChangeHomeTypeRes and regNotifyCourtyardPlayerScene
        /// receives MSG_S2C_GetHomeTypeRes, so both are keyed by home type ids despite the scene
        /// wording.
        /// </summary>
        public Action<GameMsg_S2C_ChangeHomeTypeRes> sendChangeHomeScene = null;
        public Action<GameMsg_S2C_GetHomeTypeRes> regNotifyCourtyardPlayerScene = null;
        public Action<GameMsg_S2C_CheckPetStateRes> CheckPetStateRes = null;
        
        
        /// <summary>
        /// homeAnnounce receives MSG_S2C_HomeAnnounce. Its registration sits among the pet ids in
        /// RegMsgConstruct rather than near this field.
        /// </summary>
        public Action<GameMsg_S2C_HomeAnnounce> homeAnnounce = null;
        
        //积分
        public Action<GameMsg_S2C_UpdateHelpPoint> updateHelpPoint = null;
        /// <summary>
        /// The reward info result and the reward claim result use two separate ids. updateHelpPoint
        /// above receives MSG_S2C_UpdateHelpPoint on its own.
        /// </summary>
        public Action<GameMsg_S2C_GetHelpPointRewardInfoRes> getHelpPointRewardInfoRes = null;
        public Action<GameMsg_S2C_GetHelpPointRewardRes> getHelpPointRewardRes = null;
        
        //拜访家浇水帮助
        public Action<GameMsg_S2C_HelpWaterPlantRes> sendHelpWaterPlant =null;
        /// <summary>
        /// This is fed by MSG_S2C_OneClickHelpWaterEventRes, while sendHelpWaterPlant above takes
        /// MSG_S2C_HelpWaterPlantRes.
        /// </summary>
        public Action<GameMsg_S2C_OneClickHelpWaterEventRes> sendHelpWaterOneClickPlant = null;

        /// <summary>
        /// This is invoked for MSG_S2C_BroadcastLoadFinish with a GameMsg_S2C_BroadcastLoadFinish.
        /// </summary>
        public Action<GameMsg_S2C_BroadcastLoadFinish> regNotifgLoadFinish = null;

        /// <summary>
        /// updateCurHomePet is fed by MSG_S2C_UpdatePetShow, but the object it receives is a
        /// GameMsg_S2C_UpdatePetInfo, as paired in RegMsgConstruct.
        /// </summary>
        public Action<GameMsg_S2C_UpdatePetInfo> updateCurHomePet = null;
        public Action<GameMsg_S2C_UpdateHomeMagnificence> updateHomeMagnificence = null;
        /// <summary>
        /// Stores one factory per home message id in the shared CGameClient.Singleton.msgMap. Each
        /// line's id must be the one a DispatchMsg case matches, and its CreateMsg class must be
        /// the one that case casts to; a different class makes the as cast there produce null. No
        /// field of this class is touched, so this call has no ordering tie to assigning callbacks.
        /// </summary>
        public void RegMsgConstruct()
        {
            // Each line wraps a static CreateMsg method group in MsgMap.MsgConstruct. Writing the
            // delegate out explicitly behaves the same as passing the method group directly.
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_HomeLevelUpRes, new MsgMap.MsgConstruct(GameMsg_S2C_HomeLevelUpRes.CreateMsg));
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_ChangeHomeNameRes, new MsgMap.MsgConstruct(GameMsg_S2C_ChangeHomeNameRes.CreateMsg));
            // Registration order differs from case order in DispatchMsg: ChangeHomeVisitRes is
            // registered after ChangeHomeNameRes but matched before it. The order of cases in a
            // switch has no effect on which case runs.
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_ChangeHomeVisitRes, new MsgMap.MsgConstruct(GameMsg_S2C_ChangeHomeVisitRes.CreateMsg));
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_ChangeHomeBuildingNameRes, new MsgMap.MsgConstruct(GameMsg_S2C_ChangeHomeBuildingNameRes.CreateMsg));
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_ChangeHomeSpriteShowRes, new MsgMap.MsgConstruct(GameMsg_S2C_ChangeHomeSpriteShowRes.CreateMsg));
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_ChangeBuildTypeRes, new MsgMap.MsgConstruct(GameMsg_S2C_ChangeBuildTypeRes.CreateMsg));
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_ChangeFurnitureRes, new MsgMap.MsgConstruct(GameMsg_S2C_ChangeFurnitureRes.CreateMsg));
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_PlantRes, new MsgMap.MsgConstruct(GameMsg_S2C_PlantRes.CreateMsg));
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_OneClick_PlantRes, new MsgMap.MsgConstruct(GameMsg_S2C_OneClick_PlantRes.CreateMsg));
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_FertilizeRes, new MsgMap.MsgConstruct(GameMsg_S2C_FertilizeRes.CreateMsg));
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_OneClick_FertilizeRes, new MsgMap.MsgConstruct(GameMsg_S2C_OneClick_FertilizeRes.CreateMsg));
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_CollectPlantsRes, new MsgMap.MsgConstruct(GameMsg_S2C_CollectPlantsRes.CreateMsg));
            // The id here is MSG_S2C_OneClick_CollectRes while the class is
            // GameMsg_S2C_OneClick_CollectPlantsRes. The DispatchMsg case must use this same id.
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_OneClick_CollectRes, new MsgMap.MsgConstruct(GameMsg_S2C_OneClick_CollectPlantsRes.CreateMsg));
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_HomeVisitRes, new MsgMap.MsgConstruct(GameMsg_S2C_HomeVisitRes.CreateMsg));
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_RoomVisitRes, new MsgMap.MsgConstruct(GameMsg_S2C_RoomVisitRes.CreateMsg));
            // Three pairs here have id and class names that differ: FeildVisitRes builds
            // FieldVisiterRes, HelpOneFertilizerRes builds VisitFertilizerRes and
            // HelpFertilizerRes builds VisitOneClickFertilizer.
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_FeildVisitRes, new MsgMap.MsgConstruct(GameMsg_S2C_FieldVisiterRes.CreateMsg));
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_HelpOneFertilizerRes, new MsgMap.MsgConstruct(GameMsg_S2C_VisitFertilizerRes.CreateMsg));
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_HelpFertilizerRes, new MsgMap.MsgConstruct(GameMsg_S2C_VisitOneClickFertilizer.CreateMsg));
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetHomeVisitInfoRes, new MsgMap.MsgConstruct(GameMsg_S2C_GetHomeVisitInfoRes.CreateMsg));
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_UpdateDailyInfoRes, new MsgMap.MsgConstruct(GameMsg_S2C_UpdateDailyInfoRes.CreateMsg));
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_UpdateVisitInfoRes, new MsgMap.MsgConstruct(GameMsg_S2C_UpdateVisitInfoRes.CreateMsg));
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_HomeBuyItemsRes, new MsgMap.MsgConstruct(GameMsg_S2C_HomeBuyItemsRes.CreateMsg));
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_HomeSellItemsRes, new MsgMap.MsgConstruct(GameMsg_S2C_HomeSellItemsRes.CreateMsg));
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_ExitHomeRes, new MsgMap.MsgConstruct(GameMsg_S2C_ExitHomeRes.CreateMsg));
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_UpdateHomeName, new MsgMap.MsgConstruct(GameMsg_S2C_UpdateHomeName.CreateMsg));
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_UpdateRoomVisit, new MsgMap.MsgConstruct(GameMsg_S2C_UpdateRoomVisit.CreateMsg));
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_UpdateRoomBuildStyle, new MsgMap.MsgConstruct(GameMsg_S2C_UpdateRoomBuildStyle.CreateMsg));
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_UpdateFurnitures, new MsgMap.MsgConstruct(GameMsg_S2C_UpdateFurnitures.CreateMsg));
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_UpdateFarmlands, new MsgMap.MsgConstruct(GameMsg_S2C_UpdateFarmlands.CreateMsg));
            // Room ids build DanceRoom classes, here and for the enter and quick-enter results a
            // few lines down.
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_CreateHomeRoomRes, new MsgMap.MsgConstruct(GameMsg_S2C_CreateHomeDanceRoomRes.CreateMsg));
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_EnterHomeRoomRes, new MsgMap.MsgConstruct(GameMsg_S2C_EnterHomeDanceRoomRes.CreateMsg));
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DelCropsRes, new MsgMap.MsgConstruct(GameMsg_S2C_DelCropsRes.CreateMsg));
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_UpdateHomeLevel, new MsgMap.MsgConstruct(GameMsg_S2C_UpdateHomeLevel.CreateMsg));
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_QuickEnterHomeRoomRes, new MsgMap.MsgConstruct(GameMsg_S2C_QuickEnterHomeDanceRoomRes.CreateMsg));
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_HomeVoteRes, new MsgMap.MsgConstruct(GameMsg_S2C_HomeVoteRes.CreateMsg));
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_HomePetBuyRes, new MsgMap.MsgConstruct(GameMsg_S2C_HomePetBuyRes.CreateMsg));
            // MSG_S2C_HomeAnnounce is registered among the pet messages, while its case sits near
            // the end of DispatchMsg.
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_HomeAnnounce, new MsgMap.MsgConstruct(GameMsg_S2C_HomeAnnounce.CreateMsg));
            // These pet ids lack the word Home that the classes carry; for example,
            // ChangePetNameRes builds GameMsg_S2C_ChangeHomePetNameRes.
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_ChangePetNameRes, new MsgMap.MsgConstruct(GameMsg_S2C_ChangeHomePetNameRes.CreateMsg));
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_ChangePetShowRes, new MsgMap.MsgConstruct(GameMsg_S2C_ChangeHomePetShowRes.CreateMsg));
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetPetListRes, new MsgMap.MsgConstruct(GameMsg_S2C_GetHomePetListRes.CreateMsg));
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetPetDropInfoRes, new MsgMap.MsgConstruct(GameMsg_S2C_GetPetDropInfoRes.CreateMsg));
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_PetDailyRewardRes, new MsgMap.MsgConstruct(GameMsg_S2C_PetDailyRewardRes.CreateMsg));
              
                
               
            // The shop info id is MSG_S2C_GetHomePurchaseRes, but its class is
            // GameMsg_S2C_GetHomePurchaseShopInfoRes.
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetHomePurchaseRes, new MsgMap.MsgConstruct(GameMsg_S2C_GetHomePurchaseShopInfoRes.CreateMsg));
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_HomePurchaseShopItemRes, new MsgMap.MsgConstruct(GameMsg_S2C_HomePurchaseShopItemRes.CreateMsg));


            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetOrderInfoRes, new MsgMap.MsgConstruct(GameMsg_S2C_GetOrderInfoRes.CreateMsg));
            
            // MSG_S2C_UpdateOrderInfo builds GameMsg_S2C_UpdateOrder, which the updateOrder case
            // then casts to.
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_UpdateOrderInfo, new MsgMap.MsgConstruct(GameMsg_S2C_UpdateOrder.CreateMsg));
            
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetHelpPlayerListRes, new MsgMap.MsgConstruct(GameMsg_S2C_GetHelpPlayerListRes.CreateMsg));
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_SubmitOrderRes, new MsgMap.MsgConstruct(GameMsg_S2C_SubmitOrderRes.CreateMsg));
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_HelpOrderRes, new MsgMap.MsgConstruct(GameMsg_S2C_HelpOrderRes.CreateMsg));
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_HelpOneOrderRes, new MsgMap.MsgConstruct(GameMsg_S2C_HelpOneOrderRes.CreateMsg));
            // MSG_S2C_BroadcastHelpOneOrderRes builds GameMsg_S2C_BroadcastHelpOneOrder, which has
            // no Res suffix.
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_BroadcastHelpOneOrderRes, new MsgMap.MsgConstruct(GameMsg_S2C_BroadcastHelpOneOrder.CreateMsg));
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_HelpSubmitOrderRes, new MsgMap.MsgConstruct(GameMsg_S2C_HelpSubmitOrderRes.CreateMsg));
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DeleteOrderRes, new MsgMap.MsgConstruct(GameMsg_S2C_DeleteOrderRes.CreateMsg));
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_BuyOrderNumberRes, new MsgMap.MsgConstruct(GameMsg_S2C_BuyOrderNumberRes.CreateMsg));
            
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetOtherOrderInfoRes, new MsgMap.MsgConstruct(GameMsg_S2C_GetOtherOrderInfoRes.CreateMsg));
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_HomeSynthesizeRes, new MsgMap.MsgConstruct(GameMsg_S2C_HomeSynthesizeRes.CreateMsg));
            
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetHomePlayerListRes, new MsgMap.MsgConstruct(GameMsg_S2C_GetHomePlayerListRes.CreateMsg));
            
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_WaterPlantRes, new MsgMap.MsgConstruct(GameMsg_S2C_WaterPlantRes.CreateMsg));
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_CheckHomeVisitRes, new MsgMap.MsgConstruct(GameMsg_S2C_CheckHomeVisitRes.CreateMsg));
            
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_OneClickDelCropsRes, new MsgMap.MsgConstruct(GameMsg_S2C_OneClickDelCropsRes.CreateMsg));
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_OneClickWaterEventRes, new MsgMap.MsgConstruct(GameMsg_S2C_OneClickWaterEventRes.CreateMsg));
            // MSG_S2C_ChangeHomeShowState has no Res suffix, and its case hands the message to
            // regNotifyChangeHomePetState.
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_ChangeHomeShowState, new MsgMap.MsgConstruct(GameMsg_S2C_ChangeHomeShowState.CreateMsg));
            
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_ChangeHomeTypeRes, new MsgMap.MsgConstruct(GameMsg_S2C_ChangeHomeTypeRes.CreateMsg));
            // Both home type ids are registered together. Their cases route ChangeHomeTypeRes to
            // sendChangeHomeScene and GetHomeTypeRes to regNotifyCourtyardPlayerScene.
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetHomeTypeRes, new MsgMap.MsgConstruct(GameMsg_S2C_GetHomeTypeRes.CreateMsg));
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_CheckPetStateRes, new MsgMap.MsgConstruct(GameMsg_S2C_CheckPetStateRes.CreateMsg));
            
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_UpdateHelpPoint, new MsgMap.MsgConstruct(GameMsg_S2C_UpdateHelpPoint.CreateMsg));
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetHelpPointRewardInfoRes, new MsgMap.MsgConstruct(GameMsg_S2C_GetHelpPointRewardInfoRes.CreateMsg));
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GetHelpPointRewardRes, new MsgMap.MsgConstruct(GameMsg_S2C_GetHelpPointRewardRes.CreateMsg));

            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_HelpWaterPlantRes, new MsgMap.MsgConstruct(GameMsg_S2C_HelpWaterPlantRes.CreateMsg));
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_OneClickHelpWaterEventRes, new MsgMap.MsgConstruct(GameMsg_S2C_OneClickHelpWaterEventRes.CreateMsg));
            
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_BroadcastLoadFinish, new MsgMap.MsgConstruct(GameMsg_S2C_BroadcastLoadFinish.CreateMsg));

            // MSG_S2C_UpdatePetShow builds GameMsg_S2C_UpdatePetInfo, and its case passes that
            // object to updateCurHomePet.
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_UpdatePetShow, new MsgMap.MsgConstruct(GameMsg_S2C_UpdatePetInfo.CreateMsg));
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_UpdateHomeMagnificence, new MsgMap.MsgConstruct(GameMsg_S2C_UpdateHomeMagnificence.CreateMsg));
        }

        /// <summary>
        /// Decides from the id alone whether this processer handles a message. It reads neither
        /// msgMap nor the switch in DispatchMsg, so those stay in step only by choosing every new
        /// id inside the accepted range.
        /// </summary>
        public bool ContainsMsgProcesser(ushort msgId)
        {
            // Masking keeps the high byte and zeroes the low one. For example, 0x3712 & 0xFF00 is
            // 0x3700 and returns true, whereas 0x3812 gives 0x3800 and returns false. All 256 ids
            // from 0x3700 to 0x37FF are claimed, whether or not a case exists for them.
            return ((msgId & 0xFF00) == 0x3700);
        }

        /// <summary>
        /// The chosen callback is invoked synchronously, so its handler finishes before DispatchMsg
        /// returns, and any exception it throws leaves DispatchMsg uncaught. msg is dereferenced at
        /// msg.Type, so a null msg throws NullReferenceException before any case is chosen.
        /// </summary>
        public void DispatchMsg(GameMsgBase msg)
        {
            // Only msg.Type picks the case. The cast in each case relies on the object built for
            // that type being the class paired with it at registration.
            switch (msg.Type)
            {
                case GameMsgType.MSG_S2C_HomeLevelUpRes:
                    // Every case repeats this shape: skip when no callback is attached, otherwise
                    // cast with as and invoke. Without the null test, invoking an unassigned
                    // delegate field would throw NullReferenceException.
                    if (GetHomeLevelUpRes != null)
                    {
                        // as returns null instead of throwing when msg is of another class. A
                        // mismatched registration would therefore reach the handler as a null
                        // argument rather than as an exception here.
                        var GetHomeLevelUpResRes = msg as GameMsg_S2C_HomeLevelUpRes;
                        GetHomeLevelUpRes(GetHomeLevelUpResRes);
                    }
                    break;
                // ChangeHomeVisitRes goes to GetHomeCanVisitRes, one of the three named-delegate
                // fields.
                case GameMsgType.MSG_S2C_ChangeHomeVisitRes:
                    if (GetHomeCanVisitRes != null)
                    {
                        // Each local is declared inside its if block. That is why every case can
                        // reuse the name GetHomeLevelUpResRes without a duplicate-declaration
                        // error in the shared switch scope.
                        var GetHomeLevelUpResRes = msg as GameMsg_S2C_ChangeHomeVisitRes;
                        GetHomeCanVisitRes(GetHomeLevelUpResRes);
                    }
                    break;
                 // ChangeHomeNameRes goes to GetHomeChangeNameRes.
                 case GameMsgType.MSG_S2C_ChangeHomeNameRes:
                    if (GetHomeChangeNameRes != null)
                    {
                        var GetHomeLevelUpResRes = msg as GameMsg_S2C_ChangeHomeNameRes;
                        GetHomeChangeNameRes(GetHomeLevelUpResRes);
                    }
                    break;
                case GameMsgType.MSG_S2C_ChangeHomeBuildingNameRes:
                    if (ChangeHomeBuildingNameRes != null)
                    {
                        var GetHomeLevelUpResRes = msg as GameMsg_S2C_ChangeHomeBuildingNameRes;
                        ChangeHomeBuildingNameRes(GetHomeLevelUpResRes);
                    }
                    break;
                case GameMsgType.MSG_S2C_ChangeHomeSpriteShowRes:
                    // ChangeHomeSpriteShow is the auto-property; reading it here calls its getter,
                    // which returns the stored delegate or null.
                    if (ChangeHomeSpriteShow != null)
                    {
                        var GetHomeLevelUpResRes = msg as GameMsg_S2C_ChangeHomeSpriteShowRes;
                        ChangeHomeSpriteShow(GetHomeLevelUpResRes);
                    }
                    break;
                case GameMsgType.MSG_S2C_ChangeBuildTypeRes:
                    if (ChangeHomeBuildingTypeRes != null)
                    {
                        var GetHomeLevelUpResRes = msg as GameMsg_S2C_ChangeBuildTypeRes;
                        ChangeHomeBuildingTypeRes(GetHomeLevelUpResRes);
                    }
                    break; 
                case GameMsgType.MSG_S2C_ChangeFurnitureRes:
                    if (ChangeHomeChangeFurnitureRes != null)
                    {
                        var GetHomeLevelUpResRes = msg as GameMsg_S2C_ChangeFurnitureRes;
                        ChangeHomeChangeFurnitureRes(GetHomeLevelUpResRes);
                    }
                    break; 
                case GameMsgType.MSG_S2C_PlantRes:
                    if (SendPlantRes != null)
                    {
                        var GetHomeLevelUpResRes = msg as GameMsg_S2C_PlantRes;
                        SendPlantRes(GetHomeLevelUpResRes);
                    }
                    break; 
                // One-click results have their own cases, so a one-click message never reaches the
                // single-action callback in the case above.
                case GameMsgType.MSG_S2C_OneClick_PlantRes:
                    if (SendOneClick_PlantRes != null)
                    {
                        var GetHomeLevelUpResRes = msg as GameMsg_S2C_OneClick_PlantRes;
                        SendOneClick_PlantRes(GetHomeLevelUpResRes);
                    }
                    break; 
                case GameMsgType.MSG_S2C_FertilizeRes:
                    if (SendFertilize_PlantRes != null)
                    {
                        var GetHomeLevelUpResRes = msg as GameMsg_S2C_FertilizeRes;
                        SendFertilize_PlantRes(GetHomeLevelUpResRes);
                    }
                    break; 
                case GameMsgType.MSG_S2C_OneClick_FertilizeRes:
                    if (SendOneClick_Fertilize_PlantRes != null)
                    {
                        var GetHomeLevelUpResRes = msg as GameMsg_S2C_OneClick_FertilizeRes;
                        SendOneClick_Fertilize_PlantRes(GetHomeLevelUpResRes);
                    }
                    break;
                case GameMsgType.MSG_S2C_CollectPlantsRes:
                    if (SendCollectPlantsRes != null)
                    {
                        var GetHomeLevelUpResRes = msg as GameMsg_S2C_CollectPlantsRes;
                        SendCollectPlantsRes(GetHomeLevelUpResRes);
                    }
                    break; 
                // This case matches MSG_S2C_OneClick_CollectRes, the same id registered with the
                // CollectPlants class.
                case GameMsgType.MSG_S2C_OneClick_CollectRes:
                    if (SendOneClick_CollectPlantsRes != null)
                    {
                        var GetHomeLevelUpResRes = msg as GameMsg_S2C_OneClick_CollectPlantsRes;
                        SendOneClick_CollectPlantsRes(GetHomeLevelUpResRes);
                    }
                    break; 
                case GameMsgType.MSG_S2C_HomeVisitRes:
                    if (SendHomeVisitRes != null)
                    {
                        var GetHomeLevelUpResRes = msg as GameMsg_S2C_HomeVisitRes;
                        SendHomeVisitRes(GetHomeLevelUpResRes);
                    }
                    break; 
                case GameMsgType.MSG_S2C_RoomVisitRes:
                    if (SendRomeVisitRes != null)
                    {
                        var GetHomeLevelUpResRes = msg as GameMsg_S2C_RoomVisitRes;
                        SendRomeVisitRes(GetHomeLevelUpResRes);
                    }
                    break; 
                // The Feild spelling belongs to the id and must match its registration, while the
                // cast uses GameMsg_S2C_FieldVisiterRes.
                case GameMsgType.MSG_S2C_FeildVisitRes:
                    if (SendPlantVisitRes != null)
                    {
                        var GetHomeLevelUpResRes = msg as GameMsg_S2C_FieldVisiterRes;
                        SendPlantVisitRes(GetHomeLevelUpResRes);
                    }
                    break;
                // Help ids cast to Visit classes: HelpOneFertilizerRes to
                // GameMsg_S2C_VisitFertilizerRes here, and HelpFertilizerRes to
                // GameMsg_S2C_VisitOneClickFertilizer in the next case.
                case GameMsgType.MSG_S2C_HelpOneFertilizerRes:
                    if (SendClickFertilizerOtherRes != null)
                    {
                        var GetHomeLevelUpResRes = msg as GameMsg_S2C_VisitFertilizerRes;
                        SendClickFertilizerOtherRes(GetHomeLevelUpResRes);
                    }
                    break;
                case GameMsgType.MSG_S2C_HelpFertilizerRes:
                    if (SendOneClickFertilizerOtherRes != null)
                    {
                        var GetHomeLevelUpResRes = msg as GameMsg_S2C_VisitOneClickFertilizer;
                        SendOneClickFertilizerOtherRes(GetHomeLevelUpResRes);
                    }
                    break;
                case GameMsgType.MSG_S2C_GetHomeVisitInfoRes:
                    if (SendGetHomeVisitInfoRes != null)
                    {
                        var GetHomeLevelUpResRes = msg as GameMsg_S2C_GetHomeVisitInfoRes;
                        SendGetHomeVisitInfoRes(GetHomeLevelUpResRes);
                    }
                    break; 
                // The regNotify callbacks receive update messages the same way the other fields
                // receive replies; this code makes no distinction between the two.
                case GameMsgType.MSG_S2C_UpdateDailyInfoRes:
                    if (regNotifyUpdateDailyInfo != null)
                    {
                        var GetHomeLevelUpResRes = msg as GameMsg_S2C_UpdateDailyInfoRes;
                        regNotifyUpdateDailyInfo(GetHomeLevelUpResRes);
                    }
                    break;
                case GameMsgType.MSG_S2C_UpdateVisitInfoRes:
                    if (regNotifyUpdateVisitInfo != null)
                    {
                        var GetHomeLevelUpResRes = msg as GameMsg_S2C_UpdateVisitInfoRes;
                        regNotifyUpdateVisitInfo(GetHomeLevelUpResRes);
                    }
                    break;
                case GameMsgType.MSG_S2C_HomeBuyItemsRes:
                    if (SendHomeBuyItems != null)
                    {
                        var GetHomeLevelUpResRes = msg as GameMsg_S2C_HomeBuyItemsRes;
                        SendHomeBuyItems(GetHomeLevelUpResRes);
                    }
                    break; 
                case GameMsgType.MSG_S2C_HomeSellItemsRes:
                    if (SendHomeSellItems != null)
                    {
                        var GetHomeLevelUpResRes = msg as GameMsg_S2C_HomeSellItemsRes;
                        SendHomeSellItems(GetHomeLevelUpResRes);
                    }
                    break;
                // Only the local name msgrs differs from the neighbouring cases.
                case GameMsgType.MSG_S2C_ExitHomeRes:
                    if (SendExitHomeRes != null)
                    {
                        var msgrs = msg as GameMsg_S2C_ExitHomeRes;
                        SendExitHomeRes(msgrs);
                    }
                    break;  
                case GameMsgType.MSG_S2C_UpdateHomeName:
                    if (regNotifyUpdateHomeName != null)
                    {
                        var GetHomeLevelUpResRes = msg as GameMsg_S2C_UpdateHomeName;
                        regNotifyUpdateHomeName(GetHomeLevelUpResRes);
                    }
                    break; 
                case GameMsgType.MSG_S2C_UpdateRoomVisit:
                    if (regNotifyUpdateRoomVisit != null)
                    {
                        var GetHomeLevelUpResRes = msg as GameMsg_S2C_UpdateRoomVisit;
                        regNotifyUpdateRoomVisit(GetHomeLevelUpResRes);
                    }
                    break;
                case GameMsgType.MSG_S2C_UpdateRoomBuildStyle:
                    if (regNotifyUpdateRoomBuildStyle != null)
                    {
                        var GetHomeLevelUpResRes = msg as GameMsg_S2C_UpdateRoomBuildStyle;
                        regNotifyUpdateRoomBuildStyle(GetHomeLevelUpResRes);
                    }
                    break; 
                case GameMsgType.MSG_S2C_UpdateFurnitures:
                    if (regNotifyUpdateFurnitures != null)
                    {
                        var GetHomeLevelUpResRes = msg as GameMsg_S2C_UpdateFurnitures;
                        regNotifyUpdateFurnitures(GetHomeLevelUpResRes);
                    }
                    break; 
                case GameMsgType.MSG_S2C_UpdateFarmlands:
                    if (regNotifyUpdateFarmlands != null)
                    {
                        var GetHomeLevelUpResRes = msg as GameMsg_S2C_UpdateFarmlands;
                        regNotifyUpdateFarmlands(GetHomeLevelUpResRes);
                    }
                    break;  
                // From here the locals are named res. CreateHomeRoomRes is cast to
                // GameMsg_S2C_CreateHomeDanceRoomRes.
                case GameMsgType.MSG_S2C_CreateHomeRoomRes:
                    if (sendCreateHomeWaitRoom != null)
                    {
                        var res = msg as GameMsg_S2C_CreateHomeDanceRoomRes;
                        sendCreateHomeWaitRoom(res);
                    }
                    break; 
                case GameMsgType.MSG_S2C_EnterHomeRoomRes:
                    if (enterHomeDanceRoom != null)
                    {
                        var res = msg as GameMsg_S2C_EnterHomeDanceRoomRes;
                        enterHomeDanceRoom(res);
                    }
                    break;
                 case GameMsgType.MSG_S2C_DelCropsRes:
                    if (sendDelPlant != null)
                    {
                        var res = msg as GameMsg_S2C_DelCropsRes;
                        sendDelPlant(res);
                    }
                    break; 
                 case GameMsgType.MSG_S2C_UpdateHomeLevel:
                    if (regNotifyUpdateHomeLevel != null)
                    {
                        var res = msg as GameMsg_S2C_UpdateHomeLevel;
                        regNotifyUpdateHomeLevel(res);
                    }
                    break; 
                // QuickEnterHomeRoomRes casts to the DanceRoom class, matching its registration.
                case GameMsgType.MSG_S2C_QuickEnterHomeRoomRes:
                    if (quickEnhterHomeDanceRoom != null)
                    {
                        var res = msg as GameMsg_S2C_QuickEnterHomeDanceRoomRes;
                        quickEnhterHomeDanceRoom(res);
                    }
                    break; 
                // From the vote case onward the locals are named msgr, and the blank lines inside
                // these blocks have no effect.
                case GameMsgType.MSG_S2C_HomeVoteRes:
                    if (homeVoteRes != null)
                    {
                        var msgr = msg as GameMsg_S2C_HomeVoteRes;

                       homeVoteRes(msgr);

                    }
                    break;
                case GameMsgType.MSG_S2C_HomePetBuyRes:
                    if (homePetBuyRes != null)
                    {
                        var msgr = msg as GameMsg_S2C_HomePetBuyRes;

                       homePetBuyRes(msgr);

                    }
                    break;
                case GameMsgType.MSG_S2C_ChangePetNameRes:
                    if (changeHomePetNameRes != null)
                    {
                        var msgr = msg as GameMsg_S2C_ChangeHomePetNameRes;

                        changeHomePetNameRes(msgr);

                    }
                    break;
                // changeHomePetShowRes is an auto-property, read through its getter like
                // ChangeHomeSpriteShow above.
                case GameMsgType.MSG_S2C_ChangePetShowRes:
                    if (changeHomePetShowRes != null)
                    {
                        var msgr = msg as GameMsg_S2C_ChangeHomePetShowRes;

                        changeHomePetShowRes(msgr);

                    }
                    break;
                case GameMsgType.MSG_S2C_GetPetListRes:
                    if (getHomePetListRes != null)
                    {
                        var msgr = msg as GameMsg_S2C_GetHomePetListRes;

                        getHomePetListRes(msgr);

                    }
                    break;
                case GameMsgType.MSG_S2C_GetPetDropInfoRes:
                    if (getPetDropInfoRes != null)
                    {
                        var msgr = msg as GameMsg_S2C_GetPetDropInfoRes;

                        getPetDropInfoRes(msgr);

                    }
                    break;
                case GameMsgType.MSG_S2C_PetDailyRewardRes:
                    if (petDailyRewardRes != null)
                    {
                        var msgr = msg as GameMsg_S2C_PetDailyRewardRes;

                        petDailyRewardRes(msgr);

                    }
                    break;
                // GetHomePurchaseRes casts to GameMsg_S2C_GetHomePurchaseShopInfoRes, the class
                // paired with it at registration.
                case GameMsgType.MSG_S2C_GetHomePurchaseRes:
                    if (getHomePurchaseShopInfoRes != null)
                    {
                        var msgr = msg as GameMsg_S2C_GetHomePurchaseShopInfoRes;

                        getHomePurchaseShopInfoRes(msgr);

                    }
                    break;
                   case GameMsgType.MSG_S2C_HomePurchaseShopItemRes:
                    if (homePurchaseShopItemRes != null)
                    {
                        var msgr = msg as GameMsg_S2C_HomePurchaseShopItemRes;

                        homePurchaseShopItemRes(msgr);

                    }
                    break;
                case GameMsgType.MSG_S2C_GetOrderInfoRes:
                    if (getOrderInfoRes != null)
                    {
                        var msgr = msg as GameMsg_S2C_GetOrderInfoRes;

                        getOrderInfoRes(msgr);

                    }
                    break;
                // UpdateOrderInfo casts to GameMsg_S2C_UpdateOrder and calls updateOrder.
                case GameMsgType.MSG_S2C_UpdateOrderInfo:
                    if (updateOrder != null)
                    {
                        var msgr = msg as GameMsg_S2C_UpdateOrder;

                        updateOrder(msgr);

                    }
                    break;
                    
                    // The deeper indentation of some case labels below has no effect on matching.
                    case GameMsgType.MSG_S2C_HelpOrderRes:
                    if (helpOrderRes != null)
                    {
                        var msgr = msg as GameMsg_S2C_HelpOrderRes;

                        helpOrderRes(msgr);

                    }
                    break;
                    case GameMsgType.MSG_S2C_HelpOneOrderRes:
                    if (helpOneOrderRes != null)
                    {
                        var msgr = msg as GameMsg_S2C_HelpOneOrderRes;

                        helpOneOrderRes(msgr);

                    }
                    break;
                // The broadcast id ends in Res, but its class and field do not.
                case GameMsgType.MSG_S2C_BroadcastHelpOneOrderRes:
                    if (broadcastHelpOneOrder != null)
                    {
                        var msgr = msg as GameMsg_S2C_BroadcastHelpOneOrder;

                        broadcastHelpOneOrder(msgr);

                    }
                    break;
                    case GameMsgType.MSG_S2C_GetHelpPlayerListRes:
                    if (getHelpPlayerList != null)
                    {
                        var msgr = msg as GameMsg_S2C_GetHelpPlayerListRes;

                        getHelpPlayerList(msgr);

                    }
                    break;
                    case GameMsgType.MSG_S2C_SubmitOrderRes:
                    if (submitOrderRes != null)
                    {
                        var msgr = msg as GameMsg_S2C_SubmitOrderRes;

                        submitOrderRes(msgr);

                    }
                    break;
                    case GameMsgType.MSG_S2C_HelpSubmitOrderRes:
                    if (helpSubmitOrder != null)
                    {
                        var msgr = msg as GameMsg_S2C_HelpSubmitOrderRes;

                        helpSubmitOrder(msgr);

                    }
                    break;
                    case GameMsgType.MSG_S2C_DeleteOrderRes:
                    if (deleteOrderRes != null)
                    {
                        var msgr = msg as GameMsg_S2C_DeleteOrderRes;

                        deleteOrderRes(msgr);

                    }
                    break;
                     case GameMsgType.MSG_S2C_BuyOrderNumberRes:
                    if (buyOrderNumberRes != null)
                    {
                        var msgr = msg as GameMsg_S2C_BuyOrderNumberRes;

                        buyOrderNumberRes(msgr);

                    }
                    break;
                 case GameMsgType.MSG_S2C_GetOtherOrderInfoRes:
                    if (getOtherOrderInfoRes != null)
                    {
                        var msgr = msg as GameMsg_S2C_GetOtherOrderInfoRes;

                        getOtherOrderInfoRes(msgr);

                    }
                    // The break that ends the previous case and the next case label share one
                    // line, but they are still separate switch sections.
                    break;case GameMsgType.MSG_S2C_HomeSynthesizeRes:
                    if (homeSynthesizeRes != null)
                    {
                        var msgr = msg as GameMsg_S2C_HomeSynthesizeRes;

                        homeSynthesizeRes(msgr);

                    }
                    break;
                // GetHomePlayerListRes goes to sendGetPlayerList.
                case GameMsgType.MSG_S2C_GetHomePlayerListRes:
                    if (sendGetPlayerList != null)
                    {
                        var res = msg as GameMsg_S2C_GetHomePlayerListRes;
                        sendGetPlayerList(res);
                    }
                    break;
                 case GameMsgType.MSG_S2C_WaterPlantRes:
                    if (waterPlant != null)
                    {
                        var res = msg as GameMsg_S2C_WaterPlantRes;
                        waterPlant(res);
                    }
                    break; 
                 // CheckHomeVisitRes goes to checkHomeCanVisit, a different field from
                 // GetHomeCanVisitRes in the ChangeHomeVisitRes case.
                 case GameMsgType.MSG_S2C_CheckHomeVisitRes:
                    if (checkHomeCanVisit != null)
                    {
                        var res = msg as GameMsg_S2C_CheckHomeVisitRes;
                        checkHomeCanVisit(res);
                    }
                    break; 
                 case GameMsgType.MSG_S2C_OneClickDelCropsRes:
                    if (sendOneClickDelPlant != null)
                    {
                        var res = msg as GameMsg_S2C_OneClickDelCropsRes;
                        sendOneClickDelPlant(res);
                    }
                    break; 
                 case GameMsgType.MSG_S2C_OneClickWaterEventRes:
                    if (sendOneClickWaterPlant != null)
                    {
                        var res = msg as GameMsg_S2C_OneClickWaterEventRes;
                        sendOneClickWaterPlant(res);
                    }
                    break; 
                // ChangeHomeShowState goes to regNotifyChangeHomePetState.
                case GameMsgType.MSG_S2C_ChangeHomeShowState:
                    if (regNotifyChangeHomePetState != null)
                    {
                        var res = msg as GameMsg_S2C_ChangeHomeShowState;
                        regNotifyChangeHomePetState(res);
                    }
                    break;
                 // Both home type ids land on scene-named fields: ChangeHomeTypeRes here and
                 // GetHomeTypeRes in the next case.
                 case GameMsgType.MSG_S2C_ChangeHomeTypeRes:
                    if (sendChangeHomeScene != null)
                    {
                        var res = msg as GameMsg_S2C_ChangeHomeTypeRes;
                        sendChangeHomeScene(res);
                    }
                    break; 
                 case GameMsgType.MSG_S2C_GetHomeTypeRes:
                    if (regNotifyCourtyardPlayerScene != null)
                    {
                        var res = msg as GameMsg_S2C_GetHomeTypeRes;
                        regNotifyCourtyardPlayerScene(res);
                    }
                    break;
                 case GameMsgType.MSG_S2C_CheckPetStateRes:
                    if (CheckPetStateRes != null)
                    {
                        var res = msg as GameMsg_S2C_CheckPetStateRes;
                        CheckPetStateRes(res);
                    }
                    break;
                // HomeAnnounce is handled like the reply cases even though its id has no Res
                // suffix.
                case GameMsgType.MSG_S2C_HomeAnnounce:
                    if (homeAnnounce != null)
                    {
                        var res = msg as GameMsg_S2C_HomeAnnounce;
                        homeAnnounce(res);
                    }
                    break;  
                  case GameMsgType.MSG_S2C_UpdateHelpPoint:
                    if (updateHelpPoint != null)
                    {
                        var res = msg as GameMsg_S2C_UpdateHelpPoint;
                        updateHelpPoint(res);
                    }
                    break; 
                case GameMsgType.MSG_S2C_GetHelpPointRewardInfoRes:
                    if (getHelpPointRewardInfoRes != null)
                    {
                        var res = msg as GameMsg_S2C_GetHelpPointRewardInfoRes;
                        getHelpPointRewardInfoRes(res);
                    }
                    break; 
                case GameMsgType.MSG_S2C_GetHelpPointRewardRes:
                    if (getHelpPointRewardRes != null)
                    {
                        var res = msg as GameMsg_S2C_GetHelpPointRewardRes;
                        getHelpPointRewardRes(res);
                    }
                    break;
                // Help watering results come in single and one-click cases, mirroring the
                // waterPlant and sendOneClickWaterPlant pair.
                case GameMsgType.MSG_S2C_HelpWaterPlantRes:
                    if (sendHelpWaterPlant != null)
                    {
                        var res = msg as GameMsg_S2C_HelpWaterPlantRes;
                        sendHelpWaterPlant(res);
                    }
                    break;
                case GameMsgType.MSG_S2C_OneClickHelpWaterEventRes:
                    if (sendHelpWaterOneClickPlant != null)
                    {
                        var res = msg as GameMsg_S2C_OneClickHelpWaterEventRes;
                        sendHelpWaterOneClickPlant(res);
                    }
                    break;
				  // The tab indentation on this label does not affect matching.
				  case GameMsgType.MSG_S2C_BroadcastLoadFinish:
                    if (regNotifgLoadFinish != null)
                    {
                        var res = msg as GameMsg_S2C_BroadcastLoadFinish;
                        regNotifgLoadFinish(res);
                    }
                    break;
                // UpdatePetShow casts to GameMsg_S2C_UpdatePetInfo and goes to updateCurHomePet.
                case GameMsgType.MSG_S2C_UpdatePetShow:
                    if (updateCurHomePet != null)
                    {
                        var res = msg as GameMsg_S2C_UpdatePetInfo;
                        updateCurHomePet(res);
                    }
                    break;
                case GameMsgType.MSG_S2C_UpdateHomeMagnificence:
                    if (updateHomeMagnificence != null)
                    {
                        var res = msg as GameMsg_S2C_UpdateHomeMagnificence;
                        updateHomeMagnificence(res);
                    }
                    break;
                // This is reached for any msg.Type without a case above, and the message is not
                // passed to any callback.
                default:
                    // Logs msg.Type and msg.MsgId through CTrace.Singleton.warn as the {0} and {1}
                    // arguments, then drops the message.
                    CTrace.Singleton.warn("PartyMsgProcesser ingore msg, msg type = {0}, msg id = {1}", msg.Type, msg.MsgId);
                    break;

            }
        }
    }
}
