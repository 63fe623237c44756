/*
 * Shows a scrollable list of handbook entries for one accessory slot at a time, with eight slot
 * buttons switching between them. The background texture and particle effect load once when the
 * window wakes and are released in OnDestroy. Every show and every slot switch rebuilds the list
 * through ShowCurrentTypeItem, which reuses a growing pool of UI_IllAccessory_Item rows rather
 * than destroying them. The back button closes the window and reopens the illustration window,
 * passing along the flag saved from the show data.
 */
using Common;
using ClientData;
using JallaRa.Network;
using System.Collections.Generic;
using Cinemachine;
using JallaRa;
using Vectrosity;
using UnityEngine;
using UIAnimation;

namespace Modules.UI
{
    /// <summary>
    /// 小配饰图鉴
    /// </summary>
    public class UI_IllAccessory : UIWndBase
    {
        [SerializeField]
        GameObject BtnBack;
        [SerializeField]
        UITexture bgTexture;

        [SerializeField]
        UI_IllAccessory_Item ItemPrefab;
         [SerializeField]
        UIGrid grid;
        [SerializeField]
        UIScrollView scrollView;

        [SerializeField]
        GameObject BtnFace;
        [SerializeField]
        GameObject BtnNeck;
        [SerializeField]
        GameObject BtnShouder;
        [SerializeField]
        GameObject BtnHand;
        [SerializeField]
        GameObject BtnRing;
        [SerializeField]
        GameObject BtnLeg;
        [SerializeField]
        GameObject BtnHead;
        [SerializeField]
        GameObject BtnTail;

        MainImageAssetItem bgAsset;
        /// <summary>
        /// Pool of row instances under the grid. It grows to the longest list shown so far and
        /// never shrinks; rows beyond the current list stay hidden.
        /// </summary>
        List<UI_IllAccessory_Item> itemPrefabList= new List<UI_IllAccessory_Item>();
        List<Item_t_Illustratedhandbook> handBookList;
        /// <summary>
        /// Selected slot. It starts at Hand and is not reset on show, so reopening the window shows
        /// the slot picked last time.
        /// </summary>
        private HandBookType type = HandBookType.Hand;
        EffectAssetItem bgEffect = null;
        private Transform bgEffectTrans = null;
        /// <summary>
        /// Window flag taken from ExData on show and handed back when returning to the illustration
        /// window.
        /// </summary>
        private UIFlag _preFlag;

        protected override void SetWndFlag()
        {
            this.m_UIID = UIFlag.ui_illaccessory;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            // The null checks mean each asset loads once per window instance and stays alive until
            // OnDestroy.
            if (bgAsset == null)
            {
                bgAsset = new MainImageAssetItem("UI_BG/", "HandBook_C");
                bgAsset.Load(() => { bgTexture.mainTexture = bgAsset.TexObject; });
            }

            if (bgEffect == null)
            {
                bgEffect = new EffectAssetItem(EffectAssetHelp.Subfolder_UI_BlindBox, "uifx_xinwumima_001");
                bgEffect.Load(delegate
                {
                    // The effect is parented under the background texture. Its local transform is
                    // reset so it sits at the texture's origin at unit scale, and
                    // UIParticlesEffectAutoSort is added last.
                    var obj = Instantiate(bgEffect.Prefab) as GameObject;
                    obj.transform.parent = bgTexture.transform;
                    bgEffectTrans = obj.transform;
                    bgEffectTrans.localPosition = Vector3.zero;
                    bgEffectTrans.localRotation = Quaternion.identity;
                    bgEffectTrans.localScale = Vector3.one;
                    obj.AddComponent<UIParticlesEffectAutoSort>();
                });
            }

            UIEventListener.Get(BtnBack).onClick = OnBackClick;
            UIEventListener.Get(BtnFace).onClick = OnFaceClick;
            UIEventListener.Get(BtnNeck).onClick = OnNeckClick;
            UIEventListener.Get(BtnShouder).onClick = OnShouderClick;
            UIEventListener.Get(BtnHand).onClick = OnHandClick;
            UIEventListener.Get(BtnRing).onClick = OnRingClick;
            UIEventListener.Get(BtnLeg).onClick = OnLegClick;
            UIEventListener.Get(BtnHead).onClick = OnHeadClick;
            UIEventListener.Get(BtnTail).onClick = OnTailClick;

            SafeArea.AddComponent(transform.Find("Anchor_TL"),ESafeArea.Left);
            // The currency anchor also passes a list holding one child path through to SafeArea.
            SafeArea.AddComponent(transform.Find("UI_CommonCurrency/Panel_27/Anchor_TR"),ESafeArea.Right,new List<string>{"CurrencyRoot/Sprite_TopCurrencyBG"});
            SafeArea.AddComponent(transform.Find("Anchor_Right"),ESafeArea.Right);
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            // With no ExData, the flag from the previous show is kept rather than cleared.
            if (wndData.ExData != null)
            {
                _preFlag = (UIFlag) wndData.ExData;
            }
            ShowCurrentTypeItem();
        }

        void ShowCurrentTypeItem()
        {
            handBookList = null;
            handBookList = Config_t_Illustratedhandbook.Singleton.GetClothConfigsByType(type);
            // Every pooled row is hidden first, and ShowItem re-activates only the rows the new
            // list needs. Example: with 8 pooled rows and a new list of 4, rows 0 to 3 come back
            // and rows 4 to 7 stay hidden.
            hideAllItemPrefabs();
            // Springs the scroll view back to its origin at strength 8, so a new list starts at
            // the top.
            SpringPanel.Begin(scrollView.gameObject, Vector3.zero, 8);
            if ((itemPrefabList.Count) < handBookList.Count)
            {
                // Adds only the shortfall: with 5 pooled rows and 8 entries, addCount is 3. An
                // empty list adds nothing and shows no rows.
                for (int i = 0, addCount = handBookList.Count - itemPrefabList.Count; i < addCount; i++)
                {
                    UI_IllAccessory_Item item = NGUITools.AddChild(grid.gameObject, ItemPrefab.gameObject).GetComponent<UI_IllAccessory_Item>();
                    itemPrefabList.Add(item);
                }
            }
            for (int i = 0; i < handBookList.Count; i++)
            {
                itemPrefabList[i].ShowItem(handBookList[i]);
            }
            // Makes the grid lay out the active rows again on its next update.
            grid.repositionNow = true;
        }

        void hideAllItemPrefabs()
        {
            for (int i = 0; i < itemPrefabList.Count; i++)
            {
                itemPrefabList[i].gameObject.SetActive(false);
            }
        }

        private void OnBackClick(GameObject go)
        {
            Close();
            // Close runs before the illustration window is shown. When the previous window was the
            // illustration window, the longer overload is used: it passes none when _preFlag is
            // none and ui_personal_info_new otherwise, followed by _preFlag and this window's ID.
            if (PreUIID == UIFlag.ui_illustration)
            {
                UIManager.ShowUISync(UIFlag.ui_illustration, UIFlag.ui_illustration, _preFlag == UIFlag.none?_preFlag:UIFlag.ui_personal_info_new, false, _preFlag, UIID);
            }
            else
            {
                UIManager.ShowUISync(UIFlag.ui_illustration, _preFlag);
            }
        }

        /// <summary>
        /// Each slot handler only sets type and rebuilds the list, so pressing the current slot
        /// again rebuilds it anyway.
        /// </summary>
        private void OnFaceClick(GameObject go)
        {
            type = HandBookType.Face;
            ShowCurrentTypeItem();
        }
        private void OnNeckClick(GameObject go)
        {
            type = HandBookType.Neck;
            ShowCurrentTypeItem();
        }
        private void OnShouderClick(GameObject go)
        {
            type = HandBookType.Shouder;
            ShowCurrentTypeItem();
        }
        private void OnHandClick(GameObject go)
        {
            type = HandBookType.Hand;
            ShowCurrentTypeItem();
        }
        private void OnRingClick(GameObject go)
        {
            type = HandBookType.Ring;
            ShowCurrentTypeItem();
        }
        private void OnLegClick(GameObject go)
        {
            type = HandBookType.Leg;
            ShowCurrentTypeItem();
        }
        private void OnHeadClick(GameObject go)
        {
            type = HandBookType.Head;
            ShowCurrentTypeItem();
        }
        private void OnTailClick(GameObject go)
        {
            type = HandBookType.Tail;
            ShowCurrentTypeItem();
        }

        private void OnDestroy()
        {
            // Releases the background texture and clears it from the UITexture.
            if (bgAsset != null)
            {
                bgAsset.Destroy();
                bgTexture.mainTexture = null;
            }

            if (bgEffect != null)
            {
                bgEffect.Destroy();
                bgEffect = null;
                Destroy(bgEffectTrans.gameObject);
            }

            // Pooled rows are destroyed here, and the list is emptied so no stale references
            // remain.
            for (var i = 0; i < itemPrefabList.Count; ++i)
            {
                Destroy(itemPrefabList[i].gameObject);
            }
            itemPrefabList.Clear();
        }
    }
}
