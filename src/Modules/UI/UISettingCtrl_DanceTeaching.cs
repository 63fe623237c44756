/*
 * Shows four dance-mode teaching buttons and starts the guide version of a mode when one is
 * clicked. Start binds the clicks, then loads each button's icon asynchronously from the mode icon
 * path named after the mode enum. It hides the Track button when its function switch is closed.
 * Every click builds the same solo parameters through GetDanceParam, and OnDestroy releases the
 * loaded icons.
 */
using Common;
using ClientData;
using Dance;
using System.Collections.Generic;
using UnityEngine;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UISettingCtrl_DanceTeaching : MonoBehaviour
    {

        [SerializeField] private UITexture m_btnBubble;
        [SerializeField] private UITexture m_btnAudition;
        [SerializeField] private UITexture m_btnDynamic;
        [SerializeField] private UITexture m_btnTrack;

        private BubbleDanceGuide m_dance; //舞蹈游戏
        private MainImageAssetItem[] m_imageAssets;

        void Start()
        {
            UIEventListener.Get(m_btnBubble.gameObject).onClick = OnClickBubble;
            UIEventListener.Get(m_btnAudition.gameObject).onClick = OnClickAudition;
            UIEventListener.Get(m_btnDynamic.gameObject).onClick = OnClickDynamic;
            UIEventListener.Get(m_btnTrack.gameObject).onClick = OnClickTrack;

            // The array order 0 to 3 is Bubble, Audition, Dynamic and Track; the load callbacks
            // below and OnDestroy rely on that index order.
            m_imageAssets = new MainImageAssetItem[] {
                new MainImageAssetItem("ModeIcon/", eDanceGameMode.Bubble.ToString(), true, false),
                new MainImageAssetItem("ModeIcon/", eDanceGameMode.Audition.ToString(), true, false),
                new MainImageAssetItem("ModeIcon/", eDanceGameMode.Dynamic.ToString(), true, false),
                new MainImageAssetItem("ModeIcon/", eDanceGameMode.Track.ToString(), true, false)
            };
            // Each texture is assigned only when its load completes, so a button keeps its
            // previous texture until then.
            m_imageAssets[0].Load(() => {
                m_btnBubble.mainTexture = m_imageAssets[0].TexObject;
            });
            m_imageAssets[1].Load(() => {
                m_btnAudition.mainTexture = m_imageAssets[1].TexObject;
            });
            m_imageAssets[2].Load(() => {
                m_btnDynamic.mainTexture = m_imageAssets[2].TexObject;
            });
            m_imageAssets[3].Load(() => {
                m_btnTrack.mainTexture = m_imageAssets[3].TexObject;
            });

            // The Track icon is still loaded when the switch is closed; only the button is hidden.
            if (!CSingleton<ClientPlayer>.Singleton.isSystemOpen(EFunctionSwitch.EFunctionSwitch_Track))
            {
                m_btnTrack.cachedGameObject.SetActive(false);
            }
        }

        void OnDestroy()
        {
            // Each asset is destroyed and its slot cleared, then the array itself is dropped. This
            // assumes Start has run and filled the array.
            for (int i = 0; i < m_imageAssets.Length; ++i)
            {
                m_imageAssets[i].Destroy();
                m_imageAssets[i] = null;
            }
            m_imageAssets = null;
        }

        //创建舞蹈参数
        private DanceParameter GetDanceParam()
        {
            // The local player's room data is the only dancer in the list.
            List<RoomPlayerData> roomPlayerData = new List<RoomPlayerData>();
            roomPlayerData.Add(CSingleton<ClientRoom>.Singleton.GetSelfRoomData());

            uint SceneIDReadd = Config_t_game_config.Singleton.DanceGuide_SceneID;
            uint musicIDReadd = Config_t_game_config.Singleton.DanceGuide_MusicID;

            Item_t_scene sceneConfig = Config_t_scene.Singleton.GetConfig(SceneIDReadd);

            // Scene and music come from the game config's dance guide entries, and the stage name
            // is taken from that scene's resources field. Difficulty is fixed at 1 with no boss.
            DanceParameter danceParam = new DanceParameter()
            {
                difficulty = 1,
                DancePlayerDataList = roomPlayerData,
                MusicID = musicIDReadd,
                gameType = eDanceGameType.Common,
                BossId = 0,
                StageName = sceneConfig.f_Resources
            };

            return danceParam;
        }

        private void OnClickBubble(GameObject go)
        {
            // Each button maps to the Guide variant of its mode, not the mode shown on its icon.
            AppInterface.DanceModule.StartDance(eDanceGameMode.BubbleGuide, GetDanceParam());
            return;
        }

        private void OnClickAudition(GameObject go)
        {
            AppInterface.DanceModule.StartDance(eDanceGameMode.AuditionGuide, GetDanceParam());
            return;
        }

        private void OnClickDynamic(GameObject go)
        {
            AppInterface.DanceModule.StartDance(eDanceGameMode.DynamicGuide, GetDanceParam());
            return;
        }

        private void OnClickTrack(GameObject go)
        {
            AppInterface.DanceModule.StartDance(eDanceGameMode.TrackGuide, GetDanceParam());
            return;
        }
    }
}
