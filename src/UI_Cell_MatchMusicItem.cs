/*
 * List cell for one song in a match selection list. It shows the song's icon, mode label, star
 * count and name, and highlights and slowly spins the icon while selected. Taps on the cell and on
 * its enter button are reported to the owner through separate callbacks. Widgets are looked up by
 * name in Awake, and Init runs that lookup itself if called earlier; SetSelectState lets the owner
 * toggle selection afterwards.
 */
using UnityEngine;
using Common;
using System;
using ClientData;
using JallaRa.Network;

public class UI_Cell_MatchMusicItem : MonoBehaviour
{
    #region Member
    Action<UI_Cell_MatchMusicItem, GameObject> OnClickMusicItemEvent;
    Action<UI_Cell_MatchMusicItem, GameObject> OnClickEnterItemEvent;

    GameObjectContainer m_Container;
    UITexture m_TextureMusic;
    GameObject m_SpritSelect;
    UILabel m_UILabelMusicMode;
    UILabel m_UILabelStar;
    UILabel m_UILabelName;
    GameObject m_BtnEnter;
    public bool m_IsSelect = false;
    public SongLevel m_SongLevel = SongLevel.Easy;

    public uint m_MusicId;
    public Dance.eDanceGameMode m_musicMode;
    public Item_t_music m_MusicConfig;

    Common.MainImageAssetItem m_ImageMusicBg;
    /// <summary>
    /// Euler step of -0.2 degrees around z, applied by Update on every frame while the cell is
    /// selected.
    /// </summary>
    Vector3 m_Rotate = new Vector3(0, 0, -0.2f);
    #endregion

    #region Initialize
    void Awake()
    {
        m_Container = gameObject.GetComponent<GameObjectContainer>();
        m_TextureMusic = m_Container.GetComponent<UITexture>("m_TextureMusic");
        m_SpritSelect = m_Container.GetGameObj("m_SpritSelect");
        m_UILabelMusicMode = m_Container.GetComponent<UILabel>("m_UILabelMusicMode");
        m_UILabelStar = m_Container.GetComponent<UILabel>("m_UILabelStar");
        m_UILabelName = m_Container.GetComponent<UILabel>("m_UILabelName");
        m_BtnEnter = m_Container.GetGameObj("m_BtnEnter");
    }

    /// <summary>
    /// The icon asset is created only on the first Init for this cell; later calls return before
    /// loading it again.
    /// </summary>
    public void Init(uint musicId, Dance.eDanceGameMode musicMode, bool isSelect,Action<UI_Cell_MatchMusicItem, GameObject> musicItemEvent, Action<UI_Cell_MatchMusicItem, GameObject> EnterItemEvent)
    {
        InitEvent();
        m_MusicId = musicId;
        m_musicMode = musicMode;
        m_IsSelect = isSelect;
        // Re-activates the cell on every Init, so a hidden cell shows again.
        gameObject.SetActive(true);

        SetSelectState(m_IsSelect);
        SetPlayTypeLable(musicMode);
        m_MusicConfig = Config_t_music.Singleton.GetConfigById(m_MusicId);
        // Stars are always read for level 1, cast through byte to SongLevel, whatever m_SongLevel
        // holds.
        uint star = ClientRoom.Singleton.CurrRoomInfo.GetMusicStar(musicMode,(SongLevel)(byte)1,m_MusicId);
        m_UILabelStar.text = $"x{star}";
        // Null-coalescing gives an empty label instead of null when the config has no name.
        m_UILabelName.text = m_MusicConfig.f_Name_old ?? "";
        OnClickMusicItemEvent = musicItemEvent;
        OnClickEnterItemEvent = EnterItemEvent;

        if (m_ImageMusicBg != null)
        {
            return;
        }
        // Trim strips surrounding whitespace from the configured icon name before it is loaded
        // under SongIcon/.
        m_ImageMusicBg = new MainImageAssetItem("SongIcon/", m_MusicConfig.f_Icon.Trim(), true, false);
        m_ImageMusicBg.Load(() =>
        {
            m_TextureMusic.mainTexture = m_ImageMusicBg.TexObject;
        });
    }

    void Update()
    {
        if (!m_IsSelect)
        {
            return;
        }
        // Deselecting stops the spin but leaves the icon at whatever angle it had reached.
        m_TextureMusic.transform.Rotate(m_Rotate);
    }
    #endregion


    public void SetSelectState(bool isSelect)
    {
        m_IsSelect = isSelect;
        m_SpritSelect.SetActive(m_IsSelect);
    }

    /// <summary>
    /// Each mode's text is a localization key; modes not listed here leave the label's previous
    /// text unchanged.
    /// </summary>
    void SetPlayTypeLable(Dance.eDanceGameMode type)
    {
        if (type == Dance.eDanceGameMode.Bubble)
        {
            m_UILabelMusicMode.text = Localization.Get("泡泡模式");
        }
        else if (type == Dance.eDanceGameMode.Audition)
        {
            m_UILabelMusicMode.text = Localization.Get("劲舞模式");
        }
        else if (type == Dance.eDanceGameMode.Dynamic)
        {
            m_UILabelMusicMode.text = Localization.Get("动感模式");
        }
        else if (type == Dance.eDanceGameMode.Track)
        {
            m_UILabelMusicMode.text = Localization.Get("轨迹模式");
        }
        else if (type == Dance.eDanceGameMode.BurstAu)
        {
            m_UILabelMusicMode.text = Localization.Get("爆裂模式");
        }
        else if (type == Dance.eDanceGameMode.GALSAVAN)
        {
            m_UILabelMusicMode.text = Localization.Get("劲乐模式");
        }
    }

    void InitEvent()
    {
        // If Init runs before Awake, for example while the object is still inactive, the widget
        // lookup happens here. Awake can then run again when SetActive(true) activates the object,
        // repeating the same lookups.
        if (m_BtnEnter == null)
        {
            Awake();
        }
        // Assigning onClick replaces any earlier handler on both the cell body and the enter
        // button.
        UIEventListener.Get(this.gameObject).onClick = ClickMusicItemEvent;
        UIEventListener.Get(m_BtnEnter).onClick = ClickEnterItemEvent;
    }

    void ClickMusicItemEvent(GameObject go)
    {
        if (OnClickMusicItemEvent!= null)
        {
            OnClickMusicItemEvent(this, go);
        }
    }

    void ClickEnterItemEvent(GameObject go)
    {
        if (OnClickEnterItemEvent != null)
        {
            OnClickEnterItemEvent(this, go);
        }
    }
}
