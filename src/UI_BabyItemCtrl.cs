/*
 * Shows a baby's name, a forgetting countdown, and carry, travel and study flags for the baby ID
 * set through Init. Reset reads the baby from the client baby singleton and refreshes every part.
 * The three flag methods also run on their messenger events, which are registered in Start and
 * removed in OnDestroy. Each refresh is skipped while Show is false. A repeating invoke updates
 * the countdown every 0.3 seconds and hides the widget once the forget time passes.
 */
using Common;
using Common.Messenger;
using UnityEngine;

public class UI_BabyItemCtrl : UI_BaseWidget
{
    [SerializeField]
    private UILabel m_labelName;
    [SerializeField]
    private UILabel m_labelForgetting;
    [SerializeField]
    private UIGrid m_flagGrid;
    [SerializeField]
    private GameObject m_objFlagCarried;
    [SerializeField]
    private GameObject m_objFlagTravel;
    [SerializeField]
    private GameObject m_objFlagStudy;
    private uint m_babyID;

    void Start()
    {
        Messenger.AddListener(MessengerEventDef.Baby_OnCarryRes, ResetCarryFlag);
        Messenger.AddListener(MessengerEventDef.Baby_OnTravelRes,ResetTravelFlag);
        Messenger.AddListener(MessengerEventDef.Baby_OnStudyRes,ResetStudyFlag);
    }

    public void Init(uint babyID)
    {
        // Only stores the ID; nothing is displayed until Reset, which must follow Init so the
        // flags read the right baby.
        m_babyID = babyID;
    }

    public void Reset()
    {
        // Nothing is refreshed while hidden, so callers make the widget visible before calling
        // Reset.
        if (!Show)
        {
            return;
        }
        var baby = JallaRa.Network.Utility.CSingleton<ClientData.ClientBaby>.Singleton.GetBabyByID(m_babyID);
        // Boys get a blue NGUI color tag and every other sex a pink one, wrapped around the name.
        var strFormat = baby.EnumSex == ClientData.Sex_Type.Boy
            ? "[3ba5ff]{0}[-]"
            : "[ff458b]{0}[-]";
        var name = string.Format(strFormat, baby.m_strName);
        m_labelName.text = name;

        // Any earlier countdown is stopped first, so repeated Reset calls don't stack several
        // repeating invokes.
        CancelInvoke("ResetForgettingState");
        // The countdown runs only when a forget time is set and the saved server time is still
        // before it; it starts at once and repeats every 0.3 seconds.
        if (baby.m_nForgetTime > 0 &&
            JallaRa.Network.Utility.CSingleton<ClientData.ClientPlayer>.Singleton.SavedServerTime < baby.m_nForgetTime)
        {
            InvokeRepeating("ResetForgettingState", 0, 0.3f);
        }
        else
        {
            m_labelForgetting.gameObject.SetActive(false);
        }

        ResetCarryFlag();
        ResetTravelFlag();
        ResetStudyFlag();
    }

    void ResetCarryFlag()
    {
        if (Show)
        {
            var baby = JallaRa.Network.Utility.CSingleton<ClientData.ClientBaby>.Singleton.GetBabyByID(m_babyID);
            m_objFlagCarried.SetActive(baby.m_nCarrierID != 0);
            // Repositioning the grid after each flag change closes up the gaps left by hidden
            // flags.
            m_flagGrid.Reposition();
        }
    }

    void ResetTravelFlag()
    {
        if (Show)
        {
            var baby = JallaRa.Network.Utility.CSingleton<ClientData.ClientBaby>.Singleton.GetBabyByID(m_babyID);
            m_objFlagTravel.SetActive(baby.isTravel);
            m_flagGrid.Reposition();
        }
    }

    void ResetStudyFlag()
    {
        if (Show)
        {
            var baby = JallaRa.Network.Utility.CSingleton<ClientData.ClientBaby>.Singleton.GetBabyByID(m_babyID);
            m_objFlagStudy.SetActive(baby.isStudy);
            m_flagGrid.Reposition();
        }
    }

    void ResetForgettingState()
    {
        var baby = JallaRa.Network.Utility.CSingleton<ClientData.ClientBaby>.Singleton.GetBabyByID(m_babyID);
        // If the baby can no longer be found, the countdown stops.
        if (baby == null)
        {
            CancelInvoke("ResetForgettingState");
            return;
        }
        var forgettingTime = CommonFunc.ConvertIntDateTime(baby.m_nForgetTime);
        var now = JallaRa.Network.Utility.CSingleton<ClientData.ClientPlayer>.Singleton.CurDtServerTime;
        var forgetting = forgettingTime > now;
        m_labelForgetting.gameObject.SetActive(forgetting);
        if (forgetting)
        {
            // Only the Hours, Minutes and Seconds parts are shown, so days are dropped, e.g. 1 day
            // 2 h 3 min 4 s reads 02:03:04.
            var leftTime = forgettingTime - now;
            var strFormat = Localization.Get("遗忘中 {0:D2}:{1:D2}:{2:D2}");
            m_labelForgetting.text = string.Format(strFormat, leftTime.Hours, leftTime.Minutes, leftTime.Seconds);
        }
        else
        {
            // Once the forget time has passed, the whole widget is hidden and the countdown stops.
            Show = false;
            CancelInvoke("ResetForgettingState");
        }
    }

    void OnDestroy()
    {
        Messenger.RemoveListener(MessengerEventDef.Baby_OnCarryRes, ResetCarryFlag);
        Messenger.RemoveListener(MessengerEventDef.Baby_OnTravelRes, ResetTravelFlag);
        Messenger.RemoveListener(MessengerEventDef.Baby_OnStudyRes, ResetStudyFlag);
        // Also stops any countdown still running on this object.
        CancelInvoke("ResetForgettingState");
    }
}
