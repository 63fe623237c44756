/*
 * Runs the action-card picker for the fashion battle. Showing the window starts a four-second
 * countdown. The player may use a card through the cell handler; otherwise, when time runs out, a
 * random owned non-equipment card plays, or no animation if none is owned. RefreshItemList builds
 * the list from the current catwalk's animation IDs, filters and sorts it, and feeds it to a wrap
 * content of UI_CellPartCard cells. hasSelectAnim lets only the first of a manual use or the
 * timeout act. A buy click sets goBuyCard, which pauses the countdown until a purchase result or
 * RefreshShowTime message clears it.
 */
using Common;
using Common.Messenger;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using JallaRa.Network.Utility;
using JallaRa;
using ClientData;
using AppearanceValueMatch;

namespace Modules.UI
{
public class UI_FashionBattleActionCard : UIWndBase , UI_CellPartCard.IHandler
{
    [SerializeField]
    private GameObject closeUIBtn;

    [SerializeField]
    private BackAndForthWindow tweenPos;


    [SerializeField]
    private UIWrapContent wrapContent;



    [SerializeField]
    private UI_TagManager tagManager;

    [SerializeField]
    private UIGrid gridTag;

    private bool isFirstStage = false;

    [SerializeField]
    private UISlider m_timeSprite;


    /// <summary>
    /// Card config ID that is moved to the front in the first stage and may be used without owning
    /// it.
    /// </summary>
    const uint freeCardId = 4007;
    private ClientData.eActionCardType currCardType;

    /// <summary>
    /// Pool for the timeout's random pick: card IDs whose item is not equipment and has a bag count
    /// above zero; rebuilt on every refresh.
    /// </summary>
    private List<uint> ownItemList = new List<uint>();


    private List<Item_t_animation_card> currActCardCfgList;

    /// <summary>
    /// Set by the first of OnClickUse or DelayAutoPlayAnim so later calls return early; reset on
    /// each show.
    /// </summary>
    private bool hasSelectAnim = false;

    private const float m_delayAutoSelectTime = 4f;

    /// <summary>
    /// While true, PlayTimeEffect waits without advancing the countdown.
    /// </summary>
    private bool goBuyCard = false;

    private UIPanel panel;

    protected override void SetWndFlag()
    {
        m_UIID = UIFlag.ui_fashion_battle_actioncard;
    }

    public override void InitWndOnAwake()
    {
        base.InitWndOnAwake();
         UIEventListener.Get(closeUIBtn).onClick = ClickCloseUIBtn;
        tagManager.onChooseHandle += OnChangeTag;
    }

    public override void RegisterMessage()
    {
        base.RegisterMessage();

        Messenger<byte>.AddListener("MallBuyResHandle", OnMallBuyResCallback);
        Messenger.AddListener("RefreshShowTime",RefreshShowTime);
    }

    public override void RemoveMessage()
    {
        base.RemoveMessage();
            Messenger<byte>.RemoveListener("MallBuyResHandle", OnMallBuyResCallback);
        Messenger.RemoveListener("RefreshShowTime", RefreshShowTime);
        
    }

    public override void OnShowWnd(UIWndData wndData)
    {
        base.OnShowWnd(wndData);
        
        if (null != tweenPos)
        {
            tweenPos.Show();
        }

 

        // Read once per showing; it controls the free-card swap and the free use path.
        isFirstStage = CSingleton<ClientData.ClientMiniGameFashionBattle>.Singleton.IsFirstStage();
        currCardType = eActionCardType.Action;
        tagManager.SetSelectedIndex((int)currCardType);
        hasSelectAnim = false;

        this.ShowCountDown(m_delayAutoSelectTime);
        // Only a guide pref of 1 starts the guide, which rechecks after 0.5 s and sets it to 2 so
        // later shows skip it. The coroutine runs on GameDefine.Mono, not on this window.
        if(PlayerPrefs.GetInt(AppearanceValueMatchStartPlotController.AppearanceValueMatchFunctionalGuidancePrefsString,0) == 1)
        {
             GameDefine.Mono.StartCoroutine(StartGuide());
        }

    }

    IEnumerator StartGuide()
    {
        yield return new WaitForSeconds(0.5f);
        if(PlayerPrefs.GetInt(AppearanceValueMatchStartPlotController.AppearanceValueMatchFunctionalGuidancePrefsString,0) == 1)
        {
            UI_OptionalNoviceGuideWnd.Create(Config_t_novice_guide_premium.Singleton.GetConfig(2u, 2u));
            PlayerPrefs.SetInt(AppearanceValueMatchStartPlotController.AppearanceValueMatchFunctionalGuidancePrefsString, 2);
        }
    }


    private void OnChangeTag(int index)
    {
        currCardType = (eActionCardType)index;
        RefreshItemList();
    }

    public override void OnReadShow()
    {
        base.OnReadShow();
        RefreshItemList();
    }

    void RefreshItemList()
    {

        if(null == currActCardCfgList)
        {
            currActCardCfgList = new List<Item_t_animation_card>();
        }
        panel = wrapContent.gameObject.GetComponentInParent<UIPanel>();
        // Moves the scroll panel back to its start so the rebuilt list begins at the first card.
        this.ResetScView(panel);

        currActCardCfgList.Clear();

            this.ownItemList = new List<uint>();

        

        List<Item_t_animation_card> list = new List<Item_t_animation_card>();
        uint[] actionArray = GameHelper.ParseUIntArray(CSingleton<ClientData.ClientMiniGameFashionBattle>.Singleton.CurrentCatWalk.f_animationID);
        Item_t_animation_card currCfg = null;
        // IDs are walked from last to first, so the list holds them in reverse order before
        // sorting.
        for (int i = actionArray.Length - 1; i >= 0; i--)
        {

            currCfg = Config_t_animation_card.Singleton.GetConfig(actionArray[i]);
            if(!ClientData.ClientItemData.CreateItem(currCfg.f_item).IsEquip() 
                    && CSingleton<ClientItem>.Singleton.GetItemAllCount(currCfg.f_item) > 0)
            {
                this.ownItemList.Add(actionArray[i]);
            }
            list.Add(currCfg);
        }


        for(int i = 0; i < list.Count; i++)
        {
            // Cards whose f_Show is 0 are listed only when the player owns some.
            if(list[i].f_Show != 0 || CSingleton<ClientItem>.Singleton.GetItemAllCount(list[i].f_item) != 0)
            {
                currActCardCfgList.Add(list[i]);
            }

        }
        
        
        // Hides every child cell before the wrap content re-initialises the visible ones.
        NGUITools.SetActiveChildren(wrapContent.gameObject, false);

        if (null != currActCardCfgList)
        {
            currActCardCfgList.Sort(SortActionCard);

            if(isFirstStage)
            {
                // In the first stage the free card swaps places with whatever sorted first, e.g.
                // [A, B, free] becomes [free, B, A].
                for(int i = 0; i < currActCardCfgList.Count; i++)
                {
                    if(currActCardCfgList[i].f_id == freeCardId)
                    {
                        
                        var firstCfg = currActCardCfgList[0];
                        currActCardCfgList[0] = currActCardCfgList[i];
                        currActCardCfgList[i] = firstCfg;
                        break;
                    }
                }
            }

            wrapContent.minIndex = 0;
             // An empty list gives maxIndex -1.
             wrapContent.maxIndex = currActCardCfgList.Count - 1;

            if (null == wrapContent.onInitializeItem)
            {
                wrapContent.onInitializeItem = UpdateContentItems;
            }
            wrapContent.UpdateAllItem(false);
        }

     
        UIGrid wrapGrid = wrapContent.GetComponent<UIGrid>();
        if(null != wrapGrid)
        {
            wrapGrid.Reposition();
        }

    }

    /// <summary>
    /// Mount tabs return 0 for every pair. Other tabs put higher bag count first, then cards with a
    /// mall entry, then for-sale before not-for-sale, since false compares below true. For example,
    /// counts 0 and 2 put the count-2 card first.
    /// </summary>
    private int SortActionCard(Item_t_animation_card a, Item_t_animation_card b)
	{
        if(currCardType == ClientData.eActionCardType.SpriteMount || currCardType == ClientData.eActionCardType.ExclusiveMount)
        {
            return 0;
        }

        int num = CSingleton<ClientItem>.Singleton.GetItemAllCount(b.f_item).CompareTo(CSingleton<ClientItem>.Singleton.GetItemAllCount(a.f_item));
        if (num == 0)
        {
            ClientGoodsData aGoods = CSingleton<ClientMall>.Singleton.GetGoodsByID(a.f_item);
            ClientGoodsData bGoods = CSingleton<ClientMall>.Singleton.GetGoodsByID(b.f_item);
            if (null == aGoods)
            {
                return null == bGoods ? 0 : 1;
            }
            if (null == bGoods)
            {
                return -1;
            }
			num = aGoods.IsNotForSale.CompareTo(bGoods.IsNotForSale);
        }
        return num;
	}



    /// <summary>
    /// Called by the wrap content for each recycled cell; realIndex is range-checked so
    /// out-of-range cells are left unchanged. After InitUI, an unowned free card in the first stage
    /// is switched to its Use state.
    /// </summary>
    private void UpdateContentItems(GameObject go, int index, int realIndex)
    {
         UI_CellPartCard iw = go.GetComponent<UI_CellPartCard>();
        if (null != iw)
        {
            if (null != currActCardCfgList && currActCardCfgList.Count - 1 >= realIndex && realIndex >= 0)
            {
                iw.InitUI(this, currActCardCfgList[realIndex] , false);
                if(isFirstStage && currActCardCfgList[realIndex].f_id == freeCardId &&
                        CSingleton<ClientItem>.Singleton.GetItemAllCount(currActCardCfgList[realIndex].f_item) <= 0)
                {
                    iw.InitUIFreeToUse();
                }
            }
        }
    }


    private void ResetScView(UIPanel panel)
    {

        panel.transform.localPosition = Vector3.zero;
        panel.clipOffset = Vector2.zero;
    }

    public override void OnHideWnd()
    {
        base.OnHideWnd();
    }


    void ClickCloseUIBtn(GameObject go)
    {
    }
    /// <summary>
    /// Plays the hide tween, then closes the window 0.4 s later through Invoke by method name.
    /// </summary>
    public void HidePanel()
    {

        if (null != tweenPos)
        {
            tweenPos.Hide();
        }
        this.Invoke("HideGameObj", 0.4f);

    }

    void HideGameObj()
    {
        UIManager.HideUIWnd(this.UIID);
    }

    void UI_CellPartCard.IHandler.OnClickBuy(UI_CellPartCard self)
    {
        goBuyCard = true;
    }
    /// <summary>
    /// An unowned free card in the first stage plays at once without a server message. Every other
    /// card plays and hides the panel only inside the server reply callback.
    /// </summary>
    void UI_CellPartCard.IHandler.OnClickUse(UI_CellPartCard card)
    {
        if (hasSelectAnim)
        {
            return;
        }
        hasSelectAnim = true;
        if(isFirstStage && card.GetCurrActionCfg().f_id == freeCardId && CSingleton<ClientItem>.Singleton.GetItemAllCount(card.GetCurrActionCfg().f_item) <= 0)
        {
             AppInterface.GUIModule.FashionBattleCtrl.PlayPlayerVictoryAction(card.GetCurrActionCfg().f_id);
            HidePanel();
            return;
        }

        AppInterface.ClientHandle.SendMsg_UseCatWalk_Action(card.GetCurrActionCfg().f_id,(msg)=>
            {
                AppInterface.GUIModule.FashionBattleCtrl.PlayPlayerVictoryAction(card.GetCurrActionCfg().f_id);
                HidePanel();
            });

    }

    /// <summary>
    /// Also closes an open quick-buy window before hiding this panel.
    /// </summary>
    void DelayAutoPlayAnim()
    {
        if(hasSelectAnim)
        {
            return;
        }
        hasSelectAnim = true;
        if (this.ownItemList.Count > 0)
        {
            int randomInt = UnityEngine.Random.Range(0, this.ownItemList.Count);
            AppInterface.GUIModule.FashionBattleCtrl.PlayPlayerVictoryAction(this.ownItemList[randomInt]);
        }
        else
        {
            AppInterface.GUIModule.FashionBattleCtrl.PlayNoAnimation();
        }
        if (UIManager.GetUIWnd(UIFlag.ui_quick_buy) != null)
        {
            UIManager.HideUIWnd(UIFlag.ui_quick_buy);
        }

        this.HidePanel();
    }

    private void OnMallBuyResCallback(byte fromType)
    {
        // The list is rebuilt so the purchase changes ownership and the buttons, and the countdown
        // resumes.
        RefreshItemList();
        goBuyCard = false;
    }

    private void RefreshShowTime()
	{
        goBuyCard = false;
	}


    public void ShowCountDown(float time)
	{
        GameDefine.Mono.StartCoroutine(PlayTimeEffect(time));
	}

    /// <summary>
    /// The slider drains from 1 to 0 over showTime; with 4 s, one second in gives 0.75. Time spent
    /// waiting on goBuyCard is not counted, because deltaTime is added only outside the inner loop.
    /// </summary>
    IEnumerator PlayTimeEffect(float showTime)
    {

        float currentTime = 0f;
        while (currentTime < showTime)
        {
            while (goBuyCard)
            {
                yield return null;
            }
            var rate = currentTime / showTime;
            rate = rate > 1 ? 1 : rate;

            this.m_timeSprite.value = 1 - rate;
            currentTime += Time.deltaTime;
            yield return null;
        }

        this.DelayAutoPlayAnim();
    }

   
}
}
