/*
 * Runs the lucky roulette activity window. Create opens it only while the activity is open.
 * OnShowWnd loads backgrounds and effects, fills the wheel slots and character preview from the
 * config for the player's sex, then asks the server for the spin count and claimed tiers and draws
 * the progress bar from them. A spin result stores the new count, finds the slot holding the first
 * reward item and calls BeginRound. Update then accelerates the wheel for m_minTime seconds and
 * eases it toward the target angle; once it is within 1 degree, it shows the reward window and
 * refreshes the bar. Tier-claim responses add the group to the claimed list and redraw, and
 * OnHideWnd destroys the loaded effects.
 */
using System;
using System.Collections.Generic;
using ClientData;
using Common;
using Common.Messenger;
using UnityEngine;
using JallaRa;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_Lucky_RouletteWnd : UIWndBase
    {
        #region 成员

        /// <summary>
        /// 关闭按钮
        /// </summary>
        [SerializeField] private GameObject m_BtnClose;

        /// <summary>
        /// 背景图
        /// </summary>
        [SerializeField] private UITextureEx m_TexBg;

        /// <summary>
        /// 图标
        /// </summary>
        [SerializeField] private UITextureEx m_TexTitle;

        /// <summary>
        /// 转盘
        /// </summary>
        [SerializeField] private UITextureEx m_TexRoundIn;

        /// <summary>
        /// 转盘边框
        /// </summary>
        [SerializeField] private UITextureEx m_TexRoundOut;

        /// <summary>
        /// 物品触发栏
        /// </summary>
        [SerializeField] private UI_Cell_Lucky_Roulette_Item[] m_Items;

        /// <summary>
        /// 记录按钮
        /// </summary>
        [SerializeField] private GameObject m_BtnRecord;

        /// <summary>
        /// 进度条
        /// </summary>
        [SerializeField] private UISlider m_Slider;

        /// <summary>
        /// 当前进度
        /// </summary>
        [SerializeField] private UILabel m_LblSliderValue;

        /// <summary>
        /// 礼盒触发栏
        /// </summary>
        [SerializeField] private UI_Cell_Lucky_Roulette_Reward[] m_Rewards;

        /// <summary>
        /// 详情
        /// </summary>
        [SerializeField] private UILabel m_LblDetail;

        /// <summary>
        /// 时间
        /// </summary>
        [SerializeField] private UILabel m_LblTime;

        [SerializeField] private UITextureCtrl m_TextureRole;

        /// <summary>
        /// 遮挡好感变化
        /// </summary>
        [SerializeField] private GameObject m_RoundHide;
        [SerializeField] private GameObject m_BtnReward;


        /// <summary>
        /// Effect handles and their spawned objects for the wheel glow, the button glow and the
        /// spin effect; OnHideWnd destroys all three pairs.
        /// </summary>
        private EffectAssetItem m_RoundAssetItem;
        private GameObject m_RoundObject;
        private EffectAssetItem m_BtnAssestItem;
        private GameObject m_BtnObject;
        private EffectAssetItem m_ClickAssetItem;
        private GameObject m_ClickObject;


        /// <summary>
        /// 转圈状态
        /// </summary>
        private bool m_RotRound;

        /// <summary>
        /// 转圈结果
        /// </summary>
        private int m_RoundIndex;

        /// <summary>
        /// 最大转圈值
        /// </summary>
        private int m_maxRoundValue;

        /// <summary>
        /// 最大速度
        /// </summary>
        private int m_maxSpeed = 1000;

        /// <summary>
        /// 最小时间
        /// </summary>
        private int m_minTime = 1;

        /// <summary>
        /// 加速时间
        /// </summary>
        private float m_acceleateTime = 1.0f;

        /// <summary>
        /// 本次转盘次数
        /// </summary>
        private ushort m_CurNum;

        /// <summary>
        /// 奖励记录
        /// </summary>
        private List<byte> m_ListGetReward;

        /// <summary>
        /// 配置奖励展示
        /// </summary>
        private List<RewardItemElem> m_ConfigItems;

        /// <summary>
        /// Rewards from the latest spin, shown once the wheel stops.
        /// </summary>
        private List<RewardItemElem> m_RoundReward;

        /// <summary>
        /// Seconds since the spin animation started; BeginRound resets it.
        /// </summary>
        private float m_fTime;

        /// <summary>
        /// Wheel angle in degrees that the easing phase moves toward m_maxRoundValue.
        /// </summary>
        private float m_tmpAngle;

        /// <summary>
        /// Acceleration fraction from 0 to 1 during the first spin phase.
        /// </summary>
        private float m_factor;


        #endregion



        #region 创建函数

        /// <summary>
        /// Returns whether the activity is open; the window is shown only in that case.
        /// </summary>
        public static bool Create()
        {
            // 判断活动是否开启
            var result = CSingleton<ClientActivity>.Singleton.IsActivityLevelOpen(68u);
            if (result)
            {
                UIManager.ShowUISync(UIFlag.ui_lucky_roulette, UIFlag.ui_lucky_roulette, UIFlag.none, false, null, UIFlag.none);
            }
            return result;
        }

        #endregion


        #region 父类接口

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_lucky_roulette;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(m_BtnClose).onClick = OnClickClose;
            UIEventListener.Get(m_BtnRecord).onClick = OnClickRecord;
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();
            // These listeners must match the ones RemoveMessage detaches, by name and by handler.
            Messenger<byte, List<RewardItemElem>>.AddListener("Str_GetRouletteCountRewardRes", GetCountRewardRes);
            Messenger<ushort, List<RewardItemElem>>.AddListener("Str_GetRouletteResultRewardRes", GetResultRewardRes);

            Messenger<EADType>.AddListener("Str_ActivityADRes", ADRewardRes);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger<byte, List<RewardItemElem>>.RemoveListener("Str_GetRouletteCountRewardRes", GetCountRewardRes);
            Messenger<ushort, List<RewardItemElem>>.RemoveListener("Str_GetRouletteResultRewardRes", GetResultRewardRes);

            Messenger<EADType>.RemoveListener("Str_ActivityADRes", ADRewardRes);

        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            // 初始化图片
            m_TexBg.SetMainTexture("Activity/Bg/", "bg_lucky_roulette", true, false, false);
            m_TexTitle.SetMainTexture("Activity/TextureBg/", "lucky_roulette_title", true, true, false);
            m_TexRoundIn.SetMainTexture("Activity/Bg/", "round_roulette_in", true, false, false);
            m_TexRoundOut.SetMainTexture("Activity/Bg/", "round_roulette_out", true, false, false);

            // Effects load asynchronously; the handles are set only when the callbacks run.
            GameHelper.LoadEffect(EffectAssetHelp.Subfolder_UI, "uifx_zhuanpan_001", m_TexRoundOut.transform, true, UnityEngine.Vector3.zero, (effectAssetItem, loadobj) =>
            {
                // 转盘底图闪光
                m_RoundAssetItem = effectAssetItem;
                m_RoundObject = loadobj;
            });

            GameHelper.LoadEffect(EffectAssetHelp.Subfolder_UI, "uifx_zhuanpan_002", m_BtnReward.transform, true, UnityEngine.Vector3.zero, (effectAssetItem, loadobj) =>
            {
                m_BtnAssestItem = effectAssetItem;
                m_BtnObject = loadobj;
            });

            // Only the first luckyroulette config row is used.
            Item_t_luckyroulette activitycfg = Config_t_luckyroulette.Singleton.Array[0];
            List<ClientItemData> items = null;
            // Boy roles use the male drop and display lists; every other sex uses the female ones.
            if (CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex == Sex_Type.Boy)
            {
                GameHelper.ParseRewardItems(Config_t_drop.Singleton.GetConfig(uint.Parse(activitycfg.f_RewardMale)).f_ItemId, ref m_ConfigItems);

                items = GameHelper.ParseItemList(Config_t_luckyroulette.Singleton.Array[0].f_ShowRewardM, false);
            }
            else
            {
                GameHelper.ParseRewardItems(Config_t_drop.Singleton.GetConfig(uint.Parse(activitycfg.f_RewardFemale)).f_ItemId, ref m_ConfigItems);
                items = GameHelper.ParseItemList(Config_t_luckyroulette.Singleton.Array[0].f_ShowRewardW, false);
            }


            // 设置转盘
            for (int i = 0, length = m_Items.Length; i < length; i++)
            {
                // Slots are filled by index, so m_ConfigItems needs at least as many entries as
                // m_Items. Slot i shows reward i, which GetResultRewardRes relies on when it maps
                // a result back to a slot.
                m_Items[i].SetInfo(m_ConfigItems[i]);
            }


            // 获取配置
            var cfg = Config_t_activity.Singleton.GetConfig(68u);
            m_LblTime.text = cfg.f_StartTime;
            m_LblDetail.text = cfg.f_Detail;

            m_TextureRole.ShowSelfCharacter(items);
            m_RoundHide.gameObject.SetActive(false);
            // The callback stores the count and the claimed groups; RefreshSliderReward reads
            // m_ListGetReward, which is first set here.
            CSingleton<ClientActivity>.Singleton.SendMsgGetLuckyRouletteInfo((count, listReward) =>
            {
                // 设置转盘次数
                m_CurNum = count;
                m_ListGetReward = listReward;

                // 设置滑轮
                RefreshSliderReward();
            });
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();

            // Handles are nulled after Destroy so the next BeginRound loads the spin effect again.
            if (null != m_RoundAssetItem)
            {
                m_RoundAssetItem.Destroy();
                m_RoundAssetItem = null;
            }

            if (null != m_BtnAssestItem)
            {
                m_BtnAssestItem.Destroy();
                m_BtnAssestItem = null;
            }

            if (null != m_ClickAssetItem)
            {
                m_ClickAssetItem.Destroy();
                m_ClickAssetItem = null;
            }

            DestroyImmediate(m_RoundObject);
            DestroyImmediate(m_BtnObject);
            DestroyImmediate(m_ClickObject);
        }
        #endregion

        #region 按钮事件

        private void OnClickClose(GameObject go)
        {
            Close();
        }

        private void OnClickRecord(GameObject go)
        {
            UI_RecordWnd.Create(RouletteType.Ad);
        }

        #endregion


        /// <summary>
        /// 客户端看广告
        /// </summary>
        /// <param name="adType"></param>
        private void ADRewardRes(EADType adType)
        {
            // This cover is hidden again when the window is shown and when a spin ends.
            m_RoundHide.gameObject.SetActive(true);
        }

        #region 转盘

        /// <summary>
        /// 刷新奖励进度条
        /// </summary>
        private void RefreshSliderReward()
        {
            // 设置当前累计次数
            m_LblSliderValue.text = string.Format(Localization.Get("{0}次"), m_CurNum);

            // 设置进度条
            int maxRecordIndex = Config_t_luckyroulette_reward.Singleton.Array.Length;


            // 左右进度条
            var singleValue = 1f / maxRecordIndex;// 单段评分比例
            // corr ends as the index of the last tier whose threshold the count has reached, or 0
            // if none has been reached.
            int corr = 0;
            // 找出当前记录索引
            for (int i = 0; i < maxRecordIndex; i++)
            {
                if (Config_t_luckyroulette_reward.Singleton.Array[i].f_CumulativeNum <= m_CurNum)
                {
                    // 当前次数大于记录次数
                    corr = i;
                }
            }

            // Example with thresholds 5, 10 and 20 and a count of 7: singleValue is 1/3, corr 0,
            // leftValue 2, configValue 5 and segmentValue 0.4, so the slider is 1/3 × 1 + 1/3 ×
            // 0.4 ≈ 0.47.
            if (corr < maxRecordIndex - 1)
            {
                var currTimes = Config_t_luckyroulette_reward.Singleton.Array[corr].f_CumulativeNum;
                var leftValue = m_CurNum - currTimes;
                var configValue = (int)(Config_t_luckyroulette_reward.Singleton.Array[corr + 1].f_CumulativeNum - currTimes);
                var segmentValue = (int)leftValue / (float)configValue;
                m_Slider.value = singleValue * (corr + 1) + singleValue * segmentValue;

            }
            else
            {
                // At or past the last tier, the bar is full.
                m_Slider.value = 1;
            }


            // 设置奖励按钮
            for (int i = 0, length = m_Rewards.Length; i < length; i++)
            {
                // Reward cells map by index to the tier array, so m_Rewards must not outnumber the
                // tiers; a cell counts as claimed when its f_QuestGroup is in m_ListGetReward.
                var cfg = Config_t_luckyroulette_reward.Singleton.Array[i];
                m_Rewards[i].SetInfo(cfg, m_CurNum, m_ListGetReward.Contains((byte)cfg.f_QuestGroup));
            }
        }

        /// <summary>
        /// 领取奖励数量成功回调
        /// </summary>
        /// <param name="groupId">礼盒ID</param>
        /// <param name="listReward">奖励信息</param>
        private void GetCountRewardRes(byte groupId, List<RewardItemElem> listReward)
        {
            // The claimed list is updated locally before redrawing, without asking the server
            // again.
            m_ListGetReward.Add(groupId);
            RefreshSliderReward();

            UI_ItemRewardWnd.Create(listReward, UIFlag.none);
        }

        /// <summary>
        /// 领取转动成功回调
        /// </summary>
        /// <param name="count"></param>
        /// <param name="listReward"></param>
        private void GetResultRewardRes(ushort count, List<RewardItemElem> listReward)
        {
            m_CurNum = count;
            m_RoundReward = listReward;

            // 埋点
            Item_t_item itemConfig = Config_t_item.Singleton.GetConfig(listReward[0].m_nItemID);
            // Only the first reward is logged, as name*count.
            var itemLogData = string.Format("{0}*{1}", itemConfig.f_Name, listReward[0].m_nCount);
            CSingleton<ClientActivity>.Singleton.PostLogData(RouletteType.Ad, itemLogData);

            // 计算转盘索引
            for (int i = 0, length = m_ConfigItems.Count; i < length; i++)
            {
                // m_RoundIndex is 1-based. If several slots hold the item, the last match wins;
                // with no match, the previous index is kept.
                if (m_ConfigItems[i].m_nItemID == listReward[0].m_nItemID)
                {
                    m_RoundIndex = i + 1;
                }
            }

            BeginRound();
        }

        private void Update()
        {
            if (m_RotRound)
            {
                m_fTime += Time.deltaTime;

                // Phase one lasts m_minTime seconds: the wheel turns clockwise at factor ×
                // m_maxSpeed degrees per second, with factor rising linearly over m_acceleateTime.
                // Both are 1 s by default, so full speed is reached just as this phase ends.
                if (m_fTime < m_minTime)
                {
                    m_factor = m_fTime / m_acceleateTime;
                    if (m_factor > 1.0f)
                    {
                        m_factor = 1.0f;
                    }

                    m_TexRoundIn.transform.Rotate(UnityEngine.Vector3.back,
                        m_factor * m_maxSpeed * Time.deltaTime);
                    // Tracking the current angle lets the easing phase start from wherever the
                    // fast spin left the wheel.
                    m_tmpAngle = GetCurClockwiseAngle();
                    return;
                }

                int speed = 2;
                // Each frame closes deltaTime × 2 of the remaining gap, about 3% at 60 frames per
                // second, so the wheel slows smoothly.
                m_tmpAngle = Mathf.Lerp(m_tmpAngle, m_maxRoundValue, Time.deltaTime * speed);
                m_TexRoundIn.transform.rotation = Quaternion.Euler(0, 0, m_tmpAngle);

                // 转动结束
                if (1f >= (Mathf.Abs(m_tmpAngle - m_maxRoundValue)))
                {
                    // The spin ends within 1 degree of the target, because the lerp only
                    // approaches the target and never lands on it exactly.
                    m_RotRound = false;
                    // 显示
                    m_RoundHide.gameObject.SetActive(false);
                    m_ClickObject.gameObject.SetActive(false);
                    m_RoundObject.gameObject.SetActive(true);
                    // 弹出奖励界面
                    UI_ItemRewardWnd.Create(m_RoundReward, UIFlag.none);
                    // 刷新滑轮
                    RefreshSliderReward();

                }

            }
        }

        private float GetCurClockwiseAngle()
        {
            // Maps eulerAngles.z in 0..360 to a value in -360..0, matching the sign of the
            // negative target; z 90 gives -270 and z 0 gives 0.
            return -1f * ((360f - m_TexRoundIn.transform.eulerAngles.z) % 360f);
        }

        /// <summary>
        /// 开始转动
        /// </summary>
        private void BeginRound()
        {

            // The wheel starts at 18 degrees, half of the 36-degree step used in the target below.
            m_TexRoundIn.transform.eulerAngles = new Vector3(0, 0, 18);

            // 计算最终值
            m_maxRoundValue = 36 * m_RoundIndex - 360 - 18;
            m_maxRoundValue = Mathf.Abs(m_maxRoundValue);
            m_maxRoundValue = m_maxRoundValue % 360;
            // Example: index 3 gives 108 − 378 = −270, absolute 270, mod 360 still 270, so the
            // target is −630; index 1 gives −702. The target always lies between −360 and −720, at
            // least one full clockwise turn.
            m_maxRoundValue = -m_maxRoundValue - 360;

            // Restarting the clock puts Update back into the acceleration phase.
            m_fTime = 0f;

            // 关闭底图闪烁
            m_RoundObject.gameObject.SetActive(false);


            // The spin effect is loaded on the first spin and reused afterwards. On first load,
            // m_RotRound is set only in the callback, so the wheel does not turn until the effect
            // exists.
            if (null == m_ClickAssetItem)
            {
                // 初始化转圈特效
                GameHelper.LoadEffect(EffectAssetHelp.Subfolder_UI, "uifx_zhuanpan_003", m_TexRoundOut.transform, true, UnityEngine.Vector3.zero, (effectAsset, effectObj) =>
                {
                    m_ClickAssetItem = effectAsset;
                    m_ClickObject = effectObj;

                    m_RotRound = true;
                });
            }
            else
            {
                m_RotRound = true;
                m_ClickObject.gameObject.SetActive(true);
            }

        }
        #endregion
    }
}
