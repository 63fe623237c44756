/*
 * Shows one dance-company-war quest row and handles its Go and Finish buttons. InitItem chooses
 * the visible button or received mark from the quest state and caches the quest config and jump
 * flag that the click handlers read. It fills the texts and reward from the config, and when the
 * war is in its End or Settle stage it greys the row out and unbinds both handlers. The Go handler
 * checks the current stage again before jumping. The Finish handler sends the quest's task ID to
 * the server.
 */
using UnityEngine;
using Modules.UI;
using JallaRa;
using Common;
using Common.Messenger;
using ClientData;
using JallaRa.Network.Utility;

public class UI_Cell_DanceCompanyWar_Task : UI_BaseWidget {
    [SerializeField]
    private UISprite TaskIcon;
    [SerializeField]
    private UILabel LabelTitle;
    [SerializeField]
    private UILabel LabelContent;
    [SerializeField]
    private UILabel LabelReward;
    [SerializeField]
    private UILabel LabelValue;
    [SerializeField]
    private GameObject BtnFinish;
    [SerializeField]
    private GameObject BtnGo;
    [SerializeField]
    private UILabel LabelBtnGo;
    [SerializeField]
    private GameObject Received;
    [SerializeField]
    private UITextureEx Icon;

    private Item_t_quest _config;
    private bool canJump;

    /// <summary>
    /// The handlers are bound once here. InitItem sets them to null when the war has ended.
    /// </summary>
    private void Awake() {
        UIEventListener.Get(BtnGo).onClick = this.OnClickBtnGo;
        UIEventListener.Get(BtnFinish).onClick = this.OnClickBtnFinish;
    }

    private void OnClickBtnGo(GameObject go) {
        var curState = CSingleton<ClientDanceCompany>.Singleton.GetCurDCWStageType();
        // The stage is treated as bit flags. If the current stage shares no bit with the mask, the
        // task counts as expired: a tip is shown and RefreshDCWTask is broadcast instead of
        // jumping.
        if ((curState & (DCWStageType)6) == 0) {
            UIMessageMgr.ShowMessageTips(Localization.Get("任务已过期"));
            Common.Messenger.Messenger.Broadcast(ClientDanceCompany.RefreshDCWTask);
            return;
        }
        if (this.canJump && _config != null) {
            // f_Event is cast through int to a completion type, which selects the jump target. The
            // task window's flag is passed for both UI arguments.
            var questId = (EQuest_Complete_Type)(int)_config.f_Event;
            CommonFunJump.Singleton.QuestJump(questId, UIFlag.ui_dance_company_war_task, UIFlag.ui_dance_company_war_task);
        }
    }



    private void OnClickBtnFinish(GameObject go) {
        if (_config != null) {
            CSingleton<ClientDanceCompany>.Singleton.SendMsgSubmitQuest(_config.f_TaskId);
        }
    }

    /// <summary>
    /// Quest state mapping: Accepted shows Go, Completed shows Finish, and HasReward shows the
    /// received mark.
    /// </summary>
    public void InitItem(ClientQuestData data) {
        this.gameObject.SetActive(true);
        this.BtnGo.SetActive(data.EState == eQuestState.eQuestState_Accepted);
        this.BtnFinish.SetActive(data.EState == eQuestState.eQuestState_Completed);
        this.Received.SetActive(data.EState == eQuestState.eQuestState_HasReward);
        this._config = data.ConfigData;
        // Jumping is allowed only when f_JumpPanel equals 1.
        canJump = (this._config.f_JumpPanel == 1);
        if (data.EState == eQuestState.eQuestState_Accepted) {
            if (canJump) {
                this.BtnGo.GetComponent<UISprite>().color = Color.white;
                this.LabelBtnGo.color = new Color(35 / 255f, 134 / 255f, 180 / 255f);
            } else {
                this.BtnGo.GetComponent<UISprite>().color = Color.black;
                this.LabelBtnGo.color = new Color(82 / 255f, 82 / 255f, 82 / 255f, 0.8039216f);
            }
            // For accepted quests, Go stays visible only when a jump is possible.
            this.BtnGo.SetActive(canJump);
        }
        this.TaskIcon.spriteName = _config.f_TaskIcon.ToString();
        this.LabelTitle.text = _config.f_TaskName;
        this.LabelContent.text = _config.f_Describe;
        // The reward is an "itemID,count" string chosen by the player's sex. For example, "1001,5"
        // gives item 1001 with value 5, shown as "name *5". uint.Parse throws when there are fewer
        // than two parts or a part is not numeric.
        string[] rewardArray = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex == Sex_Type.Boy ? _config.f_MaleReward.Split(',') : _config.f_FemaleReward.Split(',');
        uint itemID = uint.Parse(rewardArray[0]);
        uint val = uint.Parse(rewardArray[1]);
        this.LabelReward.text = string.Format("{0} *{1}", Config_t_item.Singleton.GetConfig(itemID).f_Name, val);
        // NGUI colour markup shows the progress in red followed by "/target" in grey-blue. For
        // example, 3 of 10 reads red "3" then "/10".
        this.LabelValue.text = string.Format("[FF0000]{0}[-][596b86]/{1}[-]", data.Progress, this._config.f_Value);
        this.Icon.SetMainTexture("ItemIcon/", Config_t_item.Singleton.GetConfig(itemID).f_IconName);
        var curState = CSingleton<ClientDanceCompany>.Singleton.GetCurDCWStageType();
        // In the End or Settle stage both handlers are removed, Finish is hidden, and Go is shown
        // greyed out as expired unless the reward was already received.
        if (curState == DCWStageType.EDanceGroupFightState_End || curState == DCWStageType.EDanceGroupFightState_Settle) {
            UIEventListener.Get(this.BtnGo).onClick = null;
            UIEventListener.Get(this.BtnFinish).onClick = null;
            BtnFinish.SetActive(false);
            BtnGo.SetActive(!(data.EState == eQuestState.eQuestState_HasReward));
            BtnGo.GetComponent<UISprite>().spriteName = "btngrey";
            LabelBtnGo.color = new Color(82 / 255f, 82 / 255f, 82 / 255f, 0.8039216f);
            LabelBtnGo.text = Localization.Get("已过期");
        }
    }
}
