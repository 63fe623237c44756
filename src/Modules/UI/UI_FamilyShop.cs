/*
 * Family exchange shop that lists entries from Config_t_family_exchange for a chosen preview sex
 * beside a 3D character that can try on items. OnShowWnd starts from the player's own sex, fills
 * the cells and runs the ShowModel coroutine, which creates one UIPlayer per sex on first need and
 * hands the current one to characterCtrl. Cells call ClickOneItem to select and preview; a
 * dress-up entry slides the layout with tweens and replaces the background texture with an effect
 * until preview is cancelled. A broadcast from the buy window reaches SendFamilyMember, which
 * checks the exchange material and opens the send list. Hiding destroys both models and restores
 * the default background.
 */
using System.Collections;
using System.Collections.Generic;
using ClientData;
using Common;
using Common.Messenger;
using UnityEngine;
using NewPlayer;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_FamilyShop : UIWndBase
    {
        [SerializeField] GameObject btnClose;
        [SerializeField] GameObject btnRefreshModel;
        [SerializeField] UISprite btnChangeSex;
        [SerializeField] UICharacterTextureCtrl characterCtrl;
        [SerializeField] GameObject prefabCell;
        [SerializeField] UIGrid cellGrid;
        [SerializeField] GameObject BtnCancelPreview;
        [SerializeField] TweenPosition TweenPosBtn;
        [SerializeField] TweenPosition TweenPosCell;
        [SerializeField] TweenPosition TweenPosRole;
        [SerializeField] UITextureEx Txbg;
        [SerializeField] GameObject bgRoot;


        /// <summary>
        /// Pooled cells; the pool grows to the largest config list seen and never shrinks, and
        /// InitItem hides the surplus.
        /// </summary>
        private List<UI_Cell_FamilyShop> listCell = new List<UI_Cell_FamilyShop>();
        /// <summary>
        /// Sex being previewed; after the sex button it can differ from the player's own sex, which
        /// switches the model, the item list and the costume source.
        /// </summary>
        private ClientData.Sex_Type nowSex;
        //获取配置档里数据
        private List<Item_t_family_exchange> configList;
        //选中的ID
        private uint selectExchangeID;
        /// <summary>
        /// Cached models, one per sex, created by ShowModel when first needed and destroyed in
        /// OnHideWnd.
        /// </summary>
        private UIPlayer boyPlayer;
        private UIPlayer girlPlayer;

        private System.Action onCloseCallback;

        /// <summary>
        /// Effect loader for a dress-up background; ClearBg destroys it together with the instances
        /// in m_BgObjList.
        /// </summary>
        private EffectAssetItem m_DressedUpBgEffect;
        private readonly List<GameObject> m_BgObjList = new List<GameObject>();

        /// <summary>
        /// Model for the previewed sex; any value other than Boy maps to the girl model. It stays
        /// null until ShowModel's load callback runs.
        /// </summary>
        public UIPlayer CurrentPlayer
        {
            get
            {
                if (nowSex != Sex_Type.Boy)
                {
                    return girlPlayer;
                }

                return boyPlayer;
            }
        }

        /// <summary>
        /// The close callback itself is the window payload and is read back in OnShowWnd.
        /// </summary>
        public static void CreateUI(System.Action onClose)
        {
            UIManager.ShowUISync(UIFlag.ui_personal_info_new, UIFlag.ui_family_shop, UIFlag.none, false, onClose);
        }

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_family_shop;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(btnClose).onClick = OnClickBtnClose;
            UIEventListener.Get(btnRefreshModel).onClick = OnClickBtnRefreshModel;
            UIEventListener.Get(btnChangeSex.cachedGameObject).onClick = OnClickBtnChangeSex;
            UIEventListener.Get(BtnCancelPreview).onClick = OnClickCancelPreview;

            // The default background is set once here and restored after each preview cancel.
            OnRefreshBg(true, "UI_BG/", "BG_Family");

            // Safe-area components keep the corner anchors clear of screen insets, with one child
            // path given for the right currency anchor.
            SafeArea.AddComponent(transform.Find("UI_CommonCurrency/Panel_37/Anchor_TL"), ESafeArea.Left);
            SafeArea.AddComponent(transform.Find("UI_CommonCurrency/Panel_37/Anchor_TR"), ESafeArea.Right, new List<string>
            {
                "CurrencyRoot/Sprite_TopCurrencyBG"
            });
            SafeArea.AddComponent(transform.Find("Panel_36/Anchor_CL"), ESafeArea.Left);
            SafeArea.AddComponent(transform.Find("Panel_36/Anchor_CR"), ESafeArea.Right);
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            // Each show resets the preview to the player's own sex before the cells and model are
            // built.
            nowSex = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex;
            InitItem();
            onCloseCallback = (System.Action)wndData.ExData;
            // Model loading runs on the shared UICoroutine runner; RefreshTweenPos(false) puts the
            // layout in its non-preview state.
            UICoroutine.uiCoroutine.StartCoroutine(ShowModel());
            RefreshTweenPos(false);
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();
            Messenger<Item_t_family_exchange>.AddListener(ClientFamily.strFamilyClickSendMember, SendFamilyMember);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger<Item_t_family_exchange>.RemoveListener(ClientFamily.strFamilyClickSendMember, SendFamilyMember);
        }

        //按性别获取配置表里数据
        private void InitItem()
        {
            btnChangeSex.spriteName = (nowSex == Sex_Type.Boy) ? "sex_0" : "sex_1";

            //先隐藏所有已创建的item
            for (int i = 0; i < listCell.Count; i++)
            {
                listCell[i].Hide();
            }

            // isCurSex tells each cell whether the listed sex is the player's own; the config
            // query takes both the previewed sex and the real sex.
            bool isCurSex = (nowSex == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex);
            configList = Config_t_family_exchange.Singleton.GetExchangeList((byte)nowSex, (byte)CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex);

            var cellGridGo = cellGrid.gameObject;
            // Cells are reused by position, and a new one is made from prefabCell only past the
            // pool size and named after its exchange ID. E.g. with a pool of 5 and 3 entries,
            // cells 0 to 2 are shown again and cells 3 and 4 stay hidden.
            for (int i = 0; i < configList.Count; i++)
            {
                UI_Cell_FamilyShop item = null;
                if (i < listCell.Count)
                {
                    item = listCell[i];
                }
                else
                {
                    var go = NGUITools.AddChild(cellGridGo, prefabCell);
                    go.SetActive(true);
                    go.name = configList[i].f_ExchangeID.ToString();
                    item = go.GetComponent<UI_Cell_FamilyShop>();
                    listCell.Add(item);
                }

                item.Show(configList[i], this, isCurSex);
                // Reapplies the current selection so a reused cell does not keep an old highlight.
                item.RefreshSelected(selectExchangeID);
            }

            // The grid is laid out once, after every cell has been shown.
            cellGrid.Reposition();
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
            // Models are destroyed through the player manager by number and nulled, so the next
            // ShowModel rebuilds them.
            if (boyPlayer != null)
            {
                AppInterface.GUIModule.PlayerManager.DestroyUICharacter(boyPlayer.number);
                boyPlayer = null;
            }
            if (girlPlayer != null)
            {
                AppInterface.GUIModule.PlayerManager.DestroyUICharacter(girlPlayer.number);
                girlPlayer = null;
            }
            // Resets the tweens and the default background as a cancel click would, then ClearBg
            // releases any remaining background effect.
            OnClickCancelPreview(null);
            ClearBg();
        }

        IEnumerator ShowModel()
        {
            // Loads only the previewed sex's model, and only when it is not cached. A wait message
            // covers the load while the loop yields each frame until the callback sets isLoad. The
            // player's own sex uses the role's ModelID with equipped clothes; the other sex uses a
            // fixed model ID with an empty item list.
            if (nowSex == Sex_Type.Boy)
            {
                if (boyPlayer == null)
                {
                    UIMessageMgr.ShowMsgWait(true);
                    bool isLoad = false;
                    uint modelID = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex != nowSex ? 1u : CSingleton<ClientPlayer>.Singleton.RoleInfo.ModelID;

                    AppInterface.GUIModule.ShowUIPlayer(modelID, GetItems(), result =>
                    {
                        isLoad = true;
                        boyPlayer = result;
                        boyPlayer.CreateRoleCamera();
                    }, null);

                    while (!isLoad)
                        yield return null;
                    UIMessageMgr.ShowMsgWait(false);
                }
            }
            else
            {
                if (girlPlayer == null)
                {
                    UIMessageMgr.ShowMsgWait(true);
                    bool isLoad = false;
                    uint modelId = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex != nowSex ? 3u : CSingleton<ClientPlayer>.Singleton.RoleInfo.ModelID;
                    AppInterface.GUIModule.ShowUIPlayer(modelId, GetItems(), result =>
                    {
                        isLoad = true;
                        girlPlayer = result;
                        girlPlayer.CreateRoleCamera();
                    }, null);
                    while (!isLoad)
                        yield return null;

                    UIMessageMgr.ShowMsgWait(false);
                }
            }

            // 设置
            characterCtrl.TargetPlayer = CurrentPlayer;
        }
        #region 按钮点击
        //选择换装格子，刷新选中cell及换装预览
        public void ClickOneItem(Item_t_family_exchange exchange, ClientItemData itemData)
        {
            // The selection refresh runs only when the ID changes, but the preview below runs on
            // every click.
            uint id = exchange.f_ExchangeID;
            if (selectExchangeID != id)
            {
                selectExchangeID = id;
                // 设置选中项发生改变，应该刷新整个界面
                for (int i = 0, len = listCell.Count; i < len; ++i)
                {
                    listCell[i].RefreshSelected(selectExchangeID);
                }
            }
            // Preview happens only when f_PreviewLicense is 1. Equipment goes onto the current
            // model and every cell rechecks its worn state; other items that have a dress-up
            // config slide the layout and replace the background with that config's effect.
            if (exchange.f_PreviewLicense == 1)
            {
                if (itemData.IsEquip())
                {
                    CurrentPlayer.PutOnOneCostumes(itemData, true);
                    for (int i = 0, len = listCell.Count; i < len; ++i)
                    {
                        listCell[i].CheckClothEquiped();
                    }
                }
                else
                {
                    if (Config_t_Dressup.Singleton.GetConfig(exchange.ExchangeItem.m_nItemID) != null)
                    {
                        RefreshTweenPos(true);
                        OnRefreshBg(false, EffectAssetHelp.Subfolder_UI_Info, Config_t_Dressup.Singleton.GetConfig(exchange.ExchangeItem.m_nItemID).f_Effect);
                    }
                }
            }
        }
        /// <summary>
        /// With defaultBg it shows a texture from folder and name; otherwise it loads an effect
        /// prefab asynchronously and instantiates it under bgRoot at unit scale and zero position.
        /// Both paths first hide the texture and clear earlier effects, so only one background is
        /// active.
        /// </summary>
        private void OnRefreshBg(bool defaultBg, string folder, string strName)
        {

            Txbg.gameObject.SetActive(false);
            ClearBg();

            if (defaultBg)
            {
                Txbg.SetMainTexture(folder, strName);
                Txbg.gameObject.SetActive(true);

            }
            else
            {
                m_DressedUpBgEffect = new EffectAssetItem(folder, strName);
                m_DressedUpBgEffect.Load(() =>
                {
                    GameObject tmp = (GameObject)Instantiate(m_DressedUpBgEffect.Prefab);
                    tmp.SetActive(true);
                    tmp.transform.parent = bgRoot.transform;
                    tmp.AddComponent<UISelfParticalEffectAutoSort>();
                    tmp.transform.localScale = Vector3.one;
                    tmp.transform.localPosition = Vector3.zero;
                    m_BgObjList.Add(tmp);
                });
            }
        }

        private void ClearBg()
        {
            // 释放特效
            if (m_DressedUpBgEffect != null)
            {
                m_DressedUpBgEffect.Destroy();
                m_DressedUpBgEffect = null;
            }
            // 清理占位物体
            if (m_BgObjList.Count > 0)
            {
                // Instances are destroyed and the list is cleared, so repeated previews do not
                // stack effects.
                for (int i = 0; i < m_BgObjList.Count; i++)
                {
                    Destroy(m_BgObjList[i]);
                    m_BgObjList[i] = null;
                }
                m_BgObjList.Clear();
            }
        }

        /// <summary>
        /// True when the current model wears this item ID in the slot type taken from f_Type2; a
        /// null item gives false.
        /// </summary>
        public bool IsPutOnEquip(ClientItemData itemData)
        {
            return itemData != null && CurrentPlayer.model.IsPuton((ItemCloth_3rdType)itemData.ConfigData.f_Type2, itemData.ItemID);
        }

        //点击关闭
        void OnClickBtnClose(GameObject go)
        {
            // When the previous window is the business street, closing shows that window again
            // instead of only hiding this one; the close callback runs in both cases.
            if (PreUIID == UIFlag.ui_business_street)
            {
                UIManager.ShowUISync(UIFlag.ui_business_street, UIFlag.none, false, null, UIID);
            }
            else
            {
                UIManager.HideUIWnd(UIID);
            }
            if (onCloseCallback != null)
            {
                onCloseCallback();
            }
        }
        //点击刷新模型
        void OnClickBtnRefreshModel(GameObject go)
        {
            // Restores the model's costumes, then lets every cell recheck its worn marker.
            RefreshCostumes();
            for (int i = 0, len = listCell.Count; i < len; ++i)
            {
                listCell[i].CheckClothEquiped();
            }
        }
        //点击换性别
        void OnClickBtnChangeSex(GameObject go)
        {
            // Costumes are reset on the outgoing model before nowSex flips, because CurrentPlayer
            // follows nowSex; the selection is cleared, then the cells and model are rebuilt for
            // the new sex.
            RefreshCostumes();
            selectExchangeID = 0;
            for (int i = 0, len = listCell.Count; i < len; ++i)
            {
                listCell[i].CheckClothEquiped();
            }
            nowSex = nowSex == Sex_Type.Boy ? Sex_Type.Girl : Sex_Type.Boy;
            InitItem();
            UICoroutine.uiCoroutine.StartCoroutine(ShowModel());
        }
        //点击取消预览
        void OnClickCancelPreview(GameObject go)
        {
            RefreshTweenPos(false);
            OnRefreshBg(true, "UI_BG/", "BG_Family");
        }
        #endregion
        //刷新拉伸坐标
        void RefreshTweenPos(bool forward)
        {
            // Forward moves the buttons, cells and model into the preview layout and shows the
            // cancel button; reverse undoes both.
            if (forward)
            {
                TweenPosBtn.PlayForward();
                TweenPosCell.PlayForward();
                TweenPosRole.PlayForward();
            }
            else
            {
                TweenPosBtn.PlayReverse();
                TweenPosCell.PlayReverse();
                TweenPosRole.PlayReverse();
            }
            BtnCancelPreview.SetActive(forward);
        }

        private List<ClientItemData> GetItems()
        {
            // The player's own sex uses the currently equipped clothes; the other sex gets none,
            // so its model starts bare.
            if (CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex == nowSex)
            {
                return CSingleton<ClientClothGroups>.Singleton.GetCurrentEquipedCloth();
            }
            //预览性别和主控性别不匹配，直接返回空的List
            return new List<ClientItemData>();
        }

        private void RefreshCostumes()
        {
            // Mirrors GetItems: the player's own sex is dressed again in equipped clothes, and the
            // other sex has every costume removed.
            if (CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex == nowSex)
            {
                CurrentPlayer.ChangeAllCostumes(CSingleton<ClientClothGroups>.Singleton.GetCurrentEquipedCloth(), true);
            }
            else
            {
                CurrentPlayer.PutOffAllCostumes();
            }
        }

        public void SendFamilyMember(Item_t_family_exchange config)
        {
            // Needs the bag to hold at least the material count across all stacks; e.g. with 50
            // needed and 30 held it shows a tip and stops.
            if (CSingleton<ClientItem>.Singleton.GetItemAllCount(config.MaterialItem.m_nItemID) < config.MaterialItem.m_nCount)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("货币不足"));
                return;
            }

            // The send list receives the exchange ID and the previewed sex.
            FamilySendListExData data = new FamilySendListExData();
            data.exchangeId = config.f_ExchangeID;
            data.sexType = nowSex;
            UIManager.ShowUISync(UIFlag.ui_personal_info_new, UIFlag.ui_family_send_list, UIFlag.none, false, data);
        }
    }
}
