/*
 * Runs a VIP customization panel built from UI_VipCardWidget cards. Awake clones one card per VIP
 * animation table row into the room, dance or effect grid by type. Reset gives the panel its
 * preview character and preselects cards from the saved settings. Clicks preview a card, either as
 * a looping model animation or as an attached effect prefab. UseAnim and StopAnim set or clear the
 * pending index for the card's slot, and every handler ends by redrawing all cards through
 * ResetCardWidgets. Loaded assets and spawned effects are cached and freed in OnDestroy.
 */
using ClientData;
using Common;
using Common.Messenger;
using Modules.UI;
using JallaRa;
using JallaRa.Network.Utility;
using UnityEngine;
using System.Collections.Generic;

public class UI_VipSettingWidget : UI_BaseWidget, UI_VipCardWidget.IHandler
{
    [SerializeField]
    private UI_VipCardWidget m_cardTemplate;
    [SerializeField]
    private UIGrid m_effect;
    [SerializeField]
    private UIGrid m_roomAction;
    [SerializeField]
    private UIGrid m_danceAction;


    /// <summary>
    /// Both animation types share this selection, so picking a dance card drops a selected
    /// room-entry card.
    /// </summary>
    private UI_VipCardWidget m_selectedAnimCard;
    /// <summary>
    /// Kept apart from the animation selection, so one effect and one animation can be previewed at
    /// once.
    /// </summary>
    private UI_VipCardWidget m_selectedBeautyEffectCard;	// 主界面的特效会与Character重叠

    private NewPlayer.UIPlayer m_selfCharacter;
    /// <summary>
    /// Loaded effect assets, each destroyed in OnDestroy.
    /// </summary>
    private List<EffectAssetItem> m_assets = new List<EffectAssetItem>();
    /// <summary>
    /// Maps a resource name to its spawned effect object, so a repeat selection reuses the object.
    /// </summary>
    private Dictionary<string, GameObject> m_beautyEffects = new Dictionary<string, GameObject>();
    private List<UI_VipCardWidget> m_cardWidgets = new List<UI_VipCardWidget>();

    void Awake()
    {
        Item_t_vip_animation[] items = Config_t_vip_animation.Singleton.Array;
        for (int i = 0; i < items.Length; i++)
        {
            Item_t_vip_animation item = items[i];
            // Default parent, kept when the type is unknown and only logged.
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

            UI_VipCardWidget widget = m_cardTemplate.Instantiate<UI_VipCardWidget>(parent);
            widget.Init(item, this);
            // The row position becomes the name; for example, the first card is "0".
            widget.name = i.ToString();
            widget.Show = true;

            m_cardWidgets.Add(widget);
        }
    }

    /// <summary>
    /// Stops the preview and hides effects when the panel is hidden. Reset later clears and
    /// reapplies the selection.
    /// </summary>
    void OnDisable()
    {
        if (m_selfCharacter != null && m_selfCharacter.model != null)
        {
            m_selfCharacter.model.StopAnim();
        }

        HideBeautyEffect();
    }

    /// <summary>
    /// Call this after Awake; the preselection searches the cards Awake built.
    /// </summary>
    public void Reset(NewPlayer.UIPlayer selfCharacter)
    {
        m_selfCharacter = selfCharacter;
        SetDefaultCard(CSingleton<ClientPlayer>.Singleton.mineDecorateDic);
    }

    /// <summary>
    /// 设置默认选中的装扮
    /// </summary>
    /// <param name="dic"></param>
    private void SetDefaultCard(Dictionary<EBeautifySetting, ushort> dic)
    {
        // Cleared so that OnClick selects the card instead of toggling it off.
        m_selectedAnimCard = null;
        ushort selectedEnterRoomIndex;
        dic.TryGetValue(EBeautifySetting.VIPRoomAction, out selectedEnterRoomIndex);
        // First room-entry card with this index; null just refreshes the cards.
        UI_VipCardWidget defaultCard = m_cardWidgets.Find(w => w.Config.f_Type == 0 && w.Config.f_Index == selectedEnterRoomIndex);
        ((UI_VipCardWidget.IHandler)this).OnClick(defaultCard);

        // The effect card follows the same steps, and its OnClick refreshes the cards again.
        m_selectedBeautyEffectCard = null;
        ushort selectedBeautyEffectIndex;
        dic.TryGetValue(EBeautifySetting.VIPShowEffect, out selectedBeautyEffectIndex);
        UI_VipCardWidget defaultBeaytyEffectCard = m_cardWidgets.Find(w => w.Config.f_Type == 2 && w.Config.f_Index == selectedBeautyEffectIndex);
        ((UI_VipCardWidget.IHandler)this).OnClick(defaultBeaytyEffectCard);
    }

    /// <summary>
    /// Stops the preview, then destroys every loaded asset and every cached effect object.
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
    }

    #region HANDLER

    /// <summary>
    /// Routes type 2 to the effect toggle and any other type to the animation toggle. A null card
    /// only refreshes the marks.
    /// </summary>
    void UI_VipCardWidget.IHandler.OnClick(UI_VipCardWidget w)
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
    /// Hides each cached effect, skipping objects Unity reports as destroyed.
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
    /// A second click on the selected card deselects it. Hiding all effects first keeps at most one
    /// visible.
    /// </summary>
    private void ClickBeautyEffect(UI_VipCardWidget w)
    {
        GameObject effectObj;
        m_selectedBeautyEffectCard = m_selectedBeautyEffectCard == w ? null : w;
        HideBeautyEffect();

        if (m_selectedBeautyEffectCard == null)
        {
            return;
        }

        // An effect already spawned for this resource is simply shown again.
        if (m_beautyEffects.TryGetValue(w.Config.f_Resource, out effectObj))
        {
            effectObj.SetActive(true);
            return;
        }

        // Otherwise the asset is loaded, with the wait indicator shown until the load callback
        // runs.
        var asset = new EffectAssetItem(EffectAssetHelp.Subfolder_Scene, w.Config.f_Resource);
        m_assets.Add(asset);
        UIMessageMgr.ShowMsgWait(true);
        asset.Load(() =>
        {
            UIMessageMgr.ShowMsgWait(false);
            // The effect is attached to the player model at zero offset and unit scale.
            effectObj = GameObject.Instantiate(asset.Prefab, m_selfCharacter.PlayerModelTrans) as GameObject;
            effectObj.transform.localPosition = Vector3.zero;
            effectObj.transform.localScale = Vector3.one;
            effectObj.SetActive(true);
            // The cache key is asset.Name, while the lookup uses f_Resource, so the two must match
            // for reuse.
            m_beautyEffects.Add(asset.Name, effectObj);
        });
    }

    /// <summary>
    /// Toggles the animation selection; the model loops the resource animation when selected and
    /// stops when cleared. Without a character only the field changes.
    /// </summary>
    private void ClickAnimCard(UI_VipCardWidget w)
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
    /// Selected compares each card with the preview fields. In use compares its index with the
    /// pending settings, where a missing key counts as 0. Types other than 0 and 1 fall into the
    /// effect branch.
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
            UI_VipCardWidget cardWidget = m_cardWidgets[i];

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
    /// Records the card as the pending choice for its slot and previews it. The preview call is
    /// skipped when the card is already selected, since the click methods toggle.
    /// </summary>
    void UI_VipCardWidget.IHandler.UseAnim(UI_VipCardWidget w)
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
    /// Clears the slot's pending index to 0 and turns off the preview only when this card is the
    /// selected one, because the click methods toggle.
    /// </summary>
    void UI_VipCardWidget.IHandler.StopAnim(UI_VipCardWidget w)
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
