/*
 * A rules popup shown before a spirit catch mini-game. It is shown with a SpiritGameExData and
 * sets a title and loads a help image chosen by the game mode. It also shows how many spirit balls
 * the player holds. OK blocks the request when no balls are held and otherwise sends a catch
 * request behind a wait indicator. A successful catch reply opens the window for that mode and
 * closes this one, while an error reply shows a message and closes. A start-dance result either
 * starts the dance from the current room or ends the catch.
 */
using Common;
using Common.Messenger;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;
using Dance;
using ClientData;

namespace Modules.UI
{
    public sealed class UI_SpiritGameHelpWnd : UI_PopupWnd
    {
        [SerializeField]
        UITextureEx m_Tex_PanelBG;

        [SerializeField]
        UITexture txHelp;

        [SerializeField]
        UILabel lblTitle;

        [SerializeField]
        UILabel lblSpiritBallCount;

        /// <summary>
        /// The image loaded for the current mode; OnHideWnd releases it.
        /// </summary>
        MainImageAssetItem helpAsset;

        SpiritGameExData gameExData;

        /// <summary>
        /// Read once when the window is shown; OK checks this snapshot and does not requery.
        /// </summary>
        uint curSpiritBallCount;

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_spirit_game_help;
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();

            // 抓取精灵回包
            Messenger<uint>.AddListener("OnSpriteCatchRes", OnSpiritCatchRes);
            Messenger<ERequestToStartRes>.AddListener(ClientRoom.str_CallbackRequestToStartRes, OnStartDanceRes);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();

            Messenger<uint>.RemoveListener("OnSpriteCatchRes", OnSpiritCatchRes);
            Messenger<ERequestToStartRes>.RemoveListener(ClientRoom.str_CallbackRequestToStartRes, OnStartDanceRes);
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            // A direct cast, so ExData of another type throws InvalidCastException.
            gameExData = (SpiritGameExData)wndData.ExData;

            // Only four modes set a title; any other mode leaves the label's previous text.
            if(gameExData.gameModel == eSpiritCatchType.Destiny)
            {
                lblTitle.text = Localization.Get("命运之轮规则");
            }
            else if(gameExData.gameModel == eSpiritCatchType.SlotMachine)
            {
                lblTitle.text = Localization.Get("精灵乐透规则");
            }
            else if(gameExData.gameModel == eSpiritCatchType.SportsMeeting)
            {
                lblTitle.text = Localization.Get("精灵赛跑规则");
            }
            else if(gameExData.gameModel == eSpiritCatchType.Test)
            {
                lblTitle.text = Localization.Get("精灵的考验规则");
            }

            // The mode's byte value names the image; a mode whose byte value is 3 loads
            // "SpiritGameHelp_3" from "SpiritImage/".
            string path = string.Format("SpiritGameHelp_{0}", ((byte)gameExData.gameModel).ToString());
            helpAsset = new MainImageAssetItem("SpiritImage/", path, true, true);
            helpAsset.Load(() =>
            {
                // Runs when the load completes, so the texture may show up after the window is
                // already open.
                txHelp.mainTexture = helpAsset.TexObject;
            });

            m_Tex_PanelBG.SetMainTexture("CommonTex/", "panel_bg_new");

            curSpiritBallCount = CSingleton<ClientItem>.Singleton.GetItemAllCount(Config_t_consume.Singleton.GetConsumeItemID(Config_t_consume.eConsumeItemType.SpriteBall));
            // The label shows a fixed 1 against the count held, so holding 5 balls shows "1/5".
            lblSpiritBallCount.text = string.Format("1/{0}", curSpiritBallCount);
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();

            if(helpAsset != null)
            {
                // The texture reference is cleared before the asset is destroyed, and the field is
                // nulled so a second hide does nothing.
                txHelp.mainTexture = null;
                helpAsset.Destroy();
                helpAsset = null;
            }
        }

        protected override void OnClickBtnOk(GameObject go)
        {
            // Only a count of exactly zero blocks the request; the message lists where the ball
            // item can be obtained.
            if(curSpiritBallCount == 0)   // 检查是否有精灵球
            {
                Item_t_item itemInfo = Config_t_item.Singleton.GetConfig(Config_t_consume.Singleton.GetConsumeItemID(Config_t_consume.eConsumeItemType.SpriteBall));
                UIMessageMgr.ShowMessageBoxOnlyOK(string.Format(Localization.Get("精灵球的数量不足，获取途径:{0}"), ItemCommonDef.GetItemGainPathString(itemInfo.f_GainPath)));
            }
            else
            {
                UIMessageMgr.ShowMsgWait(true, "");
                // The wait indicator stays up until OnSpiritCatchRes clears it.
                CSingleton<ClientSpirit>.Singleton.SendMsgSpiritCatch(gameExData.spiritPoint, gameExData.area);
            }
        }

        private void OnSpiritCatchRes(uint res)
        {
            UIMessageMgr.ShowMsgWait(false, "");

            // 0 means success; any other value is used as the localization key for the error text.
            if (res == 0)   // 成功
            {
                // Each mode opens its own window with different data: the whole ex data, the
                // spirit point or the spirit id. A success in any other mode leaves this window
                // open.
                if(gameExData.gameModel == eSpiritCatchType.Destiny)
                {
                    UI_SpiritWhellFortune.Create(gameExData);
                    CloseWnd();
                }
                else if(gameExData.gameModel == eSpiritCatchType.SlotMachine)
                {
                    UIManager.ShowUISync(UIFlag.ui_spirit, UIFlag.ui_spirit_lottery, UIFlag.ui_spirit, false, gameExData.spiritPoint);
                    CloseWnd();
                }
                else if(gameExData.gameModel == eSpiritCatchType.SportsMeeting)
                {
                    UIManager.ShowUISync(UIFlag.ui_spirit, UIFlag.ui_spirit_sports, UIFlag.ui_spirit, false, gameExData.spiritID);
                    CloseWnd();
                }
                else if(gameExData.gameModel == eSpiritCatchType.Test)
                {
                    UI_Spirit_Catch_New.Create(gameExData, ECatchSpriteNewDoTestType.ECatchSpriteNewDoTestType_DoTest);
                    CloseWnd();
                }
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.ToString()));
                CloseWnd();
            }
        }

        private void OnDoTestRes(GameMsg_S2C_Sprite_DoTestRes res)
        {
            UIMessageMgr.ShowMsgWait(false, "");

            // A non-success result shows the error, closes the window and ends the catch; a
            // success changes nothing beyond clearing the wait indicator.
            if(res.m_nRes != (byte)ERequestToStartRes.ERequestToStartRes_Success)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nRes.ToString()));
                CloseWnd();
                CSingleton<ClientSpirit>.Singleton.SendMsgEndCatching();
                return;
            }
        }

        void OnStartDanceRes(ERequestToStartRes res)
        {
            if (res == ERequestToStartRes.ERequestToStartRes_Success)
            {
                // Set before BeginDance so the dance starts with quitting halfway disabled.
                CSingleton<ClientRoom>.Singleton.CanQuitHalfwayInDance = false;
                BeginDance();
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.ToString()));
                CloseWnd();
                // A failed start closes the window and tells ClientSpirit to end the catch, the
                // same steps OnDoTestRes takes on failure.
                CSingleton<ClientSpirit>.Singleton.SendMsgEndCatching();
            }
        }

        void BeginDance()
        {
            // The room info and the player's own room data are read here, before QuitRoom runs
            // below.
            ClientRoomInfo roomInfo = CSingleton<ClientRoom>.Singleton.CurrRoomInfo;
            var danceParam = new DanceParameter();
            danceParam.MusicID = roomInfo.chooseSongId;
            danceParam.gameType = eDanceGameType.SpiritOrdeal;
            danceParam.StageName = Config_t_scene.Singleton.GetConfig((uint)roomInfo.chooseSceneId).f_Resources;
            danceParam.difficulty = (byte)roomInfo.chooseGameLevel;
            // The dance has one participant, the local player's room data.
            danceParam.BossId = 0;

            // 添加人员数据
            danceParam.DancePlayerDataList.Add(CSingleton<ClientRoom>.Singleton.GetSelfRoomData());

            AudioManager.Stop(Common.eAudioChannel.BGM);
            AppInterface.RoomModule.QuitRoom();
            AppInterface.DanceModule.StartDance(eDanceGameMode.SpiritOrdeal, danceParam);
        }
    }
}
