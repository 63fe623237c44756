/*
 * Displays one song entry in the dance-ball song list. InitInfo shows the name, singer, best
 * score, grade and combo badge from the player's record for the given star level. It then decides
 * through ShowStarLevel whether that level is unlocked and, if it is, whether the invite
 * star-level map puts it out of reach. Star cells are created by InitStarInfo and later lit up to
 * the chosen star. Clicking the entry reports its music ID to the music window, clicking the lock
 * mask only shows a tip, and OnCurMusic updates the selection highlight.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Modules.UI
{
    public class UI_Cell_DanceBall_Music : MonoBehaviour
    {
        [SerializeField]
        private GameObject clickBg;

        [SerializeField]
        private UITextureEx texMusicIcon;

        [SerializeField]
        private GameObject select;

        [SerializeField]
        private UILabel lblMusicName;

        [SerializeField]
        private UILabel lblMusicSonger;

        [SerializeField]
        private UILabel lblMusicScore;


        [SerializeField]
        private UISprite sprCombo;

        [SerializeField]
        private GameObject lockMask;

        [SerializeField]
        private UILabel lblLock;

        [SerializeField]
        private GameObject cellGrid;

        [SerializeField]
        private UIGrid gridStar;

        [SerializeField]
        private GameObject other;

        [SerializeField]
        private UISprite grade;

        private GameObject obj;

        private UI_DanceBall_MusicWnd wnd;

        private Item_t_music music;
        public GameObject cachedGameObject
        {
            get
            {
                if (null == obj) obj = this.gameObject;
                return obj;
            }
        }

        /// <summary>
        /// Star cells created by InitStarInfo; InitInfo toggles them but never creates more.
        /// </summary>
        private List<GameObject> gridChilds=new List<GameObject>();

        private List<byte> listStar=new List<byte>();

        void Awake()
        {
            UIEventListener.Get(this.clickBg).onClick = OnClickBg;
            UIEventListener.Get(this.lockMask).onClick = OnClickLock;
        }

        void OnClickBg(GameObject go)
        {
            InitSelect();
        }

        void OnClickLock(GameObject go)
        {
            UIMessageMgr.ShowMessageTips(Localization.Get("您未解锁该曲"));
        }

        /// <summary>
        /// Each call appends limitDiff new cells rather than replacing earlier ones.
        /// </summary>
        public void InitStarInfo(uint limitDiff)
        {
            for (int i = 0; i < limitDiff; i++)
            {
                GameObject go = NGUITools.AddChild(this.gridStar.gameObject, cellGrid);
                gridChilds.Add(go);
            }
            gridStar.Reposition();
        }

        public void InitInfo(Item_t_music music, byte star, UI_DanceBall_MusicWnd wnd)
        {
            this.music = music;
            this.wnd = wnd;
            OnInitStar();
            // Cells below the level stay lit: star 3 activates cells 0, 1 and 2.
            for (int i = 0, max = this.gridChilds.Count; i < max; i++)
            {
                gridChilds[i].SetActive(i < star);
            }


            var dataRecord =
                JallaRa.Network.Utility.CSingleton<ClientData.ClientDanceBall>.Singleton.GetMusicRecord(
                    music.f_MusicId, star);

            bool isMusicRecord = dataRecord != null;

            lblMusicName.text = music.f_Name_old;
            lblMusicSonger.text = string.Format(Localization.Get("作者：{0}"), music.f_Singer_old);
            lblMusicScore.text = string.Format(Localization.Get("最高得分：{0}"), isMusicRecord ? dataRecord.m_nScore : 0);

            grade.gameObject.SetActive(isMusicRecord);
            if (isMusicRecord)
            {
                // The grade sprite is named after the eSettlementLevel member for the stored grade
                // number, lowercased.
                grade.spriteName = ((ClientData.eSettlementLevel)dataRecord.m_nGrade).ToString().ToLowerInvariant();
            }

            // A badge appears only when the record has m_bAC set, using the ap sprite when m_bAP
            // is also set.
            bool isCombo = isMusicRecord && dataRecord.m_bAC;
            sprCombo.gameObject.SetActive(isCombo);
            if (isCombo)
                sprCombo.spriteName = dataRecord.m_bAP ? "ap" : "ac";
            texMusicIcon.SetMainTexture("SongIcon/",
                JallaRa.Network.Utility.CSingleton<ClientData.ClientRoom>.Singleton.GetSongIconName(music));
            // other starts hidden and is reconsidered only when the level passes the normal unlock
            // check.
            other.SetActive(false);
            if (ShowStarLevel(star))
            {
                ShowOtherStarLevel(star);
            }

            // The selection is cleared on every fill; OnCurMusic sets it again for the current
            // music.
            RefreshSelect(false);
            cachedGameObject.SetActive(true);
        }

        bool ShowStarLevel(byte star)
        {

            // Star 1 is always open and needs no lock text.
            if (star == 1)
            {
                lockMask.SetActive(false);
                return true;
            }

            // m_mapMusicStarLevel holds a star level per music ID, and levels up to the next entry
            // after it in the music's star list are open: with stars 1, 3, 5 and a stored 3 the
            // limit is 5; with a stored 5 the limit stays 5.
            bool isUnlock = JallaRa.Network.Utility.CSingleton<ClientData.ClientDanceBall>.Singleton.m_party
                .m_mapMusicStarLevel.ContainsKey(music.f_MusicId);

            if (isUnlock)
            {
                var dicStarLevel = JallaRa.Network.Utility.CSingleton<ClientData.ClientDanceBall>.Singleton.m_party.m_mapMusicStarLevel;
                byte unlockStar = dicStarLevel[music.f_MusicId];
                List<byte> starSources = music.GetMusicStars();
                int unlockIndex = starSources.FindIndex(s => s == unlockStar);
                byte limitStar = starSources[unlockIndex] == starSources[starSources.Count - 1]
                    ? starSources[unlockIndex]
                    : starSources[unlockIndex + 1];

                isUnlock = star <= limitStar;
            }
            else
            {
                //未解锁，是上一阶段的歌曲
                if (music.f_Star1.Equals(star.ToString()))
                {
                    // Without an entry, only a level whose text equals f_Star1 can open: it opens
                    // when the number of previous-star songs that have any entry reaches the need
                    // listed at index star.
                    var listUnlockNeed = Config_t_ball_constant.Singleton.Array[0].GetLisUnlockNeedFinishCount();
                    var listUnlockMusic = Config_t_music.Singleton.GetDanceBallMusic(star - 1);
                    int count = 0;
                    foreach (var data in listUnlockMusic)
                    {
                        if (JallaRa.Network.Utility.CSingleton<ClientData.ClientDanceBall>.Singleton.m_party
                            .m_mapMusicStarLevel.ContainsKey(data.f_MusicId))
                        {
                            count++;
                        }
                    }

                    if (count >= listUnlockNeed[star])
                    {
                        //满足条件
                        isUnlock = true;
                    }

                }
            }

            lockMask.SetActive(!isUnlock);
            if (!isUnlock)
            {
                var record =
                    JallaRa.Network.Utility.CSingleton<ClientData.ClientDanceBall>.Singleton.GetMusicRecord(
                        music.f_MusicId, star);
                // The needed song count comes from the '|'-separated f_UnlockPieceNum at index
                // star - 1, so for star 2 it is the second entry; the hint shows it minus
                // achieveCount.
                var unlockPiece = byte.Parse(Config_t_ball_constant.Singleton.Array[0].f_UnlockPieceNum.Split('|')[(star - 1)]);
                string unlockMusicFmt = Localization.Get("本曲{0}星达到B评分可解锁");
                string unlockSongsFmt = Localization.Get("达成{0}首{1}星歌曲B评分可解锁");
                int achieveCount = JallaRa.Network.Utility.CSingleton<ClientData.ClientDanceBall>.Singleton
                    .GetRecordDiffCount(star);

                var uS1 = byte.Parse(music.f_Star1);
                var uS2 = byte.Parse(music.f_Star2);
                var uS3 = byte.Parse(music.f_Star3);

                // First-tier levels point at songs of the previous star; higher tiers point at the
                // tier below, f_Star2 for f_Star3 and f_Star1 otherwise.
                if (star == uS1)
                {
                    lblLock.text = string.Format(unlockSongsFmt, (unlockPiece - achieveCount).ToString(),
                        (star - 1).ToString());
                }
                else
                {
                    byte limitStar = uS3 == star ? uS2 : uS1;
                    lblLock.text = string.Format(unlockMusicFmt, limitStar.ToString());
                }

            }
            return isUnlock;
        }

        void ShowOtherStarLevel(byte star)
        {
            if (star == 1)
            {
                return;
            }

            // The invite check runs only when invitedDanceId is 0, and leaves other hidden if the
            // invite map is null.
            if (JallaRa.Network.Utility.CSingleton<ClientData.ClientDanceBall>.Singleton.invitedDanceId == 0)
            {
                var dicStarLevel = JallaRa.Network.Utility.CSingleton<ClientData.ClientDanceBall>.Singleton.m_mapInviteStarLevel;
                if (dicStarLevel == null) return;

                // Same limit rule as ShowStarLevel, applied to the invite map; other marks a level
                // above that limit or a music missing from the map.
                bool isUnlock = dicStarLevel.ContainsKey(music.f_MusicId);
                if (isUnlock)
                {
                    byte unlockStar = dicStarLevel[music.f_MusicId];
                    List<byte> starSources = music.GetMusicStars();
                    int unlockIndex = starSources.FindIndex(s => s == unlockStar);
                    byte limitStar = starSources[unlockIndex] == starSources[starSources.Count - 1]
                        ? starSources[unlockIndex]
                        : starSources[unlockIndex + 1];

                    isUnlock = star <= limitStar;
                }
                other.SetActive(!isUnlock);
            }
        }

        public void Hide()
        {
            cachedGameObject.SetActive(false);
        }

        /// <summary>
        /// Called per cell when the current music changes; cells never filled keep their highlight
        /// untouched.
        /// </summary>
        public void OnCurMusic(uint musicId)
        {
            if (music!=null)
            {
                RefreshSelect(musicId==music.f_MusicId);
            }
        }

        void RefreshSelect(bool state)
        {
            this.select.SetActive(state);
        }

        public void InitSelect()
        {
            if (music!=null)
            {
                wnd.OnSelectMusic(music.f_MusicId);
            }
        }

        /// <summary>
        /// Builds a sorted list of distinct stars from the '|'-separated f_Star1, f_Star2 and
        /// f_Star3 fields, and only while the list is empty, so a reused cell keeps the first
        /// music's list.
        /// </summary>
        void OnInitStar()
        {
            if (listStar.Count==0)
            {
                string[] arr= music.f_Star1.Split('|');
                for (int i = 0, max= arr.Length; i < max; i++)
                {
                    byte star = byte.Parse(arr[i]);
                    if (!listStar.Contains(star))
                    {
                        listStar.Add(star);
                    }
                }
                arr = music.f_Star2.Split('|');
                for (int i = 0, max = arr.Length; i < max; i++)
                {
                    byte star = byte.Parse(arr[i]);
                    if (!listStar.Contains(star))
                    {
                        listStar.Add(star);
                    }
                }
                arr = music.f_Star3.Split('|');
                for (int i = 0, max = arr.Length; i < max; i++)
                {
                    byte star = byte.Parse(arr[i]);
                    if (!listStar.Contains(star))
                    {
                        listStar.Add(star);
                    }
                }

                listStar.Sort();
            }
        }
    }
}
