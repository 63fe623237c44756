/*
 * Shows a preview of the rewards a wishing-well theme can give, and lets the player try those
 * items on a 3D copy of their own character. Show asks the server for the theme's draw count, and
 * only in the reply does it build the reward list from the drop tables that match the player's
 * sex, mark the special-display items, fill the scrolling rows and load the model. Rows call back
 * into OnClickItem, which keeps the fitting state, the model, the ride button and the
 * lovers-outfit button in step. Hide reverses all of this and deactivates the panel after a short
 * delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ClientData;
using JallaRa.Network.Utility;
using JallaRa;
using NewPlayer;

namespace Modules.UI
{
    public sealed class UI_WishingWellPreview : MonoBehaviour
    {
        [SerializeField] GameObject m_BtnRefreshModel;
        [SerializeField] GameObject m_PrefabCellRow;
        [SerializeField] UISprite m_BtnRideDown;
        [SerializeField] UIWrapContentHelper m_WrapContentHelp;
        [SerializeField] UIScrollView m_CellView;
        [SerializeField] UICharacterTextureCtrl m_CharacterCtrl;
        [SerializeField] TweenPosition m_leftRoot;
        [SerializeField] TweenPosition m_rightRoot;
        [SerializeField] GameObject btnLoversCloths;


        /// <summary>
        /// Filled once from the wrap helper's prepared cells and indexed by wrapIndex, so its order
        /// must match the cells the helper returns.
        /// </summary>
        List<UI_Cell_WishPreviewRow> m_ListItemRow = new List<UI_Cell_WishPreviewRow>();
        /// <summary>
        /// Shared with every row and cleared only in Hide, so the duplicate check in Show also sees
        /// any entries still left in the list.
        /// </summary>
        List<ClientItemData> m_RewardList = new List<ClientItemData>();
        private int m_MaxDataCount;
        public ClientItemData m_NowSelectedItem;
        BagFittingClothesLogic m_FittingClothes;
        /// <summary>
        /// Keys are the special-display item IDs; every value is true, so only whether a key is
        /// present matters.
        /// </summary>
        Dictionary<uint, bool> m_DicOutOfPrintID = new Dictionary<uint, bool>();

        //自己的角色
        UIPlayer selfCharacter;
        uint m_themeID;
        uint m_count;
        /// <summary>
        /// Show sets this back to true only when the starting outfit has a vehicle; otherwise it
        /// keeps its previous value.
        /// </summary>
        bool isRideOn = true;
        /// <summary>
        /// Written by HasLoversCloths and passed to the lovers window when its button is clicked.
        /// </summary>
        uint loversShowIndex = 0;
        public uint ThemeID { get { return m_themeID; } }

        public uint WishCount { get { return m_count; } }

        void Awake()
        {
            UIEventListener.Get(m_BtnRefreshModel).onClick = OnClickBtnRefreshModel;
            UIEventListener.Get(m_BtnRideDown.cachedGameObject).onClick = OnClickBtnRideDown;
            UIEventListener.Get(this.btnLoversCloths).onClick = OnClickBtnLoversCloths;
            m_WrapContentHelp.onInitItem = OnInitializeItem;
            m_FittingClothes = new BagFittingClothesLogic();
        }

        public void Show(uint themeID)
        {
            // Request type 1 with the theme ID; all setup runs in the reply callback, so the panel
            // stays inactive until the server answers.
            var req = new GameMsg_C2S_Item_GetDrawCount();
            req.m_nType = 1;
            req.m_nID = themeID;
            Common.AppInterface.ClientHandle.SendMsg_GetDrawCount(req, (GameMsg_S2C_Item_GetDrawCountRes res) =>
            {
                this.gameObject.SetActive(true);
                m_leftRoot.PlayForward();
                m_rightRoot.PlayForward();
                m_themeID = themeID;
                m_count = res.m_nCount;

                //  设置奖励列表
                string dropId;
                string specDisplayId = null;
                Item_t_wish_pool wishingPoolConfig = Config_t_wish_pool.Singleton.GetConfig(themeID);
                // Boys get the male drop and display lists; every other sex gets the female ones.
                if (CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex == Sex_Type.Boy)
                {
                    dropId = wishingPoolConfig.f_RoutineDropMaleID;
                    specDisplayId = wishingPoolConfig.f_SpecialDisplayMaleID;
                }
                else
                {
                    dropId = wishingPoolConfig.f_RoutineDropFemaleID;
                    specDisplayId = wishingPoolConfig.f_SpecialDisplayFemaleID;
                }
                // Empty parts are kept, so every part must parse as a uint; a value such as
                // "12||13" would make uint.Parse throw on the empty part.
                string[] dropIdArr = dropId.Split('|');
                for (int i = 0; i < dropIdArr.Length; i++)
                {
                    Item_t_drop dropData = Config_t_drop.Singleton.GetConfig(uint.Parse(dropIdArr[i]));
                    for (int j = 0; j < dropData.m_DropData.Count; j++)
                    {
                        // An entry counts as a duplicate only if both item ID and hold time match;
                        // item 5 with hold time 0 in two drop tables is added once, but item 5
                        // with hold time 7 gets its own entry.
                        int NowResultItemIndex = m_RewardList.FindIndex((item) => { return item.ItemID == dropData.m_DropData[j].ItemID && item.MatureTimestamp == dropData.m_DropData[j].HoldTime; });
                        if (NowResultItemIndex < 0)
                        {
                            m_RewardList.Add(ClientItemData.CreateItem(dropData.m_DropData[j].ItemID, (uint)dropData.m_DropData[j].ItemCount, (int)dropData.m_DropData[j].HoldTime));
                        }
                    }
                }
                // Used as the item range for the wrap helper, so it must be set after the whole
                // list is built.
                m_MaxDataCount = m_RewardList.Count;

                //  设置限量服饰
                string[] specialCloths = specDisplayId.Split(new char[] { '|' }, System.StringSplitOptions.RemoveEmptyEntries);
                m_DicOutOfPrintID.Clear();
                for (int i = 0, count = specialCloths.Length; i < count; i++)
                {
                    // Dictionary.Add throws on a key it already holds, so the config must not
                    // repeat an ID.
                    m_DicOutOfPrintID.Add(uint.Parse(specialCloths[i]), true);
                }

                // Cells are created only on the first Show; later calls reuse the rows already
                // collected.
                if (!m_WrapContentHelp.WasInitPrefab)
                {
                    List<GameObject> ListPrefab = m_WrapContentHelp.PrepareCell(m_PrefabCellRow);
                    for (int i = 0, count = ListPrefab.Count; i < count; i++)
                    {
                        UI_Cell_WishPreviewRow cellRow = ListPrefab[i].GetComponent<UI_Cell_WishPreviewRow>();
                        if (cellRow)
                        {
                            m_ListItemRow.Add(cellRow);
                        }
                    }
                }

                // The fitting state is rebuilt before CheckBtnLoverClothsState because that check
                // reads it.
                m_FittingClothes.InitData();
                CheckBtnLoverClothsState();
                m_WrapContentHelp.SetItemRange(m_MaxDataCount);
                m_WrapContentHelp.ResetPanelAndClildPos();

                // The ride button is shown only if the starting outfit includes a vehicle, and it
                // starts in the riding (white) state.
                if (m_FittingClothes.HasClothInOrigin(ItemCloth_3rdType.Vehicle))
                {
                    isRideOn = true;
                    m_BtnRideDown.color = Color.white;
                    m_BtnRideDown.cachedGameObject.SetActive(true);
                }
                else
                {
                    m_BtnRideDown.cachedGameObject.SetActive(false);
                }
                // Runs on the shared UI coroutine host rather than on this component.
                UICoroutine.uiCoroutine.StartCoroutine(ShowModel());
            });
        }

        IEnumerator ShowModel()
        {
            UIMessageMgr.ShowMsgWait(true, "");
            bool isLoad = false;
            Common.AppInterface.GUIModule.ShowUIPlayer(CSingleton<ClientPlayer>.Singleton.RoleInfo.ModelID,
                CSingleton<ClientClothGroups>.Singleton.GetCurrentEquipedCloth(), (UIPlayer result) =>
                {
                    isLoad = true;
                    selfCharacter = result;
                    selfCharacter.CreateRoleCamera();
                    m_CharacterCtrl.TargetPlayer = selfCharacter;
                }, CSingleton<ClientSpirit>.Singleton.LeadingSpirit, false, true, true);
            // Polls once per frame until the load callback runs, then removes the wait message.
            while (!isLoad)
            {
                yield return null;
            }
            UIMessageMgr.ShowMsgWait(false, "");
        }

        void OnInitializeItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            // wrapIndex picks the row object, and the min and max indices pick its slice of the
            // shared reward list.
            m_ListItemRow[wrapIndex].InitData(minIndex, maxIndex, m_RewardList, m_DicOutOfPrintID, this);
        }

        public bool IsTryOnByItem(ClientData.ClientItemData item)
        {
            return m_FittingClothes.IsTryOn(item);
        }

        public void Hide(System.Action callback)
        {
            m_leftRoot.PlayReverse();
            m_rightRoot.PlayReverse();
            // selfCharacter is null until the model has loaded, so a Hide before loading skips the
            // destroy.
            if (selfCharacter != null)
            {
                Common.AppInterface.GUIModule.PlayerManager.DestroyUICharacter(selfCharacter.number);
            }
            m_CharacterCtrl.TargetPlayer = null;
            m_FittingClothes.CleanData();
            m_RewardList.Clear();
            // The 0.3 s wait lets the reversed tweens play while the panel is still active;
            // deactivating at once would cut them off.
            StartCoroutine(HidePanel(callback));
        }

        IEnumerator HidePanel(System.Action callback)
        {
            yield return new WaitForSeconds(0.3f);
            this.gameObject.SetActive(false);
            if (callback != null) callback();
        }

        public void OnClickItem(ClientItemData item)
        {
            // Items are compared by reference, and the rows refresh their selected look only when
            // the selection changes.
            if (m_NowSelectedItem != item)
            {
                m_NowSelectedItem = item;
                for (int i = 0, count = m_ListItemRow.Count; i < count; i++)
                {
                    m_ListItemRow[i].RefreshIsSelected(m_NowSelectedItem);
                }
            }

            // Items that are not equipment are only selected and leave the model unchanged.
            if (item.IsEquip())
            {
                // The fitting logic reports whether the item was put on or taken off; any other
                // result leaves the model as it is.
                TryClothType tryClothType = m_FittingClothes.TryOnCloth(item);
                if (tryClothType == TryClothType.TryOn)
                {
                    selfCharacter.PutOnOneCostumes(item, true);
                }
                else if (tryClothType == TryClothType.TryOff)
                {
                    selfCharacter.PutOffOneCostumes(item, false);
                }
                // The ride state is applied again after every costume change so the vehicle
                // matches isRideOn.
                RefreshRideOnState();
                for (int i = 0, count = m_ListItemRow.Count; i < count; i++)
                {
                    m_ListItemRow[i].RefreshClothEquipedType(this);
                }
                CheckBtnLoverClothsState();
            }
        }

        void OnClickBtnRefreshModel(GameObject go)
        {
            // Returns the model to the outfit the player has equipped and rebuilds the fitting
            // state from that outfit.
            selfCharacter.ChangeAllCostumes(CSingleton<ClientClothGroups>.Singleton.GetCurrentEquipedCloth(), true);
            m_FittingClothes.CleanData();
            m_FittingClothes.InitData();
            RefreshRideOnState();
            for (int i = 0, count = m_ListItemRow.Count; i < count; i++)
            {
                m_ListItemRow[i].RefreshClothEquipedType(this);
            }
            CheckBtnLoverClothsState();
        }

        void OnClickBtnRideDown(GameObject go)
        {
            // Clicks before the model has loaded are ignored.
            if (m_CharacterCtrl.TargetPlayer != null)
            {
                isRideOn = !isRideOn;
                RefreshRideOnState();
            }
        }

        /// <summary>
        /// Both branches use TargetPlayer, so callers run only after ShowModel's callback has set
        /// it; dismounting also runs CheckCanFly and turns the button black.
        /// </summary>
        void RefreshRideOnState()
        {
            if (isRideOn)
            {
                m_CharacterCtrl.TargetPlayer.RideOnVehicle();
                m_BtnRideDown.color = Color.white;
            }
            else
            {
                m_CharacterCtrl.TargetPlayer.RideDownVehicle();
                m_CharacterCtrl.TargetPlayer.CheckCanFly();
                m_BtnRideDown.color = Color.black;
            }
        }

        void OnClickBtnLoversCloths(GameObject go)
        {
            // Uses the index stored by the last CheckBtnLoverClothsState call.
            UI_LoversClothsShowWnd.CreateUI(loversShowIndex);
        }


        void CheckBtnLoverClothsState()
        {
            if (m_FittingClothes != null)
            {
                // Reset before the ref call so a result from an earlier check is not kept.
                loversShowIndex = 0;
                btnLoversCloths.SetActive(m_FittingClothes.HasLoversCloths(ref loversShowIndex));
            }
        }
    }
}
