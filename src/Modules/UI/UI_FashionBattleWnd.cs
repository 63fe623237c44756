/*
 * Runs the lobby screen of the fashion-battle (catwalk) mode. It shows the player's name, the
 * current stage, its entry cost and the open-time text, and it allows the start and rank buttons
 * only while the mode is open. Shared mode state lives in the ClientMiniGameFashionBattle
 * singleton. OnShowWnd refreshes that state and caches the current catwalk and stage rows, which
 * the Refresh methods and click handlers then read. Starting a match hides this window and calls
 * PlayGame on the fashion-battle main window opened alongside it. Going back tears the mode down
 * and restores the world map and world UI, and a server refresh message re-requests catwalk info
 * to update the stage and remaining plays.
 */
using System.Collections;
using AppearanceValueMatch;
using ClientData;
using Common;
using Common.Messenger;
using NewPlayer;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;
using UYooAsset;

namespace Modules.UI
{
    public class UI_FashionBattleWnd : UIWndBase
        {
            #region Inspecter

            [SerializeField] private UICharacterTextureCtrl m_CharacterCtr; //角色模型
            [SerializeField] private UILabel m_modelNameLabel; // 模特名字
            [SerializeField] private GameObject m_BtnGoBack; // 返回按钮
            [SerializeField] private GameObject BtnHelp; // 帮助
            [SerializeField] private GameObject m_btnRank; //排行榜
            [SerializeField] private UILabel m_battleLessTimeLabel; //比赛剩余时间
            [SerializeField] private UILabel m_timeInfoTitleLabel; //比赛剩余时间的标题
            [SerializeField] private UILabel m_timeInfoOpenTimeTitleLabel; //比赛剩余时间的开放时间标题
            [SerializeField] private UILabel m_battleLevelNameLabel; //比赛关卡名称
            [SerializeField] private GameObject m_startBattle; //开始比赛按钮
            [SerializeField] private UILabel m_battleCostLabel; //开始比赛消耗
            #endregion

            #region Variable

            protected override void SetWndFlag()
            {
                m_UIID = UIFlag.ui_fashion_battle;
            }

            /// <summary>
            /// Opens the window synchronously; OnShowWnd then does the set-up.
            /// </summary>
            public static void Create()
            {
                UIManager.ShowUISync(UIFlag.ui_fashion_battle, UIFlag.ui_fashion_battle, UIFlag.none);
            }

            /// <summary>
            /// Set by loadModel's callback and released in OnHideWnd.
            /// </summary>
            private UIPlayer mSelfCharacter;

            private Item_t_catwalk m_currentCatWalk;
            private Item_t_catwalk_stage m_currentCatWalkStage;
            #endregion


            #region Function

            /// <summary>
            /// Binds the back, rank and start buttons once, and anchors the rank button, the
            /// currency corners and the time panel to the device safe area; the Find paths must
            /// match the prefab hierarchy.
            /// </summary>
            public override void InitWndOnAwake()
            {
                UIEventListener.Get(m_BtnGoBack).onClick = OnClickBtnGoBack;
                UIEventListener.Get(m_btnRank).onClick = OnClickBtnRank;
                UIEventListener.Get(m_startBattle).onClick = OnClickBtnStartBattle;

                //安全区坐标赋值
                SafeArea.AddComponent(transform.Find(@"Panel_16/ButtonRank"), ESafeArea.Left);
                SafeArea.AddComponent(transform.Find(@"UI_CommonCurrency/Panel_18/Anchor_TL"), ESafeArea.Left);
                SafeArea.AddComponent(transform.Find(@"UI_CommonCurrency/Panel_18/Anchor_TR"), ESafeArea.Right);
                SafeArea.AddComponent(transform.Find(@"Panel_16/BattleTimeInfo"), ESafeArea.Right);
            }

            public override void OnShowWnd(UIWndData wndData)
            {
                base.OnShowWnd(wndData);
                // The world map is hidden here and shown again in OnClickBtnGoBack.
                Common.AppInterface.GUIModule.WorldMapCtrl.SetActive(false);
                
                // 设置UIWorld聊天
                UIWndBase uiWorld = UIManager.GetUIWnd(UIFlag.ui_world);
                if (uiWorld != null)
                {
                    uiWorld.SetActiveByRoot(false);
                }
                
                // The chat control stays visible over this screen and is created through the world
                // UI layer if it does not exist yet; starting a match hides it again.
                UIWndBase chatUI = UIManager.GetUIWnd(UIFlag.ui_world_chat_ctrl);
                if (chatUI != null)
                {
                    chatUI.SetActiveByRoot(true);
                }
                else
                {
                    UIManager.ShowUISync(UIFlag.ui_world, UIFlag.ui_world_chat_ctrl, UIFlag.ui_world);
                }
                
                // 检查当前是否有开启的秒赛
                CSingleton<ClientMiniGameFashionBattle>.Singleton.SetOpenStateCatWalk();
                // SetOpenStateCatWalk runs first, so OpenState and the current catwalk are up to
                // date before the stage is set from the stored stage ID and both rows are cached
                // for the handlers.
                CSingleton<ClientMiniGameFashionBattle>.Singleton.SetCurrentCatWalkStage(
                    CSingleton<ClientMiniGameFashionBattle>.Singleton.CurrentCatWalkStageId);
                m_currentCatWalk = CSingleton<ClientMiniGameFashionBattle>.Singleton.CurrentCatWalk;
                m_currentCatWalkStage = CSingleton<ClientMiniGameFashionBattle>.Singleton.CurrentCatWalkStage;
                
                // 设置模特名字
                m_modelNameLabel.text = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleName;

                // The level name and cost labels are filled only while the contest is Started; in
                // other states they keep whatever text they had.
                if (CSingleton<ClientMiniGameFashionBattle>.Singleton.OpenState ==
                    FashionBattleOpenState.Started)
                {
                    RefreshLevelNameLabel();
                    
                    RefreshCostLabel();
                }

                
                RefreshTime();
                
                // The main fashion-battle window is opened alongside this one; the start button
                // later hands control to it through PlayGame.
                UI_FashionBattleMainWnd.Create();
            }

            private void RefreshLevelNameLabel()
            {
                // Looks up the display name by the current stage's f_Stage_ID, so
                // CurrentCatWalkStage must be set beforehand.
                m_battleLevelNameLabel.text = CSingleton<ClientMiniGameFashionBattle>.Singleton.GetCatWalkNameByOrderId(CSingleton<ClientMiniGameFashionBattle>.Singleton.CurrentCatWalkStage.f_Stage_ID);
            }

            private void RefreshTime()
            {
                // Picks the title texts by open state: Started shows the current catwalk's tips,
                // WaitingToOpen shows the next catwalk's tips, and End empties the time text; any
                // other state leaves the labels unchanged.
                if (CSingleton<ClientMiniGameFashionBattle>.Singleton.OpenState == FashionBattleOpenState.Started)
                {
                    // 标题
                    m_timeInfoTitleLabel.text = Localization.Get("比美大赛进行中");
                    m_timeInfoOpenTimeTitleLabel.text = Localization.Get("开放时间:");
                    m_battleLessTimeLabel.text = Localization.Get(m_currentCatWalk.f_tips);
                }
                else if (CSingleton<ClientMiniGameFashionBattle>.Singleton.OpenState ==
                         FashionBattleOpenState.WaitingToOpen)
                {
                    m_timeInfoTitleLabel.text = Localization.Get("比美大赛暂未开放");
                    m_timeInfoOpenTimeTitleLabel.text = Localization.Get("下次开放时间:");
                    m_battleLessTimeLabel.text = Localization.Get(CSingleton<ClientMiniGameFashionBattle>.Singleton.NextCatWalk.f_tips);
                }
                else if (CSingleton<ClientMiniGameFashionBattle>.Singleton.OpenState == FashionBattleOpenState.End)
                {
                    m_timeInfoTitleLabel.text = Localization.Get("比美大赛暂未开放");
                    m_timeInfoOpenTimeTitleLabel.text = Localization.Get("敬请期待");
                    m_battleLessTimeLabel.text = "";
                }
            }

            private void RefreshCostLabel()
            {
                // Shows the current catwalk's f_cosume, the same value OnClickBtnStartBattle
                // compares against the player's Apt.
                m_battleCostLabel.text = m_currentCatWalk.f_cosume.ToString();
            }

            #region Register&RemoveMessage

            /// <summary>
            /// Both listeners must be removed with the same delegates in RemoveMessage, so change
            /// the two methods together.
            /// </summary>
            public override void RegisterMessage()
            {
                Messenger.AddListener(MessengerEventDef.AppearanceValueMatchLoadingCompleted, StartFunctionalGuidance);
                Messenger.AddListener("Str_Crosssky_Refresh", Crosssky_Refresh);
            }
            
            public override void RemoveMessage()
            {
                Messenger.RemoveListener(MessengerEventDef.AppearanceValueMatchLoadingCompleted, StartFunctionalGuidance);
                Messenger.RemoveListener("Str_Crosssky_Refresh", Crosssky_Refresh);
            }

            /// <summary>
            /// 检查比赛时间是否结束
            /// </summary>
            private void GoWorldWnd(bool isOpen)
            {
                // Only a closed contest (false) reaches the prompt, and its OK sends the player
                // back through OnClickBtnGoBack.
                if (isOpen == true)
                {
                    return;
                }
                
                // 提示确认框
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("不在比赛时间内"), () => OnClickBtnGoBack(null));
            }

            /// <summary>
            /// 请求跨服程序更新后，数据刷新
            /// </summary>
            private void Crosssky_Refresh()
            {
                // Re-requests catwalk info from the server; the reply is handled in
                // GetCatWalk_InfoRes.
                AppInterface.ClientHandle.SendMsg_GetCatWalk_Info(GetCatWalk_InfoRes);
            }

            private void GetCatWalk_InfoRes(GameMsg_S2C_CatWalk_InfoRes res)
            {
                // A message code of 0 is treated as success; any other code leaves the stage and
                // remaining plays unchanged.
                if (res.m_nMsgCode == 0)
                {
                    // The stage after the server's last finished stage becomes the current one.
                    CSingleton<ClientMiniGameFashionBattle>.Singleton.SetCurrentCatWalkStage(
                        CSingleton<ClientMiniGameFashionBattle>.Singleton.GetNextStage(res.m_nLastStageID));
                    
                    // Remaining plays are the play limit minus the plays used, clamped to the
                    // range 0 to limit; for example, a limit of 5 with 2 used gives 3.
                    CSingleton<ClientMiniGameFashionBattle>.Singleton.CurRemainingTimes = Mathf.Clamp(
                        (int)(CSingleton<ClientMiniGameFashionBattle>.Singleton.CurrentCatWalk.f_PlayLimit -
                              res.m_nNum), 0,
                        (int)CSingleton<ClientMiniGameFashionBattle>.Singleton.CurrentCatWalk.f_PlayLimit);
                    
                    // Only the cost label is redrawn after the refresh.
                    RefreshCostLabel();
                }
            }

            /// <summary>
            /// 开始新手引导的流程
            /// </summary>
            private void StartFunctionalGuidance()
            {
                // A stored value of 0, which is also the default when the key was never written,
                // presses the start button in code as if the player clicked it.
                if (PlayerPrefs.GetInt(AppearanceValueMatchStartPlotController.AppearanceValueMatchFunctionalGuidancePrefsString, 0) == 0)
                {
                    OnClickBtnStartBattle(m_startBattle);
                }
            }
            #endregion

            #region EventListener

            void OnClickBtnHelp(GameObject go)
            {
                UIManager.ShowUISync(UIFlag.ui_help, UIFlag.ui_help, UIFlag.ui_world, false, HelpType.Shop);
            }

            void OnClickBtnGoBack(GameObject go)
            {
                // Both fashion-battle windows are hidden before the mode's controller is disposed
                // and its lights destroyed.
                UIManager.HideUIWnd(UIID);
                UIManager.HideUIWnd(UIFlag.ui_fashion_battle_main);
                
                Common.AppInterface.GUIModule.FashionBattleCtrl.Dispose();
                Common.AppInterface.GUIModule.FashionBattleCtrl.DestoryLight();
                Common.AppInterface.GUIModule.WorldMapCtrl.SetActive(true);
                
                // 显示World界面
                UIWndBase uiWorld = UIManager.GetUIWnd(UIFlag.ui_world);
                
                if (uiWorld != null)
                {
                    // Assets from the Other package and unused Resources are unloaded only when
                    // the world UI already exists; otherwise the world UI is loaded fresh.
                    CSingleton<YooAssetMgr>.Singleton.UnloadAllAssets(PackageType.Other);
                    Resources.UnloadUnusedAssets();
                    
                    uiWorld.SetActiveByRoot(true);
                }
                else
                {
                    CSingleton<GameLogic>.Singleton.LoadWorldUI(true);
                }
                
                Common.AppInterface.BGMModule.GetBGM().SetDataState(true);
            }
            
            void OnClickBtnRank(GameObject go)
            {
                // Outside the Started state, two prompts appear in turn: this one's OK calls
                // GoWorldWnd(false), which shows a second prompt whose OK runs OnClickBtnGoBack.
                if (CSingleton<ClientMiniGameFashionBattle>.Singleton.OpenState !=
                    FashionBattleOpenState.Started)
                {
                    // 提示确认框
                    UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("不在比赛时间内"), () => GoWorldWnd(false));
                    return;
                }
                
                UI_CatWalkRankWnd.Create();
            }

            void OnClickBtnStartBattle(GameObject go)
            {
                // 世界更新小红点
                if (CSingleton<ClientMiniGameFashionBattle>.Singleton.IsLastStage() == false)
                {
                    // Clears the finished-all-stages flag unless the current stage is the last
                    // one, and does so before any of the checks below can return.
                    PlayerPrefs.SetInt(ClientMiniGameFashionBattle.FinishedAllStage, 0);
                }
                
                if (CSingleton<ClientMiniGameFashionBattle>.Singleton.OpenState !=
                    FashionBattleOpenState.Started)
                {
                    // 提示确认框
                    UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("不在比赛时间内"), () => GoWorldWnd(false));
                    return;
                }
                
                // Checks run in order: remaining plays first, then Apt against the catwalk cost
                // (opening the buy-currency window when short), then the finished-all-stages
                // prompt.
                uint currentApt = CSingleton<ClientPlayer>.Singleton.RoleInfo.Apt;
                int curRemainingTimes = CSingleton<ClientMiniGameFashionBattle>.Singleton.CurRemainingTimes;
                uint needCost = m_currentCatWalk.f_cosume;
                
                if (curRemainingTimes <= 0)
                {
                    UIMessageMgr.ShowMessageTips(Localization.Get("今天比美次数已经到达上限，请明天再来喔~"));
                    
                    return;
                }
                
                if (currentApt < needCost)
                {
                    UIManager.ShowUISync(UIFlag.ui_world, UIFlag.ui_buy_gold, UIFlag.none, false, UI_BuyGoldWnd.CurrencyType.Apt);
                    return;
                }

                // 新的主题还未准备，询问是否重新试玩
                if (PlayerPrefs.GetInt(ClientMiniGameFashionBattle.FinishedAllStage, 0) == 1)
                {
                    // With the flag at 1, the player confirms a replay first; the confirm callback
                    // runs the same hide-and-play steps as the else branch.
                    UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("新关卡还在准备中，是否再次进行游玩？"), () =>
                    {
                        UIWndBase chatUI = UIManager.GetUIWnd(UIFlag.ui_world_chat_ctrl);
                        if (chatUI != null)
                        {
                            chatUI.SetActiveByRoot(false);
                        }

                        UIManager.HideUIWnd(UIID);
                        var win = (UI_FashionBattleMainWnd)UIManager.GetUIWnd(UIFlag.ui_fashion_battle_main);
                        if (win != null)
                        {
                            win.PlayGame();
                        }

                    });
                }
                else
                {
                    UIWndBase chatUI = UIManager.GetUIWnd(UIFlag.ui_world_chat_ctrl);
                    if (chatUI != null)
                    {
                        chatUI.SetActiveByRoot(false);
                    }

                    UIManager.HideUIWnd(UIID);
                    // If the main window is not open, nothing further happens after this window
                    // hides, because the cast result is checked for null.
                    var win = (UI_FashionBattleMainWnd)UIManager.GetUIWnd(UIFlag.ui_fashion_battle_main);
                    if (win != null)
                    {
                        win.PlayGame();
                    }
                }
                
            }
            
            #endregion

            /// <summary>
            /// Requests the player's UI model with the current outfit and leading spirit, then
            /// yields each frame until the callback has stored the character, created its camera
            /// and handed it to the texture control.
            /// </summary>
            IEnumerator loadModel()
            {
                bool isLoad = false;
                Common.AppInterface.GUIModule.ShowUIPlayer(CSingleton<ClientPlayer>.Singleton.RoleInfo.ModelID,
                    CSingleton<ClientClothGroups>.Singleton.GetCurrentEquipedCloth(), (result) =>
                    {
                        isLoad = true;
                        this.mSelfCharacter = result;
                        mSelfCharacter.CreateRoleCamera();
                        m_CharacterCtr.TargetPlayer = this.mSelfCharacter;
                    }, CSingleton<ClientSpirit>.Singleton.LeadingSpirit, false, true, true);

                while (!isLoad)
                {
                    yield return null;
                }
            }

            /// <summary>
            /// The texture control drops its target before the character is destroyed by its
            /// number.
            /// </summary>
            public override void OnHideWnd()
            {
                base.OnHideWnd();
                m_CharacterCtr.TargetPlayer = null;
                if (mSelfCharacter != null)
                {
                    Common.AppInterface.GUIModule.PlayerManager.DestroyUICharacter(mSelfCharacter.number);
                }

            }

            #endregion
        }
    } //namespace Modules.UI
