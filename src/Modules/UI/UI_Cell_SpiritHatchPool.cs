/*
 * Drives the spirit hatch panel: it builds a button for each open hatch pool, tracks the selected
 * pool, and sends single or ten-hatch requests for it. LoadAll filters the pool configs by their
 * open flag and by server time, creates the buttons and selects the first. Selecting a pool sets
 * the background, the time-limit label, the rewards button and the hatch count. Hatch clicks check
 * the hatch coin count first and open the coin purchase window for any shortfall. On Awake the
 * panel also requests ad info to place the single-hatch button, and listens for an ad result
 * message that triggers a single hatch; OnDestroy removes that listener.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;
using ClientData;

namespace Modules.UI
{
    public class UI_Cell_SpiritHatchPool : MonoBehaviour
    {
        [SerializeField]
        private GameObject btn_HatchOne = null;
        [SerializeField]
        private GameObject btn_HatchTen = null;
        [SerializeField]
        private GameObject btn_HatchDetails = null;
        [SerializeField]
        private GameObject btn_HatchRewards = null;

        [SerializeField]
        private UITextureEx m_HatchPoolMainBg;

        private List<UI_Cell_SpiritHatchPoolBtn> m_CommonBtnList;
        [SerializeField]
        private UI_Cell_SpiritHatchPoolBtn m_cell;

        [SerializeField]
        private UIGrid m_Grid;

        [SerializeField]
        private GameObject m_TimeLimited;
        [SerializeField]
        private UILabel m_totalTimesLabel;

        //逻辑数据 当前选中的 
        public Item_t_spirit_hatch_constant pool;


        public UI_Cell_SpiritHatchPoolBtn selectedBtn;

        private DateTime currentTime; //服务器当前时间 
        private float timer;//刷新计时器

        void Awake()
        {
            UIEventListener.Get(btn_HatchOne).onClick = OnClickHatchOne;
            UIEventListener.Get(btn_HatchTen).onClick = OnClickHatchTen;
            UIEventListener.Get(btn_HatchDetails).onClick = OnClickBtnHatchDetails;
            UIEventListener.Get(btn_HatchRewards).onClick = OnClickBtnHatchRewards;

            // Paired with the RemoveListener in OnDestroy, so the messenger does not keep calling
            // a destroyed panel.
            Common.Messenger.Messenger<EADType>.AddListener("Str_ActivityADRes", this.ActivityADRes);
            CheckAd();
        }


        void OnDestroy()
        {
            selectedBtn = null;
            Common.Messenger.Messenger<EADType>.RemoveListener("Str_ActivityADRes", this.ActivityADRes);
        }

        public void CommonElfSelected(UI_Cell_SpiritHatchPoolBtn info)
        {
            //如果与当前相同则不做任何操作
            if (pool == info.m_currentSpiritHatchConstant)
            {
                return;
            }
            //没相同 改变选中状态 然后改变当前数据 刷新界面
            if (selectedBtn != null)
            {
                selectedBtn.RefreshSelect(false);
            }

            info.RefreshSelect(true);

            // pool is compared by reference, so the check above matches only the exact config
            // object already held.
            pool = info.m_currentSpiritHatchConstant;

            m_HatchPoolMainBg.SetMainTexture("Activity/TextureBg/", pool.f_BackgroundPic, true, true, false);

            selectedBtn = info;


            // The rewards button shows only for pools whose f_OpenActivity is 1; Update then keeps
            // its first child in step with the reward state.
            btn_HatchRewards.SetActive(pool.f_OpenActivity == 1);//判断活动开关

            //判断是否为限时池
            if (string.IsNullOrEmpty(pool.f_HatchStartTime))//如果为空
            {
                m_TimeLimited.SetActive(false);
            }
            else
            {
                m_TimeLimited.SetActive(true);
                // Keeps only the date part before the first space and swaps hyphens for dots, so
                // "YYYY-MM-DD hh:mm:ss" becomes "YYYY.MM.DD".
                string startTime = pool.f_HatchStartTime.Split(' ')[0].Replace('-', '.');
                string endTime = pool.f_HatchEndTime.Split(' ')[0].Replace('-', '.');
                // The date range is written to the label on the third child of the time-limited
                // object.
                m_TimeLimited.transform.GetChild(2).GetComponent<UILabel>().text = string.Format("{0}～{1}", startTime, endTime);
            }

            RefreshTimesLabel();
        }

        //当前池已孵化次数
        public void RefreshTimesLabel()
        {
            uint times = 0;
            // TryGetValue leaves times at 0 when the pool has no entry, so a pool never hatched
            // shows 0. pool must be set before this is called.
            CSingleton<ClientSpirit>.Singleton.MapHatchTimes.TryGetValue(pool.f_HatchPoolID, out times);
            m_totalTimesLabel.text = string.Format(Localization.Get("[0F5DE0FF]当前已孵化次数：[-][F73575FF]{0}[-][0F5DE0FF]次[-]"), times);
        }

        //按钮事件
        void OnClickHatchOne(GameObject go)
        {
            CallHatchEgg(ESpriteHatchType.ESpriteHatchType_Once);
        }

        void OnClickHatchTen(GameObject go)
        {
            CallHatchEgg(ESpriteHatchType.ESpriteHatchType_Ten);
        }

        //孵化池详情按钮
        void OnClickBtnHatchDetails(GameObject go)
        {
            if (pool != null)
            {
                UIManager.ShowUISync(UIFlag.ui_spirit, UIFlag.ui_spirit_hatch_detailwnd, UIFlag.none, false, pool.f_HatchPoolID, UIFlag.none);
            }
        }

        void OnClickBtnHatchRewards(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_spirit, UIFlag.ui_spirit_hatch_rewardwnd, UIFlag.none, false, null, UIFlag.none);
        }

        //将服务器的时间转换成日期类型然后进行比较
        DateTime ConvertStringToDateTime(string str)
        {
            // An empty string maps to a fixed date instead of reaching Convert.ToDateTime, which
            // throws on empty input; a non-empty string that cannot be parsed still throws.
            if (str == "")
            {
                return Convert.ToDateTime("1921-09-06 00:00:00");
            }
            else
            {
                return Convert.ToDateTime(str);
            }
        }

        public void LoadAll()//加载左侧按钮列表
        {
            //首先做数据的筛选 然后进行加载
            currentTime = CSingleton<ClientPlayer>.Singleton.CurDtServerTime;

            btn_HatchRewards.SetActive(false);

            // A pool qualifies when f_IsOpen is 1 and it either has no start time or the server
            // time falls between its start and end times, both ends inclusive.
            List<Item_t_spirit_hatch_constant> pools = Config_t_spirit_hatch_constant.Singleton.Array.Where(s =>
            {
                //当前时间要大于 开始时间并小于结束时间 条件满足
                return s.f_IsOpen == 1 && (string.IsNullOrEmpty(s.f_HatchStartTime) || (ConvertStringToDateTime(s.f_HatchStartTime) <= currentTime && ConvertStringToDateTime(s.f_HatchEndTime) >= currentTime));
            }).ToList();

            UI_Cell_SpiritHatchPoolBtn firstBtn = null;
            //生成孵化池按钮
            for (int i = 0; i < pools.Count; i++)
            {
                // Each button is a copy of the m_cell template, added under the grid and then
                // activated, so the template itself can stay inactive.
                GameObject child = NGUITools.AddChild(m_Grid.gameObject, m_cell.gameObject);
                child.SetActive(true);
                UI_Cell_SpiritHatchPoolBtn view = child.GetComponent<UI_Cell_SpiritHatchPoolBtn>();
                view.InitSpirteData(pools[i], this);
                if (i == 0)
                {
                    firstBtn = view;
                }
            }
            // When no pool qualifies, nothing is selected and pool keeps whatever value it had
            // before.
            if (firstBtn != null)
            {
                CommonElfSelected(firstBtn);
            }
        }

        uint mySpriteHatchCoin
        {
            get
            {
                // Counts every held item of the consume item mapped to the hatch coin type.
                return CSingleton<ClientItem>.Singleton.GetItemAllCount(Config_t_consume.Singleton.GetConsumeItemID(Config_t_consume.eConsumeItemType.SpriteHatchCoin));
            }
        }
        private void CallHatchEgg(ESpriteHatchType type)
        {
            uint needCount = 0;
            if (type == ESpriteHatchType.ESpriteHatchType_Once)
            {
                needCount = 1;
            }
            else
            {
                needCount = 10;
            }

            if (mySpriteHatchCoin < needCount)//跳转购买钥匙界面  // 需求变更 需要弹出购买钥匙的界面
            {
                uint itemID = Config_t_consume.Singleton.GetConsumeItemID(Config_t_consume.eConsumeItemType.SpriteHatchCoin);
                var configData = Config_t_item.Singleton.GetConfig(itemID);
                if (configData == null)
                {
                    UIMessageMgr.ShowMessageTips(Localization.Get("未知错误，请重试"));
                    return;
                }

                // Asks the purchase window for exactly the shortfall: with 10 needed and 3 held,
                // it requests 7. The subtraction cannot wrap, because this branch runs only when
                // fewer coins are held than needed.
                UI_BuyCoinWnd.initCount = needCount - mySpriteHatchCoin;
                UI_BuyCoinWnd.CreateUI(Config_t_consume.eConsumeItemType.SpriteHatchCoin);
            }
            else if (pool != null)
            {
                // Sent only while a pool is open; pool stays null otherwise.
                CSingleton<ClientSpirit>.Singleton.SendMsgHatch(type, pool.f_HatchPoolID);
            }
        }

        void Update()
        {
            timer += Time.deltaTime;
            // Checked every half second rather than every frame, and the reward hint is refreshed
            // only while the rewards button is visible.
            if (timer >= 0.5)
            {
                if (btn_HatchRewards.activeSelf)
                {
                    btn_HatchRewards.transform.GetChild(0).gameObject.SetActive(CSingleton<ClientActivity>.Singleton.CheckIsHatchRewardCanReceive());
                }
                timer = 0;
            }

        }

        private void CheckAd()
        {
            uint ncount = 0;
            if (CSingleton<ClientActivity>.Singleton.ContainsAd(EADType.EADType_HatchSprite))
            {
                // Passes the stored config time when an ad entry exists, and 0 otherwise.
                ncount = CSingleton<ClientActivity>.Singleton.GetAdInfo(EADType.EADType_HatchSprite).m_nConfigTime;
            }
            CSingleton<ClientActivity>.Singleton.SendGetActivityADTypeRes(12, ncount,(msg)=>
            {
                CSingleton<ClientActivity>.Singleton.AddAdInfo(msg);
                var ncheck = CSingleton<ClientActivity>.Singleton.GetAdInfo(EADType.EADType_HatchSprite).m_AdConfig;
                // btn_HatchOne is centred when the ad config exists and the role's level meets its
                // level requirement; otherwise it is shifted left.
                bool flag = (ncheck != null && CSingleton<ClientPlayer>.Singleton.RoleInfo.Level >= ncheck.m_nLevel);
                this.btn_HatchOne.transform.localPosition = flag ? new Vector3(0f, -277.4f, 0f) : new Vector3(-155.3f, -277.4f, 0f);
            });
        }

        /// <summary>
        /// Any ad result received on this message performs a single hatch, with the same coin check
        /// as the button.
        /// </summary>
        private void ActivityADRes(EADType type)
        {
            OnClickHatchOne(null);
        }
    }
}
