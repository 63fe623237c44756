/*
 * Drives one entry in the island game menu. InitInfo styles the entry from a game config row,
 * loads its icon and time icon, and picks a click handler by whether the game is open. Clicking an
 * open entry builds an invite request holding only the local player and opens the game invite
 * window; clicking a closed one shows a message. The help button opens the help window with the
 * help type taken from the config, and OnDestroy releases the loaded textures.
 */
using System;
using System.Collections.Generic;
using ClientData;
using Common;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_Cell_DILandGameMenu : MonoBehaviour
    {
        [SerializeField] private UILabel m_Describe;
        [SerializeField] private UILabel m_GameName;
        [SerializeField] private UILabel m_TimeLimit;

        [SerializeField] private UITexture m_Icon;
        [SerializeField] private UITexture m_IconTime;
        [SerializeField] private GameObject m_btnHelp;
        
        private MainImageAssetItem imageAssetIcon;
        private MainImageAssetItem imageAssetTime;
        private HelpType helpType;
        private eDreamIslandGames m_gameType;

        private void Start()
        {
            UIEventListener.Get(m_btnHelp).onClick = OnClickHelp;
        }

        public void InitInfo(Item_t_partyisland_game config)
        {
            // The game type comes from this GameObject's name, so each entry must be named with a
            // numeric enum value; int.Parse throws on any other name.
            m_gameType = (eDreamIslandGames)int.Parse(gameObject.name);
            ColorUtility.TryParseHtmlString(config.f_DescribeColor, out var describeColor);
            m_Describe.text = config.f_Describe;
            m_Describe.color = describeColor;
            
            ColorUtility.TryParseHtmlString(config.f_NameColor, out var gameColor);
            m_GameName.text = config.f_GameName;
            m_GameName.color = gameColor;
            
            imageAssetIcon = new MainImageAssetItem("UI_BG/", config.f_GameIcon, false, false);
            if (imageAssetIcon != null)
            {
                imageAssetIcon.Load(() =>
                {
                    m_Icon.mainTexture = imageAssetIcon.TexObject;
                });
            }
            // The time icon is the game icon name with "_time" appended, loaded from the same
            // "UI_BG/" folder.
            imageAssetTime = new MainImageAssetItem("UI_BG/", config.f_GameIcon+"_time", false, false);
            if (imageAssetTime != null)
            {
                imageAssetTime.Load(() =>
                {
                    m_IconTime.mainTexture = imageAssetTime.TexObject;
                });
            }
            helpType = (HelpType)config.f_GameHelp;

            // With no time-limit text, the whole time icon object is hidden and the time label
            // keeps whatever text it had.
            if (String.IsNullOrEmpty(config.TimeLimitShow()))
            {
                m_IconTime.gameObject.SetActive(false);
            }
            else
            {
                m_TimeLimit.text = config.TimeLimitShow();
            }

            // The handler is chosen when InitInfo runs; a game that opens later keeps the not-open
            // handler until InitInfo is called again.
            if (config.isOpen())
            {
                UIEventListener.Get(gameObject).onClick = OnClickChose;
            }
            else
            {
                UIEventListener.Get(gameObject).onClick = OnClickNotOpen;
            }
        }

        private void OnClickHelp(GameObject btn)
        {
            UIManager.ShowUISync(UIFlag.ui_help, UIFlag.ui_help, UIFlag.ui_world, false,helpType);
        }

        private void OnClickNotOpen(GameObject btn)
        {
            UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("游戏没到开启时间哦~"));
        }

        private void OnClickChose(GameObject btn)
        {
            // The request always lists only the local role, at index 0.
            CSingleton<ClientDreamIsLand>.Singleton.CloseGameBtn?.Invoke();
            AllPlayerInfo info = new AllPlayerInfo();
            var allPlayers = new List<uint>();
            allPlayers.Add(CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID);
            info.MySelfIndex = 0;
            // The link game asks for 1 invitee and the bite game for 5; any other game type leaves
            // GameType and inviterCount at their defaults.
            switch (m_gameType)
            {
                case eDreamIslandGames.LinkGame:
                    info.GameType = eGamesType.ConheartInviting;
                    info.inviterCount = 1; 
                    info.MySelfIndex = 0;
                    CSingleton<WebQueue>.Singleton.Add("1001",WebQueue.SendType.Statistic);
                    break;
                case eDreamIslandGames.BitGame:
                    info.GameType = eGamesType.SharkInviting;
                    info.inviterCount = 5;
                    CSingleton<ClientDreamIsLand>.Singleton.IsFirstWaiting = false;
                    CSingleton<WebQueue>.Singleton.Add("1002",WebQueue.SendType.Statistic);
                    break;
            }

            info.allPlayers = allPlayers;

            UIManager.ShowUISync(UIFlag.ui_dream_is_land, UIFlag.ui_dreamisland_gameinvite,
                UIFlag.none, false, info);
        }

        /// <summary>
        /// Destroys both image assets and clears the textures that were showing them.
        /// </summary>
        private void OnDestroy()
        {
            if (imageAssetIcon != null)
            {
                imageAssetIcon.Destroy();
                m_Icon.mainTexture = null;
            }
            if (imageAssetTime != null)
            {
                imageAssetTime.Destroy();
                m_IconTime.mainTexture = null;
            }
        }
    }
}
