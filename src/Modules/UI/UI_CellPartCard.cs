/*
 * Fills one card cell in an action-card list and forwards its button clicks to an owner handler.
 * InitUI hides every optional element, then branches on the config type. Type 9 and room-typed
 * type 2 cards always get a Use button. Type 4 cards depend on the leading spirit. Every other
 * type checks the bag: owned items show a count or remaining time with a Use, equip or unload
 * state, and unowned items show a price or a source button. Buy clicks notify the handler and open
 * quick-buy after a delay. Clear releases the asynchronously loaded icon.
 */
using Common;
using ClientData;
using System.Collections.Generic;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
public class UI_CellPartCard : MonoBehaviour
{
    /// <summary>
    /// InitUI stores the handler that the button listeners call with this cell, so InitUI must run
    /// before any click is handled.
    /// </summary>
    public interface IHandler
    {
        void OnClickUse(UI_CellPartCard self);
        void OnClickBuy(UI_CellPartCard self);
    }

    /// <summary>
    /// Chooses the label, outline colour and sprite of the single action button: EquipOn and Use
    /// share unloadColor and sprite index 1, Unload uses loadColor and sprite index 0.
    /// </summary>
    enum eBtnState
    {
        EquipOn = 0,
        Unload = 1,
        Use = 2,
    }

    private IHandler m_handler;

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
    /// Passed by ref to the remaining-time formatter, which can set it; reset to false at the start
    /// of the default InitUI branch.
    /// </summary>
    private bool m_IsOverdue = false;

    /// <summary>
    /// Config given to InitUI; the owner reads it through GetCurrActionCfg and ShowMallUI builds
    /// the quick-buy request from it.
    /// </summary>
    private Item_t_animation_card currActionCfg;



    /// <summary>
    /// In the default branch for equipment this is replaced by the chosen bag instance, so the
    /// name, icon and ClickFromBtn all use that instance.
    /// </summary>
    private ClientData.ClientItemData currItemData;



    /// <summary>
    /// Icon asset held by this cell; Clear destroys it and empties the texture.
    /// </summary>
    private MainImageAssetItem m_IconElem;

    /// <summary>
    /// Looked up from the mall only when the bag holds none of the item.
    /// </summary>
    private ClientData.ClientGoodsData currGoodsData;

    private bool isClickSelf;

    /// <summary>
    /// Set when any examined bag instance of this equipment is equipped; selects Unload or Use
    /// instead of EquipOn.
    /// </summary>
    private bool isEquiped;

    string[] btnNameArray = new string[]{"new/btn_orange", "actioncard_use"};


	UnityEngine.Color32 loadColor = new UnityEngine.Color32(226,156,68,255);

    UnityEngine.Color32 unloadColor = new UnityEngine.Color32(64,169,225,255);






    /// <summary>
    /// Listeners are attached once here, not per InitUI call; islistened tells OnDestroy that the
    /// messenger listener was added.
    /// </summary>
    void Start()
    {
        UIEventListener.Get(useEquipUnequipBtnGo).onClick = ClickUseBtn;
        UIEventListener.Get(buyBtnGo).onClick = ClickBuyBtn;
        UIEventListener.Get(fromBtnGo).onClick = ClickFromBtn;
        Common.Messenger.Messenger.AddListener(ClientData.ClientRoom.TrackChooseHandle, onChooseChanged);
        this.islistened = true;
    }

    void SetUseLblState(eBtnState state)
    {
       string lblStr = "";
        if(state == eBtnState.EquipOn)
        {
            lblStr = Localization.Get("装备");
            useLbl.effectColor = unloadColor; 
            useEquipUnequipBtnGo.GetComponent<UISprite>().spriteName = btnNameArray[1];
        }
        else if(state == eBtnState.Unload)
        {
            lblStr = Localization.Get("卸下");
            useLbl.effectColor = loadColor;
            useEquipUnequipBtnGo.GetComponent<UISprite>().spriteName = btnNameArray[0];
        }
        else if(state == eBtnState.Use)
        {
            lblStr = Localization.Get("使用");
            useLbl.effectColor = unloadColor;
            useEquipUnequipBtnGo.GetComponent<UISprite>().spriteName = btnNameArray[1];
        }
        useLbl.text = lblStr;

    }

    public Item_t_animation_card GetCurrActionCfg()
    {
        return currActionCfg;
    }

    /// <summary>
    /// Called after InitUI to override its result: forces a visible Use button and hides Buy even
    /// when nothing is owned.
    /// </summary>
    public void InitUIFreeToUse()
    {
        this.SetUseLblState(eBtnState.Use);
        this.useEquipUnequipBtnGo.SetActive(true);
        this.buyBtnGo.SetActive(false);
    }

    /// <summary>
    /// Cells are recycled by the list, so everything optional is hidden first and each branch turns
    /// on only what applies; isClickSelf picks between the unload and use labelling for owned
    /// equipment.
    /// </summary>
    public void InitUI(IHandler handler, Item_t_animation_card cfg , bool isClickSelf)
    {
        m_handler = handler;
        this.isClickSelf = isClickSelf;
        currActionCfg = cfg;

        useEquipUnequipBtnGo.SetActive(false);
		buyBtnGo.SetActive(false);


        fromBtnGo.SetActive(false);
        lblNotForSale.SetActive(false);


        itemCountLbl.gameObject.SetActive(false);

        spriteUnLeadingTips.SetActive(false);
        tagFlight.SetActive(false);

        canMoveFlagGo.SetActive(false);

        // Type 9 shows its item's name and icon with a Use button and no bag check.
        if(cfg.f_type == 9)
        {
            this.currItemData = ClientData.ClientItemData.CreateItem(cfg.f_item);
            nameLbl.text = this.currItemData.ConfigData.f_Name;
            if(this.currItemData != null)
            {
                
                m_IconElem = new MainImageAssetItem("ItemIcon/", CSingleton<ClientItem>.Singleton.GetItemIconName(this.currItemData.ConfigData), true, false);
                if (null != m_IconElem && null != icomTex)
                {
                    m_IconElem.Load(() =>
                    {
                        icomTex.mainTexture = m_IconElem.TexObject;
                    });
                }
            }
            useEquipUnequipBtnGo.SetActive(true);
            SetUseLblState(eBtnState.Use);
        }
        else if(cfg.f_type == 2 && cfg.f_room_type != 0)
        {

            // Type 2 with a nonzero room type is also always usable; the move flag shows when the
            // anim type is 3.
            this.currItemData = ClientData.ClientItemData.CreateItem(cfg.f_item);
            var localplay = AppInterface.RoomModule.GetRoom().LocalPlayer;
            useEquipUnequipBtnGo.SetActive(true);
            SetUseLblState(eBtnState.Use);
            nameLbl.text = this.currItemData.ConfigData.f_Name;
            canMoveFlagGo.SetActive(cfg.f_anim_type == 3);
            m_IconElem = new MainImageAssetItem("ItemIcon/", CSingleton<ClientItem>.Singleton.GetItemIconName(this.currItemData.ConfigData), true, false);
            m_IconElem.Load(() =>
            {
                icomTex.mainTexture = m_IconElem.TexObject;
            });


        }
        else if (cfg.f_type != 4)
        {
            // Default branch for every type except 9, 4 and room-typed 2: bag ownership decides
            // between an action button and a buy or source button.
            currItemData = ClientData.ClientItemData.CreateItem(cfg.f_item);

            int count = 0;


            m_IsOverdue = false;



            isEquiped = false;

            if (this.currItemData.IsEquip())
            {


                 List<ClientItemData> sameItem = new List<ClientData.ClientItemData>();
                // All bag instances sharing the item ID are collected, so one representative can
                // be picked and the equipped state found.
                CSingleton<ClientItem>.Singleton.GetSameItemIDInBag(this.currItemData.ItemID,ref sameItem);
				count = sameItem.Count;
				if (count >0)
				{
					ClientItemData mostSureData = null;
					// A negative MatureTimestamp means permanent: it is chosen at once and the
					// loop stops, otherwise the largest timestamp wins. For example, timestamps
					// 100, 250, -1 hold 250, then take -1 and stop; isEquiped reflects only
					// instances seen up to that point.
					for (int i = 0, _count = sameItem.Count; i < _count; i++)
					{
						if(sameItem[i].IsEquiped)
						{
							
							isEquiped = true;
						}
						if (sameItem[i].MatureTimestamp < 0)
						{
							mostSureData = sameItem[i];
							break;
						}
						if (null == mostSureData || sameItem[i].MatureTimestamp > mostSureData.MatureTimestamp)
						{
							mostSureData = sameItem[i];
						}
					}

					currItemData = mostSureData;

					

					// Permanent items show the localized forever text; others show remaining time
					// from the formatter, which also reports expiry into m_IsOverdue.
					if (mostSureData.MatureTimestamp < 0)
					{
						itemCountLbl.text = Localization.Get("ItemBag_Forever");
					}
					else
					{
						itemCountLbl.text = BagWndData_Def.GetStringOfLeftTime(mostSureData.MatureTimestamp, ref m_IsOverdue);
					}
				}
                
                



            }
            else
            {
                // Non-equipment uses the total quantity held across the bag.
                count = (int)CSingleton<ClientItem>.Singleton.GetItemAllCount(cfg.f_item);

            }

            // The action button shows only when at least one is owned; its label is set below.
            useEquipUnequipBtnGo.SetActive(count > 0);

            if(count > 0)
            {
                if(currItemData.IsEquip())
                {
                    // With isClickSelf, an equipped item offers Unload and an unequipped one
                    // EquipOn.
                    if(isClickSelf)
                    {
                        if(isEquiped)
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
                        // Type 3 cards show the tagFlight object, and their button stays hidden
                        // until the player has activated that fly item.
                        if(cfg.f_type == 3)
                        {
                            tagFlight.SetActive(true);
                            if(!CSingleton < ClientData.ClientPlayer > .Singleton.isActivatedFlyItem(cfg.f_item))
                            {
                                useEquipUnequipBtnGo.SetActive(false);
                            }
                            else
                            {
                                // Without isClickSelf, an equipped item shows Use and an
                                // unequipped one EquipOn.
                                this.SetUseLblState(isEquiped ? eBtnState.Use : eBtnState.EquipOn);
                            }
                            
                        }
                        else
                        {
                            this.SetUseLblState(isEquiped ? eBtnState.Use : eBtnState.EquipOn);
                        }
                        


                    }

                }
                else
                {
                    // Stackable items show their quantity, e.g. count 3 gives "X3".
                    itemCountLbl.text = string.Format("X{0}", count.ToString());
                    SetUseLblState(eBtnState.Use);
                }
                
                itemCountLbl.gameObject.SetActive(true);

            }
            else
            {
                 // Nothing owned: show the price and currency sprite if the mall sells it,
                 // otherwise the source button with the not-for-sale label.
                 if(null != currItemData && null != currItemData.ConfigData)
                {
                    
                    currGoodsData = CSingleton<ClientMall>.Singleton.GetGoodsByID(currItemData.ItemID);

                    if(null != currGoodsData && currGoodsData.IsNotForSale == false)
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
                    if(cfg.f_type == 3)
                    {
                        if(!isClickSelf)
                        {
                            tagFlight.SetActive(true);
                        }
                        
			        }
                }
           
            }


            // Name and icon come from currItemData, which for equipment may be the chosen bag
            // instance rather than the freshly created item.
            nameLbl.text = currItemData.ConfigData.f_Name;
            canMoveFlagGo.SetActive(cfg.f_anim_type == 3);
            
            if(currItemData != null)
            {
                m_IconElem = new MainImageAssetItem("ItemIcon/", CSingleton<ClientItem>.Singleton.GetItemIconName(currItemData.ConfigData), true, false);
                if (null != m_IconElem && null != icomTex)
                {
                    m_IconElem.Load(() =>
                    {
                        icomTex.mainTexture = m_IconElem.TexObject;
                    });
                }
            }
           
            
        }
        else
        {
            // Type 4 stores a spirit config ID as text in f_load_item; uint.Parse throws if it is
            // not an unsigned integer. The button appears only when that spirit is leading, else
            // the unleading tip shows.
            Item_t_spirit itemSpiritCfg = Config_t_spirit.Singleton.GetConfigById(uint.Parse(cfg.f_load_item));
            if(CSingleton<ClientSpirit>.Singleton.LeadingSpirit != null && CSingleton<ClientSpirit>.Singleton.LeadingSpirit.ConfigID == itemSpiritCfg.f_SpiritID)
            {
                useEquipUnequipBtnGo.SetActive(true);
                SetUseLblState(eBtnState.Use);
            }
            else
            {
                this.spriteUnLeadingTips.SetActive(true);
            }
            nameLbl.text = itemSpiritCfg.f_SpiritName;
            canMoveFlagGo.SetActive(cfg.f_anim_type == 3);
            m_IconElem = new MainImageAssetItem("ItemIcon/", itemSpiritCfg.f_SpiritResources, true, false);
            m_IconElem.Load(() =>
            {
                icomTex.mainTexture = m_IconElem.TexObject;
            });

        }


        // The cell is activated only after all its content has been set.
        gameObject.SetActive(true);


    }
    void ClickUseBtn(GameObject go)
    {
        m_handler.OnClickUse(this);
    }

    void ClickBuyBtn(GameObject go)
    {
        // The handler is told first, which pauses the owner's countdown. Quick-buy opens 0.4 s
        // later through Invoke, which finds ShowMallUI by its name string.
        m_handler.OnClickBuy(this);
        Invoke("ShowMallUI", 0.4f);
    }

    void ShowMallUI()
    {
        if(currActionCfg != null)
        {
            // Requests one unit of the card's item, marked as coming from an action card, with the
            // card config carried in extendData.
            UI_QuickBuyWnd.QuickBuyExData quickBuymData = new UI_QuickBuyWnd.QuickBuyExData();
			quickBuymData.buyID = currActionCfg.f_item;
			quickBuymData.buyCount = 1;
			quickBuymData.fromType = UI_QuickBuyWnd.QuickBuyExData.eFromType.ActionCard;
            UI_ActionCardWnd.QuickUseACardExtend modelData = new UI_ActionCardWnd.QuickUseACardExtend();
            modelData.cardConfig = currActionCfg;
            quickBuymData.extendData = modelData;

			UIManager.ShowUISync(UIFlag.ui_quick_buy, quickBuymData);

        }
        
    }

    bool islistened = false;
    private bool chooseJudge;
    private void onChooseChanged()
    {
        if(chooseJudge)
        {
            chooseJudge = false;
        }
        else
        {
            return;
        }
    }

    void ClickFromBtn(GameObject go)
    {
        UIManager.ShowUISync(UIFlag.ui_item_info, UIFlag.ui_bag, true, currItemData, UIFlag.none);
    }

    /// <summary>
    /// The field is nulled after destroying, so a second call does nothing.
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
        // The messenger listener is removed only if Start added it.
        if(this.islistened)
        {
            Common.Messenger.Messenger.RemoveListener(ClientData.ClientRoom.TrackChooseHandle, onChooseChanged);
        }

    }


}
}
