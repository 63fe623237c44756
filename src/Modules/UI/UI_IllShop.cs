/*
 * Runs the handbook mall window. A tag bar picks an item type, and the matching mall configs for
 * the player's sex fill a wrapped scrolling list of rows. Clicking an item tries the cloth on a
 * character model shown beside the list. Rows are created from RowPrefab through the wrap helper,
 * which later calls OnInitalizeItem to fill a row with its slice of curItemList. OnShowWnd loads
 * the backgrounds and effect, refreshes the list and starts a coroutine that shows the player
 * model. OnClickItem then uses the fitting logic to put clothes on or take them off that model,
 * and asks every row to refresh its equipped markers.
 */
using System.Collections.Generic;
using UnityEngine;
using ClientData;
using Common;
using System.Collections;
using NewPlayer;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_IllShop : UIWndBase
    {

        [SerializeField]
        UI_IllShop_Row RowPrefab;

        [SerializeField]
        private GameObject BtnBack;

        [SerializeField]
        UIScrollView scrollView;

        [SerializeField]
        private UITexture bgTexture;
        [SerializeField]
        private UITexture bg2Trxture;

        [SerializeField]
        private UIWrapContentHelper wrapContent;

        [SerializeField]
        private UICharacterTextureCtrl textureCtrl;


        [SerializeField]
        UI_TagManager tagManager;

        /// <summary>
        /// The current tag. Its int value is the tag index, since SetCurrentTagIndex and
        /// OnChooseTagHandler cast between the two.
        /// </summary>
        private IllMallObjType type = IllMallObjType.All;
        /// <summary>
        /// Filters the mall configs. It is set from the player's role sex in InitWndOnAwake.
        /// </summary>
        private ClientData.Sex_Type sex = ClientData.Sex_Type.Both;

        MainImageAssetItem bgAsset;
        MainImageAssetItem bg2Asset;

        List<UI_IllShop_Row> rowList = new List<UI_IllShop_Row>();

        List<Item_t_Illustratedhandbook_Mall> curItemList = new List<Item_t_Illustratedhandbook_Mall>();
        /// <summary>
        /// Stores the scroll bar value per tag index, saved when that tag is left, and is cleared
        /// on each show. GetPanelScroll returns 0 for a tag that has no saved value.
        /// </summary>
        Dictionary<int, float> cachedTagScroll = new Dictionary<int, float>();
        private int curCount;

        NewPlayer.UIPlayer player;
        Camera roleCamera;
        BagFittingClothesLogic m_FittingClothes;
        public ClientData.ClientItemData m_NowSelectedItem;
        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_illshop;
        }
        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();

            UIEventListener.Get(BtnBack).onClick = OnBackClick;

            wrapContent.onInitItem = OnInitalizeItem;

            tagManager.onChooseHandle += OnChooseTagHandler;

            SetCurrentTagIndex();

            sex = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex;
            m_FittingClothes = new BagFittingClothesLogic();

            SafeArea.AddComponent(transform.Find("UI_CommonCurrency/Panel_27/Anchor_TR"), ESafeArea.Right, new List<string>() { "CurrencyRoot/Sprite_TopCurrencyBG" });
            SafeArea.AddComponent(transform.Find("Panel22-23/Anchor_CR"), ESafeArea.Right);
            SafeArea.AddComponent(transform.Find("Panel22-23/Anchor_CL"), ESafeArea.Left);
            SafeArea.AddComponent(transform.Find("Panel22-23/Anchor_TL"), ESafeArea.Left);
        }

        private void SetCurrentTagIndex()
        {
            tagManager.SetSelectedIndex((int)type);
        }

        /// <summary>
        /// Saves the scroll of the tag being left under its old index before type changes, then
        /// rebuilds the list for the new type.
        /// </summary>
        void OnChooseTagHandler(int index)
        {
            SaveCurrentPanelScroll((int)type);
            type = (IllMallObjType)index;
            ShowCurrentTypeItem();
        }

        /// <summary>
        /// wrapIndex selects the row object, and minIndex is the first list entry that row shows.
        /// InitRow fills its slots from that entry onward.
        /// </summary>
        void OnInitalizeItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            rowList[wrapIndex].InitRow(minIndex, maxIndex, curItemList, this);
        }

        /// <summary>
        /// Returns according to the previous window. From the business street, that window is
        /// reopened. From the illustration window, it is reopened with the reward-previous window
        /// unless _preFlag is none. Any other case simply closes.
        /// </summary>
        void OnBackClick(GameObject go)
        {
            switch (PreUIID)
            {
                case UIFlag.ui_business_street:
                    UIManager.ShowUISync(UIFlag.ui_business_street, UIFlag.none, false, null, UIID);
                    break;
                case UIFlag.ui_illustration:
                    UIManager.ShowUISync(UIFlag.ui_illustration, UIFlag.ui_illustration, (_preFlag == UIFlag.none) ? UIFlag.none : UIFlag.ui_illrewardprevious, false, (object)_preFlag, UIID);
                    break;
                default:
                    Close();
                    break;
            }
        }
        UIFlag _preFlag;
        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            if (wndData.ExData != null)
            {
                _preFlag = (UIFlag)wndData.ExData;
            }
            // InitData runs before the list refresh, whose rows call IsTryOnByItem.
            m_FittingClothes.InitData();
            if (bgAsset == null)
            {
                bgAsset = new MainImageAssetItem("UI_BG/", "HandBook_C", false);
                bgAsset.Load(() =>
                {
                    bgTexture.mainTexture = bgAsset.TexObject;
                });
            }
            if (bgEffect == null)
            {
                bgEffect = new Common.EffectAssetItem(Common.EffectAssetHelp.Subfolder_UI_BlindBox, "uifx_xinwumima_001");
                bgEffect.Load(() =>
                {
                    GameObject go = Instantiate(bgEffect.Prefab) as GameObject;
                    go.transform.parent = bgTexture.transform;
                    bgEffectTrans = go.transform;
                    bgEffectTrans.localPosition = Vector3.zero;
                    bgEffectTrans.localRotation = Quaternion.identity;
                    bgEffectTrans.localScale = Vector3.one;
                    go.AddComponent<UIParticlesEffectAutoSort>();
                });
            }
            if (bg2Asset == null)
            {
                bg2Asset = new MainImageAssetItem("UI_BG/", "BlindBoxMall_BG", false);
                bg2Asset.Load(() =>
                {
                    bg2Trxture.mainTexture = bg2Asset.TexObject;
                });
            }
            // Scroll positions saved during an earlier show are dropped.
            cachedTagScroll.Clear();
            OnShowWndSync();
            // The model coroutine runs on UICoroutine's runner rather than on this window.
            UICoroutine.uiCoroutine.StartCoroutine(LoadModel());
        }

        /// <summary>
        /// Row cells are gathered only the first time the wrap helper prepares its prefab. Prepared
        /// objects without UI_IllShop_Row are skipped.
        /// </summary>
        void OnShowWndSync()
        {
            if (!wrapContent.WasInitPrefab)
            {
                List<GameObject> list = wrapContent.PrepareCell(RowPrefab.gameObject);

                for (int i = 0, j = list.Count; i < j; i++)
                {
                    var cell = list[i].GetComponent<UI_IllShop_Row>();
                    if (cell)
                    {
                        rowList.Add(cell);
                    }
                }
            }

            ShowCurrentTypeItem();
        }


        /// <summary>
        /// Replaces curItemList with the config list for the current type and sex, sets the wrap
        /// range to its count and resets the panel and child positions.
        /// </summary>
        private void ShowCurrentTypeItem()
        {
            curItemList.Clear();

            curItemList = Config_t_Illustratedhandbook_Mall.Singleton.GetConfigListByType(type, sex);
            curCount = curItemList.Count;
            wrapContent.SetItemRange(curCount);
            wrapContent.ResetPanelAndClildPos();
        }

        float GetPanelScroll(int tag)
        {
            if (cachedTagScroll.ContainsKey(tag))
            {
                return cachedTagScroll[tag];
            }
            return 0f;
        }

        void SaveCurrentPanelScroll(int tag)
        {
            if (!cachedTagScroll.ContainsKey(tag))
            {
                cachedTagScroll.Add(tag, wrapContent.ScrollBarValue);
            }
            else
            {
                cachedTagScroll[tag] = wrapContent.ScrollBarValue;
            }
        }
        /// <summary>
        /// Shows a wait message and asks the GUI module for the player model built from the model
        /// id, the equipped clothes and the leading spirit. It then yields every frame until the
        /// callback stores the player, creates its role camera and binds it to textureCtrl, and
        /// finally hides the wait message.
        /// </summary>
        IEnumerator LoadModel()
        {
            UIMessageMgr.ShowMsgWait(true, "");
            bool isLoad = false;
            AppInterface.GUIModule.ShowUIPlayer(CSingleton<ClientPlayer>.Singleton.RoleInfo.ModelID, CSingleton<ClientClothGroups>.Singleton.GetCurrentEquipedCloth(), (result) =>
            {
                isLoad = true;
                player = result;

                player.CreateRoleCamera();
                textureCtrl.TargetPlayer = player;
            }, CSingleton<ClientData.ClientSpirit>.Singleton.LeadingSpirit, false, true, true);

            while (!isLoad)
                yield return null;
            UIMessageMgr.ShowMsgWait(false, "");
        }
        public bool IsTryOnByItem(ClientData.ClientItemData item)
        {
            return m_FittingClothes.IsTryOn(item);
        }
        /// <summary>
        /// Non-equip items only update the selection. For equipment, TryOnCloth decides whether
        /// this click puts the item on the model or takes it off. Every row then rechecks the
        /// markers of its visible slots.
        /// </summary>
        public void OnClickItem(ClientData.ClientItemData item)
        {
            if (m_NowSelectedItem != item)
            {
                m_NowSelectedItem = item;
            }
            if (item.IsEquip())
            {
                TryClothType result = m_FittingClothes.TryOnCloth(item);
                if (result == TryClothType.TryOn)
                {
                    player.PutOnOneCostumes(m_NowSelectedItem, true);
                }
                else if (result == TryClothType.TryOff)
                {
                    player.PutOffOneCostumes(item, false);
                }
                for (int i = 0, j = rowList.Count; i < j; i++)
                {
                    rowList[i].RefreshClothEquipedType(this);
                }
            }
        }
        Common.EffectAssetItem bgEffect;
        Transform bgEffectTrans;
        /// <summary>
        /// Releases both backgrounds and the effect instance, and hides all item slots, which also
        /// releases their icons.
        /// </summary>
        public override void OnHideWnd()
        {
            base.OnHideWnd();

            if (bgAsset != null)
            {
                bgAsset.Destroy();
                bgTexture.mainTexture = null;
            }
            if (bg2Asset != null)
            {
                bg2Asset.Destroy();
                bg2Trxture.mainTexture = null;
            }

            for (int i = 0; i < rowList.Count; i++)
            {
                rowList[i].HideAllItem();
            }
            if (bgEffect != null)
            {
                bgEffect.Destroy();
                bgEffect = null;
                Destroy(bgEffectTrans.gameObject);
            }
        }
    }
}
