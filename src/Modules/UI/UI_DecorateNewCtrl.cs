/*
 * Builds one card widget per entry from the beautify card config and lets the player preview,
 * equip, unequip and buy decorations in six slots: top, bottom, side, frame, background and merge.
 * Each card reports its clicks through the IHandler methods. Those methods update a per-slot
 * selected card, push the change to the preview controller ctrl through SetDecorate or
 * RemoveDecorate, and then call ResetCardWidgets, which redraws every card's selected and in-use
 * state. Equipped indexes live in the player's mineNewDecorateDic: Use and Cancel write it and
 * ResetCardWidgets reads it. Reset and ResetChanged rebuild the selection from a player
 * dictionary, and a purchase waits for a server reply that arrives as a messenger event.
 */
using UnityEngine;
using System.Collections.Generic;
using Common;
using Common.Messenger;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_DecorateNewCtrl : UI_BaseWidget, UI_DecorateCard.IHandler
    {
        /// <summary>
        /// Preview target: every selection change is mirrored here by SetDecorate or RemoveDecorate
        /// for the card's slot type.
        /// </summary>
        [SerializeField] private UI_BeautifyCardNewCtrl ctrl;
        /// <summary>
        /// Cloned once per config entry in Awake; each clone is initialised with this object as its
        /// handler.
        /// </summary>
        [SerializeField] private UI_DecorateCard m_cardTemplate;

        [SerializeField] private UIGrid m_Grid;

        private List<EffectAssetItem> m_assets = new List<EffectAssetItem>();

        /// <summary>
        /// The card currently chosen in each slot, or null when the slot is empty. There is one
        /// reference per EBeautifySetting value, so choosing a card replaces the earlier one of the
        /// same type. ResetCardWidgets and IsSelectedCard compare widgets against these by
        /// reference.
        /// </summary>
        private UI_DecorateCard m_selectedTopCard = null;
        private UI_DecorateCard m_selectedBottomCard = null;
        private UI_DecorateCard m_selectedLeftCard = null;

        private UI_DecorateCard m_selectedBorderCard = null;
        private UI_DecorateCard m_selectedBgCard = null;
        private UI_DecorateCard m_selectMergeCard = null;

        /// <summary>
        /// Config index per slot, overwritten by SetDefaultCard and ResetCardWidgets with values
        /// from a player dictionary; a slot missing from the dictionary yields 0. ResetCardWidgets
        /// marks a widget in use when its f_Index equals the value for its type.
        /// </summary>
        private ushort selectedTopIndex = 0;
        private ushort selectedBottomIndex = 0;
        private ushort selectedLeftIndex = 0;

        private ushort selectedBorderIndex = 0;
        private ushort selectedBgIndex = 0;
        private ushort selectMergeIndex = 0;

        /// <summary>
        /// All card widgets in creation order; exposed through AllCard so other controllers can
        /// unlock a card by its config index.
        /// </summary>
        private List<UI_DecorateCard> m_cardWidgets = new List<UI_DecorateCard>();
        public List<UI_DecorateCard> AllCard => m_cardWidgets;

        /// <summary>
        /// Card of the pending purchase, read by BuyDecorateResHandle when the reply arrives.
        /// </summary>
        private UI_DecorateCard m_buyCard;
        /// <summary>
        /// True while the purchase reply listener is registered, so repeated confirmations add it
        /// only once.
        /// </summary>
        private bool m_buyListening = false;

        private void Awake()
        {
            // Every entry becomes a card under the grid: the switch never changes the parent and
            // only logs f_Type values outside 0 to 5.
            List<Item_t_beautify_card> infos = Config_t_beautify_card.Singleton.GetMergeCard();
            for (int i = 0; i < infos.Count; i++)
            {
                Item_t_beautify_card info = infos[i];

                Transform parent = m_Grid.transform;

                switch (info.f_Type)
                {
                    case 5: parent = m_Grid.transform; break;
                    case 0: break;
                    case 1: break;
                    case 2: break;
                    case 3: break;
                    case 4: break;
                    default:
                        Debug.Log("Unknown decorate card type: " + info.f_Type);
                        break;
                }

                var item = m_cardTemplate.Instantiate(parent);
                item.Init(info, this);
                // The loop position becomes the object name; for example, the third entry is named
                // "2".
                item.name = i.ToString();
                item.Show = true;

                m_cardWidgets.Add(item);
            }
            
        }
        public void Reset()
        {
            // Restores the selection from mineDecorateDic, while ResetChanged does the same from
            // mineNewDecorateDic.
            SetDefaultCard(CSingleton<ClientData.ClientPlayer>.Singleton.mineDecorateDic);
        }

        public void ResetChanged()
        {
            SetDefaultCard(CSingleton<ClientData.ClientPlayer>.Singleton.mineNewDecorateDic);
        }

        /// <summary>
        /// For each of the six slots in turn, reads the stored index, finds the first widget with
        /// that f_Index and routes it through OnClick. The match is on index alone, whatever the
        /// widget's type. Because all selections are cleared first, OnClick selects the found card
        /// and applies it with SetDecorate, unless the same widget was already selected for an
        /// earlier slot in this pass. When no widget matches, OnClick only refreshes, and the
        /// following RemoveDecorate empties that slot in the preview.
        /// </summary>
        private void SetDefaultCard(Dictionary<JallaRa.EBeautifySetting, ushort> dic)
        {
            m_selectedTopCard = null;
            m_selectedBottomCard = null;
            m_selectedLeftCard = null;

            m_selectedBorderCard = null;
            m_selectedBgCard = null;
            m_selectMergeCard = null;

            // TryGetValue sets the out field to 0 when the key is missing, so 0 is then looked up
            // like any other index.
            dic.TryGetValue(JallaRa.EBeautifySetting.CardUp, out selectedTopIndex);
            var topCard = m_cardWidgets.Find(w => w.Config.f_Index == selectedTopIndex);
            ((UI_DecorateCard.IHandler)this).OnClick(topCard);
            if (topCard == null)
            {
                ctrl.RemoveDecorate(JallaRa.EBeautifySetting.CardUp);
            }

            dic.TryGetValue(JallaRa.EBeautifySetting.CardDown, out selectedBottomIndex);
            var bottomCard = m_cardWidgets.Find(w => w.Config.f_Index == selectedBottomIndex);
            ((UI_DecorateCard.IHandler)this).OnClick(bottomCard);
            if (bottomCard == null)
            {
                ctrl.RemoveDecorate(JallaRa.EBeautifySetting.CardDown);
            }

            dic.TryGetValue(JallaRa.EBeautifySetting.CardSide, out selectedLeftIndex);
            var leftCard = m_cardWidgets.Find(w => w.Config.f_Index == selectedLeftIndex);
            ((UI_DecorateCard.IHandler)this).OnClick(leftCard);
            if (leftCard == null)
            {
                ctrl.RemoveDecorate(JallaRa.EBeautifySetting.CardSide);
            }

            dic.TryGetValue(JallaRa.EBeautifySetting.CardFrame, out selectedBorderIndex);
            var borderCard = m_cardWidgets.Find(w => w.Config.f_Index == selectedBorderIndex);
            ((UI_DecorateCard.IHandler)this).OnClick(borderCard);
            if (borderCard == null)
            {
                ctrl.RemoveDecorate(JallaRa.EBeautifySetting.CardFrame);
            }

            dic.TryGetValue(JallaRa.EBeautifySetting.CardBackground, out selectedBgIndex);
            var bgCard = m_cardWidgets.Find(w => w.Config.f_Index == selectedBgIndex);
            ((UI_DecorateCard.IHandler)this).OnClick(bgCard);
            if (bgCard == null)
            {
                ctrl.RemoveDecorate(JallaRa.EBeautifySetting.CardBackground);
            }

            dic.TryGetValue(JallaRa.EBeautifySetting.CardMerge, out selectMergeIndex);
            var mergeCard = m_cardWidgets.Find(w => w.Config.f_Index == selectMergeIndex);
            ((UI_DecorateCard.IHandler)this).OnClick(mergeCard);
            if (mergeCard == null)
            {
                ctrl.RemoveDecorate(JallaRa.EBeautifySetting.CardMerge);

            }
        }

        /// <summary>
        /// Reloads the six indexes from mineNewDecorateDic, replacing any values SetDefaultCard
        /// read from mineDecorateDic. Each widget then gets two flags: selected when it is the
        /// referenced card of its slot, and in use when its f_Index equals that slot's stored
        /// index. Example: if mineNewDecorateDic holds 4 for CardFrame, every CardFrame widget with
        /// f_Index 4 shows as in use, even while another frame is selected. Widgets of a type
        /// outside the six cases get false for both flags.
        /// </summary>
        private void ResetCardWidgets()
        {
            CSingleton<ClientData.ClientPlayer>.Singleton.mineNewDecorateDic.TryGetValue(JallaRa.EBeautifySetting.CardUp, out selectedTopIndex);
            CSingleton<ClientData.ClientPlayer>.Singleton.mineNewDecorateDic.TryGetValue(JallaRa.EBeautifySetting.CardDown, out selectedBottomIndex);
            CSingleton<ClientData.ClientPlayer>.Singleton.mineNewDecorateDic.TryGetValue(JallaRa.EBeautifySetting.CardSide, out selectedLeftIndex);
            CSingleton<ClientData.ClientPlayer>.Singleton.mineNewDecorateDic.TryGetValue(JallaRa.EBeautifySetting.CardFrame, out selectedBorderIndex);
            CSingleton<ClientData.ClientPlayer>.Singleton.mineNewDecorateDic.TryGetValue(JallaRa.EBeautifySetting.CardBackground, out selectedBgIndex);
            CSingleton<ClientData.ClientPlayer>.Singleton.mineNewDecorateDic.TryGetValue(JallaRa.EBeautifySetting.CardMerge, out selectMergeIndex);

            for (int i = 0; i < m_cardWidgets.Count; ++i)
            {
                UI_DecorateCard widget = m_cardWidgets[i];

                bool selected = false;
                bool isUsing = false;

                switch (widget.type)
                {
                    case JallaRa.EBeautifySetting.CardUp:
                        selected = (m_selectedTopCard == widget);
                        isUsing = (selectedTopIndex == widget.Config.f_Index);
                        break;
                    case JallaRa.EBeautifySetting.CardDown:
                        selected = (m_selectedBottomCard == widget);
                        isUsing = (selectedBottomIndex == widget.Config.f_Index);
                        break;
                    case JallaRa.EBeautifySetting.CardSide:
                        selected = (m_selectedLeftCard == widget);
                        isUsing = (selectedLeftIndex == widget.Config.f_Index);
                        break;
                    case JallaRa.EBeautifySetting.CardFrame:
                        selected = (m_selectedBorderCard == widget);
                        isUsing = (selectedBorderIndex == widget.Config.f_Index);
                        break;
                    case JallaRa.EBeautifySetting.CardBackground:
                        selected = (m_selectedBgCard == widget);
                        isUsing = (selectedBgIndex == widget.Config.f_Index);
                        break;
                    case JallaRa.EBeautifySetting.CardMerge:
                        selected = (m_selectMergeCard == widget);
                        isUsing = (selectMergeIndex == widget.Config.f_Index);
                        break;
                }

                widget.Reset(selected, isUsing);
            }
        }

        private void OnDestroy()
        {
            for (int i = 0; i < m_assets.Count; ++i)
            {
                m_assets[i].Destroy();
            }
        }

        /// <summary>
        /// Makes card the selection for its own slot, replacing any earlier one; a type outside the
        /// six slots changes nothing.
        /// </summary>
        private void InitSelectedCard(UI_DecorateCard card)
        {
            switch (card.type)
            {
                case JallaRa.EBeautifySetting.CardUp:
                    m_selectedTopCard = card;
                    break;
                case JallaRa.EBeautifySetting.CardDown:
                    m_selectedBottomCard = card;
                    break;
                case JallaRa.EBeautifySetting.CardSide:
                    m_selectedLeftCard = card;
                    break;
                case JallaRa.EBeautifySetting.CardFrame:
                    m_selectedBorderCard = card;
                    break;
                case JallaRa.EBeautifySetting.CardBackground:
                    m_selectedBgCard = card;
                    break;
                case JallaRa.EBeautifySetting.CardMerge:
                    m_selectMergeCard = card;
                    break;
            }
        }

        /// <summary>
        /// Empties the slot of card's type, whichever card is currently selected there.
        /// </summary>
        private void RemoveSelectedCard(UI_DecorateCard card)
        {
            switch (card.type)
            {
                case JallaRa.EBeautifySetting.CardUp:
                    m_selectedTopCard = null;
                    break;
                case JallaRa.EBeautifySetting.CardDown:
                    m_selectedBottomCard = null;
                    break;
                case JallaRa.EBeautifySetting.CardSide:
                    m_selectedLeftCard = null;
                    break;
                case JallaRa.EBeautifySetting.CardFrame:
                    m_selectedBorderCard = null;
                    break;
                case JallaRa.EBeautifySetting.CardBackground:
                    m_selectedBgCard = null;
                    break;
                case JallaRa.EBeautifySetting.CardMerge:
                    m_selectMergeCard = null;
                    break;
            }
        }

        /// <summary>
        /// Compares by reference against the slot of card's type; any other type returns false.
        /// </summary>
        private bool IsSelectedCard(UI_DecorateCard card)
        {
            switch (card.type)
            {
                case JallaRa.EBeautifySetting.CardUp:
                    return this.m_selectedTopCard == card;
                case JallaRa.EBeautifySetting.CardDown:
                    return this.m_selectedBottomCard == card;
                case JallaRa.EBeautifySetting.CardSide:
                    return this.m_selectedLeftCard == card;
                case JallaRa.EBeautifySetting.CardFrame:
                    return this.m_selectedBorderCard == card;
                case JallaRa.EBeautifySetting.CardBackground:
                    return this.m_selectedBgCard == card;
                case JallaRa.EBeautifySetting.CardMerge:
                    return this.m_selectMergeCard == card;
            }
            return false;
        }

        /// <summary>
        /// Toggles: clicking a slot's selected card removes its decoration and empties the slot,
        /// while clicking any other card applies it and makes it the slot's selection. Only the
        /// preview and the selection change; the stored in-use index is not touched. A null card
        /// skips straight to the refresh, which SetDefaultCard relies on when no widget matches.
        /// </summary>
        void UI_DecorateCard.IHandler.OnClick(UI_DecorateCard w)
        {
            if (w != null)
            {
                if (IsSelectedCard(w))
                {
                    ctrl.RemoveDecorate(w.type);
                    RemoveSelectedCard(w);
                }
                else
                {
                    ctrl.SetDecorate(w.type, w.Config);
                    InitSelectedCard(w);
                }
            }

            ResetCardWidgets();
        }

        /// <summary>
        /// Equips the card by storing its index in mineNewDecorateDic under its type, so the
        /// refresh marks it in use; it is also previewed and selected.
        /// </summary>
        void UI_DecorateCard.IHandler.Use(UI_DecorateCard w)
        {
            if (w != null)
            {
                CSingleton<ClientData.ClientPlayer>.Singleton.mineNewDecorateDic[w.type] = (ushort)w.Config.f_Index;
                ctrl.SetDecorate(w.type, w.Config);
                InitSelectedCard(w);
            }

            ResetCardWidgets();
        }

        /// <summary>
        /// Unequips the card by storing 0 for its type, then removes the preview and clears the
        /// slot.
        /// </summary>
        void UI_DecorateCard.IHandler.Cancel(UI_DecorateCard w)
        {
            if (w != null)
            {
                CSingleton<ClientData.ClientPlayer>.Singleton.mineNewDecorateDic[w.type] = 0;
                ctrl.RemoveDecorate(w.type);
                RemoveSelectedCard(w);
            }

            ResetCardWidgets();
        }

        /// <summary>
        /// Asks for confirmation first; only on OK does it register the reply listener and call the
        /// card's own Buy. m_buyCard is set before the dialog opens, so a later Buy call replaces
        /// it, and the reply is then applied to that later card.
        /// </summary>
        void UI_DecorateCard.IHandler.Buy(UI_DecorateCard w)
        {
            if (w != null)
            {
                m_buyCard = w;
                UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("是否购买该气泡"), () =>
                {
                    if (!m_buyListening)
                    {
                        m_buyListening = true;
                        Messenger<uint>.AddListener("OnBuyDecorateResHandle", BuyDecorateResHandle);
                    }
                    w.Buy();
                });
            }
        }

        private void BuyDecorateResHandle(uint code)
        {
            // The listener is removed on every reply, so each confirmed purchase registers it
            // again through the m_buyListening guard.
            Messenger<uint>.RemoveListener("OnBuyDecorateResHandle", BuyDecorateResHandle);
            m_buyListening = false;
            // A code of 0 counts as success: the card is unlocked on screen and added to the
            // player's unlocks, keyed by its type as a byte and its index. Any other code is shown
            // as a tip looked up by the code's text.
            if (code == 0)
            {
                m_buyCard.Unlock();
                CSingleton<ClientData.ClientPlayer>.Singleton.AddUnlockBeautify((byte)m_buyCard.type, (ushort)m_buyCard.Config.f_Index);
                m_buyCard = null;
                UIMessageMgr.ShowMessageTipsById("购买成功");
            }
            else
            {
                UIMessageMgr.ShowMessageTipsById(code.ToString());
            }
        }
    }
}
