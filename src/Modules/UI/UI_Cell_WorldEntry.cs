/*
 * Drives one selectable scene cell in a horizontally scrolled world list. Reset binds the cell to
 * a scene-pay config row and loads a normal and a dark icon. It then picks the free, charged or
 * hidden panel by pay type, and for charged scenes starts RestUI once a second to recompute the
 * entry and invite countdowns. Each frame, Update measures how far the cell is from the scroll
 * centre, and SetState scales, recolours and enables the cell from that distance. A click enters
 * the room at once for free scenes; for charged scenes it sends a check first, and only while
 * either countdown is still running.
 */
using System;
using UnityEngine;
using ClientData;
using Common;
using Room;
using UIAnimation.Actions;
using Utility = JallaRa.Network.Utility;


namespace Modules.UI
{
public class UI_Cell_WorldEntry : UI_BaseWidget
{
    /// <summary>
    /// Weight above this marks the centred cell. With Update's factor of 0.0015, the weight 1 - |x|
    /// * 0.0015 exceeds 0.685 only while |x| &lt; 210 units from the scroll centre.
    /// </summary>
    public static float CenterWeight = 0.685f;
    #region fields inside the prefab
        [SerializeField]
    public UITexture Icon;
        [SerializeField]
    private UILabel m_labelName;
        [SerializeField]
    private GameObject m_objDeveloping;

        [SerializeField]
    private Transform m_freePanel;
        [SerializeField]
    private Transform m_ChargePanel;

        [SerializeField]
    private GameObject BtnBuyTicket;

        [SerializeField]
    private GameObject BtnHelp;

        [SerializeField]
    private ActionRunner Show_anim;
        [SerializeField]
    private ActionRunner Hide_anim;

        [SerializeField]
    private UILabel m_Tip;

    #endregion

    [HideInInspector]
    public Item_t_scene_pay m_config;
    /// <summary>
    /// Pay state of a charged scene, taken from ClientWorld.PaySceneDic in Reset. RestUI reads its
    /// enterTime and invitedTime.
    /// </summary>
    private ClientPaySceneData m_data;

    private UIScrollView m_scroll;
    private UIGrid m_grid;

    //是否显示倒计时UI
    bool enterNotTimeOut = true;
    bool inviteNotTimeout = true;
    
    Room.eRoomModel roomType = Room.eRoomModel.Japan;

    [HideInInspector]
    public MainImageAssetItem iconAsset; //普通状态
    [HideInInspector]
    public MainImageAssetItem iconAssetDark; //黑白状态

    /// <summary>
    /// Filled by the icon load callbacks. SetState reassigns one of these two every frame, so the
    /// icon follows whichever texture has loaded by then.
    /// </summary>
    Texture2D texture; // iconAsset.TexObject
    Texture2D textureDark; //iconAssetDark.TexObject

    void Start()
    {
        UIEventListener.Get(this.Icon.gameObject).onClick = OnClickSelf;
        UIEventListener.Get(BtnBuyTicket).onClick = this.BuyTicketHandler;
        // Room and dance state are read once here, and OnClickSelf refuses entry while either is
        // non-null.
        roomBase = Common.AppInterface.RoomModule.GetRoom();
		danceLogic = Common.AppInterface.DanceModule.DanceLogic;
    }

    bool canRefresh = true;
    //判断是否在舞蹈舞台或舞蹈房
    Room.RoomBase roomBase;
	Dance.BaseDance danceLogic;
    /// <summary>
    /// Order of checks: scenes under development ignore the click; being in a room or dance shows a
    /// tip; pay types 0 and 1 enter directly; any other pay type needs a live entry or invite
    /// countdown plus a check request whose callback enters the room.
    /// </summary>
    void OnClickSelf(GameObject go)
    {
        if (m_config.Developing == true)
        {
            return;
        }

        Room.eRoomModel model = GetRoomBySceneID(m_config.f_SceneID);
        RoomParam par = new RoomParam();
        par.m_StageID = m_config.f_SceneID;

        if (roomBase != null || danceLogic != null)
        {
            UIMessageMgr.ShowMessageTips(Localization.Get("请先回到主页面！"));
            return;
        }

        if (m_config.f_PayType == 0 || m_config.f_PayType == 1)
        {
            Config_t_scene_pay.Singleton.CurSceneID = m_config.f_SceneID;
            Common.AppInterface.RoomModule.EnterRoom(model, par);
            AddWebLog(m_config.f_SceneID);
            return;
        }
        //入场时限或受邀入场未失效时才可进入
        if (enterNotTimeOut||inviteNotTimeout)
        {
            // Entering happens only inside this callback, after the pay-scene check has answered.
            Utility.CSingleton<ClientWorld>.Singleton.SendMsg_CheckPayScene(m_config.SceneID, () =>
            {
                Debug.Log("正在检查付费场景并进入");
                Config_t_scene_pay.Singleton.CurSceneID = m_config.f_SceneID;
                Common.AppInterface.RoomModule.EnterRoom(model, par);
                AddWebLog(m_config.f_SceneID);
            });
            return;
        }
        UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("请先购买或激活入场券"));
    }

    /// <summary>
    /// Queues one fixed statistic code for Japan and another for Hawaii; any other room model, such
    /// as Waite, queues nothing.
    /// </summary>
    void AddWebLog(uint sceneId)
    {
        switch (GetRoomBySceneID(sceneId))
        {
            case Room.eRoomModel.Japan:
                Utility.CSingleton<WebQueue>.Singleton.Add("16001",WebQueue.SendType.Statistic);
                break;
            case Room.eRoomModel.Hawaii:
                Utility.CSingleton<WebQueue>.Singleton.Add("16002",WebQueue.SendType.Statistic);
                break;
        }
    }

    /// <summary>
    /// Binds the cell to a config row and to the shared scroll view and grid; setting m_scroll also
    /// switches on the per-frame SetState in Update. Each call reloads both icons, and the
    /// IsInvoking guard keeps RestUI from being scheduled twice.
    /// </summary>
    public void Reset(Item_t_scene_pay config, UIScrollView scroll, UIGrid grid)
    {
        m_config = config;
        m_scroll = scroll;
        m_grid = grid;

        m_objDeveloping.SetActive(config.Developing);
        SetTipMsg();
        string _icon = Config_t_scene.Singleton.GetConfig(config.f_SceneID).f_Icon;
        iconAsset = new MainImageAssetItem("ScenePay/", _icon);
        // The dark variant uses the same asset name with a _dark suffix, e.g. an icon named
        // scene01 pairs with scene01_dark.
        iconAssetDark = new MainImageAssetItem("ScenePay/", _icon + "_dark");
        iconAsset.Load(() => { this.texture = this.iconAsset.TexObject; });
        iconAssetDark.Load(() => { this.textureDark = this.iconAssetDark.TexObject; });
        Icon.mainTexture = texture;
        m_labelName.text = config.f_SceneName;

        if (config.Developing == false)
        {
            Item_t_scene config_t_scene = Config_t_scene.Singleton.GetConfig(config.f_SceneID);
            if (config_t_scene != null && config_t_scene.f_SceneType == (uint)eSceneType.Hawaii)
            {
                BtnHelp.GetComponent<UI_FunctionHelpListening>().HelpType = UI_FunctionHelp.eFunctionHelpType.FunHawaiTips;
            }

            // Pay types 0 and 1 count as free and 2 as charged; any other value hides the free
            // panel, the charge panel and the buy button.
            if (config.f_PayType == 0 || config.f_PayType==1)
            {
                m_freePanel.gameObject.SetActive(true);
                m_ChargePanel.gameObject.SetActive(false);
                BtnBuyTicket.SetActive(false);

                m_freePanel.GetComponent<UILabel>().text = Localization.Get("入场时效:永久免费");
            }
            else if (config.f_PayType == 2)
            {
                m_freePanel.gameObject.SetActive(false);
                m_ChargePanel.gameObject.SetActive(true);
                BtnBuyTicket.SetActive(true);

                if (Utility.CSingleton<ClientWorld>.Singleton.PaySceneDic.ContainsKey(config.f_SceneID))
                {
                    var sceneData = Utility.CSingleton<ClientWorld>.Singleton.PaySceneDic[config.f_SceneID];
                    this.m_data = sceneData;
                    if (sceneData != null)
                    {
                        if (!IsInvoking("RestUI"))
                        {
                            // RestUI runs at once and then every second, keeping the countdown
                            // label and the show/hide animation current.
                            InvokeRepeating("RestUI", 0, 1f);
                        }
                    }
                }
                else
                {
                    Debug.LogError("Can find config of scene: " + config.f_SceneID + " " + config.f_SceneName);
                }
            }
            else
            {
                m_freePanel.gameObject.SetActive(false);
                m_ChargePanel.gameObject.SetActive(false);
                BtnBuyTicket.SetActive(false);
            }
        }
        else
        {
            m_freePanel.gameObject.SetActive(false);
            m_ChargePanel.gameObject.SetActive(false);
            BtnBuyTicket.SetActive(false);
        }
    }


    /// <summary>
    /// Example: a cell 100 units from the centre has weight 0.85 (&gt; 0.685), so it is lit, its
    /// collider is on, and its scale is Mathf.Lerp(0.5, 1, 0.85) = 0.925. At 400 units the weight
    /// is 0.4, so it is dark, its collider is off and its scale is 0.7. Lerp clamps, so weights
    /// below 0 give 0.5.
    /// </summary>
    private void SetState(float weight)
    {
        bool isOn = weight > CenterWeight;
        float scale = Mathf.Lerp(0.5f, 1f, weight);

        Icon.mainTexture = isOn ? texture : textureDark;
        GetComponent<BoxCollider>().enabled = isOn;

        // Runs every frame, so it overrides the panel choices made in Reset; here every pay type
        // other than 2 shows the free panel when centred.
        this.m_ChargePanel.gameObject.SetActive(isOn && m_config.f_PayType == 2);
        this.m_freePanel.gameObject.SetActive(isOn && m_config.f_PayType != 2);
        BtnBuyTicket.SetActive(isOn && m_config.f_PayType == 2 && !m_config.Developing);

        BtnHelp.SetActive(isOn && m_config.f_PayType == 2 && !m_config.Developing);

        Icon.transform.localScale = Vector3.one * scale;
    }

    void Update()
    {
        if (!m_scroll)
        {
            return;
        }
        // The sum is the cell's horizontal offset as the scroll view moves, and its absolute value
        // is the distance that sets the weight.
        float px = transform.localPosition.x + m_scroll.transform.localPosition.x;
        px = Mathf.Abs(px);

        const float distanceFactor = 0.0015f;
        float weight = 1f - px * distanceFactor;

        SetState(weight);
    }

    void BuyTicketHandler(GameObject go)
    {
        // The buy-ticket window is shown synchronously first so that GetUIWnd can find it on the
        // next line.
        UIManager.ShowUISync(UIFlag.ui_travel_world, UIFlag.ui_buyticket, UIFlag.ui_travel_world);
        // The GameObject name must be the numeric scene id, since uint.Parse throws
        // FormatException otherwise.
        uint sceneid = uint.Parse(gameObject.name);
        UIManager.GetUIWnd(UIFlag.ui_buyticket).GetComponent<UI_BuyTicket>().InitTickets(sceneid);

    }

    //根据sceneID获取它属于的房间类型
    eRoomModel GetRoomBySceneID(uint sceneID)
    {
        // A missing config, or any scene type other than Japan and Hawaii, falls through to Waite.
        Item_t_scene scene = Config_t_scene.Singleton.GetConfig(sceneID);
        if (scene != null)
        {
            switch (scene.f_SceneType)
            {
                case (uint)eSceneType.Japan:
                    return eRoomModel.Japan;
                case (uint)eSceneType.Hawaii:
                    return eRoomModel.Hawaii;
            }
        }
        return eRoomModel.Waite;
    }

    /// <summary>
    /// Called every second by InvokeRepeating. Recomputes both flags from m_data and writes both
    /// countdowns into the charge label. It plays the show or hide animation only when isShow
    /// flips, so a steady state does not restart the animations on each tick.
    /// </summary>
    public void RestUI()
    {
        enterNotTimeOut=true;
        inviteNotTimeout=true;
        string enterLeftString="";
        string inviteLeftString2 = "";
        enterNotTimeOut= TicketNotTimeOut(m_data.enterTime,out enterLeftString);
        inviteNotTimeout= TicketNotTimeOut(m_data.invitedTime, out inviteLeftString2);

        string tip= Localization.Get("入场时限：{0}\n受邀入场：{1}");
        tip = string.Format(tip, enterLeftString, inviteLeftString2);

        m_ChargePanel.GetComponent<UILabel>().text = tip;
      
        if (enterNotTimeOut || inviteNotTimeout)
        {
            if (!isShow)
            {
                Hide_anim.Stop();
                Show_anim.Run();
                isShow = true;
            }
            else
            {
                return;
            }
        }
        else
        {
            if (this.isShow)
            {
                Show_anim.Stop();
                Hide_anim.Run();
                isShow = false;
            }
            return;
        }
     
    }

    /// <summary>
    /// True after Show_anim was last started and false after Hide_anim. It starts false, so the
    /// first tick with a live countdown plays Show_anim.
    /// </summary>
    bool isShow=false;

    //判断入场时限是否失效
    private bool TicketNotTimeOut(uint time, out string enterLeftString)
    {
        // time is an absolute timestamp in seconds, and its difference from SavedServerTime is the
        // time left. Only the largest non-zero unit is shown: 3700 s is 1 h 1 min 40 s and prints
        // with the hour format and 1. Zero or negative time left returns false with the
        // zero-seconds text. Convert.ToInt32 throws OverflowException when time exceeds
        // int.MaxValue.
        int ServerTime = Utility.CSingleton<ClientPlayer>.Singleton.SavedServerTime;
        int tip = (Convert.ToInt32(time) - ServerTime);
        if (tip > 0)
        {
            TimeSpan ts = TimeSpan.FromSeconds(tip);
            int d = ts.Days;
            int h = ts.Hours;
            int m = ts.Minutes;
            int s = ts.Seconds;
            if (d > 0)
            {
                enterLeftString = Localization.Get("剩余{0}天");
                enterLeftString = string.Format(enterLeftString, d);
            }
            else if (h > 0)
            {
                enterLeftString = Localization.Get("剩余{0}小时");
                enterLeftString = string.Format(enterLeftString, h);
            }
            else if (m > 0)
            {
                enterLeftString = Localization.Get("剩余{0}分钟");
                enterLeftString = string.Format(enterLeftString, m);
            }
            else if(s > 0)
            {
                enterLeftString = Localization.Get("剩余{0}秒");
                enterLeftString = string.Format(enterLeftString,s);
            }
            else
            {
                enterLeftString = Localization.Get("剩余0秒");
                return false;
            }
            return true;
        }
        else
        {
            enterLeftString = Localization.Get("剩余0秒");
            return false;
        }
    }

    /// <summary>
    /// Shows the event tip only while the current time of day is in [start, end) of the scene's
    /// refresh row: Japan uses row 0 and Hawaii row 1. E.g. with start 20:00, end 21:00 and now
    /// 20:30, the tip is shown. Other scene types leave all three spans at zero, so Now &lt; End
    /// fails and the tip stays hidden.
    /// </summary>
    void SetTipMsg()
    {
        string msg = "";
        TimeSpan Start = new TimeSpan();
        TimeSpan End = new TimeSpan();
        TimeSpan Now = new TimeSpan();
        Item_t_scene item = Config_t_scene.Singleton.GetConfig(m_config.f_SceneID);
        if (item != null)
        { 
            switch (item.f_SceneType)
            {
                case (uint)eSceneType.Japan:
                    // The config strings must be in a format TimeSpan.Parse accepts, such as
                    // hh:mm:ss, or Parse throws.
                    Start = TimeSpan.Parse(Config_t_world_firework_refresh.Singleton.Array[0].f_RefreshStartTime);
                    End = TimeSpan.Parse(Config_t_world_firework_refresh.Singleton.Array[0].f_RefreshEndTime);
                    Now = Utility.CSingleton<ClientPlayer>.Singleton.CurDtServerTime.TimeOfDay;
                    msg = Localization.Get("烟火大会进行中\n{0} ~ {1}");
                    break;
                case (uint)eSceneType.Hawaii:
                    Start = TimeSpan.Parse(Config_t_world_firework_refresh.Singleton.Array[1].f_RefreshStartTime);
                    End = TimeSpan.Parse(Config_t_world_firework_refresh.Singleton.Array[1].f_RefreshEndTime);
                    Now = Utility.CSingleton<ClientPlayer>.Singleton.CurDtServerTime.TimeOfDay;
                    msg = Localization.Get("海底寻宝进行中\n{0} ~ {1}");
                    break;
            }
            m_Tip.gameObject.SetActive(Now >= Start && Now < End);
            // Each TimeSpan prints in its default format, e.g. 20:00:00.
            m_Tip.text = string.Format(msg, Start, End);
        }
    }
}

}
