/*
 * Shows two item windows: a gift-item info window and a outfit-preview window. For the gift
 * window, OnShowWnd reads the item from the window's extra data, fills the labels and builds a
 * centred, scrolling row of reward cells. Scroll movement rescales the cells. A coroutine plays
 * the open tween and captures a blurred screen image as the backdrop. Cells return to a pool on
 * hide. The preview window lays out item rows through a wrap-content helper, loads a UI character
 * wearing the given items, and shows the player's dressed-up background texture or effect.
 */
using System.Collections; using GameHelper = JallaRa.GameHelper;
using System.Collections.Generic;
using ClientData;
using Common;
using UnityEngine;

namespace Modules.UI
{
    //道具获得界面
    public class UI_ItemInfo_Gift_Wnd : UIWndBase
    {
        #region 组件

        [SerializeField]
        private UITexture m_TxBG;

        [SerializeField]
        private TweenScale m_TsRoot;

        [SerializeField]
        private UILabel m_LabelName;

        [SerializeField]
        private UILabel m_LabelCount;

        [SerializeField]
        private GameObject m_ObjCount;

        [SerializeField]
        private GameObject m_BtnClose;

        [SerializeField]
        private UILabel m_LabelContent;

        [SerializeField]
        private UITextureEx m_TxIcon;

        [SerializeField]
        private UITextureEx m_SpriteBG;

        [SerializeField]
        private GameObject m_ObjGetPath;

        [SerializeField]
        private UILabel m_LabelDrop;

        [SerializeField]
        private UILabel m_GiftTips;

        [SerializeField]
        private UIGrid centerGrid;
        [SerializeField]
        private UIScrollView scrollView;
        [SerializeField]
        private GameObject itemArrow;

        [SerializeField]
        private GameObject m_PrefabCell;

        #endregion



        /// <summary>
        /// Set from the shown item in OnShowWnd. ShowGiftTips and ShowCellItem use m_ItemID to look
        /// up the gift config, so they must run after it is set.
        /// </summary>
        private uint m_ItemID;
        private long m_ItemSingleID;
        private ClientItemData oneItem;

        /// <summary>
        /// Only cells in allCellList are rescaled by UpdateCellScale and pooled by OnHideWnd.
        /// </summary>
        private List<UI_Cell_ItemInfoGift_Item> allCellList = new List<UI_Cell_ItemInfoGift_Item>();
        private Queue<UI_Cell_ItemInfoGift_Item> cellPools = new Queue<UI_Cell_ItemInfoGift_Item>();

        /// <summary>
        /// UpdateCellScale blends between these values by distance from the panel centre. The z
        /// component stays 1.
        /// </summary>
        private Vector3 minScale = new Vector3(0.7f, 0.7f, 1);
        private Vector3 maxScale = Vector3.one;

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            m_SpriteBG.SetMainTexture("CommonTex", "panel_bg_new_big");
            // Closing goes through the reverse tween rather than hiding at once.
            UIEventListener.Get(m_BtnClose).onClick = ClickBtnClose;
        }

        public static void Create(ClientItemData itemData)
        {
            // The item travels as the window's extra data and is cast back to ClientItemData in
            // OnShowWnd and ShowWndAsync.
            UIManager.ShowUISync(UIFlag.ui_item_info, UIFlag.ui_item_info_gift, UIFlag.none, false, itemData);
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            if (wndData.ExData != null)
            {
                ClientItemData data = (ClientItemData)wndData.ExData;
                m_ItemID = data.ItemID;
                m_ItemSingleID = data.SingleID;
                m_LabelName.text = data.ConfigData.f_Name;
                var desc = data.ConfigData.f_Description;
                m_LabelContent.text = desc;
                ShowGiftTips();
            }

            SetActiveByRoot(true);
            StartCoroutine(ShowWndAsync(wndData));
            // This handler is added on every show and removed in OnHideWnd, so each show/hide pair
            // leaves exactly one subscription.
            scrollView.panel.onClipMove += OnPanelMove;

            ShowCellItem();
        }

        private void ShowGiftTips()
        {
            // Tip text depends on the gift type. Types 0 and unknown values share the same tip,
            // and 1 and 2 each have their own.
            var config = Config_t_gift.Singleton.GetConfig(m_ItemID);

            switch (config.f_Type)
            {
                case 0:
                    m_GiftTips.text = Localization.Get("可获得以下奖励");
                    break;
                case 1:
                    m_GiftTips.text = Localization.Get("随机获得1个奖励");
                    break;
                case 2:
                    m_GiftTips.text = Localization.Get("可选择1个奖励");
                    break;
                default:
                    m_GiftTips.text = Localization.Get("可获得以下奖励");
                    break;

            }
        }

        private void ShowCellItem() 
        {
            // Types 0 and 2 list rewards parsed from the config. Any other type lists the contents
            // of every drop entry for the player's sex. The player's sex chooses the male or
            // female list in both paths.
            var config = Config_t_gift.Singleton.GetConfig(m_ItemID);
            var allItem = new List<ClientItemData>();

            if (2 == config.f_Type || config.f_Type == 0)
            {
                var totalItems = GameHelper.ParseRewards(ClientData.ClientPlayer.Singleton.RoleInfo.RoleSex == (byte)ClientData.Sex_Type.Boy ? config.f_RewardMaleItem : config.f_RewardFemaleItem );
                foreach (var item in totalItems)
                {
                    // An entry is skipped when the list already holds an item with the same ID
                    // whose MatureTimestamp equals this entry's HoldTime, so only the first such
                    // entry's count is shown.
                    if (allItem.FindIndex(_item => _item.ItemID == item.ItemID && item.HoldTime == _item.MatureTimestamp) < 0)
                    {
                        allItem.Add(ClientItemData.CreateItem(item.ItemID, (uint)item.ItemCount, (int)item.HoldTime));
                    }
                }
            }
            else
            {
                List<uint> dropIds = ClientData.ClientPlayer.Singleton.RoleInfo.RoleSex == (byte)ClientData.Sex_Type.Boy ? config.DropMaleIds : config.DropFemaleId;
                for (int i = 0; i < dropIds.Count; i++)
                {
                    var configDrop = Config_t_drop.Singleton.GetConfig(dropIds[i]);
                    // Drop IDs with no drop config are skipped silently.
                    if (configDrop != null)
                    {
                        var totalItems = configDrop.m_DropData;
                        foreach (var item in totalItems)
                        {
                            if (allItem.FindIndex(_item => _item.ItemID == item.ItemID && item.HoldTime == _item.MatureTimestamp) < 0)
                            {
                                allItem.Add(ClientItemData.CreateItem(item.ItemID, (uint)item.ItemCount, (int)item.HoldTime));
                            }
                        }
                    }
                }
            }

            // Items with MatureTimestamp <= 0 come first, and equipment leads among those. Timed
            // items follow, with the larger timestamp first. For example, (0, equip), (0, not
            // equip), 50 and 100 sort as equip, not equip, 100, 50. List.Sort is unstable, so ties
            // may not keep input order.
            allItem.Sort((a, b) =>
            {
                if(a.MatureTimestamp <= 0 && b.MatureTimestamp <= 0)
                {
                    if(a.IsEquip() == b.IsEquip())
                    {
                        return 0;
                    }else
                    {
                        return a.IsEquip() ? -1 : 1;
                    }
                }
             
                if(a.MatureTimestamp <=0)
                {
                    return -1;
                }
                else if(b.MatureTimestamp <= 0)
                {
                    return 1;
                }
                else
                {
                    return b.MatureTimestamp.CompareTo(a.MatureTimestamp);
                }

            });

            for (int i = 0; i < allItem.Count; i++)
            {
                var cell = GetItemCell();
                // The index is passed so each cell knows its position in the sorted list.
                cell.InitUI(allItem[i], i);
                allCellList.Add(cell);
            }

            // Reposition lays the cells out first. Recenter then snaps to a child, and
            // UpdateCellScale uses those settled positions.
            centerGrid.Reposition();
            centerGrid.GetComponent<UICenterOnChild>().Recenter();
            UpdateCellScale();
            // The arrow hints at more content only when more than three rewards exist.
            itemArrow.SetActive(allItem.Count > 3);
        }

        private void OnPanelMove(UIPanel panel) 
        {
            UpdateCellScale();
        }

        /// <summary>
        /// Each cell's horizontal offset from the panel centre is measured in panel space. The
        /// offset is divided by two cell widths and clamped to 0..1, and that fraction picks the
        /// scale. With cellWidth 200, a cell 200 off centre gives 0.5 and a scale of 0.85. A cell
        /// 400 or more off centre stays at 0.7.
        /// </summary>
        private void UpdateCellScale()
        {
            for (int i = 0; i < allCellList.Count; i++)
            {
                var corners = scrollView.panel.worldCorners;
                Vector3 cellloc = scrollView.panel.cachedTransform.InverseTransformPoint(allCellList[i].cachedTransform.position);
                Vector3 center = scrollView.panel.cachedTransform.InverseTransformPoint((corners[2] + corners[0]) * 0.5f);
                var offset = cellloc - center;
                allCellList[i].cachedTransform.localScale = Vector3.Lerp(maxScale, minScale, Mathf.Clamp01(Mathf.Abs(offset.x) / (centerGrid.cellWidth * 2)));
            }
        }

        /// <summary>
        /// Pooled cells are reused first. New cells are parented under the grid with unit scale and
        /// no rotation so the grid lays them out consistently.
        /// </summary>
        private UI_Cell_ItemInfoGift_Item GetItemCell() 
        {
            if(cellPools.Count>0)
            {
                return cellPools.Dequeue();
            }else
            {
                var obj = GameObject.Instantiate(m_PrefabCell);
                obj.transform.parent = centerGrid.transform;
                obj.transform.localScale = Vector3.one;
                obj.transform.localRotation = Quaternion.identity;
                return obj.GetComponent<UI_Cell_ItemInfoGift_Item>();
            } 
        }

        private IEnumerator ShowWndAsync(UIWndData wndData)
        {
            m_TsRoot.PlayForward();
            // Clearing the callback stops the forward tween from calling the close handler left
            // over from a previous close.
            m_TsRoot.callWhenFinished = "";

            ClientItemData data = (ClientItemData)wndData.ExData;
            oneItem = data;
            //显示道具图标
            m_TxIcon.SetMainTexture("ItemIcon/", ClientItem.Singleton.GetItemIconName(oneItem.ConfigData), true);

            m_ObjGetPath.SetActive(true);
            m_ObjCount.SetActive(true);
            m_ObjCount.GetComponent<UILabel>().text = Localization.Get("数量：");
            m_LabelCount.text = data.Count.ToString(); //道具数量
            m_LabelDrop.text = ItemCommonDef.GetItemGainPathString(oneItem.ConfigData.f_GainPath);
            RapidBlurEffect.RenderStart();
            // Waiting for end of frame lets the blur render before the screen is captured. The
            // capture covers the whole screen from the camera drawing this window's layer.
            yield return new WaitForEndOfFrame();
            m_TxBG.mainTexture = CommonFunc.CaptureCamera(NGUITools.FindCameraForLayer(gameObject.layer), new Rect(0, 0, Screen.width, Screen.height));
            RapidBlurEffect.RenderEnd();
            // ReadyShow is set only after the backdrop capture finishes.
            ReadyShow = true;
        }

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_item_info_gift;
        }

        private void ClickBtnClose(GameObject go)
        {
            m_TsRoot.PlayReverse();
            m_TsRoot.eventReceiver = gameObject;
            // The tween finds its callback by this method name on eventReceiver, so renaming
            // OnFinishCloseAnim breaks closing.
            m_TsRoot.callWhenFinished = "OnFinishCloseAnim";
        }

        private void OnFinishCloseAnim()
        {
            UIManager.HideUIWnd(UIID);
        }

        /// <summary>
        /// Cells are hidden, queued for reuse and dropped from the active list. The next
        /// ShowCellItem then starts from an empty list and does not instantiate new cells while the
        /// pool can supply them.
        /// </summary>
        public override void OnHideWnd()
        {
            base.OnHideWnd();
            scrollView.panel.onClipMove -= OnPanelMove;
            for (int i = 0; i < allCellList.Count; i++)
            {
                allCellList[i].HideUI();
                cellPools.Enqueue(allCellList[i]);
            }
            allCellList.Clear();
        }
    }








    /// <summary>
    /// Shows a preview of clothing items on a UI character, with a value label and the player's
    /// dressed-up background.
    /// </summary>
    public class UI_PreviewMaxClothWnd : UIWndBase
    {
        [SerializeField]
        private UITextureEx texBg;
        [SerializeField]
        private GameObject BgRoot;
        [SerializeField]
        private GameObject btnClose;

        [SerializeField]
        private UIWrapContentHelper contentHelper;

        [SerializeField]
        private GameObject itemPrefab;

        [SerializeField]
        private UICharacterTextureCtrl characterCtrl;

        [SerializeField]
        private UILabel labelValue;

        private PreviewClothParam param;

        private List<UI_Cell_PreviewMaxCloth_Row> cellRow = new List<UI_Cell_PreviewMaxCloth_Row>();

        private NewPlayer.UIPlayer selfCharacter;

        private EffectAssetItem dressedUpBgEffect;
        private GameObject dressedUpBgObject;

        public static void CreateUI(PreviewClothParam param)
        {
            UIManager.ShowUISync(UIFlag.ui_item_info, UIFlag.ui_preview_max_cloth, UIFlag.none, false, param);
        }

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_preview_max_cloth;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(btnClose).onClick = (obj) => {
                this.Close();
            };

            // The helper calls OnInitializeItem to fill a row whenever that row wraps to a new
            // range.
            contentHelper.onInitItem = OnInitializeItem;
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            // ExData must be a PreviewClothParam, as passed by CreateUI.
            param = (PreviewClothParam)wndData.ExData;
            labelValue.text = param.maxValue.ToString();
            this.ResetPanel(true);

            InitDressedUpBg(ClientData.ClientPlayer.Singleton.GetCurrDressedUp);
        }

        private void OnInitializeItem(GameObject go, int wrapIndex, int minIndex, int maxIndex) 
        {
            // wrapIndex selects the row component prepared in ResetPanel. minIndex and maxIndex
            // select the slice of clientItems that row shows.
            cellRow[wrapIndex].InitData(minIndex, maxIndex, param.clientItems);
        }
    
        private void ResetPanel(bool isResetPanel)
        {
            // Row cells are built only once per window instance. cellRow keeps them in the
            // helper's order so wrapIndex lines up.
            if(!contentHelper.WasInitPrefab)
            {
                List<GameObject> cells = contentHelper.PrepareCell(itemPrefab);
                for (int index = 0, len = cells.Count; index < len; index++)
                {
                    var cell = cells[index].GetComponent<UI_Cell_PreviewMaxCloth_Row>();
                    cellRow.Add(cell);
                }
            }

            // The item count sets the scroll range, so the helper sizes the list from clientItems.
            contentHelper.SetItemRange(param.clientItems.Count);

            // true resets the scroll panel as well as the child positions. false only repositions
            // the children.
            if(isResetPanel)
            {
                contentHelper.ResetPanelAndClildPos();
            }
            else
            {
                contentHelper.ResetChildPositions();
            }

            this.ShowWndAsync();
        }

        private void ShowWndAsync()
        {
            // The character loads through a callback. selfCharacter, its camera and the texture
            // control's target are set only once loading completes.
            AppInterface.GUIModule.ShowUIPlayer(this.param.modelId, this.param.clientItems, delegate (NewPlayer.UIPlayer result)
            {
                this.selfCharacter = result;
                this.selfCharacter.CreateRoleCamera();
                this.characterCtrl.TargetPlayer = this.selfCharacter;
            }, null, false, true, true);
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();

            // The loaded character is destroyed by its number and the reference cleared, so the
            // next show loads a fresh one.
            if (this.selfCharacter != null)
            {
                AppInterface.GUIModule.PlayerManager.DestroyUICharacter(this.selfCharacter.number);
                this.selfCharacter = null;
            }

            GameHelper.HideSelfCharacter(characterCtrl);
        }

        public void InitDressedUpBg(ClientData.CurrDressedUp data)
        {
            // True when the player has no bag background. In that case the default background with
            // ID 0 is requested.
            bool hasBgId = data.m_nBagBackground == 0;

            SetDressedUpBg(ClientData.ClientDressupData.CreateDressup(hasBgId ? 0 : data.m_nBagBackground, hasBgId ? ClientData.DataType.DefaultBg : ClientData.DataType.Bg));
        }

        /// <summary>
        /// The texture is shown and any loaded effect is unloaded before deciding. The default type
        /// or the default ID gives the fixed default texture. A config effect name loads that
        /// effect under BgRoot. Otherwise the config's resource name is used as a texture.
        /// </summary>
        public void SetDressedUpBg(ClientData.ClientDressupData data)
        {
            texBg.gameObject.SetActive(true);
            this.ClearBg();
            if (data.DataType == ClientData.DataType.DefaultBg ||
                data.ItemID == ClientData.ClientDressup.Singleton.DefaultBgId)
            {
                texBg.SetMainTexture("Personal/Bg", "personal_default_bg");
            }
            else
            {
                if (!string.IsNullOrEmpty(data.DressupConfig.f_Effect))
                {
                    if (dressedUpBgEffect == null)
                    {
                        // The texture is hidden only once the effect has loaded, so the texture
                        // shows until then.
                        GameHelper.LoadEffect(EffectAssetHelp.Subfolder_UI_Info, data.DressupConfig.f_Effect, BgRoot.transform, true, Vector3.zero, (EffectAssetItem effect, GameObject obj) =>
                        {
                            dressedUpBgEffect = effect;
                            dressedUpBgObject = obj;
                            texBg.gameObject.SetActive(false);
                        });
                    }
                }
                else
                {
                    texBg.SetMainTexture("Personal/Bg", data.DressupConfig.f_Resources);
                }
            }
        }

        private void ClearBg()
        {
            GameHelper.UnLoadEffect(dressedUpBgEffect, dressedUpBgObject);
        }

    }

    /// <summary>
    /// Carries the model ID, the value shown in labelValue and the items to dress and list. It is
    /// passed as the preview window's extra data.
    /// </summary>
    public class PreviewClothParam
    {
        public uint modelId;
        public uint maxValue;
        public List<ClientData.ClientItemData> clientItems;
    }
}
