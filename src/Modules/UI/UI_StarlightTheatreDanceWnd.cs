using System.Collections.Generic;
using System.Text;
using ClientData;
using Dance.MusicTool;

namespace Modules.UI
{
    /// <summary>
    /// The stage UI of a starlight-theatre dance (the 4x3-star stage): it shows the song being
    /// danced, its stars and the dancers on the stage. Each theatre dance mode (audition, dynamic,
    /// bubble, track) opens it in the theatre package with the song's config, the room's dancers
    /// and the music data.
    /// </summary>
    public class UI_StarlightTheatreDanceWnd : UI_AutoSortDepthWnd
    {
        [UnityEngine.SerializeField] UILabel m_labelSongName;
        [UnityEngine.SerializeField] UILabel m_labelStar;
        [UnityEngine.SerializeField] UILabel m_labelPlayers;

        public class Content
        {
            public Item_t_perform_music ConfigMusic;
            public List<RoomPlayerData> Players;
            public MusicData MusicData;
        }

        Content m_content;

        protected override UIFlag UIFlag { get { return UIFlag.ui_starlight_theatre_dance; } }

        public override void OnShowWnd(UIWndData wndData)
        {
            this.m_content = wndData.ExData as Content;
            base.OnShowWnd(wndData);
            Refresh();
        }

        private void Refresh()
        {
            if (m_content == null)
            {
                return;
            }

            string songName = "";
            if (m_content.ConfigMusic != null)
            {
                Item_t_music music = Config_t_music.Singleton.GetConfigById(m_content.ConfigMusic.f_MusicID);
                if (music != null)
                {
                    songName = music.f_Name;
                }
                m_labelStar.text = m_content.ConfigMusic.f_MusicStar.ToString();
            }
            m_labelSongName.text = songName;

            StringBuilder names = new StringBuilder();
            if (m_content.Players != null)
            {
                for (int i = 0; i < m_content.Players.Count; i++)
                {
                    if (names.Length > 0)
                    {
                        names.Append("  ");
                    }
                    names.Append(m_content.Players[i].roleName);
                }
            }
            m_labelPlayers.text = names.ToString();
        }
    }
}
