/*
 * Builds the main panel of the dance company war from ClientDanceCompany state for the current
 * stage. ShowInfo first resets every section to a default and then turns parts on by stage. The
 * countdown and theme show until the End stage. Attribute bonuses show during Apply, Preheat and
 * Match, and atmosphere buffs when signed up in Preheat or Match. Scores and ranks show in Match
 * and Settle. The play button's handler is rebound on each call: signing up in Apply and Preheat,
 * room selection in Match.
 */
using System.Collections.Generic;
using System.Linq;
using ClientData;
using Common.Messenger;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

public class UI_DanceCompanyWar_Main : MonoBehaviour
{
    [SerializeField] private UILabel LabelPrompt;
    [SerializeField] private UILabel labelLeftTime;
    [SerializeField] private GameObject PersonalScoreInfo;
    [SerializeField] private UILabel labelMyScore;
    [SerializeField] private UILabel labelMyRank;
    [SerializeField] private GameObject NextBg;
    [SerializeField] private UILabel labelNextScore;
    [SerializeField] private GameObject btnPlay;
    [SerializeField] private UILabel LabelBtnPlay;
    [SerializeField] private GameObject BgPlayTimes;
    [SerializeField] private UILabel labelLeftPlayTimes;
    [SerializeField] private GameObject DanceScore;
    [SerializeField] private UILabel labelDanceScore;
    [SerializeField] private UILabel labelDanceRank;
    [SerializeField] private UILabel labelDancePreRank;
    [SerializeField] private GameObject DanceBuff;
    [SerializeField] private UILabel labelAtmosphere;
    [SerializeField] private UILabel labelDCAtmosphere;
    [SerializeField] private UILabel labelbonus;
    [SerializeField] private GameObject AttributeBonus;
    [SerializeField] private List<UILabel> LabelAttributeBonus;
    [SerializeField] private UILabel ThemeLabel;
    private Modules.UI.UI_DanceCompanyWarWnd baseWnd;

    public void Init(Modules.UI.UI_DanceCompanyWarWnd wnd)
    {
        baseWnd = wnd;
        ShowInfo();
    }
    [SerializeField]
    private GameObject btnTip;

    void Awake()
    {
        UIEventListener.Get(btnTip).onClick = OpenTip;
    }

    private void OpenTip(GameObject go)
    {
        Modules.UI.UIManager.ShowUISync(Modules.UI.UIFlag.ui_function_help, (ushort)51u);
    }
    public void ShowInfo()
    {
        gameObject.SetActive(true);
        labelLeftTime.gameObject.SetActive(true);
        PersonalScoreInfo.SetActive(false);
        AttributeBonus.SetActive(true);
        // Clearing the click handler first means a redraw never keeps a previous stage's handler;
        // stages that allow a click set it again below.
        UIEventListener.Get(btnPlay).onClick = null;
        btnPlay.SetActive(true);
        BgPlayTimes.SetActive(false);
        DanceBuff.SetActive(false);
        DanceScore.SetActive(false);
        DCWStageType danceState = CSingleton<ClientDanceCompany>.Singleton.GetCurDCWStageType();
        LabelPrompt.text = CSingleton<ClientDanceCompany>.Singleton.GetDownTimeText(danceState);
        // Stages are tested with bitwise AND below, so one mask can match several stages. End
        // alone takes the else branch, which hides the countdown, bonuses, button and theme.
        if (danceState != DCWStageType.EDanceGroupFightState_End)
        {
            labelLeftTime.text = TimeShowConvert(CSingleton<ClientDanceCompany>.Singleton.GetCountDown(danceState));
            ThemeLabel.text = CSingleton<ClientDanceCompany>.Singleton.ThemeName;
            if ((danceState & (DCWStageType.EDanceGroupFightState_Apply | DCWStageType.EDanceGroupFightState_Preheat | DCWStageType.EDanceGroupFightState_Match)) != 0)
            {
                var total = CSingleton<ClientDanceCompany>.Singleton.AttBouns;
                // Fills at most as many labels as exist, so extra bonuses are dropped and extra
                // labels keep their previous text. Each key is an equip-attribute config id shown
                // as name plus percent: a key with value 10 gives "<name> +10%".
                for (int i = 0; i < total.Count && i < LabelAttributeBonus.Count; i++)
                {
                    var keyValue = total.ElementAt(i);
                    Item_t_equip_attribute attri = Config_t_equip_attribute.Singleton.GetConfig((uint)keyValue.Key);
                    LabelAttributeBonus[i].text = attri.f_AttributeName + " +" + keyValue.Value.ToString() + "%";
                }
            }
            // Buff values appear only when the group is signed up; otherwise DanceBuff stays
            // hidden from the reset above.
            if ((danceState & (DCWStageType.EDanceGroupFightState_Preheat | DCWStageType.EDanceGroupFightState_Match)) != 0 && CSingleton<ClientDanceCompany>.Singleton.IsSignUp)
            {
                DanceBuff.SetActive(true);
                labelAtmosphere.text = string.Format(Localization.Get("[565656]舞团应援气氛值：{0}%[-]"), "[C64B00]" + CSingleton<ClientDanceCompany>.Singleton.AtmospherePercentage().ToString() + "[-]");
                labelbonus.text = string.Format(Localization.Get("[565656]舞团积分加成：{0}%[-]"), "[C64B00]" + CSingleton<ClientDanceCompany>.Singleton.BonusByAtmosphere().ToString() + "[-]");
                labelDCAtmosphere.text = string.Format(Localization.Get("[FFFFFF]舞团气氛值：{0}[-]"), "[E98D55]" + CSingleton<ClientDanceCompany>.Singleton.Atmosphere.ToString() + "[-]");
            }
            if ((danceState & (DCWStageType.EDanceGroupFightState_Apply | DCWStageType.EDanceGroupFightState_Preheat)) != 0)
            {
                UIEventListener.Get(btnPlay).onClick = OnClickPlay;
            } else if ((danceState & (DCWStageType.EDanceGroupFightState_Match | DCWStageType.EDanceGroupFightState_Settle)) != 0)
            {
                PersonalScoreInfo.SetActive(true);
                DanceScore.SetActive(true);
                labelMyScore.text = CSingleton<ClientDanceCompany>.Singleton.CurPersonalScore.ToString();
                // The personal rank is filled in only when the rank list request calls back, so
                // the label keeps its old text until then; a rank of 0 shows the not-ranked text.
                CSingleton<ClientDanceCompany>.Singleton.GetPlayerRanklist(res =>
                {
                    labelMyRank.text = (CSingleton<ClientDanceCompany>.Singleton.CurPersonalScoreRank > 0 ? CSingleton<ClientDanceCompany>.Singleton.CurPersonalScoreRank.ToString() : Localization.Get("未上榜"));
                });
                labelDanceScore.text = string.Format(Localization.Get("[565656]舞团积分：{0}[-]"), "[C64B00]" + CSingleton<ClientDanceCompany>.Singleton.CurDCScore.ToString() + "[-]");
                labelDanceRank.text = string.Format(Localization.Get("[565656]舞团积分排名：{0}[-]"), "[C64B00]" + CSingleton<ClientDanceCompany>.Singleton.CurDCRank.ToString() + "[-]");
                // A rank above 1 shows the score gap to the team one place ahead, rank 1 shows the
                // first-place text, and rank 0 hides the label.
                if (CSingleton<ClientDanceCompany>.Singleton.CurDCRank > 1u)
                {

                    labelDancePreRank.text = string.Format(Localization.Get("[565656]距离上一名：{0}[-]"), "[C64B00]" + CSingleton<ClientDanceCompany>.Singleton.DisPreviousRankingDCScore.ToString() + "[-]");
                }
                else if (CSingleton<ClientDanceCompany>.Singleton.CurDCRank == 1u)
                {
                    labelDancePreRank.text = Localization.Get("[565656]舞团名列第一，努力保持哦~[-]");
                }
                labelDancePreRank.gameObject.SetActive(CSingleton<ClientDanceCompany>.Singleton.CurDCRank != 0u);
            }
            if (danceState == DCWStageType.EDanceGroupFightState_Apply)
            {
                LabelBtnPlay.text = CSingleton<ClientDanceCompany>.Singleton.IsSignUp == true? Localization.Get("舞团已报名") : Localization.Get("舞团报名");
            }
            else if (danceState == DCWStageType.EDanceGroupFightState_Preheat)
            {
                LabelBtnPlay.text = CSingleton<ClientDanceCompany>.Singleton.IsSignUp == true? Localization.Get("舞团已报名") : Localization.Get("舞团未报名");
            }
            else if (danceState == DCWStageType.EDanceGroupFightState_Match)
            {
                UIEventListener.Get(btnPlay).onClick = OnClickGoToCreateRoom;
                NextBg.SetActive(true);
                BgPlayTimes.SetActive(true);
                // A positive value is shown as the points still needed for the next personal
                // reward stage; zero or less shows the all-unlocked text.
                int lackPerformance = CSingleton<ClientDanceCompany>.Singleton.DisNextStageScore();
                if (lackPerformance > 0)
                {
                    labelNextScore.text = string.Format(Localization.Get("[565656]个人奖励距离下一阶段还需{0}积分[-]"), "[C64B00]" + lackPerformance.ToString() + "[-]");

                } else
                {
                    labelNextScore.text = Localization.Get("已解锁全部积分奖励");
                }
                // The button shows the perform text only when signed up, but the room handler is
                // bound either way and makes its own sign-up check.
                LabelBtnPlay.text = CSingleton<ClientDanceCompany>.Singleton.IsSignUp == true? Localization.Get("前往演出") : Localization.Get("舞团未报名");

                labelLeftPlayTimes.text = string.Format(Localization.Get("今日剩余次数：{0}"), CSingleton<ClientDanceCompany>.Singleton.PerformNumber);
            }
            else if (danceState == DCWStageType.EDanceGroupFightState_Settle)
            {
                NextBg.SetActive(false);
                AttributeBonus.SetActive(false);
                // In Settle the score sections stay visible, while the next-stage line, the
                // bonuses and the button are hidden.
                btnPlay.SetActive(false);
            }
        }
        else
        {
            labelLeftTime.gameObject.SetActive(false);
            AttributeBonus.SetActive(false);
            btnPlay.SetActive(false);
            // Hides the theme label's parent object, not just the label.
            ThemeLabel.transform.parent.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Shows two units, starting at the largest nonzero one. 1 day 3 h 20 min gives days and hours,
    /// 5 min 9 s gives minutes and seconds, and under a minute gives seconds only.
    /// </summary>
    private string TimeShowConvert(System.TimeSpan span)
    {
        if (span.Days > 0)
        {
            return string.Format(Localization.Get("{0}天{1}时"), span.Days, span.Hours);
        }
        if (span.Hours > 0)
        {
            return string.Format(Localization.Get("{0}时{1}分"), span.Hours, span.Minutes);
        }
        if (span.Minutes > 0)
        {
            return string.Format(Localization.Get("{0}分{1}秒"), span.Minutes, span.Seconds);
        }
        return string.Format(Localization.Get("{0}秒"), span.Seconds);
    }
    private void OnClickPlay(GameObject go)
    {        
        // The label switches to the signed-up text only when the apply request calls back.
        CSingleton<ClientDanceCompany>.Singleton.SendMsgDCWApply(()=> {
            LabelBtnPlay.text = Localization.Get("舞团已报名");
        });
    }

    private void OnClickGoToCreateRoom(GameObject go)
    {
        // Each check shows a tip and stops. The stage is read again here because it may have moved
        // on since the panel was drawn.
        if (!CSingleton<ClientDanceCompany>.Singleton.IsSignUp)
        {
            UIMessageMgr.ShowMessageTips(Localization.Get("舞团未报名"));
            return;
        }
        if (CSingleton<ClientDanceCompany>.Singleton.GetCurDCWStageType() != DCWStageType.EDanceGroupFightState_Match)
        {
            UIMessageMgr.ShowMessageTips(Localization.Get("不在比赛时间内"));
            return;
        }
        if (CSingleton<ClientRoom>.Singleton.CurrRoomInfo.isInRoom)
        {
            UIMessageMgr.ShowMessageTips(Localization.Get("已在房间内，请先退出当前房间"));
            return;
        }
        if (CSingleton<ClientDanceCompany>.Singleton.PerformNumber <= 0)
        {
            UIMessageMgr.ShowMessageTips(Localization.Get("目前没有游戏次数，无法进行游戏"));
            return;
        }

        // Opens room selection with the DCW room type, passing the war window's flag to
        // ShowUISync.
        Modules.UI.UI_SelectRoomWnd.RoomExtendData data = new Modules.UI.UI_SelectRoomWnd.RoomExtendData();
        data.roomType = Modules.UI.ESelectRoomType.DCW;
        Modules.UI.UIManager.ShowUISync(Modules.UI.UIFlag.ui_select_room, Modules.UI.UIFlag.ui_dance_company_war, data, Modules.UI.UIFlag.ui_dance_company_war);
    }
}
