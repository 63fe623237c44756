/*
 * Wraps a server quest record together with its quest config row. CreateQuest copies the id,
 * progress and state, looks up the config and returns null when none exists. It also reads the
 * quest type from the config's f_Story field and loads the activity task config only for activity
 * quests. UpdateData refreshes an existing object from a newer record.
 */
using JallaRa;
using ClientData;

namespace ClientData
{
public class ClientQuestData
{
    private uint m_nQuestID;
    private Item_t_quest m_ConfigData;
    private uint m_nProgress;
    private eQuestState m_eState;
    /// <summary>
    /// Stays Max until a config row has been read.
    /// </summary>
    private eQuestType m_eQuestType = eQuestType.Max;
    private Item_t_activity_Activetask m_ActivityQuestConfig;


    public uint QuestID { get { return m_nQuestID; } }
    public Item_t_quest ConfigData { get { return m_ConfigData; } }
    public uint Progress { get { return m_nProgress; } }
    public eQuestState EState { get { return m_eState; } set { m_eState = value; } }
    public eQuestType EQuestType { get { return m_eQuestType; } }

    public Item_t_activity_Activetask ActivityQuestConfig
    {
        get { return m_ActivityQuestConfig; }
    }

    public static ClientQuestData CreateQuest(QuestDataInfo quest)
    {
        ClientQuestData clientQuest = new ClientQuestData();

        clientQuest.m_eState = quest.m_eState;
        clientQuest.m_nProgress = quest.m_nProgress;
        clientQuest.m_nQuestID = quest.m_nQuestID;

        clientQuest.m_ConfigData = Config_t_quest.Singleton.GetConfig(quest.m_nQuestID);
        if (clientQuest.m_ConfigData == null)
        {
            // Callers receive null instead of an object without a config.
            return null;
        }
        clientQuest.m_eQuestType = (eQuestType)clientQuest.m_ConfigData.f_Story;
        if (clientQuest.m_eQuestType == eQuestType.ActivityQuest)
        {
            clientQuest.m_ActivityQuestConfig = Config_t_activity_Activetask.Singleton.GetConfig(quest.m_nQuestID);
        }

        return clientQuest;
    }

    public void UpdateData(QuestDataInfo data)
    {
        m_nQuestID = data.m_nQuestID;
        m_nProgress = data.m_nProgress;
        m_eState = data.m_eState;
        m_ConfigData = Config_t_quest.Singleton.GetConfig(data.m_nQuestID);
        // No null check here: a missing config throws NullReferenceException after id, progress
        // and state have already been overwritten.
        m_eQuestType = (eQuestType)m_ConfigData.f_Story;
        if (m_eQuestType == eQuestType.ActivityQuest)
        {
            // The activity config is only assigned, never cleared, so a value from an earlier
            // update remains when the type changes.
            m_ActivityQuestConfig = Config_t_activity_Activetask.Singleton.GetConfig(data.m_nQuestID);
        }
    }
}
}
