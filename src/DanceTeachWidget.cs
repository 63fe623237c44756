/*
 * Presents four dance-mode tutorial buttons and starts the matching guide dance when one is
 * clicked. Start wires the click handlers, loads one mode icon into each button's texture, and
 * hides the Track button when its function switch is off. Every click builds the same
 * single-player dance parameters from game config and the player's own room data; only the guide
 * mode passed to the dance module differs. OnDestroy releases the loaded icons.
 */
using ClientData;
using Common;
using Dance;
using System.Collections.Generic;
using UnityEngine;
using JallaRa.Network.Utility;

public class DanceTeachWidget : UI_BaseWidget
{
    [SerializeField] private UITexture m_btnBubble;
    [SerializeField] private UITexture m_btnAudition;
    [SerializeField] private UITexture m_btnDynamic;
    [SerializeField] private UITexture m_btnTrack;

    private BubbleDanceGuide m_dance;
    private MainImageAssetItem[] m_imageAssets;

    // Start is called before the first frame update
    private void Start()
    {
        UIEventListener.Get(m_btnBubble.gameObject).onClick = OnClickBubble;
        UIEventListener.Get(m_btnAudition.gameObject).onClick = OnClickAudition;
        UIEventListener.Get(m_btnDynamic.gameObject).onClick = OnClickDynamic;
        UIEventListener.Get(m_btnTrack.gameObject).onClick = OnClickTrack;

        // Array order must match the buttons (Bubble, Audition, Dynamic, Track), because the load
        // callbacks and handlers rely on those indices.
        m_imageAssets = new[]
        {
            new MainImageAssetItem("ModeIcon/", eDanceGameMode.Bubble.ToString(), true, false),
            new MainImageAssetItem("ModeIcon/", eDanceGameMode.Audition.ToString(), true, false),
            new MainImageAssetItem("ModeIcon/", eDanceGameMode.Dynamic.ToString(), true, false),
            new MainImageAssetItem("ModeIcon/", eDanceGameMode.Track.ToString(), true, false),
        };

        // The texture is assigned only once the asset finishes loading, so a button may briefly
        // show no icon.
        m_imageAssets[0].Load(() => { m_btnBubble.mainTexture = m_imageAssets[0].TexObject; });
        m_imageAssets[1].Load(() => { m_btnAudition.mainTexture = m_imageAssets[1].TexObject; });
        m_imageAssets[2].Load(() => { m_btnDynamic.mainTexture = m_imageAssets[2].TexObject; });
        m_imageAssets[3].Load(() => { m_btnTrack.mainTexture = m_imageAssets[3].TexObject; });

        // The Track icon is still loaded when the button is hidden, so OnDestroy releases it like
        // the others.
        if (!(CSingleton<ClientPlayer>.Singleton.isSystemOpen(EFunctionSwitch.EFunctionSwitch_Track)))
        {
            m_btnTrack.cachedGameObject.SetActive(false);
        }
    }

    private void OnDestroy()
    {
        // Destroys each asset and clears its slot, then drops the array.
        for (int i = 0; i < m_imageAssets.Length; ++i)
        {
            m_imageAssets[i].Destroy();
            m_imageAssets[i] = null;
        }

        m_imageAssets = null;
    }

    private DanceParameter GetDanceParam()
    {
        // The list holds only the local player's room data.
        List<RoomPlayerData> playerList = new List<RoomPlayerData>();
        playerList.Add(CSingleton<ClientRoom>.Singleton.GetSelfRoomData());
        uint danceSceneId = Config_t_game_config.Singleton.DanceGuide_SceneID;
        uint danceMusicId = Config_t_game_config.Singleton.DanceGuide_MusicID;

        // The scene config supplies the stage resource name.
        var cfg = Config_t_scene.Singleton.GetConfig(danceSceneId);
        return new DanceParameter()
        {
            BossId = 0,
            DancePlayerDataList = playerList,
            difficulty = 1,
            gameType = eDanceGameType.Common,
            MusicID = danceMusicId,
            StageName = cfg.f_Resources
        };
    }

    private void OnClickBubble(GameObject go)
    {
        AppInterface.DanceModule.StartDance(eDanceGameMode.BubbleGuide, GetDanceParam());
    }

    private void OnClickAudition(GameObject go)
    {
        AppInterface.DanceModule.StartDance(eDanceGameMode.AuditionGuide, GetDanceParam());
    }

    private void OnClickDynamic(GameObject go)
    {
        AppInterface.DanceModule.StartDance(eDanceGameMode.DynamicGuide, GetDanceParam());
    }

    private void OnClickTrack(GameObject go)
    {
        AppInterface.DanceModule.StartDance(eDanceGameMode.TrackGuide, GetDanceParam());
    }
}
