/*
 * Shows one chapter entry with its name, required level and a lock overlay. Show works out
 * m_CanClick from two tests: the trainer level must reach the chapter's level lock, and
 * ClientSpirit must report the chapter as open. A click on the background broadcasts
 * "Str_OnClickSpiritFlghtAreaChapter" with the chapter id when clickable; otherwise it falls
 * through to the lock handler, which shows the unlock tip.
 */
using UnityEngine;

namespace Modules.UI
{
    public class UI_Cell_Spirit_Fight_AreaChapter : MonoBehaviour
    {
        [SerializeField]
        UISprite m_SpriteBg;


        [SerializeField]
        GameObject m_SpriteBgSelect;

        [SerializeField]
        UILabel m_LblName;

        [SerializeField]
        UILabel m_LblLevel;

        [SerializeField]
        GameObject m_Lock;

        uint m_ChapterID;
        bool m_CanClick = false;

        void Awake()
        {
            UIEventListener.Get(m_SpriteBg.gameObject).onClick = OnClickBg;
            UIEventListener.Get(m_Lock).onClick = OnClickLock;

        }

        public void Show(uint chapterID,bool isShow)
        {
            m_ChapterID = chapterID;

            Item_t_spirit_fight_chapter c = Config_t_spirit_fight_chapter.Singleton.GetConfig(chapterID);
            m_LblName.text = c.f_ChapterName;
            m_LblLevel.text = string.Format("Lv.{0}", c.f_LevelLock);

            // Both tests must pass: with a lock of 20 and a trainer level of 19 the chapter stays
            // locked even when it is open.
            m_CanClick = c.f_LevelLock <= JallaRa.Network.Utility.CSingleton<ClientData.ClientSpirit>.Singleton.SpiritTrainerInfo.m_nLevel
                && JallaRa.Network.Utility.CSingleton<ClientData.ClientSpirit>.Singleton.IsOpenChapter(chapterID);
            m_Lock.SetActive(!m_CanClick);

            // The highlight is set before the simulated click below, so a preselected chapter is
            // highlighted even when locked.
            RefreshSelect(isShow);

            // Passing isShow true also performs a click, so a preselected chapter either
            // broadcasts its selection or, when locked, shows the unlock tip.
            if (isShow)
            {
                OnClickBg(null);
            }
            gameObject.SetActive(true);
        }

        public void RefreshSelect(bool isShow)
        {
            m_SpriteBgSelect.SetActive(isShow);
        }

        void OnClickBg(GameObject go)
        {
            if(m_CanClick)
            {
                Common.Messenger.Messenger<uint, bool>.Broadcast("Str_OnClickSpiritFlghtAreaChapter", m_ChapterID, true);
            }
            else
            {
                OnClickLock(null);
            }
        }

        void OnClickLock(GameObject go)
        {
            // Reads the config again by m_ChapterID, so Show must have run first.
            Item_t_spirit_fight_chapter c = Config_t_spirit_fight_chapter.Singleton.GetConfig(m_ChapterID);
            UIMessageMgr.ShowMessageTips(string.Format(Localization.Get("需训练师等级达到{0}级并通关上一个关卡才可解锁"), c.f_LevelLock));
        }

        public void Hide()
        {
            // Hide clears both labels before deactivating, so a reused cell shows no stale text.
            m_LblName.text = "";
            m_LblLevel.text = "";

            gameObject.SetActive(false);
        }
    }
}
