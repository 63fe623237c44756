/*
 * Fills in the result window shown after a Starlight Theatre song and handles what follows.
 * OnShowWnd reads the Content passed in wndData.ExData, fills up to three other-player slots, the
 * judgement labels, score, rank sprite and win/lose title, and picks the reward string.
 * ShowRewards later reads that string, either at once or four seconds later in guide mode. In
 * guide mode a mask stays up for five seconds until CloseMaskWnd resets the room's guide mode.
 * OnHideWnd releases the effect assets that ShowSPerfect loads, so each showing starts fresh.
 */
using System.Collections.Generic; using GameHelper = JallaRa.GameHelper;
using UnityEngine;
using Common;
using Dance; using MusicTool = Dance.MusicTool;
using ClientData;

namespace Modules.UI
{
    public class UI_StarlightTheatreSettlementWnd : UI_AutoSortDepthWnd
    {
        [SerializeField] GameObject m_buttonClose;
        [SerializeField] UICharacterTextureCtrl m_CharacterCtrl;
        [SerializeField] UISprite m_spriteWinOrLose;
        [SerializeField] UISprite m_spriteScoreLevel;
        [SerializeField] UITexture m_textureIcon;
        [SerializeField] GameObject m_objTempIcon;
        [SerializeField] UILabel m_labelScore;
        [SerializeField] UILabel m_labelAllCombo;
        [SerializeField] UILabel m_labelCombo;
        [SerializeField] UILabel m_labelSPerfect;
        [SerializeField] UILabel m_labelPerfect;
        [SerializeField] UILabel m_labelGreat;
        [SerializeField] UILabel m_labelCool;
        [SerializeField] UILabel m_labelMiss;
        /// <summary>
        /// Indexed 0 to 2 in OnShowWnd, so it needs at least three entries.
        /// </summary>
        [SerializeField] UI_StarlightTheatreAssistPlayerInfo[] m_assetPlayers;
        [SerializeField] GameObject m_Mask;

        Content m_content;

        protected override UIFlag UIFlag { get { return UIFlag.ui_starlight_theatre_settlement; } }
        MainImageAssetItem m_imageAsset = null;

        /// <summary>
        /// Set in OnShowWnd and read by ShowRewards, which may run up to four seconds later.
        /// </summary>
        string strRewards = "";//奖励ID


        /// <summary>
        /// Passed in through UIWndData.ExData; OnShowWnd needs SettlementInfo.listPlayer to have at
        /// least one entry and SongInfoContent.Config to be set.
        /// </summary>
        public class Content
        {
            public List<RoomPlayerData> Players;
            public SettlementInfo SettlementInfo;
            public uint TotalComboCount;
            public UI_StarlightTheatreSongInfoWidget.Content SongInfoContent;
            public MusicTool.MusicData MusicData;
        }

        public override void InitWndOnStart()
        {
            base.InitWndOnStart();
            UIEventListener.Get(m_buttonClose).onClick = this.OnClickClose;
        }

        private void OnClickClose(GameObject obj)
        {
            UI_CommonShareWnd.HideUI();
            // Closing hides the share window that an S rank may have opened, then ends the dance.
            AppInterface.DanceModule.FinishDance();
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            // A non-Content ExData makes this cast throw before the base window is shown.
            this.m_content = (Content)wndData.ExData;
            base.OnShowWnd(wndData);

            // True for any of the four guide modes; in that case rewards are delayed, the share
            // window is skipped and the mask is shown.
            isNewGuide = JallaRa.Network.Utility.CSingleton<ClientRoom>.Singleton.DanceGuideMode_New == eDanceGameMode.BubbleGuide ||
                         JallaRa.Network.Utility.CSingleton<ClientRoom>.Singleton.DanceGuideMode_New == eDanceGameMode.AuditionGuide ||
                         JallaRa.Network.Utility.CSingleton<ClientRoom>.Singleton.DanceGuideMode_New == eDanceGameMode.DynamicGuide ||
                         JallaRa.Network.Utility.CSingleton<ClientRoom>.Singleton.DanceGuideMode_New == eDanceGameMode.TrackGuide;

            GameHelper.ShowSelfCharacter(m_CharacterCtrl, null);
            RoleInfoData roleInfo = JallaRa.Network.Utility.CSingleton<ClientPlayer>.Singleton.RoleInfo;

            // Collects every room player except the local role, whose own stats are shown
            // separately.
            List<RoomPlayerData> list = new List<RoomPlayerData>();
            for (int i = 0; i < this.m_content.Players.Count; ++i)
            {
                if (this.m_content.Players[i].roleId != roleInfo.RoleID)
                {
                    list.Add(this.m_content.Players[i]);
                }
            }

            // Fills exactly three slots: with two other players, slot 2 gets Reset(null); with
            // five, the last two are not shown.
            for (int i = 0; i < 3; ++i)
            {
                RoomPlayerData player = (i < list.Count) ? list[i] : null;
                this.m_assetPlayers[i].Reset(player);
            }

            PhotoLoadHelp.instance.LoadPhotoHeadItem(JallaRa.Network.Utility.CSingleton<ClientPlayer>.Singleton.RoleInfo.SereverID, roleInfo.RoleID, roleInfo.RoleSex, delegate (PhotoItem data)
            {
                this.m_objTempIcon.SetActive(false);
                this.m_textureIcon.mainTexture = data.texture;
            });

            // The first listPlayer entry supplies all counts and the score below; an empty list
            // throws here.
            var info = this.m_content.SettlementInfo.listPlayer[0];
            this.m_labelCombo.text = string.Format("Combo {0}", info.comboCount);
            // Each label shows the next field down: S.Perfect shows perfectCount, Perfect shows
            // greatCount, Great shows coolCount and Cool shows badCount.
            this.m_labelSPerfect.text = string.Format("S.Perfect {0}", info.perfectCount);
            this.m_labelPerfect.text = string.Format("Perfect {0}", info.greatCount);
            this.m_labelGreat.text = string.Format("Great {0}", info.coolCount);
            this.m_labelCool.text = string.Format("Cool {0}", info.badCount);
            this.m_labelMiss.text = string.Format("Miss {0}", info.missCount);

            // With TotalComboCount 120, a combo of 120 shows the all-combo label; 119 hides it.
            bool comboComplete = (info.comboCount >= this.m_content.TotalComboCount);
            m_labelAllCombo.gameObject.SetActive(comboComplete);
            if (comboComplete)
            {
                // The text becomes "AP" only when coolCount and badCount are both zero; otherwise
                // the label keeps whatever text it already had.
                if (info.coolCount == 0 && info.badCount == 0)
                {
                    m_labelAllCombo.text = "AP";
                }
            }

            //result
            this.m_labelScore.text = info.score.ToString();

            // The score needed for rank C, used below to decide whether this counts as a first
            // clear.
            var displayThreshold = Dance.StarlightTheatreDance.GetLevelScore(eSettlementLevel.C, m_content.SongInfoContent.Config, m_content.MusicData);


            //评价
            eSettlementLevel displayRank = eSettlementLevel.D;
            displayRank = info.level;
            m_spriteScoreLevel.spriteName = displayRank.ToString();
            // An S rank opens the share window outside guide mode and swaps the rank sprite for
            // effects.
            if (displayRank == eSettlementLevel.S)
            {
                //评价SSS, 显示特效 
                if(!isNewGuide)//新手剧情时，不显示分享界面
                {
                    UI_CommonShareWnd.CreateUI(UIFlag.ui_starlight_theatre_settlement, null, null, false, null, false, null);
                }
               
                ShowSPerfect();
            }

            //标题
            bool bSuccess = ((int)info.level <= (int)eSettlementLevel.C);
            m_spriteWinOrLose.spriteName = bSuccess ? "win" : "lose";


            //结算奖励
            if (bSuccess)
            {
                // With no saved song data the best score counts as 0, so the first-clear award is
                // chosen whenever the C threshold is above 0.
                int highestScore = m_content.SongInfoContent.Data == null ? 0 : m_content.SongInfoContent.Data.m_nMaxScore;
                // For example, a threshold of 300000 and a stored best of 250000 give the
                // first-clear award; a stored best of 300000 gives the regular one.
                bool bFirstPass = highestScore < displayThreshold;

                strRewards = bFirstPass ? m_content.SongInfoContent.Config.f_FirstAward : m_content.SongInfoContent.Config.f_Award;
                if (isNewGuide)
                {
                    // Cancelling first keeps a repeated showing from queuing ShowRewards twice.
                    CancelInvoke("ShowRewards");
                    Invoke("ShowRewards",4f);
                }
                else
                {
                    ShowRewards();
                }
            }

            if (isNewGuide)
            {
                // The mask stays up one second longer than the reward delay, then CloseMaskWnd
                // removes it.
                m_Mask_Obj.gameObject.SetActive(true);
                CancelInvoke("CloseMaskWnd");
                Invoke("CloseMaskWnd", 5f);
            }
        }

        /// <summary>
        /// Hides the rank sprite and loads two effects, placing each at the centre of its own root
        /// once loading finishes.
        /// </summary>
        private void ShowSPerfect()
        {
            m_spriteScoreLevel.gameObject.SetActive(false);

            // The null check loads each effect only once per showing; OnHideWnd clears it so the
            // next showing loads again.
            if (SEffectAsset == null)
            {
                SEffectAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Pingjia, "uifx_pingjias_001");
                SEffectAsset.Load(delegate ()
                {
                    EffectObj_S = NGUITools.AddChild(EffectLevelRoot, this.SEffectAsset.Prefab as GameObject);//将预设体添加为该节点的子物体
                    EffectObj_S.AddComponent<UIParticlesEffectAutoSort>();
                    EffectObj_S.SetActive(true);
                    EffectObj_S.transform.localPosition = Vector2.zero;
                });
            }

            if (lowerEffectAsset == null)
            {
                lowerEffectAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Pingjia, "uifx_pingjia_001");
                lowerEffectAsset.Load(delegate ()
                {
                    EffectLower = NGUITools.AddChild(EffectLowerRoot, this.lowerEffectAsset.Prefab as GameObject);//将预设体添加为该节点的子物体
                    EffectLower.AddComponent<UIParticlesEffectAutoSort>();
                    EffectLower.SetActive(true);
                    EffectLower.transform.localPosition = Vector2.zero;
                });
            }
        }

        /// <summary>
        /// Destroys the loaded assets and nulls them so the null checks in ShowSPerfect load them
        /// again next time.
        /// </summary>
        public override void OnHideWnd()
        {
            base.OnHideWnd();
            GameHelper.HideSelfCharacter(m_CharacterCtrl);

            if (this.m_imageAsset != null)
            {
                this.m_imageAsset.Destroy();
                this.m_imageAsset = null;
            }

            if (SEffectAsset != null)
            {
                SEffectAsset.Destroy();
                SEffectAsset = null;
            }
            if (lowerEffectAsset != null)
            {
                lowerEffectAsset.Destroy();
                lowerEffectAsset = null;
            }
        }

        [SerializeField] GameObject m_Mask_Obj;
        [SerializeField] GameObject EffectLevelRoot;
        [SerializeField] GameObject EffectLowerRoot;


        bool isNewGuide = false;//是否为新手教学

        /// <summary>
        /// Runs from Invoke; it also sets the room's guide mode to All, so later windows no longer
        /// see guide mode.
        /// </summary>
        void CloseMaskWnd()
        {
            m_Mask_Obj.SetActive(false);
            JallaRa.Network.Utility.CSingleton<ClientRoom>.Singleton.DanceGuideMode_New = eDanceGameMode.All;

        }

        /// <summary>
        /// Turns strRewards into reward elements and opens the item reward window; an empty parse
        /// result gives an empty list.
        /// </summary>
        void ShowRewards()
        {
            List<JallaRa.RewardItemElem> rewards = new List<JallaRa.RewardItemElem>();
            List<GameHelper.RewardItem> rewardlist = GameHelper.ParseRewards(strRewards);

            for (int i = 0; i < rewardlist.Count; ++i)
            {
                uint nItemID = rewardlist[i].ItemID;
                // The count is cast to uint, so a negative parsed count wraps to a large value.
                uint nItemCount = (uint)rewardlist[i].ItemCount;
                JallaRa.RewardItemElem elem = new JallaRa.RewardItemElem();
                elem.m_nItemID = nItemID;
                elem.m_nCount = nItemCount;
                rewards.Add(elem);
            }
            UIManager.ShowUISync(UIFlag.ui_item_reward, UIFlag.ui_vip, rewards, UIFlag.none);
        }

        /// <summary>
        /// Null means not loaded; set in ShowSPerfect and cleared in OnHideWnd.
        /// </summary>
        EffectAssetItem SEffectAsset = null;
        EffectAssetItem lowerEffectAsset = null;

        /// <summary>
        /// The instances created from the loaded prefabs under EffectLevelRoot and EffectLowerRoot.
        /// </summary>
        GameObject EffectObj_S;
        GameObject EffectLower;
    }
}
