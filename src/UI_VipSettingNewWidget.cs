/*
 * Builds a VIP customization panel. Awake loads a default background texture and clones one card
 * per VIP animation table row into one of three grids by type: 0 room entry, 1 dance, 2 effect.
 * Reset binds the preview character, preselects cards from the saved decorate settings and toggles
 * the dot cell on the sixth tag. Clicks preview a card, either as a looping animation on the model
 * or as an effect prefab parented under it. UseAnim and StopAnim write the card's index into the
 * pending new-decorate dictionary, and every handler ends with ResetCardWidgets redrawing all
 * cards.
 */
using ClientData;
using Common;
using Common.Messenger;
using Modules.UI;
using JallaRa;
using JallaRa.Network.Utility;
using UnityEngine;
using System.Collections.Generic;

public class UI_VipSettingNewWidget : UI_BaseWidget, UI_VipCardCtrl.IHandler
{
    [SerializeField]
    private UI_VipCardCtrl m_cardTemplate;
    [SerializeField]
    private UIGrid m_effect;
    [SerializeField]
    private UIGrid m_roomAction;
    [SerializeField]
    private UIGrid m_danceAction;

    [SerializeField]
    private UITexture m_TxBg;    // 底图
    [SerializeField]
    private UI_TagManager m_TagManager;

    /// <summary>
    /// Room-entry and dance cards share this field, so at most one of those two kinds is previewed
    /// at a time. null means none is selected.
    /// </summary>
    private UI_VipCardCtrl m_selectedAnimCard;
    /// <summary>
    /// Kept apart from the animation selection, so one effect and one animation can be previewed
    /// together.
    /// </summary>
    private UI_VipCardCtrl m_selectedBeautyEffectCard;	// 主界面的特效会与Character重叠

    private NewPlayer.UIPlayer m_selfCharacter;
    /// <summary>
    /// Every effect asset loaded for previewing, kept so that OnDestroy can release each one.
    /// </summary>
    private List<EffectAssetItem> m_assets = new List<EffectAssetItem>();
    /// <summary>
    /// Instantiated effect objects keyed by resource name. ClickBeautyEffect reactivates an entry
    /// instead of loading the asset again.
    /// </summary>
    private Dictionary<string, GameObject> m_beautyEffects = new Dictionary<string, GameObject>();
    /// <summary>
    /// Cards in table order. SetDefaultCard searches this list and ResetCardWidgets refreshes it.
    /// </summary>
    private List<UI_VipCardCtrl> m_cardWidgets = new List<UI_VipCardCtrl>();


    /// <summary>
    /// Background loader. ClearBg destroys it and sets it to null, so a non-null value means a
    /// background is loaded or still loading.
    /// </summary>
    private MainImageAssetItem m_TxElem;
    void Awake()
    {
        // On a fresh component m_TxElem is null, so ClearBg does nothing and the check below
        // always starts a load.
        ClearBg();
        if (m_TxElem == null)
        {
            m_TxElem = new MainImageAssetItem("Personal/Theme/", "default_theme_BG1");
            // The texture is assigned in the callback, only after loading has finished.
            m_TxElem.Load(() =>
            {
                m_TxBg.mainTexture = m_TxElem.TexObject;
            });
        }

        Item_t_vip_animation[] items = Config_t_vip_animation.Singleton.Array;
        for (int i = 0; i < items.Length; i++)
        {
            Item_t_vip_animation item = items[i];
            // Starts as the room grid, so a card of unknown type is only logged and still placed
            // there.
            Transform parent = m_roomAction.transform;
            switch (item.f_Type)
            {
                case 0:
                    parent = m_roomAction.transform;
                    break;
                case 1:
                    parent = m_danceAction.transform;
                    break;
                case 2:
                    parent = m_effect.transform;
                    break;
                default:
                    Debug.Log("Unknown vip card type: " + item.f_Type);
                    break;
            }

            UI_VipCardCtrl widget = m_cardTemplate.Instantiate<UI_VipCardCtrl>(parent);
            widget.Init(item, this);
            // The card is named after its table position; for example, the third row becomes "2".
            widget.name = i.ToString();
            widget.Show = true;

            m_cardWidgets.Add(widget);
        }
    }

    /// <summary>
    /// Stops the preview animation and hides every effect when the panel is hidden. The selection
    /// fields are left as they are; Reset clears and reapplies them.
    /// </summary>
    void OnDisable()
    {
        if (m_selfCharacter != null && m_selfCharacter.model != null)
        {
            m_selfCharacter.model.StopAnim();
        }

        HideBeautyEffect();
    }

    public void ClearBg()
    {
        if (m_TxElem != null)
        {
            m_TxElem.Destroy();
            m_TxElem = null;
            m_TxBg.mainTexture = null;
        }
    }

    /// <summary>
    /// Call this after Awake, because SetDefaultCard searches the cards Awake built. Without a
    /// character, animation clicks only change the selection.
    /// </summary>
    public void Reset(NewPlayer.UIPlayer selfCharacter)
    {
        m_selfCharacter = selfCharacter;
        SetDefaultCard(CSingleton<ClientPlayer>.Singleton.mineDecorateDic);

        // Counts merge entries flagged as exchangeable. Any count above zero shows the dot: 0
        // hides it and 3 shows it.
        uint count = 0;
        foreach (var item in CSingleton<ClientPlayer>.Singleton.GetAllMerge)
        {
            if (item.Value.m_isExchange)
            {
                count++;
            }
        }
        bool bShowDot = count != 0;
        m_TagManager.TagArray[5].m_Cell.gameObject.SetActive(bShowDot);
    }
    /// <summary>
    /// 设置默认选中的装扮
    /// </summary>
    /// <param name="dic"></param>
    private void SetDefaultCard(Dictionary<EBeautifySetting, ushort> dic)
    {
        // Cleared first so that the OnClick below selects the card rather than toggling it off.
        m_selectedAnimCard = null;
        ushort selectedEnterRoomIndex;
        dic.TryGetValue(EBeautifySetting.VIPRoomAction, out selectedEnterRoomIndex);
        // First room-entry card with this index; null only refreshes the cards.
        UI_VipCardCtrl defaultCard = m_cardWidgets.Find(w => w.Config.f_Type == 0 && w.Config.f_Index == selectedEnterRoomIndex);
        ((UI_VipCardCtrl.IHandler)this).OnClick(defaultCard);

        // Same steps for the effect card. This second OnClick also runs ResetCardWidgets, so the
        // cards are refreshed twice.
        m_selectedBeautyEffectCard = null;
        ushort selectedBeautyEffectIndex;
        dic.TryGetValue(EBeautifySetting.VIPShowEffect, out selectedBeautyEffectIndex);
        UI_VipCardCtrl defaultBeaytyEffectCard = m_cardWidgets.Find(w => w.Config.f_Type == 2 && w.Config.f_Index == selectedBeautyEffectIndex);
        ((UI_VipCardCtrl.IHandler)this).OnClick(defaultBeaytyEffectCard);
    }

    /// <summary>
    /// Releases what the panel created: it stops the preview, destroys each loaded asset and each
    /// cached effect object, then clears the background.
    /// </summary>
    void OnDestroy()
    {
        if (m_selfCharacter != null && m_selfCharacter.model != null)
        {
            m_selfCharacter.model.StopAnim();
        }

        for (int i = 0; i < m_assets.Count; i++)
        {
            m_assets[i].Destroy();
        }

        foreach (var item in m_beautyEffects)
        {
            GameObject.Destroy(item.Value);
        }

        ClearBg();
    }

    #region HANDLER

    /// <summary>
    /// Effect cards go to ClickBeautyEffect and the other two types go to ClickAnimCard, and each
    /// toggles its preview. A null card changes nothing but still refreshes every card's marks.
    /// </summary>
    void UI_VipCardCtrl.IHandler.OnClick(UI_VipCardCtrl w)
    {
        if (w != null)
        {
            if (w.Config.f_Type == 2)
            {
                ClickBeautyEffect(w);
            }
            else
            {
                ClickAnimCard(w);
            }
        }
        ResetCardWidgets();
    }

    /// <summary>
    /// Deactivates every cached effect. The Unity object test skips entries whose object has been
    /// destroyed.
    /// </summary>
    private void HideBeautyEffect()
    {
        if (m_beautyEffects != null)
        {
            foreach (var item in m_beautyEffects)
            {
                if (item.Value)
                {
                    item.Value.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Clicking the selected effect card deselects it, and clicking any other card selects it. All
    /// effects are hidden first, so at most one is shown.
    /// </summary>
    private void ClickBeautyEffect(UI_VipCardCtrl w)
    {
        GameObject effectObj;
        m_selectedBeautyEffectCard = m_selectedBeautyEffectCard == w ? null : w;
        HideBeautyEffect();

        if (m_selectedBeautyEffectCard == null)
        {
            return;
        }

        // On a cache hit, the object from an earlier load is reactivated.
        if (m_beautyEffects.TryGetValue(w.Config.f_Resource, out effectObj))
        {
            effectObj.SetActive(true);
            return;
        }

        // On a cache miss, the prefab is loaded and the wait indicator stays up until the callback
        // runs.
        var asset = new EffectAssetItem(EffectAssetHelp.Subfolder_Scene, w.Config.f_Resource);
        m_assets.Add(asset);
        UIMessageMgr.ShowMsgWait(true);
        asset.Load(() =>
        {
            UIMessageMgr.ShowMsgWait(false);
            // The effect is parented under the player model with zero offset and unit scale, so it
            // follows the character.
            effectObj = GameObject.Instantiate(asset.Prefab, m_selfCharacter.PlayerModelTrans) as GameObject;
            effectObj.transform.localPosition = Vector3.zero;
            effectObj.transform.localScale = Vector3.one;
            effectObj.SetActive(true);
            // It is stored under asset.Name while the lookup above uses f_Resource, so reuse
            // happens only when the two match.
            m_beautyEffects.Add(asset.Name, effectObj);
        });
    }

    /// <summary>
    /// Toggles the shared animation selection. Selecting loops the card's resource animation on the
    /// model and deselecting stops it; without a character only the selection changes.
    /// </summary>
    private void ClickAnimCard(UI_VipCardCtrl w)
    {
        m_selectedAnimCard = m_selectedAnimCard == w ? null : w;
        if (m_selfCharacter != null && m_selfCharacter.model != null)
        {
            if (m_selectedAnimCard != null)
            {
                m_selfCharacter.model.PlayLoopAnim(w.Config.f_Resource);
            }
            else
            {
                m_selfCharacter.model.StopAnim();
            }
        }
    }

    /// <summary>
    /// Each card's selected mark comes from the preview selection fields. Its in-use mark comes
    /// from comparing its index with the pending new-decorate dictionary. Missing keys read as 0,
    /// and any type other than 0 or 1 is handled as an effect.
    /// </summary>
    private void ResetCardWidgets()
    {
        ushort useEnterRoomIndex;
        CSingleton<ClientPlayer>.Singleton.mineNewDecorateDic.TryGetValue(EBeautifySetting.VIPRoomAction, out useEnterRoomIndex);

        ushort useDanceActionIndex;
        CSingleton<ClientPlayer>.Singleton.mineNewDecorateDic.TryGetValue(EBeautifySetting.VIPShowAction, out useDanceActionIndex);

        ushort useBeautyEffectIndex;
        CSingleton<ClientPlayer>.Singleton.mineNewDecorateDic.TryGetValue(EBeautifySetting.VIPShowEffect, out useBeautyEffectIndex);

        for (int i = 0; i < m_cardWidgets.Count; i++)
        {
            UI_VipCardCtrl cardWidget = m_cardWidgets[i];

            bool selected;
            bool use;
            if (cardWidget.Config.f_Type == 0)
            {
                selected = m_selectedAnimCard == cardWidget;
                use = useEnterRoomIndex == cardWidget.Config.f_Index;
            }
            else if (cardWidget.Config.f_Type == 1)
            {
                selected = m_selectedAnimCard == cardWidget;
                use = useDanceActionIndex == cardWidget.Config.f_Index;
            }
            else
            {
                selected = m_selectedBeautyEffectCard == cardWidget;
                use = useBeautyEffectIndex == cardWidget.Config.f_Index;
            }

            cardWidget.Reset(selected, use);
        }
    }

    /// <summary>
    /// Stores the card's index as the pending choice for its slot and makes sure the card is also
    /// previewed. The preview call is skipped when the card is already selected, because the click
    /// methods toggle and would deselect it.
    /// </summary>
    void UI_VipCardCtrl.IHandler.UseAnim(UI_VipCardCtrl w)
    {
        if (w == null)
        {
            return;
        }

        ushort useIndex = (ushort)w.Config.f_Index;
        switch (w.Config.f_Type)
        {
            case 0:
                CSingleton<ClientPlayer>.Singleton.mineNewDecorateDic[EBeautifySetting.VIPRoomAction] = useIndex;
                if (m_selectedAnimCard != w)
                {
                    ClickAnimCard(w);
                }
                break;
            case 1:
                CSingleton<ClientPlayer>.Singleton.mineNewDecorateDic[EBeautifySetting.VIPShowAction] = useIndex;
                if (m_selectedAnimCard != w)
                {
                    ClickAnimCard(w);
                }
                break;
            case 2:
                CSingleton<ClientPlayer>.Singleton.mineNewDecorateDic[EBeautifySetting.VIPShowEffect] = useIndex;
                if (m_selectedBeautyEffectCard != w)
                {
                    ClickBeautyEffect(w);
                }
                break;
            default:
                Debug.Log("Unknown vip card type: " + w.Config.f_Type);
                break;
        }

        ResetCardWidgets();
    }

    /// <summary>
    /// Writes 0 as the slot's pending index. The preview ends only if this card is the selected
    /// one, relying on the toggle to deselect it. Afterwards a card of that type with index 0 shows
    /// as in use.
    /// </summary>
    void UI_VipCardCtrl.IHandler.StopAnim(UI_VipCardCtrl w)
    {
        if (w == null)
        {
            return;
        }

        ushort emptyIndex = 0;
        switch (w.Config.f_Type)
        {
            case 0:
                CSingleton<ClientPlayer>.Singleton.mineNewDecorateDic[EBeautifySetting.VIPRoomAction] = emptyIndex;
                if (m_selectedAnimCard == w)
                {
                    ClickAnimCard(w);
                }
                break;
            case 1:
                CSingleton<ClientPlayer>.Singleton.mineNewDecorateDic[EBeautifySetting.VIPShowAction] = emptyIndex;
                if (m_selectedAnimCard == w)
                {
                    ClickAnimCard(w);
                }
                break;
            case 2:
                CSingleton<ClientPlayer>.Singleton.mineNewDecorateDic[EBeautifySetting.VIPShowEffect] = emptyIndex;
                if (m_selectedBeautyEffectCard == w)
                {
                    ClickBeautyEffect(w);
                }
                break;
            default:
                Debug.Log("Unknown vip card type: " + w.Config.f_Type);
                break;
        }

        ResetCardWidgets();
    }

    #endregion
}
