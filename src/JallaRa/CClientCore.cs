/*
 * Sends client requests and wires up server replies for a catwalk activity, an esteem guide,
 * anti-addiction drop notices, baby raising, travel photos and handbook, blind boxes, casual PVP
 * battles and a sprint team list. Every method reaches the shared client through
 * CSingleton<CGameClient>.Singleton. Each one sends a message through its net object, stores a
 * callback in a slot on one of its processor objects, or does both. A Send method with a callback
 * builds the request, assigns onReturn to the slot for that reply type, and sends. A Reg method
 * only fills a slot, either for server pushes or for replies to Send methods that take no
 * callback. Slots are assigned with = rather than +=, so each holds one handler, and a later call
 * replaces the earlier one no matter which method made it.
 */
using System.Collections.Generic;
using JallaRa.Network.Utility;
// Message manger

namespace JallaRa
{
    public partial class CClientCore : CSingletonBase<CClientCore>
    {
        /// <summary>
        /// Requests catwalk activity info. The callback is stored on activityMsgProcesser before
        /// the message goes out, so the slot is already filled by the time the reply is handled.
        /// </summary>
        public void SendMsg_GetCatWalk_Info(System.Action<GameMsg_S2C_CatWalk_InfoRes> onReturn)
        {
            GameMsg_C2S_CatWalk_Info msg = new GameMsg_C2S_CatWalk_Info();
            CSingleton<CGameClient>.Singleton.activityMsgProcesser.OnSendMsg_CatWalk_InfoRes = onReturn;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// cardId goes straight into the request constructor. The reply lands in the separate
        /// CatWalk action slot, so an info request and an action request in flight together do not
        /// overwrite each other's callback.
        /// </summary>
        public void SendMsg_UseCatWalk_Action(uint cardId, System.Action<GameMsg_S2C_CatWalk_ActionRes> onReturn)
        {
            GameMsg_C2S_CatWalk_Action msg = new GameMsg_C2S_CatWalk_Action(cardId);
            CSingleton<CGameClient>.Singleton.activityMsgProcesser.OnSendMsg_CatWalk_ActionRes = onReturn;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        /// <summary>
        /// Sends a star count in the esteem guide request and waits for its reply through
        /// activityMsgProcesser.
        /// </summary>
        public void SendMsg_EsteemGuide(uint count, System.Action<GameMsg_S2C_EsteemGuideRes> onReturn)
        {
            GameMsg_C2S_EsteemGuide msg = new GameMsg_C2S_EsteemGuide();
            // In the default unchecked context, the cast keeps only the low eight bits. A count of
            // 300 goes out as 44 (300 − 256), and 256 goes out as 0.
            msg.m_starCount = (byte)count;
            CSingleton<CGameClient>.Singleton.activityMsgProcesser.OnSendMsg_EsteemGuideRes = onReturn;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        /// <summary>
        /// Despite the On prefix, this sends nothing. It only sets the handler for pushed esteem
        /// guide syncs, which is a different slot from the EsteemGuideRes reply above.
        /// </summary>
        public void OnSyncEsteemGuide(System.Action<GameMsg_S2C_SyncEsteemGuide> onReturn)
        {
            CSingleton<CGameClient>.Singleton.activityMsgProcesser.OnSyncEsteemGuide = onReturn;
        }
        /// <summary>
        /// Stores the drop callback, which receives a ushort, on antiAddictionProgresser. No
        /// request is sent, so this is registration only.
        /// </summary>
        public void AntiAddictionDropNotify(System.Action<ushort> onReturn)
        {
            CSingleton<CGameClient>.Singleton.antiAddictionProgresser.dropCallBack = onReturn;
        }

        #region 获取宝宝列表

        /// <summary>
        /// Registers only the baby list handler. It writes the same GetBabyRes slot as
        /// SendMsg_GetBaby, so whichever of the two ran last decides who receives the list.
        /// </summary>
        public void RegMsg_GetBabiesInfo(System.Action<GameMsg_S2C_GetBabyRes> onReturn)
        {
            CSingleton<CGameClient>.Singleton.babyProgresser.GetBabyRes = onReturn;
        }
        /// <summary>
        /// Unlike the activity methods, the baby methods send the message first and assign the
        /// callback afterwards. onReturn only sees the reply if that reply is handled after this
        /// method has returned.
        /// </summary>
        public void SendMsg_GetBaby(System.Action<GameMsg_S2C_GetBabyRes> onReturn)
        {
            GameMsg_C2S_GetBaby msg = new GameMsg_C2S_GetBaby();
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
            CSingleton<CGameClient>.Singleton.babyProgresser.GetBabyRes = onReturn;
        }
        #endregion

        #region 宝宝孵化（孵化中可以加速）
        /// <summary>
        /// Starts breeding with an empty request. The reply goes to BabyBreedRes, which is separate
        /// from the speed-up slot used by the next method.
        /// </summary>
        public void SendMsg_BabyBreed(System.Action<GameMsg_S2C_BabyBreedRes> onReturn)
        {
            GameMsg_C2S_BabyBreed msg = new GameMsg_C2S_BabyBreed();
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
            CSingleton<CGameClient>.Singleton.babyProgresser.BabyBreedRes = onReturn;
        }
        /// <summary>
        /// Speeds up breeding of the baby given by babyId. The ID is passed to the request
        /// constructor as is, with no check here.
        /// </summary>
        public void SendMsg_BabyBreedSpeed(uint babyId, System.Action<GameMsg_S2C_BabyBreedSpeedRes> onReturn)
        {
            GameMsg_C2S_BabyBreedSpeed msg = new GameMsg_C2S_BabyBreedSpeed(babyId);
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
            CSingleton<CGameClient>.Singleton.babyProgresser.BabyBreedSpeedRes = onReturn;
        }
        /// <summary>
        /// Sends the baby, the item and a count together. num is a byte, so counts above 255 cannot
        /// be passed at all.
        /// </summary>
        public void SendMsg_BabyBreedSex(uint babyId, uint itemId, byte num,System.Action<GameMsg_S2C_BabyBreedSexRes> onReturn)
        {
            GameMsg_C2S_BabyBreedSex msg = new GameMsg_C2S_BabyBreedSex(babyId,itemId,num);
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
            CSingleton<CGameClient>.Singleton.babyProgresser.BabyBreedSexRes = onReturn;
        }
        #endregion

        #region 宝宝孵化完（点击出生，变为宝宝）
        /// <summary>
        /// Asks for the baby given by babyId to be born and routes the reply to BabyBornRes.
        /// </summary>
        public void SendMsg_BabyBorn(uint babyId, System.Action<GameMsg_S2C_BabyBornRes> onReturn)
        {
            GameMsg_C2S_BabyBorn msg = new GameMsg_C2S_BabyBorn(babyId);
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
            CSingleton<CGameClient>.Singleton.babyProgresser.BabyBornRes = onReturn;
        }
        #endregion


        #region 宝宝是自己不需要分享 抛弃（主人变野生）
        /// <summary>
        /// Neither method in this region sends a request. The delete and update messages reach
        /// these handlers whenever the server sends them.
        /// </summary>
        public void RegMsg_BabyDeleteRes(System.Action<GameMsg_S2C_BabyDeleteRes> onReturn)
        {
            CSingleton<CGameClient>.Singleton.babyProgresser.BabyDeleteRes = onReturn;
        }
        /// <summary>
        /// Uses its own slot, apart from the delete slot, so registering one does not replace the
        /// other.
        /// </summary>
        public void RegMsg_UpdateBabyRes(System.Action<GameMsg_S2C_UpdateBabyRes> onReturn)
        {
            CSingleton<CGameClient>.Singleton.babyProgresser.UpdateBabyRes = onReturn;
        }
        #endregion

        #region 修改宝宝姓名


        /// <summary>
        /// name is passed to the request constructor unchanged. No length or content rule is
        /// checked in this method.
        /// </summary>
        public void SendMsg_BabyChangeName(uint babyID, string name,System.Action<GameMsg_S2C_BabyChangeNameRes> onReturn)
        {
            GameMsg_C2S_BabyChangeName msg = new GameMsg_C2S_BabyChangeName(babyID,name);
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
            CSingleton<CGameClient>.Singleton.babyProgresser.BabyChangeNameRes = onReturn;
        }
        #endregion

        #region 永久或暂时遗忘宝宝（宝宝变为野生）
        /// <summary>
        /// The forget flag is sent together with babyID, and this reply goes to BabyForgetRes.
        /// </summary>
        public void SendMsg_BabyForget(uint babyID, bool forget, System.Action<GameMsg_S2C_BabyForgetRes> onReturn)
        {
            GameMsg_C2S_BabyForget msg = new GameMsg_C2S_BabyForget(babyID, forget);
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
            CSingleton<CGameClient>.Singleton.babyProgresser.BabyForgetRes = onReturn;
        }
        /// <summary>
        /// Takes the same arguments as SendMsg_BabyForget but uses a different request type and
        /// reply slot. A pending forget reply and a pending confirm reply therefore keep separate
        /// callbacks.
        /// </summary>
        public void SendMsg_BabyForgetConfirm(uint babyID, bool forget, System.Action<GameMsg_S2C_BabyForgetConfirmRes> onReturn)
        {
            GameMsg_C2S_BabyForgetConfirm msg = new GameMsg_C2S_BabyForgetConfirm(babyID, forget);
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
            CSingleton<CGameClient>.Singleton.babyProgresser.BabyForgetConfirmRes = onReturn;
        }
        /// <summary>
        /// Handler for the pushed forget notice. It is stored in its own slot, not in either reply
        /// slot above.
        /// </summary>
        public void RegMsg_NotifyBabyForget(System.Action<GameMsg_S2C_NotifyBabyForget> onReturn)
        {
            CSingleton<CGameClient>.Singleton.babyProgresser.NotifyBabyForgetRes = onReturn;
        }
        #endregion

        #region 收回宝宝
        /// <summary>
        /// carry is sent as a flag alongside babyID, and the reply goes to BabyCarryRes.
        /// </summary>
        public void SendMsg_BabyCarry(uint babyID, bool carry, System.Action<GameMsg_S2C_BabyCarryRes> onReturn)
        {
            GameMsg_C2S_BabyCarry msg = new GameMsg_C2S_BabyCarry(babyID, carry);
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
            CSingleton<CGameClient>.Singleton.babyProgresser.BabyCarryRes = onReturn;
        }
        #endregion

        #region 宝宝亲密度满
        /// <summary>
        /// Registration only: intimacy messages reach this handler whenever the server pushes them.
        /// </summary>
        public void RegMsg_BabyIntimacyRes(System.Action<GameMsg_S2C_BabyIntimacyRes> onReturn)
        {
            CSingleton<CGameClient>.Singleton.babyProgresser.BabyIntimacyRes = onReturn;
        }
        #endregion

        #region 宝宝喂食
        /// <summary>
        /// Same babyID, itemID and byte num shape as the breed-sex request, but the callback is
        /// stored under BabyFeedRes.
        /// </summary>
        public void SendMsg_BabyFeed(uint babyID, uint itemID, byte num, System.Action<GameMsg_S2C_BabyFeedRes> onReturn)
        {
            GameMsg_C2S_BabyFeed msg = new GameMsg_C2S_BabyFeed(babyID, itemID, num);
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
            CSingleton<CGameClient>.Singleton.babyProgresser.BabyFeedRes = onReturn;
        }
        #endregion

        #region 宝宝玩耍
        /// <summary>
        /// Only a byte gameID is sent, with no baby ID, and the reply goes to BabyGameRes.
        /// </summary>
        public void SendMsg_BabyGame(byte gameID, System.Action<GameMsg_S2C_BabyGameRes> onReturn)
        {
            GameMsg_C2S_BabyGame msg = new GameMsg_C2S_BabyGame(gameID);
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
            CSingleton<CGameClient>.Singleton.babyProgresser.BabyGameRes = onReturn;
        }
        #endregion

        #region 领取宝宝的背包
        /// <summary>
        /// Takes no callback. The bag contents come back to whatever was last registered through
        /// RegMsg_GetBabyBagRes, so that registration has to be in place before this call.
        /// </summary>
        public void SendMsg_GetBabyBag()
        {
            GameMsg_C2S_GetBabyBag msg = new GameMsg_C2S_GetBabyBag();
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        public void RegMsg_GetBabyBagRes(System.Action<GameMsg_S2C_GetBabyBagRes> onReturn)
        {
            CSingleton<CGameClient>.Singleton.babyProgresser.GetBabyBagRes = onReturn;
        }
        /// <summary>
        /// Bag replies and bag update pushes use two separate slots, so registering one leaves the
        /// other unchanged.
        /// </summary>
        public void RegMsg_UpdateBabyBag(System.Action<GameMsg_S2C_UpdateBabyBag> onReturn)
        {
            CSingleton<CGameClient>.Singleton.babyProgresser.UpdateBabyBag = onReturn;
        }
        #endregion

        #region 宝宝换装
        /// <summary>
        /// listClothes is handed to the message as a list of long IDs. The result is reported only
        /// through the handler set by RegMsg_UpdateBabyClothRes.
        /// </summary>
        public void SendMsg_UpdateBabyCloth(uint babyID, List<long> listClothes)
        {
            GameMsg_C2S_UpdateBabyCloth msg = new GameMsg_C2S_UpdateBabyCloth(babyID, listClothes);
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        public void RegMsg_UpdateBabyClothRes(System.Action<GameMsg_S2C_UpdateBabyClothRes> onReturn)
        {
            CSingleton<CGameClient>.Singleton.babyProgresser.UpdateBabyClothRes = onReturn;
        }
        #endregion

        #region 宝宝研究
        /// <summary>
        /// Fills formulaId and count on a default-built message instead of passing them to a
        /// constructor, then sends it.
        /// </summary>
        public void SendMsg_BabySynthesize(uint formulaId, ushort count, System.Action<GameMsg_S2C_BabySynthesizeRes> onReturn)
        {
            GameMsg_C2S_BabySynthesize msg = new GameMsg_C2S_BabySynthesize();
            msg.formulaId = formulaId;
            msg.count = count;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
            CSingleton<CGameClient>.Singleton.babyProgresser.BabySynthesizeRes = onReturn;
        }
        #endregion

        #region 宝宝回收
        /// <summary>
        /// The item map (long keys, byte values) and strCode are attached to the message as given.
        /// Neither is checked in this method.
        /// </summary>
        public void SendMsg_BabyDecompose(Dictionary<long, byte> m_map, string strCode,  System.Action<GameMsg_S2C_BabyDecomposeRes> onReturn)
        {
            GameMsg_C2S_BabyDecompose msg = new GameMsg_C2S_BabyDecompose();
            msg.m_mapItems = m_map;
            msg.m_strCode = strCode;
            
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
            CSingleton<CGameClient>.Singleton.babyProgresser.BabyDecomposeRes = onReturn;  
        }
        #endregion

        #region 宝宝学习 培养
        /// <summary>
        /// studyType is a raw byte sent with babyID. The reply goes to BabyStudyRes, while the
        /// speed-up below uses its own slot.
        /// </summary>
        public void SendMsg_BabyGoStudy(uint babyID, byte studyType, System.Action<GameMsg_S2C_BabyStudyRes> onReturn)
        {
            GameMsg_C2S_BabyStudy msg = new GameMsg_C2S_BabyStudy(babyID, studyType);
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
            CSingleton<CGameClient>.Singleton.babyProgresser.BabyStudyRes = onReturn;
        }
        /// <summary>
        /// Sends itemId and studyType together with babyID, so the speed-up names which study it
        /// applies to.
        /// </summary>
        public void SendMsg_BabyStudySpeed(uint babyID, uint itemId, byte studyType, System.Action<GameMsg_S2C_BabyStudySpeedRes> onReturn)
        {
            GameMsg_C2S_BabyStudySpeed msg = new GameMsg_C2S_BabyStudySpeed(babyID, itemId, studyType);
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
            CSingleton<CGameClient>.Singleton.babyProgresser.BabyStudySpeedRes = onReturn;
        }
        #endregion

        #region 宝宝排行
        /// <summary>
        /// Requests one page of a baby rank list. page and count are bytes, so both are limited to
        /// 0–255.
        /// </summary>
        public void SendMsg_GetBabyRank(EBabyAbilityType type, byte page, byte count, System.Action<GameMsg_S2C_GetBabyRankRes> onReturn)
        {
            GameMsg_C2S_GetBabyRank msg = new GameMsg_C2S_GetBabyRank();
            // The rank type is sent as the numeric value of the EBabyAbilityType member, cast to a
            // byte. Only values from 0 to 255 arrive unchanged.
            msg.type = (byte)type;
            msg.page = page;
            msg.count = count;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
            CSingleton<CGameClient>.Singleton.babyProgresser.GetBabyRankRes = onReturn; 
        }
        #endregion

        #region 宝宝旅行

        /// <summary>
        /// Starting a travel takes no callback. The result arrives through the BabyTravelRes slot
        /// set by RegMsg_BabyTravelRes.
        /// </summary>
        public void SendMsg_StartTravel(uint babyId, List<uint> itemIdList)
        {
            GameMsg_C2S_BabyTravel msg = new GameMsg_C2S_BabyTravel();
            msg.babyId = babyId;
            msg.travelItem = itemIdList;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        public void RegMsg_BabyTravelRes(System.Action<GameMsg_S2C_BabyTravelRes> onReturn)
        {
            CSingleton<CGameClient>.Singleton.babyProgresser.BabyTravelRes = onReturn;
        }

        /// <summary>
        /// Requests a page of travel photos using byte page and count. The reply goes to
        /// BabyTravelPhotoRes, which is separate from the update push registered next.
        /// </summary>
        public void SendMsg_GetAlbum(byte page, byte count, System.Action<GameMsg_S2C_BabyTravelPhotoRes> onReturn)
        {
            GameMsg_C2S_BabyTravelPhoto msg = new GameMsg_C2S_BabyTravelPhoto();
            msg.page = page;
            msg.count = count;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
            CSingleton<CGameClient>.Singleton.babyProgresser.BabyTravelPhotoRes = onReturn;
        }
        public void RegMsg_UpdateAlbum(System.Action<GameMsg_S2C_UpdateBabyTravelPhoto> onReturn)
        {
            CSingleton<CGameClient>.Singleton.babyProgresser.UpdateBabyTravelPhoto = onReturn;
        }
        /// <summary>
        /// Deletes one photo by photoId and waits on DeleteBabyTravelPhotoRes.
        /// </summary>
        public void SendMsg_DeletePhoto(uint photoId, System.Action<GameMsg_S2C_DeleteBabyTravelPhotoRes> onReturn)
        {
            GameMsg_C2S_DeleteBabyTravelPhoto msg = new GameMsg_C2S_DeleteBabyTravelPhoto();
            msg.photoId = photoId;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
            CSingleton<CGameClient>.Singleton.babyProgresser.DeleteBabyTravelPhotoRes = onReturn;
        }
        /// <summary>
        /// The share request carries no fields, so this method does not choose which photo is
        /// shared.
        /// </summary>
        public void SendMsg_SharePhoto(System.Action<GameMsg_S2C_ShareBabyTravelPhotoRes> onReturn)
        {
            GameMsg_C2S_ShareBabyTravelPhoto msg = new GameMsg_C2S_ShareBabyTravelPhoto();
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
            CSingleton<CGameClient>.Singleton.babyProgresser.ShareBabyTravelPhotoRes = onReturn;
        }
        #endregion


        #region 照相本
        /// <summary>
        /// Requests the handbook. Later changes arrive through the separate UpdateBabyHandbook slot
        /// set below.
        /// </summary>
        public void SendMsg_GetBabyHandbook(System.Action<GameMsg_S2C_GetBabyHandbookRes> onReturn)
        {
            GameMsg_C2S_GetBabyHandbook msg = new GameMsg_C2S_GetBabyHandbook();
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
            CSingleton<CGameClient>.Singleton.babyProgresser.GetBabyHandbookRes = onReturn;
        }
        public void RegMsg_UpdateBabyHandbook(System.Action<GameMsg_S2C_UpdateBabyHandbook> onReturn)
        {
            CSingleton<CGameClient>.Singleton.babyProgresser.UpdateBabyHandbook = onReturn;
        }
        /// <summary>
        /// handbookId is written to the message's handBookId field before the request is sent.
        /// </summary>
        public void SendMsg_GetBabyHandbookReward(uint handbookId,System.Action<GameMsg_S2C_BabyHandbookRewardRes> onReturn)
        {
            GameMsg_C2S_BabyHandbookReward msg = new GameMsg_C2S_BabyHandbookReward();
            msg.handBookId = handbookId;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
            CSingleton<CGameClient>.Singleton.babyProgresser.BabyHandbookRewardRes = onReturn;
        }
        #endregion

        /// <summary>
        /// Sends itemId as a baby travel item request and keeps the reply on babyProgresser, like
        /// the travel methods.
        /// </summary>
        public void SendMsg_PresentNative(uint itemId,System.Action<GameMsg_S2C_SendBabyTravelItemRes> onReturn)
        {
            GameMsg_C2S_SendBabyTravelItem msg = new GameMsg_C2S_SendBabyTravelItem();
            msg.itemId = itemId;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
            CSingleton<CGameClient>.Singleton.babyProgresser.SendBabyTravelItemRes = onReturn;
        }

        #region 猎物盲盒
        /// <summary>
        /// Blind box messages go through blindBoxProgresser rather than babyProgresser. This method
        /// sets only the info sync handler and sends no request.
        /// </summary>
        public void RegMsg_GetBlindBoxInfo(System.Action<GameMsg_S2C_Blindbox_SyncInfo> onReturn)
        {
            CSingleton<CGameClient>.Singleton.blindBoxProgresser.SyncBlindBoxInfo = onReturn;
        }
        /// <summary>
        /// seriesID is a ushort, and the reply is stored under GetRefreshBlindBoxRes.
        /// </summary>
        public void SendMsg_RefreshBlindBox(ushort seriesID, System.Action<GameMsg_S2C_Blindbox_RefreshRes> onReturn)
        {
            GameMsg_C2S_Blindbox_Refresh msg = new GameMsg_C2S_Blindbox_Refresh(seriesID);
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
            CSingleton<CGameClient>.Singleton.blindBoxProgresser.GetRefreshBlindBoxRes = onReturn;
        }
        /// <summary>
        /// count is sent as a full uint, unlike the byte-sized counts in the baby methods, so no
        /// truncation happens here.
        /// </summary>
        public void SendMsg_UseLucky(uint count, System.Action<GameMsg_S2C_Blindbox_UseLuckyRes> onReturn)
        {
            GameMsg_C2S_Blindbox_UseLucky msg = new GameMsg_C2S_Blindbox_UseLucky(count);
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
            CSingleton<CGameClient>.Singleton.blindBoxProgresser.GetUseLuckyRes = onReturn;
        }

        /// <summary>
        /// itemType and the list of ushort set IDs go into one buy request, and the single reply
        /// goes to GetBuyBlindBoxRes.
        /// </summary>
        public void SendMsg_BuyBlindbox(uint itemType, List<ushort> setID, System.Action<GameMsg_S2C_Blindbox_BuyRes> onReturn)
        {
            GameMsg_C2S_Blindbox_Buy msg = new GameMsg_C2S_Blindbox_Buy(itemType,setID);
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
            CSingleton<CGameClient>.Singleton.blindBoxProgresser.GetBuyBlindBoxRes = onReturn;
        }
        /// <summary>
        /// Opens the blind box given by ID and stores the reply handler under GetOpenBlindBoxRes.
        /// </summary>
        public void SendMsg_OpenBlindBox(uint ID, System.Action<GameMsg_S2C_Blindbox_OpenRes> onReturn)
        {
            GameMsg_C2S_Blindbox_Open msg = new GameMsg_C2S_Blindbox_Open(ID);
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
            CSingleton<CGameClient>.Singleton.blindBoxProgresser.GetOpenBlindBoxRes = onReturn;
        }
        /// <summary>
        /// Sends the box ID together with friendID in one request, and the reply goes to
        /// GetSendBlindBoxRes.
        /// </summary>
        public void SendMsg_SendBlindBox(uint ID, uint friendID, System.Action<GameMsg_S2C_Blindbox_SendRes> onReturn)
        {
            GameMsg_C2S_Blindbox_Send msg = new GameMsg_C2S_Blindbox_Send(ID, friendID);
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
            CSingleton<CGameClient>.Singleton.blindBoxProgresser.GetSendBlindBoxRes = onReturn;
        }
        /// <summary>
        /// The recycle flag travels with ID, and the reply goes to GetDestroyBlindBoxRes.
        /// </summary>
        public void SendMsg_DestroyBlindBox(uint ID, bool recycle, System.Action<GameMsg_S2C_Blindbox_DestroyRes> onReturn)
        {
            GameMsg_C2S_Blindbox_Destroy msg = new GameMsg_C2S_Blindbox_Destroy(ID, recycle);
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
            CSingleton<CGameClient>.Singleton.blindBoxProgresser.GetDestroyBlindBoxRes = onReturn;
        }
        /// <summary>
        /// Registration only, for the badge push. It uses a different slot from the add-box push
        /// below.
        /// </summary>
        public void RegMsg_AddBlindBoxBadge(System.Action<GameMsg_S2C_Blindbox_AddBadge> onReturn)
        {
            CSingleton<CGameClient>.Singleton.blindBoxProgresser.SyncAddBlindBoxBadge = onReturn;
        }
        /// <summary>
        /// Registration only. Added boxes are pushed to this handler without any request from this
        /// class.
        /// </summary>
        public void RegMsg_AddBlindbox(System.Action<GameMsg_S2C_Blindbox_AddBlindbox> onReturn)
        {
            CSingleton<CGameClient>.Singleton.blindBoxProgresser.SyncAddBlindBox = onReturn;
        }
        #endregion

        #region 休闲对战
        // 创建队伍
        public void SendMsgPVPCreateTeam(EPVPType pvpType, System.Action<GameMsg_S2C_PVP_CreateTeamRes> onReturn)
        {
            // The casual battle methods go back to storing the callback before sending, like the
            // activity methods, this time on casualBattleProgresser.
            GameMsg_C2S_PVP_CreateTeam msg = new GameMsg_C2S_PVP_CreateTeam(pvpType);
            CSingleton<CGameClient>.Singleton.casualBattleProgresser.OnCreateTeamRes = onReturn;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        // 进入别人
        public void SendMsgPVPEnterTeam(uint leaderId, System.Action<GameMsg_S2C_PVP_EnterTeamRes> onReturn)
        {
            // leaderId is the only field sent and identifies the team being joined.
            GameMsg_C2S_PVP_EnterTeam msg = new GameMsg_C2S_PVP_EnterTeam(leaderId);
            CSingleton<CGameClient>.Singleton.casualBattleProgresser.OnEnterTeamRes = onReturn;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        // 离开队伍
        public void SendMsgPVPLeaveTeam(System.Action<GameMsg_S2C_PVP_LeaveTeamRes> onReturn)
        {
            // Leaving sends an empty request, and the reply goes to OnLeaveTeamRes.
            GameMsg_C2S_PVP_LeaveTeam msg = new GameMsg_C2S_PVP_LeaveTeam();
            CSingleton<CGameClient>.Singleton.casualBattleProgresser.OnLeaveTeamRes = onReturn;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        // 获取邀请列表
        public void SendMsgPVPGetInviteeList(System.Action<GameMsg_S2C_PVP_GetInviteeListRes> onReturn)
        {
            GameMsg_C2S_PVP_GetInviteeList msg = new GameMsg_C2S_PVP_GetInviteeList();
            CSingleton<CGameClient>.Singleton.casualBattleProgresser.OnGetInviteeListRes = onReturn;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        // 邀请玩家
        public void SendPVPInvitePlayer(List<uint> invitedIDs,System.Action<GameMsg_S2C_PVP_InvitePlayerRes> onReturn)
        {
            // The whole invitedIDs list goes out in one request, so there is one reply and one
            // callback for all invitees.
            GameMsg_C2S_PVP_InvitePlayer msg = new GameMsg_C2S_PVP_InvitePlayer(invitedIDs);
            CSingleton<CGameClient>.Singleton.casualBattleProgresser.OnInvitePlayerRes = onReturn;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        // 被邀请同步
        public void RegPVPNotifyInvited(System.Action<GameMsg_S2C_PVP_NotifyInvited> onReturn)
        {
            // Registration only: invitations pushed by the server reach this handler.
            CSingleton<CGameClient>.Singleton.casualBattleProgresser.OnNotifyInvited = onReturn;
        }
        // 开始匹配（Mode：匹配方式、招募宣言 MsgExtendMode）
        public void SendMsgPVPStartMatch(List<byte> mode,System.Action<GameMsg_S2C_PVP_StartMatchRes> onReturn)
        {
            // mode is passed to the constructor unchanged as a list of bytes.
            GameMsg_C2S_PVP_StartMatch msg = new GameMsg_C2S_PVP_StartMatch(mode);
            CSingleton<CGameClient>.Singleton.casualBattleProgresser.OnStartMatchRes = onReturn;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        // 取消匹配
        public void SendMsgPVPCancelMatch(System.Action<GameMsg_S2C_PVP_CancelMatchRes> onReturn)
        {
            GameMsg_C2S_PVP_CancelMatch msg = new GameMsg_C2S_PVP_CancelMatch();
            CSingleton<CGameClient>.Singleton.casualBattleProgresser.OnCancelMatchRes = onReturn;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        
        // 队伍被通知匹配
        public void RegPVPNotifyTeam(System.Action<GameMsg_S2C_PVP_NotifyTeam> onReturn)
        {
            // Registration only, for the team notice pushed once matching proceeds.
            CSingleton<CGameClient>.Singleton.casualBattleProgresser.OnNotifyTeam = onReturn;
        }

        // 选曲
        public void SendMsgPVPSelectMusic(uint musicId,bool isRobot,System.Action<GameMsg_S2C_PVP_SelectMusicRes> onReturn)
        {
            // isRobot is sent as a flag together with musicId.
            GameMsg_C2S_PVP_SelectMusic msg = new GameMsg_C2S_PVP_SelectMusic(musicId,isRobot);
            CSingleton<CGameClient>.Singleton.casualBattleProgresser.OnSelectMusicRes = onReturn;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        // 进入房间
        public void SendMsgPVPEnterRoom()
        {
            // No callback is taken. The reply reaches the handler set by RegMsgPVPEnterRoomRes.
            GameMsg_C2S_PVP_EnterRoom msg = new GameMsg_C2S_PVP_EnterRoom();
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        public void RegMsgPVPEnterRoomRes(System.Action<GameMsg_S2C_PVP_EnterRoomRes> onReturn)
        {
            CSingleton<CGameClient>.Singleton.casualBattleProgresser.OnEnterRoomRes = onReturn;
        }

        // 玩家奖励
        public void RegMsgPVPReward(System.Action<GameMsg_S2C_PVP_Reward> onReturn)
        {
            // Registration only: reward messages arrive as server pushes.
            CSingleton<CGameClient>.Singleton.casualBattleProgresser.OnReward = onReturn;
        }

        // 选曲后进入房间，所有游戏结束后解散房间
        public void SendMsgPVPDissRoom(bool diss)
        {
            // The diss flag is sent without a callback. The reply goes to the handler set by
            // RegMsgPVPDissRoomRes.
            GameMsg_C2S_PVP_DissRoom msg = new GameMsg_C2S_PVP_DissRoom(diss);
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        public void RegMsgPVPDissRoomRes(System.Action<GameMsg_S2C_PVP_DissRoomRes> onReturn)
        {
            CSingleton<CGameClient>.Singleton.casualBattleProgresser.OnDissRoomRes = onReturn;
        }

        // 机器人分数同步
        public void SendMsgPVPSyncRobotScore(Dictionary<uint, PVPRobotScoreInfo> robotScore,ushort round,bool isEnd)
        {
            // Sends robot scores keyed by uint together with the ushort round and the isEnd flag.
            // There is no callback; the reply goes to the handler registered by
            // RegMsgPVPSyncRobotScore.
            GameMsg_C2S_PVP_SyncRobotScore msg = new GameMsg_C2S_PVP_SyncRobotScore(robotScore,round,isEnd);
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        public void RegMsgPVPSyncRobotScore(System.Action<GameMsg_S2C_PVP_SyncRobotScoreRes> onReturn)
        {
            CSingleton<CGameClient>.Singleton.casualBattleProgresser.OnSyncRobotScoreRes = onReturn;
        }
        /// <summary>
        /// Clearing is left to casualBattleProgresser.RemoveAllRegisterMsg, and which slots it
        /// resets is decided there.
        /// </summary>
        public void RemoveAllCasualBattleRegisterMsg()
        {
            CSingleton<CGameClient>.Singleton.casualBattleProgresser.RemoveAllRegisterMsg();
        }
        #endregion

        #region 冲刺挑战相关消息处理
        /// <summary>
        /// 队伍列表
        /// </summary>
        public void SendMsgPVPSpriteTeamList(ushort page ,byte count,List<uint> chapters, System.Action<GameMsg_S2C_PVP_Sprite_TeamListRes> onReturn)
        {
            // The team list request is built from a ushort page, a byte count and a chapters list.
            // Its callback is stored on casualBattleProgresser, the same processor as the casual
            // battle slots.
            GameMsg_C2S_PVP_Sprite_TeamList msg = new GameMsg_C2S_PVP_Sprite_TeamList(page, count, chapters);
            CSingleton<CGameClient>.Singleton.casualBattleProgresser.OnSpriteTeamListRes = onReturn;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        #endregion
    }
}
