/*
 * Fills a couple-info panel from the ClientCouple and ClientPlayer singletons: both player heads,
 * an intimacy level and progress bar from the lovers-level config table, both love declarations
 * and, for married couples, the marriage date and a ring effect. Start wires the buttons and the
 * declaration input. Reset stores the break-up handler and posture animation that the later button
 * clicks pass on, so it must run before those clicks matter. The ring effect loads asynchronously
 * into m_ring; ClearRing releases it, and OnDisable calls ClearRing and drops the handler.
 */
using System;
using UnityEngine;
using ClientData;
using static Common.AppInterface;
using Common;
using JallaRa;
using JallaRa.Network.Utility;
using LitJson;
using Modules.UI;

public class UI_CoupleInfo : MonoBehaviour
{
    [SerializeField]
    private GameObject m_breakUP;
    [SerializeField]
    private GameObject m_selectAnim;
    [SerializeField]
    private GameObject m_Diary;
    [SerializeField]
    private UI_PlayerHead m_playerHeadLeft;
    [SerializeField]
    private UI_PlayerHead m_playerHeadRight;
    [SerializeField]
    private UILabel m_labelIntimacyLevel;
    [SerializeField]
    private UIInput m_inputLoveDeclaration1;
    [SerializeField]
    private UILabel m_labelLoveDeclaration2;
    [SerializeField]
    private UILabel m_labelExp;
    [SerializeField]
    private UIProgressBar m_barIntimacyExp;
    [SerializeField]
    private UILabel lblMarryDay;
    [SerializeField]
    private GameObject m_addRing;
    [SerializeField]
    private GameObject m_RingEffect;

    /// <summary>
    /// Asynchronously loaded ring effect asset; m_ring is the instance created from its prefab once
    /// the load finishes.
    /// </summary>
    private Common.EffectAssetItem effectRing;
    private GameObject m_ring;


    /// <summary>
    /// Walks the config rows in order, treating f_LoversValue as the total intimacy needed to reach
    /// f_LoversLevel. With rows of 0, 100 and 300 for levels 1 to 3, intimacy 150 gives level 2,
    /// currentExp 50 and upgradeNeedExp 200; intimacy 350 hits the last row and gives level 3,
    /// currentExp 50 and upgradeNeedExp 200 (300 minus 100).
    /// </summary>
    public static uint CalcIntimacyLevel(uint intimacy, out uint currentExp, out uint upgradeNeedExp)
    {
        uint lv = 1;
        currentExp = intimacy;
        upgradeNeedExp = 0;
        
        for(int i=0; i<Config_t_lovers_level.Singleton.Array.Length; i++)
        {
            var item = Config_t_lovers_level.Singleton.Array[i];
            uint currentLv = item.f_LoversLevel;
            uint expLv = item.f_LoversValue;

            // Below this row's threshold the loop stops with level 1, the full intimacy as
            // currentExp and the threshold itself as the amount needed.
            if (intimacy < expLv)
            {
                upgradeNeedExp = expLv;
                break;
            }
            else
            {
                // While a next row exists, the result is taken only when intimacy lies in the
                // half-open range from this row's value to the next row's value.
                if(i + 1 < Config_t_lovers_level.Singleton.Array.Length)
                {
                    var item2 = Config_t_lovers_level.Singleton.Array[i + 1];
                    // currentExp still equals intimacy here, because it is changed only just
                    // before a break or on the final row.
                    if (currentExp >= expLv && currentExp < item2.f_LoversValue)
                    {
                        lv = currentLv;
                        currentExp = intimacy - expLv;
                        upgradeNeedExp = item2.f_LoversValue - expLv;
                        break;
                    }
                    else
                    {
                        continue;
                    }
                }
                else
                {
                    // On the final row the amount needed is the gap from the previous row, so the
                    // level's range never grows past the last step.
                    lv = currentLv;
                    upgradeNeedExp = expLv - Config_t_lovers_level.Singleton.Array[i - 1].f_LoversValue;
                    currentExp = intimacy - expLv;
                }
            }
        }
        return lv;
    }

    /// <summary>
    /// Returns the role's stored declaration, or a localized default text when none is stored or it
    /// is empty.
    /// </summary>
    public static string GetDeclaration(CCoupleInfo coupleInfo, uint roleId)
    {
        string str;
        coupleInfo.TryGetDeclaration(roleId, out str);
        if (string.IsNullOrEmpty(str))
            return Localization.Get("请接受我舞蹈的邀请，让我的心跳离你更近……");
        else
            return str;
    }

    void Start()
    {
        UIEventListener.Get(m_breakUP).onClick = ClickBreakUp;
        UIEventListener.Get(m_selectAnim).onClick = ClickSelectAnim;
        UIEventListener.Get(m_addRing).onClick = OnAddRingClick;
        // The diary button is wired only when the couple-diary feature switch is open; otherwise
        // it is hidden.
        if (CSingleton<ClientData.ClientPlayer>.Singleton.isSystemOpen(EFunctionSwitch.EFunctionSwitch_CoupleDiary))
            UIEventListener.Get(m_Diary).onClick = ClickDiary;
        else
            m_Diary.SetActive(false);

        // Pressing submit in the declaration input runs the filter, checks and send in
        // OnLoveDeclarationSubmit.
        m_inputLoveDeclaration1.onSubmit.Add(new EventDelegate(OnLoveDeclarationSubmit));
    }

    /// <summary>
    /// Unmarried players are sent to the marriage lobby. Married players go to the ring page of the
    /// church UI. Both routes return to the personal-info UI.
    /// </summary>
    void OnAddRingClick(GameObject go)
    {
        if (CSingleton<ClientCouple>.Singleton.IsMarried == false)
        {
            CommonFunJump.Singleton.OpenMarrayLobby(UIFlag.ui_personal_info_new, UIFlag.ui_personal_info_new);
            return;
        }

        Debug.Log("跳转使用戒指页面");
        UIManager.ShowUISync(UIFlag.ui_church, UIFlag.ui_church_ring, UIFlag.ui_personal_info_new, false, null, UIFlag.ui_personal_info_new);
    }

    /// <summary>
    /// Set by Reset. The handler goes to the break-up confirmation window and the animation to the
    /// posture-selection window; OnDisable clears the handler.
    /// </summary>
    UI_ConfirmBreakUpWnd.IHandler m_handler;
    ClientData.OtherPlayerInfo m_couplePlayerInfo;
    AnimationCouple m_animCouple;
    /// <summary>
    /// The handler and animation are stored before the early return, so the buttons still have them
    /// when nothing else is redrawn.
    /// </summary>
    public void Reset(UI_ConfirmBreakUpWnd.IHandler handler, ClientData.OtherPlayerInfo couplePlayerInfo, AnimationCouple animCouple)
    {
        m_handler = handler;
        m_couplePlayerInfo = couplePlayerInfo;
        m_animCouple = animCouple;
        // When single and with no partner info, the labels keep whatever they showed before.
        if (CSingleton<ClientData.ClientCouple>.Singleton.Single && couplePlayerInfo == null)
        {
            return;
        }
        var coupleInfo = CSingleton<ClientData.ClientCouple>.Singleton.CoupleInfo;

        var info1 = CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo;
        // Left head shows the local player and right head the partner; a hidden VIP status is
        // shown as level 0.
        m_playerHeadLeft.Reset(info1.RoleID, info1.SereverID, info1.VIPInfo.m_bHideVIP ? 0 : info1.VipLevel, info1.RoleSex,
            info1.RoleName, info1.Level, info1.HeadFrame);
        m_playerHeadRight.Reset(couplePlayerInfo.RoleID, couplePlayerInfo.SereverID, couplePlayerInfo.IsHideVIP ? 0 : couplePlayerInfo.VipLevel,
            couplePlayerInfo.RoleSex, couplePlayerInfo.Name, couplePlayerInfo.Level, couplePlayerInfo.HeadFrame);
        m_playerHeadLeft.Show = true;
        m_playerHeadRight.Show = true;

        uint currentExp = 0;
        uint upgradeNeedExp = 0;
        // Intimacy is cast to uint before the level lookup.
        var lv = CalcIntimacyLevel((uint)coupleInfo.m_nIntimacy, out currentExp, out upgradeNeedExp);
        m_labelIntimacyLevel.text = string.Format("LV.{0}", lv);
        // The bar fraction is currentExp over upgradeNeedExp, for example 50 over 200 gives 0.25.
        m_barIntimacyExp.value = currentExp / (float)upgradeNeedExp;
        // "Max" appears only when the two values are exactly equal; otherwise the label reads
        // current over needed, such as "50/200".
        if (currentExp == upgradeNeedExp)
        {
            m_labelExp.text = "Max";
        }
        else
        {
            m_labelExp.text = string.Format("{0}/{1}", currentExp, upgradeNeedExp);
        }

        // The player's own declaration fills the editable input, and the partner's fills the
        // read-only label.
        m_inputLoveDeclaration1.value = GetDeclaration(CSingleton<ClientCouple>.Singleton.CoupleInfo, CSingleton<ClientCouple>.Singleton.RoleId);
        m_labelLoveDeclaration2.text = GetDeclaration(CSingleton<ClientCouple>.Singleton.CoupleInfo, CSingleton<ClientCouple>.Singleton.CoupleId);


        if (CSingleton<ClientCouple>.Singleton.IsMarried)
        {
            // A nonzero currentUsedLevel counts as a ring in use, which hides the add-ring button
            // and shows the ring effect.
            bool ringUsing = CSingleton<ClientCouple>.Singleton.ringManager.currentUsedLevel != 0;
            m_addRing.SetActive(!ringUsing);

            if(ringUsing)
            {
                ShowRing();
            }

            // The date row is the label's parent, so that whole row is shown or hidden.
            lblMarryDay.cachedTransform.parent.gameObject.SetActive(true);

            // The marriage timestamp is converted and printed as a zero-padded year/month/day
            // string.
            DateTime dt = CommonFunc.ConvertIntDateTime(CSingleton<ClientCouple>.Singleton.CoupleInfo.m_nMarriageDate);
            var marryDay = string.Format("{0}/{1}/{2}", dt.Year.ToString("D4"), dt.Month.ToString("D2"), dt.Day.ToString("D2"));

            lblMarryDay.text = marryDay;
        }
        else
        {
            lblMarryDay.cachedTransform.parent.gameObject.SetActive(false);

            m_addRing.SetActive(true);
        }
    }

    /// <summary>
    /// ClearRing sets effectRing to null, so the null check always passes and each call builds and
    /// loads a fresh effect asset.
    /// </summary>
    public void ShowRing()
    {
        ClearRing();
        if (effectRing == null)
        {
            effectRing = new EffectAssetItem(Common.EffectAssetHelp.Subfolder_UI_Ring, CSingleton<ClientCouple>.Singleton.ringManager.usedRing.data.f_RingEffect);

            // When the load completes, the prefab is instantiated under m_RingEffect with unit
            // scale and zero local position, and UISelfParticalEffectAutoSort is added to it.
            effectRing.Load(delegate()
            {
                m_ring = (GameObject)GameObject.Instantiate(effectRing.Prefab);
                m_ring.SetActive(true);
                m_ring.transform.parent = m_RingEffect.transform;
                m_ring.AddComponent<UISelfParticalEffectAutoSort>();
                m_ring.transform.localScale = Vector3.one;
                m_ring.transform.localPosition = Vector3.zero;
            });
        }
    }



    /// <summary>
    /// Returns the current dance group's name, or an empty string when the player has no current
    /// group.
    /// </summary>
    string GetMyDanceGroupName()
    {
        if (CSingleton<ClientDanceRegiment>.Singleton.CurrDanceGroupInfo != null)
        {
            return CSingleton<ClientDanceRegiment>.Singleton.CurrDanceGroupInfo.BaseInfo.m_strName;
        }
        return "";
    }

    /// <summary>
    /// Married couples get the break-marriage confirmation and others the break-up confirmation;
    /// both receive m_handler from Reset.
    /// </summary>
    void ClickBreakUp(GameObject go)
    {
        if (CSingleton<ClientCouple>.Singleton.IsMarried)
        {
            UIManager.ShowUISync(UIFlag.ui_personal_info_new, UIFlag.ui_confirm_break_marriage, UIFlag.ui_personal_info_new, false, m_handler);
        }
        else
        {
            UIManager.ShowUISync(UIFlag.ui_personal_info_new, UIFlag.ui_confirm_break_up, UIFlag.ui_personal_info_new, false, m_handler);
        }
    }

    /// <summary>
    /// Opens posture selection with the animation stored by Reset.
    /// </summary>
    void ClickSelectAnim(GameObject go)
    {
        UIManager.ShowUISync(UIFlag.ui_personal_info_new, UIFlag.ui_select_couple_posture, UIFlag.ui_personal_info_new, false, m_animCouple);
    }

    /// <summary>
    /// Opens the lover diary with the couple's info and diary data and the player's own name-colour
    /// table.
    /// </summary>
    void ClickDiary(GameObject go)
    {
        UI_LoverDiaryWnd.CreateWnd(true, CSingleton<ClientCouple>.Singleton.CoupleInfo, CSingleton<ClientCouple>.Singleton.CoupleDiary, UI_LoverDiaryWnd.GetSelfNameColorDic());
    }

    /// <summary>
    /// The checks run in this order: sensitive words, single status, then unchanged text. Only
    /// input that passes all three is sent.
    /// </summary>
    void OnLoveDeclarationSubmit()
    {
        Debug.Log("#OnLoveDeclarationSubmit: " + m_inputLoveDeclaration1.value);

        string sensitiveWord = "";
        // The filter works on a copy, and the text that is sent is read again from the input
        // rather than taken from this copy.
        string tempText = m_inputLoveDeclaration1.value;
        if (FilterSensitiveWords.IsContainSensitiveWords(ref tempText, out sensitiveWord))
        {
            string msg = string.Format(Localization.Get("ContainSensitiveWords"), sensitiveWord);
            UIMessageMgr.ShowMessageTips(msg);
            return;
        }

        // Players who are single get a tip message and nothing is sent.
        if (CSingleton<ClientCouple>.Singleton.Single)
        {
            UIMessageMgr.ShowMessageTips(Localization.Get("当前是单身状态"));
            return;
        }

        // Text that matches the stored declaration is not sent again.
        string declaration;
        if (CSingleton<ClientCouple>.Singleton.CoupleInfo.TryGetDeclaration(CSingleton<ClientCouple>.Singleton.RoleId, out declaration))
        {
            if (declaration == m_inputLoveDeclaration1.value)
            {
                return;
            }
        }

        // The change is sent with the couple record's DB index id.
        ClientHandle.SendMsg_Couple_ChangeLoveDeclaration(
            CSingleton<ClientCouple>.Singleton.CoupleInfo.m_nDBIndexID,
            m_inputLoveDeclaration1.value
            );
    }

    void OnDisable()
    {
        m_handler = null;
        ClearRing();
    }

    /// <summary>
    /// Destroys the effect asset and the instantiated ring, if present, and nulls both so ShowRing
    /// can rebuild them.
    /// </summary>
    public void ClearRing()
    {
        if (effectRing != null)
        {
            effectRing.Destroy();
            effectRing = null;
        }
        if(m_ring != null)
        {
            GameObject.Destroy(m_ring);
            m_ring = null;
        }
    }
}
