/*
 * Shows one craftable formula in a grid: the result item's name, count, maturity text, icon,
 * light-effect tag, lock state and whether it can be crafted now. A cell is bound through one of
 * two ShowUI overloads, which store either a UI_SynthesisWnd or a UI_MagicShopWnd. The shared code
 * then reads babyInfo and CurrentChooseFormula from the synthesis window when it is set and from
 * the magic shop window otherwise, and clicks are routed the same way. HideUI clears both window
 * references and the formula, so the next binding starts fresh.
 */
using UIAnimation;
using Common;
using JallaRa;
using JallaRa.Network.Utility;
using UnityEngine;
using ClientData;
using System.Collections.Generic;

namespace Modules.UI
{
    public class UI_Cell_SynthesisItem : MonoBehaviour
    {
        [SerializeField] private UITexture m_TxIcon;
        [SerializeField] private UILabel m_LabelName;
        [SerializeField] private UILabel m_LabelMature;
        [SerializeField] private UILabel m_LabelStylish;
        [SerializeField] private UILabel m_LabelCount;
        [SerializeField] private UISprite m_SpriteBG;
        [SerializeField] private UISprite m_SpriteStylishBG;
        [SerializeField] private GameObject m_BtnTip; 
        [SerializeField] private GameObject lightTagObj;
        [SerializeField] private UISprite m_SpriteSelect;

        [SerializeField] private GameObject m_StateRoot;//状态UI的根节点
        [SerializeField] private UISprite m_SpriteLock;
        [SerializeField] private UILabel m_LabelLockTip;
        [SerializeField] private UISprite m_SpriteSynthesis;
        [SerializeField] private UILabel m_LabelCanCompose;
        private GameObject m_Obj;
        private ClientFormulaData m_FormulaData;
        private MainImageAssetItem m_IconElem;

        public GameObject cachedGameObject
        {
            get
            {
                if (m_Obj == null)
                {
                    m_Obj = gameObject;
                }
                return m_Obj;
            }
        }

        public ClientFormulaData FormulaData
        {
            get { return m_FormulaData; }
        }

        private UI_MagicShopWnd magicShopWnd;
        private UI_SynthesisWnd synthesisWnd;

        private void Awake()
        {
            // The tip button and the whole cell get separate click handlers: one opens the item
            // info view, the other selects the formula.
            UIEventListener.Get(m_BtnTip).onClick = OnClickBtnTip;
            UIEventListener.Get(gameObject).onClick = OnClickItem;
        }

        public void ShowUI(ClientFormulaData data, UI_SynthesisWnd wnd)
        {
            synthesisWnd = wnd;
            ShowUI(data);
        }

        public void ShowUI(ClientFormulaData data, UI_MagicShopWnd wnd)
        {
            magicShopWnd = wnd;
            ShowUI(data);
        }

        private void ShowUI(ClientFormulaData data)
        {
            if (data.SynthesisItem != null)
            {
                // Equipment results get a different tip button sprite from other items.
                if (data.SynthesisItem.IsEquip())
                {
                    m_BtnTip.GetComponent<UISprite>().spriteName = "new/btn_tips_new";
                }
                else
                {
                    m_BtnTip.GetComponent<UISprite>().spriteName = "new/btn_tips";
                }

            }
            m_FormulaData = data;
            //更新当前内容
            m_LabelName.text = m_FormulaData.SynthesisItem.ConfigData.f_Name;
            // The count label appears only for results of more than one, shown as e.g. "x3"; the
            // stylish background is hidden in both branches.
            if (m_FormulaData.SynthesisItem.Count > 1)
            {
                m_SpriteStylishBG.cachedGameObject.SetActive(false);
                m_LabelCount.cachedGameObject.SetActive(true);
                m_LabelCount.text = "x" + m_FormulaData.SynthesisItem.Count.ToString();
            }
            else
            {
                m_LabelCount.cachedGameObject.SetActive(false);
                m_SpriteStylishBG.cachedGameObject.SetActive(false);
            }
            // Any nonzero light effect setting turns the tag on.
            if (m_FormulaData.SynthesisItem.ConfigData.f_LightEffect != 0)
            {
                lightTagObj.SetActive(true);
            }
            else
            {
                lightTagObj.SetActive(false);
            }
            m_LabelMature.text = CommonFunc.GetMatureDaysStr(m_FormulaData.SynthesisItem.MatureTimestamp);
            //设置外部风格
            SetStyle();

            // Frees the icon from a previous binding before loading the new one.
            ClearTxIcon();
            m_IconElem = new MainImageAssetItem("ItemIcon/", CSingleton<ClientItem>.Singleton.GetItemIconName(m_FormulaData.SynthesisItem.ConfigData));
            m_IconElem.Load(() =>
            {
                m_TxIcon.mainTexture = m_IconElem.TexObject;
            });

            BabyInfo babyInfo = synthesisWnd != null ? synthesisWnd.babyInfo : magicShopWnd.babyInfo;
            // Locked formulas show a gray icon with the unlock tip and both the lock and synthesis
            // sprites. Unlocked ones get a white icon and let CheckedIsCanCompose set those
            // sprites.
            if (data.isLocked(babyInfo))
            {
                m_TxIcon.color = Color.gray;
                m_LabelLockTip.cachedGameObject.SetActive(true);
                m_LabelLockTip.text = data.unlockTip;
                m_SpriteLock.cachedGameObject.SetActive(true);
                m_SpriteSynthesis.cachedGameObject.SetActive(true);
            }
            else
            {
                m_TxIcon.color = Color.white;
                CheckedIsCanCompose();
                m_LabelLockTip.cachedGameObject.SetActive(false);
            }

            cachedGameObject.SetActive(true);
            // A formula that reports it can be synthesized never shows the lock tip, even when the
            // locked branch turned it on.
            if (data.CanSynthesis)
            {
                m_LabelLockTip.cachedGameObject.SetActive(false);
            }
            var g = m_FormulaData.CanSynthesis;
        }

        /// <summary>
        /// 检测当前是否能合成
        /// </summary>
        public void CheckedIsCanCompose()
        {
            if (m_FormulaData == null)
            {
                return;
            }
            // Compares each need with the unequipped count held, and the first shortfall ends the
            // loop; for example, needs of 2 of A and 5 of B, with 3 of A and 4 of B held, fail on
            // B.
            List<FormulaNeedData> list = m_FormulaData.ListNeed;
            bool _iscan = true;

            for (int i = 0, iMax = list.Count; i < iMax; i++)
            {
                if (list[i].NeedCount > CSingleton<ClientItem>.Singleton.GetUnEquipedItemAllCount(list[i].NeedID))
                {
                    _iscan = false;
                    break;
                }
            }
            BabyInfo babyInfo = synthesisWnd != null ? synthesisWnd.babyInfo : magicShopWnd.babyInfo;
            // The ready sprite and label show only when every need is met and the formula is
            // unlocked; otherwise all three indicators are hidden.
            if (_iscan && !m_FormulaData.isLocked(babyInfo))
            {
                m_SpriteSynthesis.cachedGameObject.SetActive(true);
                m_LabelCanCompose.cachedGameObject.SetActive(true);
                m_SpriteLock.cachedGameObject.SetActive(false);
            }
            else
            {
                m_LabelCanCompose.cachedGameObject.SetActive(false);
                m_SpriteLock.cachedGameObject.SetActive(false);
                m_SpriteSynthesis.cachedGameObject.SetActive(false);

            }
        }

        public void HideUI()
        {
            cachedGameObject.SetActive(false);
            // Both references are cleared, so SetStyle and clicks use only the window passed to
            // the next ShowUI.
            synthesisWnd = null;
            magicShopWnd = null;
            m_FormulaData = null;
            ClearTxIcon();
        }

        private void OnDestroy()
        {
            ClearTxIcon();
        }

        private void ClearTxIcon()
        {
            if (m_IconElem != null)
            {
                m_IconElem.Destroy();
                m_IconElem = null;
                m_TxIcon.mainTexture = null;
            }
        }

        /// <summary>
        /// 刷新当前的
        /// </summary>
        public void SetStyle()
        {
            // Returns early for a cell that holds no formula, such as one hidden by HideUI.
            if (m_FormulaData == null)
            {
                return;
            }

            // Selection is decided by Equals between the window's current formula and this cell's
            // formula.
            bool _isSelect = (synthesisWnd != null ? synthesisWnd.CurrentChooseFormula : magicShopWnd.CurrentChooseFormula).Equals(m_FormulaData);
            m_SpriteSelect.cachedGameObject.SetActive(_isSelect);
        }

        private void OnClickBtnTip(GameObject go)
        {
            // Opens the item info view over the synthesis view for the formula's result item.
            UIManager.ShowUISync(UIFlag.ui_item_info, UIFlag.ui_synthesis, FormulaData.SynthesisItem);
        }

        private void OnClickItem(GameObject go)
        {
            // The synthesis window takes precedence when both are set.
            if (synthesisWnd != null)
            {
                synthesisWnd.OnChooseFormulaItem(m_FormulaData);
            }
            else
            {
                magicShopWnd.OnChooseFormulaItem(m_FormulaData);
            }
        }
    }
}
