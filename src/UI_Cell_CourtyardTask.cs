/*
 * Shows one quest as a list cell: its description, its progress, up to three reward icons for the
 * player's gender, and which button is visible for the quest state. LoadTask fills everything and
 * stores the quest and gender. The click and reply handlers read those stored values, so LoadTask
 * must run before the receive button is pressed. A receive click shows a wait indicator and sends
 * a submit request. The reply arrives as a messenger broadcast that every cell subscribes to in
 * Awake, so each cell checks the quest id before it marks itself finished and opens the reward
 * window.
 */
using ClientData;
using Common.Messenger;
using Modules.UI;
using System.Collections.Generic;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

public class UI_Cell_CourtyardTask : MonoBehaviour
{
    [SerializeField]
    private UILabel m_TaskDesc;

    [SerializeField]
    private UILabel m_DegreeOfCompletion;

    //领取按钮
    [SerializeField]
    private GameObject m_btn_receive;

    //切换按钮
    [SerializeField]
    private GameObject m_btn_switch;

    //已完成按钮
    [SerializeField]
    private GameObject m_btn_finished;

    //未完成状态，基本等价于 false status receiveButton
    [SerializeField]
    private GameObject m_btn_unfinished;

    [SerializeField]
    private List<UI_Cell_CourtyardTask_reward> rewardCellList;

    /// <summary>
    /// Progress text exactly as the caller passed it; it is shown only while the quest is not
    /// completed.
    /// </summary>
    private string recentDegree;

    private Item_t_quest quest;
    /// <summary>
    /// Chooses which reward set LoadTask shows and which raw reward string is parsed after a
    /// successful claim.
    /// </summary>
    private Sex_Type gender;


    void Awake()
    {
        //领取奖励
        UIEventListener.Get(m_btn_receive).onClick = OnClickReceive;

        UIEventListener.Get(m_btn_switch).onClick = OnClickSwitch;

        // Each cell instance adds its own listener, and OnDestroy removes it; every live cell
        // receives every reply.
        Messenger<GameMsg_S2C_SubmitQuestRes>.AddListener("SubmitQuestRes", OnGetRewardRes);
    }

    #region 按钮功能实现

    private void OnClickReceive(GameObject go)
    {
        Debug.Log("btn receive is clicked");
        // The wait indicator stays up until OnGetRewardRes hides it, whatever the result code.
        UIMessageMgr.ShowMsgWait(true);
        CSingleton<ClientData.ClientTask>.Singleton.SendMsgSubmitQuest(quest.f_TaskId);
    }

    private void OnClickSwitch(GameObject go)
    {
        Debug.Log("btn switch is clicked");
    }
    #endregion


    #region 更新面板

    public void LoadTask(Item_t_quest quest, Sex_Type gender, string value, UI_CourtyardTaskWnd.TaskStyle style, eQuestState state)
    {
        this.quest = quest;
        this.gender = gender;
        this.recentDegree = value;

        List<RewardItemElem> rewardItems;
        switch (gender)
        {
            case Sex_Type.Boy:
                rewardItems = quest.MaleReward;
                break;
            case Sex_Type.Girl:
                rewardItems = quest.FemaleReward;
                break;
            default:
                rewardItems = new List<RewardItemElem>();
                Debug.LogError("UNKNOW GENDER");
                break;
        }
        // rewardCellList needs at least three entries. With 5 rewards only cells 0 to 2 are
        // filled; with 2 rewards cells 0 and 1 are filled and cell 2 keeps whatever it showed
        // before. An unknown gender gives an empty list, so no cell is touched.
        if (rewardItems.Count > 3)
        {
            for (int i = 0; i < 3; i++)
            {
                rewardCellList[i].icon.SetMainTexture("ItemIcon", Config_t_item.Singleton.GetConfig(rewardItems[i].m_nItemID).f_IconName);
                rewardCellList[i].rewardAmount.text = "X" + rewardItems[i].m_nCount.ToString();
            }
        }
        else
        {
            for (int i = 0; i < rewardItems.Count; i++)
            {
                rewardCellList[i].icon.SetMainTexture("ItemIcon", Config_t_item.Singleton.GetConfig(rewardItems[i].m_nItemID).f_IconName);
                rewardCellList[i].rewardAmount.text = "X" + rewardItems[i].m_nCount.ToString();
            }
        }
        m_TaskDesc.text = quest.f_Describe;
        // Completed means done but not yet claimed, so receive is shown; HasReward means already
        // claimed, so finished is shown. Both show the target twice, for example f_Value 10 gives
        // "10/10".
        if (state == eQuestState.eQuestState_Completed || state == eQuestState.eQuestState_HasReward)
        {
            m_DegreeOfCompletion.text = quest.f_Value.ToString() + "/" + quest.f_Value.ToString();
            if (state == eQuestState.eQuestState_Completed)
            {
                m_btn_unfinished.SetActive(false);
                m_btn_finished.SetActive(false);
                m_btn_receive.SetActive(true);
            }
            else if (state == eQuestState.eQuestState_HasReward)
            {
                m_btn_unfinished.SetActive(false);
                m_btn_finished.SetActive(true);
                m_btn_receive.SetActive(false);
            }

        }
        else
        {
            // The NGUI colour tag colours only the current count: recentDegree "3" with f_Value 10
            // becomes "[FF7474]3[-]/10".
            m_DegreeOfCompletion.text = "[FF7474]" + recentDegree + "[-]/" + quest.f_Value.ToString();
            m_btn_unfinished.SetActive(true);
            m_btn_receive.SetActive(false);
            m_btn_finished.SetActive(false);
        }
    }
    #endregion


    private void OnGetRewardRes(GameMsg_S2C_SubmitQuestRes msg)
    {
        UIMessageMgr.ShowMsgWait(false);
        if (msg.m_nMsgCode == 0)
        {
            if (quest.f_TaskId == msg.m_nQuestID)
            {
                // Reloads the quest from config by the returned id, then parses that gender's raw
                // reward string into the items handed to the reward window.
                quest = Config_t_quest.Singleton.GetConfig(msg.m_nQuestID);
                var tempItems = GameHelper.ParseRewardItems((gender == Sex_Type.Boy) ?
                quest.f_MaleReward
                : quest.f_FemaleReward);

                m_btn_receive.SetActive(false);
                m_btn_finished.SetActive(true);

                UIManager.ShowUISync(
                UIFlag.ui_item_reward, UIFlag.none,
                tempItems
                );
            }
        }
        else
        {
            UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msg.m_nMsgCode.ToString()));
        }
    }
    void OnDestroy()
    {
        // Without this removal the messenger would keep calling OnGetRewardRes on a destroyed
        // cell.
        Messenger<GameMsg_S2C_SubmitQuestRes>.RemoveListener("SubmitQuestRes", OnGetRewardRes);
    }
}
