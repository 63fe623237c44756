/*
 * Shows the current sacrifice stage held by ClientDanceRegiment and lets the player start a normal
 * or a quick sacrifice. On show, the window loads its background and fills in the mode,
 * difficulty, song, score progress and two reward grids. It then requests the stage ranking, and
 * the rank response redraws the rank rows, the button colours and any stage or god completion
 * tips. A button click sends a sacrifice request and records whether it was quick in isQuickFeta.
 * FetaRes reads that flag to either build a DanceParameter and start the dance, or request the
 * ranking again. Loaded textures are kept across shows and released in OnHideWnd.
 */
using System;
using System.Collections.Generic;
using Common;
using Common.Messenger;

using ClientData;
using Dance;
using Modules.UI;
using JallaRa;
using UnityEngine;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    /// <summary>
    /// 祭祀入口界面
    /// </summary>
    public sealed class UI_FetaStartWnd : UI_GuardianAngleParentWnd
    {
        /// <summary>
        /// Background texture; ShowBG sets it when assetItem finishes loading, and OnHideWnd clears
        /// it.
        /// </summary>
        [SerializeField]
        private UITexture texBG;
        [SerializeField]
        private GameObject quickFetaBtn;
        [SerializeField]
        private GameObject fetaBtn;
        [SerializeField]
        private UISprite modelSpr;
        [SerializeField]
        private UILabel songNameLbl;
        [SerializeField]
        private UILabel fetaDegreeLbl;
        [SerializeField]
        private UISprite fetaDegreeSpr;
        [SerializeField]
        private UILabel fetaDegreePercentLbl;
        [SerializeField]
        private UILabel diffLevelLbl;
        [SerializeField]
        private UIGrid fetaRewardGrid;
        [SerializeField]
        private UIGrid overFetaRewardGrid;
        /// <summary>
        /// Shows the remaining sacrifice count; refreshed on every ShowInfo and after each
        /// successful sacrifice.
        /// </summary>
        [SerializeField]
        private BuyFetaTimesCtrl timesCtrl;
        [SerializeField]
        private UITexture noPlayerTex;
        [SerializeField]
        private GameObject rankPlayerNode;
        /// <summary>
        /// Fixed rank slots; their count caps how many ranking entries RefreshRankList can show.
        /// </summary>
        [SerializeField]
        private StageRankItemCtrl[] rankItemArray;

        /// <summary>
        /// Built once in InitWndOnStart from every scene config whose f_SceneType is 2;
        /// GetRandomScene picks from it.
        /// </summary>
        private List<Item_t_scene> m_danceScenes;
        /// <summary>
        /// Reward controls for each grid. RefreshRewardInfo appends to these lists and never
        /// removes from them, so controls are reused on later refreshes.
        /// </summary>
        private List<GoodsItemCtrl> goodsFinished = new List<GoodsItemCtrl>();
        private List<GoodsItemCtrl> goodsFeta = new List<GoodsItemCtrl>();
        /// <summary>
        /// Config of the current stage, looked up from CurrGodSacrificeInfo.m_nStageID in ShowInfo.
        /// </summary>
        private Item_t_god_sacrifice sacrificeCfg;
        private eDanceGameMode CurrGameModel;
        /// <summary>
        /// Created on first ShowBG and reused until OnHideWnd destroys it and sets it to null.
        /// </summary>
        private MainImageAssetItem assetItem;
        private MainImageAssetItem noPlayerAssetItem;
        /// <summary>
        /// Set by SendMsgFate before the request goes out; FetaRes reads it to choose between
        /// entering the dance and refreshing the ranking.
        /// </summary>
        private bool isQuickFeta = false;
        /// <summary>
        /// Button sprites, fetched with GetComponent on first use and cached.
        /// </summary>
        private UISprite fetaBtnSpr;
        private UISprite quickFetaBtnSpr;

        /// <summary>
        /// GetStageRank checks this flag so that a rank request is sent only while this window is
        /// showing.
        /// </summary>
        protected override UIFlag UIFlag => UIFlag.ui_start_feta;

        /// <summary>
        /// Destroys both loaded textures and nulls the fields, so the next ShowBG or
        /// RefreshRankList creates fresh asset items.
        /// </summary>
        public override void OnHideWnd ()
        {
            base.OnHideWnd ();
            if (assetItem != null) {
                assetItem.Destroy ();
                assetItem = null;
                // Drops the widget's reference to the texture that was just destroyed.
                this.texBG.mainTexture = null;
            }
            if (noPlayerAssetItem != null) {
                noPlayerAssetItem.Destroy ();
                noPlayerAssetItem = null;
                this.noPlayerTex.mainTexture = null;
            }
        }
       
        /// <summary>
        /// The button handlers are wired once here, so later shows do not stack duplicate click
        /// callbacks.
        /// </summary>
        public override void InitWndOnAwake ()
        {
            base.InitWndOnAwake ();
            UIEventListener.Get (fetaBtn).onClick = OnClickFetaBtn;
            UIEventListener.Get (quickFetaBtn).onClick = OnClickQuickFetaBtn;
            SafeArea.AddComponent (base.transform.Find ("Panel/AnchorR"), ESafeArea.Right);
            SafeArea.AddComponent (base.transform.Find ("Panel/AchorL"), ESafeArea.Left);
            SafeArea.AddComponent (base.transform.Find ("Panel/AchorTL"), ESafeArea.Left);
            // The extra string list is passed to SafeArea together with the currency anchor,
            // naming a child path under that anchor.
            SafeArea.AddComponent (base.transform.Find ("UI_CommonCurrency/Panel_20/Anchor_TR"), ESafeArea.Right, new List<string> () { "CurrencyRoot/Sprite_TopCurrencyBG" });
        }

        /// <summary>
        /// Scenes are collected once per window instance, not on each show.
        /// </summary>
        public override void InitWndOnStart ()
        {
            base.InitWndOnStart ();
            m_danceScenes = new List<Item_t_scene> ();
            foreach (KeyValuePair<uint, Item_t_scene> item in Config_t_scene.Singleton.configDic) {
                if (item.Value.f_SceneType == 2) {
                    m_danceScenes.Add (item.Value);
                }
            }
        }

        /// <summary>
        /// Each listener added here has a RemoveListener in RemoveMessage with the same key and the
        /// same handler.
        /// </summary>
        public override void RegisterMessage ()
        {
            base.RegisterMessage ();
            Messenger<GameMsg_S2C_God_SacrificeRes>.AddListener ("God_SacrificeRes", FetaRes);
            Messenger<GameMsg_S2C_God_SyncSacrificeInfo>.AddListener ("God_SyncSacrificeInfo", SyncSacrificeInfo);
            Messenger.AddListener ("GetStageRankRes", GetStageRankRes);
            Messenger<ERequestToStartRes>.AddListener(ClientRoom.str_CallbackRequestToStartRes, RoomStartHandle);
            Messenger.AddListener("BuyFetaTimesRes", BuyFetaTimesRes);
        }

        /// <summary>
        /// The keys and handlers must match RegisterMessage exactly, or the handler stays
        /// subscribed after the window goes away.
        /// </summary>
        public override void RemoveMessage ()
        {
            base.RemoveMessage ();
            Messenger<GameMsg_S2C_God_SacrificeRes>.RemoveListener ("God_SacrificeRes", FetaRes);
            Messenger<GameMsg_S2C_God_SyncSacrificeInfo>.RemoveListener ("God_SyncSacrificeInfo", SyncSacrificeInfo);
            Messenger.RemoveListener ("GetStageRankRes", GetStageRankRes);
            Messenger<ERequestToStartRes>.RemoveListener(ClientRoom.str_CallbackRequestToStartRes, RoomStartHandle);
            Messenger.RemoveListener("BuyFetaTimesRes", BuyFetaTimesRes);
        }

        /// <summary>
        /// Background and info are refreshed on every show, because the sacrifice state can change
        /// between shows.
        /// </summary>
        public override void OnShowWnd (UIWndData wndData)
        {
            base.OnShowWnd (wndData);
            ShowBG();
            ShowInfo ();
        }

        /// <summary>
        /// Reuses the existing asset item if there is one. The texture is assigned only inside the
        /// Load callback.
        /// </summary>
        private void ShowBG()
        {
            if(assetItem == null)
            {
                assetItem = new MainImageAssetItem("UI_BG/", "IdolCompeteBg");
            }
            assetItem.Load(() =>
            {
                this.texBG.mainTexture = assetItem.TexObject;
            });
        }

        /// <summary>
        /// Hides the placeholder image, the rank node and every rank row first, so stale rankings
        /// are not visible while the new rank request is pending. If CurrGodSacrificeInfo is null,
        /// only this reset and the times refresh happen.
        /// </summary>
        private void ShowInfo ()
        {
            NGUITools.SetActive(noPlayerTex.cachedGameObject, false);
            NGUITools.SetActive(rankPlayerNode, false);
            HideAllRankItem ();
            GetStageRank ();
            timesCtrl.RefreshLeftTimes();
            if (CSingleton<ClientDanceRegiment>.Singleton.CurrGodSacrificeInfo != null) {
                GodSacrificeInfo info = CSingleton<ClientDanceRegiment>.Singleton.CurrGodSacrificeInfo;
                sacrificeCfg = Config_t_god_sacrifice.Singleton.GetConfig (info.m_nStageID);
                if (null != sacrificeCfg) {
                    // The f_Pattern value is cast to the enum, and the enum's name gets "_small"
                    // appended to form the sprite name (mode name M gives "M_small").
                    CurrGameModel = (eDanceGameMode)(int)(sacrificeCfg.f_Pattern);
                    modelSpr.spriteName = string.Format("{0}_small", CurrGameModel);
                    // Only difficulties 1, 2 and 3 set the label; any other value leaves the text
                    // from the previous show.
                    if (sacrificeCfg.f_Difficulty == 1)
                        diffLevelLbl.text = Localization.Get("简单");
                    else if (sacrificeCfg.f_Difficulty == 2)
                        diffLevelLbl.text = Localization.Get("普通");
                    else if (sacrificeCfg.f_Difficulty == 3)
                        diffLevelLbl.text = Localization.Get("困难");
                    // The per-play rewards (f_EveryReward_D) go to fetaRewardGrid, and the stage
                    // finish rewards (the default isFinish = true) go to overFetaRewardGrid.
                    RefreshRewardInfo (sacrificeCfg, fetaRewardGrid, ref goodsFeta, false);
                    RefreshRewardInfo (sacrificeCfg, overFetaRewardGrid, ref goodsFinished);
                }
                // If no music config matches m_nMusicID, the song label keeps its old text.
                Item_t_music mcfg = Config_t_music.Singleton.GetConfigById (info.m_nMusicID);
                if (mcfg != null) {
                    songNameLbl.text = mcfg.f_Name;
                }
                RefreshDegree ();
            }
        }

        /// <summary>
        /// Shows score against target as text, as a fill ratio, and as a whole percent cut off
        /// rather than rounded. Example: score 37 and target 200 give "37/200", a fill of 0.185,
        /// and 18.5 formatted as "18.500000", which becomes "18%". A score of 199 out of 200 (99.5)
        /// shows "99%".
        /// </summary>
        private void RefreshDegree ()
        {
            uint currScore = CSingleton<ClientDanceRegiment>.Singleton.CurrGodSacrificeInfo.m_nScore;
            uint targetScore = CSingleton<ClientDanceRegiment>.Singleton.CurrGodSacrificeInfo.m_nTarget;
            fetaDegreeLbl.text = string.Format ("{0}/{1}", currScore, targetScore);
            double percent = Convert.ToDouble(currScore) / Convert.ToDouble(targetScore);
            fetaDegreeSpr.fillAmount = (float)(Convert.ToDouble(currScore) / Convert.ToDouble(targetScore));
            if (percent > 0) {
                // The percent label is set only when the formatted text contains "."; everything
                // before the first "." is kept and "%" is appended.
                string percentStr = (percent * 100).ToString("0.000000");
                if(percentStr.Contains("."))
                    this.fetaDegreePercentLbl.text = percentStr.Substring(0, percentStr.IndexOf(".")) + "%";
            }
            else {
                // A percent that is zero, or NaN when both score and target are 0, fails the > 0
                // test and lands here.
                this.fetaDegreePercentLbl.text = "0%";
            }
        }

        /// <summary>
        /// The normal button is white when sacrifice times remain. The quick button also needs
        /// hadFetaCurrStage. Otherwise each is black. These are the same conditions the two click
        /// handlers check.
        /// </summary>
        private void RefresnFetaBtnsStatus()
        {
            Color col;
            col = CSingleton<ClientDanceRegiment>.Singleton.HasGodFetaTimes ? Color.white : Color.black;
            SetFetaBtnStatus(col);

            col = CSingleton<ClientDanceRegiment>.Singleton.HasGodFetaTimes && CSingleton<ClientDanceRegiment>.Singleton.hadFetaCurrStage ? Color.white : Color.black;
            SetQuickFetaBtnStatus(col);
        }

        private void SetFetaBtnStatus(Color col)
        {
            if (null == fetaBtnSpr)
            {
                fetaBtnSpr = fetaBtn.GetComponent<UISprite>();
            }
            // The sprite is chosen from HasGodFetaTimes on its own, whatever colour is passed in.
            fetaBtnSpr.spriteName = CSingleton<ClientDanceRegiment>.Singleton.HasGodFetaTimes ? "new/bg_btn_2" : "new/bg_btn_1";
            fetaBtnSpr.color = col;
        }

        private void SetQuickFetaBtnStatus(Color col)
        {
            if (null == quickFetaBtnSpr)
            {
                quickFetaBtnSpr = quickFetaBtn.GetComponent<UISprite>();
            }
            quickFetaBtnSpr.color = col;
        }

        /// <summary>
        /// Hides every child of the grid, parses the chosen reward string, creates only as many new
        /// controls as the grid's children fall short of the item count, and then shows the first
        /// min(items, controls) entries. Example: 2 existing children and 5 items create 3 controls
        /// and show all 5; a later refresh with 3 items creates none and shows the first 3. The
        /// count uses the grid's child count, so it relies on the grid's children being the
        /// controls in goodList.
        /// </summary>
        private void RefreshRewardInfo (Item_t_god_sacrifice cfg, UIGrid grid, ref List<GoodsItemCtrl> goodList, bool isFinish = true)
        {
            if (null != cfg && null != grid) {
                if (grid.transform.childCount > 0) {
                    // Hiding everything first keeps controls left over from a longer earlier
                    // reward list hidden.
                    NGUITools.SetActiveChildren (grid.gameObject, false);
                }
                List<GameHelper.RewardItem> items = GameHelper.ParseRewards (isFinish ? cfg.f_StageFinishRewards : cfg.f_EveryReward_D);
                int needCount = items.Count - grid.transform.childCount;
                for (int i = 0; i < needCount; i++) {
                    GoodsItemCtrl ctrl = GoodsItemCtrl.Create (grid.gameObject);
                    goodList.Add (ctrl);
                    ctrl.SetScale (GoodsItemCtrl.minScale);
                }
                for (int i = 0, max = Mathf.Min (items.Count, goodList.Count); i < max; i++) {
                    goodList [i].Show (items [i]);
                }
                // Lays the grid out again after controls were added or changed.
                grid.Reposition ();
            }
        }


        /// <summary>
        /// Does nothing when no sacrifice times remain, matching the black button colour set in
        /// RefresnFetaBtnsStatus.
        /// </summary>
        private void OnClickFetaBtn (GameObject go)
        {
            if (CSingleton<ClientDanceRegiment>.Singleton.HasGodFetaTimes) {
                SendMsgFate (false, CSingleton<ClientDanceRegiment>.Singleton.CurrGodSacrificeInfo.m_nStageID);
            }
        }

        private void OnClickQuickFetaBtn (GameObject go)
        {
            if (CSingleton<ClientDanceRegiment>.Singleton.HasGodFetaTimes && CSingleton<ClientDanceRegiment>.Singleton.hadFetaCurrStage) {
                SendMsgFate (true, CSingleton<ClientDanceRegiment>.Singleton.CurrGodSacrificeInfo.m_nStageID);
            }
        }

        private void HideAllRankItem ()
        {
            for (int i = 0, length = rankItemArray.Length; i < length; i++) {
                rankItemArray [i].Hide ();
            }
        }

        /// <summary>
        /// Shows up to rankItemArray.Length entries from StageRankList. Example: 5 slots and 3
        /// entries fill slots 0 to 2. With no entries, it loads the placeholder image and shows it
        /// instead of the rank node.
        /// </summary>
        private void RefreshRankList ()
        {
            int showCount = Mathf.Min (rankItemArray.Length, CSingleton<ClientDanceRegiment>.Singleton.StageRankList.Count);
            if (showCount <= 0) {
                if (noPlayerAssetItem == null) {
                    noPlayerAssetItem = new MainImageAssetItem("UI_BG/", "dabai_xiaohuli_1");
                }
                // The placeholder asset item is created once and reused until OnHideWnd destroys
                // it.
                noPlayerAssetItem.Load(() =>
                {
                    this.noPlayerTex.mainTexture = noPlayerAssetItem.TexObject;
                });
            }
            else {
                for (int i = 0; i < showCount; i++) {
                    rankItemArray [i].ShowInfo (CSingleton<ClientDanceRegiment>.Singleton.StageRankList [i]);
                }
            }
            NGUITools.SetActive (noPlayerTex.cachedGameObject, showCount <= 0);
            NGUITools.SetActive (rankPlayerNode, showCount > 0);
        }


        /// <summary>
        /// Sends the rank request only while this window is showing and a current sacrifice exists.
        /// GetStageRankRes, subscribed to "GetStageRankRes", redraws from the singleton's
        /// StageRankList.
        /// </summary>
        private void GetStageRank ()
        {
            if (UIManager.IsUIShowing (UIFlag) && null != CSingleton<ClientDanceRegiment>.Singleton.CurrGodSacrificeInfo) {
                GameMsg_C2S_God_GetStageInfo msg = new GameMsg_C2S_God_GetStageInfo ();
                msg.m_nStageID = CSingleton<ClientDanceRegiment>.Singleton.CurrGodSacrificeInfo.m_nStageID;
                CSingleton<ClientDanceRegiment>.Singleton.SendMsg_GetStageRank (msg);
            }
        }

        /// <summary>
        /// Rank rows, button colours, then tips. ShowTips may switch to the guardian angel window.
        /// </summary>
        private void GetStageRankRes ()
        {
            RefreshRankList ();
            RefresnFetaBtnsStatus();
            ShowTips ();
        }

        /// <summary>
        /// Calls RefreshGodFeteStart with the current god and stage ids before sending, and turns
        /// on the wait indicator, which FetaRes turns off. Both callers pass the current stage id
        /// as stageId.
        /// </summary>
        private void SendMsgFate (bool isQuick, ushort stageId)
        {
            if (null != CSingleton<ClientDanceRegiment>.Singleton.CurrGodSacrificeInfo) {
                CSingleton<ClientDanceRegiment>.Singleton.RefreshGodFeteStart(CSingleton<ClientDanceRegiment>.Singleton.CurrGodSacrificeInfo.m_nGodID, CSingleton<ClientDanceRegiment>.Singleton.CurrGodSacrificeInfo.m_nStageID);
                isQuickFeta = isQuick;
                UIMessageMgr.ShowMsgWait (true);
                GameMsg_C2S_God_Sacrifice msg = new GameMsg_C2S_God_Sacrifice ();
                msg.isQuick = isQuick;
                msg.m_nStageID = stageId;
                CSingleton<ClientDanceRegiment>.Singleton.SendMsgGod_Sacrifice (msg);
            }
        }

        /// <summary>
        /// Compares FeteStartTmpData against the current sacrifice info. A new god, or a new stage
        /// that is the god's last, shows the all-stages-finished message and opens
        /// ui_guardian_angle. Any other new stage shows the stage-finished message with the mode
        /// name. When FeteStartTmpData is null, RefreshGodFeteStart is only called with the current
        /// ids. If it exists but reports neither a new god nor a new stage, nothing is done.
        /// </summary>
        private void ShowTips()
        {
            if (CSingleton<ClientDanceRegiment>.Singleton.FeteStartTmpData != null)
            {
                if (CSingleton<ClientDanceRegiment>.Singleton.FeteStartTmpData.CheckIsNewGod(CSingleton<ClientDanceRegiment>.Singleton.CurrGodSacrificeInfo.m_nGodID))
                {
                    // The god name comes from the ids stored in FeteStartTmpData, not from the
                    // current info, which may already point to the next god.
                    Item_t_god cfg = Config_t_god.Singleton.GetConfig(CSingleton<ClientDanceRegiment>.Singleton.FeteStartTmpData.godId);
                    if (cfg != null)
                    {
                        UIMessageMgr.ShowMessageBoxOnlyOK(string.Format(Localization.Get("FinishAllGodStage"), cfg.f_GodName));
                    }
                    CSingleton<ClientDanceRegiment>.Singleton.RefreshGodFeteStart(CSingleton<ClientDanceRegiment>.Singleton.CurrGodSacrificeInfo.m_nGodID, CSingleton<ClientDanceRegiment>.Singleton.CurrGodSacrificeInfo.m_nStageID);
                    UIManager.ShowUISync(UIFlag.ui_guardian_angle, UIFlag.ui_feta, UIFlag.none, true, null, m_UIID);
                }
                else if (CSingleton<ClientDanceRegiment>.Singleton.FeteStartTmpData.CheckIsNewStage(CSingleton<ClientDanceRegiment>.Singleton.CurrGodSacrificeInfo.m_nStageID))
                {
                    if (CSingleton<ClientDanceRegiment>.Singleton.FeteStartTmpData.CheckIsCurrGodLastStage())
                    {
                        Item_t_god cfg = Config_t_god.Singleton.GetConfig(CSingleton<ClientDanceRegiment>.Singleton.FeteStartTmpData.godId);
                        if (cfg != null)
                        {
                            UIMessageMgr.ShowMessageBoxOnlyOK(string.Format(Localization.Get("FinishAllGodStage"), cfg.f_GodName));
                        }
                        CSingleton<ClientDanceRegiment>.Singleton.RefreshGodFeteStart(CSingleton<ClientDanceRegiment>.Singleton.CurrGodSacrificeInfo.m_nGodID, CSingleton<ClientDanceRegiment>.Singleton.CurrGodSacrificeInfo.m_nStageID);
                        UIManager.ShowUISync(UIFlag.ui_guardian_angle, UIFlag.ui_feta, UIFlag.none, true, null, m_UIID);
                    }
                    else
                    {
                        Item_t_god_sacrifice cfg = Config_t_god_sacrifice.Singleton.GetConfig(CSingleton<ClientDanceRegiment>.Singleton.FeteStartTmpData.stageId);
                        if (cfg != null)
                        {
                            // The enum member name of the stage mode is used as the localization
                            // key.
                            string nameStr = Localization.Get(((eDanceGameMode)(int)cfg.f_Pattern).ToString());
                            UIMessageMgr.ShowMessageBoxOnlyOK(string.Format(Localization.Get("FinishGodStage"), nameStr));
                        }
                        CSingleton<ClientDanceRegiment>.Singleton.RefreshGodFeteStart(CSingleton<ClientDanceRegiment>.Singleton.CurrGodSacrificeInfo.m_nGodID, CSingleton<ClientDanceRegiment>.Singleton.CurrGodSacrificeInfo.m_nStageID);
                    }
                }
            }
            else
            {
                CSingleton<ClientDanceRegiment>.Singleton.RefreshGodFeteStart(CSingleton<ClientDanceRegiment>.Singleton.CurrGodSacrificeInfo.m_nGodID, CSingleton<ClientDanceRegiment>.Singleton.CurrGodSacrificeInfo.m_nStageID);
            }
        }

        /// <summary>
        /// Turns off the wait indicator. A nonzero message code is shown as a tip and stops here.
        /// On success, buttons, progress and the remaining count are refreshed. A normal sacrifice
        /// then enters the dance, while a quick one requests the ranking, whose response also runs
        /// ShowTips.
        /// </summary>
        private void FetaRes (GameMsg_S2C_God_SacrificeRes res)
        {
            UIMessageMgr.ShowMsgWait (false);
            if (!res.m_nMsgCode.Equals (0)) {
                UIMessageMgr.ShowMessageTipsById (res.m_nMsgCode.ToString ());
                return;
            }
            RefresnFetaBtnsStatus();
            RefreshDegree ();
            timesCtrl.RefreshLeftTimes();
            if (!isQuickFeta) {
                EnterDanceRoom ();
            }
            else {
                GetStageRank ();
            }
        }

        /// <summary>
        /// Any server sync of the sacrifice state redraws the whole info panel, which also requests
        /// the ranking again.
        /// </summary>
        private void SyncSacrificeInfo (GameMsg_S2C_God_SyncSacrificeInfo msg)
        {
            ShowInfo ();
        }

        /// <summary>
        /// Turns off the wait indicator and enters the dance only on success. Otherwise the result
        /// enum's name is localized and shown.
        /// </summary>
        private void RoomStartHandle(ERequestToStartRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res == ERequestToStartRes.ERequestToStartRes_Success)
            {
                EnterDanceRoom();
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.ToString()));
            }
        }
        /// <summary>
        /// Builds the dance parameters from the current room's chosen song, scene, level and boss,
        /// with the local player's room data as the only dancer. It creates the temporary
        /// settlement first, then stops the BGM, leaves the room and starts the dance in the chosen
        /// game mode.
        /// </summary>
        private void EnterDanceRoom()
        {
            CSingleton<ClientDanceRegiment>.Singleton.CreateTmpGodFetaSettlement();
            ClientRoomInfo roomInfo = CSingleton<ClientRoom>.Singleton.CurrRoomInfo;
            roomInfo.isEnterDance = true;
            roomInfo.ResetAllDancersWaiteState();

            DanceParameter danceParameter = new DanceParameter();
            danceParameter.MusicID = roomInfo.chooseSongId;

            // Cleared before the add, so the list holds exactly one dancer, the local player.
            danceParameter.DancePlayerDataList.Clear();
            danceParameter.DancePlayerDataList.Add(CSingleton<ClientRoom>.Singleton.GetSelfRoomData());

            var cfg = Config_t_scene.Singleton.GetConfig((uint)roomInfo.chooseSceneId);
            danceParameter.StageName = cfg.f_Resources;
            danceParameter.CameraEffects = cfg.f_CameraEffects;
            danceParameter.difficulty = (byte)roomInfo.chooseGameLevel;
            danceParameter.BossId = roomInfo.bossId;
            danceParameter.gameType = eDanceGameType.Common;
            // Stores the game type on ClientRoom as well, so the room singleton agrees with the
            // parameters passed to the dance.
            CSingleton<ClientRoom>.Singleton.currDanceGameType = danceParameter.gameType;

            AudioManager.Stop(eAudioChannel.BGM);
            AppInterface.RoomModule.QuitRoom();
            AppInterface.DanceModule.StartDance(roomInfo.chooseGameMode, danceParameter);
        }


        /// <summary>
        /// Random.Range with int bounds excludes the upper bound, so for a non-empty list the index
        /// is always in range.
        /// </summary>
        private Item_t_scene GetRandomScene()
        {
            int skinRandom = UnityEngine.Random.Range(0, m_danceScenes.Count);
            return m_danceScenes[skinRandom];
        }
        
        /// <summary>
        /// After buying more sacrifice times, only the button states change.
        /// </summary>
        private void BuyFetaTimesRes()
        {
            RefresnFetaBtnsStatus();
        }
    }
}
