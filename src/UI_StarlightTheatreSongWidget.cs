/*
 * Renders one song row in the theatre song list: Reset caches the configs and server result for
 * the song and fills the number, name, singer, mode, difficulty, lock, grade and full-combo
 * labels, and a click hands those cached values to OnClickEvent. When a scroll view, grid and
 * window panel are all given, Update resizes the background each frame by the row's position in
 * the scroll; with a panel but no scroll view, Reset sets a fixed width once.
 */
using System;
using Common;
using Modules.UI;
using UnityEngine;
using JallaRa;
using JallaRa.Network;
using System.Collections.Generic;
using Dance;
using Dance.MusicTool;

public class UI_StarlightTheatreSongWidget : UI_BaseWidget
{
    public Action<Item_t_perform_music,PerformMusicInfo,bool,MusicData> OnClickEvent;

    [SerializeField] private GameObject m_buttonObj;
    [SerializeField] private UISprite m_spriteBG;
    [SerializeField] private UILabel m_labelNo;
    [SerializeField] private UILabel m_labelName;
    [SerializeField] private UILabel m_labelDanceType;
    [SerializeField] private GameObject m_objStarTemplate;
    [SerializeField] private UIGrid m_gridStars;
    [SerializeField] private UILabel m_labelLevel;
    [SerializeField] private UILabel m_labelAC;
    [SerializeField] private GameObject m_objLock;
    [SerializeField] private UILabel m_labelDifficulty;
    [SerializeField] private UILabel m_labelSinger;

    private List<GameObject> m_objStars = new List<GameObject>();

    private Item_t_perform_music m_performMusicConfig;
    private PerformMusicInfo m_musicServerData;
    private UIPanel m_windowPanel;
    private UIScrollView m_scroll;
    private UIGrid m_grid;
    private Item_t_music m_musicConfig;
    private int m_index;
    private bool m_unlocked;
    private MusicData m_musicData;


	void Start ()
	{
        UIEventListener.Get(m_buttonObj).onClick = OnClickObj;
	}

    void OnClickObj(GameObject go)
    {
        OnClickEvent(m_performMusicConfig, m_musicServerData,m_unlocked, m_musicData);
    }

    public void Reset(Item_t_perform_music config,UIPanel windowPanel, UIScrollView scroll, UIGrid grid, ushort musicIndex, PerformMusicInfo serverData
        , bool unlocked, MusicData musicData)
    {
        m_performMusicConfig = config;
        m_windowPanel = windowPanel;
        m_scroll = scroll;
        m_grid = grid;
        m_index = musicIndex;
        m_musicConfig = Config_t_music.Singleton.GetConfigById(config.f_MusicID);
        m_musicServerData = serverData;
        m_unlocked = unlocked;
        m_musicData = musicData;
        // Two-digit number, so index 3 shows as 03.
        m_labelNo.text = musicIndex.ToString("d2");
        // Index 0 is a tutorial row and is named after its game mode instead of the music title.
        m_labelName.text =
            musicIndex > 0
                ? m_musicConfig.f_Name_old
                : string.Format(Localization.Get("{0}教学"), GetMusicModeName(config.f_MusicMode));
        m_labelSinger.text = string.Format(Localization.Get("歌手：{0}"), m_musicConfig.f_Singer_old);
        m_labelDanceType.text = string.Format(Localization.Get("模式：{0}"), GetMusicModeName(config.f_MusicMode));
        m_labelDifficulty.text = string.Format(Localization.Get("难度：{0}"), config.f_DifficultText);
        
        m_objLock.SetActive(!unlocked);
        // A grade is shown only for unlocked songs that have a server result and a grade below 5;
        // grades 1 to 4 map to S, A, B and C, and any other value below 5 falls to D.
        bool hadScore = unlocked && serverData != null;
        bool haveLavel = hadScore && serverData.m_nGrade < 5;
        m_labelLevel.gameObject.SetActive(haveLavel);
        if (haveLavel)
        {
            string level;
            switch (serverData.m_nGrade)
            {
                case 1:
                    level = "S";
                    break;
                case 2:
                    level = "A";
                    break;
                case 3:
                    level = "B";
                    break;
                case 4:
                    level = "C";
                    break;
                default:
                    level = "D";
                    break;
            }

            m_labelLevel.text = level;
        }
        if (hadScore)
        {
            // All perfect takes priority, so a result with both flags shows AP.
            bool hadAc = serverData.m_bAllCombo || serverData.m_bAllPerfect;
            m_labelAC.gameObject.SetActive(hadAc);
            if (hadAc)
            {
                m_labelAC.text = serverData.m_bAllPerfect ? "AP" : "AC";
            }
        }
        else
        {
            m_labelAC.gameObject.SetActive(false);
        }

        if (m_windowPanel && !m_scroll)
        {
            // The clip width is never taken below 1280, and the fixed background is 486 narrower,
            // so a 1280 panel gives 794.
            float width = Mathf.Max(m_windowPanel.drawCallClipRange.z, 1280);
            m_spriteBG.width = (int)(width - 486);
        }
    }

    /// <summary>音乐的游戏模式名称</summary>
    private string GetMusicModeName(int mode)
    { 
        return JallaRa.Network.Utility.CSingleton<ClientData.ClientRoom>.Singleton.GetModeNameByMode((eDanceGameMode)mode);        
    }

    void Update()
    {
        if (m_scroll && m_grid && m_windowPanel)
        {
            float percent = 1f;
            // Row position relative to the scroll's content offset; percent is 1 at 0 and at minus
            // four cell heights, falls linearly to 0 at minus two cell heights, and is 1 outside
            // that band.
            float pos = transform.localPosition.y + m_scroll.transform.localPosition.y;
            if (pos > -m_grid.cellHeight*4 && pos <= -m_grid.cellHeight*2)
            {
                percent = -1 - pos/(m_grid.cellHeight*2);
            }
            else if (pos > -m_grid.cellHeight*2 && pos <= 0)
            {
                percent = 1 + pos/(m_grid.cellHeight*2);
            }

            float width = Mathf.Max(m_windowPanel.drawCallClipRange.z, 1280);

            // Mathf.Lerp clamps its factor to 0..1, so the width ranges from 613 to 486 less than
            // the panel width; with cellHeight 100, pos -150 and width 1280, percent is 0.25 and
            // the width becomes (int)(667 + 127 * 0.25) = 698.
            int bgWidth = (int) Mathf.Lerp(width - 613, width - 486, percent);
            m_spriteBG.width = bgWidth;
        }
    }
}
