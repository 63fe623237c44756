/*
 * Base bag cell that draws one ClientItemData. ShowUI fills in the icon, the name colour, the
 * rarity sprite, the count or ring-engraving label, the magnificence and expiry badges, both
 * effects, the resolve or star-up marker and any gift-use restriction. Subclasses must set
 * m_ItemData and the mode flags (isQuickResolve, isStarUp, isLeftOne) before calling ShowUI. They
 * plug in through OnAwake, OnRemove, OnClickItem, IsReslove and CanStarUp. The static LoadEffect
 * and LoadRateEffect helpers return the loaded asset and object through a callback, so the cell
 * can keep the handles, reuse them on a redraw and unload them in OnDestroy.
 */
using UnityEngine; using GameHelper = JallaRa.GameHelper;
using JallaRa.Network.Utility;
using ClientData;
using System;
using Common;
using Common.Messenger;

namespace Modules.UI
{
    /// <summary>
    /// 背包物品的基础UI
    /// </summary>
    public class UI_Cell_BagBase : UI_BaseWidget
    {
        /// <summary>
        /// Root shown when the cell holds an item, with emptyItem as its counterpart for an empty
        /// slot; the subclass toggles the two opposite each other.
        /// </summary>
        [SerializeField]
        protected GameObject haveItem;
        [SerializeField]
        protected GameObject emptyItem;

        [SerializeField]
        protected UITextureEx m_TxIcon;
        [SerializeField]
        protected UILabel m_LabelName;
        [SerializeField]
        protected UISprite m_SpriteBG;
        /// <summary>
        /// Parent of m_LabelCount; RefreshCount moves it between two positions, depending on
        /// whether it shows a stack count or a ring's engraving state.
        /// </summary>
        [SerializeField]
        protected GameObject CountObj;
        [SerializeField]
        protected UILabel m_LabelCount;

        /// <summary>
        /// Both try-on markers are switched together by UI_Cell_BagItem.CheckClothEquiped.
        /// </summary>
        [SerializeField]
        protected GameObject m_IsTryOn1;
        [SerializeField]
        protected GameObject m_IsTryOn;
        [SerializeField]
        protected GameObject m_IsSelectObj;

        /// <summary>
        /// Tip button; ShowUI swaps its sprite between an eye for equipment and a detail icon for
        /// anything else.
        /// </summary>
        [SerializeField]
        protected UISprite m_BtnTip;
        /// <summary>
        /// Rarity sprite; ShowUI resets its alpha to 1, and LoadRateEffect drops it to 0.01
        /// whenever a bottom effect applies.
        /// </summary>
        [SerializeField]
        protected UISprite Rate;

        /// <summary>
        /// Gift restriction badge and its text, both driven by CheckLimitGift; the badge stays
        /// hidden unless a handled limit type matched.
        /// </summary>
        [SerializeField]
        protected UISprite spLimit;
        [SerializeField]
        protected UILabel lblLimitValue;

        [SerializeField]
        protected GameObject  magnificence;
        [SerializeField]
        protected UILabel labelMagnificence;

        [SerializeField]
        protected GameObject equipTimeLimit;
        [SerializeField]
        protected UILabel labelEquipTimeLimit;

        /// <summary>
        /// Marker shown when the item is blocked in quick-resolve mode, or cannot be starred up in
        /// star-up mode.
        /// </summary>
        [SerializeField]
        protected GameObject equipResolve;

        protected ClientItemData m_ItemData;

        /// <summary>
        /// SingleID copied from m_ItemData in ShowUI, so checks such as the ring lookup have an id;
        /// the subclass sets it to 0 for empty slots.
        /// </summary>
        protected long itemSingleID;

        /// <summary>
        /// Mode flags set by the subclass before ShowUI; they pick which check drives equipResolve
        /// and whether a click is blocked.
        /// </summary>
        protected bool isQuickResolve;
        protected bool isLeftOne;
        protected bool isStarUp;
        protected bool isSelected;

        protected bool overdue;
        /// <summary>
        /// Handles for the light effect and the rarity bottom effect, kept so a redraw can reuse an
        /// effect of the same name and OnDestroy can unload them.
        /// </summary>
        protected EffectAssetItem effectItem;
        protected GameObject effectObj;
        protected EffectAssetItem rateEffectItem;
        protected GameObject rateEffectObj;

        /// <summary>
        /// Countdown component added to lblLimitValue's object on first need by CheckLimitGift, and
        /// removed again by LimitCDFinished.
        /// </summary>
        private UI_LabelCountDown limitCD;

        public Texture2D Icon
        {
            get { return m_TxIcon.Tex2D; }
        }

        public ClientItemData ItemData
        {
            get { return m_ItemData; }
        }

        void Awake()
        {
            // Binds the tip button and clicks on the whole cell, then runs the subclass hook.
            UIEventListener.Get(m_BtnTip.gameObject).onClick = OnClickBtnTip;
            UIEventListener.Get(gameObject).onClick = OnClickItem;

            OnAwake();
        }

        protected virtual void OnAwake()
        {

        }

        void OnDestroy()
        {
            // The subclass unhooks first, then both effect handles are released.
            OnRemove();

            UnloadEffect(effectItem, effectObj);
            UnloadEffect(rateEffectItem, rateEffectObj);
        }

        protected virtual void OnRemove()
        {
        }

        protected virtual void OnClickBtnTip(GameObject go)
        {
            Messenger<ClientItemData>.Broadcast("BagWndOnClickTip", m_ItemData);
        }

        protected void OnClickItem(GameObject go)
        {
            // The just-got mark is cleared before the block check, so it goes even when the click
            // is then refused.
            if (m_ItemData != null)
            {
                CSingleton<ClientItem>.Singleton.RemoveJustGetItem(m_ItemData.SingleID);
            }

            // IsReslove returning true means the item must not be resolved; in quick-resolve mode
            // this shows a tip and the subclass handler is not reached.
            if (isQuickResolve && IsReslove())
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("此物品不可分解"));
                return;
            }
            OnClickItem();
        }

        protected virtual void OnClickItem()
        {

        }

        public static void LoadEffect(string effectName, UIWidget parent, Action<EffectAssetItem, GameObject> act)
        {
            // When the load callback runs, the caller's act gets the asset and object first. An
            // EffectClip and a UIRenderQueueSorter are then added, with the sorter bound to the
            // parent widget at offset 0 and initialised.
            GameHelper.LoadEffect(EffectAssetHelp.Subfolder_UI, effectName, parent.transform, (assetItem, loadObj) =>
            {
                if (act != null)
                {
                    act.Invoke(assetItem, loadObj);
                }

                loadObj.AddComponent<EffectClip>();
                UIRenderQueueSorter sorter = loadObj.AddComponent<UIRenderQueueSorter>();
                sorter.Source = parent;
                sorter.Offset = 0;
                sorter.Initialize();
            });
        }

        public static void UnloadEffect(EffectAssetItem assetItem, GameObject obj)
        {
            // Forwards to GameHelper only when at least one handle is set, so callers may pass two
            // nulls.
            if (assetItem != null || obj != null)
            {
                GameHelper.UnLoadEffect(assetItem, obj);
            }
        }

        public static Color32 ColorEffect(ushort labelType)
        {
            // Label types 0 and 1 share one colour, 2 to 6 each have their own, and any other
            // value keeps white.
            Color32 Color_01 = Color.white;

            switch (labelType)
            {
                case 0:
                case 1:
                    Color_01 = new Color32(129, 132, 142, 255);
                    break;
                case 2:
                    Color_01 = new Color32(68, 142, 90, 255);
                    break;
                case 3:
                    Color_01 = new Color32(82, 92, 190, 255);
                    break;
                case 4:
                    Color_01 = new Color32(146, 89, 215, 255);
                    break;
                case 5:
                    Color_01 = new Color32(208, 157, 0, 255);
                    break;
                case 6:
                    Color_01 = new Color32(143, 139, 224, 255);
                    break;
                default:
                    break;
            }

            return Color_01;
        }

        protected void ShowUI()
        {
            // Requires m_ItemData and its ConfigData. Every visual is rewritten from the item, so
            // a recycled cell drops all state from its previous item.
            itemSingleID = m_ItemData.SingleID;

            bool isEquip = m_ItemData.IsEquip();

            if (isEquip)
            {
                m_BtnTip.spriteName = "btn_eye";
            }
            else
            {
                m_BtnTip.spriteName = "btn_detail";
            }

            // Label types above 1 get their own sprite, e.g. 3 gives s_rate_3; 0 and 1 both use
            // s_rate_0.
            if (m_ItemData.ConfigData.f_LabelType > 1)
            {
                Rate.spriteName = string.Format("s_rate_{0}", m_ItemData.ConfigData.f_LabelType);
            }
            else
            {
                Rate.spriteName = "s_rate_0";
            }

            // Magnificence is shown only for permanent equipment with a nonzero basic score index;
            // the label is left as it was when hidden.
            bool showMag = isEquip && m_ItemData.IsForever && m_ItemData.ConfigData.f_BasicScoreIndex != 0;

            if (magnificence != null)
            {
                magnificence.SetActive(showMag);
            }
            if (labelMagnificence != null && showMag)
            {
                labelMagnificence.text = m_ItemData.ClothStarMagnificence.ToString();
            }

           //限时装备
            bool showMature = isEquip && !m_ItemData.IsForever;

            if (equipTimeLimit != null)
            {
                equipTimeLimit.SetActive(showMature);
            }
            // Time-limited equipment shows the remaining time computed from MatureTimestamp; the
            // flag returned through ref t is discarded.
            if (showMature && labelEquipTimeLimit != null)
            {
                bool t = false;
                string content = BagWndData_Def.GetStringOfLeftTime(m_ItemData.MatureTimestamp, ref t);
                labelEquipTimeLimit.text = content;
            }
 
            // Alpha must be restored before LoadRateEffect dims Rate for label types above 3;
            // otherwise a cell reused for a lower type would keep the faded sprite.
            Rate.alpha = 1f;
            m_LabelName.text = m_ItemData.ConfigData.f_Name;
            m_LabelName.effectColor = ColorEffect(m_ItemData.ConfigData.f_LabelType);

            RefreshCount();

            //受LightEffect影响的Fx
            LoadEffect(m_ItemData.ConfigData.f_LightEffect, m_TxIcon, effectItem, effectObj,
                (assetItem, loadObj) =>
                {
                    // Called with nulls when an old effect is dropped, then with the new asset and
                    // object once it is loaded, so the handles always match what is attached.
                    effectItem = assetItem;
                    effectObj = loadObj;
                });

            //受labelType影响的底部Fx
            LoadRateEffect(m_ItemData.ConfigData.f_LabelType, Rate, rateEffectItem, rateEffectObj,
                (assetItem, loadObj) =>
                {
                    // Same handle bookkeeping as for the light effect, for the bottom effect.
                    rateEffectItem = assetItem;
                    rateEffectObj = loadObj;
                });

 
            // Reset first, so that outside quick-resolve and star-up modes the marker stays
            // hidden.
            equipResolve.SetActive(false);
            //设置装备分解标记
            if (isQuickResolve)
            {
                equipResolve.SetActive(IsReslove());
            }
            else if (isStarUp)
            {
                equipResolve.SetActive(!CanStarUp());
            }


            // Also resets LimitTips before drawing the gift badge.
            CheckLimitGift();
 
            //设置物品图片
            m_TxIcon.SetIconTexture(m_ItemData.ItemID);
        }

        /// <summary>
        /// True means the item must not be resolved; the base never blocks, and UI_Cell_BagItem
        /// overrides this.
        /// </summary>
        protected virtual bool IsReslove()
        {
            return false;
        }

        protected virtual bool CanStarUp()
        {
            // Star-up needs permanent equipment with a nonzero basic score index whose star rate
            // is still below the configured maximum.
            return m_ItemData.IsEquip() && m_ItemData.IsForever && m_ItemData.m_nStarRate < Config_t_equip_upgrade_success_rate.Singleton.MaxStarUpLevel && m_ItemData.ConfigData.f_BasicScoreIndex != 0;
        }
        #region Fx
        /// <summary>
        /// 受LightEffect影响的Fx
        /// </summary>
        /// <param name="lightEffect"></param>
        /// <param name="widget"></param>
        public static void LoadEffect(UInt32 lightEffect,UIWidget widget, EffectAssetItem assetItem, GameObject obj, Action<EffectAssetItem, GameObject> act)
        {
            // Any nonzero lightEffect selects the same effect name, and the value itself is not
            // otherwise used. If the handle already holds that effect, its object is only
            // reactivated. Otherwise the old effect is unloaded, the caller's handles are cleared
            // through act(null, null), and the new effect is loaded, with act receiving it from
            // the load callback. Zero unloads the effect and clears the handles.
            string effectName = "";

            if (lightEffect != 0)
            {
                effectName = "uifx_shop_object_effect";

                if (!string.IsNullOrEmpty(effectName))
                {
                    if (assetItem == null || assetItem.Name != effectName)
                    {
                        UnloadEffect(assetItem, obj);

                        if (act != null)
                        {
                            act.Invoke(null, null);
                        }
                        LoadEffect(effectName, widget, (a, loadObj) =>
                        {
                            if (act != null)
                            {
                                act.Invoke(a, loadObj);
                            }
                        });
                        return;
                    }
                }

                if (obj != null)
                {
                    obj.SetActive(true);
                }
            }
            else
            {
                // No light effect: release whatever was attached and clear the caller's handles.
                UnloadEffect(assetItem, obj);

                if (act != null)
                {
                    act.Invoke(null, null);
                }
            }
        }

        /// <summary>
        /// 受labelType影响的底部Fx
        /// </summary>
        /// <param name="labelType"></param>
        /// <param name="widget"></param>
        public static void LoadRateEffect(uint labelType, UISprite widget,EffectAssetItem assetItem, GameObject obj, Action<EffectAssetItem, GameObject> act)
        {
            // Label types above 5 map to the _r effect, 5 to _o, 4 to _p, and 3 or below to none;
            // e.g. 6 loads uifx_shop_bottomobject_r, while 3 unloads any bottom effect.
            string effectName = "";
            if (labelType > 5)
            {
                effectName = "uifx_shop_bottomobject_r";
            }
            else if (labelType > 4)
            {
                effectName = "uifx_shop_bottomobject_o";
            }
            else if (labelType > 3)
            {
                effectName = "uifx_shop_bottomobject_p";
            }

            if (!string.IsNullOrEmpty(effectName))
            {
                // The held effect is reused only when its name matches; otherwise it is unloaded,
                // the caller's handles are cleared and the new one is loaded.
                if (assetItem == null || assetItem.Name != effectName)
                {
                    UnloadEffect(assetItem, obj);
                    if (act != null)
                    {
                        act.Invoke(null, null);
                    }
                    LoadEffect(effectName, widget, (a, loadObj) =>
                    {
                        if (act != null)
                        {
                            act.Invoke(a, loadObj);
                        }
                    });
                }
                else if (obj != null)
                {
                    obj.SetActive(true);
                }

                // Dims the rarity sprite whether the effect was newly loaded or reused.
                widget.alpha = 0.01f;
            }
            else
            {
                // No bottom effect for this type: release the old one and clear the caller's
                // handles.
                UnloadEffect(assetItem, obj);
                if (act != null)
                {
                    act.Invoke(null, null);
                }
            }
        }

        public void EffectShow(bool value)
        {
            // Toggles only the light effect; the bottom effect is left as it is.
            if (effectObj != null)
            {
                effectObj.SetActive(value);
            }
        }


        #endregion
        void RefreshCount()
        {
            // A stack above 1 shows 'x' plus the count low in the cell, e.g. 5 gives x5.
            if (m_ItemData.Count > 1)
            {
                CountObj.SetActive(true);
                CountObj.transform.localPosition = new Vector3(-22, -36);
                m_LabelCount.text = "x" + m_ItemData.Count.ToString();
            }
            else if (m_ItemData.IsCloth3rdType_ByType(ItemCloth_3rdType.Ring))
            {
                CountObj.SetActive(true);
                CountObj.transform.localPosition = new Vector3(-22, 51);
                if (CSingleton<ClientCouple>.Singleton.HasUsedRing(itemSingleID))
                {
                    m_LabelCount.text = Localization.Get("已刻名");
                    m_LabelCount.color = Color.red;
                }
                else
                {
                    m_LabelCount.text = Localization.Get("未刻名");
                    m_LabelCount.color = Color.white;
                }
            }
            else
            {
                CountObj.SetActive(false);
            }
        }

        public void CheckSelect(bool _select)
        {
            // Stores the selection flag and toggles its marker.
            isSelected = _select;
            m_IsSelectObj.SetActive(_select);
        }

        public byte LimitTips
        {
            // 0 when the gift has no restriction or is already usable; otherwise the limit type (2
            // to 6) that still blocks it.
            get { return limitTips; }
        }

        private byte limitTips = 0;
        void CheckLimitGift()
        {
            // Only gift packets with a gift config show the badge. f_LimitValue is parsed as an
            // int and becomes 0 when it does not parse. Type 4 compares accumulated online time, 5
            // the time since creation, 2 the role level, 3 the VIP level and 6 a fixed open time.
            // Each unmet condition sets limitTips to its type, and the time-based ones also start
            // a countdown.
            bool isLimit = false;
            limitTips = 0;
            if (m_ItemData.IsExpendable2ndType_ByType(ItemExpendable_2ndType.Packet))
            {
                Item_t_gift itemGift = Config_t_gift.Singleton.GetConfig(m_ItemData.ItemID);
                if (itemGift != null)
                {
                    int limitVlaue = 0;
                    int.TryParse(itemGift.f_LimitValue, out limitVlaue);

                    //限时可使用
                    if (itemGift.f_LimitType == 4)
                    {
                        spLimit.spriteName = "limit_1";
                        isLimit = true;
                        LimitTimeGiftData limitData = CSingleton<ClientItem>.Singleton.GetLimitTimeGiftData(m_ItemData.SingleID);
                        if (limitData != null)
                        {
                            // Online time is the client's current figure plus the time stored with
                            // the gift; e.g. 1000 + 600 against a limit of 3600 starts a
                            // 2000-second countdown.
                            int allOnlineTime = CSingleton<ClientItem>.Singleton.LeftOnlineTime + limitData.onlineTime;
                            if (allOnlineTime >= limitVlaue)
                            {
                                lblLimitValue.text = Localization.Get("可使用");
                            }
                            else
                            {
                                // The countdown component is created once and reused on later
                                // refreshes until it finishes.
                                if (limitCD == null)
                                {
                                    limitCD = lblLimitValue.cachedGameObject.AddComponent<UI_LabelCountDown>();
                                    limitCD.onFinished = LimitCDFinished;
                                }
                                limitTips = 4;
                                limitCD.Show("{0}:{1}:{2}", limitVlaue - allOnlineTime, true, false, 1, null);
                            }
                        }
                        else
                        {
                            // A gift with no stored timer data is shown as usable.
                            lblLimitValue.text = Localization.Get("可使用");
                        }
                    }

                    //限时可使用
                    if (itemGift.f_LimitType == 5)
                    {
                        spLimit.spriteName = "limit_1";
                        isLimit = true;
                        LimitTimeGiftData limitData = CSingleton<ClientItem>.Singleton.GetLimitTimeGiftData(m_ItemData.SingleID);
                        if (limitData != null)
                        {
                            // Seconds elapsed since creation, by saved server time; e.g. created
                            // 100 s ago with a limit of 3600, it counts down 3500.
                            int passTime = CSingleton<ClientPlayer>.Singleton.SavedServerTime - limitData.createTime;
                            if (passTime >= limitVlaue)
                            {
                                lblLimitValue.text = Localization.Get("可使用");
                            }
                            else
                            {
                                if (limitCD == null)
                                {
                                    limitCD = lblLimitValue.cachedGameObject.AddComponent<UI_LabelCountDown>();
                                    limitCD.onFinished = LimitCDFinished;
                                }
                                limitTips = 5;
                                limitCD.Show("{0}:{1}:{2}", limitVlaue - passTime, true, false, 1, null);
                            }
                        }
                        else
                        {
                            lblLimitValue.text = Localization.Get("可使用");
                        }
                    }
                    else if (itemGift.f_LimitType == 2)
                    {
                        spLimit.spriteName = "limit_2";
                        if (CSingleton<ClientPlayer>.Singleton.RoleInfo.Level >= limitVlaue)
                        {
                            lblLimitValue.text = Localization.Get("可使用");
                        }
                        else
                        {
                            // An unmet level shows the limit and the current level through the
                            // localized format.
                            limitTips = 2;
                            lblLimitValue.text = string.Format(Localization.Get("{0}/{1}级"), itemGift.f_LimitValue.ToString(), CSingleton<ClientPlayer>.Singleton.RoleInfo.Level.ToString());
                        }
                        isLimit = true;
                    }
                    else if (itemGift.f_LimitType == 3)
                    {
                        spLimit.spriteName = "limit_3";
                        if (CSingleton<ClientPlayer>.Singleton.RoleInfo.VipLevel >= limitVlaue)
                        {
                            lblLimitValue.text = Localization.Get("可使用");
                        }
                        else
                        {
                            limitTips = 3;
                            lblLimitValue.text = string.Format(Localization.Get("V{0}/V{1}"), itemGift.f_LimitValue.ToString(), CSingleton<ClientPlayer>.Singleton.RoleInfo.VipLevel.ToString());
                        }
                        isLimit = true;
                    }
                    else if (itemGift.f_LimitType == 6)
                    {
                        spLimit.spriteName = "limit_1";
                        isLimit = true;
                        // Type 6 waits for a fixed open time, and the countdown is the remaining
                        // time in whole seconds.
                        if (CSingleton<ClientPlayer>.Singleton.CurDtServerTime >= itemGift.LimitOpenTime)
                        {
                            lblLimitValue.text = Localization.Get("可使用");
                        }
                        else
                        {
                            if (limitCD == null)
                            {
                                limitCD = lblLimitValue.cachedGameObject.AddComponent<UI_LabelCountDown>();
                                limitCD.onFinished = LimitCDFinished;
                            }
                            limitTips = 6;
                            int seconds = (int)(itemGift.LimitOpenTime - CSingleton<ClientPlayer>.Singleton.CurDtServerTime).TotalSeconds;
                            limitCD.Show("{0}:{1}:{2}", seconds, true, true, 1, null);
                        }
                    }
                }
            }
            // Badge visibility follows whether any limit type matched.
            spLimit.cachedGameObject.SetActive(isLimit);
        }

        void LimitCDFinished()
        {
            // Called when the countdown ends; removing the component lets the next countdown
            // create a fresh one, then the gift is marked usable.
            if (limitCD != null)
            {
                Destroy(limitCD);
                limitCD = null;
            }
            lblLimitValue.text = Localization.Get("可使用");
        }
    }
}
