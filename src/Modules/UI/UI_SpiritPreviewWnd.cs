/*
 * Previews one spirit alongside the other spirits of its group. Opening the window with a
 * SpiritPreviewExtend (id and level) loads the group's configs into a list, and the tag manager's
 * index picks an entry from that list. Selecting an entry refreshes the name, stars, skill buttons
 * and skill cells. It then starts a coroutine that tears down any existing render model and builds
 * either a spirit model or, when the entry has no next star, the player character given the spirit
 * data. Skill buttons play a skill on the character model and swap in a reset button, and reset
 * rebuilds the model. A "ShowSpiritSkillPanel" message opens a tweened info panel whose text
 * depends on the requested slot.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using JallaRa.Network;
using JallaRa.Network.Utility;
using ClientData;
using NewPlayer;
using Common;

namespace Modules.UI
{
    /// <summary>
    /// 精灵预览界面
    /// </summary>
    public class UI_SpiritPreviewWnd : UIWndBase
    {
        [SerializeField]
        private UIPanel rootPanel;
        [SerializeField]
        private UIAnimation.Actions.ActionRunner runnerShow;
        [SerializeField]
        private UIAnimation.Actions.ActionRunner runnerHide;
        [SerializeField]
        private GameObject closeBtn;
        [SerializeField]
        private UITexture backgroundTex;
        [SerializeField]
        private UITexture modelTex;
        [SerializeField]
        private UISpiritTextureCtrl infoTextureCtrl;    
        [SerializeField]
        private UICharacterTextureCtrl characterTextureCtrl;
        [SerializeField]
        private UI_TagManager tagManager;
        [SerializeField]
        private UIGrid skillBtnGrid; // 技能按钮
        [SerializeField]
        private GameObject mountBtn;
        [SerializeField]
        private GameObject illusionBtn;
        [SerializeField]
        private GameObject avatarBtn;
        [SerializeField]
        private GameObject zoariumBtn;
        [SerializeField]
        private GameObject resetBtn;
        [SerializeField]
        private UIGrid skillCellGrid; // 技能Item
        [SerializeField]
        private UI_Cell_SpiritSkill[] cellSkills;
        [SerializeField]
        private UILabel nameLbl;
        [SerializeField]
        private UISprite[] starArray;
        [SerializeField]
        private UILabel lblSkillName; //选中技能的名字
        [SerializeField]
        private UILabel lblSkillContent;//选中技能的内容
        [SerializeField]
        private TweenPosition tpSkillInfo;
        /// <summary>
        /// Background texture loader. While non-null, OnShowWnd skips loading again; OnHideWnd
        /// destroys it and sets it back to null.
        /// </summary>
        MainImageAssetItem bgAssetItem = null;
        SpiritPreviewExtend currExtend;
        Item_t_spirit currSpiritConfig = null;
        ClientSpiritData currSpiritData = null;
        /// <summary>
        /// Starts as the requested id and is then replaced by the selected entry's f_SpiritID.
        /// CreateUISpirit builds its model from this value.
        /// </summary>
        uint currSpiritId;
        /// <summary>
        /// Taken from the extend data and never changed by selection, so every spirit in the group
        /// shows its skill values at this same level.
        /// </summary>
        uint currSpiritLevel;
        /// <summary>
        /// Set from the parsed f_SkillType. If that string is empty or not a number, the previous
        /// value is kept.
        /// </summary>
        eSpiritSkillType currSkillType = eSpiritSkillType.None;
        /// <summary>
        /// True while the info panel's tween is running. Close clicks on the mask are ignored while
        /// it is set.
        /// </summary>
        bool isPlayAnim = false;

        /// <summary>
        /// Group configs in the order the tag manager's indices address them. OnChooseHandle
        /// indexes straight into this list.
        /// </summary>
        List<Item_t_spirit> currSpiritConfigList = new List<Item_t_spirit>();

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_spirit_preview;
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();
            // RemoveMessage unhooks exactly these handlers, so any listener added here must also
            // be removed there.
            this.tagManager.onChooseHandle += OnChooseHandle;
            Common.Messenger.Messenger<byte>.AddListener("ShowSpiritSkillPanel", ShowSkillInfoPanel);//显示技能信息面板
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            this.tagManager.onChooseHandle -= OnChooseHandle;
            Common.Messenger.Messenger<byte>.RemoveListener("ShowSpiritSkillPanel", ShowSkillInfoPanel);//显示技能信息面板
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            // Closing only starts the hide animation; the window closes when the hide runner
            // reports that all its actions have finished.
            UIEventListener.Get(closeBtn).onClick = OnClickCloseBtn;
            runnerHide.OnFinishedAllActionsEvent += () => {
                Close();
            };
            UIEventListener.Get(mountBtn).onClick = OnClickMountBtn;
            UIEventListener.Get(illusionBtn).onClick = OnClickIllusionBtn;
            UIEventListener.Get(avatarBtn).onClick = OnClickAvatarBtn;
            UIEventListener.Get(zoariumBtn).onClick = OnClickZoariumBtn;
            UIEventListener.Get(resetBtn).onClick = OnClickResetBtn;
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            if (wndData != null && wndData.ExData != null)
            {
                // ExData carries the SpiritPreviewExtend built by CreateSpiritPreviewWnd.
                currExtend = wndData.ExData as SpiritPreviewExtend;
                currSpiritId = currExtend.spiritId;
                currSpiritLevel = currExtend.spiritLevel;
                currSpiritConfig = Config_t_spirit.Singleton.GetConfigById(currSpiritId);
                // Fills the list that tag indices map onto, so it must be filled before SelectTag
                // runs below.
                var spiritList = Config_t_spirit.Singleton.GetSameGroupSpiritDataById(currSpiritId);
                spiritList.ForEach(item =>
                {
                    currSpiritConfigList.Add(item);
                });
            }

            // 加载背景图片
            if (bgAssetItem == null)
            {
                // Loads asynchronously; the texture is assigned only once the load callback fires.
                bgAssetItem = new MainImageAssetItem("UI_BG/", "bg_spirit_preview", true, false);
                bgAssetItem.Load(() =>
                {
                    backgroundTex.mainTexture = bgAssetItem.TexObject;
                });
            }

            // 选中精灵
            if (currSpiritConfig != null)
            {
                // The group index is treated as one-based. For example, group index 1 selects tag
                // 0, which is the first entry of currSpiritConfigList.
                var index = Config_t_spirit.Singleton.GetGroupIndexById(currSpiritId);
                SelectTag(index - 1);
            }
        }

        public override void OnReadShow()
        {
            base.OnReadShow();
            // Plays the opening animation once the window is ready to show.
            runnerShow.Run();       
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
            // 卸载图片
            if (bgAssetItem != null)
            {
                // Releases the texture and clears the reference so the next show reloads it. Both
                // render models are also released.
                bgAssetItem.Destroy();
                bgAssetItem = null;
                backgroundTex.mainTexture = null;
            }
            DestroyUIModelInfo();
        }

        void OnClickCloseBtn(GameObject go)
        {
            runnerHide.Run();
        }

        /// <summary>
        /// Moves the tag highlight and then runs OnChooseHandle itself, so a selection made from
        /// code refreshes the view the same way a click does.
        /// </summary>
        void SelectTag(int index)
        {
            this.tagManager.SetSelectedIndex(index);
            OnChooseHandle(index);
        }

        private void OnChooseHandle(int index)
        {
            // Indices outside the list are ignored and leave the current view unchanged.
            if (index >= 0 && index < currSpiritConfigList.Count)
            {
                currSpiritConfig = currSpiritConfigList[index];
                currSpiritId = currSpiritConfig.f_SpiritID;
                // currSpiritData must be set before RefreshSpiritInfo, because ShowSpiritSkills
                // does nothing while it is null.
                currSpiritData = ClientSpiritData.CreateSpiritData(currSpiritId);
                RefreshSpiritInfo();

                // 创建模型
                if (currSpiritConfigList[index].f_NextStarID == 0)
                {
                    // 进化满级，展示人物
                    UICoroutine.uiCoroutine.StartCoroutine(ShowCharacterInfo());
                }
                else
                {
                    UICoroutine.uiCoroutine.StartCoroutine(ShowSpiritInfo());
                }
            }
        }

        /// <summary>
        /// Shows the wait mask and destroys whichever model exists, then requests a spirit model.
        /// It yields one frame at a time until the creation callback sets isLoad; only then does it
        /// enable the model texture and drop the mask. If the callback never runs, the loop and the
        /// mask remain.
        /// </summary>
        IEnumerator ShowSpiritInfo()
        {
            UIMessageMgr.ShowMsgWait(true, "");
            DestroyUIModelInfo();
            bool isLoad = false;
            AppInterface.GUIModule.CreateUISpirit(currSpiritId, sp =>
            {
                infoTextureCtrl.TargetSpirit = sp;
                // The spirit render texture is sized 720 by 720.
                infoTextureCtrl.ui_Tx.width = 720;
                infoTextureCtrl.ui_Tx.height = 720;
                isLoad = true;
            });

            while (!isLoad)
            {
                yield return null;
            }
            modelTex.enabled = true;
            UIMessageMgr.ShowMsgWait(false, "");

        }

        /// <summary>
        /// Builds the player's own model, using the role's ModelID and the currently equipped
        /// clothes, with the current spirit data passed in. It waits on the callback flag in the
        /// same way as ShowSpiritInfo.
        /// </summary>
        IEnumerator ShowCharacterInfo()
        {
            UIMessageMgr.ShowMsgWait(true, "");
            DestroyUIModelInfo();
            bool isLoad = false;
            AppInterface.GUIModule.ShowUIPlayer(CSingleton<ClientPlayer>.Singleton.RoleInfo.ModelID, CSingleton<ClientClothGroups>.Singleton.GetCurrentEquipedCloth(), (result) =>
            {
                isLoad = true;
                // The role camera and the texture are both sized 1080 by 720, so the rendered
                // image fills the widget without stretching.
                result.CreateRoleCamera(1080, 720);
                characterTextureCtrl.ui_Tx.width = 1080;
                characterTextureCtrl.ui_Tx.height = 720;
                characterTextureCtrl.TargetPlayer = result;
            },currSpiritData, false, true, true);

            while (!isLoad)
            {
                yield return null;
            }
            this.modelTex.enabled = true;
            UIMessageMgr.ShowMsgWait(false, "");
        }

        void RefreshSpiritInfo()
        {
            if (currSpiritConfig != null)
            {
                this.nameLbl.text = currSpiritConfig.f_SpiritName;

                // For example, with f_SpiritStar 3 and five star sprites, sprites 0 to 2 get
                // "spiritStar_1" and sprites 3 and 4 get "spiritStar_2". Any sprites beyond
                // starArray's length are never touched.
                int starNum = (int)currSpiritConfig.f_SpiritStar;
                for (int i = 0, max = starArray.Length; i < max; ++i)
                {
                    this.starArray[i].spriteName = i < starNum ? "spiritStar_1" : "spiritStar_2";
                }

                RefreshSkillBtnStatus();
                ShowSpiritSkills();
            }
        }

        void RefreshSkillBtnStatus()
        {
            if (currSpiritConfig != null)
            {
                // The whole button grid is hidden when the config has no skill type string. When
                // the string does not parse, the grid stays visible with its previous button
                // states.
                skillBtnGrid.gameObject.SetActive(!string.IsNullOrEmpty(currSpiritConfig.f_SkillType));
                if (!string.IsNullOrEmpty(currSpiritConfig.f_SkillType))
                {
                    int skillType = 0;
                    if (int.TryParse(currSpiritConfig.f_SkillType, out skillType))
                    {
                        currSkillType = (ClientData.eSpiritSkillType)skillType;
                        RefreshSkillBtnStatue(currSkillType);
                    }
                }
            }
        }

        /// <summary>
        /// Activates only the button matching skillType, so passing None hides all four skill
        /// buttons. Reset appears only when isShowReset is true, and Reposition re-lays out
        /// whatever buttons are left visible.
        /// </summary>
        void RefreshSkillBtnStatue(ClientData.eSpiritSkillType skillType = ClientData.eSpiritSkillType.None, bool isShowReset = false)
        {
            mountBtn.SetActive(skillType == ClientData.eSpiritSkillType.SpiritMount);
            illusionBtn.SetActive(skillType == ClientData.eSpiritSkillType.Illusion);
            avatarBtn.SetActive(skillType == ClientData.eSpiritSkillType.Avatar);
            zoariumBtn.SetActive(skillType == ClientData.eSpiritSkillType.Zoarium);
            resetBtn.SetActive(isShowReset);
            skillBtnGrid.Reposition();
        }

        void DestroyUIModelInfo()
        {
            // 卸载模型
            DestroyUISpirit();
            DestroyUICharacter();

        }

        void DestroyUISpirit()
        {
            if (infoTextureCtrl.TargetSpirit != null)
            {
                // Releases the model by its number and clears the reference, so a repeated call
                // does nothing.
                AppInterface.GUIModule.DestroyUISpirit(infoTextureCtrl.TargetSpirit.number);
                infoTextureCtrl.TargetSpirit = null;
            }
        }

        void DestroyUICharacter()
        {
            if (characterTextureCtrl.TargetPlayer != null)
            {
                AppInterface.GUIModule.PlayerManager.DestroyUICharacter(characterTextureCtrl.TargetPlayer.number);
                characterTextureCtrl.TargetPlayer = null;
            }
        }

        void SpritUseSkill(ClientData.eSpiritSkillType skillType)
        {
            // The skill plays only on a character model; with a spirit model nothing is played.
            // The buttons are still swapped for the reset button either way. This coroutine runs
            // on this window, not on UICoroutine.
            if (characterTextureCtrl.TargetPlayer != null)
            {
                StartCoroutine(characterTextureCtrl.TargetPlayer.AsyncUseSpiritSkill(skillType, true));
            }
            RefreshSkillBtnStatue(ClientData.eSpiritSkillType.None, true);
        }

        void SpiritEndSkill(ClientData.eSpiritSkillType skillType)
        {
            // Ending a skill rebuilds the model from the start instead of reversing the skill
            // on the current one.
            if (currSpiritConfig != null && currSpiritConfig.f_NextStarID != 0)
            {
                UICoroutine.uiCoroutine.StartCoroutine(ShowSpiritInfo());
            }
            else
            {
                UICoroutine.uiCoroutine.StartCoroutine(ShowCharacterInfo());
            }
            // Picks the model with the same test as OnChooseHandle, then restores the skill button
            // for currSkillType and hides reset.
            RefreshSkillBtnStatus();
        }

        #region Button Callback
        void OnClickResetBtn(GameObject go)
        {
            SpiritEndSkill(currSkillType);
        }

        void OnClickMountBtn(GameObject go)
        {
            // Each skill button passes its own fixed type. Only the button matching currSkillType
            // is visible.
            SpritUseSkill(ClientData.eSpiritSkillType.SpiritMount);
        }

        void OnClickIllusionBtn(GameObject go)
        {
            SpritUseSkill(ClientData.eSpiritSkillType.Illusion);
        }

        void OnClickAvatarBtn(GameObject go)
        {
            SpritUseSkill(ClientData.eSpiritSkillType.Avatar);
        }

        void OnClickZoariumBtn(GameObject go)
        {
            SpritUseSkill(ClientData.eSpiritSkillType.Zoarium);
        }
        #endregion
        
        #region 精灵技能列表
        void ShowSpiritSkills()
        {
            if (currSpiritConfig != null && currSpiritData != null)
            {
                // Cell 0 shows the gain skill and cell 1 the portability skill, both at
                // currSpiritLevel.
                cellSkills[0].Show(currSpiritConfig.f_GainSkill, currSpiritLevel);
                cellSkills[1].Show(currSpiritConfig.f_PortabilitySkills, currSpiritLevel);

                eSpiritSkillType skillType = eSpiritSkillType.None;
                for (int i = 2; i < cellSkills.Length; ++i)
                {
                    // Cells from index 2 on take successive skill types counting up from None:
                    // cell 2 gets None+1, cell 3 gets None+2, and so on. Cells for types the
                    // spirit lacks are hidden, and Reposition closes the gaps.
                    skillType++;
                    if (currSpiritData.WhetherHasFullSkill(skillType))
                    {
                        cellSkills[i].Show((byte)skillType, 0);
                    }
                    else
                    {
                        cellSkills[i].cachedGameObject.SetActive(false);
                    }
                }
                skillCellGrid.Reposition();
            }   
        }
        #endregion

        #region 技能信息面板
        /// <summary>
        /// Chooses the text by byte value: 0 gives the gain text, 1 the carry text, and any other
        /// value v is read as eSpiritSkillType (v - 1). For example, 5 is read as type 4. Values
        /// that match none of the four skill branches leave both texts empty, but the panel still
        /// opens.
        /// </summary>
        public void ShowSkillInfoPanel(byte skillType)
        {
            if (currSpiritConfig != null && currSpiritData != null)
            {
                string content = string.Empty;
                string title = string.Empty;
                if(skillType == 0)//显示精灵gain技能
                {
                    string txt = Localization.Get("　　携带[ff517a]{0}[-]精灵时，在游戏大厅开房进行对局时，对局结算将额外获得[ff517a]{1}%[-]的[ff517a]{2}[-]增益。");
                    // Every percentage here comes from the level config, in units of one
                    // ten-thousandth.
                    Item_t_spirit_level spiritLevel = Config_t_spirit_level.Singleton.GetConfig(currSpiritLevel);
                    if (currSpiritData.GainSkillType == eSpiritGainSkillType.Gold)
                    {
                        // For example, f_CoinGain 1500 gives 1500 / 10000 * 100 = 15, shown as
                        // "15". A value of 1234 gives 12.34, because "0.##" keeps at most two
                        // decimals.
                        float value = (float)spiritLevel.f_CoinGain / 10000 * 100;
                        content = string.Format(txt, currSpiritData.Config.f_SpiritName, value.ToString("0.##"), Localization.Get("金币"));
                    }
                    else
                    {
                        float value = (float)spiritLevel.f_ExpGain / 10000 * 100;
                        content = string.Format(txt, currSpiritData.Config.f_SpiritName, value.ToString("0.##"), Localization.Get("经验"));
                    }
                    title = currSpiritData.Config.f_SpiritName + Localization.Get("增益");
                }
                else if (skillType == 1)//显示精灵take技能
                {
                    string txt = Localization.Get("　　携带[ff517a]{0}精灵[-]时每分钟有[ff517a]{1}%[-]的几率获得[ff517a]{2}{3}[-]，精灵携带时每分钟扣除[ff517a]{4}[-]饱食度，饱食度为0时不再触发技能。");
                    Item_t_spirit_level spiritLevel = Config_t_spirit_level.Singleton.GetConfig(currSpiritLevel);

                    if (currSpiritData.TakeSkillType == eSpiritTakeSkillType.Gold)
                    {
                        float value = (float)spiritLevel.f_SkillCoin / 10000 * 100;
                        // The format arguments are: spirit name, chance percent, reward amount,
                        // reward name, and satiety cost per minute. A TakeSkillType matching none
                        // of these branches leaves the content empty while still setting the
                        // title.
                        content = string.Format(txt, currSpiritData.Config.f_SpiritName, value.ToString("0.##"), spiritLevel.f_CoinNum, Localization.Get("金币"), spiritLevel.f_ConsumeSatiety);
                    }
                    else if (currSpiritData.TakeSkillType == eSpiritTakeSkillType.Exp)
                    {
                        float value = (float)spiritLevel.f_SkillExp / 10000 * 100;
                        content = string.Format(txt, currSpiritData.Config.f_SpiritName, value.ToString("0.##"), spiritLevel.f_ExpNum, Localization.Get("经验"), spiritLevel.f_ConsumeSatiety);
                    }
                    else if (currSpiritData.TakeSkillType == eSpiritTakeSkillType.PowerPoint)
                    {
                        float value = (float)spiritLevel.f_SkillPower / 10000 * 100;
                        content = string.Format(txt, currSpiritData.Config.f_SpiritName, value.ToString("0.##"), spiritLevel.f_PowerNum, Localization.Get("体力"), spiritLevel.f_ConsumeSatiety);
                    }
                    else if (currSpiritData.TakeSkillType == eSpiritTakeSkillType.Gift)
                    {
                        float value = (float)spiritLevel.f_SkillPresent / 10000 * 100;
                        content = string.Format(txt, currSpiritData.Config.f_SpiritName, value.ToString("0.##"), spiritLevel.PresendItem.ItemCount, Localization.Get("礼物随机包"), spiritLevel.f_ConsumeSatiety);
                    }
                    title = currSpiritData.Config.f_SpiritName + Localization.Get("携带");
                }
                else//显示精灵技能
                {
                    eSpiritSkillType skillTypeE = (eSpiritSkillType)(skillType - 1);
                    if (skillTypeE == ClientData.eSpiritSkillType.Zoarium)
                    {
                        content = string.Format(Localization.Get("　　精灵进化至[ff517a]3星[-]可激活[ff517a]合体技能[-]，技能可在[ff517a]自由活动场景[-]中使用，使用技能后将[ff517a]与{0}精灵合体[-]，角色将变为[ff517a]合体形态[-]，所有玩家可见。"), currSpiritData.Config.f_SpiritName);
                        title = currSpiritData.Config.f_SpiritName + Localization.Get("合体");
                    }
                    else if (skillTypeE == ClientData.eSpiritSkillType.SpiritMount)
                    {
                        content = string.Format(Localization.Get("　　精灵进化至[ff517a]3星[-]可激活[ff517a]灵骑技能[-]，技能可在[ff517a]自由活动场景[-]中使用，使用技能后[ff517a]{0}精灵将化身为灵骑[-]，角色可[ff517a]骑乘[-]，所有玩家可见。"), currSpiritData.Config.f_SpiritName);
                        title = currSpiritData.Config.f_SpiritName + Localization.Get("灵骑");
                    }
                    else if (skillTypeE == ClientData.eSpiritSkillType.Avatar)
                    {
                        content = string.Format(Localization.Get("　　精灵进化至[ff517a]3星[-]可激活[ff517a]化身技能[-]，技能可在[ff517a]自由活动场景[-]中使用，使用技能后[ff517a]角色将化身为{0}精灵的形态[-]，所有玩家可见。"), currSpiritData.Config.f_SpiritName);
                        title = currSpiritData.Config.f_SpiritName + Localization.Get("化身");
                    }
                    else if (skillTypeE == ClientData.eSpiritSkillType.Illusion)
                    {
                        content = string.Format(Localization.Get("　　精灵进化至[ff517a]3星[-]可激活[ff517a]幻化技能[-]，技能可在[ff517a]自由活动场景[-]中使用，使用技能后[ff517a]{0}精灵可幻化为全身光效[-]，所有玩家可见。"), currSpiritData.Config.f_SpiritName);
                        title = currSpiritData.Config.f_SpiritName + Localization.Get("幻化");
                    }
                }

                lblSkillName.text = title;
                lblSkillContent.text = content;
                // Opens with a forward tween and a full-screen mask whose click closes the panel.
                // isPlayAnim blocks that close until the 0.35 s invoke clears it.
                tpSkillInfo.gameObject.SetActive(true);
                tpSkillInfo.PlayForward();
                isPlayAnim = true;

                UIMessageMgr.ShowMsgEmptyMask(true, OnClickBtnCloseSkillInfoPanel);
                // Invoke looks the method up by its name string, so renaming OnSkillPanelAnimOpen
                // would stop the flag from ever clearing.
                Invoke("OnSkillPanelAnimOpen", 0.35f);
            }
        }

        void OnSkillPanelAnimOpen()
        {
            isPlayAnim = false;
        }

        void OnClickBtnCloseSkillInfoPanel()
        {
            // Clicks are ignored while the panel is opening or already closing. The panel is
            // deactivated and the mask removed only after the 0.35 s reverse delay.
            if (!isPlayAnim)
            {
                isPlayAnim = true;
                this.tpSkillInfo.PlayReverse();
                Invoke("OnSkillPanelAnimClose", 0.35f);
            }
        }

        void OnSkillPanelAnimClose()
        {
            this.tpSkillInfo.gameObject.SetActive(false);
            UIMessageMgr.ShowMsgEmptyMask(false, null);
        }
        #endregion

        /// <summary>
        /// Entry point for opening the preview. It packs the id and level into the extend object
        /// that OnShowWnd reads, and shows this window together with ui_spirit.
        /// </summary>
        public static void CreateSpiritPreviewWnd(uint id, uint level)
        {
            SpiritPreviewExtend extendData = new SpiritPreviewExtend();
            extendData.spiritId = id;
            extendData.spiritLevel = level;
            UIManager.ShowUISync(UIFlag.ui_spirit, UIFlag.ui_spirit_preview, UIFlag.none, true, extendData);
        }
    }

    /// <summary>
    /// Payload passed to the preview window through UIWndData.ExData.
    /// </summary>
    public class SpiritPreviewExtend
    {
        public uint spiritId;
        public uint spiritLevel;
    }
}
