/*
 * Fills the player's own profile panel from the client-side role, couple, blind-box and honour
 * singletons, and sends signature and city edits to the server. Awake wires clicks, input submits
 * and Messenger events. Init and the ChangeInfoRes and ChangeNickNameResHandle messages all call
 * Reset, which rebuilds every label, icon, badge and achievement row from current data. Mood, head
 * frame and ring are loaded asset items kept in fields, so each refresh or OnDestroy can release
 * the one loaded before. The ring and the rename button sit to the right of the name label;
 * RingAndChangeNamePos places them on enable, after a name refresh and when the ring effect
 * finishes loading.
 */
using System.Collections.Generic;
using UnityEngine;
using Common;
using Common.Messenger;
using ClientData;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UIInfoCtrl_Info : UI_BaseWidget
    {
        [SerializeField]
        UILabel m_labelName;

        // 戒指的特效
        [SerializeField]
        GameObject m_RingEffect;

        /// <summary>
        /// Template cell that Reset clones under badgeParent, once for each entry in
        /// ClientBlindBox.ListBadge.
        /// </summary>
        [SerializeField]
        UI_CellBadge badgeIcon;
        [SerializeField]
        UIGrid badgeParent;
        /// <summary>
        /// Clones made from badgeIcon. This widget owns them: it destroys them at the start of each
        /// Reset and hides them in OnDestroy.
        /// </summary>
        List<UI_CellBadge> m_CurrBadgeList = new List<UI_CellBadge>();

        [SerializeField]
        UILabel m_labelLevel;
        [SerializeField]
        UILabel m_labelExp;
        [SerializeField]
        UILabel m_labelID;
        [SerializeField]
        UILabel m_labelRenqi;
        [SerializeField]
        UILabel m_labelHaoqi;
        [SerializeField]
        UILabel m_labelTotalCloth;
        [SerializeField]
        UILabel m_labelSign;
        [SerializeField]
        UILabel m_labelBirthday;
        [SerializeField]
        UILabel m_labelCity;
        [SerializeField]
        UILabel m_labelStar;
        [SerializeField]
        UISprite m_spriteStar;

        // Mood
        [SerializeField]
        UILabel m_labelMood;

        [SerializeField]
        UITexture m_TxMood;

        // Icon
        [SerializeField]
        UITexture m_PlayerHeadIconTex;

        [SerializeField]
        UITexture m_PlayerHeadFrame;

        [SerializeField]
        UISprite          m_SpriteVip;

        [SerializeField]
        GameObject        m_buttonChangeName;
        [SerializeField]
        UISprite          m_buttonChangeBirthday;

        [SerializeField]
        UIInput           m_CityInput;

        [SerializeField]
        UIInput           m_SignInput;

        [SerializeField]
        UIPanel           m_ChangePanel;

        [SerializeField]
        UIInfoCtrl_Achievement m_Achievement;

        [SerializeField]
        GameObject m_photoPanel;

        [SerializeField]
        UIInfoCtrl_Photo m_Photo;

        /// <summary>
        /// Clicking it opens UI_AvatarFrameWnd with AvatarFrameType.Avatar. Clicking the head icon
        /// opens the same window with AvatarFrame.
        /// </summary>
        public GameObject m_spriteMorePhoto;

        /// <summary>
        /// Created on the first Reset with a non-zero VIP level and only updated after that, so at
        /// most one icon is attached under m_SpriteVip.
        /// </summary>
        UI_VIPIcon vipIcon;

        // 戒指
        GameObject ring;
        /// <summary>
        /// effectRing is the loaded ring asset, and ring is the instance cloned from it under
        /// m_RingEffect. RingAndChangeNamePos treats a null ring as no ring shown.
        /// </summary>
        EffectAssetItem effectRing;

        /// <summary>
        /// Asset items for the head icon, the mood icon and the head frame. Each Clear method
        /// destroys its item and nulls the texture that showed it.
        /// </summary>
        MainImageAssetItem m_IconElem;
        MainImageAssetItem m_MoodElem;               // Mood Icon
        MainImageAssetItem m_HeadFrame;

        /// <summary>
        /// The signature limit is set on the input in Awake. The city limit is applied on submit by
        /// truncation instead.
        /// </summary>
        int m_SignMaxCharLength = 90;
        int m_CityMaxCharLength = 12;

        UI_PersonalInfoNewWnd personalInfoNewWnd;

        /// <summary>
        /// Every listener added here is removed in OnDestroy; without that, the Messenger would
        /// keep calling Reset on a destroyed widget. InitAchievementItemList prepares the list that
        /// Reset later reads from PerAchievementItemList.
        /// </summary>
        private void Awake()
        {
            UIEventListener.Get(m_buttonChangeName).onClick = OnClickChangeName;
            Messenger.AddListener("ChangeInfoRes", Reset);
            Messenger.AddListener("ChangeNickNameResHandle", Reset);
            Messenger<PhotoItem>.AddListener("OnHeadIconChange", OnHeadIconChange);

            EventDelegate.Add(m_SignInput.onSubmit, OnSignSubmit);
            EventDelegate.Add(m_CityInput.onSubmit, OnCitySubmit);

            UIEventListener.Get(m_SpriteVip.cachedGameObject).onClick = ClickOpenVIP;
            UIEventListener.Get(m_PlayerHeadIconTex.cachedGameObject).onClick = ClickPlayerHead;
            UIEventListener.Get(m_spriteMorePhoto).onClick = ClickMorePhoto;
            UIEventListener.Get(m_ChangePanel.cachedGameObject).onClick = ClickChangePanel;

            CSingleton<ClientHonor>.Singleton.InitAchievementItemList();

            m_SignInput.characterLimit = m_SignMaxCharLength;
        }

        /// <summary>
        /// Sends a signature only when it differs from the stored one. Unlike the city, an empty
        /// signature is not skipped.
        /// </summary>
        void OnSignSubmit()
        {
            RoleInfoData player = CSingleton<ClientPlayer>.Singleton.RoleInfo;

            string strSign = m_SignInput.value;
            if (strSign != player.Signature)
            {
                // 检测敏感词汇
                string tempStr = string.Empty;
                // The filter rewrites strSign through ref. The rewritten text is put back in the
                // input and is the text that gets sent.
                if (FilterSensitiveWords.IsContainSensitiveWords(ref strSign, out tempStr))
                {
                    m_SignInput.value = strSign;
                }

                GameMsg_C2S_ChangeSignature msg = new GameMsg_C2S_ChangeSignature();
                msg.m_strChangeSignature = strSign;

                CSingleton<ClientPlayer>.Singleton.SendMsgChangeSignature(msg);
            }
        }

        void OnCitySubmit()
        {
            RoleInfoData player = CSingleton<ClientPlayer>.Singleton.RoleInfo;

            string strCity = m_CityInput.value;
            // Empty input is ignored here, and so is input equal to the stored city.
            if (!string.IsNullOrEmpty(strCity) && strCity != player.City)
            {
                // 检测敏感词汇
                string tempStr = string.Empty;
                if (FilterSensitiveWords.IsContainSensitiveWords(ref strCity, out tempStr))
                {
                    m_CityInput.value = strCity;
                }

                // Truncation runs after filtering, so the value shown in the input and the value
                // sent are the same string, kept within m_CityMaxCharLength by
                // CommonFunc.GetStringByLength's measure.
                m_CityInput.value = CommonFunc.GetStringByLength(strCity, m_CityMaxCharLength);
                strCity = m_CityInput.value;

                GameMsg_C2S_ChangeRoleCity msg = new GameMsg_C2S_ChangeRoleCity();
                msg.m_strChangeCity = strCity;

                CSingleton<ClientPlayer>.Singleton.SendMsgChangeCity(msg);
            }
        }

        /// <summary>
        /// Shows the player's own photo strip in on-UI mode, in which ResetMine fixes the count at
        /// four cells.
        /// </summary>
        void Start()
        {
            m_Photo.ResetMine(true);
        }

        /// <summary>
        /// Releases everything this widget loaded: the ring asset and its instance, the badge
        /// cells, the achievement rows, the mood and head-frame textures, and the dynamic frame
        /// effect loaded with the same 550 argument in Reset and ResetHeadFrame.
        /// </summary>
        void OnDestroy()
        {
            Messenger.RemoveListener("ChangeInfoRes", Reset);
            Messenger.RemoveListener("ChangeNickNameResHandle", Reset);
            Messenger<PhotoItem>.RemoveListener("OnHeadIconChange", OnHeadIconChange);

            if (effectRing != null)
            {
                effectRing.Destroy();
                effectRing = null;
            }

            if (ring != null)
            {
                GameObject.Destroy(ring);
                ring = null;
            }

            for (int i = 0, max = m_CurrBadgeList.Count; i < max; i++)
            {
                m_CurrBadgeList[i].Hide();
            }

            m_Achievement.HideUI();
            ClearMood();
            ClearHeadFrame();
            GameHelper.UnLoadEffect_DynamicFrame(550);
        }

        void OnClickChangeName(GameObject go)
        {
            UI_FixNameWnd.CreateUI(false);
        }

        public void OnDisable()
        {

        }

        /// <summary>
        /// Only repositions. The name label width may have changed while the widget was disabled,
        /// and the ring is destroyed here if the player is no longer married.
        /// </summary>
        public void OnEnable()
        {
            RoleInfoData roleInfo = CSingleton<ClientPlayer>.Singleton.RoleInfo;
            bool isMarried = CSingleton<ClientCouple>.Singleton.IsMarried;
            RingAndChangeNamePos(roleInfo.VipLevel, isMarried);
        }

        /// <summary>
        /// Entry point from the owning window. It stores the window and runs the first full
        /// refresh.
        /// </summary>
        public void Init(UI_PersonalInfoNewWnd wnd)
        {
            personalInfoNewWnd = wnd;

            Reset();
        }

        /// <summary>
        /// Rebuilds every shown value from RoleInfo and the other singletons. It is also the
        /// handler for the ChangeInfoRes and ChangeNickNameResHandle messages, so a server reply
        /// refreshes the whole panel.
        /// </summary>
        public void Reset()
        {
            RoleInfoData roleInfo = CSingleton<ClientPlayer>.Singleton.RoleInfo;

            m_labelID.text = roleInfo.RoleID.ToString();

            // VIP等级
            if (roleInfo.VipLevel != 0)
            {
                // At level 0 the sprite switches to s_dotVip and any existing icon is set to level
                // 0, but the icon object is kept for later use.
                if (vipIcon == null)
                {
                    vipIcon = UI_VIPIcon.AddNewVipIcon(roleInfo.VipLevel, m_SpriteVip.cachedTransform, new Vector3(3f, -3f, 0), 0.7f, false);
                }
                else
                {
                    vipIcon.SetVipLevel(roleInfo.VipLevel);
                }
            }
            else
            {
                if (vipIcon != null)
                {
                    vipIcon.SetVipLevel(0);
                }

                m_SpriteVip.spriteName = "s_dotVip";
            }

            // 美妆值
            m_labelTotalCloth.text = roleInfo.TotalClothMagnificence.ToString();

            // 心情值
            SetMood(roleInfo.Mood);

            // 头像框
            string strIconPath = ItemCommonDef.GetPlayerFrameName(roleInfo.HeadFrame);
            // SetHeadFrame replaces the static frame texture. The call below adds the animated
            // frame effect for the same HeadFrame id.
            SetHeadFrame(strIconPath);

            // 加载头像框特效
            GameHelper.LoadEffect_DynamicFrame(roleInfo.HeadFrame, m_PlayerHeadFrame, m_PlayerHeadIconTex, new Vector3(0, 3, 0), 550);

            // 角色名字
            ResetName();

            // 生日
            int year, month, day;
            // The year is read, but only the month and day go into the label. For example, month 3
            // and day 14 fill {0} and {1} of the localized format.
            GameHelper.GetMyBirthday(out year, out month, out day);
            m_labelBirthday.text = string.Format(Localization.Get("{0}月{1}日出生"), month, day);
            SetConstellation();

            // 城市
            m_labelCity.text = !string.IsNullOrEmpty(roleInfo.City) ? Localization.Get(roleInfo.City) : Localization.Get("保密");
            // Both the label and the input get the localized city, or the localized placeholder
            // when City is empty.
            m_CityInput.value = !string.IsNullOrEmpty(roleInfo.City) ? Localization.Get(roleInfo.City) : Localization.Get("保密");

            // 签名
            m_labelSign.text = !string.IsNullOrEmpty(roleInfo.Signature) ? roleInfo.Signature : Localization.Get("这家伙很懒，什么都没留下。");
            m_SignInput.value = !string.IsNullOrEmpty(roleInfo.Signature) ? roleInfo.Signature : Localization.Get("这家伙很懒，什么都没留下。");

            // 人气值
            m_labelRenqi.text = roleInfo.Popularity.ToString();

            // 魅力值
            m_labelHaoqi.text = roleInfo.Wealth.ToString();

            // 等级 经验
            m_labelLevel.text = roleInfo.Level.ToString();
            m_labelExp.text = GetExpStr();

            // 盲盒徽章
            for (int i = 0, max = m_CurrBadgeList.Count; i < max; i++)
            {
                // Unity's Destroy takes effect later in the frame. The list is cleared at once, so
                // only the new clones below are tracked.
                Destroy(m_CurrBadgeList[i].gameObject);
            }
            m_CurrBadgeList.Clear();

            if (CSingleton<ClientBlindBox>.Singleton.IsHaveBadge)
            {
                // Earlier badge cells are destroyed above, so each Reset clones one full set.
                for (int i = 0, max = CSingleton<ClientBlindBox>.Singleton.ListBadge.Count; i < max; i++)
                {
                    UI_CellBadge badge = Instantiate(badgeIcon.gameObject, badgeParent.transform).GetComponent<UI_CellBadge>();
                    badge.Show(CSingleton<ClientBlindBox>.Singleton.ListBadge[i].ToString());
                    m_CurrBadgeList.Add(badge);
                }
            }

            // 称号
            List<PernalShowAchievementItem> achievementItems = CSingleton<ClientHonor>.Singleton.PerAchievementItemList;
            // The achievement rows come from the list prepared by InitAchievementItemList in
            // Awake.
            m_Achievement.ResetAchievement(achievementItems);


            // 显示头像
            ResetIcon();

            // 写真开关
            CheckIsPhotoOpen();
        }

        float GetExpProgress()
        {
            uint curLevel = CSingleton<ClientPlayer>.Singleton.RoleInfo.Level;
            Item_t_level curLevelData = Config_t_level.Singleton.GetConfig(curLevel);
            Item_t_level neoLevelData = Config_t_level.Singleton.GetConfig(curLevel + 1);
            if (neoLevelData != null)
                return (float)(CSingleton<ClientPlayer>.Singleton.RoleInfo.Exp - curLevelData.f_RoleExp) / (neoLevelData.f_RoleExp - curLevelData.f_RoleExp);
            else
                return 1f;
        }

        /// <summary>
        /// Builds "current/next". With Exp 250 and a next-level f_RoleExp of 400 it gives
        /// "250/400". At the top level, where GetConfig(level + 1) returns null, both sides are the
        /// current Exp, for example "900/900".
        /// </summary>
        string GetExpStr()
        {
            uint curLevel = CSingleton<ClientPlayer>.Singleton.RoleInfo.Level;
            Item_t_level neoLevelData = Config_t_level.Singleton.GetConfig(curLevel + 1);
            string s = "";
            if (neoLevelData == null)
                s = CSingleton<ClientPlayer>.Singleton.RoleInfo.Exp.ToString() + "/" + CSingleton<ClientPlayer>.Singleton.RoleInfo.Exp.ToString();
            else
                s = CSingleton<ClientPlayer>.Singleton.RoleInfo.Exp.ToString() + "/" + neoLevelData.f_RoleExp.ToString();

            return s;
        }

        /// <summary>
        /// ClearMood runs first, so m_MoodElem is always null at the check below and every call
        /// loads a fresh icon. An unknown moodId leaves the icon blank and the label unchanged.
        /// </summary>
        void SetMood(uint moodId)
        {
            ClearMood();

            Item_t_mood itemData = Config_t_mood.Singleton.GetConfig(moodId);
            if (null != itemData)
            {
                m_labelMood.text = string.Format("{0}{1}", itemData.f_Moodcolor, itemData.f_Name);
                if (m_MoodElem == null)
                {
                    m_MoodElem = new MainImageAssetItem("Personal/Mood", itemData.f_IconName, true);
                    // The texture is assigned in the load callback, once the asset is ready.
                    m_MoodElem.Load(() =>
                    {
                        m_TxMood.mainTexture = m_MoodElem.TexObject;
                    });
                }
            }
        }


        /// <summary>
        /// Does nothing when no mood icon is loaded, so it can be called again without effect.
        /// </summary>
        public void ClearMood()
        {
            if (m_MoodElem != null)
            {
                m_MoodElem.Destroy();
                m_MoodElem = null;
                m_TxMood.mainTexture = null;
            }
        }

        /// <summary>
        /// Like SetMood, it clears first, so every call creates and loads a new frame item from the
        /// ItemIcon folder.
        /// </summary>
        void SetHeadFrame(string name)
        {
            ClearHeadFrame();

            if (m_HeadFrame == null)
            {
                m_HeadFrame = new MainImageAssetItem("ItemIcon/", name, true);
                m_HeadFrame.Load(() =>
                {
                    m_PlayerHeadFrame.mainTexture = m_HeadFrame.TexObject;
                });
            }
        }

        public void ClearHeadFrame()
        {
            if (m_HeadFrame != null)
            {
                m_HeadFrame.Destroy();
                m_HeadFrame = null;
                m_PlayerHeadFrame.mainTexture = null;
            }
        }

        /// <summary>
        /// Recomputes the constellation from the stored birthday. The sprite name uses the enum
        /// value, so a constellation with value 3 uses "constellation_3".
        /// </summary>
        void SetConstellation()
        {
            int year, month, day;
            GameHelper.GetMyBirthday(out year, out month, out day);
            GameHelper.Constellation constella = GameHelper.GetConstellation(month, day);
            m_labelStar.text = GameHelper.GetConstellationName(constella);
            m_spriteStar.spriteName = "constellation_" + (int)constella;
        }

        /// <summary>
        /// Updates the name, then the ring and the rename button, whose positions depend on the
        /// label width. A ring effect is loaded only when the player is married, a ring level is in
        /// use and no effect is loaded yet; otherwise the current layout is recomputed.
        /// </summary>
        public void ResetName()
        {
            RoleInfoData roleInfo = CSingleton<ClientPlayer>.Singleton.RoleInfo;

            m_labelName.text = roleInfo.RoleName;

            bool isMarried = CSingleton<ClientCouple>.Singleton.IsMarried;

            #region 使用戒指造型
            if (isMarried)
            {
                if (CSingleton<ClientCouple>.Singleton.ringManager.currentUsedLevel != 0)
                {
                    // 表示需要显示戒指

                    if (effectRing == null)
                    {
                        ShowRing(roleInfo.VipLevel);
                    }
                    else
                    {
                        RingAndChangeNamePos(roleInfo.VipLevel, isMarried);
                    }
                }
                else
                {
                    // 不需要显示戒指
                    RingAndChangeNamePos(roleInfo.VipLevel, isMarried);
                }
            }
            else
            {
                RingAndChangeNamePos(roleInfo.VipLevel, isMarried);
            }
            #endregion

            #region 徽章
            bool isShowBadge = CSingleton<ClientBlindBox>.Singleton.IsHaveBadge;
            // The badge row's parent is toggled, so with no badges the whole row is hidden, not
            // just the grid.
            badgeParent.transform.parent.gameObject.SetActive(isShowBadge);
            #endregion
        }

        /// <summary>
        /// 更新心情
        /// </summary>
        public void ResetMood()
        {
            // A lighter refresh than Reset, for a mood change on its own.
            RoleInfoData roleInfo = CSingleton<ClientPlayer>.Singleton.RoleInfo;
            SetMood(roleInfo.Mood);
        }

        /// <summary>
        /// 更改头像框
        /// </summary>
        public void ResetHeadFrame()
        {
            // Runs the same frame and effect steps as Reset, without rebuilding the rest of the
            // panel.
            RoleInfoData roleInfo = CSingleton<ClientPlayer>.Singleton.RoleInfo;

            string name = ItemCommonDef.GetPlayerFrameName(roleInfo.HeadFrame);
            SetHeadFrame(name);

            GameHelper.LoadEffect_DynamicFrame(roleInfo.HeadFrame, m_PlayerHeadFrame, m_PlayerHeadIconTex, new Vector3(0, 3, 0), 550);
        }

        /// <summary>
        /// 戒指造型
        /// </summary>
        /// <param name="vipLevel"></param>
        void ShowRing(ushort vipLevel)
        {
            // The effect is named by the ring in use. effectRing is set at once, so ResetName will
            // not start a second load while this one is pending.
            effectRing = new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Ring, CSingleton<ClientCouple>.Singleton.ringManager.usedRing.data.f_RingEffect);
            effectRing.Load(() =>
            {
                // Runs after loading. Marriage is read again here because it may have changed
                // during the load; if it has, RingAndChangeNamePos destroys the ring.
                ring = (GameObject)GameObject.Instantiate(effectRing.Prefab);
                ring.SetActive(true);
                // Setting transform.parent keeps the world scale, so localScale is reset to one
                // afterwards to match the UI.
                ring.transform.parent = m_RingEffect.transform;
                ring.AddComponent<UISelfParticalEffectAutoSort>();
                ring.transform.localScale = Vector3.one;

                bool isMarried = CSingleton<ClientCouple>.Singleton.IsMarried;
                RingAndChangeNamePos(vipLevel, isMarried);
            });
        }

        /// <summary>
        /// 戒指特效和改名按钮对UILabel的位置关系
        /// </summary>
        /// <param name="vipLevel"></param>
        void RingAndChangeNamePos(ushort vipLevel, bool isMarried)
        {
            // Worked example, with the name label at x 0 and 100 wide: without a ring the button
            // sits at x 125; with a ring, the ring goes to x 120 and the button to x 170.
            if (!isMarried && ring != null)
            {
                GameObject.Destroy(ring);
                ring = null;
            }

            if (ring == null)
            {
                // 没戒指特效
                m_buttonChangeName.transform.localPosition = new Vector3(m_labelName.width + 25, 0, 0);
            }
            else
            {
                // 有戒指特效
                ring.transform.localPosition = m_labelName.transform.localPosition + Vector3.right * (m_labelName.width + 20);
                m_buttonChangeName.transform.localPosition = new Vector3(ring.transform.localPosition.x + 50f, 0, 0);
            }  
        }


        /// <summary>
        /// The photo panel follows the server-side function switch for photos.
        /// </summary>
        void CheckIsPhotoOpen()
        {
            bool isOpen = CSingleton<ClientPlayer>.Singleton.isSystemOpen(EFunctionSwitch.EFunctionSwitch_Photo);
            m_photoPanel.SetActive(isOpen);
        }

        /// <summary>
        /// Handler for both the OnHeadIconChange message and the photo load started in ResetIcon.
        /// It only swaps the texture.
        /// </summary>
        void OnHeadIconChange(PhotoItem _data)
        {
            m_PlayerHeadIconTex.mainTexture = _data.texture;
        }

        void ResetIcon()
        {
            ClearTxIcon();

            RoleInfoData roleInfo = CSingleton<ClientPlayer>.Singleton.RoleInfo;
            // The loaded photo arrives through the OnHeadIconChange callback, not as a return
            // value.
            PhotoLoadHelp.instance.LoadPhotoItem(roleInfo.SereverID, roleInfo.RoleID, 0, true, true, OnHeadIconChange);
        }

        void ClearTxIcon()
        {
            if (m_IconElem != null)
            {
                m_IconElem.Destroy();
                m_IconElem = null;
                m_PlayerHeadIconTex.mainTexture = null;
            }
        }

        void ClickOpenVIP(GameObject go)
        {
            UI_VIPWnd.Create(UI_VIPWnd.Widget.Recharge);
        }

        void ClickPlayerHead(GameObject go)
        {
            UI_AvatarFrameWnd.Create(AvatarFrameType.AvatarFrame);
        }

        void ClickMorePhoto(GameObject go)
        {
            UI_AvatarFrameWnd.Create(AvatarFrameType.Avatar);
        }

        /// <summary>
        /// A click anywhere on the change panel hides it.
        /// </summary>
        void ClickChangePanel(GameObject go)
        {
            m_ChangePanel.cachedGameObject.SetActive(false);
        }
    }
}
