/*
 * A team preset panel builds six preset cells keyed 1 to 6 in Awake. It fills them from the cached
 * team map if spirit trainer info is already initialized, and otherwise requests the map from the
 * server and fills them when the response message arrives. After every load it broadcasts
 * selection of team 1. When the panel is disabled, it sends one edit request per cached team back
 * to the server. Closing re-shows the open button and the spirit info panel, then broadcasts that
 * the preset panel is closed.
 */
namespace Modules.UI
{
    using System.Collections.Generic;
    using ClientData;
    using Common.Messenger;
    using UnityEngine;
    using JallaRa;
    using JallaRa.Network.Utility;

    public class UI_Spirit_Team_Preset : MonoBehaviour
    {
        [SerializeField] private GameObject btn_TeamPresetOpen;
        [SerializeField] private GameObject container_Close;

        [SerializeField] private GameObject root;
        [SerializeField] private GameObject cell;
        [SerializeField] private UIScrollView scrollView;

        [SerializeField] private GameObject root_SpiritInfo;

        /// <summary>
        /// Keys run from 1 to 6 and are cast to byte to look up team ids in the team map.
        /// </summary>
        public Dictionary<uint, GameObject> dic_TeamPresetUI = new Dictionary<uint, GameObject>();

        Dictionary<byte, SpriteTeam> dic_TeamPresetInfo;

        void Awake()
        {
            UIEventListener.Get(container_Close).onClick = OnCloseTeamPreset;

            Messenger<GameMsg_S2C_GetRoleSpriteTeamInfoRes>.AddListener("Str_OnGetRoleSpriteTeamInfo", OnGetRoleSpriteTeamInfoRes);
            Messenger.AddListener("Str_ResetTeamPresetSelectedState", ResetState);

            // The loop builds six cells and stores them as i + 1, so preset keys start at 1, not
            // 0.
            for (uint i = 0; i < 6; ++i)
            {
                var createCell = NGUITools.AddChild(root, cell);
                createCell.SetActive(true);
                dic_TeamPresetUI[i + 1] = createCell;
            }

            // Forces the grid to lay out the newly added children at once rather than on a later
            // frame.
            root.GetComponent<UIGrid>().repositionNow = true;
            root.GetComponent<UIGrid>().Reposition();
        }

        void OnCloseTeamPreset(GameObject go)
        {
            btn_TeamPresetOpen.SetActive(true);
            root_SpiritInfo.SetActive(true);
            this.gameObject.SetActive(false);

            Messenger<bool>.Broadcast("Str_OpenTeamPreset", false);
        }

        void OnEnable()
        {
            //重置推动位置
            scrollView.ResetPosition();

            dic_TeamPresetInfo = CSingleton<ClientSpirit>.Singleton.MapTeams;
            if (CSingleton<ClientSpirit>.Singleton.IsInitSpiritTrainerInfo)
            {
                LoadTeamPresetInfo(dic_TeamPresetInfo);
            }
            else
            {
                // The reply comes back through the Str_OnGetRoleSpriteTeamInfo listener registered
                // in Awake.
                CSingleton<ClientSpirit>.Singleton.SendGetRoleSpriteTeamInfo();
            }
        }

        void OnGetRoleSpriteTeamInfoRes(GameMsg_S2C_GetRoleSpriteTeamInfoRes res)
        {
            // This local variable shadows the field, so the response map fills the cells but does
            // not replace the map captured in OnEnable.
            Dictionary<byte, SpriteTeam> dic_TeamPresetInfo = res.m_mapTeams;
            LoadTeamPresetInfo(dic_TeamPresetInfo);
        }

        void ResetState()
        {
            foreach (var item in dic_TeamPresetUI)
            {
                // Preset 1 is skipped, so its selected effect stays as it is while every other
                // preset's effect is turned off.
                if (item.Key != 1)
                    item.Value.GetComponent<UI_Cell_Spirit_TeamPreset>().selectedEffect.SetActive(false);
            }
        }

        void LoadTeamPresetInfo(Dictionary<byte, SpriteTeam> dic)
        {
            foreach (var item in dic_TeamPresetUI)
            {
                // A team id missing from the map still gets an empty list, so that cell is cleared
                // instead of keeping earlier sprites.
                if (dic.ContainsKey((byte)item.Key))
                {
                    item.Value.GetComponent<UI_Cell_Spirit_TeamPreset>().LoadInfo(dic[(byte)item.Key].m_listSprite, item.Key, this.gameObject.GetComponent<UI_Spirit_Team_Preset>());
                }
                else
                {
                    List<SpriteTeamBase> list = new List<SpriteTeamBase>();
                    item.Value.GetComponent<UI_Cell_Spirit_TeamPreset>().LoadInfo(list, item.Key, this.gameObject.GetComponent<UI_Spirit_Team_Preset>());
                }
            }
            // Every load ends by selecting team 1, matching the key that ResetState leaves
            // untouched.
            Messenger<uint>.Broadcast("Str_SelectTeam", 1);
        }

        void OnDisable()
        {//改换编组时，更新编组内信息

            // One request goes out for every team in the cache, whether or not it changed. Because
            // Unity calls OnDisable before OnDestroy, this also runs when the panel is destroyed.
            foreach (var item in CSingleton<ClientSpirit>.Singleton.MapTeams)
            {//更新所有prefab信息 包括1~x所有编组
                GameMsg_C2S_EditSpriteTeam _EditSpiritTeamReq = new GameMsg_C2S_EditSpriteTeam();
                _EditSpiritTeamReq.m_nTeamID = item.Key;
                _EditSpiritTeamReq.m_listInfo = item.Value.m_listSprite;
                CSingleton<ClientSpirit>.Singleton.SendEditSpiritTeam(_EditSpiritTeamReq);
            }
            Debug.Log("try to change team dic info");
        }

        void OnDestroy()
        {
            // These removals mirror the subscriptions in Awake, so the handlers are not called on
            // a destroyed panel.
            Messenger<GameMsg_S2C_GetRoleSpriteTeamInfoRes>.RemoveListener("Str_OnGetRoleSpriteTeamInfo", OnGetRoleSpriteTeamInfoRes);
            Messenger.RemoveListener("Str_ResetTeamPresetSelectedState", ResetState);
        }
    }
}
