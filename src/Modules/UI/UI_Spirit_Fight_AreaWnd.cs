/*
 * Lists every configured spirit-fight area as a cell, one per config entry, each named after its
 * area id. A "Str_OnClickSpiritFlghtAreaSelect" message opens the chapter window for that area.
 * The room is captured on show; when it is a spirit battle room, closing ends the wait, quits the
 * room and re-enters the spirit city scene.
 */
using UnityEngine;
using System.Collections.Generic;
using ClientData;
using Room;
using Common;
using Common.Messenger;
using JallaRa;

namespace Modules.UI
{
    public class UI_Spirit_Fight_AreaWnd : UIWndBase
    {
        [SerializeField]
        UITextureEx m_TexBg;
        [SerializeField]
        GameObject m_BtnClose;
        [SerializeField]
        UIGrid m_Grid;
        [SerializeField]
        GameObject m_CellPrefab;

        [SerializeField]
        GameObject m_BtnFindTeam;
        [SerializeField]
        GameObject m_BtnHelp;


        /// <summary>
        /// Null when the current room is not a SpiritBattleRoom, which turns OnClickClose into a
        /// plain close.
        /// </summary>
        SpiritBattleRoom spiritBattleRoom;

        public static void Create(UIFlag hideFlag = UIFlag.none)
        {
            UIManager.ShowUISync(UIFlag.ui_spirit_new, UIFlag.ui_spirit_fight_area, UIFlag.none,false,null, hideFlag);
        }

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_spirit_fight_area;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(m_BtnClose).onClick = OnClickClose;
            UIEventListener.Get(m_BtnFindTeam).onClick = OnClickFindTeam;
            UIEventListener.Get(m_BtnHelp).onClick = go => { UI_Help.Create(HelpType.SpiritBattle); };

            SafeArea.AddComponent(transform.Find("UI_CommonCurrency/Panel_6/Anchor_TL"), ESafeArea.Left);
            SafeArea.AddComponent(transform.Find("UI_CommonCurrency/Panel_6/Anchor_TR"), ESafeArea.Right,new List<string> { "CurrencyRoot/Sprite_TopCurrencyBG" });
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();
            Messenger<uint>.AddListener("Str_OnClickSpiritFlghtAreaSelect", OnClickSpiritFlghtAreaSelect);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger<uint>.RemoveListener("Str_OnClickSpiritFlghtAreaSelect", OnClickSpiritFlghtAreaSelect);
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            spiritBattleRoom = AppInterface.RoomModule.GetRoom() as SpiritBattleRoom;
            m_TexBg.SetMainTexture("SpiritImage/", "bg_spirit_battle_team");
            // One server-time value is read once and passed to every cell, so all cells judge
            // against the same moment.
            int servertime = ClientPlayer.Singleton.SavedServerTime;

            // Adds a cell for each configured area and then repositions the grid once for all of
            // them.
            foreach (var item in Config_t_spirit_fight_area.Singleton.configDic)
            {
                CreateCell(item.Key, servertime);
            }
            m_Grid.Reposition();
            if (!ClientSpirit.Singleton.IsInitSpiritTrainerInfo)
            {
                ClientSpirit.Singleton.SendGetRoleSpriteTeamInfo();
            }
            // Power info is requested on every show, whether or not trainer info was already
            // loaded.
            ClientSpirit.Singleton.SendGetSpriteRolePowerInfo();
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
        }

        void OnClickClose(GameObject go)
        {
            // Leaves the battle room and enters the SpiritCity room built from the scene config of
            // the Spirit type; the window closes in either case.
            if (spiritBattleRoom != null)
            {
                ClientSpirit.Singleton.SendPVPSpriteWaitToEnd();
                AppInterface.RoomModule.QuitRoom();
                Item_t_scene item = Config_t_scene.Singleton.GetSceneByType(SceneType.Spirit);

                RoomParam param = new RoomParam
                {
                    m_StageName = item.f_Resources,
                    m_StageID = item.f_SceneID
                };
                AppInterface.RoomModule.EnterRoom(eRoomModel.SpiritCity, param);
            }
            Close();
        }


        void CreateCell(uint areaID,int serverTime)
        {
            GameObject cellgo = NGUITools.AddChild(m_Grid.gameObject, m_CellPrefab);
            UI_Cell_Spirit_Fight_Area cell = cellgo.GetComponent<UI_Cell_Spirit_Fight_Area>();
            // The area id becomes the cell's GameObject name.
            cellgo.name = areaID.ToString();
            cell.Show(areaID, serverTime);
            cellgo.SetActive(true);
        }

        void OnClickFindTeam(GameObject go)
        {
            UI_Spirit_Fight_FindTeamWnd.Create(false,m_UIID,m_UIID);
        }

        void OnClickSpiritFlghtAreaSelect(uint areaID)
        {
            //打开挑战关卡界面
            UI_Spirit_Fight_AreaChapterWnd.Create(areaID, m_UIID, m_UIID);
        }


    }
}
