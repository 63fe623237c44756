/*
 * Displays one evolution consumable, either an owned spirit or a stack of material items, and adds
 * it to or removes it from the owning window's shared selection list when clicked. ShowUI has to
 * run before any click, because it sets the consumable and the controller that the click handler
 * and CheckIsSelected read. Spirits are matched to selection entries by SingleID and item stacks
 * by stackIndex, so entries count as the same even when they are different objects. The selection
 * is capped at three entries, and the highlight is always recomputed from the list.
 */
using System.Collections.Generic;
using Common.Messenger;
using UnityEngine;
using JallaRa.Network.Utility;
using ClientData;

namespace Modules.UI
{
    public class UI_Spirit_Evolution_Cell : MonoBehaviour
    {
        [SerializeField]
        UILabel lbl_Name;
        [SerializeField]
        List<GameObject> list_StarLevel;
        [SerializeField]
        UITextureEx tex_Icon;
        [SerializeField]
        GameObject icon_Break;
        [SerializeField]
        UILabel lbl_Level;
        [SerializeField]
        UILabel lbl_Count;
        [SerializeField]
        GameObject icon_InTeam;
        [SerializeField]
        GameObject icon_Lock;
        [SerializeField]
        GameObject icon_IsBreak;
        [SerializeField]
        GameObject choosingEffect;
        [SerializeField]
        GameObject sprite_Grey;
        [SerializeField]
        UIGrid grid_SpiritState;

        /// <summary>
        /// Set by ShowUI. This is the consumable the cell shows, and it is compared against the
        /// selection list by SingleID for spirits or by stackIndex for item stacks.
        /// </summary>
        ClientSpiritEvolutionConsumble consumable;
        /// <summary>
        /// The owning window. Its list_SelectedConsumable is the shared selection that this cell
        /// reads and edits in place.
        /// </summary>
        UI_Spirit_Evolution_ChooseWnd controller;

        void Awake()
        {
            UIEventListener.Get(gameObject).onClick = OnSelectConsumable;
        }

        #region msg

        void OnSelectConsumable(GameObject go)
        {
            // The grey overlay is switched on only for item stacks smaller than quantityPerStack,
            // so a partial stack ignores clicks and cannot be selected.
            if (sprite_Grey.activeSelf)
            {
                return;
            }
            // Spirits that are in a team or locked are refused with a tip before the selection
            // list is touched.
            if (consumable.isSpirit && consumable.spiritData.m_bTeam)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("此精灵处于编队中，无法被进化消耗"));
                return;
            }

            if (consumable.isSpirit && consumable.spiritData.m_bLock)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("此精灵已锁定，无法被进化消耗"));
                return;
            }

            // Deselect removes the matching entry found in the list, not this cell's own instance.
            // The list may hold objects from an earlier opening, because the window builds fresh
            // consumables every time it is shown.
            if (CheckIsSelected())
            {
                ClientSpiritEvolutionConsumble tempConsumble = new ClientSpiritEvolutionConsumble();

                if (consumable.isSpirit)
                {
                    foreach (ClientSpiritEvolutionConsumble tempComparisonSource in controller.list_SelectedConsumable)
                    {
                        if (tempComparisonSource.spiritData.SingleID == consumable.spiritData.SingleID)
                        {
                            tempConsumble = tempComparisonSource;
                            break;
                        }
                    }
                }
                else
                {
                    foreach (ClientSpiritEvolutionConsumble tempComparisonSource in controller.list_SelectedConsumable)
                    {
                        if (tempComparisonSource.stackIndex == this.consumable.stackIndex)
                        {
                            tempConsumble = tempComparisonSource;
                            break;

                        }
                    }
                }

                if (tempConsumble != null)
                {
                    controller.list_SelectedConsumable.Remove(tempConsumble);
                }
            }
            else
            {
                // At most three consumables can be selected. A fourth click only shows a tip and
                // leaves the list unchanged.
                if (controller.list_SelectedConsumable.Count < 3)
                {
                    controller.list_SelectedConsumable.Add(consumable);
                }
                else
                {
                    UIMessageMgr.ShowMessageTips(Localization.Get("已经选择足够数量材料，不可继续选择")) ;
                }
            }

            // The highlight is read back from the list instead of being toggled, so it stays
            // correct even when the click changed nothing.
            choosingEffect.SetActive(CheckIsSelected());
        }

        #endregion



        /// <summary>
        /// The highlight is set after LoadInfo because LoadInfo begins with ClearInfo, which hides
        /// it.
        /// </summary>
        public void ShowUI(ClientSpiritEvolutionConsumble consumable,UI_Spirit_Evolution_ChooseWnd controller)
        {
            this.consumable = consumable;
            this.controller = controller;
            gameObject.SetActive(true);
            LoadInfo();
            choosingEffect.SetActive(CheckIsSelected());
        }

        public void HideUI()
        {
            ClearInfo();
            gameObject.SetActive(false);
        }


        private void LoadInfo()
        {
            ClearInfo();
            if (consumable.isSpirit)
            {
                ClientSpiritData spiritData = consumable.spiritData;
                lbl_Name.text = spiritData.SpiritName;

                // The enum value cast to byte is the number of star objects switched on, starting
                // from the front of list_StarLevel. The list needs at least that many entries.
                for (byte i = 0; i < (byte)spiritData.StarLevel; i++)
                {
                    list_StarLevel[i].SetActive(true);
                }

                tex_Icon.SetMainTexture("ItemIcon/", spiritData.Config.f_SpiritResources);
                tex_Icon.gameObject.SetActive(true);
                // For example, a level 12 spirit shows "Lv12".
                lbl_Level.text = string.Format("Lv{0}", spiritData.CurrentLevel.ToString());
                lbl_Level.gameObject.SetActive(true);

                icon_InTeam.SetActive(spiritData.m_bTeam);
                icon_Lock.SetActive(spiritData.m_bLock);
                icon_IsBreak.SetActive(spiritData.m_bBreak);
                // The grid is repositioned after the status icons are toggled, so that only the
                // visible icons are laid out.
                grid_SpiritState.Reposition();
            }
            else {
                ClientItemData itemData = consumable.itemData ;
                Item_t_item itemConfig = Config_t_item.Singleton.GetConfig(itemData.ItemID);
                lbl_Name.text = itemConfig.f_Name;
                // Shows the stack size against the full stack size. For example, a last partial
                // stack of 1 with 3 per stack reads "1/3".
                lbl_Count.text = string.Format("{0}/{1}", itemData.Count, this.consumable.quantityPerStack);
                lbl_Count.gameObject.SetActive(true);
                tex_Icon.SetMainTexture("ItemIcon/", itemConfig.f_IconName);
                tex_Icon.gameObject.SetActive(true);

                // A stack below full size is greyed out, which blocks selection in
                // OnSelectConsumable. With the numbers above, 1 < 3 gives grey.
                sprite_Grey.SetActive(itemData.Count < consumable.quantityPerStack);
            }
        }


        /// <summary>
        /// Scans the whole selection list for an entry with the same identity key as this cell's
        /// consumable, using SingleID for spirits and stackIndex for item stacks.
        /// </summary>
        bool CheckIsSelected()
        {
            if (consumable.isSpirit)
            {
                foreach (ClientSpiritEvolutionConsumble tempComparisonSource in controller.list_SelectedConsumable)
                {
                    if (tempComparisonSource.spiritData.SingleID == consumable.spiritData.SingleID)
                    {
                        return true;
                    }
                }
            }
            else {
                foreach (ClientSpiritEvolutionConsumble tempComparisonSource in controller.list_SelectedConsumable)
                {
                    if (tempComparisonSource.stackIndex == this.consumable.stackIndex)
                    {
                        return true;
                    
                    }
                }
            }
            return false;
        }


        /// <summary>
        /// Resets every widget to empty or hidden, so a pooled cell reused for another consumable
        /// keeps nothing from the previous one. icon_Break is switched off here and never switched
        /// on.
        /// </summary>
        void ClearInfo()
        {
            lbl_Name.text = "";
            foreach (var go in list_StarLevel)
            {
                go.SetActive(false);
            }
            tex_Icon.gameObject.SetActive(false);
            icon_Break.SetActive(false);
            lbl_Level.text = "";
            lbl_Level.gameObject.SetActive(false);
            lbl_Count.text = "";
            lbl_Count.gameObject.SetActive(false);
            icon_InTeam.SetActive(false);
            icon_Lock.SetActive(false);
            icon_IsBreak.SetActive(false);
            choosingEffect.SetActive(false);
            sprite_Grey.SetActive(false);
        }
    }
}
