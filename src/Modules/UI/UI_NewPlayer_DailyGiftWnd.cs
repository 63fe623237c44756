/*
 * Shows the new-player daily gift window. It has a row of gift boxes ordered by required online
 * time, a slider that tracks the player's online time across those boxes, the rewards of the
 * selected box and a claim button. Opening the window measures the slider geometry and asks
 * ClientNewPlayerDailyGift for gift info. The info and reward replies rebuild the boxes, and
 * Update redraws slider, text and button from that singleton's state about every 0.3 seconds.
 * Claiming sends a request; its reply rebuilds the boxes and opens the item reward window. Closing
 * either flies an effect toward the world chat control's gift button, the first time per role, or
 * hides at once.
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
    public class UI_NewPlayer_DailyGiftWnd : UIWndBase
    {
        [SerializeField] private UITextureEx m_TextureBg = null;
        [SerializeField] private UITextureEx m_DancerTextureBg = null;
        [SerializeField] private UITextureEx m_TitleBg = null;
        [SerializeField] private UILabel m_LblLeftTime = null;

        [SerializeField] private GameObject m_BtnClose = null;

        [SerializeField] private UIGrid m_GiftBoxGrid = null;
        [SerializeField] private UI_GiftBoxInfo m_GiftBoxPrefab = null;
        [SerializeField] private UISlider m_Slider = null;
        [SerializeField] private UISprite m_SprSlider = null;

        [SerializeField] private Transform m_BoxRoot = null;

        [SerializeField] private Transform m_BtnGet = null;
        [SerializeField] private UISprite m_BtnGetSprite = null;
        [SerializeField] private UILabel m_LabelGet = null;
        [SerializeField] private UILabel m_LabelGrayGet = null;

        [SerializeField] private UIGrid m_RewardsGrid = null;
        [SerializeField] private GameObject hidePanel = null;
        /// <summary>
        /// Gift configs sorted by ascending f_Time. Index i matches box i in m_ListGiftBox and
        /// segment i of the slider.
        /// </summary>
        private List<Item_t_noobgift> m_ListNoobGiftConfig = new List<Item_t_noobgift>();
        private List<UI_GiftBoxInfo> m_ListGiftBox = new List<UI_GiftBoxInfo>();
        /// <summary>
        /// Slider geometry captured in OnReadShow and used by GetSliderValue: the full sprite
        /// width, the width of one box cell, and the distance from the slider's left edge to the
        /// first box.
        /// </summary>
        private float m_SliderWidth;
        private float m_GiftBoxGridWidth;
        private float m_FirstDistanceWidth;
        /// <summary>
        /// Scale applied to each reward item icon in LoadRewards.
        /// </summary>
        private float m_ItemSize = 0.5f;

        /// <summary>
        /// Pool of reward item objects that LoadRewards reuses across box selections; it only
        /// grows.
        /// </summary>
        private List<GameObject> m_ListSmallItemGo = new List<GameObject>();
        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            m_TextureBg.SetMainTexture("Activity/Bg/", "bg_newplayer_dailygift", true, false, true);
            m_DancerTextureBg.SetMainTexture("Activity/Bg/", "bg_dancer_grow_role", true, false, false);
            m_TitleBg.SetMainTexture("Activity/TextureBg/", "title_newplayer_dailygift", true, true, false);
            // The fly effect loads asynchronously and starts hidden. PlayMoveEffect moves it, and
            // OnHideWnd unloads it through the stored asset item.
            GameHelper.LoadEffect(EffectAssetHelp.Subfolder_UI_Kaiqi, "uifx_gnkq_003", transform, (Common.EffectAssetItem assetItem, GameObject loadObj) =>
            {
                m_moveEffect = loadObj;
                effectAsset = assetItem;
                m_moveEffect.SetActive(false);
            });
            UIEventListener.Get(m_BtnClose).onClick = OnClickHide;
            UIEventListener.Get(m_BtnGet.gameObject).onClick = OnClickBtnGet;            
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();
            // Each subscription here is removed in RemoveMessage. Keep the two lists matched, or a
            // hidden window keeps receiving singleton events.
            CSingleton<ClientNewPlayerDailyGift>.Singleton.RefreshGiftBoxBtnStatus += RefreshGiftInfoControl;
            CSingleton<ClientNewPlayerDailyGift>.Singleton.CountDownGiftInfoRes += CountDownGiftInfoRes;
            CSingleton<ClientNewPlayerDailyGift>.Singleton.CountDownGiftRewardRes += CountDownGiftRewardRes;
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            CSingleton<ClientNewPlayerDailyGift>.Singleton.RefreshGiftBoxBtnStatus -= RefreshGiftInfoControl ;
            CSingleton<ClientNewPlayerDailyGift>.Singleton.CountDownGiftInfoRes -= CountDownGiftInfoRes;
            CSingleton<ClientNewPlayerDailyGift>.Singleton.CountDownGiftRewardRes -= CountDownGiftRewardRes;
        }

        public static void CreateUI()
        {
            UIManager.ShowUISync(UIFlag.ui_newplayer_dailygift, null);
        }

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_newplayer_dailygift;
        }

        public override void OnReadShow()
        {
            base.OnReadShow();
            // Geometry is read here, before any box exists, because GetSliderValue divides by
            // these widths on every refresh.
            m_SliderWidth = m_SprSlider.width;
            m_GiftBoxGridWidth = m_GiftBoxGrid.cellWidth;
            // Left edge of the slider sprite: its local x minus half its width, shifted by the
            // slider's own local x.
            float baseDistance = -m_SliderWidth / 2 + m_SprSlider.transform.localPosition.x + m_Slider.transform.localPosition.x;
            float giftFirstBoxPos = -249 + m_BoxRoot.localPosition.x;
            // Length of the first slider segment, from that left edge to the first box position,
            // which sits at -249 from the box root's x.
            m_FirstDistanceWidth = giftFirstBoxPos - baseDistance;

            // The reply raises CountDownGiftInfoRes, which builds the boxes. Until then the config
            // list is empty and the slider reads 0.
            CSingleton<ClientNewPlayerDailyGift>.Singleton.GetCountDownGiftInfo();    
        }
        private float m_delayTime = 0;
        /// <summary>
        /// Polls instead of waiting for events, so the countdown text and slider follow online
        /// time. Once the accumulated deltaTime passes 0.3 seconds it refreshes and restarts from
        /// zero.
        /// </summary>
        private void Update()
        {
            if (m_delayTime > 0.3f)
            {
                RefreshGiftInfo();
                m_delayTime = 0;
            }
            else
            {
                m_delayTime += Time.deltaTime;
            }
       }
        private void CountDownGiftInfoRes()
        {
            InitGiftInfo();
        }

        /// <summary>
        /// Reply to a claim. It rebuilds the boxes so the claimed one shows as received and the
        /// selection moves on. It then opens the item reward window with the male rewards for a boy
        /// role and the female rewards otherwise. A giftID with no config only rebuilds.
        /// </summary>
        private void CountDownGiftRewardRes(byte giftID)
        {
            InitGiftInfo();
            Item_t_noobgift giftConfig = Config_t_noobgift.Singleton.GetConfig(giftID);
            if (giftConfig != null)
            {
                List<RewardItemElem> items = GameHelper.ParseRewardItems(CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex == Sex_Type.Boy ? giftConfig.f_RewardM : giftConfig.f_RewardF);
               
                UIManager.ShowUISync(UIFlag.ui_item_reward, items);
            }
        }

        private void RefreshGiftInfoControl()
        {

        }

        /// <summary>
        /// Redraws from singleton state. When the event is closed, it shows the done-for-today
        /// text, updates the slider, hides the claim button and stops. Otherwise the button follows
        /// the selected box: a received box gets a dark sprite and the gray label; a box whose time
        /// is reached gets the bright label; a box whose time is not reached gets a dark sprite
        /// whose gray label shows the countdown only when this box is the next to arrive and
        /// IsGiftNotArrived reported less than a day left.
        /// </summary>
        private void RefreshGiftInfo()
        {
            if (!CSingleton<ClientNewPlayerDailyGift>.Singleton.IsOpen)
            {
                m_LblLeftTime.text = Localization.Get("今天的礼物已经领完啦，明天再来吧~");
                m_Slider.value = GetSliderValue(CSingleton<ClientNewPlayerDailyGift>.Singleton.CurOnlineTime);
                if (m_BtnGet.gameObject.activeSelf)
                {
                    m_BtnGet.gameObject.SetActive(false);
                }
                return;
            }            
            string leftTime;
            int recordDayCount;
            bool isLessThanDay = CSingleton<ClientNewPlayerDailyGift>.Singleton.IsGiftNotArrived(out leftTime, out recordDayCount);
            m_LblLeftTime.text = Localization.Get("达到20级前，每天都可以领取哦~");
          
            // Null until LoadGiftBox has selected a box, so the button is left as it is before the
            // first info reply.
            if (m_currentShowGiftBox != null)
            {
                uint time = CSingleton<ClientNewPlayerDailyGift>.Singleton.CurOnlineTime;
                bool isReceive = CSingleton<ClientNewPlayerDailyGift>.Singleton.GiftReward.Contains((byte)m_currentGiftConfig.f_GiftId);
                if (isReceive)
                {
                    m_BtnGetSprite.color = Color.black;
                    m_LabelGrayGet.text = Localization.Get("已领取");
                    m_LabelGrayGet.gameObject.SetActive(true);
                    m_LabelGet.gameObject.SetActive(false);
                }
                else
                {
                    // Claimable once online time reaches the box's f_Time; for example, 180 online
                    // against an f_Time of 180 counts as reached.
                    bool isGet = time >= m_currentGiftConfig.f_Time;
                    m_LabelGrayGet.gameObject.SetActive(!isGet);
                    m_LabelGet.gameObject.SetActive(isGet);                   
                    if (isGet)
                    {
                        m_LabelGet.text = Localization.Get("领取");
                        m_BtnGetSprite.color = Color.white;
                    }
                    else
                    {
                        m_BtnGetSprite.color = Color.black;
                        bool nextCanGet = CSingleton<ClientNewPlayerDailyGift>.Singleton.CheckIsNextArrivedGift(m_currentGiftConfig.f_GiftId);
                        if (nextCanGet)
                        {
                            m_LabelGrayGet.text = isLessThanDay ? leftTime : Localization.Get("领取");
                        }
                        else
                        {
                            m_LabelGrayGet.text = Localization.Get("领取");
                        }
                    }
                }
                if (!m_BtnGet.gameObject.activeSelf)
                {
                    m_BtnGet.gameObject.SetActive(true);
                }
            }

            Item_t_noobgift nextConfig = Config_t_noobgift.Singleton.GetConfig(CSingleton<ClientNewPlayerDailyGift>.Singleton.NextGiftID);
            m_Slider.value = GetSliderValue(CSingleton<ClientNewPlayerDailyGift>.Singleton.CurOnlineTime);
        }
        
        private void InitGiftInfo()
        {
            LoadGiftBox();
        }

        /// <summary>
        /// Rebuilds every box from the config table. It sorts the configs by f_Time, destroys the
        /// earlier boxes, hides any other grid children, then instantiates one box per config. The
        /// first box whose gift id is not in GiftReward is selected; if every gift is claimed, the
        /// last box is. It runs on each info or reward reply, so the selection resets each time.
        /// </summary>
        private void LoadGiftBox()
        {
            var giftBoxData = Config_t_noobgift.Singleton.configDic;
            m_ListNoobGiftConfig.Clear();
            foreach (var giftBox in giftBoxData)
            {
                m_ListNoobGiftConfig.Add(giftBox.Value);
            }

            // GetSliderValue relies on this ascending time order to map online time onto segments.
            m_ListNoobGiftConfig.Sort((a, b) => { return a.f_Time.CompareTo(b.f_Time); });
            if (m_ListGiftBox.Count > 0)
            {
                for (int i = 0; i < m_ListGiftBox.Count; i++)
                {
                    m_ListGiftBox[i].Destroy();
                }
                m_ListGiftBox.Clear();
            }
            int childCount = m_GiftBoxGrid.transform.childCount;
            for (int i = 0; i < childCount; i++)
            {
                m_GiftBoxGrid.transform.GetChild(i).gameObject.SetActive(false);
            }

            uint time = CSingleton<ClientNewPlayerDailyGift>.Singleton.CurOnlineTime;
            // Cleared so the loop below chooses afresh. Once it is set, later iterations skip the
            // claimed check.
            m_currentShowGiftBox = null;
            for (int i = 0; i < m_ListNoobGiftConfig.Count; i++)
            {
                var giftBoxInfo = m_GiftBoxPrefab.Instantiate(m_GiftBoxGrid.transform);
                giftBoxInfo.Show = true;
                giftBoxInfo.InitUI(m_ListNoobGiftConfig[i], OnClickGiftBoxInfo);
                m_ListGiftBox.Add(giftBoxInfo);
                if (m_currentShowGiftBox == null)
                {
                    bool got = CSingleton<ClientNewPlayerDailyGift>.Singleton.GiftReward.Contains((byte)m_ListNoobGiftConfig[i].f_GiftId);
                    if (!got)
                    {
                        // Selecting inside the loop sets m_currentShowGiftBox, which keeps later
                        // unclaimed boxes from taking the selection.
                        OnClickGiftBoxInfo(giftBoxInfo);
                    }
                }
            }

            if (m_currentShowGiftBox == null)
            {
                OnClickGiftBoxInfo(m_ListGiftBox[m_ListGiftBox.Count - 1]);
            }
            // The grid lays out the new boxes on its next update.
            m_GiftBoxGrid.repositionNow = true;
        }

        /// <summary>
        /// Maps online time to a 0..1 fraction of m_SliderWidth. The first segment spans
        /// m_FirstDistanceWidth up to the first box, and each later segment spans one cell width
        /// between neighbouring boxes, interpolated by time. Example: times 60, 180 and 300, first
        /// distance 100, cell 150, width 500 and time 120. The match is at i=1, so the distance is
        /// 100 + 0 + (60/120)*150 = 175, giving 0.35. Zero time or no configs give 0, and reaching
        /// the last time gives 1.
        /// </summary>
        private float GetSliderValue(float curTime)
        {
            if (curTime == 0)
            {
                return 0;
            }

            if (m_ListNoobGiftConfig == null || m_ListNoobGiftConfig.Count <= 0)
            {
                return 0;
            }

            if (curTime >= m_ListNoobGiftConfig[m_ListNoobGiftConfig.Count - 1].f_Time)
            {
                return 1;
            }
            else
            {
                for (int i = 0; i < m_ListNoobGiftConfig.Count; i++)
                {
                    if (curTime <= m_ListNoobGiftConfig[i].f_Time)
                    {
                        float moveDistance = 0;
                        uint configTime = m_ListNoobGiftConfig[i].f_Time;
                        if (i == 0)
                        {
                            moveDistance = (curTime / configTime) * m_FirstDistanceWidth;
                        }
                        else
                        {
                            uint beforeTime = m_ListNoobGiftConfig[i - 1].f_Time;

                            // curTime is a float, so the time difference and the division are done
                            // in float, not uint.
                            moveDistance = m_FirstDistanceWidth + m_GiftBoxGridWidth * (i - 1) + (curTime - beforeTime) / (configTime - beforeTime) * m_GiftBoxGridWidth;
                        }
                        return moveDistance / m_SliderWidth;
                    }
                }
                return 1;
            }

        }

        /// <summary>
        /// Uses a per-role PlayerPrefs flag. The first close for a role on this device sets it to 1
        /// and plays the fly effect; later closes hide immediately.
        /// </summary>
        private void OnClickHide(GameObject go)
        {
           
            if (PlayerPrefs.GetInt("CloseEffect" + CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID.ToString(),0) == 0)
            {
                PlayerPrefs.SetInt("CloseEffect" + CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID.ToString(), 1);
                PlayMoveEffect();                
            }
            else
            {
                PlayEffectBack();
            }
        }

        /// <summary>
        /// Moves the effect from the close button to the world chat control's daily gift button in
        /// world space, with a 0.8 s delay and 0.5 s of travel, then hides the window. The panel is
        /// hidden first so only the effect shows. If that control window is not found, the window
        /// hides directly.
        /// </summary>
        private void PlayMoveEffect()
        {
            UI_WorldChat_Ctrl control = UIManager.GetUIWnd(UIFlag.ui_world_chat_ctrl) as UI_WorldChat_Ctrl;
            if (control != null)
            {
                Vector3 worldPos = control.m_BtnNewPlayerDailyGift.transform.position;
                m_moveEffect.transform.position = m_BtnClose.transform. position;
                m_moveEffect.SetActive(true);
                hidePanel.SetActive(false);
                        
                TweenPosition tween = TweenPosition.Begin(m_moveEffect, 0.5f, control.m_BtnNewPlayerDailyGift.transform.position, true);
                tween.delay = 0.8f;
                // The final true registers the callback as one-shot, so it is removed after it
                // fires.
                EventDelegate.Add(tween.onFinished, delegate ()
                {
                    PlayEffectBack();
                }, true);                                           
            }
            else
            {
                PlayEffectBack();
            }
        }

        /// <summary>
        /// Hides this window and also removes its flag from GameLogic's first-login window list.
        /// </summary>
        private void PlayEffectBack()
        {
            UIManager.HideUIWnd(UIID);
            CSingleton<GameLogic>.Singleton.RemoveFirstLoginShowWnds(m_UIID);
        }
        public override void OnHideWnd()
        {
            base.OnHideWnd();
            CancelInvoke("InitGiftInfo");
            // Releases the fly effect loaded in InitWndOnAwake.
            GameHelper.UnLoadEffect(effectAsset, m_moveEffect);
        }

        /// <summary>
        /// Repeats the claimed and time checks before sending, so a click on a dark button sends
        /// nothing. The reply arrives through CountDownGiftRewardRes.
        /// </summary>
        private void OnClickBtnGet(GameObject go)
        {
            if (m_currentShowGiftBox == null)
            {
                return;
            }
            Item_t_noobgift config = m_currentShowGiftBox.GetNoobgift();
            uint time = CSingleton<ClientNewPlayerDailyGift>.Singleton.CurOnlineTime;
            bool isRecieve = CSingleton<ClientNewPlayerDailyGift>.Singleton.GiftReward.Contains((byte)config.f_GiftId);
            if (!isRecieve && time >= config.f_Time)
            {
                CSingleton<ClientNewPlayerDailyGift>.Singleton.GetCountDownGiftReward((byte)config.f_GiftId);
            }
        }

        /// <summary>
        /// Selected box and its config. OnClickGiftBoxInfo and LoadRewards set them; the refresh
        /// and claim paths read them.
        /// </summary>
        private UI_GiftBoxInfo m_currentShowGiftBox;
        private Item_t_noobgift m_currentGiftConfig;
        private Common.EffectAssetItem effectAsset;
        private GameObject m_moveEffect;

        /// <summary>
        /// Moves the selection highlight to info and shows its rewards. LoadGiftBox also calls it
        /// to make the default pick.
        /// </summary>
        private void OnClickGiftBoxInfo(UI_GiftBoxInfo info)
        {
            if (m_currentShowGiftBox != null)
            {
                m_currentShowGiftBox.CancelSelect();
            }
            m_currentShowGiftBox = info;
            info.OnSelect();
            LoadRewards(info);
        }

        /// <summary>
        /// Lists the box's rewards as scaled item icons, using the female string for a girl role
        /// and the male string otherwise. All pooled objects are hidden first and then reused by
        /// index; new ones are added under m_RewardsGrid when the pool is short. An empty reward
        /// string leaves the grid as it was.
        /// </summary>
        private void LoadRewards(UI_GiftBoxInfo info)
        {
            Item_t_noobgift config = info.GetNoobgift();
            m_currentGiftConfig = config;
            string rewardStr = config.f_RewardM;
            if (CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex == Sex_Type.Girl)
            {
                rewardStr = config.f_RewardF;
            }

            if (!string.IsNullOrEmpty(rewardStr))
            {
                List<ClientItemData> rewards = new List<ClientItemData>();
                List<GameHelper.RewardItem> items = GameHelper.ParseRewards(rewardStr);
                for (int i = 0, len = items.Count; i < len; ++i)
                {
                    ClientItemData item = ClientItemData.CreateItem(items[i].ItemID, (uint)items[i].ItemCount);
                    rewards.Add(item);
                }

                if (null != m_ListSmallItemGo)
                {
                    for (int i = 0; i < m_ListSmallItemGo.Count; i++)
                    {
                        m_ListSmallItemGo[i].SetActive(false);
                    }
                }

                for (int i = 0, len = rewards.Count; i < len; ++i)
                {
                    GameObject itemObj = m_ListSmallItemGo.Count > i ? m_ListSmallItemGo[i] : null;

                    if (null == itemObj)
                    {
                        itemObj = NGUITools.AddChild(m_RewardsGrid.gameObject, GoodsItemCtrl.prefab);
                        itemObj.SetActive(false);
                        m_ListSmallItemGo.Add(itemObj);
                    }

                    if (null != itemObj)
                    {
                        GoodsItemCtrl itemControl = itemObj.GetComponent<GoodsItemCtrl>();

                        if (null != itemControl)
                        {
                            itemControl.Show(rewards[i], false, false, true, false, 0, false, true);
                            itemControl.SetScale(m_ItemSize);
                        }
                    }
                }
                // Immediate reposition so reused and new icons line up.
                m_RewardsGrid.Reposition();
            }
        }
    }
}
