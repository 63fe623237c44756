/*
 * Keeps the client's copy of the player's babies, baby bag items and handbook states, sends baby
 * requests to the server through ClientHandle and applies the replies. Most request methods show
 * the wait indicator, send, and in the reply hide it, change m_babies or m_items only when the
 * reply code is zero, then call the caller's callback. Handlers set up in RegisterMessage apply
 * server pushes to the same lists and broadcast Messenger events so open windows can refresh. When
 * "OnCreateRoleSuc" is broadcast, OnLogin loads handbook and album flags and the visiting-friend
 * hour windows, which Update checks every few calls while a Child-stage baby exists.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using Common;
using static Common.AppInterface;
using Common.Messenger;
using Modules.UI;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;
using Random = UnityEngine.Random;

#endregion

namespace ClientData
{
    /// <summary>
    /// Singleton data processor; the handlers that fill its lists exist only after
    /// IClentDataProcesser.RegisterMessage has run, so pushes that arrive before that are not
    /// applied here.
    /// </summary>
    public class ClientBaby : CSingleton<ClientBaby>, IClentDataProcesser
    {
        /// <summary>
        /// Live baby list: GetBabiesRes replaces it wholesale, SetBaby replaces or appends one
        /// entry by m_nID, and the BabyDeleteRes handler removes entries.
        /// </summary>
        private readonly List<BabyInfo> m_babies = new List<BabyInfo>();

        /// <summary>
        /// Bag entries: GetBabyBagInfo clears this and the GetBabyBagRes handler appends each page;
        /// the UpdateBabyBag handler deletes and upserts entries by m_nID.
        /// </summary>
        private readonly List<DBBabyItem> m_items = new List<DBBabyItem>();

        /// <summary>
        /// Handbook state keyed by handbook id, written by the OnLogin fetch, the
        /// UpdateBabyHandbook push and GetHandbookReward; isHasNewHandbook is derived from it.
        /// </summary>
        private readonly Dictionary<uint, EHandlbookState> m_handbookDic = new Dictionary<uint, EHandlbookState>();

        /// <summary>
        /// Returns the list object itself, not a copy, so callers see later changes and anything
        /// they change is seen here.
        /// </summary>
        public List<BabyInfo> Babies
        {
            get { return m_babies; }
        }


        /// <summary>
        /// Written by GetBabiesRes and by a successful OnGameFinished reply; GameFinished reads it.
        /// </summary>
        private uint m_lastGameTime; //玩游戏记录


        /// <summary>
        /// True when the last recorded game time, converted by ConvertIntDateTime, falls on the
        /// current day according to GameHelper.IsToday.
        /// </summary>
        public bool GameFinished
        {
            get { return GameHelper.IsToday(CommonFunc.ConvertIntDateTime(m_lastGameTime)); }
        }

        /// <summary>
        /// Written only by a successful OnGameFinished reply; GetBabiesRes does not touch it.
        /// </summary>
        private byte m_gameID;

        public byte GameID
        {
            get { return m_gameID; }
        }

        public List<DBBabyItem> BabyItems
        {
            get { return m_items; }
        }

        /// <summary>
        /// Reads UI state rather than stored data; GotoBabygame checks it to decide whether to wait
        /// a frame.
        /// </summary>
        public bool BabyHouseOpened
        {
            get { return UIManager.IsUIShowing(UIFlag.ui_baby_house); }
        }

        /// <summary>
        /// Returns the live dictionary, so callers see updates made by the handbook handlers.
        /// </summary>
        public Dictionary<uint, EHandlbookState> handbookDic
        {
            get { return m_handbookDic; }
        }

        /// <summary>
        /// Returns null half the time; otherwise looks up a config description: for a Child-stage
        /// baby owned by this player it picks from the carried baby's languageList, for another
        /// owner's child it picks a random config id, and for any other stage it looks up id 0.
        /// </summary>
        public string GetRandomWord(uint OwnerID, BabyInfo.Stage stage)
        {
            // The int overload of Random.Range excludes its upper bound, so this yields 0 or 1 and
            // returns null about half the time.
            if (UnityEngine.Random.Range(0, 2) == 0)
            {
                return null;
            }
            uint id = 0;
            if (stage == BabyInfo.Stage.Child)
            {
                if (OwnerID == ClientPlayer.Singleton.RoleInfo.RoleID)
                {
                    // Assumes this player carries a baby and that its languageList is not empty;
                    // the index comes from [0, Count).
                    var baby = GetCarriedBaby();
                    int i = Random.Range(0, baby.languageList.Count);
                    id = baby.languageList[i];
                }
                else
                {
                    // Upper bound is exclusive, so with a config count of 10 the id falls in 1..9.
                    id = (uint) UnityEngine.Random.Range(1, Config_t_baby_language.Singleton.count);
                }
            }
            // When stage is not Child, id is still 0 at this point.
            return Config_t_baby_language.Singleton.GetConfig(id).f_Desc;
        }

        /// <summary>
        /// Bag filter for clothing: null, invalid or non-equipment items fail first, then the
        /// filter type selects the accepted third-level cloth types.
        /// </summary>
        public static bool IsTheRightCloth(ClientItemData item, NewBagFilter_Cloth type)
        {
            if (item == null)
            {
                return false;
            }
            if (!item.IsValid())
            {
                return false;
            }
            if (!item.IsEquip())
            {
                return false;
            }
            // Max means any clothing item; a non-clothing item falls through to the chain below,
            // where no branch matches Max, so it ends at false.
            if (type == NewBagFilter_Cloth.Max)
            {
                if (item.IsClothByBag())
                {
                    return true;
                }
            }
            if (type == NewBagFilter_Cloth.Hair)
            {
                if (item.IsCloth3rdType_ByType(ItemCloth_3rdType.Hair))
                {
                    return true;
                }
            }
            else if (type == NewBagFilter_Cloth.Coat)
            {
                if (item.IsCloth3rdType_ByType(ItemCloth_3rdType.Coat))
                {
                    return true;
                }
            }
            else if (type == NewBagFilter_Cloth.Pants)
            {
                if (item.IsCloth3rdType_ByType(ItemCloth_3rdType.Pants))
                {
                    return true;
                }
            }
            else if (type == NewBagFilter_Cloth.AllBody)
            {
                // The AllBody filter also accepts UpBody and All items, so one tab lists every
                // piece that covers the torso.
                if (item.IsCloth3rdType_ByType(ItemCloth_3rdType.AllBody) ||
                    item.IsCloth3rdType_ByType(ItemCloth_3rdType.UpBody) ||
                    item.IsCloth3rdType_ByType(ItemCloth_3rdType.All))
                {
                    return true;
                }
            }
            else if (type == NewBagFilter_Cloth.Shoes)
            {
                // Socks share the Shoes tab with shoes.
                if (item.IsCloth3rdType_ByType(ItemCloth_3rdType.Shoes) ||
                    item.IsCloth3rdType_ByType(ItemCloth_3rdType.Socks))
                {
                    return true;
                }
            }
            else if (type == NewBagFilter_Cloth.Gloves)
            {
                if (item.IsCloth3rdType_ByType(ItemCloth_3rdType.Gloves))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Bag filter for jewelry, like IsTheRightCloth but with an extra IsNewJewelryByBag gate
        /// that must pass before any filter type is checked.
        /// </summary>
        public static bool IsTheRightJewelry(ClientItemData item, NewBagFilter_Jewelry type)
        {
            if (item == null)
            {
                return false;
            }
            if (!item.IsValid())
            {
                return false;
            }
            if (!item.IsEquip())
            {
                return false;
            }
            if (!item.IsNewJewelryByBag())
            {
                return false;
            }
            // Max accepts any jewelry item; otherwise the call falls through to the chain below
            // and returns false.
            if (type == NewBagFilter_Jewelry.Max)
            {
                if (item.IsJewelryByBag())
                {
                    return true;
                }
            }
            if (type == NewBagFilter_Jewelry.Face)
            {
                if (item.IsCloth3rdType_ByType(ItemCloth_3rdType.Face))
                {
                    return true;
                }
            }
            else if (type == NewBagFilter_Jewelry.Wings)
            {
                if (item.IsCloth3rdType_ByType(ItemCloth_3rdType.Wing))
                {
                    return true;
                }
            }
            else if (type == NewBagFilter_Jewelry.Head)
            {
                if (item.IsCloth3rdType_ByType(ItemCloth_3rdType.Top) ||
                    item.IsCloth3rdType_ByType(ItemCloth_3rdType.Finish))
                {
                    return true;
                }
            }
            else if (type == NewBagFilter_Jewelry.Hand)
            {
                // The Hand tab here takes rings and bangles as well as hand items, unlike the Hand
                // case of GetFilteredBagOfJewelry for NewBagFilter_Jewelry_Hand.
                if (item.IsCloth3rdType_ByType(ItemCloth_3rdType.LeftHand) ||
                    item.IsCloth3rdType_ByType(ItemCloth_3rdType.RightHand) ||
                    item.IsCloth3rdType_ByType(ItemCloth_3rdType.Sp_LeftHand) ||
                    item.IsCloth3rdType_ByType(ItemCloth_3rdType.Sp_RightHand) ||
                    item.IsCloth3rdType_ByType(ItemCloth_3rdType.Ring) ||
                    item.IsCloth3rdType_ByType(ItemCloth_3rdType.LeftBangle) ||
                    item.IsCloth3rdType_ByType(ItemCloth_3rdType.RightBangle))
                {
                    return true;
                }
            }
            else if (type == NewBagFilter_Jewelry.Body)
            {
                if (item.IsCloth3rdType_ByType(ItemCloth_3rdType.Skin) ||
                    item.IsCloth3rdType_ByType(ItemCloth_3rdType.LeftShoulder) ||
                    item.IsCloth3rdType_ByType(ItemCloth_3rdType.RightShoulder) ||
                    item.IsCloth3rdType_ByType(ItemCloth_3rdType.Necklace) ||
                    item.IsCloth3rdType_ByType(ItemCloth_3rdType.Tail) ||
                    item.IsCloth3rdType_ByType(ItemCloth_3rdType.Leglet))
                {
                    return true;
                }
            }
            else if (type == NewBagFilter_Jewelry.Special)
            {
                if (item.IsCloth3rdType_ByType(ItemCloth_3rdType.Badge))
                {
                    return true;
                }
                // Track items count only while the track feature flag is on.
                if (GameDefine.IsTrackOpen && item.IsCloth3rdType_ByType(ItemCloth_3rdType.Track))
                {
                    return true;
                }
                // Walk, run and fly motion items count only while the motion feature flag is on.
                if (GameDefine.IsMotionOpen && (item.IsCloth3rdType_ByType(ItemCloth_3rdType.Motion_Walk) ||
                                                item.IsCloth3rdType_ByType(ItemCloth_3rdType.Motion_Run) ||
                                                item.IsCloth3rdType_ByType(ItemCloth_3rdType.Motion_Fly)))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Bag filter for baby props: the item must pass both IsBabyTravelByBag and
        /// IsBabyNativeByBag; there is no equipment check, and Max accepts every item that reaches
        /// it.
        /// </summary>
        public static bool IsTheRightSubItem(ClientItemData item, NewBagFilter_Props type)
        {
            if (item == null || !item.IsValid())
            {
                return false;
            }
            if (!item.IsBabyTravelByBag())
            {
                return false;
            }
            if (!item.IsBabyNativeByBag())
            {
                return false;
            }
            if (type == NewBagFilter_Props.Max)
            {
                return true;
            }
            if (type == NewBagFilter_Props.Food)
            {
                if (item.IsExpendable2ndType_ByType(ItemExpendable_2ndType.BabyFood))
                {
                    return true;
                }
            }
            else if (type == NewBagFilter_Props.Lucky)
            {
                if (item.IsExpendable2ndType_ByType(ItemExpendable_2ndType.BabyLucky))
                {
                    return true;
                }
            }
            else if (type == NewBagFilter_Props.Tool)
            {
                if (item.IsExpendable2ndType_ByType(ItemExpendable_2ndType.BabyTool))
                {
                    return true;
                }
            }
            else if (type == NewBagFilter_Props.God)
            {
                if (item.IsExpendable2ndType_ByType(ItemExpendable_2ndType.BabyGod))
                {
                    return true;
                }
            }
            else if (type == NewBagFilter_Props.Native)
            {
                if (item.IsExpendable2ndType_ByType(ItemExpendable_2ndType.BabyNative))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Bag filter for special items; unlike the other filters it uses separate ifs, so All can
        /// still fall through to the Ring and Badge checks.
        /// </summary>
        public static bool IsTheRightSpecial(ClientItemData item, ItemBagFilter_Special type)
        {
            if (item == null)
            {
                return false;
            }
            if (!item.IsValid())
            {
                return false;
            }
            if (!item.IsEquip())
            {
                return false;
            }
            if (type == ItemBagFilter_Special.All)
            {
                if (item.IsSpecialByBag())
                {
                    return true;
                }
            }
            if (type == ItemBagFilter_Special.Ring)
            {
                if (item.IsCloth3rdType_ByType(ItemCloth_3rdType.Ring))
                {
                    return true;
                }
            }
            if (type == ItemBagFilter_Special.Badge)
            {
                if (item.IsCloth3rdType_ByType(ItemCloth_3rdType.Badge))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Opens the baby house after four checks in order: server function switch, feature unlock,
        /// having a couple, and not being in a room; each failing check shows its own tip and
        /// stops.
        /// </summary>
        public void OpenBabyHouse(bool babyGame = false, UIFlag hideID = UIFlag.none)
        {
            if (!ClientPlayer.Singleton.isSystemOpen(EFunctionSwitch.EFunctionSWitch_Baby))
            {
                UIMessageMgr.ShowMessageTipsById("All_SystemUnopened");
                return;
            }
            if (!FuncOpenManager.Singleton.IsEnabled(eFuncOpenKey.Baby))
            {
                FuncOpenManager.Singleton.PopLockTips(eFuncOpenKey.Baby);
                return;
            }
            // A player without a couple is stopped here even when the feature is unlocked.
            if (ClientCouple.Singleton.Single)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("拥有情侣才能使用宝宝功能!"));
                return;
            }
            if (ClientRoom.Singleton.CurrRoomInfo.isInRoom)
            {
                // In a room the house is not opened now: on OK the window flag is stored in
                // UI_WorldWnd and the quit-room message is broadcast; on cancel nothing happens.
                UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("is_QuitCurrStage"), () =>
                {
                    UI_WorldWnd.SetNeedOpenUI(UIFlag.ui_baby_house);
                    Messenger.Broadcast(ClientRoom.QuitRoomFun);
                });
                return;
            }
            UI_BabyHouseWnd.Create(hideID);
            // A statistic entry is queued only on the path that really creates the window.
            WebQueue.Singleton.Add("15000", WebQueue.SendType.Statistic);
            if (babyGame)
            {
                // The baby game window is opened from a coroutine so it can come after the house
                // window.
                UICoroutine.uiCoroutine.StartCoroutine(GotoBabygame());
            }
        }

        /// <summary>
        /// If the house window is not showing yet, waits one frame with a single yield, then
        /// creates the game window whether or not the house is showing.
        /// </summary>
        IEnumerator GotoBabygame()
        {
            if (BabyHouseOpened == false)
            {
                yield return null;
            }
            UI_BabyGameWnd.Create();
        }

        #region Message Operator

        /// <summary>
        /// Requests the full baby list; the reply goes through GetBabiesRes, which calls onRet
        /// after the list is rebuilt.
        /// </summary>
        public void GetBabies(Action onRet)
        {
            UIMessageMgr.ShowMsgWait(true);
            ClientHandle.SendMsg_GetBaby(r =>
            {
                UIMessageMgr.ShowMsgWait(false);
                GetBabiesRes(r, onRet);
            });
        }

        /// <summary>
        /// Shared by the GetBabies reply and the GetBabiesInfo push (which passes a null onRet); it
        /// rebuilds the list from the reply and recomputes the child and study flags.
        /// </summary>
        private void GetBabiesRes(GameMsg_S2C_GetBabyRes r, Action onRet)
        {
            m_babies.Clear();
            // Takes the dictionary's values; their order in the list follows the dictionary's
            // enumeration order.
            m_babies.AddRange(r.m_listBaby.Values);

            m_shareTime = r.m_nShareTime;
            m_lastGameTime = r.m_nGameTime;
            // Reset before the loop so that a list with no Child-stage baby leaves it false, which
            // makes Update skip the friend-window check.
            m_isHaveChild = false;

            // True when any baby is in the Baby or Child stage; for example a list holding one
            // Baby-stage baby gives noStudy true and m_isHaveChild false.
            bool noStudy = false;

            foreach (BabyInfo baby in m_babies)
            {
                if (baby.EnumStage == BabyInfo.Stage.Child)
                {
                    m_isHaveChild = true;
                    noStudy = true;
                }
                if (baby.EnumStage == BabyInfo.Stage.Baby)
                {
                    noStudy = true;
                }
            }
            // Listeners learn through this broadcast whether a baby may be carried in a room.
            Messenger<bool>.Broadcast(MessengerEventDef.Baby_IsCanCarryInRoom, noStudy);
            if (onRet != null)
            {
                onRet();
            }
        }

        /// <summary>
        /// Stores one baby reply: recomputes its derived language, action and cloth data, then
        /// replaces the entry with the same m_nID or appends it. Before replacing, it compares
        /// study state with the stored entry to broadcast study events.
        /// </summary>
        public void SetBaby(BabyInfo baby)
        {
            if (baby == null)
            {
                return;
            }
            baby.RefreshLanguage();
            baby.RefreshLockedAction();
            baby.RefreshUnlockCloth();
            // This only ever sets the flag; only GetBabiesRes can clear it.
            if (baby.EnumStage == BabyInfo.Stage.Child)
            {
                m_isHaveChild = true;
            }

            int index = m_babies.FindIndex(bi => bi.m_nID == baby.m_nID);
            if (index > -1)
            {
                // Study started: the stored entry was not studying and the new one is.
                if (!m_babies[index].isStudy && baby.isStudy)
                {
                    Messenger<BabyInfo>.Broadcast(MessengerEventDef.Baby_CoupleStartStudy, baby);
                }
                // Still studying and the remaining time changed, for example 3600 down to 1800, is
                // reported as a study speed-up.
                if (m_babies[index].isStudy && m_babies[index].StudyRemainTime != baby.StudyRemainTime)
                {
                    Messenger<BabyInfo>.Broadcast(MessengerEventDef.Baby_CoupleSpeedStudy, baby);
                }
                // The slot now holds the new object, so references handed out earlier still point
                // to the old entry.
                m_babies[index] = baby;
            }
            else
            {
                m_babies.Add(baby);
            }
        }

        /// <summary>
        /// Linear search by m_nID; logs an error and returns null when the id is not in the list.
        /// Reply handlers that write fields on the result rely on the id being present.
        /// </summary>
        public BabyInfo GetBabyByID(uint babyID)
        {
            int index = m_babies.FindIndex(bi => bi.m_nID == babyID);
            if (index > -1)
            {
                return m_babies[index];
            }
            Debug.LogError("Cann't find baby, id: " + babyID);
            return null;
        }

        /// <summary>
        /// True only for exactly two babies of different sex; zero, one, or two of the same sex
        /// give false.
        /// </summary>
        public bool isHaveTwoSexBaby()
        {
            if (m_babies.Count == 2 && m_babies[0].EnumSex != m_babies[1].EnumSex)
                return true;
            return false;
        }

        /// <summary>
        /// Sex_Type.Both returns true at once, even when there are no babies.
        /// </summary>
        public bool isHaveThisSexBaby(Sex_Type sex)
        {
            if (sex == Sex_Type.Both)
                return true;
            for (int i = 0; i < Babies.Count; i++)
            {
                if (Babies[i].EnumSex == sex)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// On success the new baby is stored through SetBaby; the callback gets the code and baby
        /// whatever the code.
        /// </summary>
        public void BreadBaby(Action<uint, BabyInfo> onRet)
        {
            UIMessageMgr.ShowMsgWait(true);
            ClientHandle.SendMsg_BabyBreed(r =>
            {
                UIMessageMgr.ShowMsgWait(false);
                if (r.m_nMsgCode == 0)
                {
                    SetBaby(r.m_baby);
                }
                if (onRet != null)
                {
                    onRet(r.m_nMsgCode, r.m_baby);
                }
            });
        }

        /// <summary>
        /// On success copies the new breed time from the reply onto the stored baby.
        /// </summary>
        public void BreadSpeed(uint babyId, Action<uint> onRet)
        {
            UIMessageMgr.ShowMsgWait(true);
            ClientHandle.SendMsg_BabyBreedSpeed(babyId, r =>
            {
                UIMessageMgr.ShowMsgWait(false);
                if (r.m_nMsgCode == 0)
                {
                    GetBabyByID(r.m_nBabyID).m_nTime = r.m_nTime;
                }
                if (onRet != null)
                {
                    onRet(r.m_nMsgCode);
                }
            });
        }

        /// <summary>
        /// On success the male rate from the reply is written into the baby's m_nSex field.
        /// </summary>
        public void BabySex(uint babyId, uint itemId, byte num, Action<uint> onRet)
        {
            UIMessageMgr.ShowMsgWait(true);
            ClientHandle.SendMsg_BabyBreedSex(babyId, itemId, num, r =>
            {
                UIMessageMgr.ShowMsgWait(false);
                if (r.m_nMsgCode == 0)
                {
                    GetBabyByID(r.m_nBabyID).m_nSex = r.m_nMaleRate;
                }
                if (onRet != null)
                {
                    onRet(r.m_nMsgCode);
                }
            });
        }

        /// <summary>
        /// On success the born baby replaces the stored entry through SetBaby, refreshing its
        /// derived data.
        /// </summary>
        public void Born(uint babyId, Action<uint, BabyInfo> onRet)
        {
            UIMessageMgr.ShowMsgWait(true);
            ClientHandle.SendMsg_BabyBorn(babyId, r =>
            {
                UIMessageMgr.ShowMsgWait(false);
                if (r.m_nMsgCode == 0)
                {
                    SetBaby(r.m_baby);
                }
                if (onRet != null)
                {
                    onRet(r.m_nMsgCode, r.m_baby);
                }
            });
        }

        /// <summary>
        /// On success copies the forget time from the reply onto the stored baby.
        /// </summary>
        public void Forget(uint babyID, bool forget, Action<uint> onRet)
        {
            UIMessageMgr.ShowMsgWait(true);
            ClientHandle.SendMsg_BabyForget(babyID, forget, r =>
            {
                UIMessageMgr.ShowMsgWait(false);
                if (r.m_nMsgCode == 0)
                {
                    GetBabyByID(r.m_nBabyID).m_nForgetTime = r.m_nForgetTime;
                }
                if (onRet != null)
                {
                    onRet(r.m_nMsgCode);
                }
            });
        }

        /// <summary>
        /// Stores the name from the reply, not the newName argument.
        /// </summary>
        public void ChangeName(uint babyID, string newName, Action<uint> onRet)
        {
            UIMessageMgr.ShowMsgWait(true);
            ClientHandle.SendMsg_BabyChangeName(babyID, newName, r =>
            {
                UIMessageMgr.ShowMsgWait(false);
                if (r.m_nMsgCode == 0)
                {
                    GetBabyByID(r.m_nBabyID).m_strName = r.m_strName;
                }
                if (onRet != null)
                {
                    onRet(r.m_nMsgCode);
                }
            });
        }

        /// <summary>
        /// Carry or put down a baby; there is no caller callback, so results reach the UI only
        /// through Baby_OnCarryRes or the error tip.
        /// </summary>
        public void Carry(uint babyID, bool carry)
        {
            UIMessageMgr.ShowMsgWait(true);
            ClientHandle.SendMsg_BabyCarry(babyID, carry, r =>
            {
                UIMessageMgr.ShowMsgWait(false);
                if (r.m_nMsgCode == 0)
                {
                    uint roleId = ClientPlayer.Singleton.RoleInfo.RoleID;
                    for (int i = 0; i < m_babies.Count; i++)
                    {
                        BabyInfo baby = m_babies[i];
                        if (baby.m_nID == r.m_nBabyID)
                        {
                            // The target baby gets this role as carrier, or 0 when putting it
                            // down.
                            baby.m_nCarrierID = r.m_bCarry ? roleId : 0;
                        }
                        else if (r.m_bCarry && baby.m_nCarrierID == roleId)
                        {
                            baby.m_nCarrierID = 0;
                        }

                    }
                    Messenger.Broadcast(MessengerEventDef.Baby_OnCarryRes);
                }
                else
                {
                    UIMessageMgr.ShowMessageTips(Localization.Get(r.m_nMsgCode.ToString()));
                }
            });
        }

        /// <summary>
        /// Feeds an item to a baby and reports through onRet whether the feed moved it from the
        /// Baby to the Child stage.
        /// </summary>
        public void Feed(uint babyID, uint itemID, int count, Action<uint, bool> onRet)
        {
            UIMessageMgr.ShowMsgWait(true);

            BabyInfo baby = GetBabyByID(babyID);
            // A missing baby ends here with a message and no request; the wait indicator has to be
            // hidden again because it was shown above.
            if(baby == null)
            {
                UIMessageMgr.ShowMsgWait(false);
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("该宝宝不存在"));
                return;
            }
            // Captured before sending because the reply overwrites m_nStage, and the old value is
            // needed to detect the stage change.
            byte oldStage = baby.m_nStage;
            // count is narrowed to a byte for the message, so values above 255 wrap.
            ClientHandle.SendMsg_BabyFeed(babyID, itemID, (byte) count, r =>
            {
                UIMessageMgr.ShowMsgWait(false);
                bool babyGrowToChild = false;
                if (r.m_nMsgCode == 0)
                {
                    BabyInfo newBaby = GetBabyByID(r.m_nBabyID);
                    newBaby.m_nValue = r.m_nTotalValue;
                    newBaby.m_nStage = r.m_nStage;
                    // Example: oldStage Baby and reply stage Child give true, which broadcasts
                    // Baby_OnGrowToChild and passes true to onRet.
                    if (oldStage == (byte) BabyInfo.Stage.Baby && r.m_nStage == (byte) BabyInfo.Stage.Child)
                    {
                        babyGrowToChild = true;
                    }
                    if (babyGrowToChild)
                    {
                        Messenger<uint>.Broadcast(MessengerEventDef.Baby_OnGrowToChild, r.m_nBabyID);
                    }
                }
                if (onRet != null)
                {
                    onRet(r.m_nMsgCode, babyGrowToChild);
                }
            });
        }

        /// <summary>
        /// Reports a finished mini game; gameID is narrowed to a byte. On success the stored game
        /// time makes GameFinished true for the rest of the day, and the reward list goes to onRet.
        /// </summary>
        public void OnGameFinished(int gameID, Action<uint, List<RewardItemElem>> onRet)
        {
            UIMessageMgr.ShowMsgWait(true);
            ClientHandle.SendMsg_BabyGame((byte) gameID, r =>
            {
                UIMessageMgr.ShowMsgWait(false);
                if (r.m_nMsgCode == 0)
                {
                    m_lastGameTime = r.m_nGameTime;
                    m_gameID = r.m_nGameID;
                }
                if (onRet != null)
                {
                    onRet(r.m_nMsgCode, r.m_listReward);
                }
            });
        }

        /// <summary>
        /// Sends this player's answer to a partner's forget request. On success the forget time is
        /// reset and the delete-update event broadcast; the list entry is removed only by the
        /// BabyDeleteRes handler.
        /// </summary>
        public void babyForgetConfirm(uint babyID, bool isForget)
        {
            UIMessageMgr.ShowMsgWait(true);
              ClientHandle.SendMsg_BabyForgetConfirm(babyID, isForget, r =>
              {
                  UIMessageMgr.ShowMsgWait(false);
                  if (r.m_nMsgCode == 0)
                  {
                      this.GetBabyByID(r.m_nBabyID).m_nForgetTime = 0;

                      Messenger<uint>.Broadcast(MessengerEventDef.Baby_UpdateWhenDeleteBaby, r.m_nBabyID);
                  }
                  else
                  {
                      UIMessageMgr.ShowMessageTips(Localization.Get(r.m_nMsgCode.ToString()));
                  }
              });
        }

        /// <summary>
        /// Returns the first baby whose carrier id equals this role's id, or null when none is
        /// carried; Carry keeps at most one such baby.
        /// </summary>
        public BabyInfo GetCarriedBaby()
        {
            uint roleId = ClientPlayer.Singleton.RoleInfo.RoleID;
            for (int i = 0; i < m_babies.Count; i++)
            {
                BabyInfo baby = m_babies[i];
                if (baby.m_nCarrierID == roleId)
                {
                    return baby;
                }
            }
            return null;
        }

        #endregion

        #region item

        /// <summary>
        /// Clears the bag and requests it; pages arrive in the GetBabyBagRes handler, which hides
        /// the wait indicator and broadcasts Baby_GetBabyBagRes after the last page.
        /// </summary>
        public void GetBabyBagInfo()
        {
            UIMessageMgr.ShowMsgWait(true);
            m_items.Clear();
            ClientHandle.SendMsg_GetBabyBag();
        }

        /// <summary>
        /// count is narrowed to ushort; onRet is called only on success and always with true, and a
        /// failure shows a tip looked up by the code.
        /// </summary>
        public void BabySynthesize(uint formulaId, uint count, Action<bool> onRet)
        {
            UIMessageMgr.ShowMsgWait(true);
            ClientHandle.SendMsg_BabySynthesize(formulaId, (ushort) count, (r) =>
            {
                UIMessageMgr.ShowMsgWait(false);
                if (r.code == 0)
                {
                    if (onRet != null) onRet(true);
                }
                else
                {
                    UIMessageMgr.ShowMessageTipsById(r.code.ToString());
                }
            });
        }

        /// <summary>
        /// dict maps item single ids to byte counts; onRet is called only on success, and a failure
        /// shows the localized code.
        /// </summary>
        public void BabyDecompose(Dictionary<long, byte> dict, string curCode, Action<bool> onRet)
        {
            UIMessageMgr.ShowMsgWait(true);

            ClientHandle.SendMsg_BabyDecompose(dict, curCode, (r) =>
            {
                UIMessageMgr.ShowMsgWait(false);
                if (r.code == 0)
                {
                    if (onRet != null) onRet(true);
                }
                else
                {
                    UIMessageMgr.ShowMessageTips(Localization.Get(r.code.ToString()));
                }
            });
        }

        /// <summary>
        /// Picks up to 99 bag entries that can be resolved, marking each picked one IsSelect.
        /// Candidates are resolvable, not equipped, owned by this player, and have a total count
        /// above 1 for their ItemID; for unmatured items the first copy of each ItemID is held
        /// back.
        /// </summary>
        public Dictionary<long, ClientItemData> GetCanResolveItemList()
        {
            int num = 0;
            Dictionary<long, ClientItemData> dict = new Dictionary<long, ClientItemData>();
            List<uint> hasResolve = new List<uint>();
            foreach (var item in BabyItems)
            {
                // Sums m_nCount over every stack of this ItemID, including stacks owned by the
                // partner.
                uint singleCount =
                ClientBaby.Singleton.GetItemAllCount(item.ItemData.ItemID);
                if (item.ItemData.CanResolve && !item.ItemData.IsEquiped && singleCount > 1 &&
                    item.m_nOwnerID == ClientPlayer.Singleton.RoleInfo.RoleID)
                {
                    // Example: three unmatured copies of item 7: the first is recorded here and
                    // skipped, and the next two are picked by the branch below. Items with a
                    // MatureTimestamp are always picked.
                    if (item.ItemData.MatureTimestamp == 0 && !hasResolve.Contains(item.ItemData.ItemID))
                    {
                        hasResolve.Add(item.ItemData.ItemID);
                    }
                    else
                    {
                        if (item.ItemData.MatureTimestamp > 0)
                        {
                            item.ItemData.IsSelect = true;
                            dict.Add(item.ItemData.SingleID, item.ItemData);
                            num++;
                        }
                        else if (item.ItemData.MatureTimestamp == 0 && hasResolve.Contains(item.ItemData.ItemID))
                        {
                            item.ItemData.IsSelect = true;
                            dict.Add(item.ItemData.SingleID, item.ItemData);
                            num++;
                        }
                        // The cap is checked after each pick, so the result never holds more than
                        // 99 entries.
                        if (num >= 99)
                        {
                            break;
                        }

                    }
                }
            }
            return dict;
        }

        #endregion

        #region 宝宝打工

        /// <summary>
        /// On success writes the new value, narrowed to ushort, and the finish time of the ability
        /// keyed by studyType onto the stored baby.
        /// </summary>
        public void BabyGoStudy(uint babyId, byte studyType, Action<uint> onRet)
        {
            UIMessageMgr.ShowMsgWait(true);
            ClientHandle.SendMsg_BabyGoStudy(babyId, studyType, r =>
            {
                UIMessageMgr.ShowMsgWait(false);
                if (r.m_nMsgCode == 0)
                {
                    BabyInfo baby = GetBabyByID(babyId);
                    baby.m_nValue = (ushort) r.m_nValue;
                    baby.m_mapAbility[studyType].m_nFinishTime = r.m_nFinishTime;
                }
                if (onRet != null)
                {
                    onRet(r.m_nMsgCode);
                }
            });
        }

        /// <summary>
        /// On success copies finish time, experience and level into the existing ability object,
        /// then recomputes the derived language, action and cloth data as SetBaby does.
        /// </summary>
        public void BabyStudySpeed(uint babyID, uint itemId, byte speedType, Action<uint> onRet)
        {
            UIMessageMgr.ShowMsgWait(true);
            ClientHandle.SendMsg_BabyStudySpeed(babyID, itemId, speedType, r =>
            {
                UIMessageMgr.ShowMsgWait(false);
                if (r.m_nMsgCode == 0)
                {
                    BabyInfo baby = GetBabyByID(babyID);
                    BabyAbility ability = baby.m_mapAbility[speedType];
                    ability.m_nFinishTime = r.m_ability.m_nFinishTime;
                    ability.m_nExp = r.m_ability.m_nExp;
                    ability.m_nLevel = r.m_ability.m_nLevel;
                    baby.RefreshLanguage();
                    baby.RefreshLockedAction();
                    baby.RefreshUnlockCloth();
                }
                if (onRet != null)
                {
                    onRet(r.m_nMsgCode);
                }
            });
        }

        /// <summary>
        /// Passes the rank reply straight to onRet without storing anything.
        /// </summary>
        public void GetBabyRank(EBabyAbilityType type, byte page, byte count,
            Action<GameMsg_S2C_GetBabyRankRes> onRet)
        {
            UIMessageMgr.ShowMsgWait(true);
            ClientHandle.SendMsg_GetBabyRank(type, page, count, r =>
            {
                UIMessageMgr.ShowMsgWait(false);
                if (onRet != null)
                {
                    onRet(r);
                }
            });
        }

        #endregion

        #region 宝宝旅行

        /// <summary>
        /// Start hours of the visiting-friend windows, parsed in OnLogin; Update compares the
        /// current server hour against each.
        /// </summary>
        private List<uint> m_haveFriendTime = new List<uint>();

        /// <summary>
        /// Set by Update; Baby_ShowFriend and Baby_HideFriend are broadcast only when it changes.
        /// </summary>
        public bool isHaveFriend;

        /// <summary>
        /// Length in hours of each friend window, read from config in OnLogin.
        /// </summary>
        private uint duration;

        /// <summary>
        /// Written by GetBabiesRes and by a successful SharePhoto; isFirstShareToday reads it.
        /// </summary>
        private uint m_shareTime; //分享记录

        /// <summary>
        /// Remembers the baby this client sent travelling, so the travel reply handler can tell its
        /// own start from the partner's.
        /// </summary>
        private uint m_travelBabyIdByMine;

        /// <summary>
        /// Counts Update calls; starting at 200 makes the first check pass the frame &gt; 5 test at
        /// once.
        /// </summary>
        uint frame = 200;
        /// <summary>
        /// Set true only when a Child-stage baby is seen; while false, Update returns before any
        /// window check.
        /// </summary>
        private bool m_isHaveChild; //是否拥有宝宝
        public bool isHasNewPhoto; //是否拥有新照片
        public bool isHasNewHandbook; //是否拥有新图鉴

        /// <summary>
        /// True when the last share time does not fall on the current day.
        /// </summary>
        public bool isFirstShareToday
        {
            get { return !GameHelper.IsToday(CommonFunc.ConvertIntDateTime(m_shareTime)); }
        }

        /// <summary>
        /// 开始旅行
        /// </summary>
        /// <param name="babyId"></param>
        /// <param name="itemList"></param>
        public void StartTravel(uint babyId, List<uint> itemList)
        {
            UIMessageMgr.ShowMsgWait(true);
            m_travelBabyIdByMine = babyId;
            ClientHandle.SendMsg_StartTravel(babyId, itemList);
        }

        /// <summary>
        /// 获得相册列表
        /// </summary>
        /// <param name="page"></param>
        /// <param name="count"></param>
        /// <param name="onRet"></param>
        public void GetAlbum(uint page, byte count, Action<GameMsg_S2C_BabyTravelPhotoRes> onRet)
        {
            UIMessageMgr.ShowMsgWait(true);
            ClientHandle.SendMsg_GetAlbum((byte) page, count, onRet);
        }

        /// <summary>
        /// 删除照片
        /// </summary>
        /// <param name="photoId"></param>
        /// <param name="onRet"></param>
        public void DeletePhoto(uint photoId, Action<GameMsg_S2C_DeleteBabyTravelPhotoRes> onRet)
        {
            UIMessageMgr.ShowMsgWait(true);
            ClientHandle.SendMsg_DeletePhoto(photoId, onRet);
        }

        /// <summary>
        /// 分享照片
        /// </summary>
        /// <param name="onRet"></param>
        public void SharePhoto(Action<List<RewardItemElem>> onRet)
        {
            UIMessageMgr.ShowMsgWait(true);
            ClientHandle.SendMsg_SharePhoto((res) =>
            {
                UIMessageMgr.ShowMsgWait(false);
                if (res.code == 0)
                {
                    m_shareTime = res.shareTime;
                    if (onRet != null)
                    {
                        onRet(res.rewardList);
                    }
                }
                else
                {
                    UIMessageMgr.ShowMessageTips(res.code.ToString());
                }
            });
        }

        /// <summary>
        /// 获得图鉴列表
        /// </summary>
        /// <param name="onRet"></param>
        public void GetHandbooks(Action<GameMsg_S2C_GetBabyHandbookRes> onRet)
        {
            UIMessageMgr.ShowMsgWait(true);
            ClientHandle.SendMsg_GetBabyHandbook(onRet);
        }

        /// <summary>
        /// 获得图鉴奖励
        /// </summary>
        /// <param name="handbookId"></param>
        /// <param name="onRet"></param>
        public void GetHandbookReward(uint handbookId, Action<GameMsg_S2C_BabyHandbookRewardRes> onRet)
        {
            UIMessageMgr.ShowMsgWait(true);
            ClientHandle.SendMsg_GetBabyHandbookReward(handbookId, res =>
            {
                m_handbookDic[handbookId] = EHandlbookState.EHandbookState_Rewarded;
                isHasNewHandbook = false;
                // Example: {1: Rewarded, 2: Finished} leaves isHasNewHandbook true; if no entry is
                // Finished it stays false.
                foreach (var handbook in m_handbookDic)
                {
                    if (!isHasNewHandbook)
                    {
                        if (m_handbookDic[handbook.Key] == EHandlbookState.EHandbookState_Finished)
                        {
                            isHasNewHandbook = true;
                            break;
                        }
                    }
                }
                if (onRet != null)
                {
                    onRet(res);
                }
            });
        }

        /// <summary>
        /// 赠送原住民
        /// </summary>
        /// <param name="handbookId"></param>
        /// <param name="onRet"></param>
        public void PresentNative(uint handbookId, Action<GameMsg_S2C_SendBabyTravelItemRes> onRet)
        {
            UIMessageMgr.ShowMsgWait(true);
            ClientHandle.SendMsg_PresentNative(handbookId, onRet);
        }

        #endregion

        #region base op

        /// <summary>
        /// Total stack count of an item id across all bag entries, whoever owns them; 0 when there
        /// are none.
        /// </summary>
        public uint GetItemAllCount(uint itemID)
        {
            uint count = 0;
            for (int i = 0; i < BabyItems.Count; i++)
            {
                DBBabyItem item = BabyItems[i];
                if (item.m_nType == itemID)
                {
                    count += item.m_nCount;
                }
            }
            return count;
        }

        /// <summary>
        /// Counts entries owned by this role, adding 1 per entry rather than m_nCount: two stacks
        /// of 5 give 2 here and 10 from GetItemAllCount.
        /// </summary>
        public uint GetOwnItemAllCount(uint itemID)
        {
            uint count = 0;
            for (int i = 0; i < BabyItems.Count; i++)
            {
                DBBabyItem item = BabyItems[i];
                if (item.m_nType == itemID && item.m_nOwnerID == ClientPlayer.Singleton.RoleInfo.RoleID)
                {
                    count += 1;
                }
            }
            return count;
        }

        /// <summary>
        /// First bag entry whose m_nID equals singleID, returning its item data, or null.
        /// </summary>
        public ClientItemData GetItemDataBySingleID(long singleID)
        {
            for (int i = 0; i < m_items.Count; i++)
            {
                DBBabyItem item = m_items[i];
                if (item.m_nID == singleID)
                {
                    return item.ItemData;
                }
            }
            return null;
        }

        /// <summary>
        /// Finds the bag entry whose ItemData equals the given item; returns this role's name when
        /// it owns the entry, otherwise the couple's name, and null when nothing matches.
        /// </summary>
        public string GetItemOwnerName(ClientItemData item)
        {
            if (item == null)
            {
                return null;
            }
            for (int i = 0; i < m_items.Count; i++)
            {
                DBBabyItem dbItem = m_items[i];
                if (dbItem.ItemData == item)
                {
                    if (dbItem.m_nOwnerID == ClientPlayer.Singleton.RoleInfo.RoleID)
                    {
                        return ClientPlayer.Singleton.RoleInfo.RoleName;
                    }
                    else
                    {
                        return ClientCouple.Singleton.CoupleName;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Filters by substring of the config name, despite the method name; entries with no config
        /// are skipped, and an empty itemName matches every entry that has a config.
        /// </summary>
        public List<DBBabyItem> GetItemByItemID(List<DBBabyItem> listItem, string itemName)
        {
            return listItem.FindAll(s => s.ItemData.ConfigData != null && s.ItemData.ConfigData.f_Name.Contains(itemName));
        }

        /// <summary>
        /// Reuses the caller's list: creates it when null, otherwise clears it, then adds bag
        /// entries that match the sex and the cloth filter, in bag order.
        /// </summary>
        public void OnlyGetCloth(NewBagFilter_Cloth type, Sex_Type sex, ref List<DBBabyItem> result)
        {
            if (result == null)
            {
                result = new List<DBBabyItem>();
            }
            else
            {
                result.Clear();
            }
            for (int i = 0; i < m_items.Count; i++)
            {
                DBBabyItem item = m_items[i];
                if (item.ItemData.ComparedToSex(sex) && IsTheRightCloth(item.ItemData, type))
                {
                    result.Add(item);
                }
            }
        }

        /// <summary>
        /// Shoes and Socks return new filtered lists; any other value returns the input list
        /// itself, not a copy.
        /// </summary>
        public List<DBBabyItem> GetFilteredBagOfClothShoes(List<DBBabyItem> listShoes, NewBagFilter_Cloth_Shoes type)
        {
            switch (type)
            {
                case NewBagFilter_Cloth_Shoes.Shoes:
                    return
                    listShoes.FindAll(s => s.ItemData.IsCloth3rdType_ByType(ItemCloth_3rdType.Shoes));
                case NewBagFilter_Cloth_Shoes.Socks:
                    return
                    listShoes.FindAll(s => s.ItemData.IsCloth3rdType_ByType(ItemCloth_3rdType.Socks));
            }
            return listShoes;
        }

        /// <summary>
        /// Collects valid equipment of the Vehicle type with no sex filter; it also skips null
        /// entries and null item data, which the other collectors do not check.
        /// </summary>
        public void OnlyGetVehicle(ref List<DBBabyItem> result)
        {
            if (result == null)
            {
                result = new List<DBBabyItem>();
            }
            else
            {
                result.Clear();
            }
            for (int i = 0; i < m_items.Count; i++)
            {
                DBBabyItem item = m_items[i];
                if (item != null && item.ItemData != null && item.ItemData.IsValid() && item.ItemData.IsEquip() && item.ItemData.IsCloth3rdType_ByType(ItemCloth_3rdType.Vehicle))
                {
                    result.Add(item);
                }
            }
        }

        /// <summary>
        /// Same reuse pattern as OnlyGetCloth, using the jewelry filter.
        /// </summary>
        public void OnlyGetJewelry(NewBagFilter_Jewelry type, Sex_Type sex, ref List<DBBabyItem> result)
        {
            if (result == null)
            {
                result = new List<DBBabyItem>();
            }
            else
            {
                result.Clear();
            }
            for (int i = 0; i < m_items.Count; i++)
            {
                DBBabyItem item = m_items[i];
                if (item.ItemData.ComparedToSex(sex) && IsTheRightJewelry(item.ItemData, type))
                {
                    result.Add(item);
                }
            }
        }

        /// <summary>
        /// Head narrows to Top items and Finish to Finish items; other values return the input list
        /// itself.
        /// </summary>
        public List<DBBabyItem> GetFilteredBagOfJewelry(List<DBBabyItem> listJewelry, NewBagFilter_Jewelry_Head type)
        {
            switch (type)
            {
                case NewBagFilter_Jewelry_Head.Head:
                    return
                    listJewelry.FindAll(s => s.ItemData.IsCloth3rdType_ByType(ItemCloth_3rdType.Top));
                case NewBagFilter_Jewelry_Head.Finish:
                    return
                    listJewelry.FindAll(s => s.ItemData.IsCloth3rdType_ByType(ItemCloth_3rdType.Finish));
            }
            return listJewelry;
        }

        /// <summary>
        /// Hand keeps only hand items, with rings and bangles on their own sub-tabs; other values
        /// return the input list itself.
        /// </summary>
        public List<DBBabyItem> GetFilteredBagOfJewelry(List<DBBabyItem> listJewelry, NewBagFilter_Jewelry_Hand type)
        {
            switch (type)
            {
                case NewBagFilter_Jewelry_Hand.Hand:
                    return
                    listJewelry.FindAll(s => s.ItemData.IsCloth3rdType_ByType(ItemCloth_3rdType.LeftHand) ||
                        s.ItemData.IsCloth3rdType_ByType(ItemCloth_3rdType.RightHand) ||
                        s.ItemData.IsCloth3rdType_ByType(ItemCloth_3rdType.Sp_LeftHand) ||
                        s.ItemData.IsCloth3rdType_ByType(ItemCloth_3rdType.Sp_RightHand));
                case NewBagFilter_Jewelry_Hand.Ring:
                    return
                    listJewelry.FindAll(s => s.ItemData.IsCloth3rdType_ByType(ItemCloth_3rdType.Ring));
                case NewBagFilter_Jewelry_Hand.Bangle:
                    return
                    listJewelry.FindAll(s => s.ItemData.IsCloth3rdType_ByType(ItemCloth_3rdType.LeftBangle) ||
                        s.ItemData.IsCloth3rdType_ByType(ItemCloth_3rdType.RightBangle));
            }
            return listJewelry;
        }

        /// <summary>
        /// Shoulder takes both left and right shoulders; other values return the input list itself.
        /// </summary>
        public List<DBBabyItem> GetFilteredBagOfJewelry(List<DBBabyItem> listJewelry, NewBagFilter_Jewelry_Body type)
        {
            switch (type)
            {
                case NewBagFilter_Jewelry_Body.Skin:
                    return
                    listJewelry.FindAll(s => s.ItemData.IsCloth3rdType_ByType(ItemCloth_3rdType.Skin));
                case NewBagFilter_Jewelry_Body.Shoulder:
                    return
                    listJewelry.FindAll(s => s.ItemData.IsCloth3rdType_ByType(ItemCloth_3rdType.LeftShoulder) ||
                        s.ItemData.IsCloth3rdType_ByType(ItemCloth_3rdType.RightShoulder));
                case NewBagFilter_Jewelry_Body.Necklace:
                    return
                    listJewelry.FindAll(s => s.ItemData.IsCloth3rdType_ByType(ItemCloth_3rdType.Necklace));
                case NewBagFilter_Jewelry_Body.Tail:
                    return
                    listJewelry.FindAll(s => s.ItemData.IsCloth3rdType_ByType(ItemCloth_3rdType.Tail));
                case NewBagFilter_Jewelry_Body.Leglet:
                    return
                    listJewelry.FindAll(s => s.ItemData.IsCloth3rdType_ByType(ItemCloth_3rdType.Leglet));
            }
            return listJewelry;
        }

        /// <summary>
        /// Max stands for no filter: an unknown type, or Track or a motion type while its feature
        /// flag is off, returns the input list unchanged. For example Track with IsTrackOpen false
        /// returns the whole list.
        /// </summary>
        public List<DBBabyItem> GetFilteredBagOfJewelry(List<DBBabyItem> listJewelry, NewBagFilter_Jewelry_Special type)
        {
            ItemCloth_3rdType itemClothType = ItemCloth_3rdType.Max;
            switch (type)
            {
                case NewBagFilter_Jewelry_Special.Badge:
                    itemClothType = ItemCloth_3rdType.Badge;
                    break;
                case NewBagFilter_Jewelry_Special.Track:
                    if (GameDefine.IsTrackOpen)
                    {
                        itemClothType = ItemCloth_3rdType.Track;
                    }
                    break;
                case NewBagFilter_Jewelry_Special.Walk:
                    if (GameDefine.IsMotionOpen)
                    {
                        itemClothType = ItemCloth_3rdType.Motion_Walk;
                    }
                    break;
                case NewBagFilter_Jewelry_Special.Run:
                    if (GameDefine.IsMotionOpen)
                    {
                        itemClothType = ItemCloth_3rdType.Motion_Run;
                    }
                    break;
                case NewBagFilter_Jewelry_Special.Fly:
                    if (GameDefine.IsMotionOpen)
                    {
                        itemClothType = ItemCloth_3rdType.Motion_Fly;
                    }
                    break;
            }
            if (itemClothType == ItemCloth_3rdType.Max)
            {
                return listJewelry;
            }
            return
            listJewelry.FindAll(s => s.ItemData.IsCloth3rdType_ByType(itemClothType));
        }

        /// <summary>
        /// Unlike the other collectors this reads ClientItem's baby bag filter rather than m_items,
        /// and wraps each item in a new DBBabyItem whose m_nID is the item's SingleID; sex is not
        /// used.
        /// </summary>
        public void OnlyGetSubItem(NewBagFilter_Props type, Sex_Type sex, ref List<DBBabyItem> result)
        {
            if (result == null)
            {
                result = new List<DBBabyItem>();
            }
            else
            {
                result.Clear();
            }
            List<ClientItemData> curList = ClientItem.Singleton.GetFilteredBabyBagOfItem(type);
            foreach (var clientItemData in curList)
            {
                DBBabyItem item = new DBBabyItem(clientItemData);
                item.m_nID = clientItemData.SingleID;
                result.Add(item);
            }
        }

        /// <summary>
        /// Same reuse pattern as OnlyGetCloth, using the special-item filter.
        /// </summary>
        public void OnlyGetSpecial(ItemBagFilter_Special type, Sex_Type sex, ref List<DBBabyItem> result)
        {
            if (result == null)
            {
                result = new List<DBBabyItem>();
            }
            else
            {
                result.Clear();
            }
            for (int i = 0; i < m_items.Count; i++)
            {
                DBBabyItem item = m_items[i];
                if (item.ItemData.ComparedToSex(sex) && IsTheRightSpecial(item.ItemData, type))
                {
                    result.Add(item);
                }
            }
        }

        /// <summary>
        /// Returns the first bag entry whose m_nID equals singleID, or null.
        /// </summary>
        public DBBabyItem GetItemBySingleID(long singleID)
        {
            for (int i = 0; i < m_items.Count; i++)
            {
                DBBabyItem item = m_items[i];
                if (item.m_nID == singleID)
                {
                    return item;
                }
            }
            return null;
        }

        #endregion

        /// <summary>
        /// Sends the request only; the UpdateBabyClothRes handler stores the result and the
        /// equipped flags.
        /// </summary>
        public void UpdateBabyCloth(uint babyID, List<long> listClothes)
        {
            ClientHandle.SendMsg_UpdateBabyCloth(babyID, listClothes);
        }

        /// <summary>
        /// Broadcasts Baby_OnExecuteActionRes only on success; onRet gets the result enum in every
        /// case.
        /// </summary>
        public void ExecuteBabyAction(uint babyID, uint actionID, Action<EExecuteActionRes> onRet)
        {
            UIMessageMgr.ShowMsgWait(true);
            ClientHandle.SendMsg_BabyExecuteAction(babyID, actionID, r =>
            {
                UIMessageMgr.ShowMsgWait(false);
                if (r.m_nRes == EExecuteActionRes.EExecuteActionRes_Success)
                {
                    Messenger<uint, uint>.Broadcast(MessengerEventDef.Baby_OnExecuteActionRes, r.m_nBabyID, r.m_nActionID);
                }
                if (onRet != null)
                {
                    onRet(r.m_nRes);
                }
            });
        }

        #region report

        /// <summary>
        /// Subscribes OnLogin and registers every server reply and push handler this class applies;
        /// RemoveMessage removes only the OnLogin listener.
        /// </summary>
        void IClentDataProcesser.RegisterMessage()
        {
            Messenger.AddListener("OnCreateRoleSuc", OnLogin);
            // A pushed full baby list goes through the same rebuild as GetBabies, with no
            // callback.
            ClientHandle.RegMsg_GetBabiesInfo(r =>
            {
                GetBabiesRes(r, null);
            });
            // Stores each value under this role's id in the baby's intimacy map; ids not in the
            // list are skipped after GetBabyByID logs its error.
            ClientHandle.RegMsg_BabyIntimacyRes(r =>
            {
                if (m_babies != null)
                {
                    uint roleId = ClientPlayer.Singleton.RoleInfo.RoleID;
                    foreach (var kvp in r.m_mapIntimacy)
                    {
                        BabyInfo baby = GetBabyByID(kvp.Key);
                        if (baby != null)
                        {
                            baby.m_mapIntimacy[roleId] = kvp.Value;
                        }
                    }
                }
            });
            ClientHandle.RegMsg_UpdateBabyRes(r =>
            {
                if (r.m_baby != null)
                {
                    BabyInfo babyInfo = GetBabyByID(r.m_baby.m_nID);
                    if (babyInfo != null)
                    {
                        r.m_baby.isTravel = babyInfo.isTravel;
                    }
                    SetBaby(r.m_baby);
                    // babyInfo is the stored entry from before SetBaby, so the stage comparison
                    // sees the previous stage. The isTravel copy keeps the local travel flag.
                    if (r.m_baby.CarriedBySelf && babyInfo != null && babyInfo.EnumStage != r.m_baby.EnumStage)
                    {
                        // The room is told the model id only when the carried baby's stage
                        // changed, so it can refresh the model.
                        Messenger<uint>.Broadcast(ClientRoom.str_UpdateRoomMyBabyInfo, r.m_baby.modelId);
                    }

                    Messenger.Broadcast(MessengerEventDef.Baby_OnBabyInfoChangedRes);
                }
            });
            ClientHandle.RegMsg_BabyDeleteRes(r =>
            {
                // Removes the entry and broadcasts only when the id is in the list; an unknown id
                // changes nothing.
                int index = m_babies.FindIndex(bi => bi.m_nID == r.m_nBabyID);
                if (index > -1)
                {
                    m_babies.RemoveAt(index);
                    Messenger<uint>.Broadcast(MessengerEventDef.Baby_UpdateWhenDeleteBaby, r.m_nBabyID);
                }
            });

            ClientHandle.RegMsg_GetBabyBagRes(r =>
            {
                // Hidden on every page, including error pages.
                UIMessageMgr.ShowMsgWait(false);
                if (r.m_nMsgCode != 0)
                {
                    // An error page stops here, leaving whatever earlier pages added and
                    // broadcasting no end event.
                    UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(r.m_nMsgCode.ToString()));
                    return;
                }

                m_items.AddRange(r.m_listItem);
                // m_bEnd marks the last page; only then do listeners learn the bag is complete.
                if (r.m_bEnd)
                {
                    Messenger.Broadcast(MessengerEventDef.Baby_GetBabyBagRes);
                }
            });
            ClientHandle.RegMsg_UpdateBabyBag(r =>
            {
                // Deletes run before upserts, so an id in both sets ends up present with the
                // updated data.
                for (int i = 0; i < r.m_setDelete.Count; i++)
                {
                    long itemId = r.m_setDelete[i];
                    int index = m_items.FindIndex(babyItem => babyItem.m_nID == itemId);
                    if (index > -1)
                    {
                        m_items.RemoveAt(index);
                    }
                }

                for (int i = 0; i < r.m_setUpdate.Count; i++)
                {
                    DBBabyItem itemData = r.m_setUpdate[i];
                    int index = m_items.FindIndex(babyItem => babyItem.m_nID == itemData.m_nID);
                    if (index > -1)
                    {
                        m_items[index] = itemData;
                    }
                    else
                    {
                        m_items.Add(itemData);
                    }
                }
                Messenger.Broadcast(MessengerEventDef.Baby_OnBagChangedRes);
            });
            // On success stores the baby's clothes, then sets every bag item's equipped flag from
            // whether its id is in this baby's cloth list; the event carries the code whatever it
            // is.
            ClientHandle.RegMsg_UpdateBabyClothRes(r =>
            {
                if (r.m_nMsgCode == 0)
                {
                    BabyInfo baby = GetBabyByID(r.m_nBabyID);
                    baby.m_listClothes = r.m_listClothes;
                    baby.m_listClothTypes = r.m_listClothTypes;
                    for (int i = 0; i < m_items.Count; i++)
                    {
                        var item = m_items[i];
                        item.ItemData.SetHaveEquiped(baby.m_listClothes.Contains(item.m_nID));
                    }
                }
                Messenger<uint>.Broadcast(MessengerEventDef.Baby_OnClothesChangedRes, r.m_nMsgCode);

            });
            // Travel result for this client's or the partner's request: on success marks the baby
            // travelling and stores its energy, and the tip depends on whether
            // m_travelBabyIdByMine matches.
            ClientHandle.RegMsg_BabyTravelRes(r =>
            {
                UIMessageMgr.ShowMsgWait(false);
                if (r.code == 0)
                {
                    BabyInfo newbaby = GetBabyByID(r.babyId);
                    if (newbaby != null)
                    {
                        newbaby.isTravel = true;
                        newbaby.m_nValue = r.energy;
                    }
                    if (m_travelBabyIdByMine == r.babyId)
                    {
                        UIMessageMgr.ShowMessageTips(Localization.Get("您的宝宝开始旅行啦~"));
                    }
                    else
                    {
                        UIMessageMgr.ShowMessageTips(Localization.Get("您的爱人，已经让该宝宝去旅行了"));
                    }
                    Messenger.Broadcast(MessengerEventDef.Baby_OnTravelSucRes);
                    Messenger.Broadcast(MessengerEventDef.Baby_OnTravelRes);
                }
                else
                {
                    UIMessageMgr.ShowMessageTips(Localization.Get(r.code.ToString()));
                }
            });
            // Only raises the flag; OnLogin sets it from the album, and this handler never clears
            // it.
            ClientHandle.RegMsg_UpdateAlbum(r =>
            {
                isHasNewPhoto = true;
            });
            // Any entry arriving as Finished sets isHasNewHandbook; this handler never clears it.
            ClientHandle.RegMsg_UpdateBabyHandbook(r => //收到新的图鉴
            {
                foreach (var handbook in r.newHandBookDic)
                {
                    m_handbookDic[handbook.Key] = (EHandlbookState) handbook.Value;
                    if (m_handbookDic[handbook.Key] == EHandlbookState.EHandbookState_Finished)
                    {
                        isHasNewHandbook = true;
                    }
                }
            });

            // Shows the partner's forget request as a confirm box: OK sends confirm true, Cancel
            // sends false. During a dance or the novice guide no box appears and no answer is
            // sent.
            ClientHandle.RegMsg_NotifyBabyForget(r =>
            {
                if (DanceModule.DanceLogic != null)
                {
                    return;
                }
                if (NoviceGuide.IsRunning)
                {
                    return;
                }
                UIMessageMgr.ShowMessageBoxOKCancel(string.Format(Localization.Get("您的伴侣{0}发起宝宝遗忘申请，如果选择确定，宝宝会立即遗忘，并且不能恢复。确认遗忘嘛？"),
                r.m_strName), () =>
                {
                    ClientBaby.Singleton.babyForgetConfirm(r.m_nBabyID, true);
                }, () =>
                {
                    ClientBaby.Singleton.babyForgetConfirm(r.m_nBabyID, false);
                });
            });
        }

        /// <summary>
        /// Runs only when both the baby and travel switches are open: it loads handbook states,
        /// checks the album for a new photo and reads the friend-window config.
        /// </summary>
        private void OnLogin()
        {
            if (ClientPlayer.Singleton.isSystemOpen(EFunctionSwitch.EFunctionSWitch_Baby) &&
                ClientPlayer.Singleton.isSystemOpen(EFunctionSwitch.EFunctionSWitch_BabyTravel))
            {
                //获取图鉴列表
                isHasNewHandbook = false;
                // The flag is reset before sending so that only entries in this reply can set it
                // again.
                GetHandbooks(res =>
                {
                    UIMessageMgr.ShowMsgWait(false);
                    foreach (var handbook in res.handBookDic)
                    {
                        m_handbookDic[handbook.Key] = (EHandlbookState) handbook.Value;
                        if (!isHasNewHandbook)
                        {
                            if (m_handbookDic[handbook.Key] == EHandlbookState.EHandbookState_Finished)
                            {
                                isHasNewHandbook = true;
                            }
                        }
                    }
                });

                isHasNewPhoto = false;
                // Fetches page 0 with 6 photos; a photo counts as new when the first photo's id
                // differs from the one stored in PlayerPrefs under "babyAblum_0".
                GetAlbum(0, 6, res =>
                {
                    UIMessageMgr.ShowMsgWait(false);
                    if (res.photoList.Count > 0 && PlayerPrefs.GetInt("babyAblum_0", 0) != res.photoList[0].photoId)
                    {
                        isHasNewPhoto = true;
                    }
                });

                // Cleared first so a repeated login does not append the hours twice.
                m_haveFriendTime.Clear();
                // Start hours come from the first config row split on '|', so "12|20" gives [12,
                // 20]; uint.Parse throws on any part that is not a number.
                string[] times = Config_t_baby_constant.Singleton.Array[0].f_Time_Visit.Split('|');
                foreach (var time in times)
                {
                    m_haveFriendTime.Add(uint.Parse(time));
                }
                duration = Config_t_baby_constant.Singleton.Array[0].f_Duration_Visit;
            }
        }
        #endregion

        void IClentDataProcesser.RemoveMessage()
        {
            Messenger.RemoveListener("OnCreateRoleSuc", OnLogin);
        }

        void IClentDataProcesser.ClearData()
        {
        }

        /// <summary>
        /// Scratch values for Update, kept as fields between calls.
        /// </summary>
        int m_nowHour;

        bool m_isInTime;

        /// <summary>
        /// Counts every call, but returns early unless a Child-stage baby exists; then, while the
        /// travel switch is open, checks every sixth call whether the server hour lies in any
        /// window and broadcasts only when that state changes.
        /// </summary>
        void IClentDataProcesser.Update()
        {
            frame++;
            if (m_isHaveChild == false)
                return;
            if (frame > 5 && ClientPlayer.Singleton.isSystemOpen(EFunctionSwitch.EFunctionSWitch_BabyTravel))
            {
                frame = 0;
                m_isInTime = false;
                m_nowHour = ClientPlayer.Singleton.CurDtServerTime.Hour;
                for (int i = 0; i < m_haveFriendTime.Count; ++i)
                {
                    // A window covers hours start to start + duration - 1: start 12 and duration 2
                    // cover 12 and 13. Because the hour never reaches 24, a window starting at 23
                    // covers only 23.
                    if (m_nowHour >= m_haveFriendTime[i] && m_nowHour < m_haveFriendTime[i] + duration)
                    {
                        m_isInTime = true;
                    }
                }
                if (m_isInTime)
                {
                    if (!isHaveFriend)
                    {
                        Messenger.Broadcast(MessengerEventDef.Baby_ShowFriend);
                    }
                    isHaveFriend = true;
                }
                else
                {
                    if (isHaveFriend)
                    {
                        Messenger.Broadcast(MessengerEventDef.Baby_HideFriend);
                    }
                    isHaveFriend = false;
                }
            }
        }
    }
}
