/*
 * Renders one member row of the master group list and turns its buttons into requests on the
 * client master, friend and courtyard singletons. Either Show overload stores the member data and
 * runs RefreshBase, which sets isSelfRole and the shared header. It then toggles the honour, exp
 * and leave parts, runs the Refresh helpers, and repositions the grid. The click handlers
 * registered in Awake read masterPlayer and the flags left by the last Show, so a cell must be
 * shown before its buttons act. PlayPriseTween and TweenFinish drive the like animation from
 * outside.
 */
using System; using GameHelper = JallaRa.GameHelper;
using System.Collections.Generic;
using ClientData;
using Common;
using Common.Messenger;
using UnityEngine;
using JallaRa.Network.Utility;
using Vectrosity;

namespace Modules.UI
{
  public class UI_Cell_Master_Member : UI_Cell_Master_MemberBase
  {
    [SerializeField] private UISprite spriteBg;
    [SerializeField] private UILabel labelNickname;

    [SerializeField] private GameObject honourIconRoot;
    [SerializeField] private GameObject honourObj;
    [SerializeField] private UILabel labelHonourValue;

    [SerializeField] private UIGrid grid;
    [SerializeField] private GameObject btnAddFriend;
    [SerializeField] private GameObject btnGift;
    [SerializeField] private UISprite btnCourtyard;
    [SerializeField] private GameObject btnReward;
    [SerializeField] private GameObject btnLeave;
    [SerializeField] private UILabel labelLeave;

    [SerializeField] private GameObject expObj;
    [SerializeField] private GameObject btnExp;
    [SerializeField] private UILabel lblExp;

    [SerializeField] private GameObject btnNickname;

    [SerializeField] private UISprite btnPrise;
    [SerializeField] private UILabel lblPrise;
    [SerializeField] private TweenPosition tweenPos;
    [SerializeField] private TweenAlpha tweenAlpha;

    [SerializeField] private GameObject city;

    [SerializeField] private UILabel labelOfflime;

    [SerializeField] private Transform vipParent;

    /// <summary>
    /// Set by both Show overloads; every refresh and click handler reads the member's role ID, base
    /// info and times from it.
    /// </summary>
    public JallaRa.MasterPlayer masterPlayer;
    private bool isMaster;
    /// <summary>
    /// Number of exp gifts already given today, as passed to Show; RefreshExp and OnClickExp
    /// compare it with the configured daily limit.
    /// </summary>
    private uint expCount;
    /// <summary>
    /// True only when the local player's like record for this member falls on the current server
    /// day; it blocks OnClickPrise.
    /// </summary>
    private bool isLike;

    /// <summary>
    /// Written by RefreshBase and then read by the leave, like, city and offline refreshes, so
    /// RefreshBase must run before them.
    /// </summary>
    private bool isSelfRole;

    private UI_VIPIcon vipIcon;

    //能否查看他人家园
    private bool showCourtyard = false;

    /// <summary>
    /// Gates the gift button, and in the MasterBase overload it also gates the honour display.
    /// </summary>
    private bool showCur;

    /// <summary>
    /// Honour icon built lazily on first display; after that it is only shown or hidden.
    /// </summary>
    private GoodsItemCtrl goods = null;

    /// <summary>
    /// Add-friend, gift and courtyard must be assigned in the Inspector, while the other buttons
    /// may be left empty and are then skipped.
    /// </summary>
    private void Awake()
    {
      UIEventListener.Get(btnAddFriend).onClick = OnClickAddFriend;
      UIEventListener.Get(btnGift).onClick = OnClickGift;
      UIEventListener.Get(btnCourtyard.gameObject).onClick = OnClickCourtyard;
      if (btnReward != null)
        UIEventListener.Get(btnReward).onClick = OnClickReward;
      if (btnLeave != null)
        UIEventListener.Get(btnLeave).onClick = OnClickLeave;
      if (btnExp != null)
        UIEventListener.Get(btnExp).onClick = OnClickExp;
      if (btnNickname != null)
        UIEventListener.Get(btnNickname).onClick = OnClickNickname;
      if (btnPrise != null)
        UIEventListener.Get(btnPrise.gameObject).onClick = OnClickPrise;
    }

    /// <summary>
    /// Full member display: isMaster lets the local player give exp and expel members, and
    /// curIsMaster picks reputation over activity for the honour value and the master honour icon.
    /// </summary>
    public void Show(JallaRa.MasterPlayer player, byte expCount = 0, bool isMaster = false, bool curIsMaster = false
        , bool showCur = false)
    {
      this.masterPlayer = player;
      this.expCount = expCount;
      this.isMaster = isMaster;
      this.showCur = showCur;

      // Highlights the local player's own row.
      if (spriteBg != null) spriteBg.spriteName = player.m_nBase.basePlayer.m_nRoleID == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID ? "bg_cell_directory_select" : "bg_cell_directory";

      // Runs after masterPlayer is assigned, because RefreshVip inside it reads masterPlayer. It
      // runs before everything below that reads the isSelfRole it sets.
      this.RefreshBase(player.m_nBase.basePlayer);

      //大徒弟显示贡献值
      var isShowHornour = player.m_nBase.m_nPromoteMaster == 0;
      this.honourObj.SetActive(isShowHornour);
      ShowHornourIcon(isShowHornour, curIsMaster);
      // Reputation when the local player is master, activity otherwise; e.g. curIsMaster false
      // with m_nActivity 120 shows 120.
      this.labelHonourValue.text = curIsMaster ? player.m_nReputation.ToString() : player.m_nActivity.ToString();

      if (expObj != null)
      {
        expObj.SetActive(isMaster && player.m_nBase.m_nPromoteMaster == 0);
        RefreshExp();
      }

      // The local player's own row offers leaving, a master viewing an unpromoted member offers
      // expelling, and any other row hides the button.
      if(labelLeave != null && btnLeave != null)
      {
        if(this.isSelfRole)
        {
          btnLeave.SetActive(true);
          labelLeave.text = Localization.Get("离开师门");
        }
        else if(this.isMaster && player.m_nBase.m_nPromoteMaster == 0)
        {
          btnLeave.SetActive(true);
          labelLeave.text = Localization.Get("请出师门");
        }else
        {
          btnLeave.SetActive(false);
        }
      }

      if (btnReward != null)
        btnReward.SetActive(false);

      RefreshPrise();
      RefreshCity();
      RefreshOfflineTime();
      RefreshGrid(); 
    }

    /// <summary>
    /// The item type is chosen only when the icon is first built, so later calls with a different
    /// curIsMaster reuse that first icon and only change its active state.
    /// </summary>
    private void ShowHornourIcon(bool show, bool curIsMaster)
    {
      if (show)
      {
        if (goods == null)
        {
          var itemTypeid = curIsMaster ? Config_t_consume.eConsumeItemType.eCIT_masterHonour : Config_t_consume.eConsumeItemType.eCIT_studentHonour;
          ClientItemData item = ClientItemData.CreateItem(Config_t_consume.Singleton.GetConsumeItemID(itemTypeid));
          goods = GoodsItemCtrl.Create(honourIconRoot);
          goods.Show(item, false, false, false, false, 0, false, true, GoodsItemCtrl.goodItemStyle.DefaultNoBg);
          goods.SetScale(0.3f);
        }
        else
        {
          goods.gameObject.SetActive(true);
        }
      }
      else
      {
        if(goods != null)
        {
          goods.gameObject.SetActive(false);
        }
      }
    }

    /// <summary>
    /// Shows the like count on other players' rows and blackens the button when this member was
    /// already liked today.
    /// </summary>
    private void RefreshPrise()
    {
      this.btnPrise.gameObject.SetActive(!isSelfRole);

      if (btnPrise != null && !isSelfRole)
      {
        this.lblPrise.text = masterPlayer.m_nBase.m_nBeLike.ToString();

        // The local player's like map, keyed by target role ID, holding the integer time of the
        // last like that ConvertIntDateTime turns into a DateTime.
        Dictionary<uint, uint> m_mapLike = CSingleton<ClientMaster>.Singleton.MasterInfo.Player.m_nBase.m_mapLike;
        uint roleId = masterPlayer.m_nBase.basePlayer.m_nRoleID;
        isLike = m_mapLike.ContainsKey(roleId);
        if (isLike) {
          //当天被点赞， 不能再点了
          var targetTime = CommonFunc.ConvertIntDateTime(m_mapLike[roleId]);
          DateTime serverDateTime = CSingleton<ClientPlayer>.Singleton.CurDtServerTime;

            // A like from an earlier day no longer counts: a stamp on day 40 against server day 41
            // makes isLike false and allows liking again. Comparing the year keeps day 40 of
            // different years apart.
            isLike = targetTime.Year == serverDateTime.Year && targetTime.DayOfYear == serverDateTime.DayOfYear;
        }
        btnPrise.color = (isLike ? Color.black : Color.white);
        lblPrise.color = (isLike ? new Color32(118, 118, 119, 255) : new Color32(60, 148, 156, 255));
      }
    }

    /// <summary>
    /// Lighter display built from a MasterBase only: it wraps the base in a new MasterPlayer, hides
    /// exp and leave, and shows the reward button when canReward. The honour value label is not
    /// written here.
    /// </summary>
    public void Show(JallaRa.MasterBase masterBase, bool canReward, bool showCur)
    {
      masterPlayer = new JallaRa.MasterPlayer();
      masterPlayer.m_nBase = masterBase;
      this.showCur = showCur;

      if (spriteBg != null) spriteBg.spriteName = "bg_cell_directory";

      this.RefreshBase(masterBase.basePlayer);

      //大徒弟显示贡献值
      var isShowHornour = masterBase.m_nPromoteMaster == 0 && showCur;
      this.honourObj.SetActive(isShowHornour);
      ShowHornourIcon(isShowHornour, false);

      if (expObj != null)
        expObj.SetActive(false);

      if (btnLeave != null)
        btnLeave.SetActive(false);

      if (btnReward != null)
        btnReward.SetActive(canReward);

      RefreshPrise();
      RefreshCity();
      RefreshOfflineTime();
      RefreshGrid(); 
    }

    private void RefreshGrid()
    {
      if(grid != null)
      {
        // Repositions the grid's children after the buttons' active states changed.
        grid.Reposition();
      }
    }

    /// <summary>
    /// Sets isSelfRole, fills the shared header through the base Show, then sets the name, the VIP
    /// badge and the buttons that depend on who is viewing.
    /// </summary>
    private void RefreshBase(JallaRa.BasePlayerInfo basePlayer)
    {
      this.isSelfRole = basePlayer.m_nRoleID == CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleID;

      this.Show(basePlayer.m_nRoleID, (ClientData.Sex_Type)basePlayer.m_nSex, basePlayer.m_nHeadFrame, basePlayer.m_nLev);

      this.labelNickname.text = basePlayer.m_strName;

      this.RefreshVip();

      btnGift.SetActive(!isSelfRole && showCur);
      btnCourtyard.gameObject.SetActive(!isSelfRole);
      // Add-friend only appears for other players who are not already friends.
      this.btnAddFriend.SetActive(!ClientFriend.Singleton.IsFriend(basePlayer.m_nRoleID) && !isSelfRole);

      // Reset first so that a cell reused for the local player does not keep an earlier value.
      showCourtyard = false;
      //家园
      if (!isSelfRole)
      {
              // The courtyard opens only when the member's level reaches the unlock level of
              // level-lock entry 204. Below it the button stays visible but black, and
              // OnClickCourtyard shows a tip instead.
              uint showCourtyardLevel = Config_t_levellock.Singleton.GetConfig(204).f_UnlockLevel;
      showCourtyard = basePlayer.m_nLev >= showCourtyardLevel;
      this.btnCourtyard.color = showCourtyard ? Color.white : Color.black;
      }
    }

    /// <summary>
    /// Shows today's given exp against the daily limit from the first master constant row; e.g. 3
    /// of 3 prints 3/3 and turns the sprites and label black.
    /// </summary>
    public void RefreshExp()
    {
      if (btnExp != null && lblExp != null)
      {
        uint allExpCount = Config_t_master_constant.Singleton.Array[0].f_MasterGiveTime;
        lblExp.text = string.Format("{0}/{1}", expCount, allExpCount);

        bool complete = expCount >= allExpCount;
        UISprite[] sprites = expObj.GetComponentsInChildren<UISprite>();
        for (int i = 0, imax = sprites.Length; i < imax; ++i) sprites[i].color = complete ? Color.black : Color.white;
        lblExp.color = complete ? Color.black : new Color(1, 53.0f / 255, 82.0f / 255);
      }
    }

    /// <summary>
    /// The city marker shows only on other players' rows, where both players have ShowCity on and
    /// share the same m_nCity.
    /// </summary>
    private void RefreshCity()
    {
      if (city != null)
      {
        city.SetActive(!isSelfRole
          && masterPlayer.m_nBase.ShowCity
          && CSingleton<ClientMaster>.Singleton.MasterInfo.Player.m_nBase.ShowCity
          && masterPlayer.m_nBase.m_nCity == CSingleton<ClientMaster>.Singleton.MasterInfo.Player.m_nBase.m_nCity);
      }
    }

    /// <summary>
    /// Picks the largest nonzero unit since logout: 2 h 30 min shows 2 hours and 6 min shows 6
    /// minutes, while 5 minutes or less falls to the last key.
    /// </summary>
    private void RefreshOfflineTime()
    {
      if (labelOfflime != null)
      {
        if (isSelfRole)
        {
          labelOfflime.text = "";
        }
        else
        {
          if (masterPlayer.m_nBase.m_bOnline)
          {
            labelOfflime.text = Localization.Get("在线");
          }
          else
          {
            DateTime offlineTime = CommonFunc.ConvertIntDateTime(masterPlayer.m_nBase.m_nOfflineTime);
            TimeSpan offlineSpan = CSingleton<ClientPlayer>.Singleton.CurDtServerTime - offlineTime;
            string text = "";
            if (offlineSpan.Days > 0)
            {
              text = string.Format(Localization.Get("{0}天前"), offlineSpan.Days);
            }
            else if (offlineSpan.Hours > 0)
            {
              text = string.Format(Localization.Get("{0}小时前"), offlineSpan.Hours);
            }else if (offlineSpan.Minutes > 5)
            {
              text = string.Format(Localization.Get("{0}分钟前"), offlineSpan.Minutes);
            }
            else
            {
              text = Localization.Get("刚刚");
            }

            labelOfflime.text = text;
          }
        }
        
      }
    }

    /// <summary>
    /// Reads masterPlayer rather than RefreshBase's argument, so masterPlayer must be set first. A
    /// hidden VIP or level 0 sets an existing icon to level 0 instead of removing it.
    /// </summary>
    private void RefreshVip()
    {
      if (masterPlayer.m_nBase.basePlayer.m_nVipLev > 0 && !masterPlayer.m_nBase.basePlayer.m_bHideVIP)
      {
        if (vipIcon == null)
        {
          vipIcon = UI_VIPIcon.AddNewVipIcon((int)masterPlayer.m_nBase.basePlayer.m_nVipLev, vipParent,
              Vector3.zero, 0.7f);
        }
        else
        {
          vipIcon.SetVipLevel((int)masterPlayer.m_nBase.basePlayer.m_nVipLev);
        }
      }
      else
      {
        if (vipIcon != null)
        {
          vipIcon.SetVipLevel(0);
        }
      }
    }

    private void OnClickAddFriend(GameObject go)
    {
      //发送添加好友
      CSingleton<ClientFriend>.Singleton.FriendApply(masterPlayer.m_nBase.basePlayer.m_nRoleID, (Sex_Type)masterPlayer.m_nBase.basePlayer.m_nSex, masterPlayer.m_nBase.basePlayer.m_strName);
    }

    /// <summary>
    /// Stops with a tip when the daily bond gain already equals the configured max. Otherwise it
    /// opens the present window, whose callback opens the gift window only for a nonzero present
    /// ID.
    /// </summary>
    private void OnClickGift(GameObject go)
    {
      uint bond = Config_t_master_constant.Singleton.Array[0].f_BondMax;
      if (bond - CSingleton<ClientMaster>.Singleton.MasterInfo.Player.m_nGiftBond == 0u)
      {
        UIMessageMgr.ShowMessageTips(Localization.Get("当日可获得羁绊值已达上限，无法赠送"));
        return;
      }
      UI_PresentGiftWnd.Content content = new UI_PresentGiftWnd.Content(
        masterPlayer.m_nBase.basePlayer.m_nRoleID,
        masterPlayer.m_nBase.basePlayer.m_strName,
        (uint presentID) =>
        {
          if (presentID != 0)
          {
            UI_MasterGiftWnd.CreateUI(new PresentGiftParam(masterPlayer.m_nBase.basePlayer.m_nRoleID, presentID));
          }
        });
      UI.UIManager.ShowUISync(UIFlag.ui_personal_info_new, UIFlag.ui_present_gift, UIFlag.ui_master_application, false, content);
    }

    private void OnClickCourtyard(GameObject go)
    {
      //家园
      if (showCourtyard)
      {
        CSingleton<ClientCourtyard>.Singleton.SendCheckHomeVisit(masterPlayer.m_nBase.basePlayer.m_nRoleID);
      }else
      {
        UIMessageMgr.ShowMessageTips(Localization.Get("该玩家还没开启家园"));
      }
    }

    private void OnClickReward(GameObject go)
    {
      CSingleton<ClientMaster>.Singleton.SendMasterGetMasterPromoteReward(masterPlayer.m_nBase.basePlayer.m_nRoleID);
    }

    /// <summary>
    /// Sends a like only when RefreshPrise found none for today.
    /// </summary>
    private void OnClickPrise(GameObject go)
    {
      if(!isLike)
      {
        CSingleton<ClientMaster>.Singleton.SendMasterBeLike(masterPlayer.m_nBase.basePlayer.m_nRoleID);
      }
    }

    /// <summary>
    /// Activates and restarts both tweens from their beginning; TweenFinish deactivates the moving
    /// object afterwards.
    /// </summary>
    public void PlayPriseTween()
    {
      tweenPos.gameObject.SetActive(true);
      tweenPos.ResetToBeginning();
      tweenPos.PlayForward();

      tweenAlpha.ResetToBeginning();
      tweenAlpha.PlayForward();
    }

    public void TweenFinish()
    {
      tweenPos.gameObject.SetActive(false);
    }


    /// <summary>
    /// Nothing happens before the join cooldown ends. After it, a master can expel another member,
    /// paying gems unless that member has been offline long enough, and anyone else leaves the
    /// group themselves.
    /// </summary>
    private void OnClickLeave(GameObject go)
    {
      int curServerTime = CSingleton<ClientPlayer>.Singleton.SavedServerTime;
      uint coolingTime = Config_t_master_constant.Singleton.Array[0].f_JoinCoolingTime;
      if(curServerTime - masterPlayer.m_nJoinTime >= coolingTime)
      {
        if(isMaster && !isSelfRole)
        {
          uint offlineTime = Config_t_master_constant.Singleton.Array[0].f_OfflineTime;
          // Expelling is free once the member's offline time exceeds the configured span.
          // Otherwise the box shows the gem cost, and the gem balance is checked or a purchase
          // offered before SendMasterFire.
          if(curServerTime - masterPlayer.m_nBase.m_nOfflineTime >= offlineTime)
          {
            UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("是否请TA离开师门？\n离开后将清空当日师门活跃值"), delegate ()
            {
              CSingleton<ClientMaster>.Singleton.SendMasterFire(masterPlayer.m_nBase.basePlayer.m_nRoleID);
            });
          }else
          {
            string content = Localization.Get("是否花费####{0}请TA离开师门？\n离开后将清空当日师门活跃值");
            uint count = Config_t_master_constant.Singleton.Array[0].f_MasteCost;
            GameHelper.ShowMsgBoxNewWithCurrency(string.Format(content, count), 1,()=> {
              if (CSingleton<ClientPlayer>.Singleton.CheckCurrencyEnoughAndTurnBuy(MallCurrencyType.MallCurrencyType_Gem, count))
              {
                CSingleton<ClientMaster>.Singleton.SendMasterFire(masterPlayer.m_nBase.basePlayer.m_nRoleID);
              }
            }, null);
          }
        }
        else
        {
          string content = Localization.Get("是否离开师门？\n离开后当日活跃值清空");
          UIMessageMgr.ShowMessageBoxNew(MsgBoxType.OKAndCancel, Localization.Get("离开师门"), content, delegate ()
          {
            CSingleton<ClientMaster>.Singleton.SendMasterExit();
          });
        }
      }
      else
      {
        string content = (isMaster && !isSelfRole ? Localization.Get("加入师门{0}天内不可请出师门") : Localization.Get("加入师门{0}天内不可离开师门"));
        // The cooldown is in seconds and integer division truncates: 259200 gives 3 days, while
        // 129600 gives 1.
        uint day = coolingTime / (24*60*60);
        UIMessageMgr.ShowMessageBoxOnlyOK(string.Format(content, day));
      }
    }

    /// <summary>
    /// Sends exp only while below the daily limit, the same comparison RefreshExp uses for its
    /// colours.
    /// </summary>
    private void OnClickExp(GameObject go)
    {
      uint allowencyCount = Config_t_master_constant.Singleton.Array[0].f_MasterGiveTime;
      if (expCount < allowencyCount)
      {
        CSingleton<ClientMaster>.Singleton.SendMasterSendMemberExp(masterPlayer.m_nBase.basePlayer.m_nRoleID);
      }
      else
      {
        UIMessageMgr.ShowMessageTips(Localization.Get("今天的经验送光啦，明天继续吧~"));
      }
    }

    /// <summary>
    /// The local player's own row opens the personal info window; other rows open the other-player
    /// window for this role ID.
    /// </summary>
    private void OnClickNickname(GameObject go)
    {
      if(masterPlayer.m_nBase.basePlayer.m_nRoleID == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID)
      {
        UI_PersonalInfoNewWnd.Create(UIFlag.none, null, UIFlag.none);

      }else
      {
        UI_OtherPlayerInfoNewWnd.Create(UIFlag.none, masterPlayer.m_nBase.basePlayer.m_nRoleID, UIFlag.none);
      }
    }

  }
}
