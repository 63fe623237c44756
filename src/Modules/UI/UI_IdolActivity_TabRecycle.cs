/*
 * Runs the recycle tab, where players pick amounts per recyclable item and the tab totals their
 * reward value against a cap from the constant table. Awake wires the buttons, reads the cap,
 * loads the reward icon and creates one row per recycle config. Every row change calls
 * UpdateSliderValue, which adds the row values to the already-recycled count, colours the label,
 * sets the slider and enables or disables both buttons. One-key fill spreads the remaining room
 * over the rows in order. Recycle validates the selection, asks for confirmation and sends it, and
 * the success message shows rewards and resets the rows.
 */
using Common;
using Common.Messenger;
using System;
using System.Collections.Generic;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;
using ClientActivity = ClientData.ClientActivity;
using ClientItem = ClientData.ClientItem;

namespace Modules.UI
{
    public class UI_IdolActivity_TabRecycle : MonoBehaviour
    {
        [SerializeField] UInt32 ActivityID;
        [SerializeField] UILabel ActivityTime;
        [SerializeField] UILabel RecycleTypeName;
        [SerializeField] UITexture RecycleTexture;
        [SerializeField] UISlider RecycleSlider;
        [SerializeField] UILabel RecycleSliderLabel;
        [SerializeField] UIScrollView ScrollView;
        [SerializeField] UILabel NoneRecycleTip;
        [SerializeField] UIGrid Grid;
        [SerializeField] UI_IdolActivity_RecycleItem RecycleItemPrefab;
        [SerializeField] UISprite BtnOneKey;
        [SerializeField] UISprite BtnRecycle;
        MainImageAssetItem IconAsset;
        List<UI_IdolActivity_RecycleItem> itemList = new List<UI_IdolActivity_RecycleItem>();
        /// <summary>
        /// Parsed from the first recycle config's reward string and used only to load the icon.
        /// </summary>
        uint rewardItemID;
        /// <summary>
        /// Reward cap; it stays zero when the constant table is empty, in which case the slider
        /// value is never set.
        /// </summary>
        uint maxRecycleValue;
        /// <summary>
        /// Sum of the Value of every row, rebuilt on each UpdateSliderValue.
        /// </summary>
        uint wantRecycleValue;

        Item_t_activity activity;
        void Awake()
        {
            UIEventListener.Get(BtnOneKey.gameObject).onClick = OnOneKeyPutClick;
            UIEventListener.Get(BtnRecycle.gameObject).onClick = OnRecycleClick;
            activity = Config_t_activity.Singleton.GetConfig(ActivityID);
            if (activity != null)
            {
                ActivityTime.text = activity.f_StartTime;
                RecycleTypeName.text = activity.f_Detail;
            }

            if (Config_t_activity_idolroad_constant.Singleton.Array.Length > 0)
            {
                var config = Config_t_activity_idolroad_constant.Singleton.Array[0];
                maxRecycleValue = GameHelper.ParseRewardItem(config.f_Recovery_Reward_Limit).m_nCount;
                // itemList is still empty here, so the first label shows only the already-recycled
                // count.
                UpdateSliderValue();
            }

            var configs = Config_t_activity_idolroad_recycle.Singleton.Array;
            var hasConfig = configs.Length > 0;
            
            NoneRecycleTip.gameObject.SetActive(!hasConfig);
            ScrollView.gameObject.SetActive(hasConfig);
            if (hasConfig)
            {
                // The reward string is split on commas and its first part is the item ID; for
                // example, "1001,5" gives 1001. uint.Parse throws if that part is not a number.
                var rewardParts = configs[0].f_Recovery_Reward.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                rewardItemID = uint.Parse(rewardParts[0]);
                var rewardConfig = Config_t_item.Singleton.GetConfig(rewardItemID);
                if (rewardConfig != null && IconAsset == null)
                {
                    IconAsset = new MainImageAssetItem("ItemIcon/", rewardConfig.f_IconName, false, false);
                    IconAsset.Load(() =>
                    {
                        RecycleTexture.mainTexture = IconAsset.TexObject;
                    });
                }

                foreach (var item in configs)
                {
                    var go = NGUITools.AddChild(Grid.gameObject, RecycleItemPrefab.gameObject);
                    UI_IdolActivity_RecycleItem ScriptItem = go.GetComponent<UI_IdolActivity_RecycleItem>();
                    // InitItem triggers UpdateSliderValue through RefreshRecycleLabel before this
                    // row is added to itemList; its count is zero at that point, so the total is
                    // unaffected.
                    ScriptItem.InitItem(item, this);
                    itemList.Add(ScriptItem);
                    go.SetActive(true);
                }
                Grid.Reposition();
            }
        }

        void OnEnable()
        {
            Messenger<List<RewardItemElem>>.AddListener("Str_RecycleIdolItemsSuccess", RefreshUI);
        }

        void OnDisable()
        {
            Messenger<List<RewardItemElem>>.RemoveListener("Str_RecycleIdolItemsSuccess", RefreshUI);
        }

        void OnDestroy()
        {
            if(IconAsset != null)
            {
                IconAsset.Destroy();
                RecycleTexture.mainTexture = null;
            }
        }

        public void UpdateSliderValue()
        {
            wantRecycleValue = 0;
            if (itemList.Count > 0)
            {
                foreach (var item in itemList)
                {
                    wantRecycleValue += item.Value;
                }
            }
            // For example, with 80 already recycled, 30 selected and a cap of 100, the total is
            // 110 and the label shows red "110/100".
            var curValue = CSingleton<ClientActivity>.Singleton.HasRecycleRewardCount + wantRecycleValue;
            var strColor = curValue > maxRecycleValue ? "ff0000" : "000000";
            RecycleSliderLabel.text = string.Format("[{0}]{1}/{2}[-]", strColor, curValue, maxRecycleValue);
            if(maxRecycleValue != 0)
            {
                // The guard avoids dividing by zero, and the cast makes this a fractional
                // division.
                RecycleSlider.value = curValue / (float)maxRecycleValue;
            }

            // Both buttons are enabled only when configs exist and the recycled count is below the
            // cap; a selection that overshoots the cap is caught in OnRecycleClick instead.
            if (Config_t_activity_idolroad_recycle.Singleton.Array.Length > 0 && CSingleton<ClientActivity>.Singleton.HasRecycleRewardCount < maxRecycleValue)
            {
                BtnOneKey.spriteName = "btn_yellow";
                BtnRecycle.spriteName = "btn_blue";
                BtnOneKey.GetComponent<BoxCollider>().enabled = true;
                BtnRecycle.GetComponent<BoxCollider>().enabled = true;
            }
            else
            {
                BtnOneKey.spriteName = "btn_grey";
                BtnRecycle.spriteName = "btn_grey";
                BtnOneKey.GetComponent<BoxCollider>().enabled = false;
                BtnRecycle.GetComponent<BoxCollider>().enabled = false;
            }
        }

        void RefreshUI(List<RewardItemElem> reward)
        {
            UI_ItemRewardWnd.Create(reward);
            for (int i = 0, imax = itemList.Count; i < imax; i++)
            {
                // Zero always passes the setter's range check. The extra refresh updates the held
                // amount, which has changed after the recycle, and each refresh recomputes the
                // total.
                itemList[i].RecycleCount = 0;
                itemList[i].RefreshRecycleLabel();
            }

            UpdateSliderValue();
        }

        #region Callback
        void OnOneKeyPutClick(GameObject go)
        {
            // The room left under the cap is distributed; the returned array is indexed in the
            // same order as itemList.
            var list = GetMaxValue(maxRecycleValue - CSingleton<ClientActivity>.Singleton.HasRecycleRewardCount);
            for(int i = 0, imax = itemList.Count; i < imax; i++)
            {
                // The setter accepts these values because GetMaxValue never returns more than a
                // row's RecycleLimited.
                itemList[i].RecycleCount = list[i];
            }
            
        }

        void OnRecycleClick(GameObject go)
        {
            // The over-cap check runs before the empty check, so an over-cap selection gets the
            // limit message.
            if(CSingleton<ClientActivity>.Singleton.HasRecycleRewardCount + wantRecycleValue > maxRecycleValue)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("回收超限"));
                return;
            }
            if(wantRecycleValue == 0)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("请先添加要回收的物品"));
                return;
            }

            // The list is built inside the confirm callback, so it uses the counts at confirmation
            // time and skips rows at zero.
            UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("你确定要回收吗？"), () => {
                List<RewardItemElem> recycleItemes = new List<RewardItemElem>();
                for (int i = 0, imax = itemList.Count; i < imax; i++)
                {
                    if (itemList[i].RecycleCount != 0)
                    {
                        var data = new RewardItemElem
                        {
                            m_nItemID = itemList[i].Config.f_ItemID,
                            m_nCount = itemList[i].RecycleCount,
                            m_nMatune = -1
                        };
                        recycleItemes.Add(data);
                    }
                }

                // Rows are reset only when the success message arrives and RefreshUI runs.
                CSingleton<ClientActivity>.Singleton.SendMsgRecycleItems(recycleItemes);
            });
            
        }
        #endregion

        #region 辅助方法
        /// <summary>
        /// Greedy fill in row order: a row takes all its held units if their total value fits the
        /// remaining limit, otherwise as many whole units as fit, and the remainder passes on to
        /// later rows. For example, with a limit of 50, a row holding 4 at 10 each takes 4 (limit
        /// becomes 10); the next row, holding 3 at 6, takes 1 (limit 4); the next, holding 2 at 3,
        /// takes 1 (limit 1).
        /// </summary>
        uint[] GetMaxValue(uint limit)
        {
            var itemCount = itemList.Count;
            var valueList = new uint[itemCount];
            for (int i = 0; i < itemCount; i++)
            {
                var maxValue = itemList[i].RecycleLimited * itemList[i].SingleValue;
                if (maxValue <= limit)
                {
                    limit -= maxValue;
                    valueList[i] = itemList[i].RecycleLimited;
                }
                else
                {
                    // This branch runs only when maxValue exceeds limit, so SingleValue is nonzero
                    // here.
                    uint divisor = limit / itemList[i].SingleValue;
                    limit %= itemList[i].SingleValue;

                    valueList[i] = divisor;
                }
            }

            return valueList;
        }
        #endregion
    }
}
