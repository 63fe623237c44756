/*
 * Routes requests to open game features to the right window, room or Lua script. Callers pick a
 * route by a numeric index (FunctionJump, FunWndSkip), by a quest completion type (QuestJump and
 * its wrappers), or by a meet quest kind. Each route then does one of three things: it shows a
 * window through UIManager.ShowUISync, it enters a room through AppInterface.RoomModule, or it
 * calls a function looked up in an XLua table. Many routes first check a feature gate in
 * FuncOpenManager or a server switch in ClientPlayer, and show a lock or unopened tip instead. If
 * the player is in a room, most room-changing routes ask for confirmation first. On OK they record
 * the target window with UI_WorldWnd.SetNeedOpenUI and then broadcast ClientRoom.QuitRoomFun. The
 * class is used through one lazily created shared instance.
 */
using ClientData;
using Common;
using Common.Messenger;
using Modules.UI;
using Room;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UIAnimation;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

/// <summary>
/// Holds no per-instance state. Every branch reads global client state (ClientRoom,
/// ClientDanceRegiment, ClientIdol, ClientCouple and others) when it is called, so the same call
/// can lead to different windows as that state changes.
/// </summary>
public class CommonFunJump
{
    /// <summary>
    /// Creates the instance on the first get and stores it in the private static field. Later gets
    /// return that stored instance. No lock is taken around the null check.
    /// </summary>
    public static CommonFunJump Singleton
    {
        get
        {
            if (singleton == null)
            {
                singleton = new CommonFunJump();
            }
            return singleton;
        }
    }

    /// <summary>
    /// Maps indexes 1 to 13 to features opened from the growth guide. In most branches
    /// ui_guide_growth is passed both as the previous window and as the window to hide. Indexes
    /// outside 1 to 13 match no branch and do nothing. The callback parameter is not read in this
    /// method.
    /// </summary>
    public void FunctionJump(int funIndex, Callback callback = null)
    {
        if (funIndex.Equals(1))
        {
            UIManager.ShowUISync(UIFlag.ui_task, UIFlag.ui_guide_growth, null, UIFlag.ui_guide_growth);
        }
        else if (funIndex.Equals(2))
        {
            UIManager.ShowUISync(UIFlag.ui_select_room, UIFlag.ui_guide_growth, null, UIFlag.ui_guide_growth);
        }
        else if (funIndex.Equals(3))
        {
            UIManager.ShowUISync(UIFlag.ui_starlight_theatre, UIFlag.ui_guide_growth, null, UIFlag.ui_guide_growth);
        }
        else if (funIndex.Equals(4))
        {
            // Index 4 and index 7 open the same buy-gold sub-window under ui_world. Index 4 passes
            // CurrencyType.Apt as extend data, while index 7 passes null.
            UIManager.ShowUISync(UIFlag.ui_world, UIFlag.ui_buy_gold, UIFlag.ui_guide_growth, false, UI_BuyGoldWnd.CurrencyType.Apt, UIFlag.ui_guide_growth);
        }
        else if (funIndex.Equals(5))
        {
            UIManager.ShowUISync(UIFlag.ui_constellation, UIFlag.ui_guide_growth, null, UIFlag.ui_guide_growth);
        }
        else if (funIndex.Equals(6))
        {
            UIManager.ShowUISync(UIFlag.ui_vip, UIFlag.ui_guide_growth, null, UIFlag.ui_guide_growth);
        }
        else if (funIndex.Equals(7))
        {
            UIManager.ShowUISync(UIFlag.ui_world, UIFlag.ui_buy_gold, UIFlag.ui_guide_growth, false, null, UIFlag.ui_guide_growth);
        }
        else if (funIndex.Equals(8))
        {
            // Index 8 opens the same select-room window as index 2, but adds extend data that
            // preselects the Star room type with isInviteEnter set to false. Index 2 passes null
            // instead.
            UI_SelectRoomWnd.RoomExtendData extendData = new UI_SelectRoomWnd.RoomExtendData
            {
                roomType = ESelectRoomType.Star,
                isInviteEnter = false
            };
            UIManager.ShowUISync(UIFlag.ui_select_room, UIFlag.ui_guide_growth, extendData, UIFlag.ui_guide_growth);
        }
        else if (funIndex.Equals(9))
        {
            UIManager.ShowUISync(UIFlag.ui_spirit, UIFlag.ui_spirit_hatch_eggs, UIFlag.ui_guide_growth, false, null, UIFlag.ui_guide_growth);
        }
        else if (funIndex.Equals(10))
        {
            // Index 10 enters the SpiritCity room model with stage name "SpiritStage" directly.
            // EnterSpritCity builds the same RoomParam, but only after checking whether the player
            // is already in a room.
            RoomParam param = new RoomParam
            {
                m_StageName = "SpiritStage"
            };
            AppInterface.RoomModule.EnterRoom(Room.eRoomModel.SpiritCity, param);
        }
        else if (funIndex.Equals(11))
        {
            UIManager.ShowUISync(UIFlag.ui_bag, UIFlag.ui_mall, UIFlag.ui_guide_growth, false, null, UIFlag.ui_guide_growth);
        }
        else if (funIndex.Equals(12))
        {
            UIManager.ShowUISync(UIFlag.ui_wishingwell, UIFlag.ui_guide_growth, null, UIFlag.ui_guide_growth);
        }
        else if (funIndex.Equals(13))
        {
            UIManager.ShowUISync(UIFlag.ui_bulim_gather, UIFlag.ui_guide_growth, null, UIFlag.ui_guide_growth);
        }
    }

    /// <summary>
    /// Looks up a fixed list of room windows in order and returns the first one UIManager.GetUIWnd
    /// finds. If two of these windows exist at once, the one earlier in the list wins. For example,
    /// with both ui_spirit and ui_japan open, ui_spirit is returned.
    /// </summary>
    public UIWndBase GetCurrentRoomUIWnd()
    {
        UIWndBase uIWnd = UIManager.GetUIWnd(UIFlag.ui_waite_room);
        if (uIWnd != null)
        {
            return uIWnd;
        }
        uIWnd = UIManager.GetUIWnd(UIFlag.ui_spirit);
        if (uIWnd != null)
        {
            return uIWnd;
        }
        uIWnd = UIManager.GetUIWnd(UIFlag.ui_dance_regiment);
        if (uIWnd != null)
        {
            return uIWnd;
        }
        uIWnd = UIManager.GetUIWnd(UIFlag.ui_marry_room);
        if (uIWnd != null)
        {
            return uIWnd;
        }
        uIWnd = UIManager.GetUIWnd(UIFlag.ui_japan);
        if (uIWnd != null)
        {
            return uIWnd;
        }
        uIWnd = UIManager.GetUIWnd(UIFlag.ui_hawaii);
        if (uIWnd != null)
        {
            return uIWnd;
        }
        uIWnd = UIManager.GetUIWnd(UIFlag.ui_yacht_partyroom);
        if (uIWnd != null)
        {
            return uIWnd;
        }
        uIWnd = UIManager.GetUIWnd(UIFlag.ui_courtyard_external_main);
        if (uIWnd != null)
        {
            return uIWnd;
        }
        uIWnd = UIManager.GetUIWnd(UIFlag.ui_courtyard_Internal_main);
        if (uIWnd != null)
        {
            return uIWnd;
        }
        uIWnd = UIManager.GetUIWnd(UIFlag.ui_dance_ball_waitroom);
        if (uIWnd != null)
        {
            return uIWnd;
        }
        // This is the last candidate. Its lookup result is returned as is, so the method yields
        // null when none of the listed windows exists. Callers check for null before using it.
        uIWnd = UIManager.GetUIWnd(UIFlag.ui_dance_ball_room);
        return uIWnd;
    }

    /// <summary>
    /// Dispatches a trace ID to a feature. The preID and hideID arguments are passed on as the
    /// previous window and the window to hide, although several branches ignore one or both of
    /// them. Any ID not listed here goes to the Lua handler when Lua is enabled. Otherwise it does
    /// nothing.
    /// </summary>
    public void FunWndSkip(uint traceID, UIFlag preID, UIFlag hideID = UIFlag.none)
    {
        if (traceID == 5)
        {
            // ID 5 checks the Constellation gate. When the gate is locked, only the lock tip
            // appears and no window opens.
            if (!FuncOpenManager.Singleton.IsEnabled(eFuncOpenKey.Constellation))
            {
                FuncOpenManager.Singleton.PopLockTips(eFuncOpenKey.Constellation);
            }
            else
            {
                this.StarSign(preID, hideID);
            }
        }
        else if (traceID.Equals(11u))
        {
            // ID 11 opens the mall under the bag window. Inside a room, the room's own window root
            // is deactivated first. Outside a room, there is no room window to look up, so this
            // step is skipped.
            if (CSingleton<ClientData.ClientRoom>.Singleton.CurrRoomInfo.isInRoom)
            {
                UIWndBase currentRoomUIWnd = this.GetCurrentRoomUIWnd();
                if (currentRoomUIWnd != null)
                {
                    currentRoomUIWnd.SetActiveByRoot(false);
                }
            }
            UIManager.ShowUISync(UIFlag.ui_bag, UIFlag.ui_mall, preID, false, null, hideID);
        }
        else if (traceID.Equals(12u))
        {
            // ID 12 is gated on WishingWell. IDs 14, 15 and 16 repeat this same gate and
            // room-window hiding, and differ only in the extend value passed to the wishing-well
            // window.
            if (!FuncOpenManager.Singleton.IsEnabled(eFuncOpenKey.WishingWell))
            {
                FuncOpenManager.Singleton.PopLockTips(eFuncOpenKey.WishingWell);
            }
            else
            {
                if (CSingleton<ClientData.ClientRoom>.Singleton.CurrRoomInfo.isInRoom)
                {
                    UIWndBase roomWnd = this.GetCurrentRoomUIWnd();
                    if (roomWnd != null)
                    {
                        roomWnd.SetActiveByRoot(false);
                    }
                }
                UIManager.ShowUISync(UIFlag.ui_wishingwell, preID, null, hideID);
            }
        }
        else if (traceID == 14)
        {
            if (!FuncOpenManager.Singleton.IsEnabled(eFuncOpenKey.WishingWell))
            {
                FuncOpenManager.Singleton.PopLockTips(eFuncOpenKey.WishingWell);
            }
            else
            {
                if (CSingleton<ClientData.ClientRoom>.Singleton.CurrRoomInfo.isInRoom)
                {
                    UIWndBase roomWnd = this.GetCurrentRoomUIWnd();
                    if (roomWnd != null)
                    {
                        roomWnd.SetActiveByRoot(false);
                    }
                }
                // This branch passes 1 as extend data, while IDs 15 and 16 pass 2 and 3, and ID 12
                // passes null. QuestJump routes SpriteWish quests to ID 14.
                UIManager.ShowUISync(UIFlag.ui_wishingwell, preID, 1, hideID);
            }
        }
        else if (traceID == 15)
        {
            if (!FuncOpenManager.Singleton.IsEnabled(eFuncOpenKey.WishingWell))
            {
                FuncOpenManager.Singleton.PopLockTips(eFuncOpenKey.WishingWell);
            }
            else
            {
                if (CSingleton<ClientData.ClientRoom>.Singleton.CurrRoomInfo.isInRoom)
                {
                    UIWndBase roomWnd = this.GetCurrentRoomUIWnd();
                    if (roomWnd != null)
                    {
                        roomWnd.SetActiveByRoot(false);
                    }
                }
                UIManager.ShowUISync(UIFlag.ui_wishingwell, preID, 2, hideID);
            }
        }
        else if (traceID == 16)
        {
            if (!FuncOpenManager.Singleton.IsEnabled(eFuncOpenKey.WishingWell))
            {
                FuncOpenManager.Singleton.PopLockTips(eFuncOpenKey.WishingWell);
            }
            else
            {
                if (CSingleton<ClientData.ClientRoom>.Singleton.CurrRoomInfo.isInRoom)
                {
                    UIWndBase roomWnd = this.GetCurrentRoomUIWnd();
                    if (roomWnd != null)
                    {
                        roomWnd.SetActiveByRoot(false);
                    }
                }
                UIManager.ShowUISync(UIFlag.ui_wishingwell, preID, 3, hideID);
            }
        }
        else if (traceID == 17)
        {
            // IDs 17 and 19 share the Spirit gate. ID 17 opens the cultivate sub-window and ID 19
            // opens the exchange sub-window, both under ui_spirit.
            if (!FuncOpenManager.Singleton.IsEnabled(eFuncOpenKey.Spirit))
            {
                FuncOpenManager.Singleton.PopLockTips(eFuncOpenKey.Spirit);
            }
            else
            {
                UIManager.ShowUISync(UIFlag.ui_spirit, UIFlag.ui_spirit_cultivate, preID, false, null, hideID);
            }
        }
        else if (traceID == 18)
        {
            // ID 18 ignores preID and passes ui_bag in its place. QuestJump reuses this branch for
            // Synthetise quests.
            UI_MagicShopWnd.CreateWnd(null, hideID, UIFlag.ui_bag);
        }
        else if (traceID == 19)
        {
            if (!FuncOpenManager.Singleton.IsEnabled(eFuncOpenKey.Spirit))
            {
                FuncOpenManager.Singleton.PopLockTips(eFuncOpenKey.Spirit);
            }
            else
            {
                UIManager.ShowUISync(UIFlag.ui_spirit, UIFlag.ui_spirit_exchange, preID, false, null, hideID);
            }
        }
        else if (traceID == 20)
        {
            // IDs 20, 21 and 22 all open chat under ui_world with the Horn tag selected. They pass
            // UIFlag.none as the previous window instead of preID.
            UIManager.ShowUISync(UIFlag.ui_world, UIFlag.ui_chat, UIFlag.none, false, eChatTagType.Horn, hideID);
        }
        else if (traceID == 21)
        {
            UIManager.ShowUISync(UIFlag.ui_world, UIFlag.ui_chat, UIFlag.none, false, eChatTagType.Horn, hideID);
        }
        else if (traceID == 22)
        {
            UIManager.ShowUISync(UIFlag.ui_world, UIFlag.ui_chat, UIFlag.none, false, eChatTagType.Horn, hideID);
        }
        else if (traceID == 24)
        {
            // The throne extend data repeats preID as preWnd, so the throne window receives the
            // previous window both as a ShowUISync argument and inside its extend data.
            ExtendThroneWnd extendData = new ExtendThroneWnd
            {
                preWnd = preID
            };
            UIManager.ShowUISync(UIFlag.ui_idol, UIFlag.ui_idol_throne, preID, false, extendData, hideID);
        }
        else if (traceID == 43)
        {
            // IDs 43 to 47 forward to helper methods below. QuestJump reaches them through the
            // matching quest types, such as IdolNotice mapping to 43 and SevenLogin mapping to 47.
            this.GotoIdolNotice(preID, hideID);
        }
        else if (traceID == 44)
        {
            this.DanceGroupGodPray(preID, hideID);
        }
        else if (traceID == 45)
        {
            this.OpenLoverDiaryWnd(preID, hideID);
        }
        else if (traceID == 46)
        {
            // ID 46 ignores both window arguments and passes true to OpenBabyHouse. EnterBabyHouse
            // passes false to the same call.
            CSingleton<ClientBaby>.Singleton.OpenBabyHouse(true, UIFlag.none);
        }
        else if (traceID == 47)
        {
            this.SevenDaysLongin(preID, hideID);
        }
        else if (GameDefine.IsOpenLua)
        {
            Action<uint> action = XLuaManager.Singleton.GetLuaTable("XLuaGUIManager").Get<Action<uint>>("FunWndSkip");
            if (action != null)
            {
                action(traceID);
            }
            else
            {
                Debug.LogError("No function: XLuaGUIManager.FunWndSkip()");
            }
        }
    }

    /// <summary>
    /// Returns true only when Lua is enabled, the named table exists and it holds a parameterless
    /// function under showName. That function is invoked after result is set. OpenCarnivalActivity
    /// uses the return value to decide whether to show the unopened tip.
    /// </summary>
    private bool ShowLuaWnd(string luaName, string showName)
    {
        bool result = false;
        if (GameDefine.IsOpenLua)
        {
            XLua.LuaTable luaTable = XLuaManager.Singleton.GetLuaTable(luaName);
            if (luaTable != null)
            {
                Action action = luaTable.Get<Action>(showName);
                if (action != null)
                {
                    result = true;
                    action();
                }
            }
        }
        return result;
    }

    public void StarSign(UIFlag preID, UIFlag hideID)
    {
        UIManager.ShowUISync(UIFlag.ui_constellation, preID, null, hideID);
    }

    /// <summary>
    /// Only UseItem quests take the item-based path. Every other type goes to the three-argument
    /// QuestJump.
    /// </summary>
    public void QuestJump(EQuest_Complete_Type questType, uint itemId, UIFlag preID, UIFlag hideID)
    {
        if (questType != EQuest_Complete_Type.EQuest_Complete_UseItem)
        {
            this.QuestJump(questType, preID, hideID);
        }
        else
        {
            // The item's consume type decides the target. Only the four horn types open chat, with
            // ui_world as the previous window. Any other item type falls through, and nothing
            // opens.
            Config_t_consume.eConsumeItemType consumeItemType = Config_t_consume.Singleton.GetConsumeItemType(itemId);
            if (consumeItemType == Config_t_consume.eConsumeItemType.SmallHorn || consumeItemType == Config_t_consume.eConsumeItemType.BigHorn || consumeItemType == Config_t_consume.eConsumeItemType.GroupHorn || consumeItemType == Config_t_consume.eConsumeItemType.MasterHorn)
            {
                UIManager.ShowUISync(UIFlag.ui_world, UIFlag.ui_chat, UIFlag.ui_world, false, null, hideID);
            }
        }
    }

    /// <summary>
    /// Forwards to QuestJump unchanged. It gives activity callers their own entry point with the
    /// same behavior.
    /// </summary>
    public void QuestJumpActivity(EQuest_Complete_Type questType, UIFlag preID, UIFlag hideID)
    {
        this.QuestJump(questType, preID, hideID);
    }

    /// <summary>
    /// Maps a quest completion type to the window or room where it can be done. Several types share
    /// a case. Types with no case fall out of the switch and do nothing. Unlike FunWndSkip, there
    /// is no Lua fallback here.
    /// </summary>
    public void QuestJump(EQuest_Complete_Type questType, UIFlag preID = UIFlag.none, UIFlag hideID = UIFlag.none)
    {
        switch (questType)
        {
            case EQuest_Complete_Type.EQuest_Complete_AddFriend:
                UIManager.ShowUISync(UIFlag.ui_society, preID, null, hideID);
                break;

            case EQuest_Complete_Type.EQuest_Complete_BuyPower:
                // BuyPower passes UIFlag.none as the window to hide, instead of hideID. It selects
                // CurrencyType.Apt, the same as FunctionJump index 4.
                UIManager.ShowUISync(UIFlag.ui_world, UIFlag.ui_buy_gold, preID, false, UI_BuyGoldWnd.CurrencyType.Apt, UIFlag.none);
                break;

            case EQuest_Complete_Type.EQuest_Complete_CatchSprite:
            case EQuest_Complete_Type.EQuest_Complete_GetSprite:
            case EQuest_Complete_Type.EQuest_Complete_Master_SpriteFight:
                // The three sprite quest types share one route. Only hideID is passed, since
                // EnterSpritCity takes no previous window.
                this.EnterSpritCity(hideID);
                break;

            case EQuest_Complete_Type.EQuest_Complete_ChangeHeadImage:
                UIManager.ShowUISync(UIFlag.ui_personal_info_new, preID, null, hideID);
                break;

            case EQuest_Complete_Type.EQuest_Complete_CheckIn:
                UIManager.ShowUISync(UIFlag.ui_checkin, preID, null, hideID);
                break;

            case EQuest_Complete_Type.EQuest_Complete_Contribute:
            case EQuest_Complete_Type.EQuest_Complete_DCW_StageConstruction:
            case EQuest_Complete_Type.EQuest_Complete_DCW_DCsignup:
                this.AskTree(preID, hideID);
                break;

            case EQuest_Complete_Type.EQuest_Complete_Couple:
                this.OpenMarrayLobby(preID, hideID);
                break;

            case EQuest_Complete_Type.EQuest_Complete_Dance:
            case EQuest_Complete_Type.EQuest_Complete_Master_CommonAuDance:
                {
                    // BuildingUnlocked reports the lock key through checkKey. The initial None
                    // value is only a placeholder until that call sets it, and the reported key is
                    // what decides which lock tip is shown.
                    eFuncOpenKey checkKey = eFuncOpenKey.None;
                    if (!WorldMapView.BuildingUnlocked(WorldMapView.BuildingType.DanceHall, out checkKey))
                    {
                        FuncOpenManager.Singleton.PopLockTips(checkKey);
                    }
                    else
                    {
                        UI_SelectRoomWnd.RoomExtendData extendData = new UI_SelectRoomWnd.RoomExtendData();
                        extendData.roomType = ESelectRoomType.Heart;
                        this.OpenSelectRoomUI(preID, hideID, extendData);
                    }
                    break;
                }

            // DanceVote and DanceWithFriend open the same Heart room list as Dance. However, they
            // skip the DanceHall building check that the Dance case does.
            case EQuest_Complete_Type.EQuest_Complete_DanceVote:
                {
                    UI_SelectRoomWnd.RoomExtendData extendData = new UI_SelectRoomWnd.RoomExtendData();
                    extendData.roomType = ESelectRoomType.Heart;
                    this.OpenSelectRoomUI(preID, hideID, extendData);
                    break;
                }

            case EQuest_Complete_Type.EQuest_Complete_DanceWithFriend:
                {
                    UI_SelectRoomWnd.RoomExtendData extendData = new UI_SelectRoomWnd.RoomExtendData();
                    extendData.roomType = ESelectRoomType.Heart;
                    this.OpenSelectRoomUI(preID, hideID, extendData);
                    break;
                }

            case EQuest_Complete_Type.EQuest_Complete_DrawLots:
                this.AskTree(preID, hideID);
                break;

            case EQuest_Complete_Type.EQuest_Complete_Equip:
            case EQuest_Complete_Type.EQuest_Complete_ConditionOpen:
                UIManager.ShowUISync(UIFlag.ui_bag, preID, null, hideID);
                break;

            case EQuest_Complete_Type.EQuest_Complete_HotSpring:
                // HotSpring quests open the DanceRegiment building on the world map. No previous
                // window is passed, and hideID is not used.
                WorldMapView.OpenBuilding(WorldMapView.BuildingType.DanceRegiment, UIFlag.none);
                break;

            case EQuest_Complete_Type.EQuest_Complete_InDanceGroup:
                this.OpenDanceGroupList(preID, hideID);
                break;

            case EQuest_Complete_Type.EQuest_Complete_InjectStar:
                this.OpenStarLight(preID, hideID);
                break;

            case EQuest_Complete_Type.EQuest_Complete_Lovers:
                {
                    // Opens personal info on the Couple tag, with the settings tag on BaseSetting.
                    // OpenLoverDiaryWnd builds the same content when the player is single.
                    UI_PersonalInfoNewWnd.Content content = new UI_PersonalInfoNewWnd.Content
                    {
                        SelectedTag = UI_PersonalInfoNewWnd.TagType.Couple,
                        SelectedSettingTag = UISettingCtrl.TagType.BaseSetting
                    };
                    UI_PersonalInfoNewWnd.Create(preID, content, hideID);
                    break;
                }

            case EQuest_Complete_Type.EQuest_Complete_MakingFriend:
                // The static tag is assigned before the window is shown. UseLBS sets Friend
                // instead of MakingFriend, and otherwise opens the same society window.
                UI_SocietyWnd.SetShowTag = SocietyTagType.MakingFriend;
                UIManager.ShowUISync(UIFlag.ui_society, preID, null, hideID);
                break;

            case EQuest_Complete_Type.EQuest_Complete_MallShoping:
            case EQuest_Complete_Type.EQuest_Complete_GetItemType:
            case EQuest_Complete_Type.EQuest_Complete_GetEquipType:
                UIManager.ShowUISync(UIFlag.ui_bag, UIFlag.ui_mall, preID, false, null, hideID);
                break;

            case EQuest_Complete_Type.EQuest_Complete_Perform:
            case EQuest_Complete_Type.EQuest_Complete_StarLevel:
            case EQuest_Complete_Type.EQuest_Complete_Master_PerformInvite:
                this.OpenStarLightTheatre(preID, hideID);
                break;

            case EQuest_Complete_Type.EQuest_Complete_SpriteLevelUp:
            case EQuest_Complete_Type.EQuest_Complete_SpriteFeeding:
                UIManager.ShowUISync(UIFlag.ui_spirit, UIFlag.ui_spirit_cultivate, preID, false, null, hideID);
                break;

            case EQuest_Complete_Type.EQuest_Complete_StarSign:
            case EQuest_Complete_Type.EQuest_Complete_Master_StarSignDance:
                {
                    // StarSign dance quests reuse the select-room route with the Star room type.
                    // This matches the extend data built in FunctionJump index 8.
                    UI_SelectRoomWnd.RoomExtendData extendData = new UI_SelectRoomWnd.RoomExtendData();
                    extendData.roomType = ESelectRoomType.Star;
                    this.OpenSelectRoomUI(preID, hideID, extendData);
                    break;
                }

            case EQuest_Complete_Type.EQuest_Complete_Synthetise:
                // The quest cases that call FunWndSkip reuse its numbered branches: 18, 12, 43,
                // 44, 45, 46, 47, and 14 for SpriteWish. Those branches apply their own gates, so
                // their lock tips also appear here.
                this.FunWndSkip(18, preID, hideID);
                break;

            case EQuest_Complete_Type.EQuest_Complete_UseLBS:
                UI_SocietyWnd.SetShowTag = SocietyTagType.Friend;
                UIManager.ShowUISync(UIFlag.ui_society, preID, null, hideID);
                break;

            case EQuest_Complete_Type.EQuest_Complete_Wish:
                this.FunWndSkip(12, preID, hideID);
                break;

            case EQuest_Complete_Type.EQuest_Complete_IdolNotice:
                this.FunWndSkip(43, preID, hideID);
                break;

            case EQuest_Complete_Type.EQuest_Complete_DanceGroupPray:
                this.FunWndSkip(44, preID, hideID);
                break;

            case EQuest_Complete_Type.EQuest_Complete_LoverCheckin:
                this.FunWndSkip(45, preID, hideID);
                break;

            case EQuest_Complete_Type.EQuest_Complete_BabyGame:
                this.FunWndSkip(46, preID, hideID);
                break;

            case EQuest_Complete_Type.EQuest_Complete_SevenLogin:
                this.FunWndSkip(47, preID, hideID);
                break;

            case EQuest_Complete_Type.EQuest_Complete_PVP:
            case EQuest_Complete_Type.EQuest_Complete_Master_PVPDance:
                UI_CasualBattleWnd.CreateView(preID, hideID);
                break;

            case EQuest_Complete_Type.EQuest_Complete_TreasureStar:
                // TreasureStar is gated on Activity. The Lua call's result is not checked, so if
                // the Lua window is missing, nothing visible happens.
                if (!FuncOpenManager.Singleton.IsEnabled(eFuncOpenKey.Activity))
                {
                    FuncOpenManager.Singleton.PopLockTips(eFuncOpenKey.Activity);
                }
                else
                {
                    this.ShowLuaWnd("UI_Activity_GrabLuckStarWnd", "ShowWnd");
                }
                break;

            case EQuest_Complete_Type.EQuest_Complete_SpriteWish:
                this.FunWndSkip(14, preID, hideID);
                break;

            case EQuest_Complete_Type.EQuest_Complete_BuyGift:
                // The gift, month card, charge and VIP level routes open their windows through
                // their own factory methods. The preID and hideID arguments are not passed to
                // them.
                UI_NewGiftWnd.CreateWnd();
                break;

            case EQuest_Complete_Type.EQuest_Complete_MonthCard:
                UI_VIPWnd.Create(UI_VIPWnd.Widget.MonthCard);
                break;

            case EQuest_Complete_Type.EQuest_Complete_Charge:
            case EQuest_Complete_Type.EQuest_Complete_AcumCharge:
                CSingleton<ClientVIP>.Singleton.OpenChargeWnd();
                break;

            case EQuest_Complete_Type.EQuest_Complete_HomeLevel:
            case EQuest_Complete_Type.EQuest_Complete_Furniture:
            case EQuest_Complete_Type.EQuest_Complete_Magnificence:
                this.EnterCourtyard();
                break;

            case EQuest_Complete_Type.EQuest_Complete_ConditionBuy:
                // ConditionBuy is gated on Mall. It then opens the gift-bag mall view with the Min
                // country filter and no previous or hidden window.
                if (!FuncOpenManager.Singleton.IsEnabled(eFuncOpenKey.Mall))
                {
                    FuncOpenManager.Singleton.PopLockTips(eFuncOpenKey.Mall);
                }
                else
                {
                    UI_Mall_Gift_BagWnd.CreateView(MallFilter_CountryType1.Min, null, UIFlag.none);
                }
                break;

            case EQuest_Complete_Type.EQuest_Complete_SpriteHatch:
                UIManager.ShowUISync(UIFlag.ui_spirit, UIFlag.ui_spirit_hatch_eggs, preID, false, null, hideID);
                break;

            case EQuest_Complete_Type.EQuest_Complete_GetBaby:
                this.EnterBabyHouse();
                break;

            case EQuest_Complete_Type.EQuest_Complete_VIPLevel:
                UI_VIPWnd.Create(UI_VIPWnd.Widget.VipPrivilege);
                break;

            case EQuest_Complete_Type.EQuest_Complete_EnterMaster:
            case EQuest_Complete_Type.EQuest_Complete_MasterCheckIn:
                UI_MasterInfoWnd.CreateUI(hideID);
                break;

            case EQuest_Complete_Type.EQuest_Complete_JoinDPWithMate:
                {
                    UI_SelectRoomWnd.RoomExtendData extendData = new UI_SelectRoomWnd.RoomExtendData();
                    extendData.roomType = ESelectRoomType.DanceBall;
                    this.OpenSelectRoomUI(preID, hideID, extendData);
                    break;
                }

            case EQuest_Complete_Type.EQuest_Complet_DreamIsland:
                // DreamIsland has three outcomes. Already in a dream island room, it only hides
                // hideID, if one was given. In another room, it asks to quit and records
                // ui_dream_is_land as the window to open. Outside any room, it sends the
                // quick-enter request.
                if (CSingleton<ClientData.ClientRoom>.Singleton.CurrRoomInfo.isInRoom && CSingleton<ClientData.ClientRoom>.Singleton.CurrRoomInfo.roomType == CreateRoomType.DreamIsland)
                {
                    if (hideID != UIFlag.none)
                    {
                        UIManager.HideUIWnd(hideID);
                    }
                }
                else if (CSingleton<ClientData.ClientRoom>.Singleton.CurrRoomInfo.isInRoom)
                {
                    UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("is_QuitCurrStage"), delegate
                    {
                        UI_WorldWnd.SetNeedOpenUI(UIFlag.ui_dream_is_land);
                        Common.Messenger.Messenger.Broadcast(ClientData.ClientRoom.QuitRoomFun);
                    }, null, null);
                }
                else
                {
                    CSingleton<ClientDreamIsLand>.Singleton.SendDreamIslandQuickEnterRoom();
                }
                break;

            case EQuest_Complete_Type.EQuest_Complet_Activity:
                {
                    // Does the same as ShowLuaWnd("UI_ActivityWnd", "Show"), but inline. If Lua is
                    // off, or the table or function is missing, the system-unopened tip is shown
                    // instead.
                    bool shown = false;
                    if (GameDefine.IsOpenLua)
                    {
                        XLua.LuaTable luaTable = XLuaManager.Singleton.GetLuaTable("UI_ActivityWnd");
                        if (luaTable != null)
                        {
                            Action action = luaTable.Get<Action>("Show");
                            if (action != null)
                            {
                                action();
                                shown = true;
                            }
                        }
                    }
                    if (!shown)
                    {
                        UIMessageMgr.ShowSystemUnopenedMsgTip();
                    }
                    break;
                }
        }
    }

    public void StarLightJump(EQuest_Complete_Type questType)
    {
        // Uses ui_star_light as both the previous window and the window to hide.
        this.QuestJump(questType, UIFlag.ui_star_light, UIFlag.ui_star_light);
    }

    /// <summary>
    /// Outside a room, it shows the room list with extendData. Inside a room, the confirmation path
    /// records only ui_select_room, so extendData (for example the Star room type) is not carried
    /// through that path.
    /// </summary>
    public void OpenSelectRoomUI(UIFlag preUI, UIFlag hideUI, UI_SelectRoomWnd.RoomExtendData extendData)
    {
        if (CSingleton<ClientData.ClientRoom>.Singleton.CurrRoomInfo.isInRoom)
        {
            UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("is_QuitCurrStage"), delegate
            {
                UI_WorldWnd.SetNeedOpenUI(UIFlag.ui_select_room);
                Common.Messenger.Messenger.Broadcast(ClientData.ClientRoom.QuitRoomFun);
            }, null, null);
        }
        else
        {
            UIManager.ShowUISync(UIFlag.ui_select_room, preUI, extendData, hideUI);
        }
    }

    public void EnterSpritCity(UIFlag hideUI)
    {
        // There are three cases. Already in a sprite room, it only hides hideUI, and only when
        // hideUI is not UIFlag.none. In another room, it asks to quit and records ui_spirit as the
        // window to open. Outside any room, it enters SpiritCity with stage "SpiritStage".
        if (CSingleton<ClientData.ClientRoom>.Singleton.CurrRoomInfo.isInRoom && CSingleton<ClientData.ClientRoom>.Singleton.CurrRoomInfo.roomType == CreateRoomType.SpriteRoom)
        {
            if (hideUI != UIFlag.none)
            {
                UIManager.HideUIWnd(hideUI);
            }
        }
        else
        {
            if (CSingleton<ClientData.ClientRoom>.Singleton.CurrRoomInfo.isInRoom)
            {
                UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("is_QuitCurrStage"), delegate
                {
                    UI_WorldWnd.SetNeedOpenUI(UIFlag.ui_spirit);
                    Common.Messenger.Messenger.Broadcast(ClientData.ClientRoom.QuitRoomFun);
                }, null, null);
            }
            else
            {
                RoomParam param = new RoomParam
                {
                    m_StageName = "SpiritStage"
                };
                AppInterface.RoomModule.EnterRoom(Room.eRoomModel.SpiritCity, param);
            }
        }
    }

    public void EnterBabyHouse()
    {
        // Passes false and UIFlag.none to OpenBabyHouse. FunWndSkip ID 46 passes true.
        CSingleton<ClientBaby>.Singleton.OpenBabyHouse(false, UIFlag.none);
    }

    public void OpenMarrayLobby(UIFlag preUI, UIFlag hideUI)
    {
        if (CSingleton<ClientData.ClientRoom>.Singleton.CurrRoomInfo.isInRoom)
        {
            UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("is_QuitCurrStage"), delegate
            {
                UI_WorldWnd.SetNeedOpenUI(UIFlag.ui_marry_lobby);
                Common.Messenger.Messenger.Broadcast(ClientData.ClientRoom.QuitRoomFun);
            }, null, null);
        }
        else
        {
            // Opens the marriage lobby as a sub-window of the select-room window. The in-room path
            // records ui_marry_lobby directly.
            UIManager.ShowUISync(UIFlag.ui_select_room, UIFlag.ui_marry_lobby, preUI, false, null, hideUI);
        }
    }

    public void AskTree(UIFlag preUI, UIFlag hideUI)
    {
        // Membership decides the target. Members go to the dance group room, and non-members see
        // the group list.
        if (CSingleton<ClientDanceRegiment>.Singleton.IsJoinDanceGroup)
        {
            // For a member already in the dance group room, this shows a localized tip and nothing
            // else. For a member in any other room, it asks to quit first.
            if (CSingleton<ClientData.ClientRoom>.Singleton.CurrRoomInfo.isInRoom && CSingleton<ClientData.ClientRoom>.Singleton.CurrRoomInfo.roomType == CreateRoomType.DanceGroupRoom)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("已在舞团房间内"));
            }
            else if (CSingleton<ClientData.ClientRoom>.Singleton.CurrRoomInfo.isInRoom)
            {
                UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("is_QuitCurrStage"), delegate
                {
                    UI_WorldWnd.SetNeedOpenUI(UIFlag.ui_dance_regiment);
                    Common.Messenger.Messenger.Broadcast(ClientData.ClientRoom.QuitRoomFun);
                }, null, null);
            }
            else
            {
                // Enters the DanceGroup room model with the stage name held by
                // ClientDanceRegiment. DanceGroupGodPray builds the same parameters.
                RoomParam param = new RoomParam
                {
                    m_StageName = ClientDanceRegiment.DanceGroupStageName
                };
                AppInterface.RoomModule.EnterRoom(Room.eRoomModel.DanceGroup, param);
            }
        }
        else
        {
            UIManager.ShowUISync(UIFlag.ui_dance_regiment, UIFlag.ui_dance_regiment_list, preUI, false, null, hideUI);
        }
    }

    public void OpenStarLight(UIFlag preUI, UIFlag hideUI)
    {
        if (CSingleton<ClientData.ClientRoom>.Singleton.CurrRoomInfo.isInRoom)
        {
            UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("is_QuitCurrStage"), delegate
            {
                UI_WorldWnd.SetNeedOpenUI(UIFlag.ui_constellation);
                Common.Messenger.Messenger.Broadcast(ClientData.ClientRoom.QuitRoomFun);
            }, null, null);
        }
        else
        {
            // SubWindow.LightStar is passed as extend data. On the in-room path only
            // ui_constellation is recorded, without this sub-window value.
            UIManager.ShowUISync(UIFlag.ui_constellation, preUI, SubWindow.LightStar, hideUI);
        }
    }

    public void EnterCourtyard()
    {
        if (CSingleton<ClientData.ClientRoom>.Singleton.CurrRoomInfo.isInRoom)
        {
            UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("is_QuitCurrStage"), delegate
            {
                UI_WorldWnd.SetNeedOpenUI(UIFlag.ui_courtyard_external_main);
                Common.Messenger.Messenger.Broadcast(ClientData.ClientRoom.QuitRoomFun);
            }, null, null);
        }
        else
        {
            // Outside a room, opens the courtyard through the world-map building. Inside a room,
            // ui_courtyard_external_main is recorded as the window to open.
            WorldMapView.OpenBuilding(WorldMapView.BuildingType.Courtyard, UIFlag.none);
        }
    }

    public void OpenDanceGroupList(UIFlag preUI, UIFlag hideUI)
    {
        if (CSingleton<ClientData.ClientRoom>.Singleton.CurrRoomInfo.isInRoom)
        {
            UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("is_QuitCurrStage"), delegate
            {
                UI_WorldWnd.SetNeedOpenUI(UIFlag.ui_dance_regiment);
                Common.Messenger.Messenger.Broadcast(ClientData.ClientRoom.QuitRoomFun);
            }, null, null);
        }
        else
        {
            // Outside a room, this passes ui_task as both the previous and the hidden window,
            // whatever preUI and hideUI hold.
            UIManager.ShowUISync(UIFlag.ui_dance_regiment, UIFlag.ui_dance_regiment_list, UIFlag.ui_task, false, null, UIFlag.ui_task);
        }
    }

    public void OpenStarLightTheatre(UIFlag preUI, UIFlag hideUI)
    {
        if (CSingleton<ClientData.ClientRoom>.Singleton.CurrRoomInfo.isInRoom)
        {
            UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("is_QuitCurrStage"), delegate
            {
                UI_WorldWnd.SetNeedOpenUI(UIFlag.ui_starlight_theatre);
                Common.Messenger.Messenger.Broadcast(ClientData.ClientRoom.QuitRoomFun);
            }, null, null);
        }
        else
        {
            UIManager.ShowUISync(UIFlag.ui_starlight_theatre, preUI, null, hideUI);
        }
    }

    public void OpenChatUI(UIFlag preUI, UIFlag hideUI, JumpExtend extend)
    {
        // A null extend opens nothing. The chat window receives extend.chatParam as extend data,
        // and UIFlag.none as the previous window.
        if (extend != null)
        {
            UIManager.ShowUISync(UIFlag.ui_world, UIFlag.ui_chat, UIFlag.none, false, extend.chatParam, hideUI);
        }
    }

    /// <summary>
    /// The checks run in this order: the server function switch, then the Idol gate, then the room
    /// state. A player with the switch off sees the unopened tip, even if the gate would also
    /// block.
    /// </summary>
    public void GotoIdolNotice(UIFlag preID, UIFlag hideID)
    {
        if (!CSingleton<ClientData.ClientPlayer>.Singleton.isSystemOpen(EFunctionSwitch.EFunctionSwitch_Idol))
        {
            UIMessageMgr.ShowMessageTipsById("All_SystemUnopened");
        }
        else if (!FuncOpenManager.Singleton.IsEnabled(eFuncOpenKey.Idol))
        {
            FuncOpenManager.Singleton.PopLockTips(eFuncOpenKey.Idol);
        }
        else if (CSingleton<ClientData.ClientRoom>.Singleton.CurrRoomInfo.isInRoom)
        {
            // A null roleInfo counts as having no group. The player is then sent to the idol entry
            // window rather than the annunciate window.
            bool hasGroup = CSingleton<ClientIdol>.Singleton.roleInfo != null && CSingleton<ClientIdol>.Singleton.roleInfo.isHaveGroup;
            if (hasGroup)
            {
                UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("is_QuitCurrStage"), delegate
                {
                    UI_WorldWnd.SetNeedOpenUI(UIFlag.ui_idol_annunciate);
                    Common.Messenger.Messenger.Broadcast(ClientData.ClientRoom.QuitRoomFun);
                }, null, null);
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("is_QuitCurrStage"), delegate
                {
                    UI_WorldWnd.SetNeedOpenUI(UIFlag.ui_idol_entry);
                    Common.Messenger.Messenger.Broadcast(ClientData.ClientRoom.QuitRoomFun);
                }, null, null);
            }
        }
        else
        {
            bool hasGroup = CSingleton<ClientIdol>.Singleton.roleInfo != null && CSingleton<ClientIdol>.Singleton.roleInfo.isHaveGroup;
            if (hasGroup)
            {
                // Players with a group go through a coroutine started on GameDefine.Mono, because
                // the annunciate window is opened only after the idol models finish loading.
                GameDefine.Mono.StartCoroutine(this.ShowIdolAnnunciateWnd(preID, hideID));
            }
            else
            {
                // Players without a group open the idol entry window with ui_world as the previous
                // window. The preID argument is not used here.
                UIManager.ShowUISync(UIFlag.ui_idol, UIFlag.ui_idol_entry, UIFlag.ui_world, false, null, hideID);
            }
        }
    }

    /// <summary>
    /// Shows the combination window first, then yields one frame at a time until the idol stage
    /// controller reports that all models are loaded. It then hides the combination window's
    /// GameObject and shows the annunciate window with hideID. If loading never completes, the
    /// coroutine keeps yielding every frame.
    /// </summary>
    private IEnumerator ShowIdolAnnunciateWnd(UIFlag preID, UIFlag hideID)
    {
        ExtendIdolCombinationWnd extend = new ExtendIdolCombinationWnd
        {
            preWnd = UIFlag.ui_world
        };
        UIManager.ShowUISync(UIFlag.ui_idol, UIFlag.ui_idol_combination, UIFlag.ui_world, false, extend, UIFlag.none);
        while (!AppInterface.GUIModule.GetIdolStageCtrl().IsLoadAllModelFinished)
        {
            yield return null;
        }
        // The window is fetched again after the wait, because it may have been closed during the
        // loading frames. The null check covers that case.
        if (null != UIManager.GetUIWnd(UIFlag.ui_idol_combination))
        {
            UIManager.GetUIWnd(UIFlag.ui_idol_combination).CachedGameObject.SetActive(false);
        }
        ExtendIdolCombinationWnd extendData = new ExtendIdolCombinationWnd
        {
            preWnd = UIFlag.ui_world
        };
        UIManager.ShowUISync(UIFlag.ui_idol, UIFlag.ui_idol_annunciate, UIFlag.none, false, extendData, hideID);
    }

    /// <summary>
    /// The checks run in this order. If already in the dance group room, only a tip is shown. Next
    /// comes the server switch for God, then the DanceGroup gate, and then a quit prompt when in
    /// some other room. After that, members enter the group room and non-members get the group
    /// list.
    /// </summary>
    public void DanceGroupGodPray(UIFlag preID, UIFlag hideID)
    {
        if (CSingleton<ClientData.ClientRoom>.Singleton.CurrRoomInfo.isInRoom && CSingleton<ClientData.ClientRoom>.Singleton.CurrRoomInfo.roomType == CreateRoomType.DanceGroupRoom)
        {
            UIMessageMgr.ShowMessageTips(Localization.Get("已在舞团房间内"));
        }
        else if (!CSingleton<ClientData.ClientPlayer>.Singleton.isSystemOpen(EFunctionSwitch.EFunctionSwitch_God))
        {
            UIMessageMgr.ShowMessageTipsById("All_SystemUnopened");
        }
        else if (!FuncOpenManager.Singleton.IsEnabled(eFuncOpenKey.DanceGroup))
        {
            FuncOpenManager.Singleton.PopLockTips(eFuncOpenKey.DanceGroup);
        }
        else if (CSingleton<ClientData.ClientRoom>.Singleton.CurrRoomInfo.isInRoom && !CSingleton<ClientData.ClientRoom>.Singleton.CheckIsInRoomByRoomType(CreateRoomType.DanceGroupRoom))
        {
            // On OK, ui_dance_regiment is recorded as the window to open before the quit
            // broadcast.
            UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("is_QuitCurrStage"), delegate
            {
                UI_WorldWnd.SetNeedOpenUI(UIFlag.ui_dance_regiment);
                Common.Messenger.Messenger.Broadcast(ClientData.ClientRoom.QuitRoomFun);
            }, null, null);
        }
        else if (CSingleton<ClientDanceRegiment>.Singleton.IsJoinDanceGroup)
        {
            // This branch is reached only when the player is not in a room, or when
            // CheckIsInRoomByRoomType reports the dance group room. In the latter case, a tip is
            // shown instead of entering again.
            if (CSingleton<ClientData.ClientRoom>.Singleton.CheckIsInRoomByRoomType(CreateRoomType.DanceGroupRoom))
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("已处于舞团场景中,可直接进行相关操作!"));
            }
            else
            {
                RoomParam param = new RoomParam
                {
                    m_StageName = ClientDanceRegiment.DanceGroupStageName
                };
                AppInterface.RoomModule.EnterRoom(Room.eRoomModel.DanceGroup, param);
            }
        }
        else
        {
            // Non-members get the group list with UIFlag.none as the previous window. The preID
            // argument is not used.
            UIManager.ShowUISync(UIFlag.ui_dance_regiment, UIFlag.ui_dance_regiment_list, UIFlag.none, false, null, hideID);
        }
    }

    public void OpenLoverDiaryWnd(UIFlag preID, UIFlag hideID)
    {
        // The CoupleDiary server switch is checked first. A single player is then sent to the
        // Couple tab of personal info, while a coupled player opens the diary.
        if (!CSingleton<ClientData.ClientPlayer>.Singleton.isSystemOpen(EFunctionSwitch.EFunctionSwitch_CoupleDiary))
        {
            UIMessageMgr.ShowMessageTipsById("All_SystemUnopened");
        }
        else if (CSingleton<ClientCouple>.Singleton.Single)
        {
            UI_PersonalInfoNewWnd.Content content = new UI_PersonalInfoNewWnd.Content
            {
                SelectedTag = UI_PersonalInfoNewWnd.TagType.Couple,
                SelectedSettingTag = UISettingCtrl.TagType.BaseSetting
            };
            UI_PersonalInfoNewWnd.Create(preID, content, hideID);
        }
        else
        {
            // The diary window is built from ClientCouple's current couple info and diary,
            // together with the name color dictionary from UI_LoverDiaryWnd.
            UI_LoverDiaryWnd.CreateWnd(true, CSingleton<ClientCouple>.Singleton.CoupleInfo, CSingleton<ClientCouple>.Singleton.CoupleDiary, UI_LoverDiaryWnd.GetSelfNameColorDic());
        }
    }

    /// <summary>
    /// Yields a single frame when BabyHouseOpened is false, and then creates the baby game window
    /// in either case.
    /// </summary>
    private IEnumerator GotoBabygame()
    {
        if (!CSingleton<ClientBaby>.Singleton.BabyHouseOpened)
        {
            yield return null;
        }
        UI_BabyGameWnd.Create();
        yield break;
    }

    public void SevenDaysLongin(UIFlag preID, UIFlag hideID)
    {
        Debug.Log("七日登陸跳轉");
    }

    /// <summary>
    /// PrivateChat opens chat with the current meet match, with ui_come_across as both the previous
    /// and the hidden window. InteractionAction and TogetherDance both go to the meet room. None
    /// and unlisted values do nothing.
    /// </summary>
    public void MeetQuestJumpFun(MeetQuestJump jumpType)
    {
        switch (jumpType)
        {
            case MeetQuestJump.PrivateChat:
                {
                    // The chat parameter copies the match's role, name and sex (cast to Sex_Type)
                    // from ClientCouple.CurrMeetInfo. The other arguments are fixed at 0, false
                    // and false.
                    MeetInfo currMeetInfo = CSingleton<ClientCouple>.Singleton.CurrMeetInfo;
                    JumpExtend extend = new JumpExtend
                    {
                        chatParam = new ChatParam(currMeetInfo.m_nMatchRole, currMeetInfo.m_strMatchName, 0, false, (Sex_Type)currMeetInfo.m_nMatchSex, false)
                    };
                    this.OpenChatUI(UIFlag.ui_come_across, UIFlag.ui_come_across, extend);
                    break;
                }
            case MeetQuestJump.InteractionAction:
            case MeetQuestJump.TogetherDance:
                this.EnterMeetRoom(UIFlag.ui_come_across, UIFlag.ui_come_across);
                break;
            case MeetQuestJump.None:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Unlike the other room routes, this one records no window with SetNeedOpenUI. Inside another
    /// room, it sets isEnterMeetRoomFromOtherStage before broadcasting the quit. Outside any room,
    /// it broadcasts "EnterRoomJumpOverLobby" instead. Neither window argument is read.
    /// </summary>
    public void EnterMeetRoom(UIFlag preFlag, UIFlag hideUI)
    {
        if (CSingleton<ClientData.ClientRoom>.Singleton.CurrRoomInfo.isInRoom)
        {
            if (CSingleton<ClientData.ClientRoom>.Singleton.CurrRoomInfo.roomType == CreateRoomType.Meet)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("您已经在偶遇专属房间中了"));
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("是否离开当前场景，前往偶遇专属房间？"), delegate
                {
                    CSingleton<ClientCouple>.Singleton.isEnterMeetRoomFromOtherStage = true;
                    Common.Messenger.Messenger.Broadcast(ClientData.ClientRoom.QuitRoomFun);
                }, null, null);
            }
        }
        else
        {
            Common.Messenger.Messenger.Broadcast("EnterRoomJumpOverLobby");
        }
    }

    /// <summary>
    /// Returns true only when the carnival is open and the Lua window was shown. When the carnival
    /// is open but the Lua show fails, the unopened tip appears and false is returned. When the
    /// carnival is closed, false is returned with no tip.
    /// </summary>
    public bool OpenCarnivalActivity()
    {
        bool result = CSingleton<ClientActivity>.Singleton.CarnivalOpen;
        if (result && !this.ShowLuaWnd("UI_Activity_CarnivalWnd", "Show"))
        {
            UIMessageMgr.ShowSystemUnopenedMsgTip();
            result = false;
        }
        return result;
    }

    /// <summary>
    /// Initialized from the growth guidance config's minimum tag type as part of this class's
    /// static field setup. As a result, that config singleton is read no later than the first
    /// access to any static field here, including the one behind Singleton.
    /// </summary>
    public static uint guideGrowthTagIndex = Config_t_guidance_of_growth.Singleton.minTagType;
    /// <summary>
    /// Backing field for Singleton. It stays null until the first get creates the instance.
    /// </summary>
    private static CommonFunJump singleton = null;
}
