/*
 * Shows one action card cell inside the action-card window and routes its button clicks. InitUI is
 * called once per card with the card config, the target role ID, whether the card concerns the
 * local player, and the owning window. It hides every optional widget, then picks one of four
 * branches by card type: plain action, room action, bag-backed item, or spirit. Each branch sets
 * the name, icon, border and which of the use/equip/unload, buy or source buttons appear. Clicking
 * the background broadcasts TrackChooseHandle, so other cells restore their default border while
 * the clicked cell keeps the highlight. Clear releases the loaded icon, and OnDestroy removes the
 * listener that Start registered.
 */
using UnityEngine;
using JallaRa.Network.Utility;
using ClientData;
using Common;
using Dance;
using Common.Messenger;

namespace Modules.UI
{
    public class ActionCardItemCtrl : MonoBehaviour
    {
        /// <summary>
        /// The three looks of the single action button; SetUseLblState maps each one to a localized
        /// caption, an outline color and a button sprite.
        /// </summary>
        private enum eBtnState
        {
            EquipOn,  //装备
            Unload,   // 卸下
            Use       //使用
        }

        [SerializeField]
        private UISprite itemBgSpr;
        [SerializeField]
        private UILabel nameLbl;
        [SerializeField]
        private GameObject canMoveFlagGo;
        [SerializeField]
        private UITexture icomTex;
        [SerializeField]
        private UILabel itemCountLbl;

        /// <summary>
        /// Index 0 is used only for the Unload state; index 1 is shared by EquipOn and Use.
        /// </summary>
        private string[] btnNameArray = new string[]
        {
            "new/btn_orange",       //橙色按钮
            "new/btn_jump",            //蓝色按钮
        };

        /// <summary>
        /// Index 0 marks the cell the user last clicked; every InitUI branch and every foreign
        /// selection sets index 1.
        /// </summary>
        private string[] borderNameArray = new string[]
        {
            "bg_item",       //白色框框
            "bg_item_blue",            //蓝色框框
        };

        /// <summary>
        /// loadColor outlines the Unload caption; unloadColor outlines both EquipOn and Use.
        /// </summary>
        private Color32 loadColor = new Color32(0xE2, 0x9C, 0x44 ,255);
        private Color32 unloadColor = new Color32( 0x40, 0xA9, 0xE1, 255);

        [SerializeField]
        private GameObject useEquipUnequipBtnGo;
        [SerializeField]
        private GameObject buyBtnGo;
        [SerializeField]
        private UILabel buyLbl;
        [SerializeField]
        private UISprite moneyTypeSpr;
        [SerializeField]
        private GameObject fromBtnGo;
        [SerializeField]
        private GameObject lblNotForSale;
        [SerializeField]
        private UILabel useLbl;

        [SerializeField]
        private GameObject spriteUnLeadingTips;
        [SerializeField]
        private GameObject tagFlight;
        /// <summary>
        /// Filled through the ref argument of GetStringOfLeftTime in the bag branch and read only
        /// later in that same branch.
        /// </summary>
        private bool m_IsOverdue;
        private Item_t_animation_card currActionCfg;
        private ClientItemData currItemData;
        /// <summary>
        /// The icon loader of the current card, kept so Clear can destroy it and drop the texture;
        /// InitUI replaces the reference on each call.
        /// </summary>
        private MainImageAssetItem m_IconElem;
        private ClientGoodsData currGoodsData;
        private UI_ActionCardWnd actionWnd;
        private uint currRoleId;
        // 是否是自己的动作
        private bool isClickSelf = false;
        // 是否装备
        private bool isEquiped = false;


        /// <summary>
        /// Set only once Start has registered the listener, so OnDestroy skips the removal for a
        /// cell whose Start never ran.
        /// </summary>
        private bool islistened = false;
        /// <summary>
        /// True only between this cell's own broadcast and its own handler, letting onChooseChanged
        /// tell its own selection apart from another cell's.
        /// </summary>
        private bool chooseJudge = false;

        /// <summary>
        /// onClickSelfAnything has an optional GameObject parameter so it fits the click delegate
        /// as well as being callable with no argument.
        /// </summary>
        private void Start()
        {
            UIEventListener.Get(useEquipUnequipBtnGo).onClick = ClickUseBtn;
            UIEventListener.Get(buyBtnGo).onClick = ClickBuyBtn;
            UIEventListener.Get(fromBtnGo).onClick = ClickFromBtn;
            UIEventListener.Get(itemBgSpr.gameObject).onClick = onClickSelfAnything;

            Messenger.AddListener(ClientRoom.TrackChooseHandle, onChooseChanged);
            islistened = true;
        }

        /// <summary>
        /// EquipOn and Use share the blue sprite and the same outline color and differ only in
        /// caption; any other value leaves the button unchanged.
        /// </summary>
        private void SetUseLblState(eBtnState state)
        {
            if(state == eBtnState.EquipOn)
            {
                useLbl.text = Localization.Get("装备");
                useLbl.effectColor = unloadColor;
                useEquipUnequipBtnGo.GetComponent<UISprite>().spriteName = btnNameArray[1];
            }
            else if (state == eBtnState.Unload)
            {
                useLbl.text = Localization.Get("卸下");
                useLbl.effectColor = loadColor;
                useEquipUnequipBtnGo.GetComponent<UISprite>().spriteName = btnNameArray[0];
            }
            else if(state == eBtnState.Use)
            {
                useLbl.text = Localization.Get("使用");
                useLbl.effectColor = unloadColor;
                useEquipUnequipBtnGo.GetComponent<UISprite>().spriteName = btnNameArray[1];
            }
        }
        /// <summary>
        /// Fills the cell for one card and activates it. roleId is the role the card will act on,
        /// and isClickSelf decides between equip/unload and use for equipment. wnd is hidden before
        /// a card is used or bought.
        /// </summary>
        public void InitUI(Item_t_animation_card cfg,uint roleId,bool isClickSelf,UI_ActionCardWnd wnd)
        {
            currRoleId = roleId;
            this.isClickSelf = isClickSelf;
            actionWnd = wnd;
            currActionCfg = cfg;
            // Every optional widget is switched off first, so a reused cell keeps nothing from its
            // previous card; each branch below turns on only what applies.
            useEquipUnequipBtnGo.SetActive(false);
            buyBtnGo.SetActive(false);
            fromBtnGo.SetActive(false);
            lblNotForSale.SetActive(false);
            itemCountLbl.gameObject.SetActive(false);
            spriteUnLeadingTips.SetActive(false);
            tagFlight.SetActive(false);
            canMoveFlagGo.SetActive(false);

            // Plain action cards need no ownership check: the button is always shown and always
            // reads Use.
            if (cfg.f_type == (int)ItemConfigData_Def.TypeOfItemEnum.ENUM_ITEM_TYPE_ACTION)
            {
                currItemData = ClientItemData.CreateItem(cfg.f_item);
                nameLbl.text = currItemData.ConfigData.f_Name;

                if (currItemData != null)
                {
                    m_IconElem = new MainImageAssetItem("ItemIcon/", CSingleton<ClientItem>.Singleton.GetItemIconName(currItemData.ConfigData), true, false);
                    if (null != m_IconElem && null != icomTex)
                    {
                        // The icon loads asynchronously, and the callback assigns the texture once
                        // loading finishes.
                        m_IconElem.Load(delegate
                        {
                            icomTex.mainTexture = m_IconElem.TexObject;
                        });
                    }
                }

                itemBgSpr.spriteName = borderNameArray[1];
                useEquipUnequipBtnGo.SetActive(true);
                // 动作卡默认为使用状态
                SetUseLblState(eBtnState.Use);
            }
            else if (cfg.f_type == (int)ItemConfigData_Def.TypeOfItemEnum.ENUM_ITEM_TYPE_ROOM_ACTION && cfg.f_room_type != 0)
            {
                currItemData = ClientItemData.CreateItem(cfg.f_item);
                _ = Common.AppInterface.RoomModule.GetRoom().LocalPlayer;

                itemBgSpr.spriteName = borderNameArray[1];
                useEquipUnequipBtnGo.SetActive(true);
                // 动作卡默认为使用状态
                SetUseLblState(eBtnState.Use);

                nameLbl.text = currItemData.ConfigData.f_Name;
                // The move marker appears only for cards whose animation type is displacement.
                canMoveFlagGo.SetActive(cfg.f_anim_type == (int)Action_Type.ACTION_TYPE_DISPLACEMENT);

                m_IconElem = new MainImageAssetItem("ItemIcon/", CSingleton<ClientItem>.Singleton.GetItemIconName(currItemData.ConfigData), true, false);
                m_IconElem.Load(delegate
                {
                    icomTex.mainTexture = m_IconElem.TexObject;
                });
            }
            else if(cfg.f_type != (int)ItemConfigData_Def.TypeOfItemEnum.ENUM_ITEM_TYPE_SPIRIT)
            {
                currItemData = ClientItemData.CreateItem(cfg.f_item);
                // 获取背包数量

                int Count = 0;
                m_IsOverdue = false;
                isEquiped = false;
                // For equipment, all copies with the same item ID are scanned. A permanent copy
                // (negative MatureTimestamp) is taken at once; otherwise the one with the largest
                // timestamp wins. With timestamps 100, 300, 200 the second copy is chosen. With
                // 100, -1, 50 the loop stops at -1, so the third copy is never checked for
                // IsEquiped.
                if (currItemData.IsEquip())
                {
                    var dataList = new System.Collections.Generic.List<ClientItemData>();
                    CSingleton<ClientItem>.Singleton.GetSameItemIDInBag(currItemData.ItemID, ref dataList);
                    Count = dataList.Count;
                    if (Count > 0)
                    {
                        ClientItemData data = null;
                        for (int i = 0, imax = dataList.Count; i < imax; i++)
                        {
                            if (dataList[i].IsEquiped)
                                isEquiped = true;

                            if (dataList[i].MatureTimestamp < 0)
                            {
                                data = dataList[i];
                                break;
                            }
                            else if (null != data)
                            {
                                if (dataList[i].MatureTimestamp > data.MatureTimestamp)
                                    data = dataList[i];
                                else
                                    continue;
                            }
                            else
                            {
                                data = dataList[i];
                                continue;
                            }
                        }

                        // A permanent copy shows the forever label; otherwise the remaining time
                        // is shown, and m_IsOverdue is filled as a side effect.
                        currItemData = data;
                        if (data.MatureTimestamp < 0)
                        {
                            itemCountLbl.text = Localization.Get("ItemBag_Forever");
                        }
                        else
                        {
                            itemCountLbl.text = BagWndData_Def.GetStringOfLeftTime(data.MatureTimestamp, ref m_IsOverdue);
                        }
                    }
                }
                else
                {
                    // Non-equipment items use the total count across the bag rather than a single
                    // copy.
                    Count = (int)CSingleton<ClientItem>.Singleton.GetItemAllCount(cfg.f_item);
                }

                // The action button appears only when at least one copy is owned.
                useEquipUnequipBtnGo.SetActive(Count > 0);

                if (Count > 0)
                {
                    // On the local player, equipment toggles between Unload and EquipOn. On
                    // another role, an outfit shows the flight tag and hides the button unless the
                    // flying item is activated; otherwise the caption is Use when equipped, else
                    // EquipOn.
                    if (currItemData.IsEquip())
                    {
                        //装备
                        if (isClickSelf)
                        {
                            if (isEquiped)
                            {
                                SetUseLblState(eBtnState.Unload);
                            }
                            else
                            {
                                SetUseLblState(eBtnState.EquipOn);
                            }
                        }
                        else
                        {
                            if(cfg.f_type == (int)ItemConfigData_Def.TypeOfItemEnum.ENUM_ITEM_TYPE_OUTFIT)
                            {
                                tagFlight.SetActive(true);
                                if (!CSingleton<ClientPlayer>.Singleton.isActivatedFlyItem(cfg.f_item))
                                {
                                    useEquipUnequipBtnGo.SetActive(false);
                                }
                                else
                                {
                                    SetUseLblState(isEquiped ? eBtnState.Use : eBtnState.EquipOn);
                                }
                            }
                            else
                            {
                                SetUseLblState(isEquiped ? eBtnState.Use : eBtnState.EquipOn);
                            }
                        }

                        if (cfg.f_type == (int)ItemConfigData_Def.TypeOfItemEnum.ENUM_ITEM_TYPE_OUTFIT)
                        {
                            itemBgSpr.spriteName = borderNameArray[1];
                        }
                        else
                        {
                            itemBgSpr.spriteName = borderNameArray[1];
                        }
                    }
                    else
                    {
                        // Consumables show their stack size, for example "X3" for a count of 3,
                        // and always read Use.
                        itemCountLbl.text = string.Format("X{0}", Count.ToString());
                        //使用
                        SetUseLblState(eBtnState.Use);
                        if (cfg.f_type == (int)ItemConfigData_Def.TypeOfItemEnum.ENUM_ITEM_TYPE_OUTFIT)
                        {
                            itemBgSpr.spriteName = borderNameArray[1];
                        }
                        else
                        {
                            itemBgSpr.spriteName = borderNameArray[1];
                        }
                    }
                    itemCountLbl.gameObject.SetActive(true);

                    if (m_IsOverdue)
                    {
                        itemBgSpr.spriteName = borderNameArray[1];
                    }
                }
                else
                {
                    // When nothing is owned, the mall entry decides the widgets. A sellable item
                    // shows its first price and currency icon on the buy button. A missing or
                    // not-for-sale entry shows the source button with the not-for-sale label.
                    itemBgSpr.spriteName = borderNameArray[1];
                    //获取商品价格
                    if (null != currItemData.ConfigData)
                    {
                        currGoodsData = CSingleton<ClientMall>.Singleton.GetGoodsByID(currItemData.ItemID);
                        if (null != currGoodsData && !currGoodsData.IsNotForSale)
                        {
                            buyLbl.text = currGoodsData.FirstPrice.CurrentPrice.ToString();
                            moneyTypeSpr.spriteName = BagWndData_Def.GetUICurrencySpriteName(currGoodsData.CurrencyType);
                            buyBtnGo.SetActive(true);
                        }
                        else
                        {
                            fromBtnGo.SetActive(true);
                            lblNotForSale.SetActive(true);
                        }

                        if(cfg.f_type == (int)ItemConfigData_Def.TypeOfItemEnum.ENUM_ITEM_TYPE_OUTFIT && !isClickSelf)
                        {
                            tagFlight.SetActive(true);
                        }

                    }
                }
                // Runs for owned and unowned items alike, so the name, move marker and icon come
                // from the copy chosen above.
                nameLbl.text = currItemData.ConfigData.f_Name;
                canMoveFlagGo.SetActive(cfg.f_anim_type == (int)Action_Type.ACTION_TYPE_DISPLACEMENT);
                if (currItemData != null)
                {
                    m_IconElem = new MainImageAssetItem("ItemIcon/", CSingleton<ClientItem>.Singleton.GetItemIconName(currItemData.ConfigData), true, false);
                    if (null != m_IconElem && null != icomTex)
                    {
                        m_IconElem.Load(delegate
                        {
                            icomTex.mainTexture = m_IconElem.TexObject;
                        });
                    }
                }
            }
            else
            {
                // Spirit cards store the spirit ID as text in f_load_item, and uint.Parse throws
                // if it is not a number. The use button appears only when that spirit is the
                // current leading spirit; otherwise the not-leading tip is shown.
                Item_t_spirit spirit = Config_t_spirit.Singleton.GetConfigById(uint.Parse(cfg.f_load_item));
                
                if(CSingleton<ClientSpirit>.Singleton.LeadingSpirit != null && CSingleton<ClientSpirit>.Singleton.LeadingSpirit.ConfigID == spirit.f_SpiritID)
                {
                    itemBgSpr.spriteName = borderNameArray[1];
                    useEquipUnequipBtnGo.SetActive(true);
                    SetUseLblState(eBtnState.Use);
                }
                else
                {
                    itemBgSpr.spriteName = borderNameArray[1];
                    spriteUnLeadingTips.SetActive(true);
                }

                nameLbl.text = spirit.f_SpiritName;
                canMoveFlagGo.SetActive(cfg.f_anim_type == (int)Action_Type.ACTION_TYPE_DISPLACEMENT);

                m_IconElem = new MainImageAssetItem("ItemIcon/", spirit.f_SpiritResources, true, false);
                m_IconElem.Load(delegate
                {
                    icomTex.mainTexture = m_IconElem.TexObject;
                });
            }


            gameObject.SetActive(true);
        }


        /// <summary>
        /// The window is hidden before the card is used. Cards for the local player and non-outfit
        /// cards are used as given. An outfit card aimed at another role is swapped for the
        /// DoubleFlightCardID card when the item is in the current cloth group.
        /// </summary>
        private void ClickUseBtn(GameObject go)
        {
            if(null != actionWnd)
            {
                actionWnd.HidePanel();
                if (isClickSelf || currActionCfg.f_type != (int)ItemConfigData_Def.TypeOfItemEnum.ENUM_ITEM_TYPE_OUTFIT)
                {
                    UI_ActionCardWnd.JudgeUseCard(currRoleId, currActionCfg);
                }
                else
                {
                    // 用筋斗云卡片
                    if (CSingleton<ClientClothGroups>.Singleton.IsInCurrentClothGroup(currActionCfg.f_item) )
                    {
                        Item_t_animation_card DoubleFlightCardIdCfg = Config_t_animation_card.Singleton.GetConfig(Dance.AnimationCard.DoubleFlightCardID);

                        // 飞行装备需要根据是否拥有飞行能力来判断是筋斗云动作还是使用拥有装备的飞行动作
                        UI_ActionCardWnd.JudgeUseCard(currRoleId, DoubleFlightCardIdCfg);
                    }
                    else
                    // 不用筋斗云卡片
                    {
                        UI_ActionCardWnd.JudgeUseCard(currRoleId, currActionCfg);
                    }
                }
                
            }
        }
        /// <summary>
        /// Hides the window and selects this cell right away, then opens the quick-buy window 0.4
        /// seconds later. Invoke finds the target by its string name, so renaming ShowMallUI breaks
        /// this call.
        /// </summary>
        private void ClickBuyBtn(GameObject go)
        {
            if (null != actionWnd)
            {
                actionWnd.HidePanel();
            }
            onClickSelfAnything();
            Invoke("ShowMallUI", 0.4f);
        }

        /// <summary>
        /// Requests one unit from the action-card source and attaches the role ID and card config
        /// as extend data for the quick-buy window.
        /// </summary>
        private void ShowMallUI()
        {
            if (currActionCfg != null)
            {
                UI_QuickBuyWnd.QuickBuyExData exData = new UI_QuickBuyWnd.QuickBuyExData();
                exData.buyID = currActionCfg.f_item;
                exData.buyCount = 1;
                exData.fromType = UI_QuickBuyWnd.QuickBuyExData.eFromType.ActionCard;

                UI_ActionCardWnd.QuickUseACardExtend qacExtend = new UI_ActionCardWnd.QuickUseACardExtend();
                qacExtend.roleID = currRoleId;
                qacExtend.cardConfig = currActionCfg;
                exData.extendData = qacExtend;

                UIManager.ShowUISync(UIFlag.ui_quick_buy, exData);
            }
        }
        /// <summary>
        /// chooseJudge must be set before the broadcast so this cell's own handler skips its reset.
        /// The highlight is set after the broadcast, so it survives the other cells' resets.
        /// </summary>
        private void onClickSelfAnything(GameObject go = null)
        {
            chooseJudge = true;
            Messenger.Broadcast(ClientRoom.TrackChooseHandle);
            itemBgSpr.spriteName = borderNameArray[0];
        }
        /// <summary>
        /// Reached by every listening cell on each selection; only the cell that broadcast consumes
        /// its flag and keeps its border, while the rest revert to index 1.
        /// </summary>
        private void onChooseChanged()
        {
            if (chooseJudge)
            {
                chooseJudge = false;
                return;
            }
            itemBgSpr.spriteName = borderNameArray[1];
        }
        /// <summary>
        /// Selects the cell and opens the item info window with the bag flag and this item's data,
        /// so the item's source can be looked up.
        /// </summary>
        private void ClickFromBtn(GameObject go)
        {
            onClickSelfAnything();
            UIManager.ShowUISync(UIFlag.ui_item_info, UIFlag.ui_bag, true, currItemData);
        }

        /// <summary>
        /// The texture is cleared only when a loader exists, so calling Clear twice or before
        /// InitUI does nothing.
        /// </summary>
        public void Clear()
        {
            if (null != m_IconElem)
            {
                m_IconElem.Destroy();
                m_IconElem = null;
                icomTex.mainTexture = null;
            }
        }

        void OnDestroy()
        {
            if (islistened)
            {
                Messenger.RemoveListener(ClientData.ClientRoom.TrackChooseHandle, onChooseChanged);
            }

            
        }
    }
}
