/*
 * Lets the player pick three held fragment items from a scrollable list and trade them a chosen
 * number of times for a reward from the world constant table, then plays a merge effect before
 * showing the reward. Fragment cells call back through UI_Cell_ExchangFrag.IHandler into
 * OnClickFrag, which fills the three-slot m_selectedFrags array. ResetSelectionState then syncs
 * cell highlights and slot icons, and through the ExchangeCount setter it also syncs the count
 * field and reward label. That setter clamps every change to the smallest held count among the
 * selected fragments. After a successful exchange, the list and selection are rebuilt from
 * inventory before the effect coroutine runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ClientData;
using Common;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_FragmentExchangeWnd : UI_AutoSortDepthWnd, UI_Cell_ExchangFrag.IHandler
    {
        [SerializeField]
        private UITexture m_textureBackground;
        [SerializeField]
        private GameObject m_btnClose;

        [SerializeField]
        private Transform m_transLeft;
        [SerializeField]
        private Transform m_transRight;
        [SerializeField]
        private UI_Cell_ExchangFrag m_objFrag;
        [SerializeField]
        private UIGrid m_gridFrags;
        [SerializeField]
        private GameObject m_objScroll;
        [SerializeField]
        private GameObject m_objNoFragTips;

        /// <summary>
        /// ResetSlot indexes m_selectedFrags by slot index, so the number of slots must not exceed
        /// that array's three entries.
        /// </summary>
        [SerializeField]
        private UISprite[] m_slots;

        [SerializeField]
        private UILabel m_labelRewardCount;
        [SerializeField]
        private UIInput m_inputExchangeCount;
        [SerializeField]
        private GameObject m_btnAddNum;
        [SerializeField]
        private GameObject m_btnReduceNum;
        [SerializeField]
        private GameObject m_btnExchange;

        [SerializeField]
        private Transform m_transEffectBoom;
        [SerializeField]
        private Transform m_transEffectRoot;

        private List<MainImageAssetItem> m_imageAssets;
        /// <summary>
        /// Every fragment cell created so far, reused across refreshes by matching config; cells
        /// for fragments no longer held stay in the list but hidden.
        /// </summary>
        private List<UI_Cell_ExchangFrag> m_frags = new List<UI_Cell_ExchangFrag>();
        /// <summary>
        /// Selected cells by slot, with null meaning an empty slot; an exchange needs all three
        /// filled.
        /// </summary>
        private UI_Cell_ExchangFrag[] m_selectedFrags = new UI_Cell_ExchangFrag[3];
        /// <summary>
        /// Kept at 1 or more by the ExchangeCount setter.
        /// </summary>
        private uint m_exchangeCount = 1;

        private EffectAssetItem m_assetBoom1;
        private EffectAssetItem m_assetBoom2;
        private EffectAssetItem m_assetTrail;

        protected override UIFlag UIFlag
        {
            get
            {
                return UIFlag.ui_fragment_exchange;
            }
        }

        private uint ExchangeCount
        {
            get
            {
                return m_exchangeCount;
            }
            set
            {
                // The cap starts at 999 and drops to the smallest positive ItemCount among
                // selected cells, so counts of 5, 3 and 8 give a cap of 3. With nothing selected,
                // the cap stays 999.
                var maxCount = (uint)999;
                for (int i = 0; i < m_selectedFrags.Length; i++)
                {
                    var frag = m_selectedFrags[i];
                    if (frag != null && frag.ItemCount > 0 && maxCount > frag.ItemCount)
                    {
                        maxCount = frag.ItemCount;
                    }
                }
                m_exchangeCount = value;
                // Out-of-range values are pulled back rather than rejected: 4 with a cap of 3
                // becomes 3, and 0, from decrementing 1 or from unparsable input, becomes 1.
                if (m_exchangeCount > maxCount)
                {
                    m_exchangeCount = maxCount;
                }
                else if (m_exchangeCount < 1)
                {
                    m_exchangeCount = 1;
                }
                m_inputExchangeCount.value = m_exchangeCount.ToString();
                // The reward comes from the first row of the constant table; a count of 3 with a
                // reward count of 2 makes the label read "X6".
                var reward = GameHelper.ParseRewardItem(Config_t_world_constant.Singleton.Array[0].f_ExchangeReward);
                m_labelRewardCount.text = "X" + (m_exchangeCount * reward.m_nCount).ToString();
            }
        }

        public static void Create()
        {
            UIManager.ShowUISync(
                UIFlag.ui_travel_world,
                UIFlag.ui_fragment_exchange
                );
        }

        protected override void Awake()
        {
            base.Awake();
            UIEventListener.Get(m_btnClose).onClick = OnClickClose;
            UIEventListener.Get(m_btnAddNum).onClick = OnClickAddExchange;
            UIEventListener.Get(m_btnReduceNum).onClick = OnClickReduceExchange;
            UIEventListener.Get(m_btnExchange).onClick = OnClickExchange;
            // A typed count takes effect only on submit, where the setter clamps it.
            m_inputExchangeCount.onSubmit.Add(new EventDelegate(OnInputValueSubmit));
            m_imageAssets = new List<MainImageAssetItem>();
            var assetBG = new MainImageAssetItem("UI_BG/", "bg_travel_world_shop", true);
            m_imageAssets.Add(assetBG);
            assetBG.Load(() =>
            {
                m_textureBackground.mainTexture = assetBG.TexObject;
            });
            m_transLeft.localPosition = new Vector3(-500, 0);
            m_transRight.localPosition = new Vector3(700, 0);


            SafeArea.AddComponent(transform.Find("UI_CommonCurrency/Panel_20/Anchor_TL"), ESafeArea.Left);
            SafeArea.AddComponent(transform.Find("UI_CommonCurrency/Panel_20/Anchor_TR"), ESafeArea.Right, new List<string>
            {
                "CurrencyRoot/Sprite_TopCurrencyBG",
            });
        }

        private void OnClickExchange(GameObject go)
        {
            // Every slot must hold a cell with at least one item, or a tip is shown and nothing is
            // sent.
            for (int i = 0; i < m_selectedFrags.Length; i++)
            {
                var frag = m_selectedFrags[i];
                if (frag == null || frag.ItemCount < 1)
                {
                    UIMessageMgr.ShowMessageTips(Localization.Get("必须选中3个碎片才能兑换哦"));
                    return;
                }
            }
            // Collects each selected fragment's item ID in slot order.
            uint[] fragsID = new uint[3];
            for (int i = 0; i < 3; i++)
            {
                var frag = m_selectedFrags[i];
                fragsID[i] = frag.ConfigFrag.f_RelationItemID;
            }
            // The count is brought within a byte first, so the cast is lossless and the shown
            // count matches what is sent.
            ExchangeCount = Math.Min(ExchangeCount, byte.MaxValue);
            // On success the list is rebuilt from inventory first, so ResetSelectionState can drop
            // selections whose count fell to zero and re-clamp the count. The effect coroutine
            // then shows the single reward when it ends.
            CSingleton<ClientWorld>.Singleton.FragmentExchange((byte)ExchangeCount, fragsID, (uint errorcode, RewardItemElem reward) =>
            {
                if (errorcode == 0)
                {
                    ResetFrags();
                    ResetSelectionState();
                    var rewardList = new List<RewardItemElem>();
                    rewardList.Add(reward);
                    StartCoroutine(PlaySynthetiseEffect(rewardList));
                }
                else
                {
                    GameHelper.ShowErrorCodeWnd(errorcode);
                }
            });
        }

        private void OnInputValueSubmit()
        {
            uint num;
            // A failed parse, including text with a minus sign, leaves num at 0, which the setter
            // turns into 1.
            uint.TryParse(m_inputExchangeCount.value, out num);
            ExchangeCount = num;
        }

        private void OnClickReduceExchange(GameObject go)
        {
            // Decrementing from 1 gives 0, which the setter raises back to 1, so the count never
            // drops below 1.
            ExchangeCount--;
        }

        private void OnClickAddExchange(GameObject go)
        {
            // Past the cap the setter pulls the value back, so the count stays where it was.
            ExchangeCount++;
        }

        private void OnClickClose(GameObject go)
        {
            Close();
        }

        public override void OnHideWnd()
        {
            // Destroys tracked images and the three effect assets, and drops the cell list and
            // selection array.
            base.OnHideWnd();
            if (m_imageAssets != null)
            {
                for (int i = 0; i < m_imageAssets.Count; i++)
                {
                    var item = m_imageAssets[i];
                    if (item != null)
                    {
                        item.Destroy();
                    }
                }
                m_imageAssets.Clear();
                m_imageAssets = null;
            }
            if (m_frags != null)
            {
                m_frags.Clear();
                m_frags = null;
            }
            m_selectedFrags = null;
            if(m_assetBoom1 != null)
            {
                m_assetBoom1.Destroy();
                m_assetBoom1 = null;
            }
            if(m_assetBoom2 != null)
            {
                m_assetBoom2.Destroy();
                m_assetBoom2 = null;
            }
            if(m_assetTrail != null)
            {
                m_assetTrail.Destroy();
                m_assetTrail = null;
            }
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            Reset();
        }

        private void Reset()
        {
            // Rebuilds the list, empties every slot, then refreshes highlights, slots and the
            // count.
            ResetFrags();
            for (int i = 0; i < m_selectedFrags.Length; i++)
            {
                m_selectedFrags[i] = null;
            }
            ResetSelectionState();
        }

        private void ResetFrags()
        {
            // The first pass only checks whether any piece material is held. If none is, the list
            // is hidden, the no-fragment tip is shown, and existing cells are left untouched.
            bool hasExchangeableFrag = false;
            var configs = Config_t_world_jigsaw_piece.Singleton.Array;
            for (int i = 0; i < configs.Length; i++)
            {
                var c = configs[i];
                if (CSingleton<ClientItem>.Singleton.GetItemAllCount(c.f_RelationItemID) > 0)
                {
                    hasExchangeableFrag = true;
                    break;
                }
            }
            m_objScroll.SetActive(hasExchangeableFrag);
            m_objNoFragTips.SetActive(!hasExchangeableFrag);
            if (!hasExchangeableFrag)
            {
                return;
            }
            // All cells are hidden first, so fragments that are no longer held stay hidden after
            // this pass.
            for (int i = 0; i < m_frags.Count; i++)
            {
                m_frags[i].Show = false;
            }
            for (int i = 0; i < configs.Length; i++)
            {
                var config = configs[i];
                var fragCount = CSingleton<ClientItem>.Singleton.GetItemAllCount(config.f_RelationItemID);
                if (fragCount >= 1)
                {
                    // Cells are matched by reference to their piece config; a new cell is
                    // instantiated from the template only when no cell has this config yet.
                    var frag = m_frags.Find((f) =>
                    {
                        return f.ConfigFrag == config;
                    });
                    // Unity's bool conversion treats a missing or destroyed cell as false.
                    if (!frag)
                    {
                        frag = m_objFrag.Instantiate<UI_Cell_ExchangFrag>(m_gridFrags.transform);
                        m_frags.Add(frag);
                    }
                    frag.Show = true;
                    frag.Reset(config, this);
                }
            }
            m_gridFrags.Reposition();
        }

        void UI_Cell_ExchangFrag.IHandler.OnClick(UI_Cell_ExchangFrag self)
        {
            // Cell clicks arrive through this explicit interface implementation and are handled as
            // ordinary fragment clicks.
            OnClickFrag(self);
        }

        private void OnClickFrag(UI_Cell_ExchangFrag target)
        {
            int? hasExisted = null;
            int selectedCount = 0;
            int firstUnselectedIndex = 0;
            // Walking from the last slot to the first leaves firstUnselectedIndex at the lowest
            // empty slot. With [A, null, null] it is set to 2, then 1, and A at index 0 is counted
            // as selected.
            for (int i = m_selectedFrags.Length - 1; i >= 0; i--)
            {
                var sf = m_selectedFrags[i];
                if (sf != null)
                {
                    selectedCount++;
                    if (sf == target)
                    {
                        hasExisted = i;
                    }
                }
                else
                {
                    firstUnselectedIndex = i;
                }
            }
            // Clicking an already selected cell deselects it, freeing its slot without shifting
            // the others.
            if (hasExisted != null)
            {
                m_selectedFrags[(int)hasExisted] = null;
                ResetSelectionState();
                return;
            }
            // When all three slots are full, firstUnselectedIndex is still 0, so this check must
            // come before the assignment below.
            if (selectedCount >= 3)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("最多只能选择3个碎片"));
                return;
            }
            if (target.ItemCount < 1)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("您没有此碎片"));
                return;
            }
            m_selectedFrags[firstUnselectedIndex] = target;
            ResetSelectionState();
        }

        private void ResetSelectionState()
        {
            // sf.ItemCount < 1 可能
            for (int i = 0; i < m_selectedFrags.Length; i++)
            {
                if (m_selectedFrags[i] != null && m_selectedFrags[i].ItemCount < 1)
                {
                    // The emptied slot keeps its position and the other selections keep theirs.
                    m_selectedFrags[i] = null;
                }
            }
            for (int i = 0; i < m_frags.Count; i++)
            {
                var item = m_frags[i];
                if (!item.Show)
                {
                    continue;
                }
                // A visible cell is highlighted only when it sits in one of the slots.
                var selectedIndex = Array.FindIndex(m_selectedFrags, (s) =>
                {
                    return s == item;
                });
                item.Selected = selectedIndex > -1;
            }
            for (int i = 0; i < m_slots.Length; i++)
            {
                ResetSlot(i);
            }
            // Self-assignment runs the setter again, re-clamping the count to the current
            // selection and refreshing the input text and reward label; a count of 5 with a
            // selected fragment now holding 2 becomes 2.
            ExchangeCount = ExchangeCount;
        }

        private void ResetSlot(int index)
        {
            var sf = m_selectedFrags[index];
            var slot = m_slots[index];
            var isSelected = sf != null;
            // Each slot is expected to have children named Empty and Icon, with Icon holding a
            // Count label.
            Transform tranEmptyTips = slot.transform.Find("Empty");
            UITexture texIcon = slot.transform.Find("Icon").GetComponent<UITexture>();

            tranEmptyTips.gameObject.SetActive(!isSelected);
            texIcon.gameObject.SetActive(isSelected);

            if (isSelected)
            {
                var labelCount = texIcon.transform.Find("Count").GetComponent<UILabel>();
                texIcon.mainTexture = sf.TextureIcon;
                labelCount.text = "X" + sf.ItemCount;
                // Clicking a filled slot's icon passes its cell to OnClickFrag, which finds it
                // already selected and empties the slot.
                UIEventListener.Get(texIcon.gameObject).onClick = (go) =>
                {
                    OnClickFrag(sf);
                };
            }
        }

        /// <summary>
        /// 碎片合成
        /// </summary>
        private IEnumerator PlaySynthetiseEffect(List<RewardItemElem> rewardList)
        {
            // The empty mask stays up for the whole effect and is removed just before the reward
            // window opens.
            UIMessageMgr.ShowMsgEmptyMask(true, null);
            // The three effects are created and loaded only on the first exchange. The coroutine
            // waits frame by frame until all three load callbacks have run, and later exchanges
            // reuse the loaded effects.
            if(m_assetBoom1 == null)
            {
                var assetFolder = EffectAssetHelp.Subfolder_UI;
                m_assetBoom1 = new EffectAssetItem(assetFolder, "UIFX_MFGF_Boom1");
                m_assetBoom2 = new EffectAssetItem(assetFolder, "UIFX_MFGF_Boom2");
                m_assetTrail = new EffectAssetItem(assetFolder, "UIFX_MFGF_Trail");
                var isLoadBoom1 = false;
                m_assetBoom1.Load(() =>
                {
                    isLoadBoom1 = true;
                });
                var isLoadBoom2 = false;
                m_assetBoom2.Load(() =>
                {
                    isLoadBoom2 = true;
                });
                var isLoadTrail = false;
                m_assetTrail.Load(() =>
                {
                    isLoadTrail = true;
                });
                while(!(isLoadBoom1 && isLoadBoom2 && isLoadTrail))
                {
                    yield return null;
                }
            }

            var listTrail = new List<GameObject>();
            var listBoom = new List<GameObject>();

            for (int i = 0, length = m_slots.Length; i < length; i++)
            {
                // For each slot, a copy of the m_transEffectBoom object is placed at the effect
                // root as a spinning trail root, and a Boom1 burst is placed at the slot's world
                // position.
                var trailRoot = NGUITools.AddChild(m_transEffectBoom.parent.gameObject, m_transEffectBoom.gameObject);
                trailRoot.transform.localPosition = m_transEffectRoot.localPosition;
                var trail = NGUITools.AddChild(trailRoot, (GameObject)m_assetTrail.Prefab);
                listTrail.Add(trailRoot);
                trailRoot.SetActive(true);
                trailRoot.GetComponent<TweenRotation>().ResetToBeginning();
                trailRoot.GetComponent<TweenRotation>().PlayForward();

                var boom = NGUITools.AddChild(m_transEffectRoot.gameObject, (GameObject)m_assetBoom1.Prefab);
                boom.transform.position = m_slots[i].transform.position;
                listBoom.Add(boom);

                // After a 0.1 second delay, the trail moves over 0.5 seconds from the burst's
                // position, converted into the trail root's local space, to that root's origin.
                var tweenPosition = TweenPosition.Begin(trail, 0.5F, Vector3.zero);
                tweenPosition.from = trailRoot.transform.InverseTransformPoint(boom.transform.position);
                tweenPosition.delay = 0.1f;
            }

            var boom2 = NGUITools.AddChild(m_transEffectRoot.gameObject, (GameObject)m_assetBoom2.Prefab);
            boom2.SetActive(false);

            // The hidden second burst appears after 0.5 seconds. After a further second, every
            // trail root, every burst and the second burst are destroyed.
            yield return new WaitForSeconds(0.5f);
            boom2.SetActive(true);
            yield return new WaitForSeconds(1f);

            for (int i = 0, length = listTrail.Count; i < length; i++)
            {
                UnityEngine.Object.Destroy(listTrail[i]);
            }
            for (int i = 0, length = listBoom.Count; i < length; i++)
            {
                UnityEngine.Object.Destroy(listBoom[i]);
            }
            UnityEngine.Object.Destroy(boom2);

            UIMessageMgr.ShowMsgEmptyMask(false, null);
            // The reward window opens only after the whole effect has finished.
            UI_ItemRewardWnd.Create(rewardList, UIFlag.none);
        }
    }
}
