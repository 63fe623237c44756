/*
 * Shows a popup describing one item: its name, description, icon, count or duration, star rating,
 * magnificence and gain path, plus an optional furniture model and dress-up preview buttons.
 * Static Create sends gift items to a separate gift window. Any other item is opened through
 * UIManager and carried as the window's extra data. OnShowWnd hands equipment to the clothes
 * preview window when that window is not already showing; otherwise it starts the ShowWndAsync
 * coroutine, which fills the labels, captures a blurred backdrop and, for furniture, waits for a
 * model to load. OnHideWnd releases the icon, the captured texture, the UI character and the
 * model, and restores the cloth-optimize setting that OnShowWnd switched off. The preview buttons
 * switch the UI character between the single item and its whole suit, and start or stop a
 * footprint walk preview; they share the isTotalPreview, isTrackPreview and isSuitWithTrack flags.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;

using JallaRa.Network.Utility;

using Common;
using Common.Messenger;

using ClientData;

using Room;
using UnityEngine;
using XLua;

namespace Modules.UI
{
    /// <summary>
    /// Sealed window registered under UIFlag.ui_item_info; it reads its item from UIWndData.ExData,
    /// which must be a ClientItemData.
    /// </summary>
    public sealed class UI_ItemInfoWnd : UI_AutoSortDepthWnd
    {
        [SerializeField]
        UITexture m_TxBG;
        [SerializeField]
        TweenScale m_TsRoot;
        [SerializeField]
        GameObject m_BtnClose;
        [SerializeField]
        GameObject m_ObjGetPath;
        [SerializeField]
        GameObject m_ObjCount;
        [SerializeField]
        GameObject m_ObjDuration;
        [SerializeField]
        GameObject m_ObjMagnificence;
        [SerializeField]
        UIGrid gridStar;
        [SerializeField]
        UISprite[] spriteStar;
        [SerializeField]
        UIGrid gridLabel;
        [SerializeField]
        UITextureEx m_SpriteBG;
        [SerializeField]
        UILabel m_LabelName;
        [SerializeField]
        UILabel m_LabelCount;
        [SerializeField]
        UILabel m_LabelDuration;
        [SerializeField]
        UILabel m_LabelMagnificence;
        [SerializeField]
        UILabel m_LabelContent;
        [SerializeField]
        UILabel m_LabelDrop;
        [SerializeField]
        UILabel m_LabelRingInfo;
        [SerializeField]
        GameObject m_CommonItemNode;
        [SerializeField]
        UITexture m_TxIcon;
        [SerializeField]
        UICharacterTextureCtrl m_CharacterCtr;
        [SerializeField]
        UIModelTextureCtrl m_UIModelCtrl;
        [SerializeField]
        UI_BabyTexture m_babyTexture;
        [SerializeField]
        GameObject numNode;
        [SerializeField]
        UILabel bingoNumLabel;
        [SerializeField]
        GameObject btnPreview;
        [SerializeField]
        UISprite bgPreview;
        [SerializeField]
        UILabel labelPreview;
        [SerializeField]
        GameObject btnTrackPreview;
        [SerializeField]
        UISprite bgTrackPreview;
        [SerializeField]
        UILabel labelTrackPreview;
        [SerializeField]
        UILabel TodayDropTip;

        GameObject m_PrefabBtn = null;

        /// <summary>
        /// Icon asset currently held; ClearTxIcon destroys it before each new load and again on
        /// hide and destroy.
        /// </summary>
        MainImageAssetItem m_IconElem = null;

        /// <summary>
        /// UI character that the preview buttons dress; OnHideWnd destroys it through PlayerManager
        /// and sets it back to null.
        /// </summary>
        NewPlayer.UIPlayer m_SelfCharacter = null;
        /// <summary>
        /// Furniture model delivered by the load callback in ShowWndAsync; OnHideWnd destroys it.
        /// </summary>
        NewPlayer.UIModel m_Model;

        /// <summary>
        /// When set, the preview button cycles cloth colours with a cooldown instead of switching
        /// between single item and suit.
        /// </summary>
        Item_t_awaken_suit awakenSuit = null;

        ClientItemData oneItem = null;
        /// <summary>
        /// True while the whole suit is worn; each plain preview click flips it.
        /// </summary>
        bool isTotalPreview = false;
        /// <summary>
        /// Set after a colour change and cleared by ResetCoolDown, so each OnClothAwakenEnd message
        /// allows one more change.
        /// </summary>
        bool isCoolDown = false;
        /// <summary>
        /// Whether the footprint walk preview is running; ClickBtnTrackPreview flips it and
        /// showTrackPreviewWithState resets it to false.
        /// </summary>
        bool isTrackPreview = false;
        /// <summary>
        /// True only when the previewed suit holds both an item with a standby action and a track
        /// item; it is passed to ShowTrackWalkPreview.
        /// </summary>
        bool isSuitWithTrack = false;
        /// <summary>
        /// Background height in pixels that ShowWndAsync applies to m_SpriteBG.
        /// </summary>
        int m_BgHeight_Bag = 565;
        int m_BgHeight_Mall = 410;

        /// <summary>
        /// Player's cloth-optimize setting captured on show, so OnHideWnd can write the same value
        /// back.
        /// </summary>
        bool isOpenOptimize = true;
        protected override UIFlag UIFlag
        {
            get
            {
                // Must match the flag that Create passes to UIManager.ShowUISync, or the window
                // would not be the one opened.
                return UIFlag.ui_item_info;
            }
        }

        /// <summary>
        /// Builds a ClientItemData from the raw id, count and time, then takes the same route as
        /// the overload below.
        /// </summary>
        public static void Create ( uint id, uint count, int time , string specialDropTip = null) 
        {
            Create(ClientItemData.CreateItem(id, count, time),specialDropTip);
        }

        /// <summary>
        /// Items with f_Type1 == 1 and f_Type2 == 1 open UI_ItemInfo_Gift_Wnd and this window is
        /// never shown for them.
        /// </summary>
        public static void Create(ClientItemData itemData, string specialDropTip = null)
        {
            if(itemData.ConfigData.f_Type1 == 1 && itemData.ConfigData.f_Type2 == 1)
            {
                UI_ItemInfo_Gift_Wnd.Create(itemData);
                return;
            }
            // The drop tip rides on the item object itself, because ShowWndAsync only receives the
            // item through wndData.ExData.
            itemData.SpecialDropItemTip = specialDropTip;
            UIManager.ShowUISync(UIFlag.ui_item_info, UIFlag.none, itemData, UIFlag.none);
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();
            // Paired with the RemoveListener call in RemoveMessage; the two must name the same
            // message and handler so no handler is left registered.
            Messenger<uint>.AddListener("OnClothAwakenEnd", ResetCoolDown);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger<uint>.RemoveListener("OnClothAwakenEnd", ResetCoolDown);
        }

        /// <summary>
        /// Starts from the configured description and appends at most one extra line: the owner
        /// name for baby items, or Lua-supplied text for item ID 122. A newline is inserted only
        /// when there is already text, so the result never starts with a blank line. For example,
        /// description "A" and owner "B" give "A", a newline, then the formatted owner line with
        /// "B".
        /// </summary>
        static string GetDescription(ClientItemData item)
        {
            string description = item.ConfigData.f_Description;
            if(item.Isbaby)
            {
                // An empty owner name adds nothing, and the plain description is returned.
                string strOwnerName = CSingleton<ClientBaby>.Singleton.GetItemOwnerName(item);
                if(!string.IsNullOrEmpty(strOwnerName))
                {
                    string txt = string.Format(Localization.Get("[ff0000]归属玩家：{0}"), strOwnerName);
                    if(!string.IsNullOrEmpty(description))
                    {
                        description += "\n";
                    }
                    description += txt;
                }
            }
            else if(item.ConfigData.f_ItemID == 122)
            {
                // The Lua table, the function and its result are each checked, so when any of them
                // is missing the plain description is returned unchanged.
                LuaTable clientActivityLuaTable = XLuaManager.Singleton.GetLuaTable("ClientActivity");
                if(clientActivityLuaTable != null)
                {
                    System.Func<uint, string> func = clientActivityLuaTable.Get<System.Func<uint, string>>("GetItemExtraDescription");

                    if(func != null)
                    {
                        string strExInfo = func(item.ConfigData.f_ItemID);
                        if(!string.IsNullOrEmpty(strExInfo))
                        {
                            if(!string.IsNullOrEmpty(description))
                            {
                                description += "\n";
                            }
                            description += strExInfo;
                        }
                    }
                }
            }

            return description;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            // One-time setup: the background texture and click handlers are assigned here rather
            // than on each show.
            m_SpriteBG.SetMainTexture("CommonTex", "panel_bg_new_big");
            UIEventListener.Get(m_BtnClose).onClick = ClickBtnClose;
            UIEventListener.Get(btnPreview).onClick = ClickBtnPreview;
            // The track button gets a handler only when the track feature is on;
            // showTrackPreviewWithState also returns early when the feature is off.
            if (GameDefine.IsTrackOpen)
            {
                UIEventListener.Get(btnTrackPreview).onClick = ClickBtnTrackPreview;
            }
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            SetActiveByRoot(true);
            // Cloth optimize is forced off while the window is up (true becomes false); the saved
            // value is restored in OnHideWnd.
            isOpenOptimize = CSingleton<ClientSetting>.Singleton.IsOpenClothOptimize;
            if (isOpenOptimize)
            {
                CSingleton<ClientSetting>.Singleton.IsOpenClothOptimize = !CSingleton<ClientSetting>.Singleton.IsOpenClothOptimize;
            }

            //如果换装界面已经打开就不用再弹出了
            if (!UIManager.IsUIShowing(UIFlag.ui_item_info_preview))
            {
                // Equipment is shown in the clothes preview window with the player's model and a
                // one-item list, and the return skips ShowWndAsync, so this window's labels are
                // not filled in.
                ClientItemData item = (ClientItemData)wndData.ExData;
                if (item != null && item.IsEquip())
                {
                    List<ClientItemData> dummySources = new List<ClientItemData>();
                    dummySources.Add(item);
                    UI_ItemInfoPreviewWnd.ClothsShowParam param = new UI_ItemInfoPreviewWnd.ClothsShowParam
                    {
                        modelID = CSingleton<ClientPlayer>.Singleton.RoleInfo.ModelID,
                        curShowClothsData = dummySources
                    };
                    UI_ItemInfoPreviewWnd.Create(param);
                    return;
                }
            }
            // Both model views start hidden; only the furniture branch of ShowWndAsync turns the
            // model view back on.
            m_CharacterCtr.gameObject.SetActive(false);
            m_UIModelCtrl.gameObject.SetActive(false);
            StartCoroutine(ShowWndAsync(wndData));
        }

        IEnumerator ShowWndAsync(UIWndData wndData)
        {
            // ReadyShow stays false until the blurred backdrop has been captured.
            ReadyShow = false;
            btnPreview.SetActive(false);
            btnTrackPreview.SetActive(false);
            ClientItemData item = (ClientItemData)wndData.ExData;
            this.oneItem = item;
            // The tip row appears only for a non-empty SpecialDropItemTip; when visible it also
            // counts toward the grid spacing chosen at the end.
            if(string.IsNullOrEmpty(item.SpecialDropItemTip))
            {
                TodayDropTip.gameObject.SetActive(false);
            }
            else
            {
                TodayDropTip.gameObject.SetActive(true);
                TodayDropTip.text = item.SpecialDropItemTip;
            }
            // The duration row is hidden first, and ShowDuration turns it on only when its
            // conditions hold; the count branch below then reads this state.
            m_ObjDuration.SetActive(false);
            ShowDuration(oneItem);
            ShowBingoNumber(oneItem);

            //戒指已配对标识
            if (oneItem.IsOwn && oneItem.IsCloth3rdType_ByType(ItemCloth_3rdType.Ring) && CSingleton<ClientCouple>.Singleton.HasUsedRing(oneItem.SingleID))
            {
                m_ObjCount.SetActive(false);
                m_LabelRingInfo.cachedGameObject.SetActive(true);
                JallaRa.CoupleUsedRing usedRing = CSingleton<ClientCouple>.Singleton.GetUsedRing(oneItem.SingleID);
                if (usedRing.m_nCoupleID == CSingleton<ClientCouple>.Singleton.CoupleId)
                {
                    m_LabelRingInfo.text = string.Format(Localization.Get("[50504f]现任：[-][1f9ff2]{0}[-]"), usedRing.m_strCoupleName);
                }
                else
                {
                    m_LabelRingInfo.text = string.Format(Localization.Get("[50504f]前任：[-][9f9f9f]{0}[-]"), usedRing.m_strCoupleName);
                }
            }
            else
            {
                m_LabelRingInfo.cachedGameObject.SetActive(false);
                // Duration and count are not shown together; a visible duration hides the count
                // row.
                if(m_ObjDuration.activeSelf)
                {
                    m_ObjCount.SetActive(false);
                }
                else
                {
                    //拥有数量，永久数量
                    if (item.IsEquip())
                    {
                        m_ObjCount.SetActive(true);
                        List<ClientItemData> items = new List<ClientItemData>();
                        CSingleton<ClientItem>.Singleton.GetSameItemIDInBag(item.ItemID, ref items);
                        int count = 0;
                        for (int i = 0; i < items.Count; i++)
                        {
                            if (items[i].IsForever)
                            {
                                count++;
                            }
                        }
                        m_LabelCount.text = count.ToString();
                        m_ObjCount.GetComponent<UILabel>().text = Localization.Get("拥有数量(永久)：");
                    }
                    else if(item.IsShowCount)
                    {
                        m_ObjCount.SetActive(true);
                        m_ObjCount.GetComponent<UILabel>().text = Localization.Get("数量：");
                        m_LabelCount.text = item.Count.ToString();
                    }
                    else
                    {
                        m_ObjCount.SetActive(false);
                    }
                }
            }

            // Stars and magnificence come from the item returned by GetMaxItemStarMagnificence,
            // not from oneItem itself.
            ClientItemData lsSuitMaxItem = CSingleton<ClientItem>.Singleton.GetMaxItemStarMagnificence(oneItem);
            gridStar.gameObject.SetActive(lsSuitMaxItem.HasDefaultStarRate);
            if (lsSuitMaxItem.HasDefaultStarRate)
            {
                int iStar = lsSuitMaxItem.m_nStarRate;
                // Up to 5 stars, filled slots use star_1 and the rest star_0. Above 5, every slot
                // starts as star_1 and the first (iStar - 5) slots become star_2. With five
                // sprites, 7 gives slots 0–1 star_2 and slots 2–4 star_1; 3 gives slots 0–2 star_1
                // and slots 3–4 star_0.
                for (int i = 0, length = spriteStar.Length; i < length; ++i)
                {
                    if (iStar > 5)
                    {
                        spriteStar[i].spriteName = ((iStar - 5) > i) ? "new/s_cloth_star_2" : "new/s_cloth_star_1";
                    }
                    else
                    {
                        spriteStar[i].spriteName = iStar > i ? "new/s_cloth_star_1" : "new/s_cloth_star_0";
                    }
                }
            }
            m_LabelMagnificence.parent.gameObject.SetActive(lsSuitMaxItem.HasDefaultStarRate);
            if(lsSuitMaxItem.HasDefaultStarRate)
            {
                m_LabelMagnificence.text = lsSuitMaxItem.ClothStarMagnificence.ToString();
            }
            // Lays the grid out again after rows were switched on or off above.
            gridLabel.Reposition();

            m_LabelName.text = oneItem.ConfigData.f_Name;
            m_LabelContent.text = GetDescription(oneItem);
            // The previous icon is released before the new load; the callback assigns the texture
            // only once the asset has arrived.
            ClearTxIcon();
            m_IconElem = new MainImageAssetItem("ItemIcon/", CSingleton<ClientItem>.Singleton.GetItemIconName(oneItem.ConfigData));
            m_IconElem.Load(
                () =>
                {
                    m_TxIcon.mainTexture = m_IconElem.TexObject;
                }
            );

            m_ObjGetPath.SetActive(true);
            m_SpriteBG.height = m_BgHeight_Bag;
            m_TsRoot.PlayForward();
            // Clears the close handler that ClickBtnClose may have set on a previous close, so
            // finishing the opening tween does not call OnFinishCloseAnim and hide the window.
            m_TsRoot.callWhenFinished = "";
            RapidBlurEffect.RenderStart();
            // Waits for the end of the frame so the camera's image is complete before the full
            // screen is captured into the blurred backdrop.
            yield return new WaitForEndOfFrame();
            m_TxBG.mainTexture = CommonFunc.CaptureCamera(NGUITools.FindCameraForLayer(gameObject.layer), new Rect(0, 0, Screen.width, Screen.height));
            RapidBlurEffect.RenderEnd();
            ReadyShow = true;

            //根据类型去区分UI模型的种类 
            if (Config_t_home_furniture.Singleton.GetFurnitureInfo(item.ItemID) != null)
            {
                Item_t_home_furniture furniture = Config_t_home_furniture.Singleton.GetFurnitureInfo(item.ItemID);
                // Furniture types 0 and 1 are special: each gets a fixed rotation, and the user
                // cannot rotate them (SetCanRot(!isSpecial)).
                bool IsWallPaper = furniture.f_FurnitureType == 0;
                bool IsWallArt = furniture.f_FurnitureType == 1;
                bool isSpecial =  IsWallPaper | IsWallArt;

                string modelRes = "";
                Quaternion localRot = Quaternion.Euler(0, 180, 0);
                bool isComplexFurniture = false;
                // Without f_ModelResource, the model path is the first '|' segment of f_Resource,
                // for example "a|b" gives "a". Otherwise the path is f_ModelResource plus "1_3|"
                // for type 1 or "2|" for type 0, then that segment: "M" and "x|y" with type 1 give
                // "M1_3|x".
                if (string.IsNullOrEmpty(furniture.f_ModelResource))
                {
                    modelRes = furniture.f_Resource.Split('|')[0]; 
                    if (isSpecial)
                    {
                        if (IsWallPaper)
                        {
                            localRot = Quaternion.Euler(-70, -155, -101);
                        }
                        else if (IsWallArt)
                        {
                            localRot = Quaternion.Euler(-5, -112, -102);
                        }
                    }
                }
                else
                {
                    isComplexFurniture = true;
                    string[] mats = furniture.f_Resource.Split('|');
                    StringBuilder sb = new StringBuilder(furniture.f_ModelResource);
                    if(IsWallArt)
                    {
                        sb.Append("1_3|");
                        localRot = Quaternion.Euler(-4.7f, -110, -103);
                        
                    }
                    else if(IsWallPaper)
                    {
                        sb.Append("2|");
                        localRot = Quaternion.Euler(-82, -154, -107);
                    }

                    sb.Append(mats[0]);
                    modelRes = sb.ToString();
                }

                m_UIModelCtrl.gameObject.SetActive(true);
                bool isLoad = false;
                // The callback sets isLoad, and the loop below polls it once per frame, so the
                // gain path and grid layout are set only after the model callback has run.
                Common.AppInterface.GUIModule.ShowUIFurnitureModel(modelRes, isComplexFurniture, (FurnitureType)furniture.f_FurnitureType, localRot, (NewPlayer.UIModel result) =>
                {
                    isLoad = true;
                    // Closed before the model loaded: OnHideWnd has already run, so the model is
                    // destroyed here instead.
                    if (!IsShow)
                    {
                        if (result != null)
                            result.Destroy();
                        return;
                    }
                    // m_Model is stored so OnHideWnd can destroy a model that arrived while the
                    // window was open.
                    m_Model = result;
                    m_UIModelCtrl.TargetModel = result;
                    m_UIModelCtrl.SetCanRot(!isSpecial);
                });
                while (isLoad == false)
                    yield return null;

                // Moves the info panel 240 units right to make room for the model; other items
                // keep it centred.
                m_TsRoot.cachedTransform.localPosition = new Vector3(240, 0, 0);
            }
            else
            {
                m_TsRoot.cachedTransform.localPosition = Vector3.zero;
                m_CharacterCtr.gameObject.SetActive(false);
                m_babyTexture.Show = false;
            }
            m_LabelDrop.text = ItemCommonDef.GetItemGainPathString(oneItem.ConfigData.f_GainPath);

            // Counts the visible rows among count, duration, magnificence and tip. The cell height
            // is 48 for 0–2 rows, 36 for 3 and 28 for all 4, so more rows pack tighter.
            int visibleCount = 0;
            if(m_ObjCount.activeSelf)
            {
                ++visibleCount;
            }
            if(m_ObjDuration.activeSelf)
            {
                ++visibleCount;
            }
            if(m_ObjMagnificence.activeSelf)
            {
                ++visibleCount;
            }
            if (TodayDropTip.gameObject.activeSelf)
            {
                ++visibleCount;
            }
            if(visibleCount < 3)
            {
                gridLabel.cellHeight = 48;
            }
            else if(visibleCount < 4)
            {
                gridLabel.cellHeight = 36;
            }
            else
            {
                gridLabel.cellHeight = 28;
            }
            gridLabel.Reposition();
        }

        /// <summary>
        /// Used when returning from suit to single-item preview, and only for non-baby equipment. A
        /// track item shows the track button and starts its walk preview at once. Other equipment
        /// puts on the suit's footprint for the character's sex and shows the button without
        /// starting it. With no footprint, the button is hidden. A missing equip config leaves the
        /// button unchanged.
        /// </summary>
        void CheckFootPrint()
        {
            
            if (!oneItem.Isbaby && oneItem.IsEquip())
            {
                if (oneItem.ConfigData.IsTrack)
                {
                    showTrackPreviewWithState(true, true);
                    return;
                }

                Item_t_equip equipItem = Config_t_equip.Singleton.GetConfig(oneItem.ItemID);
                if (equipItem != null)
                {
                    Item_t_footprint suitFootPrint = Config_t_footprint.Singleton.SuitByGroup(equipItem.f_SuitID, m_SelfCharacter.model.PlayerSex == Sex_Type.Boy);
                    if (suitFootPrint != null)
                    {
                        m_SelfCharacter.PutOnOneCostumes(ClientItemData.CreateItem(suitFootPrint.f_ItemID),true);
                        showTrackPreviewWithState(suitFootPrint != null, true);
                    }
                    else
                    {
                        showTrackPreviewWithState(false,false);
                    }
                }
            }
        }

        /// <summary>
        /// Shows a duration only for expendable items that are not of the Hide second type and have
        /// a non-empty f_BestBefore; the text is shown as configured.
        /// </summary>
        void ShowDuration(ClientItemData itemData)
        {
            if (itemData == null || itemData.ConfigData == null || !itemData.IsExpandable() || itemData.IsExpendable2ndType_ByType(ItemExpendable_2ndType.Hide) || string.IsNullOrEmpty(itemData.ConfigData.f_BestBefore))
            {
                return;
            }
            m_LabelDuration.text = itemData.ConfigData.f_BestBefore;
            m_ObjDuration.SetActive(true);
        }
        
        /// <summary>
        /// Bingo-number items swap the common item node for the number node, which shows the item
        /// name.
        /// </summary>
        void ShowBingoNumber(ClientItemData itemData)
        {
            m_CommonItemNode.SetActive(!itemData.IsBingoNum);
            numNode.SetActive(itemData.IsBingoNum);

            if (itemData.IsBingoNum)
            {
                bingoNumLabel.text = itemData.ConfigData.f_Name;
            }
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
            // Broadcasts "ItemInfoWndClose" before releasing resources.
            Messenger.Broadcast("ItemInfoWndClose");
            ClearTxIcon();

            // Destroy RenderTexture
            Destroy(this.m_TxBG.mainTexture);
            this.m_TxBG.mainTexture = null;

            // The UI character is destroyed by its number through PlayerManager, and the
            // controller's target is cleared so it holds no stale player.
            if(m_SelfCharacter != null)
            {
                Common.AppInterface.GUIModule.PlayerManager.DestroyUICharacter(m_SelfCharacter.number);
                m_CharacterCtr.TargetPlayer = null;
                m_SelfCharacter = null;
            }
            
            // A model that arrives after this point is destroyed by the load callback instead,
            // since IsShow is then false.
            if(m_Model != null)
            {
                m_Model.Destroy();
            }
            // Writes back the cloth-optimize value saved in OnShowWnd.
            CSingleton<ClientSetting>.Singleton.IsOpenClothOptimize = isOpenOptimize;
        }

        /// <summary>
        /// Releases the icon when the object is destroyed without a final hide.
        /// </summary>
        void OnDestroy()
        {

            ClearTxIcon();
        }

        /// <summary>
        /// Does nothing when no icon is held, so calls from show, hide and destroy may repeat.
        /// </summary>
        void ClearTxIcon()
        {
            if(m_IconElem != null)
            {
                m_IconElem.Destroy();
                m_IconElem = null;
                m_TxIcon.mainTexture = null;
            }
        }

        /// <summary>
        /// The window is not hidden at once: the tween plays backwards, then calls
        /// OnFinishCloseAnim on this object by name.
        /// </summary>
        void ClickBtnClose(GameObject go)
        {
            m_TsRoot.PlayReverse();
            m_TsRoot.eventReceiver = gameObject;
            m_TsRoot.callWhenFinished = "OnFinishCloseAnim";
        }

        void OnFinishCloseAnim()
        {
            UIManager.HideUIWnd(UIID);
        }

        /// <summary>
        /// Only the local player's role ID ends the cooldown; the white tint marks the preview
        /// button as usable again.
        /// </summary>
        void ResetCoolDown(uint askerID)
        {
            if (askerID == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID)
            {
                isCoolDown = false;
                btnPreview.GetComponent<UISprite>().color = Color.white;
            } 
        }

        /// <summary>
        /// With an awakening suit, a click changes the cloth colour once per cooldown and tints the
        /// button black until ResetCoolDown. Otherwise each click switches between the whole suit
        /// and the single item.
        /// </summary>
        void ClickBtnPreview(GameObject go)
        {
            if(awakenSuit != null)
            {
                if (!isCoolDown)
                {
                    btnPreview.GetComponent<UISprite>().color = Color.black;
                    ChangeClothColor();
                    isCoolDown = true;
                }
                return;
            }

            //待机状态也要清除
            if(m_SelfCharacter!=null)
                m_SelfCharacter.StopTrackWalkPreview();
            
            // True means the whole suit is now worn, so the label switches to offer the
            // single-piece view.
            isTotalPreview = !isTotalPreview;
            if (isTotalPreview)
            {
                //预览单件
                labelPreview.text = Localization.Get("预览单件");
                labelPreview.effectColor = new Color32(227,136,35,255);
                bgPreview.spriteName = "new/previewSingle";

                Item_t_equip equipItem = Config_t_equip.Singleton.GetConfig(oneItem.ItemID);
                bool isSuitFootPrint = false;
                Item_t_footprint suitFootPrint = null;
                // A footprint suit is checked only when the track feature is on and the item is
                // not for a baby. Either the item itself belongs to a footprint suit, or its suit
                // has a footprint for the character's sex.
                if (GameDefine.IsTrackOpen && !oneItem.Isbaby)
                {
                    isSuitFootPrint = Config_t_footprint.Singleton.GetIsSuit(equipItem.f_ItemID);
                    if (!isSuitFootPrint)
                    {
                        suitFootPrint = Config_t_footprint.Singleton.SuitByGroup(equipItem.f_SuitID, m_SelfCharacter.model.PlayerSex == Sex_Type.Boy);
                        isSuitFootPrint = suitFootPrint != null;
                    }
                }

                if (equipItem != null && (equipItem.IsSuit || isSuitFootPrint))
                {
                    //显示整套
                    List<Item_t_equip> lsItemID = new List<Item_t_equip>();
                    // A non-null suitFootPrint lists that footprint's group for the character's
                    // sex. Otherwise the item's own suit is listed, and the footprint's equip
                    // config is added with f_SuitID set to the item's suit.
                    if (isSuitFootPrint && !oneItem.Isbaby)
                    {
                        if (suitFootPrint != null)
                        {
                            lsItemID.AddRange(Config_t_equip.Singleton.GetSuit(m_SelfCharacter.model.PlayerSex == Sex_Type.Boy ? suitFootPrint.f_Group_Male : suitFootPrint.f_Group_Female));
                        }
                        else
                        {
                            lsItemID.AddRange(Config_t_equip.Singleton.GetSuit(equipItem.f_SuitID));
                            suitFootPrint = Config_t_footprint.Singleton.SuitByGroup(equipItem.f_SuitID, m_SelfCharacter.model.PlayerSex == Sex_Type.Boy);
                            Item_t_equip footPrintEquip = Config_t_equip.Singleton.GetConfig(suitFootPrint.f_ItemID);
                            footPrintEquip.f_SuitID = equipItem.f_SuitID;
                            lsItemID.Add(footPrintEquip);
                        }
                    }
                    else
                    {
                        lsItemID.AddRange(Config_t_equip.Singleton.GetSuit(equipItem.f_SuitID));
                    }
                    bool isWithTrack = false;
                    if (lsItemID.Count > 0)
                    {
                        // For a baby, the suit's item IDs are applied to the baby being shown,
                        // after all of its costumes are taken off.
                        if (oneItem.Isbaby)
                        {
                            List<uint> lsItemIDs = new List<uint>();
                            for (int i = 0, count = lsItemID.Count; i < count; ++i)
                            {
                                lsItemIDs.Add(lsItemID[i].f_ItemID);
                            }

                            m_babyTexture.BabyRenderer.ShowingBaby.PutOffAllCostumes();
                            m_babyTexture.BabyRenderer.ShowingBaby.ChangeAllCostume(lsItemIDs);
                        }
                        else
                        {
                            List<ClientItemData> itemsData = new List<ClientItemData>();
                            bool isWithStandby = false;
                            bool isFootWithStandby = false;
                            // Builds client items for the character and notes whether any has a
                            // standby action or is a track item; isSuitWithTrack needs both.
                            for (int i = 0, count = lsItemID.Count; i < count; ++i)
                            {
                                ClientItemData clientItemData = ClientItemData.CreateItem(lsItemID[i].f_ItemID);
                                if (clientItemData != null)
                                {
                                    itemsData.Add(clientItemData);
                                    if (Config_t_equip.Singleton.GetConfig(clientItemData.ItemID).f_StandbyAction!=0)
                                    {
                                        isWithStandby = true;
                                    }
                                    
                                    if (Config_t_item.Singleton.GetConfig(clientItemData.ItemID).IsTrack)
                                    {
                                        isFootWithStandby = true;
                                        isWithTrack = true;
                                        m_SelfCharacter.StopTrackWalkPreview();
                                    }
                                }
                            }
                            isSuitWithTrack = isWithStandby && isFootWithStandby;
                            m_SelfCharacter.PutOffAllCostumes();
                            m_SelfCharacter.PutOnAllCostumes(itemsData);
                        }
                    }
                    // When the suit holds a track item, the track button is shown but the walk
                    // preview is not started.
                    showTrackPreviewWithState(isWithTrack, false);
                    return;
                }
            }
            else
            {
                //预览整套
                labelPreview.text = Localization.Get("预览整套");
                labelPreview.effectColor = new Color32(73, 119, 216, 255);
                bgPreview.spriteName = "new/previewWhole";
                // Back to the single item: everything is taken off, the item alone is put on, and
                // CheckFootPrint decides the track button again.
                if (oneItem != null && oneItem.IsEquip())
                {
                    if (oneItem.Isbaby)
                    {
                        m_babyTexture.BabyRenderer.ShowingBaby.PutOffAllCostumes();
                        m_babyTexture.BabyRenderer.PutOnOneCostumes(oneItem);
                    }
                    else
                    {
                        m_SelfCharacter.PutOffAllCostumes();
                        m_SelfCharacter.PutOnOneCostumes(oneItem, true);
                    }
                    isSuitWithTrack = false;
                    CheckFootPrint();
                }
            }
        }

        /// <summary>
        /// Starts or stops the walk preview and swaps the button's sprite and outline colour. While
        /// the preview runs, the character control's BoxCollider is disabled so it stops taking
        /// input.
        /// </summary>
        void ClickBtnTrackPreview(GameObject go)
        {
            isTrackPreview = !isTrackPreview;
            if (isTrackPreview)
            {
                bgTrackPreview.spriteName = "new/previewSingle";
                labelTrackPreview.effectColor = new Color32(227, 136, 35, 255);
                m_SelfCharacter.ShowTrackWalkPreview(oneItem, isSuitWithTrack);
            }
            else
            {
                bgTrackPreview.spriteName = "new/previewWhole";
                labelTrackPreview.effectColor = new Color32(73, 119, 216, 255);
                m_SelfCharacter.StopTrackWalkPreview();
            }
            m_CharacterCtr.GetComponent<BoxCollider>().enabled = !isTrackPreview;
        }

        /// <summary>
        /// Resets isTrackPreview to false, then places the track button 70 units below the preview
        /// button when that button is visible, or 20 units below otherwise. With isChoose set, it
        /// calls ClickBtnTrackPreview, which flips the flag to true and starts the walk preview.
        /// </summary>
        void showTrackPreviewWithState(bool active, bool isChoose)
        {
            if (!GameDefine.IsTrackOpen) return;
            isTrackPreview = false;
            btnTrackPreview.SetActive(active);
            if (btnPreview.activeSelf)
                btnTrackPreview.transform.localPosition = btnPreview.transform.localPosition + new Vector3(0, -70, 0);
            else
                btnTrackPreview.transform.localPosition = btnPreview.transform.localPosition + new Vector3(0, -20, 0);
            if (active)
            {
                if (isChoose)
                {
                    ClickBtnTrackPreview(btnTrackPreview);
                }
                else
                {
                    bgTrackPreview.spriteName = "new/previewWhole";
                    labelTrackPreview.effectColor = new Color32(73, 119, 216, 255);
                }
                m_CharacterCtr.GetComponent<BoxCollider>().enabled = !isTrackPreview;
            }
        }

        /// <summary>
        /// Finds the child transform named by the equip's f_Model on the character model, adds a
        /// ClothColor component if none exists, and moves it to its next colour state. RoleId is
        /// set first so that ShowClothEffect can read it from the model it is passed.
        /// </summary>
        void ChangeClothColor()
        {
            if(oneItem == null)
            {
                Debug.LogError("oneItem is null");
                return;
            }

            Item_t_equip equipItem = Config_t_equip.Singleton.GetConfig(oneItem.ItemID);
            if (equipItem == null)
            {
                Debug.LogError("equipItem cannot find id" + oneItem.ItemID);
                return;
            }

            Transform t = m_SelfCharacter.model.gameObject.transform.Find(equipItem.f_Model);

            ClothColor colorComponent = t.GetComponent<ClothColor>();
            if (colorComponent == null)
            {
                colorComponent = t.gameObject.AddComponent<ClothColor>();
            }
            m_SelfCharacter.model.RoleId = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID;
            colorComponent.ShowClothEffect(t, colorComponent.GetNextColorSate(), equipItem.f_ItemID,m_SelfCharacter.model);
        }
    }
}
