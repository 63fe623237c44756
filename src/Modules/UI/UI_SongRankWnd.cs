/*
 * Window that shows a song's icon, name, BPM and a row of difficulty stars. OnShowWnd reads the
 * song ID passed in the window data, loads the icon and starts a scrolling tween for the name. It
 * takes the star level from the room's chosen game level. Clicking a star sets the level from that
 * star's object name. OnHideWnd releases the icon asset, so the next show loads it again.
 */
using UnityEngine;
using Common;
using ClientData;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_SongRankWnd : UIWndBase
    {
        [SerializeField]
        private GameObject closeBtn;

        [SerializeField]
        private UITexture songIconTex;

        [SerializeField]
        private TweenPosition songNameTP;

        [SerializeField]
        private UILabel songNameLbl;

        [SerializeField]
        private UILabel bpmLbl;
        [SerializeField]
        private UISprite[] diffStarArray;

        int songLv = 1;
        /// <summary>
        /// Width added to the label width so the name scrolls fully out of view.
        /// </summary>
        float scrollViewSize_X = 172;
        Vector3 defaultLocalPos = new Vector3(-80, 0, 0);
        Vector3 startLocalPos = new Vector3(86, 0, 0);
        Vector3 endLocalPos = Vector3.zero;
        MainImageAssetItem assetItem;
        uint songId;

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_song_rank;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(closeBtn).onClick = OnClickCloseBtn;
            if (diffStarArray != null)
            {
                for (int i = 0, max = diffStarArray.Length; i < max; i++)
                {
                    UIEventListener.Get(diffStarArray[i].cachedGameObject).onClick = OnClickDiifStar;
                }
            }
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
            if (assetItem != null)
            {
                assetItem.Destroy();
                assetItem = null;
                songIconTex.mainTexture = null;
            }
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            if (wndData.ExData != null)
            {
                // Without extra data, the previous song ID is kept.
                songId = (uint)wndData.ExData;
            }
            Item_t_music songData = Config_t_music.Singleton.GetConfigById(songId);
            if (songData != null)
            {
                if (assetItem == null)
                {
                    assetItem = new MainImageAssetItem("SongIcon/", songData.f_Icon, true, false);
                }
                assetItem.Load(() =>
                {
                    songIconTex.mainTexture = assetItem.TexObject;
                });
                songNameLbl.text = songData.f_Name_old + "-" + songData.f_Singer_old;
                bpmLbl.text = "BPM:" + songData.f_BPM;
            }
            float sumX = songNameLbl.localSize.x;
            songNameLbl.cachedGameObject.transform.localPosition = startLocalPos;
            // The name scrolls from x = 86 until its right edge has passed the view. For example,
            // a 200-wide label ends at 86 - 200 - 172 = -286.
            endLocalPos = new Vector3(startLocalPos.x - sumX - scrollViewSize_X, 0, 0);
            songNameTP.from = startLocalPos;
            songNameTP.to = endLocalPos;
            songNameTP.ResetToBeginning();
            songNameTP.PlayForward();
            songLv = (byte)CSingleton<ClientRoom>.Singleton.CurrRoomInfo.chooseGameLevel;
            // Levels below 1 are raised to 1.
            if (songLv < 1)
            {
                songLv = 1;
            }
            SetSongLevel();
        }

        void SetSongLevel()
        {
            for (int i = 0, max = diffStarArray.Length; i < max; i++)
            {
                // Stars below the level use "star1", the star at the level "star2", and the rest
                // "start_gray". Level 3 on five stars gives two "star1", one "star2" and two grey
                // stars.
                string name = (i + 1) < songLv ? "star1" : "start_gray";
                if ((i + 1) == songLv)
                {
                    name = "star2";
                }
                diffStarArray[i].spriteName = name;
                diffStarArray[i].MakePixelPerfect();
            }
        }
        #region Click

        void OnClickCloseBtn(GameObject go)
        {
            UIManager.HideUIWnd(m_UIID);
        }

        void OnClickDiifStar(GameObject go)
        {
            int lv = 0;
            // The star's GameObject name must parse as an integer; other names leave the level
            // unchanged.
            if (int.TryParse(go.name, out lv))
            {
                songLv = lv;
                SetSongLevel();
            }
        }

        #endregion
    }
}
