/*
 * Shows one ring effect as a selectable cell in the church ring window, with its name, icon,
 * locked or unlocked look, and use or set-down buttons. Show binds the effect and the window,
 * claims the window's usedEffectItem and currentEffectItem when the effect is in use, starts the
 * icon load, then runs the open, used and background refreshes. Clicks move the selection kept in
 * the window's currentEffectItem and send equip requests through the ClientCouple singleton, where
 * 0 takes the effect off. The click handlers read m_ringWnd, which only Show sets and HideUI
 * clears.
 */
#region using

using Common;
using JallaRa.Network.Utility;
using UnityEngine;

#endregion

namespace Modules.UI
{
    public class UI_Cell_ChruchRingEffectItem : MonoBehaviour
    {
        [SerializeField] GameObject m_BtnUse;
        [SerializeField] UITexture m_TxIcon;
        [SerializeField] UILabel m_LabelName;
        [SerializeField] UITextureEx bg;
        [SerializeField] GameObject m_BtnGroup;
        [SerializeField] UILabel m_LabelHint;
        [SerializeField] GameObject m_BtnHint;
        [SerializeField] GameObject m_BtnSetDown;
        MainImageAssetItem m_IconElem;
        /// <summary>
        /// Stays assigned after HideUI, because CleanData does not clear it. RefreshBG treats null
        /// as a cell that has never been shown.
        /// </summary>
        public ClientData.RingEffect effect;
        UI_ChurchRingWnd m_ringWnd;
        /// <summary>
        /// Chooses the background in RefreshBG. Show sets it for an in-use effect, ClickSelf sets
        /// it, and another cell clears it when it takes the selection.
        /// </summary>
        public bool isSelected;
        GameObject m_Obj;

        void Awake()
        {
            UIEventListener.Get(m_BtnUse).onClick = ClickUseBtn;
            UIEventListener.Get(m_BtnHint).onClick = ClickHintBtn;
            // The cell's own GameObject is registered as well, so clicking the cell itself selects
            // and previews the effect.
            UIEventListener.Get(cachedGameObject).onClick = ClickSelf;
            UIEventListener.Get(m_BtnSetDown).onClick = ClickSetDown;
        }

        public GameObject cachedGameObject
        {
            get
            {
                if (m_Obj == null) m_Obj = gameObject;
                return m_Obj;
            }
        }

        public void Show(ClientData.RingEffect effect, UI_ChurchRingWnd ringWnd)
        {
            this.effect = effect;
            m_ringWnd = ringWnd;
            if (effect.isUse)
            {
                m_ringWnd.usedEffectItem = this;
                m_ringWnd.currentEffectItem = this;
                isSelected = true;
            }

            cachedGameObject.SetActive(true);
            m_LabelName.text = effect.data.f_EffectName;
            // The load callback captures the local iconElem, so it assigns the texture of the
            // element made by this call.
            MainImageAssetItem iconElem = new MainImageAssetItem("RingIcon/", effect.data.f_EffectIcon, false, false);
            m_IconElem = iconElem;
            iconElem.Load(() => { m_TxIcon.mainTexture = iconElem.TexObject; });
            RefeshIsOpenUI();
            RefeshIsUsedUI();
            RefreshBG();
        }

        /// <summary>
        /// 刷新使用状态
        /// </summary>
        public void RefeshIsUsedUI()
        {
            m_BtnSetDown.SetActive(false);
            // For a locked effect only the set-down button is hidden, and m_BtnUse keeps whatever
            // state it had.
            if (effect.isOpen)
            {
                if (effect.isUse)
                {
                    m_BtnSetDown.SetActive(true);
                    m_BtnUse.SetActive(false);
                }
                else
                {
                    m_BtnSetDown.SetActive(false);
                    m_BtnUse.SetActive(true);
                }
            }
        }

        /// <summary>
        /// 刷新是否屏蔽
        /// </summary>
        public void RefeshIsOpenUI()
        {
            // Unlocked shows the button group and a white icon. Locked shows the hint button
            // instead and tints the icon gray.
            if (effect.isOpen)
            {
                m_BtnGroup.SetActive(true);
                m_BtnHint.SetActive(false);
                m_TxIcon.color = Color.white;
            }
            else
            {
                m_BtnHint.SetActive(true);
                m_BtnGroup.SetActive(false);
                m_TxIcon.color = Color.gray;
            }
        }

        public void HideUI()
        {
            cachedGameObject.gameObject.SetActive(false);
            CleanData();
        }

        private void CleanData()
        {
            // Destroying the element releases the loaded icon, and the texture reference is
            // cleared with it so no old image stays on the cell.
            if (m_IconElem != null)
            {
                m_IconElem.Destroy();
                m_IconElem = null;
                m_TxIcon.mainTexture = null;
            }
            m_ringWnd = null;
        }

        public void ShowUI(UI_Cell_ChruchRingItem rings, UI_ChurchRingWnd churchRingWnd)
        {

        }

        void ClickUseBtn(GameObject go)
        {
            // Only the previous current item is deselected and repainted. This cell's isSelected
            // and background are left unchanged here.
            if (m_ringWnd.currentEffectItem != null)
            {
                m_ringWnd.currentEffectItem.isSelected = false;
                m_ringWnd.currentEffectItem.RefreshBG();
            }
            m_ringWnd.currentEffectItem = this;
            CSingleton<ClientData.ClientCouple>.Singleton.SendMsgRingEquipEffect(effect.data.f_EffectID);
        }
        void ClickSetDown(GameObject go)
        {

            m_ringWnd.currentEffectItem = this;
            // The request goes out only when this effect is the one in use, with 0 as the id that
            // takes it off.
            if (effect.isUse)
            {
                CSingleton<ClientData.ClientCouple>.Singleton.SendMsgRingEquipEffect(0);
            }
        }
        void ClickHintBtn(GameObject go)
        {
            // The message is filled with the effect's activation requirement and the star totals
            // of this player's and the partner's rings, read from the ring manager.
            UIMessageMgr.ShowMessageBoxOnlyOK(string.Format(Localization.Get("伴侣双方的戒指星级总和>={0}，自动激活\n自己的戒指星级总和={1}\n伴侣的戒指星级总和={2}"), effect.data.f_RequirementsForActivation, CSingleton<ClientData.ClientCouple>.Singleton.ringManager.mineRingStar, CSingleton<ClientData.ClientCouple>.Singleton.ringManager.coupleRingStar));
        }

        void ClickSelf(GameObject obj)
        {
            // Deselect the previous item first so that only one cell shows the selected
            // background, then mark this one and ask the window for a preview.
            if (m_ringWnd.currentEffectItem != null)
            {
                m_ringWnd.currentEffectItem.isSelected = false;
                m_ringWnd.currentEffectItem.RefreshBG();
            }
            m_ringWnd.currentEffectItem = this;

            isSelected = true;
            RefreshBG();

            m_ringWnd.ShowRingEffectPreview(this);
        }

        public void RefreshBG()
        {
            // Skipped until Show has assigned an effect. Index 2 of SpriteName_ItemBG is the
            // selected background and index 0 the normal one.
            if (effect != null)
            {
                if (isSelected)
                {
                    bg.SetMainTexture("CommonTex", BagWndData_Def.SpriteName_ItemBG[2]);
                }
                else
                {
                    bg.SetMainTexture("CommonTex", BagWndData_Def.SpriteName_ItemBG[0]);
                }
            }
        }
    }
}
