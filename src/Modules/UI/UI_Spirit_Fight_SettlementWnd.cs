/*
 * Shows the result of a spirit fight from the server's reward message. It turns on either the
 * victory or the defeat root and plays the matching battle sound when the current room is a
 * SpiritBattleRoom. On victory it also fills the local player's cell, renders one or two character
 * models with their clothes, and lists the reward items in a grid. Buttons lead back to the spirit
 * city, open the cultivate window, or retry. A retry takes two steps: OnClickAgain sends a
 * create-team request, and the "Str_OnSpriteFightCreateTeamRes" broadcast, heard only between
 * RegisterMessage and RemoveMessage, reaches OnCreateTeamRes, which decides between starting a
 * solo fight and opening the team window.
 */
using ClientData;
using Common;
using Common.Messenger;
using UnityEngine;
using JallaRa;

namespace Modules.UI
{
    public class UI_Spirit_Fight_SettlementWnd : UIWndBase
    {
        [SerializeField]
        private GameObject m_BtnReturn;
        [SerializeField]
        private GameObject m_BtnAgain;

        [SerializeField]
        private GameObject m_Victory;
        [SerializeField]
        private UITextureEx m_TexVictoryBg;
        [SerializeField]
        private UITextureEx m_TexVictoryTitle;

        [SerializeField]
        private GameObject m_Defeat;
        [SerializeField]
        private UITextureEx m_TexDefeatBg;
        [SerializeField]
        private UITextureEx m_TexDefeatTitle;

        [SerializeField]
        private UI_Cell_Spirit_Fight_Settlement_Player[] m_Players;

        [SerializeField]
        private GameObject m_DropPrefab;
        [SerializeField]
        private UIGrid m_DropGrid;

        [SerializeField]
        private GameObject m_BtnSpiritUp;
        [SerializeField]
        private GameObject m_BtnSkillUp;
        [SerializeField]
        private GameObject m_BtnSpiritBreak;
        [SerializeField]
        private GameObject m_BtnDefeatReturn;
        [SerializeField]
        private GameObject m_BtnDefeatAgain;
        [SerializeField]
        private UITextureCtrl m_TexCtrl;

        /// <summary>
        /// Opens the window synchronously under ui_spirit_new and passes the reward message as
        /// extra data; OnShowWnd casts that data back, so it must be this message type.
        /// </summary>
        public static void Create(GameMsg_S2C_PVP_Sprite_Reward res)
        {
            UIManager.ShowUISync(UIFlag.ui_spirit_new, UIFlag.ui_spirit_fight_settlement,UIFlag.none, false, res);
        }

        protected override void SetWndFlag()
        {
            // This ID is also passed as the hide flag when OnCreateTeamRes opens the team info
            // window.
            m_UIID = UIFlag.ui_spirit_fight_settlement;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();

            UIEventListener.Get(m_BtnReturn).onClick = OnClickReturn;
            UIEventListener.Get(m_BtnAgain).onClick = OnClickAgain;

            UIEventListener.Get(m_BtnSpiritUp).onClick = OnClickSpiritUp;
            UIEventListener.Get(m_BtnSkillUp).onClick = OnClickSkillUp;
            UIEventListener.Get(m_BtnSpiritBreak).onClick = OnClickSpiritBreak;
            // The defeat buttons share the handlers of the victory return and again buttons.
            UIEventListener.Get(m_BtnDefeatReturn).onClick = OnClickReturn;
            UIEventListener.Get(m_BtnDefeatAgain).onClick = OnClickAgain;
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();

            Messenger.AddListener("Str_OnSpriteFightCreateTeamRes", OnCreateTeamRes);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();

            Messenger.RemoveListener("Str_OnSpriteFightCreateTeamRes", OnCreateTeamRes);
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            // The explicit cast throws InvalidCastException if ExData holds any other type.
            var data = (GameMsg_S2C_PVP_Sprite_Reward)wndData.ExData;
            m_Victory.SetActive(data.m_bSuccess);
            m_Defeat.SetActive(!data.m_bSuccess);
            // `as` yields null when the room is missing or is not a SpiritBattleRoom, and the
            // sound calls below are then skipped.
            var room = (AppInterface.RoomModule.GetRoom()) as Room.SpiritBattleRoom;
            if (data.m_bSuccess)
            {
                if(room != null)
                room.battleSound.Play(SpriteBattle.BattleSound.SoundType.BattleWin);
                m_TexVictoryBg.SetMainTexture("SpiritImage/", "bg_spirit_fight_victory", true, false, false);
                m_TexVictoryTitle.SetMainTexture("SpiritImage/", "spirit_fight_victory", true, true, false);

                var settleInfos = data.m_listInfo;
                var spiritsTeamPlayer = ClientSpirit.Singleton.spriteTeamInfo.m_listPlayer;
                // List.Find returns null when no team member has the first settle entry's role ID;
                // info is used below without a check.
                SpritePlayerInfo info = spiritsTeamPlayer.Find(s => s.m_PlayerBaseInfo.m_nRoleID == settleInfos[0].m_nRoleID);
                // The second member is looked up only when the settlement has two entries.
                SpritePlayerInfo otherInfo = settleInfos.Count > 1 ? spiritsTeamPlayer.Find(s => s.m_PlayerBaseInfo.m_nRoleID == settleInfos[1].m_nRoleID) : null;
                // Cell 0 always shows the local player. For example, with settle entries [B, A]
                // and the local role A, the lookup finds B, so the cell gets settleInfos[1]
                // together with otherInfo.
                if (info.m_PlayerBaseInfo.m_nRoleID == ClientPlayer.Singleton.RoleInfo.RoleID)
                {
                    m_Players[0].SetInfoEx(0, settleInfos[0], info, data.m_nExp);
                }
                else
                {
                    m_Players[0].SetInfoEx(0, settleInfos[1], otherInfo, data.m_nExp);
                }

                // Clothes are taken from info, the first settle entry's member, which is not
                // necessarily the local player.
                var items = new System.Collections.Generic.List<ClientData.ClientItemData>();
                foreach (var item in info.m_mapClothes)
                {
                    var itemCfg = Config_t_item.Singleton.GetConfig(item.Key);
                    // An item is dropped only when its config exists with f_Type1 0 and f_Type2
                    // 0x19; items with no config are kept.
                    if (itemCfg == null || itemCfg.f_Type1 != 0 || itemCfg.f_Type2 != 0x19)
                    {
                        items.Add(ClientData.ClientItemData.CreateItem(item.Key));
                    }
                }

                if (settleInfos.Count > 1)
                {
                    var otherItems = new System.Collections.Generic.List<ClientData.ClientItemData>();
                    foreach (var item in otherInfo.m_mapClothes)
                    {
                        otherItems.Add(ClientData.ClientItemData.CreateItem(item.Key));
                    }
                    // The coroutine runs on GameDefine.Mono rather than on this window, so
                    // deactivating the window does not stop it.
                    GameDefine.Mono.StartCoroutine(m_TexCtrl.ShowDoubleCharacter(info.m_nModelID, items, otherInfo.m_nModelID, otherItems, "dance_win", "qinglv_pose_L_01", "qinglv_pose_R_01"));

                }
                else
                {
                    m_TexCtrl.ShowCharacter(info.m_nModelID, items, null, "dance_win", "guanjun", null, false);
                }

                // Each reward gets a fresh instance of the drop prefab under the grid. Reposition
                // runs once after all instances are added so they are laid out together.
                for (int i = 0, imax = data.m_listReward.Count; i < imax; ++i)
                {
                    var rwdGo = NGUITools.AddChild(m_DropGrid.gameObject, m_DropPrefab);
                    rwdGo.SetActive(true);
                    var curUI = rwdGo.GetComponent<UI_Cell_Spirit_Fight_Settlement_Item>();
                    curUI.SetInfo(data.m_listReward[i]);
                }

                m_DropGrid.Reposition();
            }
            else
            {
                if(room != null)
                room.battleSound.Play(SpriteBattle.BattleSound.SoundType.BattleFail);

                // The defeat path only loads textures and plays the sound; no player cells, models
                // or rewards are set.
                m_TexDefeatBg.SetMainTexture("SpiritImage/", "bg_spirit_fight_defeat", true, false, false);
                m_TexDefeatTitle.SetMainTexture("SpiritImage/", "spirit_fight_defeat", true, true, false);
            }
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
        }

        void OnClickReturn(GameObject go)
        {
            // The current room is quit before the spirit city is entered. The stage name and ID
            // come from the scene config of type Spirit, and the extend flag is set to Fight.
            AppInterface.RoomModule.QuitRoom();
            var sceneCfg = Config_t_scene.Singleton.GetSceneByType(ClientData.SceneType.Spirit);
            AppInterface.RoomModule.EnterRoom(Room.eRoomModel.SpiritCity,
                new Room.RoomParam()
                {
                    m_StageName = sceneCfg.f_Resources,
                    m_StageID = sceneCfg.f_SceneID,
                    extend = new Room.RoomParamExtend()
                    {
                        extendType = Room.ERoomParamExtend.Fight,
                        extend = true,
                    }
                });
        }

        System.Collections.IEnumerable openWnd()
        {
            yield return false;
        }

        void OnClickAgain(GameObject go)
        {
            // The retry request copies the team flag, open flag and chapter from the current team
            // settings and sends the local player's preset ID. The local player must be found in
            // the list, because info is dereferenced.
            var info = ClientSpirit.Singleton.spriteTeamInfo.m_listPlayer.Find(s => s.m_PlayerBaseInfo.m_nRoleID == ClientPlayer.Singleton.RoleInfo.RoleID);
            var set = ClientSpirit.Singleton.spriteTeamInfo.m_set;
            var data = new CreateSpriteTeamBase()
            {
                m_bTeam = set.m_bTeam,
                m_bOpen = set.m_bOpen,
                m_nChapterID = set.m_nChapterID,
            };
            ClientSpirit.Singleton.SendMsgPVPSpriteCreateTeam(data, info.m_spriteRole.m_nPresetID);
        }

        void OnCreateTeamRes()
        {
            // In solo mode the power check uses f_SingleConsumes. In team mode no check is made
            // here; the team info window is opened with no invite and this window as the hide
            // flag.
            if (!ClientSpirit.Singleton.spriteTeamInfo.m_set.m_bTeam)
            {
                var cost = ClientSpirit.Singleton.SpiritTrainerInfo.m_nPower;
                var maxCost = Config_t_spirit_fight_chapter.Singleton.GetConfig(ClientSpirit.Singleton.spriteTeamInfo.m_set.m_nChapterID).f_SingleConsumes;
                // The start condition is power >= f_SingleConsumes, so equal power is enough;
                // otherwise the player is offered the stamina purchase instead.
                if (cost >= maxCost)
                {
                    ClientSpirit.Singleton.SendMsgPVPSpriteStart();
                    // The start request is sent before this window closes.
                    Close();
                }
                else
                {
                    UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("副本体力不足，是否购买"), () =>
                        {
                            UI_BuyGoldWnd.Create(UI_BuyGoldWnd.CurrencyType.BattleApt);
                        }
                    );
                }
            }
            else
            {
                UI_Spirit_Fight_TeamInfoWnd.Create(0, m_UIID);
            }
        }

        /// <summary>
        /// The spirit-up, skill-up and break buttons all open the same cultivate window.
        /// </summary>
        void OnClickSpiritUp(GameObject go)
        {
            UI_SpiritCultivateWnd.Create(UIFlag.none);
        }

        void OnClickSkillUp(GameObject go)
        {
            UI_SpiritCultivateWnd.Create(UIFlag.none);
        }

        void OnClickSpiritBreak(GameObject go)
        {
            UI_SpiritCultivateWnd.Create(UIFlag.none);
        }
    }
}
