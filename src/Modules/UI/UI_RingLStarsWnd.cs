/*
 * Shows the star-up recipe for the ring in the static nextRing: the required material slots, the
 * price, the ring icon and the star row. The star-up button is live only when every material is
 * sufficient. A click sends a level-up request for currentRing. On success, both statics advance
 * one config index, a trail-and-burst effect runs from each material slot to the center, and then
 * the window closes if no further ring exists or redraws for the new target. Icon assets are
 * destroyed before being replaced, and effect assets are loaded once and reused.
 */
using System.Collections;
using System.Collections.Generic;
using ClientData;
using Common;
using Common.Messenger;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public sealed class UI_RingLStarsWnd : UIWndBase
    {
        [SerializeField]
        NeedItemGroup[] itemsGroup;

        [SerializeField]
        GameObject m_BtnClose;

        [SerializeField]
        GameObject m_BtnLStar;

        [SerializeField]
        GameObject m_BtnLStarGrey;

        [SerializeField]
        UITexture m_TxBG;

        [SerializeField]
        UITexture m_TxFormulaIcon;

        [SerializeField]
        UIGrid m_RingLevelGrid;

        [SerializeField]
        UILabel m_LblPrices;

        [SerializeField]
        UITexture m_TxCurrency;

        /// <summary>
        /// The currency and formula assets are kept so that the previous load can be destroyed
        /// before a new one replaces it.
        /// </summary>
        private MainImageAssetItem m_CurrencyAsset;

        UI_Cell_RingLStarNeedItemcs[] m_NeedItems;

        MainImageAssetItem m_BGElem;

        ClientFormulaData chooseFormulaData;

        private uint m_MaxSynthetiseCount;

        private bool m_IsEnough;

        private MainImageAssetItem m_FormulaAsset;

        /// <summary>
        /// Both statics are set outside this window and keep their values between instances.
        /// </summary>
        public static Item_t_marry_ring currentRing;
        public static Item_t_marry_ring nextRing;
        UI_ChurchRingWnd ringWnd;
        /// <summary>
        /// Records the star that is pulsing, so the success callback can stop that star's tween.
        /// </summary>
        uint presentStarLevel;

        [SerializeField]
        GameObject prefabEffectBoom;
        [SerializeField]
        Transform effectRoot;
        EffectAssetItem assetBoom1;
        EffectAssetItem assetBoom2;
        EffectAssetItem assetTrail;


        /// <summary>
        /// Serializable so each group's slots can be assigned in the inspector; HideAll tolerates a
        /// null array.
        /// </summary>
        [System.Serializable]
        class NeedItemGroup
        {
            public UI_Cell_RingLStarNeedItemcs[] needItems;

            public void HideAll()
            {
                if (needItems != null)
                {
                    for (int i = 0; i < needItems.Length; i++)
                    {
                        needItems[i].Hide();
                    }
                }
            }
        }
        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_ring_star;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(m_BtnClose).onClick = ClickCloseBtn;
            UIEventListener.Get(m_BtnLStar).onClick = ClickLStarBtn;
        }



        public override void RegisterMessage()
        {
            base.RegisterMessage();
            Messenger<uint>.AddListener(ClientCouple.str_RingLevelUpRes, RingLevelUpCallBack);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger<uint>.RemoveListener(ClientCouple.str_RingLevelUpRes, RingLevelUpCallBack);
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            // ringWnd is null if the church ring window is not loaded; the close paths check for
            // this before refreshing its list.
            ringWnd = UIManager.GetUIWnd(UIFlag.ui_church_ring) as UI_ChurchRingWnd;

            // The background loads only once per window instance and stays assigned across later
            // shows.
            if (m_BGElem == null)
            {
                m_BGElem = new MainImageAssetItem("UI_BG/", "BG_Bag");
                m_BGElem.Load(() =>
                {
                    m_TxBG.mainTexture = m_BGElem.TexObject;
                });
            }

            ShowFormulaInfo();

        }




        void ShowFormulaInfo()
        {
            // nextRing must be non-null here; the recipe, the icon and the star count all come
            // from it.
            chooseFormulaData = new ClientFormulaData(nextRing);

            var needs = chooseFormulaData.ListNeed;

            int count = needs.Count;
            // Precondition: the need list must have between 1 and itemsGroup.Length entries, and
            // the chosen group needs no more slots than the list has entries. Example: three needs
            // select itemsGroup[2].
            m_NeedItems = itemsGroup[count - 1].needItems;




            // Every group is hidden first, so only the chosen group's slots show afterwards.
            for (int i = 0, m = itemsGroup.Length; i < m; i++)
            {
                itemsGroup[i].HideAll();
            }
            for (int i = 0; i < m_NeedItems.Length; i++)
            {
                m_NeedItems[i].Show(needs[i]);
            }
            RefreshFormulaNumb();

            // Starting at uint.MaxValue makes the first slot always lower it, so the result is the
            // smallest MaxCount. Example: slots reporting 5, 2 and 7 give 2.
            m_MaxSynthetiseCount = uint.MaxValue;
            for (int i = 0; i < m_NeedItems.Length; i++)
            {
                if (m_NeedItems[i].MaxCount < m_MaxSynthetiseCount) m_MaxSynthetiseCount = m_NeedItems[i].MaxCount;
            }

            // The currency icon is always the gold item's icon, whatever CurrencyType the recipe
            // uses.
            var gold = Config_t_consume.Singleton.GetConsumeItemID(Config_t_consume.eConsumeItemType.Gold);
            var iconName = Config_t_item.Singleton.GetConfig(gold).f_IconName;
            if (null != m_CurrencyAsset)
            {
                m_CurrencyAsset.Destroy();
                m_TxCurrency.mainTexture = null;
            }
            m_CurrencyAsset = new MainImageAssetItem("ItemIcon/", iconName, true);
            m_CurrencyAsset.Load(() =>
            {
                m_TxCurrency.mainTexture = m_CurrencyAsset.TexObject;
            });


            if(null != m_FormulaAsset)
            {
                m_FormulaAsset.Destroy();
                m_TxFormulaIcon.mainTexture = null;
            }


            m_FormulaAsset = new MainImageAssetItem("RingIcon/", nextRing.f_RingIcon, false);
            m_FormulaAsset.Load(() =>
            {
                m_TxFormulaIcon.mainTexture = m_FormulaAsset.TexObject;
            });

            SetRingStar(nextRing.f_RingStar);
        }

        private void RefreshFormulaNumb()
        {
            m_LblPrices.text = chooseFormulaData.SynthesisPrices.ToString();
            // m_IsEnough stays true only if every slot reports enough. It decides which button
            // shows and also gates ClickLStarBtn.
            m_IsEnough = true;
            for (int i = 0; i < m_NeedItems.Length; i++)
            {
                if (!m_NeedItems[i].CheckMaterialIsEnought())
                {
                    m_IsEnough = false;
                }
            }
            if (m_IsEnough)
            {
                m_BtnLStar.SetActive(true);
                m_BtnLStarGrey.SetActive(false);
                
            }
            else
            {
                m_BtnLStar.SetActive(false);
                m_BtnLStarGrey.SetActive(true);
                

            }
        }

        private void ClickCloseBtn(GameObject go)
        {
            if (ringWnd != null)
                ringWnd.RefreshRingListUI();
            Close();
        }

        void ClickLStarBtn(GameObject go)
        {

            // Only m_BtnLStar has a handler in this file. The checks here still stop the request
            // if materials or the recipe's currency are short.
            if (!m_IsEnough)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("Synthetise_UnenoughMaterial"));
                return;
            }

            if (!ClientPlayer.Singleton.CheckCurrencyEnough(chooseFormulaData.CurrencyType, chooseFormulaData.SynthesisPrices))
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("货币不足!"));
                return;
            }


            // The request names currentRing's index, not nextRing's; its result arrives on
            // str_RingLevelUpRes.
            ClientCouple.Singleton.SendMsgRingLevelUp(currentRing.f_IndexID);
        }

        private void SetRingStar(uint star)
        {
            // Example: star 3 activates children 0 to 2 and starts the pulse on child 2. star must
            // be at least 1, and children past star are not deactivated here.
            for (int i = 0; i < star; i++)
            {
                m_RingLevelGrid.transform.GetChild(i).gameObject.SetActive(true);
            }
            this.presentStarLevel = star;
            m_RingLevelGrid.transform.GetChild((int)star - 1).gameObject.SetActive(true);
            m_RingLevelGrid.transform.GetChild((int)star - 1).GetComponent<TweenAlpha>().enabled = true;
            m_RingLevelGrid.Reposition();
        }
        private void RingLevelUpCallBack(uint code)
        {
            if (code == 0)
            {
                UIMessageMgr.ShowMessageTipsById("升星成功");
                m_RingLevelGrid.transform.GetChild((int)presentStarLevel - 1).GetComponent<TweenAlpha>().enabled = false;
                m_RingLevelGrid.transform.GetChild((int)presentStarLevel - 1).GetComponent<UISprite>().alpha = 255;
                ClientCouple.Singleton.ringManager.StarLevelUp(currentRing.f_RingID);
                // The new target is the config entry at the next index. A null result means the
                // last ring, which PlaySynthetiseEffect handles by closing the window.
                currentRing = nextRing;

                nextRing = Config_t_marry_ring.Singleton.GetConfig((ushort)(currentRing.f_IndexID + 1));

                // The coroutine runs on the shared UICoroutine object, not on this window, so it
                // keeps going even if this window's object is deactivated.
                UICoroutine.uiCoroutine.StartCoroutine(PlaySynthetiseEffect());              

            }
            else
            {
                UIMessageMgr.ShowMessageTipsById(code.ToString());
            }


        }
        IEnumerator PlaySynthetiseEffect()
        {
            // The empty mask blocks input until the effect is cleaned up and the mask is lifted
            // below.
            UIMessageMgr.ShowMsgEmptyMask(true);

            // The three effect assets load only on the first success, and the loop waits until all
            // three load callbacks have fired.
            if (assetBoom1 == null)
            {
                assetBoom1 = new EffectAssetItem(EffectAssetHelp.Subfolder_UI, "UIFX_MFGF_Boom1");
                bool isLoadBoom1 = false;
                assetBoom1.Load(() =>
                {
                    isLoadBoom1 = true;
                });

                assetBoom2 = new EffectAssetItem(EffectAssetHelp.Subfolder_UI, "UIFX_MFGF_Boom2");
                bool isLoadBoom2 = false;
                assetBoom2.Load(() =>
                {

                    isLoadBoom2 = true;
                });

                assetTrail = new EffectAssetItem(EffectAssetHelp.Subfolder_UI, "UIFX_MFGF_Trail");
                bool isLoadTrail = false;
                assetTrail.Load(() =>
                {

                    isLoadTrail = true;
                });

                while (!isLoadBoom1 || !isLoadBoom2 || !isLoadTrail)
                {

                    yield return null;
                }
            }

            List<GameObject> listTrail = new List<GameObject>();
            List<GameObject> listBoom = new List<GameObject>();
            // Each material slot gets a rotating copy of prefabEffectBoom under the same parent at
            // effectRoot's local position, carrying a trail child, plus a first-burst effect
            // placed at that slot's world position.
            for (int i = 0, m = m_NeedItems.Length; i < m; i++)
            {

                GameObject root = NGUITools.AddChild(prefabEffectBoom.transform.parent.gameObject, prefabEffectBoom);
                root.transform.localPosition = effectRoot.localPosition;

                GameObject objTrail = GameObject.Instantiate(assetTrail.Prefab) as GameObject;
                objTrail.transform.parent = root.transform;
                objTrail.transform.localPosition = Vector3.zero;
                objTrail.transform.localRotation = Quaternion.identity;
                objTrail.transform.localScale = Vector3.one;
                listTrail.Add(root);
                root.SetActive(true);
                root.GetComponent<TweenRotation>().ResetToBeginning();
                root.GetComponent<TweenRotation>().PlayForward();
                
                GameObject objBoom = GameObject.Instantiate(assetBoom1.Prefab) as GameObject;
                objBoom.transform.parent = effectRoot;
                objBoom.transform.position = m_NeedItems[i].transform.position;
                objBoom.transform.localRotation = Quaternion.identity;
                objBoom.transform.localScale = Vector3.one;
                listBoom.Add(objBoom);


                TweenPosition tp = TweenPosition.Begin(objTrail, 0.5f, Vector3.zero);
                // InverseTransformPoint converts the burst's world position into the root's local
                // space. The trail therefore starts at its slot and travels to the root's origin
                // in 0.5 s, after a 0.1 s delay.
                tp.from = root.transform.InverseTransformPoint(objBoom.transform.position);
                tp.delay = 0.1f;
            }

            GameObject boom2 = GameObject.Instantiate(assetBoom2.Prefab) as GameObject;
            boom2.transform.parent = effectRoot;
            boom2.transform.localPosition = Vector3.zero;
            boom2.transform.localRotation = Quaternion.identity;
            boom2.transform.localScale = Vector3.one;
            // The center burst stays hidden for the 0.5 s wait, so it appears after the trails
            // have started travelling.
            boom2.SetActive(false);

            yield return new WaitForSeconds(0.5f);

            boom2.SetActive(true);

            yield return new WaitForSeconds(1.0f);
            for (int i = 0, m = listTrail.Count; i < m; i++)
            {
                // Destroying each root also removes the trail parented under it.
                GameObject.Destroy(listTrail[i]);
            }
            for (int i = 0, m = listBoom.Count; i < m; i++)
            {
                GameObject.Destroy(listBoom[i]);
            }

            GameObject.Destroy(boom2);




            UIMessageMgr.ShowMsgEmptyMask(false);

            // With no further ring, the list is refreshed and the window closes; otherwise the
            // recipe is redrawn for the new nextRing.
            if (nextRing == null)
            {
                if (ringWnd != null)
                    ringWnd.RefreshRingListUI();
                Close();
            }
            else
            {
                ShowFormulaInfo();
            }
        }
    }

}
