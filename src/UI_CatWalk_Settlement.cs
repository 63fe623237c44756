/*
 * Shows the result screen after a catwalk stage: win or lose art, sound and button action, scored
 * points, dropped rewards, the player's header, and a 3D model in the stage's outfit. The
 * FashionBattleSettlementInfo passed to Create comes back as the window data in OnShowWnd and is
 * kept in info until the window hides. Next, retry and return all check through the
 * ClientMiniGameFashionBattle singleton whether the match is still running; if not, GoWorldWnd
 * tears down the battle and returns to the world. On a win while a saved plot flag is unset, the
 * buttons are hidden and a story plot starts after two seconds.
 */
using Common;
using Modules.UI;
using NewPlayer;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

public class UI_CatWalk_Settlement : UIWndBase
{
    [SerializeField] private GameObject m_BtnReturn;
    [SerializeField] private GameObject m_BtnNext;
    [SerializeField] private GameObject m_Victory;
    [SerializeField] private UITextureEx m_TexVictoryBg;
    [SerializeField] private UITextureEx m_TexVictoryTitle;
    [SerializeField] private UILabel m_Lbl_NextOrAgain;
    [SerializeField] private UIGrid m_DropGrid;
    [SerializeField] private UICharacterTextureCtrl m_CharacterTextureCtrl;
    [SerializeField] private UILabel m_LblScore;
    [SerializeField] private UILabel m_LblTotalScore;
    [SerializeField] private UITextureEx m_TexPlayerBg;

    [SerializeField] private GameObject m_totalScoreRoot;

    private UIPlayer m_player;

    #region 角色信息
    [Header("角色信息")]
    [SerializeField] private HeadItem m_HeadItem;
    [SerializeField] private UISprite m_SexIcon;
    [SerializeField] private UILabel m_PlayerName;
    [SerializeField] private UILabel m_level;
    [SerializeField] private Transform m_VIPRoot;
    private UI_VIPIcon m_VIPIcon;
    #endregion
    private ClientData.FashionBattleSettlementInfo info = new ClientData.FashionBattleSettlementInfo();

    protected override void SetWndFlag()
    {
        m_UIID = UIFlag.ui_catwalk_settlement;
    }

    public static void Create(ClientData.FashionBattleSettlementInfo info)
    {
        // The settlement info travels as the window's extra data.
        UIManager.ShowUISync(UIFlag.ui_catwalk, UIFlag.ui_catwalk_settlement, UIFlag.none, false, info);
    }

    public override void InitWndOnAwake()
    {
        base.InitWndOnAwake();
        UIEventListener.Get(m_BtnReturn).onClick = OnClickReturn;
        m_TexPlayerBg.SetMainTexture("SpiritImage/", "bg_spirit_battle_settlement_self");
    }

    public override void OnShowWnd(UIWndData wndData)
    {
        base.OnShowWnd(wndData);
        // The cast gives null for any other type, and info is read right after, so callers must
        // pass a FashionBattleSettlementInfo.
        info = wndData.ExData as ClientData.FashionBattleSettlementInfo;
        // Total score is shown only on a win.
        m_totalScoreRoot.SetActive(info.isWin);
        if (info.isWin)
        {
            // The button's handler and label follow the result: Next on a win, retry on a loss.
            UIEventListener.Get(m_BtnNext).onClick = OnClickNext;
            m_TexVictoryBg.SetMainTexture("SpiritImage/", "bg_spirit_fight_victory");
            m_TexVictoryTitle.SetMainTexture("SpiritImage/", "spirit_fight_victory", true, true);
            m_Lbl_NextOrAgain.text = Localization.Get("下一关");
            Common.AudioManager.PlayAudio("catwalk_win", Common.eAudioChannel.Sound_UI);
            m_LblTotalScore.text = string.Format("+{0}", info.totalScore.ToString());
        }
        else
        {
            UIEventListener.Get(m_BtnNext).onClick = OnClickAgain;
            m_TexVictoryBg.SetMainTexture("SpiritImage/", "bg_spirit_fight_defeat");
            m_TexVictoryTitle.SetMainTexture("SpiritImage/", "spirit_fight_defeat", true, true);
            m_Lbl_NextOrAgain.text = Localization.Get("重试");
            Common.AudioManager.PlayAudio("catwalk_lose", Common.eAudioChannel.Sound_UI);
        }
        if (info.rewardItemDatas.Count > 0)
        {
            for (int i = 0; i < info.rewardItemDatas.Count; i++)
            {
                NGUITools.AddChild(m_DropGrid.gameObject, GoodsItemCtrl.prefab).GetComponent<GoodsItemCtrl>()
                    .Show(info.rewardItemDatas[i], false, true, true, false, 0, false, false, GoodsItemCtrl.goodItemStyle.Default);
            }
        }
        m_HeadItem.InitInfo(CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleID,
            CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleSex, CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.HeadFrame);
        // The VIP icon is created once and reused with an updated level on later shows.
        if (m_VIPIcon == null)
        {
            m_VIPIcon = Modules.UI.UI_VIPIcon.AddNewVipIcon(CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.VipLevel, m_VIPRoot, new Vector3(3f, -3f, 0), 0.7f, false);
        }
        else
        {
            m_VIPIcon.SetVipLevel(CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.VipLevel);
        }
        // Only Girl and Boy set a sprite; any other value keeps the sprite already set.
        if (CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleSex == ClientData.Sex_Type.Girl)
        {
            m_SexIcon.spriteName = "Sex_1";
        }
        else if (CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleSex == ClientData.Sex_Type.Boy)
        {
            m_SexIcon.spriteName = "Sex_0";
        }

        m_level.text = $"LV{CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.Level}";

        m_LblScore.text = string.Format(Localization.Get("得分:{0}"), info.score.ToString());
        m_PlayerName.text = CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleName;
        m_DropGrid.Reposition();
        SetActiveByRoot(true);

        // The model wears the outfit from the settlement info, not the player's saved equipment.
        StartCoroutine(ShowModel(info.playerCloths));
        // 需求： 第一次进入一阶关卡后不出现奖励领取界面，而是提示开始剧情，
        if (info.isWin && PlayerPrefs.GetInt(AppearanceValueMatch.AppearanceValueMatchStartPlotController.MatchFirstlevelAfterPlayerPrefsString, 0) == 0)
        {
            // A win while the saved plot flag is still 0, its default when unset, hides both
            // buttons, so the plot coroutine is the only way on.
            m_BtnNext.SetActive(false);
            m_BtnReturn.SetActive(false);
            StartCoroutine(IStartPlayPlot());
        }
    }

    public override void OnHideWnd()
    {
        base.OnHideWnd();
        HideModel();
        // OnShowWnd sets info again from the new window data.
        info = null;
    }

    private IEnumerator ShowModel(List<ClientData.ClientItemData> cloths)
    {
        bool isload = false;
        // With no outfit no model is built, and the wait indicator is closed right away.
        if (cloths != null && cloths.Count > 0)
        {
            AppInterface.GUIModule.ShowUIPlayer(CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.ModelID, cloths, delegate (UIPlayer res)
            {
                isload = true;
                m_player = res;
                m_player.CreateRoleCamera();
                m_CharacterTextureCtrl.TargetPlayer = m_player;
            }, null, false, false, false);
            // Waits for the load callback, then closes the wait indicator and plays the win or
            // lose clip.
            while (!isload)
                yield return null;
            UIMessageMgr.ShowMsgWait(false);
            if (info.isWin)
            {
                m_player.model.PlayOnceAnim("guanjun");
            }
            else
            {
                m_player.model.PlayOnceAnim("shibai");
            }
        }
        else
        {
            UIMessageMgr.ShowMsgWait(false);
        }
    }

    private void HideModel()
    {
        // Destroys the player's role camera and releases the character by the viewer's ModelID.
        m_CharacterTextureCtrl.TargetPlayer = null;
        if (m_player != null)
        {
            m_player.DestroyRoleCamera();
            m_player = null;
        }
        AppInterface.GUIModule.PlayerManager.DestroyUICharacter(CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.ModelID);
    }

    private void OnClickAgain(GameObject go)
    {
        // Retry passes the same three checks and then makes the same NextLevel call as Next.
        if (!IsCanContinuePlay())
            return;
        UIManager.HideUIWnd(UIID);
        AppInterface.GUIModule.FashionBattleCtrl.NextLevel();
    }

    private void OnClickNext(GameObject go)
    {
        if (!IsCanContinuePlay())
            return;
        // After the last stage was won there is no next level, so the player is offered a replay
        // instead. The stage has already advanced, so the flag of the stage just played decides.
        if (PlayerPrefs.GetInt(ClientData.ClientMiniGameFashionBattle.FinishedAllStage, 0) == 1)
        {
            UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("新关卡还在准备中，是否再次进行游玩？"), delegate
            {
                // OK goes through OnClickAgain, which repeats the checks.
                OnClickAgain(null);
            }, null);
            return;
        }
        AppInterface.GUIModule.FashionBattleCtrl.NextLevel();
        UIManager.HideUIWnd(UIID);
    }

    private void OnClickReturn(GameObject go)
    {

        // The room type is reset before the match check, so both exits leave it Unknown.
        CSingleton<ClientData.ClientRoom>.Singleton.CurrRoomInfo.roomType = ClientData.CreateRoomType.Unknown;
        // A finished match sends the player to the world after the notice. A running one only
        // closes the battle and this window and resumes background music.
        if (CSingleton<ClientData.ClientMiniGameFashionBattle>.Singleton.OpenState != ClientData.FashionBattleOpenState.Started)
        {
            UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("不在比赛时间内"), delegate
            {
                GoWorldWnd();
            }, null);
            return;
        }

        AppInterface.GUIModule.FashionBattleCtrl.CloseBattle();
        AppInterface.BGMModule.GetBGM().SetDataState(true);
        UIManager.HideUIWnd(UIID);
    }

    private bool IsCanContinuePlay()
    {
        // Checks run in order, and the first that fails shows its feedback and returns false. A
        // finished match leads back to the world, no plays left shows a tip, and too little
        // currency opens the buy window for the Apt currency.
        if (CSingleton<ClientData.ClientMiniGameFashionBattle>.Singleton.OpenState != ClientData.FashionBattleOpenState.Started)
        {
            UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("不在比赛时间内"), delegate
            {
                GoWorldWnd();
            }, null);
            return false;
        }
        if (CSingleton<ClientData.ClientMiniGameFashionBattle>.Singleton.CurRemainingTimes <= 0)
        {
            UIMessageMgr.ShowMessageTips(Localization.Get("今天比美次数已经到达上限，请明天再来喔~"));
            return false;
        }
        if (!CSingleton<ClientData.ClientMiniGameFashionBattle>.Singleton.IsHaveEnoughConsume())
        {
            UIManager.ShowUISync(UIFlag.ui_world, UIFlag.ui_buy_gold, UIFlag.none, false, UI_BuyGoldWnd.CurrencyType.Apt);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Hides this and the fashion battle windows, disposes the battle controller and lights, and
    /// shows the world map. An existing world window is reactivated after unloading the game
    /// package assets; otherwise the world UI is loaded.
    /// </summary>
    void GoWorldWnd()
    {
        UIManager.HideUIWnd(UIID);
        UIManager.HideUIWnd(UIFlag.ui_fashion_battle);
        UIManager.HideUIWnd(UIFlag.ui_fashion_battle_main);
        AppInterface.GUIModule.FashionBattleCtrl.Dispose();
        AppInterface.GUIModule.FashionBattleCtrl.DestoryLight();
        AppInterface.GUIModule.WorldMapCtrl.SetActive(true);
        var uiWnd = UIManager.GetUIWnd(UIFlag.ui_world);
        if (uiWnd != null)
        {
            CSingleton<UYooAsset.YooAssetMgr>.Singleton.UnloadAllAssets(UYooAsset.PackageType.Gmae);
            Resources.UnloadUnusedAssets();
            uiWnd.SetActiveByRoot(true);
        }
        else
        {
            CSingleton<GameLogic>.Singleton.LoadWorldUI(true);
        }
        AppInterface.BGMModule.GetBGM().SetDataState(true);
    }

    private IEnumerator IStartPlayPlot()
    {
        // 需求： 第一次进入一阶关卡后不出现奖励领取界面，而是提示开始剧情，
        yield return new WaitForSeconds(2f);
        // The two-second wait lets the result screen show before the plot loads.
        AppearanceValueMatch.AppearanceValueMatchStartPlotController.Init.Load(EnumAppearanceValueMatchPlot.MatchFirstlevelAfter);
        //背景音乐继续播放
        AudioManager.Stop(eAudioChannel.BGM);
        // Restarts background music from the current song's resource, then closes this window and
        // the battle.
        AudioManager.PlayAudio(CSingleton<ClientData.ClientMusicPlayer>.Singleton.currSongItemData.musicConfig.f_Resources, eAudioChannel.BGM);
        UIManager.HideUIWnd(UIID);
        AppInterface.GUIModule.FashionBattleCtrl.Dispose();
        UIManager.HideUIWnd(UIFlag.ui_fashion_battle_main);
    }
}
