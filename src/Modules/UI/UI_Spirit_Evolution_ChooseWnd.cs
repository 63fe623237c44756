/*
 * Popup that lists the consumables that could be spent to evolve a target spirit, in a wrapped
 * scroll view of cell rows. InitWndOnAwake hooks the row callback. OnShowWnd then stores the
 * target and the selection list, prepares the rows and builds ItemDataList before setting the item
 * range, because row initialisation reads ItemDataList. Cells edit the selection list in place,
 * and confirming broadcasts that same list.
 */
using System.Collections.Generic;
using UnityEngine;
using ClientData;
using JallaRa.Network.Utility;
using System.Linq;
using Common.Messenger;

namespace Modules.UI
{
    public class UI_Spirit_Evolution_ChooseWnd : UI_PopupWnd
    {
        [SerializeField]
        UIScrollView scrollView;
        [SerializeField]
        UI_Spirit_Evolution_ChooseCellRow cell_Row;
        [SerializeField]
        UIWrapContentHelper contentHelper;
        [SerializeField]
        UITextureEx bg;
        [SerializeField]
        GameObject empty_Hint;

        /// <summary>
        /// Rebuilt on every show, so it holds fresh consumable objects each time the window opens.
        /// </summary>
        List<ClientSpiritEvolutionConsumble> ItemDataList;
        /// <summary>
        /// The same list object that arrived in SpiritEvolutionInfo.consumables. Cells add to it
        /// and remove from it directly, so every change is visible to whoever holds that list.
        /// </summary>
        public List<ClientSpiritEvolutionConsumble> list_SelectedConsumable;
        ClientSpiritData spiritNeedEvolute;

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_spirit_evolution_choosewnd;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            contentHelper.onInitItem = OnInitializeItem;
        }

        /// <summary>
        /// Opens the window only for a non-null info, passing it as extra data that OnShowWnd casts
        /// back. A null info only writes a log line.
        /// </summary>
        public static void Create(SpiritEvolutionInfo spiritEvolutionInfo)
        {
            if (spiritEvolutionInfo != null)
            {
                UIManager.ShowUISync(UIFlag.ui_spirit, UIFlag.ui_spirit_evolution_choosewnd, UIFlag.ui_spirit_evolution_choosewnd, false, spiritEvolutionInfo);
            }
            else
            {
                Debug.Log("selected spirit is missing");
            }
        }

        protected override void OnClickBtnOk(GameObject go)
        {
            // The current selection is broadcast before the base OK handling runs.
            Messenger<List<ClientSpiritEvolutionConsumble>>.Broadcast("Str_OnConfirmSpiritEvolutionConsumables", list_SelectedConsumable);
            base.OnClickBtnOk(go);
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            // Casts with "as", so ExData is expected to be a SpiritEvolutionInfo.
            SpiritEvolutionInfo sei = wndData.ExData as SpiritEvolutionInfo;
            spiritNeedEvolute = sei.targetSpirit;
            list_SelectedConsumable = sei.consumables;
            bg.SetMainTexture("CommonTex/", "panel_bg_new");
            // The row clones must exist before SetItemRange, because the wrap callback indexes
            // cellRows.
            InitCellPrefab();
            ItemDataList = LoadItemDataList();
            contentHelper.SetItemRange(ItemDataList.Count);
            contentHelper.ResetPanelAndClildPos();
            empty_Hint.SetActive(ItemDataList.Count == 0);
        }

        /// <summary>
        /// Clones the row prefab only once. The component order follows the order returned by
        /// PrepareCell, which OnInitializeItem relies on through wrapIndex.
        /// </summary>
        void InitCellPrefab()
        {
            if (!contentHelper.WasInitPrefab)
            {
                var cloneObjs = contentHelper.PrepareCell(cell_Row.gameObject);
                for (int i = 0; i < cloneObjs.Count; i++)
                {
                    cellRows.Add(cloneObjs[i].GetComponent<UI_Spirit_Evolution_ChooseCellRow>());
                }
            }
        }

        /// <summary>
        /// Indexed by wrapIndex in OnInitializeItem.
        /// </summary>
        List<UI_Spirit_Evolution_ChooseCellRow> cellRows = new List<UI_Spirit_Evolution_ChooseCellRow>();

        void OnInitializeItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            // for safty don't want to have a lot operation on this func
            cellRows[wrapIndex].InitData(minIndex, maxIndex, ItemDataList, this);
        }


        /// <summary>
        /// Spirit consumables come first. Only a Level3 target also gets item stacks appended after
        /// them.
        /// </summary>
        List<ClientSpiritEvolutionConsumble> LoadItemDataList()
        {
            List<ClientSpiritEvolutionConsumble> allConsumableList = new List<ClientSpiritEvolutionConsumble>();
            List<ClientSpiritData> allSpiritList = CSingleton<ClientSpirit>.Singleton.GetAllOwnedSpiritList();
            allConsumableList = CreateConsumables_Spirit(spiritNeedEvolute.StarLevel, allSpiritList);

            if (spiritNeedEvolute.StarLevel == eSpiritStarLevel.Level3)
            {
                // The break config is found by the target's group, and f_MaterialItem is read as a
                // comma-separated id followed by a per-stack count.
                var config = Config_t_spirit_break.Singleton.Array.FirstOrDefault(x => x.f_SpiritID == spiritNeedEvolute.Config.f_Group);
                var itemId = uint.Parse(config.f_MaterialItem.Split(',')[0]);
                var itemCount = uint.Parse(config.f_MaterialItem.Split(',')[1]);
                var allItemCount = (int)CSingleton<ClientItem>.Singleton.GetItemAllCount(itemId);
                int tempForStackIndex = 0;
                // Splits the owned amount into stacks that share the same quantityPerStack. For
                // example, 7 items with a count of 3 give stacks of 3, 3 and 1 with stackIndex 0,
                // 1 and 2. The remainder then becomes -2 and the loop ends.
                while (allItemCount > 0)
                {
                    if (allItemCount - itemCount > 0)
                    {
                        var item = ClientItemData.CreateItem(itemId, itemCount);
                        allConsumableList.Add(new ClientSpiritEvolutionConsumble(item, itemCount, tempForStackIndex));
                    }
                    else
                    {
                        var item = ClientItemData.CreateItem(itemId, (uint)allItemCount);
                        allConsumableList.Add(new ClientSpiritEvolutionConsumble(item, itemCount, tempForStackIndex));
                    }
                    allItemCount = allItemCount - (int)itemCount;
                    tempForStackIndex++;
                }
            }

            return allConsumableList;
        }


        #region spirit

        /// <summary>
        /// Keeps owned spirits with the same star level as the target, leaving out the target
        /// itself by SingleID. A Level3 target also requires the same ConfigID. Results are sorted
        /// by CurrentExp, lowest first.
        /// </summary>
        List<ClientSpiritEvolutionConsumble> CreateConsumables_Spirit(eSpiritStarLevel spiritStarLevel, List<ClientSpiritData> source)
        {
            List<ClientSpiritEvolutionConsumble> result = new List<ClientSpiritEvolutionConsumble>();
            if (spiritStarLevel != eSpiritStarLevel.Level3)
            {
                foreach (var tempComparisonSource in source)
                {
                    if (tempComparisonSource.StarLevel == spiritStarLevel && 
                        tempComparisonSource.SingleID != spiritNeedEvolute.SingleID)
                    {
                        result.Add(new ClientSpiritEvolutionConsumble(tempComparisonSource));
                    }
                }
            }
            else
            {
                foreach (var tempComparisonSource in source)
                {
                    if (tempComparisonSource.StarLevel == spiritStarLevel &&
                        tempComparisonSource.SingleID != spiritNeedEvolute.SingleID &&
                        tempComparisonSource.ConfigID == spiritNeedEvolute.ConfigID)
                    {
                        result.Add(new ClientSpiritEvolutionConsumble(tempComparisonSource));
                    }
                }
            }
            return result.OrderBy(x => x.spiritData.CurrentExp).ToList();
        }

        #endregion
    }
}
