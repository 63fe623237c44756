/*
 * One difficulty button for a chapter group. SetInfo looks up the chapter by group and difficulty,
 * labels it, and marks it locked when no such chapter exists or when its id is not among the
 * opened chapters. Clicking an unlocked button broadcasts "Str_OnSpriteFightSelectDiff" with the
 * difficulty and chapter id. Clicking a locked one shows a tip naming the difficulty of the
 * chapter that m_Chapter.f_ChapterCondition points to.
 */
using UnityEngine;

namespace Modules.UI
{
    public class UI_Cell_Spirit_Fight_Diff : MonoBehaviour {
        [SerializeField]
        GameObject m_BtnSelect;
        [SerializeField]
        GameObject m_Lock;
        [SerializeField]
        GameObject m_Select;


        [SerializeField]
        UILabel m_LblDiff;

        bool m_IsLock;

        ClientData.ESpriteTeamLevel m_Diff;

        Item_t_spirit_fight_chapter m_Chapter;

        void Awake()
        {
            UIEventListener.Get(m_BtnSelect).onClick = OnClickSelect;
        }

        void OnClickSelect(GameObject go)
        {
            if(!m_IsLock)
                Common.Messenger.Messenger<ClientData.ESpriteTeamLevel, uint>.Broadcast("Str_OnSpriteFightSelectDiff", m_Diff, m_Chapter.f_ChapterID);
            else
            {
                // f_ChapterCondition is used as the id of the chapter to be cleared first.
                Item_t_spirit_fight_chapter cLock = Config_t_spirit_fight_chapter.Singleton.GetConfig(m_Chapter.f_ChapterCondition);

                UIMessageMgr.ShowMessageTips(string.Format(Localization.Get("需成功通关{0}难度才可开启"), cLock.f_ChapterDifficultyName));
            }
        }

        public void SetInfo(bool showSelect, ClientData.ESpriteTeamLevel diff,uint group)
        {
            m_Diff = diff;

            var chapterValues = JallaRa.Network.Utility.CSingleton<ClientData.ClientSpirit>.Singleton.OpenChapter();

            // The difficulty enum value, cast to uint, is the second lookup key next to the group.
            m_Chapter = Config_t_spirit_fight_chapter.Singleton.GetConfig(group, (uint)diff);

            // A missing chapter leaves the label blank.
            m_LblDiff.text = m_Chapter != null ? m_Chapter.f_ChapterDifficultyName : "";

            //是否已开放
            m_IsLock = m_Chapter == null
                || (m_Chapter != null && !chapterValues.Contains(m_Chapter.f_ChapterID));


            // The selection mark and the lock overlay are set independently, so a locked button
            // can still appear selected.
            m_Select.SetActive(showSelect);
            m_Lock.SetActive(m_IsLock);

            gameObject.SetActive(true);
        }


        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
