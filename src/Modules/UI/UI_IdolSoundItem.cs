/*
 * Shows one song entry in the idol compete list. Init fills in the mode sprite, level, star count
 * and name from a ClientIdolMusicInfo, starts loading the song icon, and sets the start button and
 * finished label. Both stay hidden when m_isHideBtn is set, whether in the inspector, by HideBtn,
 * or by Init when the player has not joined the competition; otherwise the finished state decides
 * which one is visible. Clean releases the icon that Init loaded.
 */
using UnityEngine;

namespace Modules.UI
{
    public class UI_IdolSoundItem : MonoBehaviour
    {
        [SerializeField] private UITexture m_textureSound;
        [SerializeField] private UISprite m_spriteMode;
        [SerializeField] private UILabel m_labelName;
        [SerializeField] private UILabel m_labelLevel;
        [SerializeField] private UILabel m_labelStarCount;
        [SerializeField] private GameObject m_btnStart;
        [SerializeField] private GameObject m_labelFinish;
        /// <summary>
        /// Once true, nothing in this class sets it back to false, so a hidden button stays hidden
        /// after later Init calls.
        /// </summary>
        [SerializeField] private bool m_isHideBtn;
        public ClientData.ClientIdolMusicInfo item;
        private Common.MainImageAssetItem m_imageAssetItem;

        private void Start()
        {
            UIEventListener.Get(m_btnStart).onClick = OnClickStart;
        }

        public void Init(ClientData.ClientIdolMusicInfo info)
        {
            // The info is stored first because RefreshState and OnClickStart read item; any mode
            // other than Bubble, Audition and Dynamic uses the type_guiji sprite.
            item = info;

            // 游戏模式
            if (item.mode == Dance.eDanceGameMode.Bubble)
            {
                m_spriteMode.spriteName = "type_paopao";
            }
            else if (item.mode == Dance.eDanceGameMode.Audition)
            {
                m_spriteMode.spriteName = "type_jinwu";
            }
            else if (item.mode == Dance.eDanceGameMode.Dynamic)
            {
                m_spriteMode.spriteName = "type_donggan";
            }
            else
            {
                m_spriteMode.spriteName = "type_guiji";
            }

            m_labelLevel.text = Config_t_music.Singleton.GetLevelString(item.level);
            m_labelStarCount.text = "x" + item.star;
            m_labelName.text = item.name;

            // Players not in the competition never see the start button or the finished label for
            // this item.
            if (!JallaRa.Network.Utility.CSingleton<ClientData.ClientIdol>.Singleton.isJoinCompete)
            {
                m_isHideBtn = true;
            }
                
            // The icon name comes from ClientRoom for this song; the texture is assigned when Load
            // invokes the callback.
            m_imageAssetItem = new Common.MainImageAssetItem("SongIcon/", JallaRa.Network.Utility.CSingleton<ClientData.ClientRoom>.Singleton.GetSongIconName(item.musicItem), false, false);
            if (m_imageAssetItem != null)
            {
                m_imageAssetItem.Load(() => { m_textureSound.mainTexture = m_imageAssetItem.TexObject; }); 
            }

            RefreshState();
        }

        /// <summary>
        /// The hidden state takes priority over the finished state: hidden shows neither, finished
        /// shows only the label, and unfinished shows only the button.
        /// </summary>
        private void RefreshState()
        {
            if (m_isHideBtn)
            {
                m_labelFinish.SetActive(false);
                m_btnStart.SetActive(false);
            }
            else
            {
                if (item.isFinish)
                {
                    m_labelFinish.SetActive(true);
                    m_btnStart.SetActive(false);
                }
                else
                {
                    m_labelFinish.SetActive(false);
                    m_btnStart.SetActive(true);
                }
            }
        }

        public void HideBtn()
        {
            m_isHideBtn = true;
            RefreshState();
        }

        private void OnClickStart(GameObject go)
        {
            int forbidTime;

            // A banned role gets the IdolBanCantCompete tip and no request is sent; otherwise the
            // start request is sent for this song's musicId.
            if (JallaRa.Network.Utility.CSingleton<ClientData.ClientIdol>.Singleton.roleInfo.IsBan(out forbidTime))
            {
                UIMessageMgr.ShowMessageTipsById("IdolBanCantCompete");
            }
            else
            {
                JallaRa.Network.Utility.CSingleton<ClientData.ClientIdol>.Singleton.SendMsgStartCompeteMessage(item.musicId);
            }
        }

        /// <summary>
        /// Clears the widget and destroys the icon loaded by Init; calling it again does nothing
        /// because the field is reset to null.
        /// </summary>
        public void Clean()
        {
            if (m_imageAssetItem != null)
            {
                m_textureSound.mainTexture = null;
                m_imageAssetItem.Destroy();
                m_imageAssetItem = null; 
            }
        }
    }
}
